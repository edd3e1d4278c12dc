/*
 * Models a storage chamber array buried in a fill embedment whose plan grows with depth by the
 * side slope. The embedment's base is the array's footprint padded by side and end fill. Its
 * bottom is InvertElevationInFeet and its top sits FillCoverDepthInFeet above the array's top.
 * Storage at any level is the chambers' own storage plus the void fraction of the embedment prism
 * that the chamber bodies do not occupy, so the wrapped StorageChamberArray supplies both its
 * spatial and its storage volumes.
 */
using System;
using System.Collections.Generic;
namespace Syrofen.Hydraulics.VolumeElements {
    public class EmbeddedStorageChamberArray : VolumeComponent {
        #region Private data
        private StorageChamberArray _StorageChamberArray;
        private double _InvertElevationInFeet;
        private double _FillCoverDepthInFeet;
        private double _SideFillInFeet;
        private double _EndFillInFeet;
        private double _SideSlopeHV;
        #endregion
        #region Constructor
        public EmbeddedStorageChamberArray(StorageChamberArray array) {
            _StorageChamberArray = array;
        }
        #endregion
        #region Public Properties
        public StorageChamberArray StorageChamberArray {
            get {
                return _StorageChamberArray;
            }
        }
        public double InvertElevationInFeet {
            get {
                return _InvertElevationInFeet;
            }
            set {
                _InvertElevationInFeet = value;
            }
        }
        public double FillDepthInFeet {
            get {
                return (InvertElevationInFeet - _StorageChamberArray.GetMinimumElevation());
            }
        }
        public double FillCoverDepthInFeet {
            get {
                return _FillCoverDepthInFeet;
            }
            set {
                _FillCoverDepthInFeet = value;
            }
        }
        public double SideFillInFeet {
            get {
                return _SideFillInFeet;
            }
            set {
                _SideFillInFeet = value;
            }
        }
        public double EndFillInFeet {
            get {
                return _EndFillInFeet;
            }
            set {
                _EndFillInFeet = value;
            }
        }
        public double SideSlopeHV {
            get {
                return _SideSlopeHV;
            }
            set {
                _SideSlopeHV = value;
            }
        }
        /// <summary>
        /// Returns the side slope field, so side and end faces always share one
        /// horizontal-to-vertical ratio, and the area and volume formulas below use the same slope
        /// on all four faces.
        /// </summary>
        public double EndSlopeHV {
            get {
                return _SideSlopeHV;
            }
        }
        #endregion
        #region Abstract Methods Implementation
        protected override VolumeComponent CreateClonedComponent() {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
        #region Overrides
        /// <summary>
        /// VoidSpace is a percentage (default 100 in VolumeComponent), hence the 0.01 factor.
        /// Example: a 1000 ft³ embedment around 300 ft³ of chamber bodies at VoidSpace 40 holds 700
        /// × 0.4 = 280 ft³ in fill; adding 250 ft³ of chamber storage gives 530 ft³.
        /// </summary>
        public override double ComputeTotalStorageVolumeInCubicFeet() {
            double totalVolume = ComputeTotalSpatialVolume();
            double chamberHoleVolume = _StorageChamberArray.ComputeTotalSpatialVolumeInCubicFeet();
            double adjustedFillVolume = (totalVolume - chamberHoleVolume);
            adjustedFillVolume *= (0.01 * this.VoidSpace);
            double chamberVolume = this.StorageChamberArray.ComputeTotalStorageVolumeInCubicFeet();
            return adjustedFillVolume + chamberVolume;
        }

        /// <summary>
        /// Only reached for elevations strictly between the invert and the top, because
        /// VolumeComponent handles the rest. The chamber hole volume is subtracted before the void
        /// fraction is applied, so fill porosity never counts space taken by chambers.
        /// </summary>
        protected override double ComputeInteriorStorageVolumeInCubicFeetForElevation(double elevationInFeet) {
            double embedmentSpatialVolume = ComputeTotalSpatialVolumeAtElevation(elevationInFeet);
            double chamberHoleVolume = _StorageChamberArray.ComputeSpatialVolumeInCubicFeetForElevation(elevationInFeet);
            double adjVolume = 0.01 * this.VoidSpace * (embedmentSpatialVolume - chamberHoleVolume);
            double chamberVolume = _StorageChamberArray.ComputeStorageVolumeInCubicFeetForElevation(elevationInFeet);
            return chamberVolume + adjVolume;
        }

        public override double GetMaximumElevation() {
            // The top of the embedment is measured from the array's top, not from this component's
            // invert.
            return _StorageChamberArray.GetMaximumElevation() + FillCoverDepthInFeet;
        }

        public override double GetMinimumElevation() {
            return InvertElevationInFeet;
        }
        #endregion
        /// <summary>
        /// The span of all rows including the gaps between them, plus side fill on both sides.
        /// </summary>
        public virtual double ComputeBaseWidth() {
            return _StorageChamberArray.GetStorageArraySpan() + 2 * SideFillInFeet;
        }

        public virtual double ComputeBaseLength() {
            return _StorageChamberArray.GetStorageArrayLength() + 2 * EndFillInFeet;
        }
        /// <summary>
        /// Area of a horizontal slice, equal to (length + 2·slope·depth)·(width + 2·slope·depth)
        /// expanded. For length 10, width 8, slope 1 and depth 2 this is 80 + 72 + 16 = 168 ft².
        /// Elevations outside the invert-to-top range give 0, while the bounds themselves are
        /// included.
        /// </summary>
        public double ComputePlanAreaInSquareFeetForElevationInFeet(double elevationInFeet) {
            if (elevationInFeet < this.GetMinimumElevation()) {
                return 0;
            }
            if (elevationInFeet > this.GetMaximumElevation()) {
                return 0;
            }
            double depth = elevationInFeet - this.GetMinimumElevation();
            double baseLength = this.ComputeBaseLength();
            double baseWidth = this.ComputeBaseWidth();
            return baseLength * baseWidth
                + 2.0 * (baseLength * this.SideSlopeHV + baseWidth * this.EndSlopeHV) * depth
                + 4 * Math.Pow(depth, 2) * this.EndSlopeHV * this.SideSlopeHV;
        }
        /// <summary>
        /// Returns one area per input elevation, in the same order.
        /// </summary>
        public List<double> ComputePlanAreasInSquareFeetForElevationsInFeet(List<double> elevations) {
            List<double> areas = new List<double>();
            for (int i = 0; i < elevations.Count; i++) {
                areas.Add(ComputePlanAreaInSquareFeetForElevationInFeet(elevations[i]));
            }
            return areas;
        }
        #region Private Methods
        /// <summary>
        /// Prism volume from the invert to GetMaximumElevation, used for the total storage volume.
        /// </summary>
        private double ComputeTotalSpatialVolume() {
            return ComputeTotalSpatialVolumeAtElevation(GetMaximumElevation());
        }
        /// <summary>
        /// Integral of the plan-area formula from the invert up to the given elevation, so it
        /// includes the chamber bodies. With the numbers above at depth 2 it is 160 + 72 + 10.67 ≈
        /// 242.7 ft³.
        /// </summary>
        private double ComputeTotalSpatialVolumeAtElevation(double elevation) {
            double baseLength = this.ComputeBaseLength();
            double baseWidth = this.ComputeBaseWidth();
            double depth = elevation - this.GetMinimumElevation();
            return (baseLength * baseWidth) * depth
                + (baseLength * SideSlopeHV + baseWidth * EndSlopeHV) * Math.Pow(depth, 2)
                + ((4.0) / 3.0) * EndSlopeHV * SideSlopeHV * Math.Pow(depth, 3);
        }
        private bool IsVerticalSlope {
            get {
                return this.SideSlopeHV == 0.0;
            }
        }
        #endregion
    }
}
