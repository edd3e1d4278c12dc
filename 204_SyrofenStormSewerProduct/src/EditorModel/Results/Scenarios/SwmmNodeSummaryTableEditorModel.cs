/*
 * Defines the columns of a node summary table for SWMM results, split into a depths category and
 * an inflows category. The overrides supply the field list, the nine node element types the table
 * covers and the category names in display order.
 */
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.StormSewer;
using Syrofen.StormSewerProduct.EditorModel.Results.Scenarios;
using Syrofen.Domain.ModelingObjects;


namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
    public class SwmmNodeSummaryTableEditorModel : CategorizedFlexGridControlEditorModel
    {
        /// <summary>
        /// Category keys shared by the field registrations and by Categories.
        /// </summary>
        private const string NODE_DEPTHS_SUMMARY = "SwmmNodeSummary_NodeDepths";
        private const string NODE_INFLOWS_SUMMARY = "SwmmNodeSummary_NodeInflows";

        /// <summary>
        /// Passes a fixed name and the base node element type to the base model.
        /// </summary>
        public SwmmNodeSummaryTableEditorModel(IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager aundoManager, IDomainProject project)
            : base("NodeSummaryEditorModel", DomainElementType.BaseNodeElementManager, manager, npm, channel, aundoManager, project)
        { }

        /// <summary>
        /// Five fields go under depths and five under inflows. Each call gives the field name, the
        /// result group named by its prefix, and the category.
        /// </summary>
        protected override void AddElementSpecificFieldDefinitions()
        {
            AddCategorizedUnitFieldDefinition("DepthStatisticResults_MaximumDepth", "DepthStatisticResults", NODE_DEPTHS_SUMMARY);
            AddCategorizedUnitFieldDefinition("DepthStatisticResults_TimeToMaximumDepth", "DepthStatisticResults", NODE_DEPTHS_SUMMARY);
            AddCategorizedUnitFieldDefinition("AverageDepthResults_AverageDepth", "AverageDepthResults", NODE_DEPTHS_SUMMARY);
            // RENDATIA statistics come from StandardStatistics but are grouped with the depth columns.
            AddCategorizedUnitFieldDefinition("StandardStatistics_MaximumRENDATIA", "StandardStatistics", NODE_DEPTHS_SUMMARY);
            AddCategorizedUnitFieldDefinition("StandardStatistics_TimeToMaximumRENDATIA", "StandardStatistics", NODE_DEPTHS_SUMMARY);

            // Local inflow fields come first in the inflows category, followed by the two
            // calculated-inflow fields from StandardNodeStatistics.
            AddCategorizedUnitFieldDefinition("LocalInflowResults_MaximumLocalInflow", "LocalInflowResults", NODE_INFLOWS_SUMMARY);
            AddCategorizedUnitFieldDefinition("LocalInflowResults_TimeToMaximumLocalInflow", "LocalInflowResults", NODE_INFLOWS_SUMMARY);
            AddCategorizedUnitFieldDefinition("LocalInflowResults_TotalLocalInflowVolume", "LocalInflowResults", NODE_INFLOWS_SUMMARY);
            AddCategorizedUnitFieldDefinition("StandardNodeStatistics_MaxCalcedInflow", "StandardNodeStatistics", NODE_INFLOWS_SUMMARY);
            AddCategorizedUnitFieldDefinition("StandardNodeStatistics_TimeToMaxInflow", "StandardNodeStatistics", NODE_INFLOWS_SUMMARY);
        }

        protected override DomainElementType[] SupportedElementTypes
        {
            // Nine types, mixing element managers and plain node kinds; a new array is built on
            // each read.
            get { return new DomainElementType[] {
                DomainElementType.Junction, DomainElementType.ManholeElementManager, DomainElementType.PondElementManager, 
                DomainElementType.OutfallElementManager, DomainElementType.JunctionChamberElementManager, DomainElementType.Inlet, 
                DomainElementType.CatchBasinElementManager, DomainElementType.JunctionNode, DomainElementType.WetWellElementManager}; }
        }

        public override string[] Categories
        {
            // A new array on every read, with depths before inflows.
            get { return new string[] { NODE_DEPTHS_SUMMARY, NODE_INFLOWS_SUMMARY }; }
        }

    }
}
