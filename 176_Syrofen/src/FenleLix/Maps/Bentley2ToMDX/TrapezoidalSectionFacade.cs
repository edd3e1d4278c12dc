/*
 * Trapezoidal open channel with a two-row table: bottom width at depth 0 and top width at the
 * rise. SpanInWorking is recomputed from the geometry instead of the section's Span. For example,
 * a bottom of 2, rise of 1.5 and side slopes of 2 and 1 give 2 + 1.5 × 3 = 6.5.
 */
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.FenleLix.Domain.Bentley2;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
	public class TrapezoidalSectionFacade : MDHydraulicSectionFromDepthWidthFacade
    {
        #region Construction
        public TrapezoidalSectionFacade(TrapezoidalSection section)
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

        protected override double SpanInWorking
		{
			get
			{
				// The base class's Span is bypassed, so the top width always follows bottom width,
				// rise and both slopes.
				return TrapSection.BottomWidth + TrapSection.Rise * (TrapSection.RightSideSlope + TrapSection.LeftSideSlope);
			}
		}

		protected override GeometryPoint[] ComputeDepthWidths()
		{
			return 
				(new []
					{
						new GeometryPoint(0, TrapSection.BottomWidth),
						new GeometryPoint(RiseInWorking, SpanInWorking)
					});
        }
        #endregion

        #region Member Properties
        private TrapezoidalSection TrapSection
		{
			get { return (TrapezoidalSection)Section; }
        }
        #endregion
    }
}
