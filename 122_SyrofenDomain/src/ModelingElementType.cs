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
        Generic = All, PressurePipe = DomainElement, XS = SupportElement, Links_ = DomainElement,
        NumericalEngine = CalculationOptions // the calculation options tree's name for the options kind
    }
}
