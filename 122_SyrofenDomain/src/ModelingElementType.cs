namespace Syrofen.Domain
{
    public enum ModelingElementType
    {
        /// <summary>
        /// All is 0, the default of an unset value; others are explicit.
        /// </summary>
        All = 0,
        Alternative = 1,
        Scenario = 2,
        DomainElement = 3,
        SupportElement = 4,
        CalculationOptions = 5,
        EngineeringLibrary = 6,
        SelectionSet = 7,
        EmbeddedStickyObject = 8,
        PrototypeDomainElement = 9,
        Profile = 10,

        // Kinds that only special fields report.
        Unknown = -1,
        WorkspaceField = 11,
        Query = 12, Result = 13, // kinds that the converter (196) names: stored queries and result fields


        // Other names the mapping part (173) uses.
        Nodal = (int)DomainElementType.BaseNodeElementManager, Tank = (int)DomainElementType.IdahoTankElementManager, Pathway = (int)DomainElementType.ThrustBlock, PumpStation = (int)DomainElementType.PumpStationElementManager, ControlValve = (int)DomainElementType.BaseValveElementManager, BackflowPreventer = (int)DomainElementType.BackflowPreventer, FlowControlValve = (int)DomainElementType.FCVElementManager, GeneralPurposeValve = (int)DomainElementType.GPVElementManager, PressureBreakerValve = (int)DomainElementType.PBVElementManager, PressureReducingValve = (int)DomainElementType.PRVElementManager, PressureSustainingValve = (int)DomainElementType.PSVElementManager, PumpControlValve = (int)DomainElementType.PCV, ThrottleControlValve = (int)DomainElementType.TCVElementManager, PowerGeneratingPump = (int)DomainElementType.TurbineElementManager, CheckValve = (int)DomainElementType.CheckValve, DiaphragmValve = (int)DomainElementType.DiaphragmValve, VariableSpeedPump = (int)DomainElementType.VariableSpeedPumpBatteryElementManager,
        // The junctions, as the demand control center's junction grid (217) names their kind for its queries.
        Junction = (int)DomainElementType.IdahoJunctionElementManager,
        // Kinds of the H&H report filters and their sections, and of flex units (086), which no data set here holds.
        ReportFilter = 14, ReportFilterSection = 15, FlexUnit = 16,
        // The design standard definitions (119), a kind of their own that no data set holds.
        DesignStandard = 17,
        AdditionalDataSetType = 310,
        Collection = 311,
        Data = 312,
        FlexTableDefinition = 313,
        IScenario = 314,
        Notes = 315,
        Pattern = 316,
        PinPoint = 317,
        Standard = 318,
        StructuralNode = 319,
        SystemAttribute = 320,
        TableDefinition = 321,
        // The flushing operations of a water model (092 reads their results files).
        FlushingOperation = 322,
        // Kinds the storm-sewer H&H calculators and result connection (090) test elements for: links, conduits,
        // outlet structures, activities and no kind. An activity is 090's name for a scenario, whose
        // hydrograph file the result connection names by the scenario alone.
        Link = 323, Conduit = 324, OutletStructure = 325, Activity = Scenario, None = 327, Pipe = 328,
        // A drainage network of the CAD-side drainage library (156), which its notifications name.
        DrainageNetwork = 329,
        // The kind the i-model publisher (128) gives the element types it publishes.
        Updatable = 330,
        // The kind the i-model plug-in (130) names for an element's physical properties (its label).
        Physical = 501,
        // The kind the general curve editor form (217) gives the grid of a computed curve's points, which no data set holds.
        Total = 21721,
        // The kinds the totalizing flow meter and combination pump curve forms (217) give their grids: the meters' results and the pumps.
        TotalizingFlowMeter = 21722, Pump = 21723,
        // The kind the OPC publishing result form (190) gives the grid of the results published to the simulator's OPC server.
        OpcPublishResult = 19001,
        // Kinds the SWMM input builder (107) names.
        GenericInletOutlet = 10701
    }
}
