/*
 * Keeps an editor model for one support element of the SCADAConnectSimulator type in step with
 * whatever project is open, and offers a baseline scenario choice limited to scenarios whose
 * EpaNetEngine calculation options use the EpsType time analysis. Project and scenario events
 * drive it. Opening or switching projects rebinds Project, m_manager, ElementIds and
 * FieldDefinitions and then starts an edit. Closing cancels that edit and clears the same state.
 * Deleting the chosen scenario resets the stored choice to 0, and most events end in an ItemsReset
 * notification so views re-read the choices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.SCADA.Forms.Library;

namespace Syrofen.Water.Forms.EditorModel.SCADA
{
    /// <summary>
    /// Edits the baseline scenario field of a single SCADAConnectSimulator element, using the
    /// manager, presentation manager and project passed to the base constructor until a project
    /// event replaces them.
    /// </summary>
    public class SCADAConnectSimulatorEditorModel : GraphicalSupportElementEditorModelBase
    {
        /// <summary>
        /// The cast to DomainApplicationModel throws InvalidCastException for any other application
        /// model type, so callers must pass that concrete type.
        /// </summary>
        public SCADAConnectSimulatorEditorModel(int id, IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project)
            : base("SCADAConnectSimulator", (int)SupportElementType.SCADAConnectSimulator, manager, npm, channel, undomanager, aapplicationmodel, project)
        {
            // Every handler added here is removed in Dispose; without that, the project manager
            // and event channels would keep this model reachable and keep calling it.
            Project.ProjectManager.ProjectOpened += ProjectManager_ProjectOpened;
            Project.ProjectManager.ProjectChanged += ProjectManager_ProjectChanged;
            Project.ProjectManager.ProjectClosed += ProjectManager_ProjectClosed;

            ((DomainApplicationModel)aapplicationmodel).ScenarioEventChannel.ScenarioChanged += ScenarioEventChannel_ScenarioChanged;
            ((DomainApplicationModel)aapplicationmodel).ModelingElementEventChannel.ElementsChanged += ModelingElementEventChannel_ElementsChanged;
            ((DomainApplicationModel)aapplicationmodel).ScenarioEventChannel.AfterScenarioChanged += ScenarioEventChannel_AfterScenarioChanged;

            // The id passed in stays the edited element only until ConfigureCurrentProject swaps
            // in a new ElementIds collection.
            ElementIds.Add(id);
            InitializePosition();
        }

        /// <summary>
        /// Unsubscription reaches the channels through Project.ProjectManager.ApplicationModel
        /// rather than the constructor argument, so it runs only while Project is set.
        /// </summary>
        public override void Dispose()
        {
            if (Project != null)
            {
                Project.ProjectManager.ProjectOpened -= ProjectManager_ProjectOpened;
                Project.ProjectManager.ProjectChanged -= ProjectManager_ProjectChanged;
                Project.ProjectManager.ProjectClosed -= ProjectManager_ProjectClosed;

                ((DomainApplicationModel)Project.ProjectManager.ApplicationModel).ScenarioEventChannel.ScenarioChanged -= ScenarioEventChannel_ScenarioChanged;
                ((DomainApplicationModel)Project.ProjectManager.ApplicationModel).ModelingElementEventChannel.ElementsChanged -= ModelingElementEventChannel_ElementsChanged;
                ((DomainApplicationModel)Project.ProjectManager.ApplicationModel).ScenarioEventChannel.AfterScenarioChanged -= ScenarioEventChannel_AfterScenarioChanged;
            }
            
            // Handlers are detached before base.Dispose so no event can reach a disposed model.
            base.Dispose();
        }

        /// <summary>
        /// Unlike ProjectManager_ProjectChanged, this raises ItemsReset even when the project is
        /// unchanged and only refreshes the view.
        /// </summary>
        public void HandleProjectChanged(ProjectEventArgs apea)
        {
            // Reference comparison: an event for the project already bound skips the full
            // reconfiguration.
            if(apea.Project != null && apea.Project.IsOpen && (apea.Project != Project))
            {
                ConfigureCurrentProject(apea);
            }

            this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        /// <summary>
        /// Builds the single choice field for the baseline scenario. Each setting addresses
        /// FieldDefinitions[Count - 1], the definition just added. Key and Value match the
        /// DictionaryEntryEx items that GetScenarios returns, and PickOnly limits input to those
        /// items.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField scenarioField = new ReferenceField((SupportElementField("SCADAConnectSimulator_BaselineScenario")) as IEditField);
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, scenarioField, scenarioField.Name, ((IEditField)scenarioField).DefaultValue));

            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetScenarios;

            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("edit"
                , new SimpleCommand(delegate() { return; })));

            ((CommandItem)((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands[0]).EnabledDelegate = delegate
            {
                // Reads the baseline id again each time the enabled state is queried, so a later
                // change to the field is picked up.
                int baselineScenarioID = (int)((IDomainFieldDefinition)FieldDefinitionNamed("SCADAConnectSimulator_BaselineScenario")).GetValue(ElementId);

                // A negative id or an id whose scenario was deleted disables the command before
                // the scenario lookup can fail.
                if (baselineScenarioID< 0 || !Manager.DomainDataSet.ScenarioManager.Exists(baselineScenarioID))
                {
                    return false;
                }

                IScenario scenario = Manager.DomainDataSet.ScenarioManager.Element(baselineScenarioID) as IScenario;
                // A scenario stores only the id of its EpaNetEngine options element;
                // TimeAnalysisType is read from that element, not from the scenario.
                int id = scenario.CalculationOptionsID("EpaNetEngine");
                ICalculationOptionsManager manager = Manager.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
                IField field = manager.CalculationOptionsField("TimeAnalysisType");

                // The command is enabled only while the chosen baseline still uses the extended
                // period (EPS) time analysis. That type can change after the choice is
                // made.
                return (EpaNetEngine_TimeAnalysisTypeEnum)field.GetValue(id) == EpaNetEngine_TimeAnalysisTypeEnum.EpsType;
            };
        }

        /// <summary>
        /// A fresh collection drops the previous project's element id, so only one id is ever
        /// edited.
        /// </summary>
        protected override void InitializeElementIds()
        {
            ElementIds = new HmIDCollection();
        }

        /// <summary>
        /// Order matters: manager and presentation manager are rebound first, then the element id
        /// is looked up in the new data set, then field definitions are rebuilt against it, and
        /// BeginEdit runs last on the fully bound state.
        /// </summary>
        private void ConfigureCurrentProject(ProjectEventArgs apea)
        {
            Project = apea.Project as IDomainProject;
            m_manager = Project.DomainDataSet.SupportElementManager((int)SupportElementType.SCADAConnectSimulator);
            SetNumericPresentationManager(Project.NumericPresentationManager);

            InitializeElementIds();

            // The element comes from OPCPublishingLibrary for the current data set and replaces
            // the id given to the constructor.
            ElementIds.Add(OPCPublishingLibrary.GetCurrentSCADAConnectSimulatorID(Manager.DomainDataSet));
            // Clearing first keeps InitializeFieldDefinitions from adding a second baseline field
            // next to the old one.
            FieldDefinitions.Clear();
            InitializeFieldDefinitions();
            InitializePosition();

            BeginEdit();
        }

        private void CloseProject()
        {
            // Cancels the edit that ConfigureCurrentProject began, before the fields it applies to
            // are cleared.
            CancelEdit();
            FieldDefinitions.Clear();
            if (ElementIds != null)
            {
                ElementIds.Clear();
            }
            // With Project null, GetScenarios returns an empty list until the next project opens.
            Project = null;
            m_manager = null;
            SetNumericPresentationManager(null);

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        /// <summary>
        /// Returns label and id pairs for every scenario whose EpaNetEngine options use EpsType.
        /// When none qualify, it may also write 0 back into the field.
        /// </summary>
        private IList GetScenarios(IFieldDefinition fd, int id)
        {
            IList scenarios = new ArrayList();
            // With no project, or a closed one, the choice list is empty and the stored value is
            // left untouched.
            if ((Project == null) || (Project!=null && !Project.IsOpen))
            {
                return scenarios;
            }

            object scenarioID = ((IDomainFieldDefinition)fd).GetValue(id);

            // scenarioField keeps the stored id only if it equals the active scenario. For
            // example, stored 5 with active 5 keeps 5, and stored 5 with active 3 gives 0.
            int scenarioField = 0;
            if (scenarioID != null)
            {
                scenarioField = (int)scenarioID;

                if (scenarioField != Manager.DomainDataSet.ScenarioManager.ActiveScenarioID)
                {
                    scenarioField = 0;
                }
            }

            // Get all scenarios with EPANET engine and extended period option
            ICalculationOptionsManager manager = Manager.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
            IField field = manager.CalculationOptionsField("TimeAnalysisType");
            HmIDCollection scenariosIDs = manager.ElementIDs();

            // Keys are options element ids; the dictionary serves as a lookup set, so the value
            // repeats the key.
            IDictionary<int, int> dicExtendedPeriodScenarioIDs = new Dictionary<int, int>(scenariosIDs.Count);
            for (int i = 0; i < scenariosIDs.Count; ++i)
            {
                EpaNetEngine_TimeAnalysisTypeEnum calcType = (EpaNetEngine_TimeAnalysisTypeEnum)field.GetValue(scenariosIDs[i]);
                if (calcType == EpaNetEngine_TimeAnalysisTypeEnum.EpsType)
                {
                    dicExtendedPeriodScenarioIDs.Add(scenariosIDs[i], scenariosIDs[i]); 
                }
            }

            // Get all scenarios that use those EPANET engine, extended period options
            ModelingElementCollection scens = Manager.DomainDataSet.ScenarioManager.Elements();
            for (int i = 0; i < scens.Count; ++i)
            {
                // A scenario only refers to its calculation options by ID, so this lookup against
                // the set built above keeps every scenario whose options use the extended
                // period (EPS) time analysis, including scenarios that share one options element.
                int eID = ((IScenario)scens[i]).CalculationOptionsID("EpaNetEngine");
                if (dicExtendedPeriodScenarioIDs.ContainsKey(eID))
                {
                    scenarios.Add(new DictionaryEntryEx(scens[i].Label, scens[i].Id, DictionaryEntryExStringType.ReferenceItem));
                }
            }

            // With no EPS scenario, the value is forced to 0 when it matched the active scenario
            // or was null. For example, stored 5 with active 5 is reset, but stored 5 with active
            // 3 is kept.
            if (scenarios.Count == 0)
            {
                // Set default domain field element value to 0.
                if (scenarioField != 0)
                {
                    ((IDomainFieldDefinition)fd).SetValue(id, 0);
                }

                if (scenarioID == null)
                {
                    ((IDomainFieldDefinition)fd).SetValue(id, 0);
                }
            }

            return scenarios;
        }

        /// <summary>
        /// Opening always reconfigures, even for the project already bound, and then resets the
        /// view.
        /// </summary>
        private void ProjectManager_ProjectOpened(object aobject, ProjectEventArgs apea)
        {
            ConfigureCurrentProject(apea);

            this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        /// <summary>
        /// Only a different, open project triggers rebinding and a reset; other change notices are
        /// ignored.
        /// </summary>
        private void ProjectManager_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            if (apea.Project != null && apea.Project.IsOpen && (apea.Project != Project))
            {
                ConfigureCurrentProject(apea);

                this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
            }
        }

        private void ProjectManager_ProjectClosed(object aobject, ProjectEventArgs apea)
        {
            CloseProject();
        }

        /// <summary>
        /// A change to calculation options can switch a scenario's time analysis type, which alters
        /// both the eligible list and the edit command's enabled state.
        /// </summary>
        private void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
        {
            if(e.ScenarioChangeType == ScenarioChangeType.CalculationOptionsChanged)
            {
                this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
            }
        }

        private void ModelingElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            // Refresh element property when adding/deleting scenario(s).
            if (e.ElementChangeType == ElementChangeType.StructureReplace && e.ElementTypeID == (int)ModelingElementType.Scenario)
            {
                this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
            }
        }

        private void ScenarioEventChannel_AfterScenarioChanged(object sender, AfterScenarioChangedEventArgs e)
        {
            // Do not take any action when there isn't an element selected.
            if (ElementId == -1)
            {
                return;
            }

            // Do not take any action when it isn't scenario removed event.
            if (e.ScenarioChangeType != ScenarioChangeType.Deleted)
            {
                return;
            }

            // Get the baseline scenario ID from the field.
            IDomainFieldDefinition fielddefinition = (FieldDefinitionNamed("SCADAConnectSimulator_BaselineScenario") as IDomainFieldDefinition);
            object scenarioID = fielddefinition.GetValue(ElementId);

            int field = 0;
            // The type test keeps a non-int value from throwing at the cast; such a value is
            // treated as 0.
            if (scenarioID != null && scenarioID is int)
            {
                field = (int)scenarioID;
            }

            // Reset scenario field value to 0 after its scenario is removed.
            if (field > 0 && field == e.ScenarioID)
            {
                // For example, stored 7 with scenario 7 deleted sets 0 and resets the view, while
                // deleting scenario 8 changes nothing; a stored 0 never matches.
                fielddefinition.SetValue(ElementId, 0);
                this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
            }
        }
    }
}
