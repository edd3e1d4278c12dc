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

        // Other names the callers use for the kinds above.
        Any = All, ModelElement = All, BaseElement = All,
        Element = DomainElement, Both = DomainElement, Pipe = DomainElement, NormalElement = DomainElement, FlowElement = DomainElement, Asset = DomainElement, Node = DomainElement, NotDefined = All,
        UndefinedType = Unknown,

        // Other names the callers use for the members above.
        Generic = All, PressurePipe = DomainElement, XS = SupportElement, Links_ = DomainElement, Label = DomainElement,
        NumericalEngine = CalculationOptions, // the calculation options tree's name for the options kind
        // Other names the mapping part (173) uses.
        ElementSet = Profile, Tabular = DomainElement, Nodal = (int)DomainElementType.NodalElement, Tank = (int)DomainElementType.Tank, Pathway = (int)DomainElementType.ThrustBlock, Conduit = (int)DomainElementType.Conduit, Pump = (int)DomainElementType.Pump, PumpStation = (int)DomainElementType.PumpStation, ControlValve = (int)DomainElementType.Valve, BackflowPreventer = (int)DomainElementType.BackflowPreventer, FlowControlValve = (int)DomainElementType.FCV, GeneralPurposeValve = (int)DomainElementType.GPV, PressureBreakerValve = (int)DomainElementType.PBV, PressureReducingValve = (int)DomainElementType.PRV, PressureSustainingValve = (int)DomainElementType.PSV, PumpControlValve = (int)DomainElementType.PCV, ThrottleControlValve = (int)DomainElementType.TCV, PowerGeneratingPump = (int)DomainElementType.PowerGeneratingPump, CheckValve = (int)DomainElementType.CheckValve, DiaphragmValve = (int)DomainElementType.DiaphragmValve, VariableSpeedPump = (int)DomainElementType.VariableSpeedPump,
        // Other names the mapping part (173) uses.
        None = All,
        // Another name the mapping part's Support folder (173) uses.
        Invalid = Unknown,
        // Other names the hydraulic calculator's forms (067) use: worksheets are support elements.
        LosseChannel = SupportElement, Root = All,
        // Other names the engine input base (106) uses.
        Domain = DomainElement, Support = SupportElement,
        // Another name the storm-sewer field manager (139) uses.
        Undefined = All,
        // Kinds of the H&H report filters and their sections, and of flex units (086), which no data set here holds.
        ReportFilter = 14, ReportFilterSection = 15, FlexUnit = 16,
        // Other names the H&H solver (085) uses: its links and catchments are domain elements, its controls and worksheets support elements,
        LINK = DomainElement, CONTROL = SupportElement, Pond = SupportElement, Catchment = DomainElement, RunoffCatchment = DomainElement,
        // and the kinds of its network-wide results and report.
        Network = Scenario, Report = ReportFilter,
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
    }
}
