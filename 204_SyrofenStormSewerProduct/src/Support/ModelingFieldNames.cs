/*
 * Holds the storm-sewer schema's field names and result record-type names as string constants, so
 * callers share one spelling instead of repeating literals. Field names are grouped in nested
 * static classes by the element that owns them, and record-type names sit in ModelingEntityNames.
 * Several field values begin with a record-type name and an underscore; for example,
 * GVFConduitResults_Flow begins with ModelingEntityNames.Conduit.GVFConduitResults. Because these
 * are const, their values are compiled into each caller, so a changed string takes effect only
 * after those callers are rebuilt.
 */
namespace Syrofen.StormSewerProduct.Support
{
    /// <summary>
    /// Names of the storm-sewer schema's fields, grouped by the element whose fields they are, as the LandXML
    /// export's data loaders and the results reports read them.
    /// </summary>
    public static class ModelingFieldNames
    {
        /// <summary>
        /// Label is not tied to one element kind, so it sits outside the nested groups.
        /// </summary>
        public const string Label = "Label";

        public static class Conduit
        {
            public const string ConduitShape = "ConduitShape";
            public const string ConduitRise = "ConduitRise";
            public const string ConduitSpan = "ConduitSpan";
            public const string ConduitDiameter = "ConduitDiameter";
            /// <summary>
            /// The value starts with a lower-case "i" while the constant is IsCulvert; the string
            /// is what callers pass, so it stays exactly as it is.
            /// </summary>
            public const string IsCulvert = "isCulvert";
            public const string CatalogPipeType_CatalogPipeID = "CatalogPipeType_CatalogPipeID";
            /// <summary>
            /// BaseWidth and BottomWidth are two separate keys with different values, so one cannot
            /// stand in for the other.
            /// </summary>
            public const string TrapezoidalChannelType_BaseWidth = "TrapezoidalChannelType_BaseWidth";
            public const string TrapezoidalChannelType_BottomWidth = "TrapezoidalChannelType_BottomWidth";
            public const string TrapezoidalChannelType_RightSideSlope = "TrapezoidalChannelType_RightSideSlope";
            public const string TrapezoidalChannelType_LeftSideSlope = "TrapezoidalChannelType_LeftSideSlope";
            // Keys of the catalog conduits' trapezoidal values, kept apart from the conduits' own.
            public const string TrapezoidalChannelType_BottomWidthCat = "TrapezoidalChannelType_BottomWidthCat";
            public const string TrapezoidalChannelType_RightSideSlopeCat = "TrapezoidalChannelType_RightSideSlopeCat";
            public const string TrapezoidalChannelType_LeftSideSlopeCat = "TrapezoidalChannelType_LeftSideSlopeCat";
            public const string ConduitType = "ConduitType";
            public const string Physical_NumberOfBarrels = "Physical_NumberOfBarrels";
            /// <summary>
            /// The prefixes of these three values match the record-type names in
            /// ModelingEntityNames.Conduit.
            /// </summary>
            public const string GVFConduitResults_Flow = "GVFConduitResults_Flow";
            public const string GVFCombinedResults_HydraulicGradeLineIn = "GVFCombinedResults_HydraulicGradeLineIn";
            public const string GVFCombinedResults_HydraulicGradeLineOut = "GVFCombinedResults_HydraulicGradeLineOut";
            /// <summary>
            /// These four catalog values pair one to one with ConduitRise, ConduitSpan,
            /// ConduitDiameter and ConduitShape above.
            /// </summary>
            public const string CatalogConduitRise = "CatalogConduitRise";
            public const string CatalogConduitSpan = "CatalogConduitSpan";
            public const string CatalogConduitDiameter = "CatalogConduitDiameter";
            public const string CatalogConduitShape = "CatalogConduitShape";
        }

        public static class CatchBasin
        {
            /// <summary>
            /// These three values share the SystemFlows_ prefix.
            /// </summary>
            public const string SystemFlows_AdditionalFlow = "SystemFlows_AdditionalFlow";
            public const string SystemFlows_ExternalCArea = "SystemFlows_ExternalCArea";
            public const string SystemFlows_ExternalTc = "SystemFlows_ExternalTc";
            public const string InletLocation = "InletLocation";
            public const string OnGradeType_LongitudinalSlope = "OnGradeType_LongitudinalSlope";
            public const string Physical_GutterCrossSlope = "Physical_GutterCrossSlope";
            public const string Physical_GutterWidth = "Physical_GutterWidth";
            public const string GravityStructureType = "GravityStructureType";
            public const string CircularStructureType_Diameter = "CircularStructureType_Diameter";
            public const string BoxStructureType_Length = "BoxStructureType_Length";
            public const string BoxStructureType_Width = "BoxStructureType_Width";
            /// <summary>
            /// The value ends in StandardHeadlossCoefficient, after the StandardType_ prefix.
            /// </summary>
            public const string StandardType_StandardHeadlossCoefficient = "StandardType_StandardHeadlossCoefficient";
            public const string HeadlossMethod = "HeadlossMethod";
            public const string GVFBypassedFlowResults_BypassedTotalFlow = "GVFBypassedFlowResults_BypassedTotalFlow";
        }

        public static class Catchment
        {
            public const string HMIGeometry = "HMIGeometry";
            /// <summary>
            /// This name and Hydrologic_UseScaledArea are separate keys from Hydrologic_Area.
            /// </summary>
            public const string HMIGeometryScaledArea = "HMIGeometryScaledArea";
            public const string Hydrologic_Area = "Hydrologic_Area";
            public const string Hydrologic_UseScaledArea = "Hydrologic_UseScaledArea";
            public const string Hydrologic_OutflowNode = "Hydrologic_OutflowNode";
            public const string RationalMethodType_RationalCCoefficient = "RationalMethodType_RationalCCoefficient";
            public const string RunoffMethodType = "RunoffMethodType";
            public const string Hydrologic_TimeOfConcentration = "Hydrologic_TimeOfConcentration";
            public const string Hydrologic_Cv = "Hydrologic_Cv";
            public const string AreaDefinitionType = "AreaDefinitionType";
            public const string StandardCatchmentResults_CompositeTc = "StandardCatchmentResults_CompositeTc";
        }

        public static class CatalogConduit
        {
            /// <summary>
            /// ClassSizeCollection names the collection itself, and each of the following values
            /// adds "_" and one column name to it.
            /// </summary>
            public const string ClassSizeCollection = "ClassSizeCollection";
            /// <summary>
            /// The constant name has no underscore, but its value does: "ClassSizeCollection_Guid".
            /// </summary>
            public const string ClassSizeCollectionGuid = "ClassSizeCollection_Guid";
            public const string ClassSizeCollectionRise = "ClassSizeCollection_Rise";
            public const string ClassSizeCollectionSpan = "ClassSizeCollection_Span";
            public const string ClassSizeCollectionInsideDiameter = "ClassSizeCollection_InsideDiameter";
            public const string ClassSizeCollectionBottomWidth = "ClassSizeCollection_BottomWidth";
            public const string ClassSizeCollectionRightSideSlope = "ClassSizeCollection_RightSideSlope";
            public const string ClassSizeCollectionLeftSideSlope = "ClassSizeCollection_LeftSideSlope";
        }

        public static class Airvalve
        {
            /// <summary>
            /// These are the air valve's ground and valve elevations, kept as two separate keys.
            /// </summary>
            public const string Physical_GroundElevation = "Physical_GroundElevation";
            public const string Physical_AirValveElevation = "Physical_AirValveElevation";
            public const string LibraryItem = "LibraryItem";
            public const string LibraryItemDescription = "LibraryItemDescription";
        }
    }

    /// <summary>
    /// Names of the storm-sewer schema's result record types the LandXML export reads.
    /// </summary>
    public static class ModelingEntityNames
    {
        /// <summary>
        /// Each value here is the prefix before the underscore in some ModelingFieldNames.Conduit
        /// values.
        /// </summary>
        public static class Conduit
        {
            public const string GVFConduitResults = "GVFConduitResults";
            public const string GVFCombinedResults = "GVFCombinedResults";
        }

        public static class CatchBasin
        {
            /// <summary>
            /// This is the prefix of
            /// ModelingFieldNames.CatchBasin.GVFBypassedFlowResults_BypassedTotalFlow.
            /// </summary>
            public const string GVFBypassedFlowResults = "GVFBypassedFlowResults";
        }
    }
}
