namespace Syrofen.Domain
{
    /// <summary>
    /// Values are stored IDs; keep existing numbers unchanged when adding members.
    /// </summary>
    public enum AlternativeType
    {
        HmiDataSetGeometryAlternative = 1,
        HMIDataSetTopologyAlternative = 2,
        HMIActiveTopologyAlternative = 3,
		HMIUserDefinedExtensionsAlternative = 100,
        PhysicalAlternative = 4,
        BoundaryConditionAlternative = 5,
        InitialConditionAlternative = 6,
        HydrologicAlternative = 7,
        OutputAlternative = 8,
        DryLoadAlternative = 9,
        RainfallRunoffAlternative = 10,
        WaterQualityAlternative = 11,
        SanitaryLoadingAlternative = 12,
        InfiltrationAndInflowAlternative = 13,
        ScadaAlternative = 14,
        DemandAlternative = 20,
        InitialSettingsAlternative = (DemandAlternative + 1), //21
        OperationalAlternative = (InitialSettingsAlternative + 1), //22
        AgeAlternative = (OperationalAlternative + 1), //23
        ConstituentAlternative = (AgeAlternative + 1), //24
        TraceAlternative = (ConstituentAlternative + 1), //25
        FireFlowAlternative = (TraceAlternative + 1), //26      
        /// <summary>
        /// Deliberately 10 past FireFlowAlternative, giving 36, while the next members fill 28 to
        /// 31.
        /// </summary>
        CapitalCostAlternative = (FireFlowAlternative +10), //36
        EnergyCostAlternative = (FireFlowAlternative + 2), //28
        PressureDependentDemandAlternative = (FireFlowAlternative + 3), //29
		CriticalityAlternative = (FireFlowAlternative + 4), //30
		FlushingAlternative = (FireFlowAlternative + 5), //31
        HeadlossAlternative = 40,
        DesignAlternative = (HeadlossAlternative + 1),
        /// <summary>
        /// DesignAlternative plus 4 gives 45.
        /// </summary>
        SystemFlowsAlternative = (DesignAlternative + 4),
		HammerAlternative = 50,
        PipeBreakAlternative = 51,
        // Other names the water model (138) uses: the transient (hammer) alternative held the valve
        // fields that its upgrade moves to the physical alternative.
        ConflictAlternative = 1000,
		NetworkDataAlternative = 1001,
		SurfaceAlternative = 1003,

        DefaultExisting = 1004,
        // The stress test alternative whose safety factor the water results (092) apply to scenario flows.
        StressTestAlternative = 1005,
        // The analysis alternative that the SWMM input builder (107) names.
        Analysis = 1228,
        // Members that 076's input creators and validation name.
        Unknown = 76000,
        // The GVF and spread alternatives whose topology the InRoads drainage export (163) searches; none above is either.
        GVF = 16301, Spread = 16302,
        // Alternative and record kinds 202's storm-sewer alternative and result models name.
        BridgePartialResultsID = 20220,
        CulvertPartialResultsID,
        LoadBuilder,
        OutletTail,
        P34PartialResultsID,
        PartialResultsCulvertDistributionSummaryId,
        PipeJunctionPartialResultsID,
        PondVolumeCurveId,
        RainfallID,
        RainfallIntensityAlternatives,
        Scenario,
        StormSewerInletId,
        StormSewerPondId,
        SummaryHydrographPartialResultsID,
        UnitHydrograph,
        // The symbology alternative 098's gravity structure downstream broker adds its conduit rise field under;
        // no data set here has it.
        Symbology = -98001,
        // The flow-based linear and hydrology library alternatives that 077's inflow node result brokers read.
        FlowBasedLinear = 77001, HydrologyLibrary = 77002
    }
}
