namespace Syrofen.StormSewer.Support.Constants
{
	/// <summary>
	/// Names of the storm sewer data set's fields that the domain manager reads by name (the names
	/// of 139's storm sewer schema and of the standard field names).
	/// </summary>
	public static class DomainFieldNames
	{
		public static class PhysicalModuleFields
		{
			public const string PHYSICAL_UPSTREAM_POND_ID = "Physical_UpstreamPondID";
		}

		public static class DomainAlternativeFieldNames
		{
			public const string BOUNDARY_ELEMENT_TYPE_ELEMENT_ID = "BoundaryElementType_ElementID";
			public const string OUTFLOW_NODE = "Hydrologic_OutflowNode";
		}

		public static class BaseElementField
		{
			public const string IS_LOCAL = "IsLocal";
		}
	}
}
