/*
 * Models storage given directly as a table of elevation versus cumulative volume. The total and
 * the elevation limits come from the first and last rows. Volumes at intermediate elevations are
 * read by linear interpolation, so rows must be in ascending elevation.
 */
using System;

namespace Syrofen.Hydraulics.VolumeElements
{
    public class ElevationVolume : VolumeComponent
    {
        private Curve _elevationVolumeCurve;

        public ElevationVolume()
            : base()
        {
            _elevationVolumeCurve = new Curve();
        }

        public void AddPoint(double elevationInFeet, double volumeInCubicFeet)
        {
            // Goes through the property, so points land in whichever curve is currently assigned.
            ElevationVolumeCurve.AddPoint(elevationInFeet, volumeInCubicFeet);
        }

        public void AddPoint(double elevationInFeet, double volumeInCubicFeet, double voidSpace)
        {
            ElevationVolumeCurve.AddPoint(elevationInFeet, volumeInCubicFeet, voidSpace);
        }

        public override double ComputeTotalStorageVolumeInCubicFeet()
        {
            int last = _elevationVolumeCurve.Count - 1;
            // The last row's volume is the total; an empty table throws.
            return ElevationVolumeCurve[last].Y;
        }

        public override double GetMaximumElevation()
        {
            int last = _elevationVolumeCurve.Count - 1;
            return ElevationVolumeCurve[last].X;
        }
        public override double GetMinimumElevation()
        {
            return ElevationVolumeCurve[0].X;
        }

        #region Properties

        public Curve ElevationVolumeCurve
        {
            get { return _elevationVolumeCurve; }
            // Assigning a new curve replaces the whole table used by every other member.
            set { _elevationVolumeCurve = value; }
        }
        
        #endregion


        protected override double ComputeInteriorStorageVolumeInCubicFeetForElevation(double elevationInFeet)
        {
            // Elevations above the last row return that row's values.
            Curve.CurvePoint point = _elevationVolumeCurve.GetInterpolatedPointForX(elevationInFeet);

            double vol = point.Y;

            if (!double.IsNaN(point.VoidSpace))
            {
                vol *= point.VoidSpace;
            }
            return vol;
        }

        protected override VolumeComponent CreateClonedComponent()
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
