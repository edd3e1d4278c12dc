/*
 * Holds string constants that name stored fields, each value equal to its own identifier, nested
 * in static classes so callers write paths such as
 * StormSewerDomainElementField.EditingStormSewer_CatchBasin.GutterShape. The outer classes split
 * them into storm sewer element fields and hydraulic structure fields. Because they are const, the
 * values are compiled into the code that uses them, so a changed value only takes effect once that
 * code is rebuilt.
 */
namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    // The stored field names the storm sewer element editor reads (DomainElementField and
    // EditableDomainElementField take them), grouped by editing category; each value is the
    // field's own name.
    public static class StormSewerDomainElementField
    {
        /// <summary>
        /// The nested class names only group the constants and are no part of any value, so
        /// BoundaryConditionType here is just the string of that name.
        /// </summary>
        public static class BoundaryElementType_BoundaryConditionType
        {
            public const string BoundaryConditionType = "BoundaryConditionType";
            public const string BoundaryElementType_ElementID = "BoundaryElementType_ElementID";
        }

        public static class EditingPhysical_CulvertDefinitionType
        {
            public const string Physical_InletDescription = "Physical_InletDescription";
            public const string Physical_UpstreamPondID = "Physical_UpstreamPondID";
        }

        public static class EditingStormSewer_CatchBasin
        {
            public const string CatalogGutterType_CatalogGutterID = "CatalogGutterType_CatalogGutterID";
            public const string GutterShape = "GutterShape";
        }

        public static class HMIDataSetTopologyType_ReferencedCulvert
        {
            public const string HMIDataSetTopology_ReferencedCulvert = "HMIDataSetTopology_ReferencedCulvert";
        }

        public static class HydrographDischargeBoundaryType
        {
            public const string BoundaryCondition_RouteToCatchmentID = "BoundaryCondition_RouteToCatchmentID";
        }
    }

    /// <summary>
    /// Same pattern for hydraulic structure fields, with each value again spelled exactly as its
    /// identifier.
    /// </summary>
    public static class HydraulicStructureElementField
    {
        public static class EditingCxType_CatalogCx_HydraulicStructureModeling
        {
            public const string CatalogCrossSectionType_CatalogConduitID = "CatalogCrossSectionType_CatalogConduitID";
            /// <summary>
            /// Value and identifier both spell "SIze" this way; the string is the stored field
            /// name, so respelling it names a different field.
            /// </summary>
            public const string CatalogCrossSectionType_CatalogConduitSIze = "CatalogCrossSectionType_CatalogConduitSIze";
            public const string IrregularChannelType_LeftBankStation = "IrregularChannelType_LeftBankStation";
            public const string IrregularChannelType_RightBankStation = "IrregularChannelType_RightBankStation";
        }

        public static class EditingHydraulicStructure
        {
            public const string InletGutterType = "InletGutterType";
        }

        public static class HydraulicStructureDefinitionType_PhysicalCx
        {
            public const string CrossSectionType = "CrossSectionType";
            public const string Physical_Material = "Physical_Material";
        }
    }
}
