/*
 * Closed section whose depth-width table is built around its widest point. GetMaxSpan bisects a
 * finite-difference slope of top width against depth to find where the width stops changing, then
 * reads the width there. CreateDepthWidthCurve then places 11 points around that depth. The slope
 * function sets the shared section's FlowDepth, so GetMaxSpan sets the found depth again before
 * reading the span.
 */
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.FenleLix.Domain.Bentley2;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
	public class StandardDepthWidthSection : MDHydraulicSectionFromDepthWidthFacade
    {               
        #region Construction
        public StandardDepthWidthSection(FreeSurfaceSection section)
			: base(section)
		{ }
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
			double depthOfMaxWidth;
			double maxSpan;
			
			GetMaxSpan(out depthOfMaxWidth, out maxSpan);

            return CreateDepthWidthCurve(maxSpan, depthOfMaxWidth);
        }

        private void GetMaxSpan(out double depth, out double span)
		{
			const double ESTIMATE_RESOLUTION = 0.0001;

			ZeroBracket bracket = new ZeroBracket(new dWidthdDepthFunction(Section));
			// The search runs from 0.01 to just below the rise. Bisection relies on the slope
			// changing sign between these ends.
			bracket.AssignMinMax(0.01, RiseInWorking-ESTIMATE_RESOLUTION);
			
			depth = RootFindBisect.Instance.Solve(bracket, ESTIMATE_RESOLUTION);
			// The last FlowDepth the slope function set is not the root, so it is reset here.
			Section.FlowDepth = depth;
			span = Section.ComputeTopWidthGivenDepth();
		}
        #endregion Overrides        
        
        #region Private Members
        private class dWidthdDepthFunction : IOneDimensionalFunction
		{
			#region Data
			private const double DEPTH_DELTA = 0.00001;
			private FreeSurfaceSection _Section;
			#endregion

			#region Construction
			public dWidthdDepthFunction(FreeSurfaceSection section)
			{
				_Section = section;
			}
            #endregion

			#region IOneDimensionalFunction interface functions
			public double FGivenX(double depth)
			{
				double depth1 = depth;
				double depth2 = depth + DEPTH_DELTA;
				var top1 = ComputeTopWidthForDepth(depth1);
				var top2 = ComputeTopWidthForDepth(depth2);
				// Forward difference with a step of 0.00001; widths 3.0 and 3.00002 give a slope
				// of 2.
				return (top2-top1) / (depth2-depth1);
			}
			#endregion IOneDimensionalFunction interface functions

			#region Private Members
			private double ComputeTopWidthForDepth(double depth)
			{
				_Section.FlowDepth = depth;
				return _Section.ComputeTopWidthGivenDepth();
			}
            #endregion
        }
        #endregion Private Members
    }
}
