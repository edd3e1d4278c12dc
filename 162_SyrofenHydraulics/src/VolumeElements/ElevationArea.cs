/*
 * Models storage defined by a table of elevation versus plan area. The volume between consecutive
 * rows uses the frustum formula. Each slice is scaled by the void-space factor of its upper row
 * when one was given. Rows must be added in ascending elevation, and the minimum and maximum
 * elevations are read from the first and last rows.
 */
using System;

namespace Syrofen.Hydraulics.VolumeElements
{
    public class ElevationArea : VolumeComponent
    {
        private const double ONE_THIRD = 1.0 / 3.0;
        private Curve _ElevationAreaCurve = new Curve();

        public void AddPoint(double elevationInFeet, double areaInSquareFeet)
        {
            _ElevationAreaCurve.AddPoint(elevationInFeet, areaInSquareFeet);
        }
        public void AddPoint(double elevationInFeet, double areaInSquareFeet, double voidSpace)
        {
            _ElevationAreaCurve.AddPoint(elevationInFeet, areaInSquareFeet, voidSpace);
        }

        public override double ComputeTotalStorageVolumeInCubicFeet()
        {

            double totalVolume = 0;
            // Sums every slice; a table with fewer than two rows gives 0.
            for (int i = 1; i < _ElevationAreaCurve.Count; i++)
            {
                double incrementalVol = ComputeIncrementalVolume(_ElevationAreaCurve[i - 1], _ElevationAreaCurve[i]);
                if (!double.IsNaN(_ElevationAreaCurve[i].VoidSpace))
                {
                    incrementalVol *= _ElevationAreaCurve[i].VoidSpace;
                }
                totalVolume += incrementalVol;
            }

            return totalVolume;
        }
        public override double GetMaximumElevation()
        {
            int last = _ElevationAreaCurve.Count - 1;
            // Reads the last row, so an empty table throws.
            return _ElevationAreaCurve[last].X;
        }

        public override double GetMinimumElevation()
        {
            return _ElevationAreaCurve[0].X;
        }

        protected override double ComputeInteriorStorageVolumeInCubicFeetForElevation(double elevationInFeet)
        {
            // Elevations above the last row clamp to that row, so the result equals the total
            // volume.
            Curve.CurvePoint targetpoint = _ElevationAreaCurve.GetInterpolatedPointForX(elevationInFeet);

            // Void ratios are already applied per slice in the cumulative volume, as for the total.
            return GetCumulativeVolumeUpToPoint(targetpoint);
        }

        protected override VolumeComponent CreateClonedComponent()
        {

            throw new Exception("The method or operation is not implemented.");
        }

        private double GetCumulativeVolumeUpToPoint(Curve.CurvePoint targetpoint)
        {
            double volume = 0;
            // Holds the void factor of the row just above the target, for use on the partial
            // slice. It stays NaN when the target is at or above the last row.
            double partialVoid = double.NaN;

            Curve.CurvePoint prevPoint = _ElevationAreaCurve[0];
            for (int i = 1; i < _ElevationAreaCurve.Count; i++)
            {
                Curve.CurvePoint point = _ElevationAreaCurve[i];
                if (point.X > targetpoint.X)
                {
                    partialVoid = point.VoidSpace;
                    break;
                }
                else
                {
                    double incrementalVol = ComputeIncrementalVolume(prevPoint, point);
                    if (!double.IsNaN(point.VoidSpace))
                    {
                        incrementalVol *= point.VoidSpace;
                    }
                    volume += incrementalVol;
                    prevPoint = point;
                }
            }
            // Partial slice from the last full row up to the target; it has zero height when the
            // target lies on a row.
            double partialVol = ComputeIncrementalVolume(prevPoint, targetpoint);
            if (!double.IsNaN(partialVoid))
            {
                partialVol *= partialVoid;
            }
            volume += partialVol;

            return volume;
        }

        private double ComputeIncrementalVolume(Curve.CurvePoint point1, Curve.CurvePoint point2)
        {
            double elev1 = point1.X;
            double elev2 = point2.X;

            double area1 = point1.Y;
            double area2 = point2.Y;

            // Frustum volume h/3 × (A1 + A2 + √(A1·A2)). For example, 0 ft² at 100 and 400 ft² at
            // 102 give 2/3 × 400 ≈ 266.7 ft³, and equal areas reduce to h × A.
            return ONE_THIRD * (elev2 - elev1) * (area1 + area2 + Math.Sqrt(area1 * area2));
        }
    }
}
