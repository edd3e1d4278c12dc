/*
 * Builds the depth-width table for a closed section from the section's own top-width calculation.
 * It samples widths at 0, 0.2, 0.4 and 0.6 of the rise, then closes the table with zero width at
 * the full rise.
 */
using System.Collections.Generic;
using System.Linq;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.Support.Support;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
	public class MDFlatBottomSectionFacade : MDHydraulicSectionFromDepthWidthFacade
    {
        #region Construction
        public MDFlatBottomSectionFacade(Hydraulics.UniformFlowSections.FreeSurfaceSection section)
			: base(section)
		{}
        #endregion

        #region Public Members
        public override bool IsOpen
		{
			get { return false; }
		}

		public override string Symbol
		{
			get { return "[]"; }
        }
        #endregion

        #region Overrides
        protected override GeometryPoint[] ComputeDepthWidths()
		{
			List<GeometryPoint> points = new List<GeometryPoint>();
			// With includesStart the range yields depth 0 and three further steps of rise/5, so a
			// 5 ft rise samples depths 0, 1, 2 and 3.
			points.AddRange(GetWidthsForRangeOfDepths(0, RiseInWorking, 5, true));
			points.Add(new GeometryPoint(RiseInWorking, 0));
			return points.ToArray();
        }
        #endregion Overrides
    }
}
