namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// The names of the standard alternative types and fields that every data set has: where the
	/// elements connect (topology) and whether they are active (active topology).
	/// </summary>
	public static class ModelingDateSetConstants
	{
		public static class AlternativeType
		{
			public const string HMIDataSetTopology = "HMIDataSetTopology";
			public const string HMIActiveTopology = "HMIActiveTopology";
		}

		public static class FieldName
		{
			public const string HMITopologyStartNodeID = "HMITopologyStartNodeID";
			public const string HMITopologyStopNodeID = "HMITopologyStopNodeID";
			public const string HMITopologyReferenceNodeLinkID = "HMITopologyReferenceNodeLinkID";
			public const string HMIActiveTopologyIsActive = "HMIActiveTopologyIsActive";
		}

		public static class FieldType
		{
			public const string HMIActiveTopologyIsActive = FieldName.HMIActiveTopologyIsActive;
		}
	}
}
