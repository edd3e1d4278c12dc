/*
 * Names the kinds of depth a gradually varied flow profile can use as its boundary.
 */
namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	///<summary>Enumeration containing boundary conditions.</summary>
	public enum GraduallyVariedFlowDepthBoundaryType
	{
		NormalDepth,
		NormalDepthConjugate,
        CriticalDepth,
		Empty,
        Full
	}
}
