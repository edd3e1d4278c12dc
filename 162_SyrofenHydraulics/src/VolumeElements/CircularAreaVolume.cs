/*
 * Models storage in a circular pipe, using a CircularSection sized to the inside diameter for
 * interior flow areas. Wall thickness lifts the interior above the invert. Interior depths and the
 * storage curve are therefore offset by one thickness, while the spatial curve and the thickness
 * areas use a circle of diameter D + 2t measured from the invert. The CircleSection field is
 * shared state: each interior area query sets its FlowDepth before computing, and the last queried
 * depth stays on it.
 */
namespace Syrofen.Hydraulics.VolumeElements
{
    public class CircularAreaVolume : CrossSectionalAreaVolume
    {
        private double _DiameterInFeet;
        private Syrofen.Hydraulics.UniformFlowSections.CircularSection _circleSection = new Syrofen.Hydraulics.UniformFlowSections.CircularSection();

        public CircularAreaVolume(double diameterInFeet)
        {

            _DiameterInFeet = diameterInFeet;
            _circleSection.Diameter = DiameterInFeet;
        }

        public override Curve GetStorageDepthWidthCurve()
        {
            int points = 100;
            double deltaH = DiameterInFeet / points;

            Curve curve = new Curve();
            // X is measured from the outer invert, so the storage curve begins at one wall
            // thickness with zero width and ends at D + t.
            curve.AddPoint(ThicknessInFeet, 0);
            for (int i = 1; i <= points; i++)
            {
                double depth = i * deltaH;
                double width = CircleSection.CalculateTopWidth(depth, DiameterInFeet);

                curve.AddPoint(depth + ThicknessInFeet, width);
            }
            return curve;
        }

        public override Curve GetSpatialDepthWidthCurve()
        {
            double diameter = DiameterInFeet + (2.0 * ThicknessInFeet);
            int points = 100;
            // The spatial curve covers the outer diameter starting from 0. For example, D 3 and t
            // 0.5 give 100 steps of 0.04 ft up to 4 ft.
            double deltaH = diameter / points;

            Curve curve = new Curve();
            curve.AddPoint(0, 0);
            for (int i = 1; i <= points; i++)
            {
                double depth = i * deltaH;
                double width = CircleSection.CalculateTopWidth(depth, diameter);

                curve.AddPoint(depth, width);
            }

            return curve;
        }

        public override double GetMaximumSpanInFeet()
        {
            return DiameterInFeet + (2.0 * ThicknessInFeet);
        }

        public override double GetMaximumElevation()
        {
            // Top of the outer wall, e.g. invert 100, D 3 and t 0.5 give 104.
            return InvertElevationInFeet + DiameterInFeet + (2.0 * ThicknessInFeet);
        }

        protected override double ComputeFullAreaInSquareFeet()
        {
            return CircleSection.ComputeFullArea();
        }

        protected override double ComputeAreaAtElevationInFeet(double elevationInFeet)
        {
            // Depth is taken from the inside bottom, one thickness above the invert. With invert
            // 100 and t 0.5, elevation 101.5 gives depth 1.0.
            double depth = elevationInFeet - (InvertElevationInFeet + ThicknessInFeet);

            if (depth > 0)  //The flow depth is above the invert elevation.
            {
                if (depth < DiameterInFeet)  //The flow depth is less than the full diameter
                {
                    // Sets the shared section's flow depth before computing, so this call changes
                    // the state that later users of CircleSection see.
                    CircleSection.FlowDepth = depth;
                    return CircleSection.ComputeFlowAreaGivenDepth();
                }
                else
                {
                    return ComputeFullAreaInSquareFeet();
                }
            }
            else
            {
                return 0;
            }
        }
        protected override VolumeComponent CreateClonedComponent()
        {
            // Only the diameter is passed. The base class Clone copies length, invert, thickness
            // and storage multiplier.
            return new CircularAreaVolume(DiameterInFeet);
        }

        protected override double ComputeAreaWithThicknessInSquareFeetAtElevationInFeet(double elevationInFeet)
        {
            double diameter = elevationInFeet - InvertElevationInFeet;
            // Uses a fresh section sized to the outer diameter, so the shared interior section is
            // left untouched. Depth here is measured from the invert, not from the inside bottom.
            Syrofen.Hydraulics.UniformFlowSections.CircularSection section = new Syrofen.Hydraulics.UniformFlowSections.CircularSection(DiameterInFeet + (2.0 * ThicknessInFeet));
            section.FlowDepth = diameter;

            return section.ComputeFlowAreaGivenDepth();
        }

        protected override double ComputeFullAreaWithThicknessInSquareFeet()
        {
            Syrofen.Hydraulics.UniformFlowSections.CircularSection section = new Syrofen.Hydraulics.UniformFlowSections.CircularSection(DiameterInFeet + (2.0 * ThicknessInFeet));

            return section.ComputeFullArea();
        }

        #region Properties

        protected double DiameterInFeet
        {
            get { return _DiameterInFeet; }
        }

        protected Syrofen.Hydraulics.UniformFlowSections.CircularSection CircleSection
        {
            get { return _circleSection; }
        }
        #endregion
    }
}
