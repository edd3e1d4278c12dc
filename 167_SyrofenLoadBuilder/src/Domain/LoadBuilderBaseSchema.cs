namespace Syrofen.LoadBuilder.Domain
{
	/// <summary>
	/// Table and column names of the load-build data set (DomainModels.xsd) that the customer
	/// methods save to and read from.
	/// </summary>
	public static class LoadBuilderBaseSchema
	{
		public const string LoadIDColumnName = "LoadID";
		public const string CustomerNearestNodeModelTableName = "CustomerNearestNodeModel";
		public const string CustomerBillingMeterAggregationTableName = "CustomerBillingMeterAggregationModel";
		public const string CustomerNodeLayerFieldColumnName = "CustomerNodeLayerField";
		public const string CustomerNodeIDFieldColumnName = "CustomerNodeIDField";
		public const string ProcessUnassignedCustomerOnlyColumnName = "ProcessUnassignedCustomerOnly";
		public const string NodesLayerFieldColumnName = "NodesLayerField";
		public const string NodesIDFieldColumnName = "NodesIDField";
		public const string ServiceAreaLayerFieldColumnName = "ServiceAreaLayerField";
		public const string ServiceAreaNodeIDFieldColumnName = "ServiceAreaNodeIDField";
	}
}

namespace Syrofen.LoadBuilder.Domain
{
	/// <summary>
	/// Tables of the load-build data set named through an enumeration.
	/// </summary>
	public enum TableNames
	{
		CISDataImportModel
	}

	/// <summary>
	/// The customer element's field that holds the element a customer's demand is assigned to, and
	/// the alternative type that holds it.
	/// </summary>
	public static class DemandDomainElement
	{
		public const string AssociatedElementFieldName = "AssociatedElementID";
		public const string ClassType = "Demand";
	}
}
