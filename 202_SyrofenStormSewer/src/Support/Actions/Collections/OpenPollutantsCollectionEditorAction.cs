/*
 * Builds a water-quality results collection definition for the element's "PollutantsCollection"
 * result field and adds a command that opens a graph viewer of those results. When the command
 * runs, it checks that results exist for the scenario that was active when the definition was
 * built, and that the element's pollutant count at the active time step is positive. If not, it
 * shows a warning. The method also makes sure the editor model has a field definition for
 * "PollutantsCollectionCount", and adds one if it is missing.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Application.Support;
using Syrofen.StormSewer.EditorModel.Collections.SWMM;
using Syrofen.StormSewer.Forms.Domain;
using Syrofen.StormSewer.Forms.SWMM;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.Actions.Collections
{
    public class OpenPollutantsCollectionEditorAction : CreateStandardCollectionFieldDefinitionActionBase
    {
        /// <summary>コンストラクタ</summary>
        public OpenPollutantsCollectionEditorAction(IQueryApplicationState queryApplicationState,
            IDomainElementEditorModel editorModel, IDomainField domainField)
            : base("OpenPollutantsCollectionEditorAction", queryApplicationState, editorModel, domainField)
        {
        }

        /// <summary>
        /// Nothing here opens a form. The returned definition only carries the "view results"
        /// command, which runs later.
        /// </summary>
        protected override CollectionDomainFieldDefinition ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            IDomainDataSet domainDataSet = project.DomainDataSet;
            IDomainElementManager elementManager = domainDataSet.DomainElementManager(this.DomainEditorModel.ElementTypeID);

            NumericPresentationManager npm = project.NumericPresentationManager;
            // The scenario ID is captured once, so the command keeps using this scenario even if
            // the active scenario changes before it runs.
            int scenarioId = domainDataSet.ScenarioManager.ActiveScenarioID;

            IResultField field = (IResultField)elementManager.ResultField("PollutantsCollection", 
                "WaterQualityResults");

            // The count field is read at command time to decide whether this element has any
            // pollutant results.
            IResultField countField = (IResultField)elementManager.ResultField("PollutantsCollectionCount",
                "WaterQualityResults");

            WaterQualityResultsCollectionFieldDefinition fieldDefinition
                = new WaterQualityResultsCollectionFieldDefinition(field.Name, typeof(WaterQualityResultsTableEditorModel), base.DomainEditorModel,
                    npm, field, field.Name, project, new CollectionEventArgs(applicationModel));

            //Load Pollutants Data 
            CommandItem viewResults = new CommandItem(TextManager.Current["ViewWaterQualityResults"], new SimpleCommand(() =>
            {
                // The count is a time-varying result, so it is read at the scenario's active time
                // step.
                IResultTimeVariantField timeVariantResultField = (IResultTimeVariantField)countField;
                IScenario scenario = (IScenario)domainDataSet.ScenarioManager.Element(scenarioId);
                int activeTimeStep = scenario.ActiveTimeStep;
                // The element ID is taken at the editor's current position, so the check applies
                // to the selected row.
                int resultExist = (int)timeVariantResultField.GetValue(base.DomainEditorModel.ElementIdAt(base.DomainEditorModel.Position), scenarioId, activeTimeStep);

                // Both conditions must hold. For example, if the scenario has results but the
                // count for this element is 0, the warning is shown.
                if (field.HasResults(scenarioId) && resultExist > 0)
                {
                    // The viewer uses the editor model's own "PollutantsCollection" definition,
                    // not the local one built above. If that lookup returns null, nothing is shown
                    // and no warning is raised.
                    CollectionDomainFieldDefinition loadsField = (CollectionDomainFieldDefinition)base.DomainEditorModel.FieldDefinitionNamed("PollutantsCollection");
                    if (loadsField != null)
                    {
                        ((WaterQualityResultsCollectionFieldDefinition)loadsField).DomainDataSet = project.DomainDataSet;
                        // The definition's data set is assigned before the graph model is built
                        // from it.
                        WaterQualityResultsGraphFormModel editorModelForm
                            = new WaterQualityResultsGraphFormModel(applicationModel, base.DomainEditorModel.Position, loadsField);
                        WaterQualityResultsGraphViewerForm form = new WaterQualityResultsGraphViewerForm(editorModelForm);
                        FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true);
                    }
                }
                else
                {
                    MessageBoxLibrary.ShowWarning(TextManager.Current["NoWaterQualityResultsAvailable"], applicationModel.Description.Label);
                }
                return;
            }));

            fieldDefinition.ExtraEditCommands.Add(viewResults);

            // The count definition is added only when it is missing, so running the action again
            // does not add a duplicate.
            if(null==base.DomainEditorModel.FieldDefinitionNamed("PollutantsCollectionCount"))
            {
                IField calCountField = elementManager.ResultField("PollutantsCollectionCount", 
                    "WaterQualityResults");
                base.DomainEditorModel.FieldDefinitions.Add(new DomainFieldDefinition(base.DomainEditorModel, calCountField, 
                    calCountField.Name, 0));
            }

            return fieldDefinition;
        }

        /// <summary>
        /// ExecuteImpl does not call this override. It builds a plain collection definition over
        /// the domain field, using whichever table type the caller passes.
        /// </summary>
        protected override CollectionDomainFieldDefinition NewCollectionFieldDefinition(IApplicationModel applicationModel, NumericPresentationManager npm, System.Type collectionTableType)
        {
            CollectionDomainFieldDefinition cfd = new CollectionDomainFieldDefinition(DomainField.Name, collectionTableType, DomainEditorModel, npm, DomainField, DomainField.Name, new CollectionEventArgs(applicationModel));           
            return cfd;
        }
    }
}
