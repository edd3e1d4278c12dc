namespace Syrofen.Calculations.HandH
{
	/// <summary>
	/// For the pond route calculator and the hydrograph loading: the sources that the part's user
	/// notifications name, cast to their ids.
	/// </summary>
	public enum UserNotificationSource
	{
		HandHHydraulicNetwork = 1,
		LoadingHydrographsHhp = 2,
	}

	/// <summary>
	/// The id of the alternative that holds a storm-sewer
	/// element's topology fields (HMITopologyStartNodeID, HMITopologyStopNodeID), the alternative
	/// that 087's loaders read them from by name (HMIDataSetTopology).
	/// </summary>
	public static class DomainElementMetaType
	{
		public const int StormSewerTop = (int)Syrofen.Domain.AlternativeType.HMIDataSetTopologyAlternative;
	}
}

namespace Syrofen.Calculations.HandH.Support
{
	/// <summary>
	/// The step of the run a calculation notification comes
	/// from, given where a notification takes its element type (the EPA SWMM catchment calculator's
	/// "run failed" message, which names no element). Numbered after UserNotificationSource's kinds.
	/// </summary>
	public static class CalculationStep
	{
		public const int ExecutingCalculation = 3;
	}
}
