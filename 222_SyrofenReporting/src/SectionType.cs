namespace Syrofen.Reporting
{
	/// <summary>
	/// Section kinds in the report model; Collection has no matching XML name in
	/// ReportDefinitionSectionName.
	/// </summary>
	public enum SectionType
	{
        Report,
		SectionTitle,
		PageBreak,
		BlankLine,

		ProjectProperties,
        Scenario,
        ScenarioSummary,
        HydraulicSummary,
        WaterQualitySummary,
        NetworkInventory,
        TransientNetworkInventory,
        PressurePipeInventory,
        LateralInventory,
        ConduitInventory,
        FlexTable,
        
        MapView,
        
        ElementGraph,
        ElementDataTable,
        
        Graph,
        DataTable,
        
        ElementDetails,
        Collection,
        
        CalculatedResultsSummary,

        TRVProfile,
        TRVProfileTable,

        TRVTimeHistoryGraph,
        TRVTimeHistoryTable,

        TRVExtendedNodeDataGraph,
        TRVExtendedNodeDataTable,

        // Kinds that no section of this model is.
        ElementSummary,
        TabularTimeSeriesElementSummary,
        ScenarioRunSummary,

        // Kinds the custom report editor (223) offers or tells apart that no section of this
        // model is.
        Timestep,
        TransientTimestep,
        RunEvent,
        ProfileList,
        ContourList,

        // Other names the callers use.
        Title = SectionTitle,
        Map = MapView,
        GraphRule = Graph,
        TRVConstituents = TRVProfile,
        ScenarioCalibrationSummary = FlexTable,

        // Other names the custom report editor (223) uses.
        CustomReport = Report,
        SECTION_TITLE_SECTION = SectionTitle,
        PAGE_BREAK_SECTION = PageBreak, PageBreakSection = PageBreak,
        BLANK_LINE_SECTION = BlankLine, BlankLineSection = BlankLine, BlankLines = BlankLine, BlankSection = BlankLine,
        PROJECT_PROPERTIES_SECTION = ProjectProperties,
        DOMAIN_DATA_SECTION = Scenario, ScenarioIntroduction = Scenario,
        ScenarioSummarySection = ScenarioSummary,
        HydraulicSummarySection = HydraulicSummary, HydraulicDataSummary = HydraulicSummary,
        WaterQualitySummarySection = WaterQualitySummary,
        NetworkInventorySection = NetworkInventory, NetworkSummary = NetworkInventory,
        TransientNetworkInventorySection = TransientNetworkInventory, TransientNetworkSummary = TransientNetworkInventory,
        PressurePipeInventorySection = PressurePipeInventory, PressurePipeSummary = PressurePipeInventory,
        LateralInventorySection = LateralInventory, LateralSummary = LateralInventory,
        ConduitInventorySection = ConduitInventory, ConduitSummary = ConduitInventory,
        FLEXTABLE_SECTION = FlexTable, FlexTableSection = FlexTable, Flextable = FlexTable,
        MapViewSection = MapView,
        ElementGraphSection = ElementGraph, ProfileGraph = ElementGraph,
        ElementDataTableSection = ElementDataTable, ProfileTable = ElementDataTable,
        GRAPH_SECTION = Graph, GraphSection = Graph, AdditionalProfileGraph = Graph, QuickGraph = Graph, ElementList = Graph,
        DATA_TABLE_SECTION = DataTable, DataTableSection = DataTable, AdditionalProfileTable = DataTable, QuickTable = DataTable, Table = DataTable, GraphList = DataTable,
        TRVProfileGraph = TRVProfile, TrvProfileSection = TRVProfile, ReportSectionProfile = TRVProfile, Transient = TRVProfile,
        TransientResults = TRVProfile, TransientProfileSection = TRVProfile,
        TrvProfileTableSection = TRVProfileTable, TransientResultsProfileTable = TRVProfileTable, TransientProfileTable = TRVProfileTable,
        TrvGraphSection = TRVTimeHistoryGraph, TransientResultsProfileWithTime = TRVTimeHistoryGraph, TransientTimeHistoryGraph = TRVTimeHistoryGraph,
        TrvTableSection = TRVTimeHistoryTable, TransientResultsProfileWithTimeTable = TRVTimeHistoryTable, TransientTimeHistoryTable = TRVTimeHistoryTable,
        TRVExtendedNodeGraph = TRVExtendedNodeDataGraph, TRVExtendedNodeSectionGraph = TRVExtendedNodeDataGraph, TrvExtendedNodeDataGraphSection = TRVExtendedNodeDataGraph,
        TransientResultsProfileWithEndNodes = TRVExtendedNodeDataGraph, TransientExtendedPeriodGraph = TRVExtendedNodeDataGraph,
        TRVExtendedNodeTable = TRVExtendedNodeDataTable, TrvExtendedNodeDataTableSection = TRVExtendedNodeDataTable,
        TransientResultsProfileWithEndNodesTable = TRVExtendedNodeDataTable, TransientExtendedPeriodTable = TRVExtendedNodeDataTable
	}
}
