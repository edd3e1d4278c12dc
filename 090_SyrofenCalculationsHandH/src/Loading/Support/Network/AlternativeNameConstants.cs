namespace Syrofen.Calculations.HandH.Loading.Support.Network
{
	/// <summary>
	/// For the storm-sewer network parser: the name of the
	/// alternative that holds an element's active-topology flag (HMIActiveTopologyIsActive).
	/// </summary>
	public static class HMIActiveTopologyConstants
	{
		public const string FieldFullName = "HMIActiveTopology";
	}

	/// <summary>
	/// For the storm-sewer network parser: the name of the
	/// alternative that holds a catchment's runoff and loss methods and an LID's underdrain outflow.
	/// </summary>
	public static class HydrologicAlternativeConstants
	{
		public const string FieldFullName = "Hydrologic";
	}
}
