/*
 * Holds the attribute names read from or written to report definition XML elements as compile-time
 * string constants, grouped by the kind of section whose settings they carry.
 */
namespace Syrofen.Reporting
{
    public struct XMLReportAttributeName
    {
        /// <summary>
        /// This constant and ReportDefinitionSectionName.Report share the value "report", one
        /// naming an attribute and the other an element.
        /// </summary>
        public const string Report = "report";
        public const string Title = "title";
        public const string Name = "name";
        public const string ScenarioID = "scenarioid";
        public const string ElementID = "elementid";
        public const string SelectionSetID = "selectionsetid";
        public const string DomainElementTypeID = "domainelementtypeid";
        public const string Times = "times";
        public const string Label = "label";

        /// <summary>
        /// FlexTablePath, MapViewPath and GraphPath all equal "path", so these section kinds store
        /// their source under one shared attribute. The separate constant names only say which kind
        /// is meant.
        /// </summary>
        public const string FlexTablePath = "path";
        public const string FlexTableType = "flextabletype";
        public const string OverrideSelectionSetID = "overrideselectionsetid";
            
        public const string GraphName = "graphname";
        public const string FieldNames = "fieldnames";
        public const string WidthOfPageFactor = "widthofpagefactor";
        public const string AspectRatio = "aspectratio";
        public const string Alignment = "alignment";

        public const string Scaled = "scaled";

        public const string MapViewPath = "path";
        public const string GraphPath = "path";

        public const string Symbology_Definition = "symbologydefinition";
        public const string Border = "border";

        /// <summary>
        /// The constant is named nBlankLines, but its attribute text is the spelled-out
        /// "numberofblanklines".
        /// </summary>
        public const string nBlankLines = "numberofblanklines";

        public const string TRVProfileID = "trvprofileid";
        public const string TRVProfileGraphType = "trvprofilegraphtype";

        public const string TRVAdditionalScenarios = "trvadditionalscenarios";

        public const string TRVTimeHistoryPipeID = "trvtimehistorypipeid";
        public const string TRVTimeHistoryNodeID = "trvtimehistorynodeid";
        public const string TRVTimeHistoryGraphType = "trvtimehistorygraphtype";

        public const string TRVExtendedNodeDataNodeID = "trvextendednodenodeid";
        public const string TRVExtendedNodeDataGraphType = "trvextendednodedatagraphtype";
    }
}
