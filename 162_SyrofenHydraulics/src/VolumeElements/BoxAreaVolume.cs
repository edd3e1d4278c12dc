/*
 * Models storage in a rectangular box barrel. Interior storage uses rise × span. The spatial
 * footprint adds the wall thickness to both sides and to the top only: rise 4, span 6 and
 * thickness 0.5 give an outer section 7 wide and 4.5 deep, or 31.5 ft². The maximum elevation uses
 * that outer depth.
 */
namespace Syrofen.Hydraulics.VolumeElements
{
    public class BoxAreaVolume : CrossSectionalAreaVolume
    {
        private double _RiseInFeet;
        private double _SpanInFeet;

        public BoxAreaVolume(double riseInFeet, double spanInFeet)
        {
            _RiseInFeet = riseInFeet;
            _SpanInFeet = spanInFeet;
        }

        public override Curve GetStorageDepthWidthCurve()
        {
            Curve curve = new Curve();

            // Width is constant from the invert to the rise, so the curve has exactly two points.
            curve.AddPoint(0, _SpanInFeet);
            curve.AddPoint(RiseInFeet, _SpanInFeet);

            return curve;
        }

        public override Curve GetSpatialDepthWidthCurve()
        {
            // Width gains one thickness on each side, while depth gains a single thickness on top.
            double width = _SpanInFeet + (2.0 * ThicknessInFeet);
            double depth = RiseInFeet + ThicknessInFeet;

            Curve curve = new Curve();
            curve.AddPoint(0, width);
            curve.AddPoint(depth, width);

            return curve;

        }

        public override double GetMaximumElevation()
        {
            return InvertElevationInFeet + RiseInFeet + ThicknessInFeet;
        }

        public override double GetMaximumSpanInFeet()
        {
            return _SpanInFeet + (2.0 * ThicknessInFeet);
        }

        #region Properties

        public double RiseInFeet
        {
            set { _RiseInFeet = value; }
            get { return _RiseInFeet; }
        }

        public double SpanInFeet
        {
            set { _SpanInFeet = value; }
            get { return _SpanInFeet; }
        }

        #endregion

        protected override double ComputeFullAreaInSquareFeet()
        {
            return RiseInFeet * SpanInFeet;
        }

        protected override double ComputeAreaAtElevationInFeet(double elevationInFeet)
        {
            double depth = elevationInFeet - InvertElevationInFeet;

            // At or above the rise the full area is returned, so interior area stops growing once
            // the box is full. With rise 4 and span 6, depth 2 gives 12 ft² and depth 5 gives 24
            // ft².
            if (depth >= RiseInFeet)
            {
                return ComputeFullAreaInSquareFeet();
            }
            else
            {
                return depth * SpanInFeet;
            }
        }

        protected override double ComputeFullAreaWithThicknessInSquareFeet()
        {
            return (_SpanInFeet + (2.0 * ThicknessInFeet)) * (_RiseInFeet + ThicknessInFeet);
        }

        protected override double ComputeAreaWithThicknessInSquareFeetAtElevationInFeet(double elevationInFeet)
        {
            //Need to convert the elevation to a local depth first.

            double localDepth = elevationInFeet - InvertElevationInFeet;
            // Relies on the base class calling this only for elevations strictly between the
            // invert and GetMaximumElevation, which keeps the depth inside the outer section.
            return localDepth * (SpanInFeet + (2.0 * ThicknessInFeet));
        }

        protected override VolumeComponent CreateClonedComponent()
        {
            // Only rise and span go to the new instance. The base class Clone copies length,
            // invert, thickness and storage multiplier.
            return new BoxAreaVolume(RiseInFeet, SpanInFeet);
        }

    }
}
