/*
 * Base for storage chambers defined by a cross-section extended along a length. Subclasses supply
 * the geometry: interior areas, thickness-inclusive areas and depth-width curves. This class turns
 * each area into a volume by multiplying by LengthInFeet. Storage volumes are also scaled by
 * StorageMultiplierInPercent, while spatial volumes are not.
 */
namespace Syrofen.Hydraulics.VolumeElements
{
    public abstract class CrossSectionalAreaVolume : VolumeComponent, IStorageChamber
    {
        /// <summary>
        /// Defaults to 100, which leaves volumes unscaled; a value of 50 halves every storage
        /// volume.
        /// </summary>
        private double _storageMultiplierInPercent = 100;
        private double _lengthInFeet;
        private double _invertElevationInFeet;
        private double _thicknessInFeet;

        protected CrossSectionalAreaVolume()
        {

        }

        public override double ComputeTotalStorageVolumeInCubicFeet()
        {
            // For example, full area 10 ft², length 50 ft and multiplier 40 give 10 × 50 × 40 /
            // 100 = 200 ft³.
            return ComputeFullAreaInSquareFeet() * LengthInFeet * StorageMultiplierInPercent / 100.0;
        }

        public virtual double ComputeTotalSpatialVolume()
        {
            // With zero or negative thickness this falls back to the interior area, so the walls
            // count only when thickness is positive.
            if(ThicknessInFeet > 0.0 )
            {
                return ComputeFullAreaWithThicknessInSquareFeet() * LengthInFeet;
            }
            else
            {
                return ComputeFullAreaInSquareFeet() * LengthInFeet;
            }
        }

        public virtual double ComputeSpatialVolumeInCubicFeetForElevation(double elevationInFeet)
        {
            // Clamps outside the range, so the subclass area methods only see elevations strictly
            // between the invert and the maximum elevation.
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
                if (ThicknessInFeet > 0.0)
                {
                    return ComputeAreaWithThicknessInSquareFeetAtElevationInFeet(elevationInFeet) * LengthInFeet;
                }
                else
                {
                    return ComputeAreaAtElevationInFeet(elevationInFeet) * LengthInFeet;
                }
            }
        }

        public override double GetMinimumElevation()
        {
            // The invert is the lowest elevation whatever the thickness.
            return _invertElevationInFeet;

        }
        #region Geometry

        public abstract Curve GetStorageDepthWidthCurve();

        public abstract Curve GetSpatialDepthWidthCurve();

        public abstract double GetMaximumSpanInFeet();

        protected abstract double ComputeFullAreaWithThicknessInSquareFeet();

        protected abstract double ComputeAreaWithThicknessInSquareFeetAtElevationInFeet(double elevationInFeet);

        protected abstract double ComputeFullAreaInSquareFeet();

        protected abstract double ComputeAreaAtElevationInFeet(double elevationInFeet);

        #endregion

        #region Properties

        public double LengthInFeet
        {
            get { return _lengthInFeet; }
            set { _lengthInFeet = value;}
        }

        public double InvertElevationInFeet
        {
            get { return _invertElevationInFeet; }
            set { _invertElevationInFeet = value; }
        }

        public double ThicknessInFeet
        {
            get { return _thicknessInFeet; }
            set { _thicknessInFeet = value; }
        }

        public double StorageMultiplierInPercent
        {
            get { return _storageMultiplierInPercent; }
            set { _storageMultiplierInPercent = value;  }
        }
        #endregion

        protected override double ComputeInteriorStorageVolumeInCubicFeetForElevation(double elevationInFeet)
        {
            // There is no range check on this path; the elevation goes straight to the subclass
            // area method.
            return ComputeAreaAtElevationInFeet(elevationInFeet) * LengthInFeet * StorageMultiplierInPercent /100.0;
        }

        public override VolumeComponent Clone()
        {
            // Copies the four settings this class owns onto the result of base.Clone; each
            // subclass rebuilds its own geometry.
            CrossSectionalAreaVolume clone =  base.Clone() as CrossSectionalAreaVolume;

            clone.LengthInFeet = _lengthInFeet;
            clone.InvertElevationInFeet = _invertElevationInFeet;
            clone.ThicknessInFeet = _thicknessInFeet;
            clone.StorageMultiplierInPercent = _storageMultiplierInPercent;

            return clone;
        }
    }
}
