/*
 * Builds an inlet rating by adaptively sampling depth against total inflow. The two tolerances
 * given to the interpolator come from the caller. SolveImpl takes the total flow at the gutter's
 * maximum flow depth as the upper bound and interpolates depth over inflows from 0 to that bound.
 * For each X value of the resulting curve it solves again for depth, captured flow, bypass and
 * spread and appends them to the dynamic inlet data.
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
	public class SwmmGvfSolverAdaptiveFlowDepthStrategy : SwmmGvfSolverStrategyBase
	{
		#region Constructor(s)
		#endregion

		#region Public Methods

		public SwmmGvfSolverAdaptiveFlowDepthStrategy(GVFCalOptions calcOptions, double minDeltaFlow, double minDeltaDepth)
			: base(0, calcOptions)
		{
			_DeltaQ = minDeltaFlow;
			_DeltaDepth = minDeltaDepth;
		}

		#endregion

		#region Protected Methods

		protected override string GetStrategyDescription()
		{
			// Example: deltas 0.1 and 0.01 give "Adaptive Q (0.1) vs. Depth (0.01)".
			return string.Format("Adaptive Q ({0}) vs. Depth ({1})", _DeltaQ, _DeltaDepth);
		}

		protected override void InitializeInletData()
		{
			SetInletData(new SwmmGvfInletDataDynamic());
		}

		protected override void SolveImpl()
		{
			SetMaxFlowForMaxDepth();

			// _DeltaQ and _DeltaDepth are passed straight through as the interpolator's two
			// tolerance arguments.
			AdaptiveLinearFunctionInterpolator interpolator = new AdaptiveLinearFunctionInterpolator(0, _MaxFlow, SolveForDepth, _DeltaQ, _DeltaDepth);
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
		/// Only depth is returned to the interpolator; the full set of values is solved again for
		/// each kept point in SolveImpl.
		/// </summary>
		private double SolveForDepth(double inflow)
		{
			double depth, flow, spread, bypass;
			GetDepthFromInflow(inflow, out depth, out flow, out bypass, out spread);

			return depth;
		}

		#endregion

		#region Variable(s)

		private double _DeltaQ;
		private double _DeltaDepth;
		private double _MaxFlow;

		#endregion
	}
}
