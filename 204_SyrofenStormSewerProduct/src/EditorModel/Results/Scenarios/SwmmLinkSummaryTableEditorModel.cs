/*
 * Defines the columns of a link summary table for SWMM results and groups each result field under
 * one of two categories, link flow and flow classification. The overrides supply the field list,
 * the element types the table covers (conduits, weirs and orifices) and the category names in
 * display order.
 */
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.StormSewerProduct.EditorModel.Results.Scenarios;


namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
    public class SwmmLinkSummaryTableEditorModel : CategorizedFlexGridControlEditorModel
    {
        /// <summary>
        /// Category keys; the same strings are passed with each field and listed in Categories, so
        /// a field's category must be one of these two.
        /// </summary>
        private const string LINK_FLOW_CAT = "SwmmFlowLinkSummary_LinkFlow";
        private const string LINK_FLOW_CLASS_CAT = "SwmmFlowLinkSummary_FlowClassification";

        /// <summary>
        /// Category order here is link flow first, then flow classification.
        /// </summary>
        private string[] _Categories = { LINK_FLOW_CAT, LINK_FLOW_CLASS_CAT };

        /// <summary>
        /// Passes a fixed name and the base link element type to the base model; the narrower list
        /// of types comes from SupportedElementTypes.
        /// </summary>
        public SwmmLinkSummaryTableEditorModel(IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager aundoManager, IDomainProject project)
            : base("LinkSummaryEditorModel", DomainElementType.BaseLinkElementManager, manager, npm, channel, aundoManager, project)
        {   }

        /// <summary>
        /// Each call gives the field name, the result group that prefixes it, and its category. The
        /// first seven fields go under link flow and the last nine under flow classification.
        /// </summary>
        protected override void AddElementSpecificFieldDefinitions()
        {
            AddCategorizedUnitFieldDefinition("FlowStatisticsResults_MaxFlow", "FlowStatisticsResults", LINK_FLOW_CAT);
            AddCategorizedUnitFieldDefinition("FlowStatisticsResults_TimeToMaxFlow", "FlowStatisticsResults", LINK_FLOW_CAT);

            AddCategorizedUnitFieldDefinition("VelocityStatistics_MaxVelocity", "VelocityStatistics", LINK_FLOW_CAT);
            AddCategorizedUnitFieldDefinition("VelocityStatistics_TimeToMaxVelocity", "VelocityStatistics", LINK_FLOW_CAT);

            AddCategorizedUnitFieldDefinition("RatioResults_MaxFlowPipeFullRatio", "RatioResults", LINK_FLOW_CAT);
            // The depth ratio comes from its own result group but sits between the two
            // RatioResults fields in the link flow category.
            AddCategorizedUnitFieldDefinition("DepthRatioResults_MaxDepthRiseRatio", "DepthRatioResults", LINK_FLOW_CAT);
            AddCategorizedUnitFieldDefinition("RatioResults_AdjustedLengthActualLengthRatio", "RatioResults", LINK_FLOW_CAT);

            AddCategorizedUnitFieldDefinition("FlowClassificationResults_TimeSpentDry", "FlowClassificationResults", LINK_FLOW_CLASS_CAT);
            AddCategorizedUnitFieldDefinition("FlowClassificationResults_TimeStartSpendsDry", "FlowClassificationResults", LINK_FLOW_CLASS_CAT);
            AddCategorizedUnitFieldDefinition("FlowClassificationResults_TimeStopEndsDry", "FlowClassificationResults", LINK_FLOW_CLASS_CAT);
            AddCategorizedUnitFieldDefinition("FlowClassificationResults_TimeSpentSubcrit", "FlowClassificationResults", LINK_FLOW_CLASS_CAT);
            AddCategorizedUnitFieldDefinition("FlowClassificationResults_TimeSpentSuperCrit", "FlowClassificationResults", LINK_FLOW_CLASS_CAT);
            AddCategorizedUnitFieldDefinition("FlowClassificationResults_TimeSpentStartCriticalDepth", "FlowClassificationResults", LINK_FLOW_CLASS_CAT);
            AddCategorizedUnitFieldDefinition("FlowClassificationResults_TimeSpentStopCriticalDepth", "FlowClassificationResults", LINK_FLOW_CLASS_CAT);
            AddCategorizedUnitFieldDefinition("FlowClassificationResults_TimeNormalFlowLimited", "FlowClassificationResults", LINK_FLOW_CLASS_CAT);
            // The culvert inlet-control time comes from a separate result group, yet it is filed
            // under flow classification with the rest.
            AddCategorizedUnitFieldDefinition("CulvertFlowClassificationResults_TimeSpentInletControl", "CulvertFlowClassificationResults", LINK_FLOW_CLASS_CAT);
        }

        protected override DomainElementType[] SupportedElementTypes
        {
            // Builds a new three-element array on every read.
            get { return new DomainElementType[] { DomainElementType.ConduitElementManager, DomainElementType.Weir, DomainElementType.BaseOrifice }; }
        }

        public override string[] Categories
        {
            // Returns the same array instance on each read, unlike SupportedElementTypes.
            get { return _Categories; }
        }
    }
}
