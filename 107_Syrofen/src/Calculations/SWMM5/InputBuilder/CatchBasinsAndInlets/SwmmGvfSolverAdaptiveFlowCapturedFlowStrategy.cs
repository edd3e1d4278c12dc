/*
 * Builds an inlet rating by adaptively sampling captured flow against total inflow. SolveImpl
 * first finds the total flow at the gutter's maximum flow depth, then has an adaptive interpolator
 * sample captured flow over inflows from 0 to that flow with fixed tolerances 0.01 and 0.01. Each
 * X value of the resulting curve is used as an inflow. For each one, depth, captured flow, bypass
 * and spread are solved again and appended to the dynamic inlet data created in
 * InitializeInletData.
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
	public class SwmmGvfSolverAdaptiveFlowCapturedFlowStrategy : SwmmGvfSolverStrategyBase
	{
		#region Constructor(s)
		#endregion

		#region Public Methods

		public SwmmGvfSolverAdaptiveFlowCapturedFlowStrategy(GVFCalOptions calcOptions)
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
			return "Adaptive Total Inflow versus Captured Flow";
		}
		protected override void SolveImpl()
		{
			SetMaxFlowForMaxDepth();

			AdaptiveLinearFunctionInterpolator interpolator = new AdaptiveLinearFunctionInterpolator(0, _MaxFlow, SolveForCapturedFlow, 0.01, 0.01);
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

			// The depth found alongside the maximum flow is discarded; only _MaxFlow is kept as
			// the interpolation upper bound.
			SolveForTotalFlowForFromDepth(GetMaxGutterFlowDepthBoundary(), GetUpperFlowBoundary(), out _MaxFlow, out depth);
		}


		/// <summary>
		/// Callback for the interpolator: only captured flow is returned, and the other outputs are
		/// recomputed later for each point the interpolator keeps.
		/// </summary>
		private double SolveForCapturedFlow(double inflow)
		{
			double depth, flow, spread, bypass;
			GetDepthFromInflow(inflow, out depth, out flow, out bypass, out spread);

			return flow;
		}

		#endregion

		#region Variable(s)

		private double _MaxFlow;

		#endregion
	}
}
