/*
 * Defines the columns of a pump summary table for SWMM results, listing nine pump result fields
 * with no category grouping. It builds on SwmmElementSummaryTableEditorModelBase rather than on
 * the categorized grid model used for nodes and links.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.StormSewerProduct.EditorModel.Results.Scenarios;

namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
    public class SwmmPumpSummaryTableEditorModel : SwmmElementSummaryTableEditorModelBase
    {
        /// <summary>
        /// The element type given to the base and the single supported type are both
        /// PumpElementManager.
        /// </summary>
        public SwmmPumpSummaryTableEditorModel(IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager aundoManager, IDomainProject project)
            : base("PumpSummaryEditorModel", DomainElementType.PumpElementManager, manager, npm, channel, aundoManager, project) 
        { }

        protected override DomainElementType[] SupportedElementTypes
        {
            get
            {
                return new DomainElementType[] { DomainElementType.PumpElementManager };
            }
        }

        /// <summary>
        /// Fields appear in call order, and all but one go through the unitized helper.
        /// </summary>
        protected override void AddElementSpecificFieldDefinitions()
        {
            AddUnitizedResultFieldDefinition("PumpStatResults_Utilized", "PumpStatResults");
            // The start-up count is registered without a unit; it is the only plain result field.
            AddResultFieldDefinition("PumpStatResults_NumberOfStartups", "PumpStatResults");
            AddUnitizedResultFieldDefinition("PumpStatResults_MinimumFlow", "PumpStatResults");
            AddUnitizedResultFieldDefinition("PumpStatResults_AverageFlow", "PumpStatResults");
            // Maximum flow comes from the shared FlowStatisticsResults group, the same field the
            // link table uses.
            AddUnitizedResultFieldDefinition("FlowStatisticsResults_MaxFlow", "FlowStatisticsResults");
            AddUnitizedResultFieldDefinition("PumpStatResults_PumpedVolume", "PumpStatResults");
            AddUnitizedResultFieldDefinition("PumpStatResults_PowerUsage", "PumpStatResults");
            AddUnitizedResultFieldDefinition("PumpStatResults_TimeBelowPumpCurve", "PumpStatResults");
            AddUnitizedResultFieldDefinition("PumpStatResults_TimeAbovePumpCurve", "PumpStatResults");
        }
    }
}
