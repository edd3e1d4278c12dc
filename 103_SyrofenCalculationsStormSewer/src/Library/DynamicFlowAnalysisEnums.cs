namespace Syrofen.Calculations.StormSewer.Library
{
	/// <summary>
	/// The enumerated calculation options of a dynamic-flow (extended period) analysis that the
	/// duration library reads.
	/// </summary>
	public static class DynamicFlowAnalysisEnums
	{
		/// <summary>
		/// The OverrideReportingTimeStep option: results at every hydraulic time step over the
		/// entire duration, or at the reporting time step that overrides it.
		/// </summary>
		public enum EpsScheduleType
		{
			EntireDuration,
			Override
		}
	}
}
