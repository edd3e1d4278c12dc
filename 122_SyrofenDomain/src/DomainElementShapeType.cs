namespace Syrofen.Domain
{
	/// <summary>
	/// The shape that can be used to describe an element
	/// </summary>
    public enum DomainElementShapeType
    {
		Point = 0,
		Polyline = 1,
		Polygon = 2,
		DirectedNode = 3,
		ReferenceNode = 4,
		Lateral = 5,
        SimplePolyline = 6,

        // Node and Vertex are other names the callers use; the rest are shapes no element type has.
        Undefined = -1, None = -2, Null = -3, LayeredTrack = 20, TrackPoint = 21,

        // Other names the mapping part (173) uses.
        Point3D = 30, TextPoint = 31, PointofInterest = 32, CompressedStationInvert = 33,
        // Other names the mapping part's Support folder (173) uses: Pull and Anyshape are counted with the point shapes as nodes, Push, Link
        // and ePolyline as links; annotation and custom drawing points are shapes no element type has.
        AnnotationPoint = 40, CustomDrawingPoint = 41,
		Branch = 42,
		Labeled_Point_Icon = 43,
		PointUndirected = 44,
		Point_With_Code = 45,
		Reservoir = 46,
        // Shapes the model builder's field mapping pages (179) list types of that no element type here has.
        LabelAnnotation = 47, NoteAnnotation = 48, WaterQualityAndPressureNode = 49, PressureOnlyNode = 50,
        // Shapes the i-model publisher (128) maps to image monikers.
        Network = 51, Text = 52, Path = 53, Profile = 54, NoGeometry = 55,
    }

    /// <summary>
    /// Numbers group by shape: 900s polygons, 1000s polylines, 8020s points.
    /// </summary>
    public enum DomainElementSubType
    {
        //2d Polygons
        TwoDPolygon_Building = 901,
        TwoDPolygon_VoidArea = 902,
        TwoDPolygon_AdjustmentArea = 903,
        TwoDPolygon_LandUse = 904,
        TwoDPolygon_RoadArea = 905,

        //2d Polylines
        TwoDPolyline_Breakline = 1001,
        TwoDPolyline_RoadCenterline = 1002,

        //2D Points
        TwoDPoint_ReportingPoint = 8020,
        TwoDPoint_SpotElevation = 8021,
        TwoDPoint_VoidPoint = 8022,
    }

	/// <summary>
	/// The types of domain elements defined in the database.
	/// </summary>
	public enum DomainElementType
	{
        ManholeElementManager = 1,
        CatchBasinElementManager = 2,
		ConduitElementManager = 3,
		ChannelElementManager = 4,
		OutfallElementManager = 5,
        CatchmentElementManager = 6,
		PondElementManager = 7,
        PondOutletStructureElementManager = 8,
        CrossSectionNodeElementManager = 9,
        GutterLinkElementManager = 10,

		PumpElementManager = 11,
		WetWellElementManager = 12,
		PressureJunctionElementManager = 13,
		PressurePipeElementManager = 14,
		JunctionChamberElementManager = 15,
        BaseNodeElementManager = 20,
        BaseLinkElementManager = 21,
        /// <summary>
        /// Members without a value take the previous value plus one, so this is 22 and
        /// ScadaElementManager is 23.
        /// </summary>
        BasePolygonElementManager,
        ScadaElementManager,
        LateralLinkElementManager = 24,

        /// <summary>
        ///  Adding for Tap connection to pipe
        /// </summary>
        TapNodeElementManager = 26,

        /// <summary>
        /// Adding PropertyConnection element for H2OBilling
        /// </summary>
        PropertyConnectionElementManager = 810,

		//Base IDAHO NODE
        BaseIdahoNodeElementManager = 50,
        /// <summary>
        /// Continues from 50, so the Idaho node types run 51 to 56.
        /// </summary>
        IdahoDemandNodeElementManager,
        IdahoTankElementManager,
        IdahoFireFlowNodeManager,
        IdahoHydrantElementManager,
        IdahoJunctionElementManager,
        IdahoReservoirElementManager,

        //Base Idaho Directed Node
        BaseDirectedNodeElementManager,

        //Base Idaho Valve Link
        BaseValveElementManager,

        //New Idaho Pump Element derived from Idaho Link
        BasePump,

        // Valves
        FCVElementManager,
        TCVElementManager,

        GPVElementManager,
		PressureValveElementManager,
		PRVElementManager,
		PSVElementManager,

		PBVElementManager,

        PumpStationElementManager,
        StandardPumpElementManager,

        IdahoPipeElementManager,
        IdahoSpotElevationElementManager,
        PressureIsolationValveElementManager,
        VariableSpeedPumpBatteryElementManager,
        CustomerNodeElementManager,


        GravitySurfaceStructureElementManager = 100,
        GravityLinkElementManager = 201,
		GravityStructureElementManager = 203,
		GravityNodeElementManager = 204,
        PhysicalLinkElementManager = 240,

        TurbineElementManager = 300,
        /// <summary>
        /// Implicit values continue from 300 through ConventionalTank at 312.
        /// </summary>
        AirValveElementManager ,
		HydropneumaticTankElementManager,
		SavSrvElementManager,
        BaseOrifice,
        DischargeToAtmosphere,
        RuptureDisk,
        OrificeBetweenTwoPipes,
        SurgeTank,
        CheckValve,
        ValveWithLinearAreaChange,
        BaseTank,
        ConventionalTank,

		//New hammer element types derived from the base os2eapi node, link, and tank types
        BaseHammerNode,  //313

		//New hammer element types
		PeriodicHeadFlow = 321,

		//New gravity element types derived from pressure element types.
		PressureSystemNode = 400,

		PondRouteElementManager = 500,

		GasRegulatingValve = 602,
		GasPipe = 603,
		GasNode = 605,
		// Kinds the controls file (216) names that no water data set here has: conditions on controls,
		// actions on actions, non-circular and variable-area tanks, float valves and element groups.
		ControlCondition = -1437, ControlAction = -1438, NonCircularTank = -1439, VariableAreaTank = -1440, FloatValve = -1441, HydroSystemElementGroup = -1442,
		// Kinds the energy costs form (217) tells apart that no data set here has: the scenario summary grid's
		// analysis options and the unit carbon emission factors.
		ANALYSIS_OPTIONS = -21701, UnitCarbonEmissionFactors = -21702,
		// Kinds the totalizing flow meter processors (217) tell apart that no data set here has: tees, sources, demand centers,
		// pressure reducing zones, loadable nodes, variable speed pumps, pressure sustaining/opening valves, conduit pumps and
		// the transient product's nodes (Joukowsky constant, PMA junction, mass injection, head and pressure control valves,
		// threshold surge, one-way flow control valve, source tank and junction, unknown valid).
		IdahoElementTee = -21731, IdahoElementSource = -21732, DemandCenter = -21733, PressureReducingZone = -21734, PressureReducingZoneIE = -21735,
		LoadableNode = -21736, VSP = -21737, IdahoValvePSOV = -21738, IdahoConduitPump = -21739, IdahoConnectionJoukowskyConstant = -21740,
		IdahoJunctionPMA = -21741, IdahoConnectionMassInjection = -21742, IdahoHeadControlValveElement = -21743, IdahoPressureControlValveElement = -21744,
		ThresholdSurge = -21745, OneWayFlowControlValve = -21746, SourceTank = -21747, SourceJunction = -21748, UnknownValid = -21749,
		// The observed-boundary element kinds (boundary tank, pump, valves, pipe, meter and treatment plant) that 217's SCADA
		// element library maps SCADA targets onto, which no water data set here holds.
		ModelingElement_BoundaryTank = -21770, ModelingElement_BoundaryPump = -21771, ModelingElement_BoundaryPressureControlValve = -21772,
		ModelingElement_BoundaryBackflowPreventer = -21773, ModelingElement_BoundaryPressureReducingValve = -21774,
		ModelingElement_BoundaryThrottleControlValve = -21775, ModelingElement_BoundaryFlowControlValve = -21776,
		ModelingElement_BoundaryGeneralPurposeValve = -21777, ModelingElement_BoundaryPipe = -21778, ModelingElement_BoundaryMeter = -21779,
		ModelingElement_BoundaryWaterTreatmentPlant = -21780,

		IdahoPumpStation = 700,
        LIDElementManager = 701, //Link instead of a BasePolygon

		Headwall = 800,

		Grid = 801,
        /// <summary>
        /// Values are not in numeric order here; 1802 does not follow 801.
        /// </summary>
        SurfacePoint = 1802,

		BoundaryConditionLine2D = 803,
        BoundaryPoint2D = 804,

        SurfacePolygon = 1900,
        BaseSimplePolyline = 999,
        SurfacePolyline = 2000,
        SurfaceProfilePolyline = 2001,

		ConflictNode = 3000,
		CommunicationNode = 3001,
		ElectricalNode = 3002,
		POLNode = 3003,
		ThermalNode = 3004,
		WasteWaterNode = 3005,
		WaterNode = 3006,
		GenericUtilityNode = 3007,

		CommunicationSegment = 3008,
		ElectricalSegment = 3009,
		POLSegment = 3010,
		ThermalSegment = 3011,
		WasteWaterSegment = 3012,
		WaterSegment = 3013,
		GasSegment = 3014,
		GenericUtilitySegment = 3015,
        StormWaterNode = 3016,
        StormWaterSegment = 3017,
        ReferenceElement = 3018,
        // Kinds the H&H loader (087) names that no data set here has (virtual links, LID composite
        // devices), and the parent id of a top-level element type.
        StormVirtualLink = 3019, StormLIDCompositeDevice = 3020, DomainDataSetRoot = 0,

        // The names GetStandardDomainElementTypeName switches on.
        GenericNode = 25,
        ArchCulvert = 205,
        PipeCulvert = 206,
        GasDemandNode = 600,
        Compressor = 601,
        GasIsolationValve = 604,
        // Other names the water model (138) uses for the members above (its flushing, risk and
        // pressure-dependent-demand code names support element type ids through this enum too);
        // CheckValvePipe is a link type no data set here has.
        CheckValvePipe = -30,
        FlushingStudyCollectionPrototype = (int)SupportElementType.FlushingStudy, FlushingAreaCollectionPrototype = (int)SupportElementType.FlushingArea, RiskSummaryCollection = (int)SupportElementType.MainScore,

        // Sewer element types; Regulator lies below Transition, as the
        // search-start checks of the sewer network builders expect.
        Regulator = 16,
        Transition = 17,
        ManholeTank = 27,
        SosManhole = 28,
        Culvert = 202,
        Partition = 3100, FittingElement = 3101, HydraulicElement = 3102, // network-partition element types, which no data set here holds,

        // Other names the callers use; the negative ones are node types no data set here has.
        Swimming_Pool = -1, StorageVault = -2, InlineControl = -3, ElevationConnector = -4, WaterQualityTank = -5, BridgeCrossSection = -6,
        FlowControlValveSynced = -7, CustomerSynced = -8, PressureJunctionSynced = -9, PressurePipeSynced = -10, PumpSynced = -11, PondOutletLink = -12, ModelConduit = -13, ModelJunction = -14, ModelValve = -15,
        // Other names the mapping part (173) uses.
        BackflowPreventer = -16, Composed1DDomainElement = -17, CompositionGroupElement = -18, Conveyance = -19, CustomLinkElement = -20, DiaphragmValve = -21, Meter = -22, PCV = -23, Pipeline = -24, Quick = -25, Subsecond = -26, ThrustBlock = -27, Unknown = -28, WaterLink = -29,
        // Other names the storm-sewer domain (139) uses: an inlet is a catch basin, and the sanitary
        // load nodes are the manholes, catch basins and property connections; the negative ones
        // are element types no data set here has.
        Chute = -1391, LowFlowDiversion = -1392, DropManhole = -1393, DomainElementTypeTable = -1394, HTable = -1395, OpenWater = -1396, SanitarySewerAppurtenance = -1397,
        SanitaryTreatmentPlant = -1398, StormDrainAppurtenance = -1399, Weir_Velocity = -1400, InletJunction = -1401, CulvertEndInlet = -1402, CulvertEndOutlet = -1403,
        // Other names the H&H results (086) use: a pond route is a routing element; the negative ones are
        // node types no data set here has.
        UnitHydrograph = -1404, RunoffHydrograph = -1405, StructureInlet = -1406, Weir = -1407, CurbInlet = -1408,
        // Element types the drawing domain (142) names that no data set here has (its weir is 086's).
        Diversion = -1409, Profile = -1410, CoveredWaterCourse = -1411, Feature = -1412, FeatureMap = -1413, FeatureMapLayer = -1414, WaterPumpControlStationData = -1415, MeterZone = -1416, FireFlowResultField = -1417, ProtectionAgentLocation = -1418,
        Subcatchment = -1419, GravityCatchment = -1420, LinearAssetStructural = -1421, LinearAssetNode = -1422, Pipehead = -1423, PressureSewerNode = -1424, Typical = -1425, System = -1426, PipeJunction = -1427, DrainageLink = -1428,
        Hydrologic = -1429, Callout = -1430, IdahoControl = -1431, CirclePolygon = -1432, Plot = -1433, Interlink = -1434, Parabolic = -1435, Subpath = -1436,
        D2A = 3103,
        DETAPSLink = 3104,
        DETAPSNode = 3105,
        FMHMIConnectionNode = 3106,
        FMHMIDistributionSystemJunction = 3107,
        FMHMIDistributionSystemLink = 3108,
        FMHMILink = 3109,
        FMHMILinkMatrix = 3110,
        FMHMINode = 3111,
        FMHMIPipeElement = 3112,
        FMHMIPipeSystemLink = 3113,
        FMHMIPipeSystemNode = 3114,
        FMHMISystemValveLink = 3115,
        FlushingArea = 3116,
        IrregularCrossSectionProperties = 3117,
        Null = 3118,
        ProfileAttribute = 3119,
        ProjectOptions = 3120,
        PumpCurve = 3121,
        // No element type: what the storm-sewer hydrograph import (202) gives a label that names no element or several.
        None = -1443,
        // Element types the storm-sewer hydrograph import (202) takes loads on that no data set here has.
        StructureWeir = -1444, SanitaryOutletStructureWeir = -1445, StorageNode = -1446,
        // Node types the gravity-derived engine (082) reads inverts of that no data set here has.
        Gsr = -1447, YardDrain = -1448, DividingWeir = -1449, UserDefinedGripElement = -1450, StormInflow = -1451, SanitaryInflow = -1452,
        // Element types of other products that the ribbon's commands (143) select or list; no data set here has them.
        TrafficJunction = -1499, TrafficLane = -1500, RoadCulvert = -1501, ForebayProperty = -1502, AqueductProperty = -1503,
        // The stair-step manhole that a sewer design (103's design writer) writes node inverts to, which no data set here has.
        StairStepManhole = -1531,
        // The sewer tee, sewer check valve and class 3 discharge that the lateral validation (103) keeps a supply branch from, which no data set here has.
        SewerTee = -1532, SewerClackValve = -1533, DischargeClass3 = -1534,
        // Element types the model builder (177) names that no data set here has.
        OleElementPipe = -1453, SewerGravityMain = -1454, GravityMainManhole = -1455, DefaultStructure = -1456,
        SewerForceMain = -1457, ForceMainAppurtenance = -1458, SewerLateral = -1459, LateralNode = -1460,
        StormPressureMain = -1461, StormPressureMainJunction = -1462, WaterPressurePipe = -1463,
        StormStormDrain = -1464, StormDrainManhole = -1465, WaterService = -1466, ServicePoint = -1467,
        DrainageChannel = -1468, DrainageReachTrapezoidal = -1469, NodeChannel = -1470, DrainageBasin = -1471,
        SurfaceBasin = -1472, SewerPump = -1473, DrainageCulvert = -1474, CulvertNode = -1475,
        DrainageGutter = -1476, GutterNode = -1477, DrainageDitch = -1478, DitchNode = -1479,
        DrainageSwale = -1480, SwaleNode = -1481, DrainageSpillway = -1482, SpillwayNode = -1483,
        DrainageOutletLink = -1484, OutletNode = -1485, DirectedNode = -1486, DomainProject = -1487,
        LinkCircularChannel = -1488, LinkDitch = -1489, LinkOrificeBarrel = -1490, LinkOrificeWeir = -1491,
        LinkRectangularChannel = -1492, LinkTrapezoidalChannel = -1493, LinkTriangularChannel = -1494,
        LinkWeir = -1495, SewerChannel = -1496, DemographicPoint = -1497,
        LabelAnnotation = -1498,
        // Element types the gravity result connection and brokers (104) test for that no data set here has: circular orifice nodes, receiving diverted links, gated spillways and hydraulic jumps.
        CircularOrifice = -1535, DivertedLinkReceiving = -1536, GatedSpillway = -1537, HydraulicJump = -1538,
        // Water element kinds whose calculation messages the water results (092) look up, which no data set here has.
        EnergyDissipatingValve = -1601, PumpBasedValve = -1602, PipeBreak = -1603, WaterTreatmentPlant = -1604, LabelCombinationOfIconsElement = -1605, CompositeLabelElement = -1606, DividedComposite = -1607,
        // The pressure sub-network input of the sewer engine (098) lists its junctions, wet wells and air valves together under this kind, which no data set here has.
        InternalUpstreamNodeDirectionElement = -1651,
        // The outline boundary node that the storm-sewer culvert calculator (090) refuses as a weir's start node.
        OutlineNodeBoundaryElement = -1652,
        // The free outlet node of the dynamic-wave solver's links (076's slope results), which no data set here has.
        FreeOutlet = 3238,
        // Kinds the logical-control action editor (217) tells apart that no water data set here has: junctions and
        // reservoirs taken as action elements, and hydraulic check valves.
        JunctionInModel = -1909, ReservoirInModel = -1910, HydraulicCheckValve = -1911,
        // Node and link kinds the logical-control condition editor (217) tells apart that no water data set here has.
        Open_Channel = -1912, Pattern_Junction = -1913, Demand_Junction = -1914, Base_Flow_Junction = -1915, CustomerMeter = -1916,
        // A junction kind the demand control center (217) gives the junction demand table too, which no water data set here has.
        AnalysisZ = -21710,
        // The hydrant-flow and plant-flow nodes that the pipe break isolation (217) counts with hydrants as places
        // where leakage can be modeled, which no water data set here has.
        HydrantFlow = -21761, PlantFlow = -21762,
        // The SCADAConnect kinds whose removal or renaming the SCADA simulator's tree (217) redraws its nodes for (pipe break
        // data, hydrant tests and flow test boundaries, SCADAConnect signals, samplers and control overrides, pump data),
        // which no water data set here has.
        PipeBreakData = -21790, HydrantTest = -21791, FlowTestBoundary = -21792, SCADAConnectSignal = -21793,
        SCADAConnectDemandSampler = -21794, SCADAConnectPumpOrValveSampler = -21795, SCADAConnectTankLevelSampler = -21796,
        SCADAConnectFakeSampler = -21797, SCADAConnectControlOverride = -21798, PumpData = -21799,
        // The carrier-data element type that the drainage import (163) gives an importer built for a non-basic node type.
        CarrierData = 3461,
        // Element types that the drainage import's gravity node and surface structure processors (163) register fields under.
        TypeBool = 3462,
        MinorHeadlossAbsolute = 3463,
        StormDesignPublicInfrastructure = 3464,
        // The name under which 163's link processor takes a link's material field: an element type
        // without elements under the base link (139's schema).
        Material = 3468,
        // Element types that the drainage import's pipe processor (163) registers conduit fields under.
        StormSewerCatalogElement = 3465,
        NominallyUnitizedFieldCollection = 3466,
        // Members that 076's input creators and validation name.
        BadaSplit = 76000,
        DomainConduit = 76001,
        DomainTerminate = 76002,
        DomainChannel = 76004,
        DomainHydraulicJumpStationWithCrossSection = 76005,
        DomainHydraulicJumpStation = 76006,
        DomainOutfallTailwater = 76007,
        DropStructureNode = 76008,
        Grate = 76009,
        ConnectionNode = 76010,
        InlineStructure = 76011,
        CatalogPipe = 76012,
        GutterSection = 76013,
        GVFOutlet = 76014,
        Sheet = 76015,
        WWTP = 76016,
        CrossSectionElement = 76017,
        GeneralStructure = 76018,
        MultiStructureManholeElement = 76019,
        CompositeOutletStructure = 76020,
        StormSewerJunction = 76021,
        StormSewerJunctionLink = 76022,
        TapInStructure = 76023,
        SubsurfaceNodeElement = 76025,
        JunctionElement = 76026,
        StormNodeElement = 76027,
        DETYPE_PUMP = 76028,
        DETYPE_CHANNELENDNODE = 76032,
        GenericConduit = 76034,
        StormWaterQualityUnitHydrologicStorageBasin = 76035,
        StormWaterQualityStorageBasin = 76036,
        CatalogConduit = 76037,
        NetCustomNodeObject = 76038,
        DerivedLinkResultObject = 76041,
        BifurcationStructure = 76042,
        JunctionNode = 76043,
        OutfallNode = 76044,
        OpenChannelNode = 76045,
        INLINE_BASIN = 76046,
        COMBINATION_BASIN = 76047,
        StormSewerLink = 76048,
        LocatedElementNode = 76050,
        PumpStationWetWell = 76051,
        PumpStationStructure = 76052,
        BasinNode = 76053,
        Watershed = 76054,
        UserDefinedElement = 76055,
        CrossStructure = 76056,
        Bridge = 76057,
        ChannelCrossSectionNode = 76058,
        CATALOG_CONDUIT_LABEL = 76059,
        CROSS_SECTION_NODE_LABEL = 76060,
        SAG_COLLECTOR_CONFIGURED_NODE_LABEL = 76061,
        SAG_COLLECTOR_CONFIGURED_WITH_INLINE_STRUCTS_NODE_LABEL = 76062,
        HEADWALL_LABEL = 76063,
        PondNode = 76064,
        Crosssection = 76065,
        PushHeadWall = 76066,
        BoundaryCondition = 76067,
        HydraulicLink = 76068,
        PondStructure = 76069,
        Lateral = 76070,
        CxTRP = 76071,
        JUNCTION = 76072,
        USBR_CHUTE = 76073,
        OutfallStructure = 76075,
        VSPBPressurePipe = 76076,
        CrossSectionNodeWithLinksInSamePackage = 76077,
        Control = 76078,
        DynamicPond = 76079,
        // The SewerGEMS network builder (076) adds adapters to its graph and reads pond facilities' upstream pond ids.
        AdapterElement = 76080,
        FacilityElement = 76081,
        // Element kinds the SWMM input builder (107) tests for that no data set here has (pond outfall nodes, conditional
        // nodes, hydrologic connections, cross structures, taps and trench drains, laterals' culverts, junctions and
        // structures, segmented links, variable speed pump battery pumps, the alternative record, 2D closed conduits and
        // overland flow).
        PondOutfallNode = -10701, NodeConditional = -10702, NodeConditionalBoundary = -10703, HydrologicConnection = -10704,
        GarvivikCrossStructureElement = -10705, FDOTTap = -10706, TrenchDrain = -10707, deLatCulvert = -10708,
        deJunction = -10709, deStructure = -10710, SegmentedChannel = -10711, SegmentedConduit = -10712,
        VspbAssetStormSewerPump = -10713, Alternative = -10714, ClosedConduit_2D = -10715, OverlandFlow = -10716,
        // Element and result kinds the InRoads drainage export (163) names that no data set here has (mesh and free
        // boundary nodes, troughs, outlets, vertical and cross-sectional structures, pump lifts, channel transitions and the
        // GVF structure and system flow result holders).
        MeshOutfall = -16301, MeshManhole = -16302, FreeEnt = -16303, FreeOut = -16304, Trough = -16305, Outlet = -16306,
        VerticalStructure = -16307, ElementCrossSectionalStructure = -16308, OutletStructure = -16309, PumpLift = -16310,
        GVFStructureResult = -16312, GVFSystemFlowResult = -16313,
        // Element kinds 202's storm-sewer shell tells apart.
        WeirStructure = 20220,
        AbstractStructure,
        StructureNode,
        PrimitiveElement,
        CatchBasinDWG,
        HydrologyAlternativeRecordElements,
        // Element kinds the storm-sewer profiles (202: profile builders, profile component adapters, profile canvas, node
        // profile actions) tell apart that no data set here has.
        Pipecomponent = -20201, Component = -20202, Inlet = -20203, Pipe = -20204, Tank = -20205, Well = -20206,
        InternalOutlet = -20207, GROUPUTILITYPIPE = -20208, STORAGETANK = -20209, HeadwallNode = -20210,
        CatalogCrossSection = -20211, PrimePump = -20212, XSectionShape = -20213, PondedPump = -20214,
        Junction = -20215, StormCatchBasin = -20216, StormTransition = -20217, StormInlet = -20218, StormTank = -20219,
        StormMhole = -20220, StormDfull = -20221, StormTwall = -20222, StormOutfallStructure = -20223,
        StormManhole = -20224, HmiDataSetTopology = -20225, PondPolygon = -20226, DE_PROFILE_TAP_ELEMENT = -20227,
        DetentionTapLateralStructure = -20228, DetentionTapMainStructure = -20229, HydraulicStructure = -20230,
        VFDPump = -20231, SubBasin = -20232, NodeLink = -20233, PondOutflowNode = -20234, OutletTideGate = -20235,
        Divert = -20236, DirectInflow = -20237, HeadwallOutflow = -20238, AirValveNode = -20239,
        // Element types of other products that 202's control centers and load collection actions tell
        // apart (culvert laterals, curve and Manning series, channel sections, riprap, tees, sanitary
        // flows and hydrographs), which no data set here has.
        InletLateral = -20240, OutletLateral = -20241, CurveSeries = -20242, ManningSeries = -20243,
        ChannelSection = -20244, RiprapStone = -20245, Tee = -20246, SanitaryFlow = -20247, Hydrograph = -20248,
        // The connection fitting (junction) node that 090's conduit culvert loader tells apart, which no
        // data set here has.
        StormSewerConnectionFitting = -90001,
        // The slotted inlet, an inlet kind no data set here has.
        SlottedInlet = -20290,
        // Kinds 202's storm-sewer FlexTable forms tell apart that no data set here has: outlets, hydraulic nodes, curves
        // and patterns (no flow-order sort), and catchments and scenarios of the hydrology product (rows taken from the
        // alternative selection).
        HmOutlet = -20292, HmHydraulicNode = -20293, HmCurve = -20294, HmPattern = -20295, Scenario = -20296, HmCatchment = -20297,
        // The network as a whole, which 090's storm-sewer network parser gives its network-wide messages; no data set here has it.
        Network = -90002,
        // Element kinds 204's drawing (layout controller, domain manager, link connectivity rules, selection tool, storm network
        // builder, 2D result animation) tells apart that no storm-sewer data set here has (BMP catchments,
        // tailwaters, pollutant and buildup defaults, water quality treatments, groundwater influences, 2D faces, basins, swales,
        // rivers, control structures, weirs, stress pipes, pond inflow warehouses, pump and water supply pipes, operational nodes,
        // pressure pipe diversions, stage-storage nodes, system head curves, and the hydrograph key of a selection).
        BmpCatchment = -20401, Tailwater = -20402, PollutantLoadDefault = -20403, AccumDefault = -20404, StormWQTreatment = -20405,
        GroundwaterInfluence = -20406, GenericFace = -20407, Basin = -20408, Swale = -20409, River = -20410, ControlStructure = -20411,
        Energy_Elhp_Weir = -20412, StressPipe = -20413, IFWDPondInflow = -20414, PMP = -20415, WSPipe = -20416, OperationalNode = -20417,
        PressurePipeDiversion = -20418, StageStorageCurve = -20419, SystemHeadCurveID = -20420, HydrographElementID = -20421,
        // Kinds 204's element symbology list, node flex tables and property grid navigation name that no data set here
        // has (hydrograph, inlet, basin, hydrologic and boundary nodes of other products).
        NRCSHydrographNode = -20460, HMRUnitHydrographNode = -20461, MOUSEUnitHydrographNode = -20462, GenericHydraulicElementNode = -20463, RetentionBasinNode = -20464, AgriculturalInletNode = -20465, DrainageInletNode = -20466, SpecialManhole = -20467, StormSewerGroupHydraulicStructure = -20468, EvaporationNode = -20469, RainfallNode = -20470, ModeledHydrologicElementNode = -20471, RouteNode = -20472, Wetland = -20473, BaseflowNode = -20474, SourceBoundaryCondition = -20475, CriticalDepthSection = -20476,
        // Kinds 204's roughness, irregular section and darcy-weisbach actions tell apart that no data set here has: confluences,
        // conduit sections, inlet types, the storm element and gutter laterals (told apart from gutters).
        Confluence = -20480, ConduitSection = -20481, InletType = -20482, Storm = -20483, GutterLateral = -20484,
        // Node kinds 204's element editor base tells apart (the dynamic tank, containment structure and
        // hydraulic grade control element).
        DynamicTank = -20600, ContainmentStructure = -20601, RENDATIAGradeControlElement = -20602,
        // Micro structures, which 204's DTM ground elevation update leaves out beside manholes.
        MicroStructure = -20490,
        // Pond maker worksheets, their simplified kind, composite outlets and scenarios, whose results 204's pond maker engine
        // wrapper does not read.
        PondMaker = -20491, PondCompositeOutlet = -20492, PondMakerSimplified = -20493, StormScenario = -20494,
        // Inflow element kinds 204's scenario comparison lists that no data set here has.
        Interconnection = -20495, AuxiliaryInlet = -20496, WeirDroppedGrateInlet = -20497, CompositeExternalInflowNode = -20498,
        // A junction boundary node, whose boundary element 100's gutter validation checks beside the outfall's.
        JunctionBoundary = -100001,
        // A generic submodel connector, which 100's gutter reader does not let a gutter start at.
        GenericSubModelConnector = -100002,
        // Kinds 101's result brokers tell apart (street connection links, flap-gate conduits and
        // system head valves).
        StreetConnectionLink = -101001, ConduitFlapgate = -101002, SystemHeadValve = -101003,
        // Link kinds 104's licence size check counts (generic conduits and orifice links) that no data set
        // here has; their values are below 1, so the count leaves them out.
        ConduitGeneric = -98001, Orifice = -98002,
        // Open channel boundaries, which 098's node statistics broker leaves out of the outfall statistics; no data set here has them.
        OpenChannel = -98003,
        // Element kinds the sewer result connection and brokers (098) tell apart that no data set here has
        // (pressure sources, global calculation options, gravity outlets, custom nodes, potential
        // gravity junction nodes, leaf nodes, headwall outfalls, the schematic, fixed head nodes and storages of the
        // pressure engine).
        PressureSource = -98004, GlobalCalculationOption = -98005, GravityOutlet = -98006, CustomNode = -98008,
        PotentialBasicGravityHmiJunctionNode = -98009, LeafNodeManager = -98010, OutfallHMWall = -98011, Schematic = -98012,
        FixedHeadNode = -98013, SCS_ZENDADEX_IDAHO_STORAGE = -98014,
        // The sewer loading node list and the sewer element kinds 097's sewer readers name.
        SewerLoadingNode = -97001, SewerMain = -97002, SewerNode = -97003, SewerInflowAndInfiltration = -97004, WastewaterTreatmentNode = -97005, SewerOrifice = -97006, SewerOutlet = -97007, SewerWeir = -97008, SewerLinkPumpedFlow = -97009,
        // Junction kinds 076's SewerGEMS cross-section and hydrograph input creators tell apart (circular, rectangular and
        // open-channel junctions, transitions, and a junction taking a pattern inflow) that no data set here has.
        CircularJunction = 76101, RectangularJunction = 76102, OpenChannelFlowJunction = 76103, TransitionNode = 76104,
        PatternInflowJunction = 76105,
        // Element kinds 077's dynamic result brokers tell apart (culverts, pipes, orifices, weirs, inflow
        // and boundary nodes, pump stations and the hydrology library's elements) that no data set here has.
        SmallCulvert = 77001, GenericPipe = 77002, CircularCulvert = 77003, OutfallWithInflow = 77004,
        ReservoirPipe = 77005, PumpStation = 77006, NetworkPipe = 77008, UnitInlet = 77009,
        InternalNode = 77010, InflowNodeWithInflow = 77011, InFlowOutfallOrifice = 77012, FreeOutfallWeir = 77013,
        ChannelCulvert = 77014, CatchBasinInflowNode = 77015, StandardStructure = 77016, NETWORK = 77017,
        StormSewerInlet = 77018, SIMULATIONNODE = 77019, PumpStationSinglePump = 77020, PCSPipe = 77021,
        NonCoincidentExternalInflow = 77022, ManholeMWB = 77023, LateralInflowNodeOrWeir = 77024,
        LateralInflowNode = 77025, InternalDropManhole = 77026, InflowNode = 77027, FreeOutfall = 77028,
        EndOfChannel = 77029, DMWBasic = 77030, CofferdamMWB = 77031, TimeSeriesBoundary = 77032,
        TidalOutfall = 77033, TankOrReservoir = 77034, StormCulvert = 77035, SMM3_Xsection = 77036,
        RENDATIASpecifiedBoundary = 77038, Nodus = 77039, FlapValve = 77040,
        FLOCalibrationNonCoincidentInflow = 77041, DMWSubModel = 77042, DMWReservoir = 77043, DMWJunction = 77044,
        DMWInlet = 77045, DMWDualInlet = 77046, DMWDischargePoint = 77047, DMWDetentionBasin = 77048,
        COMDERIVEDNODE = 77049,
        // Element types 108's SWMM result brokers test for that no data set here has: external
        // infiltration, hybrid structures, outlet boundary conditions and reservoirs.
        ExternalInfiltration = -108001, HybridStructure = -108002, BoundaryConditionOutlet = -108003, Reservoir = -108004,
        // Inlet kinds and the catchment junction that 090's storm-sewer add-link loader takes as storm nodes or follows to
        // one, which no storm-sewer data set here has.
        DropInlet = -90003, GravityStormlessInlet = -90004, Inlet_Basket = -90005, CatchmentJunction = -90006,
        // The structured air valve that 217's batch morph tool keeps out of its targets and scope beside the air valve
        // element manager; no water data set here has it.
        AirValveStructured = -21781,
        // The element type the sewer engine (098) gives its notices about the network input as a whole.
        NetworkInputData = -98101,
        // The design conduit options element whose presence makes 100's engine data reader read design constraints;
        // no data set here has it.
        StormCAD_DesignConduitOptions = -100101,
        // The SWMM network node kinds that 090's pond route outlet link loader lists beside the junctions as
        // downstream nodes; no storm-sewer data set here has them.
        SWMMNetworkJunction = -90007, SWMMNetworkGenericNode = -90008, SWMMNetworkInletNode = -90009, SWMMNetworkStorageNode = -90010,
        // The node segmentation flex table that 204's node connected pipe table adds an element type label column for;
        // no data set here has it.
        SegmentationFlexTable = -204001,
        // Members the storm manhole and conduit readers (100) name.
        FalseNode = -100201, HMIInternalHydrologyNode = -100202, YNode = -100203,
        // 204's subnetwork viewer: its data boundaries are the polygon elements whose HMIGeometry
        // rings it reads in the data set geometry alternative, the base polygon manager; the Publish kind it offers to the
        // trace pick no data set here has.
        HmiDataBoundary = BasePolygonElementManager, Publish = -204201,
        // The key under which the CAD host facade (200) reads the one ID collection of its selection and move-to-back
        // commands (199's component files it under its CommandElementTypeId).
        DomainObjects = -200001
    }


    /// <summary>
    /// The type of field.  SupportedDomainTypes is the name of the field, DomainElementType will be the actual DomainElementType that it contains, ResultField will be a field found in results tables.
    /// </summary>
    public enum DomainFieldType
    {
        ModelingElementField = 1,
        SupportElementField = 2,
        DomainElementField = 3,
        ResultField = 4,
        AlternativeField = 5,
        SystemRecordField = 6,
        // Part 204: a field that is no domain attribute (the critical summary table's columns), saved with no type.
        NotSet = -204401,

    }
}
