/*
 * Because these are const fields, each value is copied into any assembly that uses it at compile
 * time, so changing a string here needs those callers rebuilt before they see it.
 */
namespace Syrofen.Reporting
{
    /// <summary>
    /// All string constants used as "names" in the ReportDefinition XML.
    /// </summary>
    public struct ReportDefinitionSectionName
    {
        /// <summary>
        /// The struct holds no instance data; members are read through the type name, as in
        /// ReportDefinitionSectionName.Report. Every value is lowercase, so a case-sensitive
        /// comparison against XML names only matches lowercase spellings.
        /// </summary>
        public const string Reports = "reports";
        public const string Report = "report";
        public const string Scenario = "scenario";

        public const string SectionTitle = "sectiontitle";
        public const string PageBreak = "pagebreak";
        public const string BlankLine = "blankline";

		public const string ProjectProperties = "projectproperties";
		public const string MapView = "mapview";
        public const string Graph = "graph";
        public const string DataTable = "datatable";
        public const string ScenarioSummary = "scenariosummary";
        public const string HydraulicSummary = "hydraulicsummary";
        public const string WaterQualitySummary = "waterqualitysummary";
        public const string NetworkInventory = "networkinventory";
        public const string TransientNetworkInventory = "transientnetworkinventory";
        public const string PressurePipeInventory = "pressurepipeinventory";
        public const string ConduitInventory = "conduitinventory";
        public const string LateralInventory = "lateralinventory";
        public const string FlexTable = "flextable";
        public const string ElementGraph = "elementgraph";
        public const string ElementDataTable = "elementdatatable";
        
        public const string ElementDetails = "elementdetails";
        public const string CalculatedResults = "calculatedresults";

        /// <summary>
        /// The TRV names come in pairs, a graph or profile name followed by its table name, in the
        /// same order SectionType lists them.
        /// </summary>
        public const string TRVProfile = "trvprofile";
        public const string TRVProfileTable = "trvprofiletable";

        public const string TRVTimeHistoryGraph = "trvtimehistorygraph";
        public const string TRVTimeHistoryTable = "trvtimehistorytable";

        public const string TRVExtendedNodeDataGraph = "trvextendednodedatagraph";
        public const string TRVExtendedNodeDataTable = "trvextendednodedatatable";

    }
}
