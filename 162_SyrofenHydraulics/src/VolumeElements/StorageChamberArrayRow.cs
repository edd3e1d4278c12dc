/*
 * Base for one row of chambers. It holds a chamber model and a count, takes its elevation range
 * from that chamber, and leaves volumes and plan size to subclasses, which decide how the count
 * maps to chambers.
 */
using System;

namespace Syrofen.Hydraulics.VolumeElements {
    public abstract class StorageChamberArrayRow : VolumeComponent {
        private IStorageChamber _storageChamber;
        private int _chamberCount;
        /// <summary>
        /// Spatial volume is the space the row's chambers occupy, used apart from storage volume by
        /// arrays and embedments.
        /// </summary>
        public abstract double ComputeTotalSpatialVolume();
        public abstract double ComputeSpatialVolumeInCubicFeetForElevation(double elevationInFeet);
        public abstract double GetRowSpanInFeet();
        public abstract double GetRowLengthInFeet();
        public StorageChamberArrayRow(int chamberCount, IStorageChamber storageChamber) {
            _storageChamber = storageChamber;
            _chamberCount = chamberCount;
        }

        public override double GetMaximumElevation() {
            return _storageChamber.GetMaximumElevation();
        }

        public override double GetMinimumElevation() {
            return _storageChamber.GetMinimumElevation();
        }
        public IStorageChamber StorageChamber {
            get {
                return _storageChamber;
            }
        }
        public int ChamberCount {
            get {
                return _chamberCount;
            }
        }

        protected override VolumeComponent CreateClonedComponent() {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
