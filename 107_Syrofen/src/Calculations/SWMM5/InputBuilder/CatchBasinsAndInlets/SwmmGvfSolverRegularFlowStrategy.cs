using System;
using Syrofen.Calculations.GVFSolver;

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
  public class SwmmGvfSolverRegularFlowStrategy : SwmmGvfSolverStrategyBase
  {
    private double _MaxFlow;

    #region Constructor

    /// <summary>
    /// Create regular flow instance, specifying number of equal flow intervals and calculation options.
    /// </summary>
    /// <param name="pointCount">Single number of equal flow intervals.</param>
    /// <param name="calcOptions">GVFCalOptions object encapsulating the various values required for flow calculations.</param>
    public SwmmGvfSolverRegularFlowStrategy(int pointCount, GVFCalOptions calcOptions)
      : base(pointCount, calcOptions)
    {
    }

    #endregion

    #region Class Implementation - GVFSolverStrategyBase

    protected override string GetStrategyDescription()
    {
      return string.Format("Regular Inflow: {0} Points", PointCount);
    }

    /// <summary>
    /// Populate GSPoints with equal inflow decomposition.
    /// </summary>
    protected override void SolveImpl()
    {
      // Must run first, because BuildCurve derives its flow increment from _MaxFlow.
      SetMaxFlowForMaxDepth();
      BuildCurve();
    }

    private void SetMaxFlowForMaxDepth()
    {
      double gSpread;
      SolveForTotalFlowForFromDepth(GetMaxGutterFlowDepthBoundary(), GetUpperFlowBoundary(), out _MaxFlow, out gSpread);
    }

    private void BuildCurve()
    {
      // The last point lands exactly on _MaxFlow. With PointCount 5 and a maximum of 2.0 the step
      // is 0.5. PointCount must be at least 2, or this divides by zero.
      double interceptFlowInc = _MaxFlow / (PointCount - 1);

      // No flow if no depth.
      InletData.SetPoint(0, 0, 0, 0, 0);

      for (int i = 1; i < PointCount; i++)
      {
        // Flow is stepped evenly here and depth is solved back from it.
        double gInflow = interceptFlowInc * (i);
        double gDepth;
        double gSpread;
        double interceptFlowMain;
        double interceptFlowBranch;

        GetDepthFromInflow(gInflow, out gDepth, out interceptFlowMain, out interceptFlowBranch, out gSpread);

        InletData.SetPoint(i, gDepth, interceptFlowMain, interceptFlowBranch, gSpread);
      }
    }

    #endregion
  }
}
