/*
 * Builds an inlet rating by adaptively sampling spread against total inflow. SolveImpl takes the
 * total flow at the gutter's maximum flow depth as the upper bound and has the interpolator sample
 * spread over inflows from 0 to that bound, with fixed tolerances 0.05 and 0.05. For each X value
 * of the resulting curve it solves again for depth, captured flow, bypass and spread and appends
 * them to the dynamic inlet data.
 */
#region USING DIVIDER

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.SWMM5.Helper;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Calculations.GVFSolver;

#endregion

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
	public class SwmmGvfSolverAdaptiveFlowSpreadStrategy : SwmmGvfSolverStrategyBase
	{
		#region Constructor(s)
		#endregion

		#region Public Methods

		public SwmmGvfSolverAdaptiveFlowSpreadStrategy(GVFCalOptions calcOptions)
			: base(0, calcOptions)
		{
		}

		#endregion

		#region Protected Methods

		protected override void InitializeInletData()
		{
			SetInletData(new SwmmGvfInletDataDynamic());
		}

		protected override string GetStrategyDescription()
		{
			return "Adaptive Total Inflow versus Spread";
		}
		protected override void SolveImpl()
		{
			SetMaxFlowForMaxDepth();

			AdaptiveLinearFunctionInterpolator interpolator = new AdaptiveLinearFunctionInterpolator(0, _MaxFlow, SolveForSpread, 0.05, 0.05);
			interpolator.Inteperpolate();
			Curve curve = interpolator.InterpolatedCurve;
			foreach (ICurvePoint pnt in curve)
			{
				double depth, flow, spread, bypass;
				GetDepthFromInflow(pnt.X, out depth, out flow, out bypass, out spread);
				InletData.AddPoint(depth, flow, bypass, spread);
			}

		}
		#endregion

		#region Private Methods

		private void SetMaxFlowForMaxDepth()
		{
			double depth;

			SolveForTotalFlowForFromDepth(GetMaxGutterFlowDepthBoundary(), GetUpperFlowBoundary(), out _MaxFlow, out depth);
		}


		/// <summary>
		/// Only spread is returned to the interpolator; the other outputs are discarded here and
		/// recomputed for each kept point.
		/// </summary>
		private double SolveForSpread(double inflow)
		{
			double depth, flow, spread, bypass;
			GetDepthFromInflow(inflow, out depth, out flow, out bypass, out spread);

			return spread;
		}

		#endregion

		#region Variable(s)

		private double _MaxFlow;

		#endregion
	}
}
