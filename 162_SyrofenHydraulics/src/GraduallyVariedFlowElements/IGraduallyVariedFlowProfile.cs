namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	///<summary>Interface for calculator objects for gradually varied flow</summary>
	///<remarks>This performs much of the functions that were performed by 
	///the GVF Steps object</remarks>
	public interface IGraduallyVariedFlowProfile
	{
        GraduallyVariedFlowProfileType NextProfileType { get; }
        GraduallyVariedFlowProfileType ProfileType { get; }
        GraduallyVariedFlowDepthBoundaryType BoundaryTypeGivenDownstream { get; }
        GraduallyVariedFlowDepthBoundaryType BoundaryTypeGivenUpstream { get; }
        /// <summary>
        /// DepthGoal is the only settable member, so a calculator can move the target depth.
        /// </summary>
        double DepthGoal { get; set; }
        bool IsFrontWater { get; }
        bool IsDepthIncreasingUpstream { get; }
	}
}
