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
        Demand = DemandAlternative, Flushing = FlushingAlternative, BaseValve = HammerAlternative,
        ConflictAlternative = 1000,
		NetworkDataAlternative = 1001,
		SurfaceAlternative = 1003,
        // Other names the dynamic-wave network parser builder (145) uses.
        HMITopology = HMIDataSetTopologyAlternative, HMIActiveTopology = HMIActiveTopologyAlternative, HMIPhysical = PhysicalAlternative,

        // Other names the network builders use for the members above.
        Topology = HMIDataSetTopologyAlternative,
        ActiveTopology = HMIActiveTopologyAlternative,
        Physical = PhysicalAlternative,
        // Other names the storm-sewer data loaders (139) use, by the fields they read: physical,
        // geometry, topology, design, hydrologic and sanitary loading.
        BaseData = PhysicalAlternative, GeometricAlternative = PhysicalAlternative, LibraryDataSource = PhysicalAlternative, Inlet = PhysicalAlternative, TapAlternative = PhysicalAlternative,
        HMI = HmiDataSetGeometryAlternative, Measured = HmiDataSetGeometryAlternative, Scenario = HmiDataSetGeometryAlternative, LocationAlternative = HmiDataSetGeometryAlternative,
        Network = HMIDataSetTopologyAlternative, Topological = HMIDataSetTopologyAlternative, TopologyAlternative = HMIDataSetTopologyAlternative, HmiActiveTopologyAlternative = HMIActiveTopologyAlternative,
        Design = DesignAlternative, DesignCriteria = DesignAlternative, Hydrologic = HydrologicAlternative,
        PropertyConnections = SanitaryLoadingAlternative, SanitaryLoadAlternative = SanitaryLoadingAlternative,
        // Other names the pond model (133) and the storm-derived engine (102) use: the geometry of an element, a pond's
        // physical data, and its hydrologic data.
        Geometry = HmiDataSetGeometryAlternative, BasicInlet = PhysicalAlternative, Hydrograph = HydrologicAlternative,
        DefaultExisting = 1004,
    }
}
