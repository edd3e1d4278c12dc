/*
 * Adds a header row to a chamber array, set across the ends of the main rows. The header row's
 * span lengthens the array and its row length can widen it. Each volume is the main rows' total
 * plus the header row's. The top is the higher of the two rows' tops, while the bottom remains the
 * main row's.
 */
using System;

namespace Syrofen.Hydraulics.VolumeElements {
    public class StorageChamberArrayWithHeader : StorageChamberArray {
        private StorageChamberArrayRow _HeaderRow;
        private int _NumberOfHeaderChambers;
        private double _HeaderDistance;

        public StorageChamberArrayWithHeader(IStorageChamber storageChamber, int numberOfRows, int numberOfChambersPerRow,
    IStorageChamber headerChamber, int numberOfHeaderChambers)
            : base(storageChamber, numberOfRows, numberOfChambersPerRow) {
            _HeaderRow = new StorageChamberArrayRowConstant(numberOfHeaderChambers, headerChamber);
            _NumberOfHeaderChambers = numberOfHeaderChambers;
        }
        public StorageChamberArrayWithHeader(StorageChamberArrayRow row, int numberOfRows, StorageChamberArrayRow headerRow)
            : base(row, numberOfRows) {
            _HeaderRow = headerRow;
        }

        public double HeaderDistance {
            get {
                return _HeaderDistance;
            }
            set {
                _HeaderDistance = value;
            }
        }

        /// <summary>
        /// The header sits HeaderDistance beyond the rows, so its span adds to the length: 20 ft
        /// rows, a 1 ft gap and a 3 ft header give 24 ft. HeaderDistance is 0 unless set.
        /// </summary>
        public override double GetStorageArrayLength() {
            double arrayLength = base.GetStorageArrayLength();
            return arrayLength = arrayLength + (HeaderDistance + _HeaderRow.GetRowSpanInFeet());
        }
        public override double ComputeTotalStorageVolumeInCubicFeet() {
            double storageVolume = base.ComputeTotalStorageVolumeInCubicFeet();
            storageVolume += _HeaderRow.ComputeTotalStorageVolumeInCubicFeet();
            return storageVolume;
        }
        public override double ComputeTotalSpatialVolumeInCubicFeet() {
            double spatialVolume = base.ComputeTotalSpatialVolumeInCubicFeet();
            return (spatialVolume += _HeaderRow.ComputeTotalSpatialVolume());
        }
        protected override double ComputeInteriorStorageVolumeInCubicFeetForElevation(double elevationInFeet) {
            double retval = base.ComputeInteriorStorageVolumeInCubicFeetForElevation(elevationInFeet);

            // The header row applies its own elevation range, so it contributes 0 below its bottom
            // and its full volume above its top, even where that range differs from the main
            // rows'.
            retval += _HeaderRow.ComputeStorageVolumeInCubicFeetForElevation(elevationInFeet);
            return retval;
        }

        public override double ComputeSpatialVolumeInCubicFeetForElevation(double elevationInFeet) {
            double retval = base.ComputeSpatialVolumeInCubicFeetForElevation(elevationInFeet);
            return retval += _HeaderRow.ComputeSpatialVolumeInCubicFeetForElevation(elevationInFeet);
        }

        public override double GetMaximumElevation() {
            // Taking the higher top keeps the base class from treating the array as full while a
            // taller header row can still fill.
            return Math.Max(_HeaderRow.GetMaximumElevation(), this.MainChamberRow.GetMaximumElevation());
        }
        /// <summary>
        /// The header row runs across the array, so its length is compared with the rows' combined
        /// span and the larger wins.
        /// </summary>
        public override double GetStorageArraySpan() {
            double retval = base.GetStorageArraySpan();
            return Math.Max(retval, _HeaderRow.GetRowLengthInFeet());
        }

    }
}
