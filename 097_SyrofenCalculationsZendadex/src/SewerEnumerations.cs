namespace Syrofen.Calculations.Zendadex
{
	// The enumerations that the sewer calculation options, conduit, manhole and wet well readers and
	// the sanitary loads library name:
	// stored choices of the sewer engine's fields and the names the readers look fields, alternatives
	// and texts up by.

	/// <summary>
	/// How an extended period run's reporting times are given (the calculation options' reporting
	/// time type).
	/// </summary>
	public enum GVFTimeStepType
	{
		DurationWithReportingTime,
		DurationReportingTime,
		ReportingTime
	}

	/// <summary>
	/// The calculation options' TimeAnalysisType: a flow-based (steady) run, whose hydrographs are
	/// reduced to their peaks, or an extended period run (the value 1 the pressure junction reader
	/// also tests for).
	/// </summary>
	public enum TimeAnalysisTypeEnum
	{
		FlowBased = 0,
		ExtendedPeriod = 1
	}

	/// <summary>
	/// A wet well's operating range type: given as elevations (the storm-sewer and dynamic schemas'
	/// OperatingRange_ElevationType, 0), whose minimum is the wet well's invert for a pump link.
	/// </summary>
	public enum WetWellOperatingRangeType
	{
		MinimumWaterElevation = 0
	}

	/// <summary>
	/// A structure's AASHTO shaping choice that the manhole reader hands on as text ("None", "Full").
	/// </summary>
	public enum AASHTOShapingMethodType
	{
		NoShaping = 0,
		FullShaping = 1
	}

	/// <summary>
	/// The alternative type names the sanitary loads library reads alternatives by.
	/// </summary>
	public static class StandardDomainAlternativeTypeName
	{
		public const string SanitaryLoading = "SanitaryLoading";
	}

	/// <summary>
	/// The field names of a loads list that the sanitary loads library reads.
	/// </summary>
	public static class SWRFieldName
	{
		public const string ElementID = "ElementID";
	}

	/// <summary>
	/// The text keys of the sanitary loads library's progress messages.
	/// </summary>
	public static class SWRTextNameList
	{
		public const string SWRLoadingData = "SWRLoadingData";
	}
}
