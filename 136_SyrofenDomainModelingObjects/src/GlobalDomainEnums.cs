namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// Enumerations of domain result values.
	/// </summary>
	public static class GlobalDomainEnums
	{
		/// <summary>
		/// The kinds of headwall boundary that the derived engine reports in the
		/// HeadwallBoundaryType result: a capped open end for all flow, for inflow or for outflow.
		/// </summary>
		public enum HeadwallBoundaryTypes
		{
			CappedOpenEnd_All,
			CappedOpenEnd_FlowIn,
			CappedOpenEnd_FlowOut
		}
	}
}
