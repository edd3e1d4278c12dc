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
        ContourList
	}
}
