/*
 * Defines the catchment version of the element summary table, a read-only grid with one row per
 * active catchment and one column per result. The shown base class builds the rows and the
 * columns. Its InitializeElementIds gathers IDs for each type in SupportedElementTypes, and its
 * InitializeFieldDefinitions adds ElementID, Label and SummaryElementType before calling
 * AddElementSpecificFieldDefinitions.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.Results;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
    /// <summary>
    /// StormSewerProduct.EditorModel.Results.Scenarios.SwmmCatchmentSummaryTableEditorModel
    /// </summary>
    public class SwmmCatchmentSummaryTableEditorModel : SwmmElementSummaryTableEditorModelBase
    {

        /// <summary>
        /// The CatchmentElementManager type given here is the base element type, and
        /// SupportedElementTypes repeats it as the only row source.
        /// </summary>
        public SwmmCatchmentSummaryTableEditorModel(IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, 
                                                    UndoManager aundoManager, IDomainProject project)
            : base("CatchmentSummaryEditorModel", DomainElementType.CatchmentElementManager, manager, npm, channel, aundoManager, project)
        {
        }

        protected override DomainElementType[] SupportedElementTypes
        {
            // Builds a new array on every read. The base class walks it and keeps IDs whose
            // HMIActiveTopologyIsActive equals true, so inactive catchments get no row.
            get { return new[] { DomainElementType.CatchmentElementManager }; }
        }

        // This must always be called at the time the function InitializeFieldDefinitions() is called.
        protected override void AddElementSpecificFieldDefinitions()
        {
            // Results
            AddUnitizedResultFieldDefinition("CatStatResults_TotalPrecipitation", "CatStatResults");
            // Each call adds a read-only column after the three base columns, in call order. The
            // result field is looked up under the engine name IxsalioProductEngine with the given
            // record type.
            AddUnitizedResultFieldDefinition("CatStatResults_TotalRunon", "CatStatResults");
            AddUnitizedResultFieldDefinition("CatStatResults_TotalEvaporation", "CatStatResults");
            AddUnitizedResultFieldDefinition("CatStatResults_TotalInfiltration", "CatStatResults");
            AddUnitizedResultFieldDefinition("StandardCatchmentResults_RunoffVolume", "StandardCatchmentResults");
            AddUnitizedResultFieldDefinition("FlowStatisticsResults_MaxFlow", "FlowStatisticsResults");
            AddUnitizedResultFieldDefinition("FlowStatisticsResults_TimeToMaxFlow", "FlowStatisticsResults");
            AddUnitizedResultFieldDefinition("CatStatResults_RunoffCoefficient", "CatStatResults");
        }
    }
}
