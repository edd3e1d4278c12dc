using Syrofen.Calculations.GVFSolver;
using System;


namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
  /// <summary>
  /// REGULAR_DEPTH algorithm decomposes gutter depth into points of equal depth differences 
  /// and generates corresponding point flows starting from the boundary at the maximum 
  /// undepressed gutter depth. 
  /// </summary>
  public class SwmmGvfSolverRegularDepthStrategy : SwmmGvfSolverStrategyBase
  {
    #region Constructor

    /// <summary>
    /// Create regular depth instance, specifying number of equal depth intervals and calculation options.
    /// </summary>
    /// <param name="pointCount">Single number of equal depth intervals.</param>
    /// <param name="calcOptions">GVFCalOptions object encapsulating the various values required for flow calculations.</param>
    public SwmmGvfSolverRegularDepthStrategy(int pointCount, GVFCalOptions calcOptions)
      : base(pointCount, calcOptions)
    {
    }

    #endregion

    #region Class Implementation - GVFSolverStrategyBase

    protected override string GetStrategyDescription()
    {
      return string.Format("Regular Depth: {0} Points", PointCount);
    }

    /// <summary>
    /// Populate GSPoints with equal depth decomposition.
    /// </summary>
    protected override void SolveImpl()
    {
      // No flow if no depth.
      InletData.SetPoint(0, 0, 0, 0, 0);

      // PointCount -1 to avoid filling up the zero boundary.
      int gscPtCount = PointCount - 1;
      // Even depth step. With PointCount 4 and a 0.2 maximum depth the step is 0.05, so the points
      // fall at 0.20, 0.15 and 0.10.
      double gdInc = MaxGutterDepthUndepressed / PointCount;
      double upperBoundary = GetUpperFlowBoundary();

      // Runs from the deepest point down so that each solve can be bounded by the flow found at
      // the next deeper point.
      for (int i = gscPtCount; i >= 1; i--)
      {
        double gDepth = gdInc * (i + 1);
        double gInflow;//total flow
        double gSpread;
        SolveForTotalFlowForFromDepth(gDepth, upperBoundary, out gInflow, out gSpread);
        double InterceptFlowMainEstimate = gInflow * gSpread;
        double bw = Inlet.InterceptGutter.GutterSpread;

        InletData.SetPoint(i, gDepth, InterceptFlowMainEstimate, gInflow - InterceptFlowMainEstimate, bw);
        // The flow just found caps the search for the next, shallower point.
        upperBoundary = gInflow;
      }
    }

    #endregion
  }
}
