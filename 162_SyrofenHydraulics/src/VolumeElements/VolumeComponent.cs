/*
 * Base for everything that stores water by elevation. Subclasses give the elevation range, the
 * total storage and the volume strictly inside that range.
 * ComputeStorageVolumeInCubicFeetForElevation clamps requests so the interior method never sees an
 * elevation at or beyond either end.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.Hydraulics.VolumeElements {
    public abstract class VolumeComponent {
        /// <summary>
        /// Percentage of the volume open to water; 100 means fully open, and
        /// EmbeddedStorageChamberArray multiplies by 0.01 × this.
        /// </summary>
        private double _voidSpace = 100;

        public abstract double ComputeTotalStorageVolumeInCubicFeet();

        public abstract double GetMaximumElevation();

        public abstract double GetMinimumElevation();

        protected abstract double ComputeInteriorStorageVolumeInCubicFeetForElevation(double elevationInFeet);
        protected abstract VolumeComponent CreateClonedComponent();

        public double VoidSpace {
            get {
                return _voidSpace;
            }
            set {
                _voidSpace = value;
            }
        }
        /// <summary>
        /// At or below the bottom gives 0, and at or above the top gives the full total, so callers
        /// may pass any elevation.
        /// </summary>
        public double ComputeStorageVolumeInCubicFeetForElevation(double elevationInFeet) {
            if (elevationInFeet <= GetMinimumElevation()) {
                return 0.0;
            }

            if (elevationInFeet >= GetMaximumElevation()) {
                return ComputeTotalStorageVolumeInCubicFeet();
            }

            return ComputeInteriorStorageVolumeInCubicFeetForElevation(elevationInFeet);
        }

        public List<double> GetStorageVolumesForElevations(List<double> elevations) {
            List<double> list = new List<double>(elevations.Count);
            foreach (double elevation in elevations) {
                list.Add(ComputeStorageVolumeInCubicFeetForElevation(elevation));
            }

            return list;
        }

        /// <summary>
        /// Only VoidSpace is copied here; subclasses override Clone to copy their own data after
        /// this call.
        /// </summary>
        public virtual VolumeComponent Clone() {
            VolumeComponent clone = CreateClonedComponent();
            clone.VoidSpace = this.VoidSpace;
            return clone;
        }
    }
}
