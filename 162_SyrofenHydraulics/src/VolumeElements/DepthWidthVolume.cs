/*
 * Models a chamber whose cross-section is a table of depth versus inner and outer width,
 * integrated with the trapezoidal rule and multiplied by the base class length. AddDepthWidthPoint
 * fills two parallel curves together, so they always share the same count and depths. Depths
 * should be added in ascending order. Interior geometry uses the inner curve, with zero-width rows
 * optionally removed. Spatial geometry always uses the outer curve, whatever the thickness
 * setting.
 */
using System;

namespace Syrofen.Hydraulics.VolumeElements
{
    public class DepthWidthVolume : CrossSectionalAreaVolume
    {
        private bool _TreatInnerZerosAsWidths;

        public void AddDepthWidthPoint(double depthInFeet, double innerWidthInFeet, double outerWidthInFeet)
        {
            _DepthInnerWidthCurve.AddPoint(depthInFeet, innerWidthInFeet);
            // The outer width is never less than the inner width, e.g. inner 6 and outer 5 store
            // 6.
            _DepthOutterWidthCurve.AddPoint(depthInFeet, Math.Max(innerWidthInFeet, outerWidthInFeet));
        }
        public override double GetMaximumSpanInFeet()
        {
            double max = double.MinValue;
            // Loops over the inner count but reads the outer curve, which works because both
            // curves always have the same count. An empty table gives double.MinValue.
            for (int i = 0; i < _DepthInnerWidthCurve.Count; i++)
            {
                max = Math.Max(max, _DepthOutterWidthCurve[i].Y);
            }
            return max;
        }
        public override double ComputeTotalSpatialVolume()
        {
            // Unlike the base version, this does not check ThicknessInFeet; the outer widths stand
            // in for the wall footprint.
            return ComputeFullAreaWithThicknessInSquareFeet() * LengthInFeet;
        }
        public override double ComputeSpatialVolumeInCubicFeetForElevation(double elevationInFeet)
        {

            if (elevationInFeet <= GetMinimumElevation())
            {
                return 0;
            }
            else if (elevationInFeet >= GetMaximumElevation())
            {
                return ComputeTotalSpatialVolume();
            }
            else
            {
                return ComputeAreaWithThicknessInSquareFeetAtElevationInFeet(elevationInFeet) * LengthInFeet;
            }
        }
        public override Curve GetSpatialDepthWidthCurve()
        {
            // Returns the live curve, so a caller that adds points to it changes this volume.
            return _DepthOutterWidthCurve;
        }

        public override double GetMaximumElevation()
        {

            // The last added depth sets the top, e.g. invert 100 with depths 0 to 3 gives 103. An
            // empty table gives the invert itself.
            int max = _DepthInnerWidthCurve.Count - 1;
            if (max > -1)
            {
                return InvertElevationInFeet + _DepthInnerWidthCurve[max].X;
            }
            else
            {
                return InvertElevationInFeet;
            }
        }

        public override Curve GetStorageDepthWidthCurve()
        {
            return ConstructInnerCurve();
        }

        public override VolumeComponent Clone()
        {
            DepthWidthVolume clone = base.Clone() as DepthWidthVolume;
            // CreateClonedComponent returns an empty instance, so the rows are replayed here in
            // order to rebuild both curves.
            clone.TreatInnerZerosAsWidths = _TreatInnerZerosAsWidths;

            for (int i = 0; i < _DepthInnerWidthCurve.Count; i++)
            {
                Curve.CurvePoint innerWidth = _DepthInnerWidthCurve[i];
                Curve.CurvePoint outerWidth = _DepthOutterWidthCurve[i];
                clone.AddDepthWidthPoint(innerWidth.X, innerWidth.Y, outerWidth.Y);
            }

            return clone;

        }

        #region Properties

        public bool TreatInnerZerosAsWidths
        {
            get { return _TreatInnerZerosAsWidths; }
            set { _TreatInnerZerosAsWidths = value; }
        }
        
        #endregion
        protected override double ComputeFullAreaWithThicknessInSquareFeet()
        {
            Curve curve = GetSpatialDepthWidthCurve();

            return ComputeFullAreaFromCurve(curve);
        }

        protected override double ComputeFullAreaInSquareFeet()
        {
            return ComputeFullAreaFromCurve(ConstructInnerCurve());
        }

        protected override double ComputeAreaWithThicknessInSquareFeetAtElevationInFeet(double elevationInFeet)
        {
            double depth = elevationInFeet - InvertElevationInFeet;

            // A depth past the last outer point is clamped to that point by the interpolation. The
            // public spatial method has already filtered out elevations outside the range.
            Curve curve = GetSpatialDepthWidthCurve();
            Curve.CurvePoint point = curve.GetInterpolatedPointForX(depth);

            return ComputeAreaUpToPointForCurve(point, curve);
        }

        protected override double ComputeAreaAtElevationInFeet(double elevationInFeet)
        {
            double depth = elevationInFeet - InvertElevationInFeet;
            Curve curve = ConstructInnerCurve();
            // An empty inner curve has no area; this includes a table whose widths were all zero
            // and were filtered out.
            if (curve.Count == 0)
            {
                return 0;
            }

            // These limits are the depths of the first and last kept points. When leading zero
            // rows are filtered out, depths below the first non-zero width give no area.
            double minElev = curve[0].X;
            double maxElev = curve[curve.Count - 1].X;

            if (depth <= minElev)
            {
                return 0;
            }
            else if (depth >= maxElev)
            {
                return ComputeFullAreaInSquareFeet();
            }
            else
            {
                Curve.CurvePoint lastPoint = curve.GetInterpolatedPointForX(depth);

                return ComputeAreaUpToPointForCurve(lastPoint, curve);
            }
        }

        protected override VolumeComponent CreateClonedComponent()
        {
            return new DepthWidthVolume();
        }

        private Curve ConstructInnerCurve()
        {
            if (_TreatInnerZerosAsWidths == true)
            {
                // Returns the stored inner curve itself; the other branch builds a new copy on
                // each call.
                return _DepthInnerWidthCurve;
            }
            else
            {
                // Rows whose inner width is exactly zero are dropped, so the trapezoid between a
                // zero row and its neighbour is not counted. For example, depths 0, 1, 2 with
                // widths 0, 4, 4 give area 4 here instead of 6.
                Curve filteredcurve = new Curve();
                for (int i = 0; i < _DepthInnerWidthCurve.Count; i++)
                {
                    Curve.CurvePoint point = _DepthInnerWidthCurve[i];
                    if (point.Y != 0)
                    {
                        filteredcurve.AddPoint(point.X, point.Y);
                    }
                }
                return filteredcurve;
            }
        }

        private double ComputeFullAreaFromCurve(Curve curve)
        {
            double totalArea = 0;

            // Adds one trapezoid per consecutive pair, e.g. (0,2),(2,4) gives (2+4)/2 × 2 = 6 ft².
            // Fewer than two points give 0.
            for (int i = 1; i < curve.Count; i++)
            {
                totalArea += ComputeAreaBetweenTwoPoints(curve[i - 1], curve[i]);
            }

            return totalArea;
        }

        private double ComputeAreaBetweenTwoPoints(Curve.CurvePoint point1, Curve.CurvePoint point2)
        {
            double height = point2.X - point1.X;

            return ComputeTrapezoidalArea(height, point1.Y, point2.Y);
        }

        /// <summary>
        /// Adds a whole trapezoid for every point at or below the target depth, then a partial
        /// trapezoid from the last included point up to the target. A target that lies on a stored
        /// point adds a zero-height slice. For example, (0,2),(2,4) with target (1,3) gives (2+3)/2
        /// × 1 = 2.5 ft².
        /// </summary>
        private double ComputeAreaUpToPointForCurve(Curve.CurvePoint targetPoint, Curve curve)
        {
            double area = 0;
            double height = 0;
            Curve.CurvePoint prevPoint = curve[0];
            for (int i = 1; i < curve.Count; i++)
            {
                Curve.CurvePoint point = curve[i];

                if (point.X > targetPoint.X)
                {
                    break;
                }
                else
                {
                    height = point.X - prevPoint.X;
                    area += ComputeTrapezoidalArea(height, prevPoint.Y, point.Y);
                    prevPoint = point;
                }
            }

            height = targetPoint.X - prevPoint.X;
            area += ComputeTrapezoidalArea(height, prevPoint.Y, targetPoint.Y);

            return area;
        }

        private double ComputeTrapezoidalArea(double depth, double b1, double b2)
        {
            return ((b1 + b2) / 2.0) * depth;
        }

        private Curve _DepthInnerWidthCurve = new Curve();
        private Curve _DepthOutterWidthCurve = new Curve();
    }
}
