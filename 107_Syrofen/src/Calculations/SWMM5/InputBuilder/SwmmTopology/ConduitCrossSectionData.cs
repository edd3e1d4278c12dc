/*
 * Holds one conduit's cross-section as plain settable values: a shape, the dimensions, side
 * slopes, fill depth and ellipse orientation that shape may use, and a reference to the collection
 * the values came from.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using System;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology
{
    public class ConduitCrossSectionData
    {
        public ConduitShapeEnum ConduitShape { get; set; }
        public double Diameter { get; set; }
        public double Rise { get; set; }
        public double Span { get; set; }
        public double LeftSideSlope { get; set; }
        public double RightSideSlope { get; set; }
        public double BottomWidth { get; set; }
        public double BottomRadius { get; set; }
        public double FillDepth { get; set; }
        public SwmmEllipseOrientation EllipseOrientation { get; set; }

        public ICollectionFieldListManager SourceDataCollection { get; set; }
    }
}
