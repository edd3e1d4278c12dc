/*
 * Describes a chamber by a curve of volume per unit length against depth above an invert, scaled
 * by an effective length. Each point's Y is taken as the increment added on reaching its depth.
 * Totals therefore sum the Y values, and partial depths sum whole points plus a linear share of
 * the next one. The class serves as an IStorageChamber for the row and array classes and reports
 * the same value for spatial and storage volume.
 */
using System;

namespace Syrofen.Hydraulics.VolumeElements {
    public class VolumePerUnitLength : VolumeComponent, IStorageChamber, IVolumeComponent {
        #region Private Fields
        private double _InvertElevationInFeet;
        private double _MaximumWidthInFeet;
        private double _EffectiveLength;
        /// <summary>
        /// Points are kept in the order added. The partial-depth search expects rising depths, and
        /// the first partial-depth query forces the first point to depth 0.
        /// </summary>
        private Curve _DepthVolumePerUnitLength = new Curve();
        #endregion
        #region Constructor
        public VolumePerUnitLength(double invertInFeet, double maxWidth, double effectiveLength) {
            _MaximumWidthInFeet = maxWidth;
            _InvertElevationInFeet = invertInFeet;
            _EffectiveLength = effectiveLength;
        }
        #endregion
        #region Public Methods
        public void AddPoint(double depthInFeet, double volumePerUnitLength) {
            _DepthVolumePerUnitLength.AddPoint(depthInFeet, volumePerUnitLength);
        }
        #endregion
        #region Properties
        public int Count {
            get {
                return _DepthVolumePerUnitLength.Count;
            }
        }

        public double LengthInFeet {
            get {
                return _EffectiveLength;
            }
            set {
                _EffectiveLength = value;
            }
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Sums every increment, giving the volume per unit length at the curve's top, then scales
        /// it by the effective length.
        /// </summary>
        public override double ComputeTotalStorageVolumeInCubicFeet() {
            double cumSum = 0;
            for (int i = 0; i < Count; i++) {
                cumSum += _DepthVolumePerUnitLength[i].Y;
            }
            return cumSum * _EffectiveLength;
        }

        /// <summary>
        /// Depth is always positive here, since VolumeComponent only calls this above the invert.
        /// </summary>
        protected override double ComputeInteriorStorageVolumeInCubicFeetForElevation(double elevationInFeet) {
            double depth = elevationInFeet - _InvertElevationInFeet;
            return GetCumulativeVolumeUpToDepth(depth) * _EffectiveLength;
        }


        #endregion

        #region Private Helper Methods
        /// <summary>
        /// Points up to the target depth contribute their whole Y, and the first deeper point
        /// contributes its Y scaled by the fraction of its interval reached. With points (0,0),
        /// (1,2), (2,3) and a target of 1.5 the sum is 0 + 2 + 3 × 0.5 = 3.5.
        /// </summary>
        private double GetCumulativeVolumeUpToDepth(double depthTarget) {
            double cumSum = 0;
            CheckCurve();
            for (int i = 0; i < _DepthVolumePerUnitLength.Count; i++) {
                Curve.CurvePoint point2 = _DepthVolumePerUnitLength[i];
                if (point2.X > depthTarget) {
                    // Here i is at least 1: CheckCurve puts a point at depth 0 first and the
                    // target depth is positive, so index 0 never exceeds it.
                    Curve.CurvePoint point1 = _DepthVolumePerUnitLength[(i - 1)];
                    double depth1 = point1.X;
                    double depth2 = point2.X;
                    double volumePerLength2 = point2.Y;

                    // The increment Y2 is spread evenly from depth1 to depth2, so the slope starts
                    // from 0 rather than from point1's Y.
                    double slope = (volumePerLength2 - 0) / (depth2 - depth1);
                    double volumeChange = (slope) * (depthTarget - depth1);
                    cumSum += volumeChange;

                    break;
                } else {
                    cumSum += point2.Y;
                }
            }
            return cumSum;
        }

        /// <summary>
        /// Inserts (0,0) at the front when the first point is not at depth 0, which changes the
        /// stored curve for later calls and for clones.
        /// </summary>
        private void CheckCurve() {
            Curve.CurvePoint pt1 = _DepthVolumePerUnitLength[0];
            if (pt1.X != 0) {
                _DepthVolumePerUnitLength.InsertPoint(0, 0, 0);
            }
        }
        #endregion
        /// <summary>
        /// The top is the invert plus the last point's depth, or the invert alone when there are no
        /// points.
        /// </summary>
        public override double GetMaximumElevation() {
            double height = 0;
            if (Count > 0)
                height = _DepthVolumePerUnitLength[Count - 1].X;
            return height + _InvertElevationInFeet;
        }

        public override double GetMinimumElevation() {
            return _InvertElevationInFeet;
        }

        public Curve GetStorageDepthWidthCurve() {
            throw new NotImplementedException();
        }

        public Curve GetSpatialDepthWidthCurve() {
            throw new NotImplementedException();
        }

        /// <summary>
        /// No separate body volume is kept, so spatial volume equals storage volume.
        /// </summary>
        public double ComputeTotalSpatialVolume() {
            return ComputeTotalStorageVolumeInCubicFeet();
        }

        public double ComputeSpatialVolumeInCubicFeetForElevation(double elevationInFeet) {
            return ComputeStorageVolumeInCubicFeetForElevation(elevationInFeet);
        }

        public double GetMaximumSpanInFeet() {
            return _MaximumWidthInFeet;
        }

        /// <summary>
        /// base.Clone builds a new instance through CreateClonedComponent and copies VoidSpace. The
        /// points are then copied one by one into the clone's own Curve.
        /// </summary>
        public override VolumeComponent Clone() {
            VolumePerUnitLength cloned = base.Clone() as VolumePerUnitLength;

            for (int index = 0; index < this._DepthVolumePerUnitLength.Count; index++) {
                Curve.CurvePoint point = this._DepthVolumePerUnitLength[index];
                cloned.AddPoint(point.X, point.Y);
            }
            return cloned;
        }

        protected override VolumeComponent CreateClonedComponent() {
            return new VolumePerUnitLength(this._InvertElevationInFeet, this._MaximumWidthInFeet, this._EffectiveLength);
        }
    }
}
