namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	/// <summary>
	/// How a headwall bounds the network, as the export reads the HeadwallBoundaryType result of
	/// the headwall's derived results to choose its adapter (its callers are the builder, the
	/// gutter adapter and the lateral method).
	/// </summary>
	public enum HeadwallNetworkBoundaryType
	{
		Intermediate,
		CrossSection,
		ExitPoint,
		DownstreamTailWater,
		PondOutlet,
		OutfallNode,
		Tailwater,
		TailwaterConstant,
	    // An external downstream headwall, which 108's bounding grade results tell apart from a downstream one.
	    DownstreamExtern = 108001
	}
}
