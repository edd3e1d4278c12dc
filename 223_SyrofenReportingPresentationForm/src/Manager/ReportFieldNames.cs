/*
 * String keys naming report definition fields, grouped as general section fields, reporting
 * serialization fields, extras, layout, and TRV graph and extended node settings. Most keys are
 * paired with a Notes key whose value ends in "Notes". The struct has no instance fields and acts
 * only as a holder for these constants. Being const, each value is compiled into every caller, so
 * changing one requires callers to be rebuilt to pick it up.
 */
namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    #region ReportFieldNames

    public struct ReportFieldNames
    {
        public const string SectionName = "SectionName";
        public const string SectionNameNotes = "SectionNameNotes";

        public const string Report = "Report";
        public const string ReportNotes = "ReportNotes";

        public const string Title = "Title";
        public const string TitleNotes = "TitleNotes";

        /// <summary>
        /// SectionTitleNotes and MapViewNameNotes have no matching base key in this struct.
        /// </summary>
        public const string SectionTitleNotes = "SectionTitleNotes";

        public const string Name = "Name";
        public const string NameNotes = "NameNotes";

        public const string MapViewNameNotes = "MapViewNameNotes";

        // From Reporting Serialization.
        public const string ScenarioID = "ScenarioID";
        public const string ScenarioIDNotes = "ScenarioIDNotes";

        public const string ElementID = "ElementID";
        public const string ElementIDNotes = "ElementIDNotes";

        public const string SelectionSetID = "SelectionSetID";
        public const string SelectionSetIDNotes = "SelectionSetIDNotes";

        public const string DomainElementTypeID = "DomainElementTypeID";
        public const string DomainElementTypeIDNotes = "DomainElementTypeIDNotes";

        public const string Times = "Times";
        public const string TimesNotes = "TimesNotes";

        public const string Label = "Label";
        public const string LabelNotes = "LabelNotes";

        /// <summary>
        /// FlexTablePath, GraphPath and MapViewPath all have the value "Path", so they cannot be
        /// told apart by value and cannot be separate case labels in one switch.
        /// </summary>
        public const string FlexTablePath = "Path";
        public const string FlexTablePathNotes = "FlexTablePathNotes";
        /// <summary>
        /// The values "TableType" and "TableTypeNotes" drop the FlexTable prefix that the constant
        /// names carry.
        /// </summary>
        public const string FlexTableType = "TableType";
        public const string FlexTableTypeNotes = "TableTypeNotes";

        public const string OverrideSelectionSetID = "OverrideSelectionSetID";
        public const string OverrideSelectionSetIDNotes = "OverrideSelectionSetIDNotes";

        public const string GraphType = "GraphType";
        public const string GraphTypeNotes = "GraphTypeNotes";
        /// <summary>
        /// Same value as FlexTablePath and MapViewPath.
        /// </summary>
        public const string GraphPath = "Path";
        public const string GraphPathNotes = "GraphPathNotes";
        public const string GraphName = "GraphName";
        public const string GraphNameNotes = "GraphNameNotes";

        public const string FieldNames = "FieldNames";
        public const string FieldNamesNotes = "FieldNamesNotes";

        public const string DisplayFieldNames = "DisplayFieldNames";
        public const string DisplayFieldNamesNotes = "DisplayFieldNamesNotes";

        public const string WidthOfPageFactor = "WidthOfPageFactor";
        public const string WidthOfPageFactorNotes = "WidthOfPageFactorNotes";

        public const string AspectRatio = "AspectRatio";
        public const string AspectRatioNotes = "AspectRatioNotes";

        public const string Alignment = "Alignment";
        public const string AlignmentNotes = "AlignmentNotes";

        public const string Scaled = "Scaled";
        public const string ScaledNotes = "ScaledNotes";

        /// <summary>
        /// Same value as FlexTablePath and GraphPath.
        /// </summary>
        public const string MapViewPath = "Path";
        public const string MapViewPathNotes = "MapViewPathNotes";

        // Extra
        public const string Symbology_Definition = "Symbology_Definition";
        public const string Symbology_DefinitionNotes = "Symbology_DefinitionNotes";

        // Layout
        public const string Border = "Border";
        public const string BorderNotes = "BorderNotes";
        public const string nBlankLines = "nBlankLines";
        public const string nBlankLinesNotes = "nBlankLinesNotes";

        // From TRV.
        public const string TRVProfileIndex = "TRVProfileIndex";
        public const string TRVProfileIndexNotes = "TRVProfileIndexNotes";

        public const string TRVProfileID = "TRVProfileID";
        public const string TRVProfileIDNotes = "TRVProfileIDNotes";

        /// <summary>
        /// The stored key is "AdditionalScenariosLabel", not the constant's name, so data written
        /// under this key carries that string.
        /// </summary>
        public const string TRVAdditionalScenarios = "AdditionalScenariosLabel";
        public const string TRVAdditionalScenariosNotes = "AdditionalScenariosLabelNotes";

        public const string TRVTimeHistoryPath = "TRVTimeHistoryPath";
        public const string TRVTimeHistoryPathNotes = "TRVTimeHistoryPathNotes";

        public const string TRVProfileGraphType = "TRVProfileGraphType";
        public const string TRVProfileGraphTypeNotes = "TRVProfileGraphTypeNotes";

        /// <summary>
        /// The value lacks the TRV prefix, while its notes value keeps it.
        /// </summary>
        public const string TRVTimeHistoryGraphType = "TimeHistoryGraphType";
        public const string TRVTimeHistoryGraphTypeNotes = "TRVTimeHistoryGraphTypeNotes";

        // Extended Node Properties
        public const string TRVExtendedNodeDataNodeID = "ExtendedNodeDataNodeID";
        public const string TRVExtendedNodeDataNodeIDNotes = "ExtendedNodeDataNodeIDNotes";

        /// <summary>
        /// The key value omits the TRV prefix, while the paired notes value keeps it.
        /// </summary>
        public const string TRVExtendedNodeDataGraphType = "ExtendedNodeDataGraphType";
        public const string TRVExtendedNodeDataGraphTypeNotes = "TRVExtendedNodeDataGraphTypeNotes";
    }

    #endregion ReportFieldNames
}
