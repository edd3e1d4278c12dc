/*
 * Holds the string keys used across the load builder wizard, plus a small record pairing a name
 * with list view items. LoadBuilderFieldNames groups its keys by wizard page and method, while
 * DemandTypeManagerFieldNames and NodeResultsManagerFieldNames hold grid column keys. Each key is
 * a static string field, so it is reached through the type name and no struct instance is needed.
 * Code matches on the string value, which in several places differs from the field name.
 */
using System.Windows.Forms;

namespace Syrofen.LoadBuilder.Support
{
    /// <summary>
    /// Pairs a name with the list view items shown for it. The array is kept by reference, so later
    /// changes to its elements show through Items.
    /// </summary>
    public class LoadBuilderData
    {
        private string m_name;
        private ListViewItem[] m_items;

        public LoadBuilderData(string name, ListViewItem[] items)
        {
            m_name = name;
            m_items = items;
        }

        public string Name
        {
            get
            {
                return m_name;
            }
        }
        public ListViewItem[] Items
        {
            get
            {
                return m_items;
            }
        }
    }

    /// <summary>
    /// The keys are static fields rather than const, so each use reads the field at run time, and
    /// assigning one changes it for every reader.
    /// </summary>
    public struct LoadBuilderFieldNames
    {
        /// <summary>
        /// The two data-source keys carry a .Text suffix that no other key has.
        /// </summary>
        public static string ExternalData = "ExternalData.Text";
        public static string InternalData = "InternalData.Text";
        /// <summary>
        /// Method identifiers use lower camel case, except FlowMonitoringDistribution and
        /// CISDataImport, whose values are capitalised; each value keeps the exact casing shown.
        /// </summary>
        public static string BillingMeterAggregation = "billingMeterAggregation";
        public static string EqualFlowDistribution = "equalFlowDistribution";
        public static string NearestNodeMethod = "nearestNodeMethod";
        public static string PropDistributionByArea = "propDistributionByArea";
        public static string ProjectionByLandUse = "projectionByLandUse";
        public static string ProjectionByPopulation = "projectionByPopulation";
        public static string PropDistributionByPopulation = "propDistributionByPopulation";
        public static string NearestPipeMethod = "nearestPipeMethod";
        public static string NearestConduitMethod = "nearestConduitMethod";
        public static string FlowMonitoringDistribution = "FlowMonitoringDistribution";
        public static string CISDataImport = "CISDataImport";

        public static string LoadBuilderMethodsPageControlModelTitle = "LoadBuilderMethodsPageControlModelTitle";
        public static string LoadBuilderMethodSelectionDescription = "LoadBuilderMethodSelectionDescription";        
        public static string BillingMethodAggregationTitle = "BillingMethodAggregationTitle";
        public static string NearestNodeTitle = "NearestNodeTitle";
        public static string NearestPipeTitle = "NearestPipeTitle";
        public static string CISDataImportTitle = "CISDataImportTitle";

        public static string CISDataFileName = "CISDataFileName";
        /// <summary>
        /// CISDataImportFlowUnit holds "CISDataFlowUnit" rather than its own name, so search by
        /// value when tracing this key.
        /// </summary>
        public static string CISDataImportFlowUnit = "CISDataFlowUnit";

        public static string EqualFlowDistributionTitle = "EqualFlowDistributionTitle";
        
        /// <summary>
        /// Customer holds "customer_association", the only value here that contains an underscore;
        /// the other three step keys are single lowercase words.
        /// </summary>
        public static string Customer = "customer_association";
        public static string Allocation = "allocation";
        public static string Distribution = "distribution";
        public static string Projection = "projection";

        /// <summary>
        /// The load and sewer load builds use separate demand-type keys, so they never read each
        /// other's list.
        /// </summary>
        public static string LoadDemandTypes = "loadBuilderDemandTypes";
        public static string SewerLoadDemandTypes = "sewerLoadDemandTypes";


        //Billing Mater Aggregation page fields
        public static string LoadBuildLabel = "LoadBuildLabel";

        /// <summary>
        /// ServiceAreaLayer here is a different key from ServiceAreaLayerField on the customer
        /// billing meter page.
        /// </summary>
        public static string ServiceAreaLayer = "ServiceAreaLayer";

        public static string ManholeField = "ManholeField";

        public static string BillingMeterLayer = "BillingMeterLayer";

        public static string BillingMeterIDField = "BillingMeterIDField";

        //Nearest Node Page Field
        public static string PolylineDistributionMethod = "PolylineDistributionMethod";

		/// <summary>
		/// LoadTypeField and LandTypeField, under prop dist by area, differ by one letter and are
		/// separate keys.
		/// </summary>
		public static string LoadTypeField = "LoadTypeField";

		public static string UsageField = "UsageField";

        /// <summary>
        /// FlowUnit, CISDataFlowUnit, CustomerMappingUnit and this key are four distinct unit keys,
        /// one per page.
        /// </summary>
        public static string UsageFieldFlowUnit = "UsageFieldFlowUnit";

        //wizard title
        public static string LoadBuilderWizardTitle = "LoadBuilderWizardTitle";

        //Calculation Summary page fields
        public static string CalculationSummaryTItle = "CalculationSummaryTItle";

        public static string CalculationSummaryDescription = "CalculationSummaryDescription";
        /// <summary>
        /// NodeIDField and NodesIDField, on the nearest node page, differ by one letter, as do
        /// NodesLayer and "NodeLayerField"; each string is its own key.
        /// </summary>
        public static string NodesLayer = "NodesLayer";
        public static string NodeIDField = "NodeIDField";
        public static string UsePreviousRun =  "UsePreviousRun";
        /// <summary>
        /// PipeLayer holds "PipesLayer", while PipesLayerField on the nearest pipe page holds
        /// "PipesLayerField", so the two never match.
        /// </summary>
        public static string PipeLayer = "PipesLayer";
        public static string PipeIDField = "PipeIDField";
        public static string DemandAssignmentStrategy = "DemandAssignmentStrategy";

        //Equal flow distribution 
        public static string ManholesLayer = "ManholesLayer";
        public static string FlowBoundaryLayer = "FlowBoundaryLayer";
        public static string FlowField = "FlowField";
        public static string FlowUnit = "FlowUnit";
        public static string BoundaryField = "BoundaryField";

        //prop dist by area
        public static string PropDistributionByAreaTitle = "PropDistributionByAreaTitle";
        public static string PopulationLayer = "PopulationLayer";
        public static string PopulationIDField = "PopulationIDField";
        public static string LandTypeField = "LandTypeField";

        //prop dist by pop
        public static string PropDistributionByPopulationTitle = "PropDistributionByPopulationTitle";

        //projection landuse
        public static string LandUseLayer = "LandUseLayer";
        public static string ProjectionLandUseTitle = "ProjectionLandUseTitle";
        /// <summary>
        /// For dotted values, the field name puts an underscore where the dot is:
        /// LoadDensityPerArea_LoadType holds "LoadDensityPerArea.LoadType". The
        /// UnaccountedForDemand and NodeDomainElementType keys follow the same pattern.
        /// </summary>
        public static string LoadDensityPerArea_LoadType = "LoadDensityPerArea.LoadType";
        public static string LoadDensityPerArea_Density = "LoadDensityPerArea.Density";
        public static string LoadDensityPerCapita_LoadType = "LoadDensityPerCapita.LoadType";
        public static string LoadDensityPerCapita_Density = "LoadDensityPerCapita.Density";

        //projection population
        public static string PopulationDensityTypeField = "PopulationDensityTypeField";
        public static string PopulationDensityField = "PopulationDensityField";
        public static string ProjectionPopulationTitle = "ProjectionPopulationTitle";
        public static string PopulationDensityUnit = "PopulationDensityUnit";

        //calculation results preview page
        public static string CalculationResultsPreviewDescription = "CalculationResultsPreviewDescription";
        public static string CalculationResultsPreviewTitle = "CalculationResultsPreviewTitle";

        //complete page 
        public static string CompletePageDescription = "CompletePageDescription";
        public static string CompletePageTitle = "CompletePageTitle";

        //LoadBuilder method label
        public static string LoadBuilderMethodLabel = "LoadBuilderMethodLabel";
        public static string LoadBuilderMethodType = "LoadBuilderMethodType";

        /// <summary>
        /// The override, append and new-alternative keys are separate strings, so each choice is
        /// stored under its own key.
        /// </summary>
        public static string OverrideExistingAlternativeId = "OverrideExistingAlternativeId";
        public static string AppendExistingAlternativeId = "AppendExistingAlternativeId";
        public static string NewAlternativeLabel = "NewAlternativeLabel";
        public static string NewAlternativeId = "NewAlternativeId";

        public static string FlowMonitoringLayer = "FlowMonitoringLayer";
        public static string FlowMonitoringDistributionTitle = "FlowMonitoringDistributionTitle";

        public static string UnitLine = "UnitLine";
        public static string UnitLineTitle = "UnitLineTitle";
        public static string IncludeKnownDemandsInResults = "IncludeKnownDemandsInResults";
        public static string DemandAlternativeID = "DemandAlternativeID";

        //k factor
        public static string KFactorFieldName = "KFactorFieldName";

        //Unaccounted for Demand
        public static string UnaccountedForDemand_SelectionSetID = "UnaccountedForDemand.SelectionSetID";
        public static string UnaccountedForDemand_Demand = "UnaccountedForDemand.Demand";
        public static string NodeDomainElementType_ID = "NodeDomainElementType.ID";

        //Customer Mapping Fields
        public static string CustomerIDField = "CustomerIDField";
        public static string CustomerMappingUnit = "CustomerMappingUnit";
        public static string CustomerMappingTitle = "CustomerMappingTitle";
        public static string CustomerMappingDescription = "CustomerMappingDescription";

        /// <summary>
        /// The field names carry a CustomerFieldMapping_ prefix that the values drop, and
        /// InternalFieldName maps to "CustomerField" rather than to its own name.
        /// </summary>
        public static string CustomerFieldMapping_ExternalFieldName = "ExternalFieldName";
		public static string CustomerFieldMapping_InternalFieldName = "CustomerField";
		public static string CustomerFieldMapping_InternalFieldId = "CustomerFieldId";
		public static string CustomerFieldMapping_FieldUnitIndex = "FieldUnitIndex";

        //Aggregation Method
        public static string CustomerAggregationMethod = "CustomerAggregationMethod";
        public static string CustomerNearestNodeMethod = "CustomerNearestNodeMethod";
        public static string CustomerNearestPipeMethod = "CustomerNearestPipeMethod";

        //CustomerBillingMeter page fields
        public static string CustomerNodeLabel = "CustomerNodeLabel";
        public static string CustomerNodeLayerField = "CustomerNodeLayerField";
        public static string CustomerNodeIDField = "CustomerNodeIDField";
        // The ID field of a customer-meter layer made from the model: the element ID.
        public static string CustomerNodeFeatureClass_ElementIDFieldName = "ElementID";
        public static string ProcessUnassignedCustomerOnly = "ProcessUnassignedCustomerOnly";
        public static string ShouldCreateTapsAndLaterals = "ShouldCreateTapsAndLaterals";
        public static string CustomerBillingMeterAggregationTitle = "CustomerBillingMeterAggregationTitle";

        /// <summary>
        /// ServiceAreaLayerField and ServiceAreaNodeIDField belong to the customer billing meter
        /// page and do not match ServiceAreaLayer or ManholeField above.
        /// </summary>
        public static string ServiceAreaLayerField = "ServiceAreaLayerField";
        public static string ServiceAreaNodeIDField = "ServiceAreaNodeIDField"; 

        //CustomerNearestNode page field
        public static string CustomerNearestNodeTitle = "CustomerNearestNodeTitle";
        public static string NodesLabel = "NodesLabel";
        public static string NodesIDField = "NodesIDField";
        /// <summary>
        /// NodesLayerField holds "NodeLayerField" without the s, unlike CustomerNodeLayerField and
        /// PipesLayerField, whose values equal their names.
        /// </summary>
        public static string NodesLayerField = "NodeLayerField";
        public static string PipeAssignmentStrategy = "PipeAssignmentStrategy";

        //CustomerNearestPipe page field
        public static string CustomerNearestPipeTitle = "CustomerNearestPipeTitle";
        public static string PipesLabel = "PipesLabel";
        public static string PipesIDField = "PipesIDField";
        public static string PipesLayerField = "PipesLayerField";

        //PropertyConnectionNearestLink
        public static string PropertyConnectionNearestLinkTitle = "PropertyConnectionNearestLinkTitle";

        public static string PropertyConnectionLoadData = "PropertyConnectionLoadData";
        public static string PropertyConnectionNearestLinkMethod = "PropertyConnectionNearestLinkMethod";
        public static string LinkLayerField = "LinkLayerField";
        public static string LinkIDField = "LinkIDField";

        //PropertyConnectionNode
        public static string PropertyConnectionNodeLayerField = "PropertyConnectionNodeLayerField";
        /// <summary>
        /// The values equal the field names, so for this page the key and the name can be used
        /// interchangeably.
        /// </summary>
        public static string PropertyConnectionNodeIDField = "PropertyConnectionNodeIDField";
    }

    /// <summary>
    /// Column keys for the demand type grid; PatternID has the same value as
    /// NodeResultsManagerFieldNames.PatternID, so the value alone does not tell the two grids
    /// apart.
    /// </summary>
    public struct DemandTypeManagerFieldNames
    {
        public static string DemandTypeName = "DemandTypeName";
        public static string Consumption = "Consumption";
        public static string Multiplier = "Multiplier";
        public static string PatternID = "PatternID";
    }

    /// <summary>
    /// Column keys for the node results grid; Demand is the name that the node result list (168) gives its demand field.
    /// </summary>
    public struct NodeResultsManagerFieldNames
    {
        /// <summary>
        /// The node results grid uses NodeID, while the wizard's node field key is the different
        /// string "NodeIDField".
        /// </summary>
        public static string NodeID = "NodeID";
        public static string Demand = "Demand";
        public static string DemandTypeIndex = "DemandTypeIndex";
        public static string DemandTypeIndexLabel = "DemandTypeIndexLabel";
        /// <summary>
        /// Same string as DemandTypeManagerFieldNames.PatternID.
        /// </summary>
        public static string PatternID = "PatternID"; 
    }
}
