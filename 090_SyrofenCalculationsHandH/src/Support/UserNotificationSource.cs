namespace Syrofen.Calculations.HandH
{
	/// <summary>
	/// Written for the build from its callers (the pond route calculator and the hydrograph
	/// loading): the sources that the part's user notifications name, cast to their ids.
	/// </summary>
	public enum UserNotificationSource
	{
		HandHHydraulicNetwork = 1,
		LoadingHydrographsHhp = 2,
	}

	/// <summary>
	/// Written for the build from its callers: the id of the alternative that holds a storm-sewer
	/// element's topology fields (HMITopologyStartNodeID, HMITopologyStopNodeID), the alternative
	/// that 087's loaders read them from by name (HMIDataSetTopology).
	/// </summary>
	public static class DomainElementMetaType
	{
		public const int StormSewerTop = (int)Syrofen.Domain.AlternativeType.HMIDataSetTopologyAlternative;
	}
}
