/*
 * Builds the depth-width table for an open section. It takes widths at 0, 0.2, 0.4 and 0.6 of the
 * rise from the section's own top-width calculation. It then ends with the section's full span at
 * the rise, not zero width.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.FenleLix.Domain.Bentley2;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
	public class OpenChannelSectionFacade : MDHydraulicSectionFromDepthWidthFacade
    {
        #region Construction
        public OpenChannelSectionFacade(Hydraulics.UniformFlowSections.FreeSurfaceSection section)
			: base(section)
		{}
        #endregion

        #region Overrides
        public override bool IsOpen
		{
			get { return true; }
		}

        public override string Symbol
		{
			get { return @"\_/"; }
        }

        protected override GeometryPoint[] ComputeDepthWidths()
		{
			List<GeometryPoint> points = new List<GeometryPoint>();
			points.AddRange(GetWidthsForRangeOfDepths(0, RiseInWorking, 5, true));
			// The last row uses the span rather than a computed width, so the top is always the
			// stated span.
			points.Add(new GeometryPoint(RiseInWorking, SpanInWorking));

			return points.ToArray();
        }   
        #endregion
    }
}
