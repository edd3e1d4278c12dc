/*
 * Models storage in a pipe-arch barrel by handing the geometry to a PipeArchSection, which holds
 * its dimensions in inches. The constructor converts rise and span from feet to inches by
 * multiplying by 12, and the private properties divide by 12 to read them back in feet. The
 * storage depth-width curve samples widths at evenly spaced depths from the invert up to the rise.
 * The full area comes straight from the section.
 */
using System;

namespace Syrofen.Hydraulics.VolumeElements
{
    public class ArchAreaVolume : CrossSectionalAreaVolume
    {
        private Syrofen.Hydraulics.UniformFlowSections.PipeArchSection _PipeArchSection;

        public ArchAreaVolume(double riseInFeet, double spanInFeet, double bottomRadiusInFeet, double bottomDistanceInFeet, double cornerRadiusInFeet, double topRadiusInFeet, double fullAreaInSquareFeet)
        {
            _PipeArchSection = new Syrofen.Hydraulics.UniformFlowSections.PipeArchSection(spanInFeet * 12.0, riseInFeet * 12.0, fullAreaInSquareFeet, bottomDistanceInFeet, bottomRadiusInFeet, cornerRadiusInFeet, topRadiusInFeet);
        }

        public override double GetMaximumSpanInFeet()
        {
            return SpanInFeet;
        }

        /// <summary>
        /// Starts at (0, 0) and adds 100 samples, so a 5 ft rise gives points every 0.05 ft up to
        /// depth 5. Each Y value is the width out-parameter of the section call.
        /// </summary>
        public override Curve GetStorageDepthWidthCurve()
        {
            int points = 100;
            double deltaH = RiseInFeet / points;

            Curve curve = new Curve();
            curve.AddPoint(0, 0);
            double depth = 0;
            double wetarea;
            double wettedPerimeter;
            double width;
            for (int i = 1; i <= points; i++)
            {
                depth = i * deltaH;
                _PipeArchSection.CalculateAREAAndWPGivenDepth(depth, out wetarea, out wettedPerimeter, out width);
                curve.AddPoint(depth, width);
            }
            return curve;
        }

        public override Curve GetSpatialDepthWidthCurve()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override double GetMaximumElevation()
        {
            return InvertElevationInFeet + RiseInFeet;
        }

        protected override double ComputeAreaWithThicknessInSquareFeetAtElevationInFeet(double elevationInFeet)
        {
            throw new Exception("The method or operation is not implemented.");

        }

        protected override double ComputeFullAreaWithThicknessInSquareFeet()
        {
            throw new Exception("The method or operation is not implemented.");

        }

        protected override double ComputeFullAreaInSquareFeet()
        {
            return _PipeArchSection.CalculateFullArea();
        }
        protected override double ComputeAreaAtElevationInFeet(double elevationInFeet)
        {
            // Depth is measured from the invert, e.g. elevation 103 with invert 100 queries the
            // section at depth 3 ft.
            double depth = elevationInFeet - InvertElevationInFeet;
            double wetarea;
            double topwidth;
            double wettedPerimeter;

            _PipeArchSection.CalculateAREAAndWPGivenDepth(depth, out wetarea, out topwidth, out wettedPerimeter);
            return topwidth;
        }

        protected override VolumeComponent CreateClonedComponent()
        {
            // Rebuilds the section from the stored dimensions. The base class Clone copies length,
            // invert, thickness and storage multiplier onto the result.
            ArchAreaVolume clone = new ArchAreaVolume(RiseInFeet, SpanInFeet, _PipeArchSection.BottomRadiusInFeet, _PipeArchSection.BottomDistanceInFeet, _PipeArchSection.CornerRadiusInFeet, _PipeArchSection.TopRadiusInFeet, _PipeArchSection.FullFlowAreaInSqFeet);

            return clone;
        }
        #region Properties

        /// <summary>
        /// Converted back to feet from the section's inches, so the other members of this class
        /// work in feet.
        /// </summary>
        private double RiseInFeet
        {
            get { return _PipeArchSection.RiseInInches / 12.0; }
        }
        private double SpanInFeet
        {
            get { return _PipeArchSection.SpanInInches / 12.0; }
        }


        #endregion
    }
}
