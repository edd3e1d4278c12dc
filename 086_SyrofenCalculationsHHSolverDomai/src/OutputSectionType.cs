namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// Sections of the output file. Members after None number on in order, so inserting one
	/// renumbers every member after it.
	/// </summary>
	public enum OutputSectionType
	{
		None = 0,
		Header,
		CalculationMessages,
		TimeVariantHeader,
		TimeVariantResults,
		StormEvents,
		Hydrographs,
		Network,
		Nodes,
		Reaches,
		Ponds,
		ReportBuilder,
		LIDHeader,
		LIDResults,
		Catchments,
		Volumes,
		Channels,
		OutletStructures,
		Worksheets,
		NullSection,
		Footer,
		// Other names the H&H solver (085) uses.
		Rainfall = StormEvents, Catchment = Catchments, CatchmentRespondedOutput = Catchments,
		HydrologySimpleSummary = Catchments, UnitHydrograph = Catchments, Runoff = Catchments,
		Precalculated = Catchments, pond = Ponds, RouteHydrograph = Reaches, ModPulsReachRouting = Reaches,
		LevelPoolPond = Ponds, PondRoute_DetentionTime = Ponds, MinimumDrainTime = Worksheets,
		Infiltration = Ponds, Null = NullSection, ModifiedPuls = Reaches, Routing = Ponds,
		NodeAdditionSummary = Nodes, Tr55GraphicalPeakAndStorage = Worksheets, Tr55TabularHydrograph = Worksheets,
		ReportNetworkSummary = Network, ReportBuilderSection = ReportBuilder, NETWORK_SUMMARY = Network,
		MESSAGE = CalculationMessages, SERIES = Hydrographs, VALIDATION = NullSection,
		REPORT_BUILDER = ReportBuilder, TIMEVARIANT_HEADER = TimeVariantHeader, TIME_VARIANT = TimeVariantResults,
		FileHeader = Header, NetworkNames = CalculationMessages, Summary = TimeVariantHeader,
		TimeVariantElements = TimeVariantResults, Segmentation = StormEvents, Scenarios = Hydrographs,
		ResultIndex = Network, ModelingElements = Nodes, TimeVariant = TimeVariantResults,
		GraphicalData = ReportBuilder, ProjectInformation = Catchments, WorksheetIndex = Channels,
		WorksheetReportIndex = OutletStructures, TabularReport = Worksheets, WorksheetReport = Footer,
		FileHeaderIndex = NullSection, Hydrology = Catchments, OtherPondingOutput = Ponds,
		NetworkSummaries = Network, NodeAdditionSummaries = Nodes, StormEvent = StormEvents, Pond = Ponds,
		StageStorage = Volumes, Output_Channels = Channels, Output_OutletStructures = OutletStructures,
		ModifiedPulsMethod = Reaches, NetworkSummary = Network, UpstreamFlows = Nodes,
		FileOutputRainfallCurves = StormEvents, FileOutputWorksheets = Worksheets, Support = Worksheets,
		// Other names the H&H results reader (089) uses.
		ElementSummaryOutput = TimeVariantResults, Volume = StormEvents, RRFF = Hydrographs, RRQP = Network,
		RRVS = Nodes, RRVR = Reaches, RRVRApplied = Ponds, ErrorLog = ReportBuilder, WarningLog = Catchments,
		VolumeResults = Volumes, PipeVolumeResults = Channels, RRComputationTables = OutletStructures,
		ConduitComputationResults = Worksheets, NotDefined = None, Messages = CalculationMessages,
		ScsCnCollection = Worksheets, eChannels = Channels,
		HydraulicsOutletStructureFileSection = OutletStructures, eOutletStructures = OutletStructures,
		HydraulicsVolumeFile = Volumes, HydrologyRationalMethodCatchmentResultsFileSection = Catchments,
		Reach = Reaches, NodesNetwork = Nodes, CalculationMessagesSection = CalculationMessages,
		CatchmentsSection = Catchments, ChannelsSection = Channels, FooterSection = Footer, HeaderSection = Header,
		NetworkSection = Network, NodesSection = Nodes, OutletStructuresSection = OutletStructures,
		TimeVariantHeaderSection = TimeVariantHeader, TimeVariantSection = TimeVariantResults,
		HydrographsSection = Hydrographs, VolumesSection = Volumes, WorksheetsSection = Worksheets,
		ReachesSection = Reaches, PondsSection = Ponds, StormEventSection = StormEvents,
		DetailsSection = Worksheets, Worksheet = Worksheets
	}
}
