namespace Syrofen.Calculations.StormSewer.Validation
{
	/// <summary>
	/// The boundary that a headwall at the end of a network gives the conduit it ends: the lateral
	/// validation takes the first three as an outfall.
	/// </summary>
	public enum HeadwallEndNodeBoundaryType
	{
		InvertDepth,
		PipeTailwater,
		FlapGate,
		CrowndDepth,
		SpecifiedDepth
	}
}
