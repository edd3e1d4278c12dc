/*
 * Manhole node with size, shape and headloss data, whose invert sits one sump depth below the
 * lowest connected conduit invert.
 */
using System;
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.Support.Units;

namespace Syrofen.FenleLix.Domain.Bentley2
{
    public class FenleLixManhole : FenleLixNode
    {
        public Boolean IsBolted { get; set; }

        public Double Diameter { get; set; }

        public Double Length { get; set; }

        public Double Width { get; set; }

        public Double SumpDepth { get; set; }

        public Double Headloss { get; set; }

        public FenleLixStructureShapeType Shape { get; set; }

        /// <summary>
        /// SumpDepth is taken as millimetres: a lowest invert of 10.0 m with a 150 mm sump gives an
        /// invert of 9.85 m.
        /// </summary>
        public override void ComputeInvert()
        {
            Double lowestAdjacentInvert = GetLowestAdjacentInvert();
            Double sumpDepthInMeters = Unit.Meters.ConvertFrom(SumpDepth, Unit.Millimeters);
            Invert = lowestAdjacentInvert - sumpDepthInMeters;
        }
    }
}
