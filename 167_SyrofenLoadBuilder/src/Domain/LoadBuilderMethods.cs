namespace Syrofen.LoadBuilder.Domain
{
	/// <summary>
	/// The load-build methods a run can use; the manager makes a run's element from it and the
	/// wizard picks the input page by it.
	/// </summary>
	public enum LoadBuilderMethods
	{
		None = 0,
		BillingMeterAggregation = 1,
		NearestNode = 2,
		NearestPipe = 3,
		EqualFlowDistribution = 4,
		ProportionalDistributionByArea = 5,
		ProportionalDistributionByPopulation = 6,
		ProjectionByLandUse = 7,
		ProjectionByPopulation = 8,
		UnitLine = 9,
		CISDataImport = 10,
		CustomerAggregation = 11,
		CustomerNearestNode = 12,
		CustomerNearestPipe = 13,
		PropertyConnectionNearestLink = 14,
		FlowMonitoringDistribution = 15,
		ImportWithExternalProgram = 16,
		ImportWithOleDB = 17,
		ImportWithOleDBOnProjectWise = 18,
		SpreadsheetIndividualResidence = 19,
		SpreadsheetSimulatedResidences = 20,
		FhsFloor = 21,
		PipeNetworkCustomerLookup = 22,
		SpatialNodeCustomerLookup = 23,
		SpatialCustomerMeterLookup = 24,
		CalculateStreetMethod = 25,
		CalateCustomerZoneMethod = 26,
		CalateCustomerMeterMethod = 27,
		ApportionBilledUsageMethod = 28,
	}

	/// <summary>
	/// How a run's results are written to the model's demands.
	/// </summary>
	public enum ExportType
	{
		NewAlternative = 0,
		OverwriteExistingAlternative = 1,
		AppendExistingAlternative = 2,
		SewerCADExport = 3,
	}

	/// <summary>
	/// The kinds of load-builder data elements, named by DataElementTypeAttribute.
	/// </summary>
	public enum DataElementTypes
	{
		NodeDomainElementType = 0,
		ProportionalDistributionByPopulation = 1,
		UnaccountedForDemand = 2,
		UnitLine = 3,
	}

	/// <summary>
	/// Marks a load-builder data element class with its kind.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Class)]
	public class DataElementTypeAttribute : System.Attribute
	{
		public DataElementTypeAttribute(DataElementTypes atype)
		{
			DataElementType = atype;
		}

		public DataElementTypes DataElementType { get; private set; }
	}
}
