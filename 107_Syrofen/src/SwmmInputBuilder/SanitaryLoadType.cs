namespace Syrofen.SwmmInputBuilder
{
	/// <summary>
	/// The kinds of a node's sanitary load rows that the sanitary load builder tells apart: a unit
	/// sanitary load, an inflow hydrograph or a pattern load.
	/// </summary>
	public enum SanitaryLoadType
	{
		UnitSanitaryLoad,
		Hydrograph,
		Pattern
	}
}
