/*
 * Declares the solver that steps a water surface through a subreach from its downstream end. One
 * method fills the reach between a start depth and distance and a boundary or goal, and reports
 * success as a bool. The other returns points as an untyped ArrayList and hands back text through
 * an out parameter.
 */
using System.Collections;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	///<summary>Interface for physical solver object for the purposes of being
	///used by GraduallyVariedFlowProfileCalculator</summary>
	public interface IGraduallyVariedFlowProfileCalculator
	{
        bool CalculateProfileUsingStepsGivenDownstream(int numberOfSteps,
                                                       IGraduallyVariedFlowSubreach aReach,
                                                       double startDepth,
                                                       double startDistance,
                                                       double depthBoundaryOrGoal,
                                                       double distanceBoundaryOrGoal);
        
        ArrayList CalculateOnePipePointsGivenDownstream(IGraduallyVariedFlowSubreach aReach,
                                                        double numberOfSteps,
                                                        out string messages);
	}
}
