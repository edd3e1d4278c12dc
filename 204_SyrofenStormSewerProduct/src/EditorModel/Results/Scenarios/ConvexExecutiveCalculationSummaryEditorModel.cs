/*
 * Backs an editable summary grid for one scenario's GVFPressureEngine results. It shows a
 * read-only label, calculation options, result text and status, plus four pick-only subnetwork
 * filters for nodes, pipes, ponds and pressure subnetworks. Project and scenario events rebuild or
 * refresh the field definitions and raise an ItemsReset change so bound views reload. Filter
 * choice lists are built on request from the unique values of the ElementResults_SubnetworkID
 * result field and cached in four list fields, which are nulled whenever the project or scenario
 * changes. The pressure filter's extra command draws the chosen subnetwork's elements as an
 * after-draw overlay.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Support.Results.Scenarios;
using Syrofen.Calculations.Zendadex.Domain;
using ASHSupport = Syrofen.Support.Support;
using GraphicsControl = Syrofen.Drawing.Control.Application;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
    /// <summary>
    /// Edits a scenario element (DomainElementType.Scenario). The handlers clear ElementIds and add
    /// the single scenario id the fields are read for, and closing leaves it empty.
    /// </summary>
    public class ConvexExecutiveCalculationSummaryEditorModel : DomainElementEditorModelBase
    {
        /// <summary>
        /// Cached label field returned by GetAttribute. It is nulled on project update and on close
        /// so it is fetched again from the current manager.
        /// </summary>
        private ASHSupport.IField m_fieldLabel;

        /// <summary>
        /// The id is the scenario to show. The base gets a 10-step undo manager, and
        /// UpdateEditorModel later assigns the project's undo manager to m_undomanager.
        /// </summary>
        public ConvexExecutiveCalculationSummaryEditorModel(int id, IModelingElementManager manager,
            NumericPresentationManager npm,
            DomainElementEventChannel channel, IDomainProject project)
            : base("ZendadexExecutiveCalculationSummaryEditorModel",
                (int)DomainElementType.Scenario, manager,
                npm, channel, new UndoManager(10), project)
        {
            base.ElementIds.Add(id);
            InitializePosition();
        }

        public void HandleProjectOpened(ProjectEventArgs apea)
        {
            // Rebinds everything to the opened project. UpdateEditorModel raises its own reset,
            // and a second reset with an empty list of added definitions follows.
            UpdateEditorModel(apea.Project);

            ArrayList addedFieldDefinitions = new ArrayList();

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, addedFieldDefinitions));
        }

        public void HandleProjectChanged(ProjectEventArgs apea)
        {
            // Rebinds only when the new project is open and is not already the active one.
            // Repeated change events for the same project leave the cached lists and selections
            // untouched.
            if (apea.Project != null && apea.Project.IsOpen && base.ActiveProject() != apea.Project)
            {
                UpdateEditorModel(apea.Project);
            }
        }

        public void HandleProjectClosing(ProjectEventArgs apea)
        {
            // Drops the label cache and manager and empties the ids and field list, so the model
            // holds no references into the closing project's data. The reset tells bound views
            // there is nothing to show.
            m_fieldLabel = null;
            m_manager = null;
            base.ElementIds = new HmIDCollection();
            FieldDefinitions.Clear();

            ArrayList addedFieldDefinitions = new ArrayList();

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, addedFieldDefinitions));
        }

        public void HandleScenarioChanged(ScenarioChangedEventArgs e)
        {
            ScenarioChangeType type = e.ScenarioChangeType;
            // Only calculation-option changes and scenario renames are handled. Any other change
            // type leaves the model as it is.
            if (type == ScenarioChangeType.CalculationOptionsChanged ||
                type == ScenarioChangeType.ScenarioNameChangedInDomainDataSet)
            {
                // Nulling the caches makes the choice delegates rebuild their lists from the
                // current results on the next request.
                m_listNodeSubnetworkList = null;
                m_listPipeSubnetworkList = null;
                m_listPondSubnetworkList = null;
                m_listPressureSubnetworkList = null;

                base.ElementIds.Clear();
                // Retargets the model to the scenario named by the event.
                base.ElementIds.Add(e.ScenarioId);
                InitializePosition();

                // Selections are recomputed after the caches are cleared, so they follow the same
                // results the rebuilt lists will show.
                UpdateSubnetworkIDSelection();

                ArrayList addedFieldDefinitions = new ArrayList();

                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, addedFieldDefinitions));
            }
        }

        /// <summary>
        /// The grid edits the one scenario row in place. Rows can't be added or removed, and only
        /// the fields not marked read-only, the four filters, can change.
        /// </summary>
        public override bool AllowNew
        {
            get
            {
                return false;
            }
        }

        public override bool AllowEdit
        {
            get
            {
                return true;
            }
        }

        public override bool AllowRemove
        {
            get
            {
                return false;
            }
        }

        protected void UpdateSubnetworkIDSelection()
        {
            // Reads the engine of the active scenario, not of the id held in ElementIds.
            string engineName = ActiveEngineLibrary.GetActiveNumericalEngineName(base.Project.DomainDataSet,
                base.Project.DomainDataSet.ScenarioManager.ActiveScenarioID);
            
            // An engine other than GVFPressureEngine gives no subnetwork results to pick from. All
            // four filters are set to -2, the value the choice lists pair with the notAvailable
            // text.
            if (engineName != "GVFPressureEngine")
            {
                base.BindingFieldDefinitionNamed("NodeReportFilter").Value = -2;
                base.BindingFieldDefinitionNamed("PipeReportFilter").Value = -2;
                base.BindingFieldDefinitionNamed("PondReportFilter").Value = -2;
                base.BindingFieldDefinitionNamed("PressureSubnetworkID").Value = -2;

                return;
            }           

            IResultField field = (IResultField)base.Manager.DomainDataSet.FieldManager.ResultField(
                "ElementResults_SubnetworkID", "GVFPressureEngine", "ElementResults");
            // Stays empty when the active scenario has no results, which drives every filter below
            // to -2.
            Int32[] ids = new Int32[] { };
            if (base.Manager.DomainDataSet.NumericalEngine("GVFPressureEngine").ResultDataConnection.HasResults(
                base.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID))
            {
                ids = (Int32[])((IDomainField)field).GetUniqueValues();
            }
            
            // Each SubnetworkIDField is a scratch holder: slot 0 is set by the rule below and read
            // straight back into the binding. The rule is -1 if the first unique id is -1, the
            // first id itself if it is 0 or more, and otherwise -2. For example, ids {4, 7}
            // selects 4, and an empty array selects -2.
            SubnetworkIDField nodeSubnetworkChoices = new SubnetworkIDField("NodeReportFilter");
            if (ids.Length > 0 && ids[0] == -1)
            {
                nodeSubnetworkChoices.SetValue(0, -1);
                
            }
            else if (ids.Length > 0 && ids[0] > -1)
            {
                nodeSubnetworkChoices.SetValue(0, ids[0]);
            }
            else
            {
                nodeSubnetworkChoices.SetValue(0, -2);
            }

            base.BindingFieldDefinitionNamed("NodeReportFilter").Value = nodeSubnetworkChoices.GetValue(0);
           
            // The pipe and pond filters repeat the node rule on the same ids.
            SubnetworkIDField pipeSubnetworkChoices = new SubnetworkIDField("PipeReportFilter");
            if (ids.Length > 0 && ids[0] == -1)
            {
                pipeSubnetworkChoices.SetValue(0, -1);
            }
            else if (ids.Length > 0 && ids[0] > -1)
            {
                pipeSubnetworkChoices.SetValue(0, ids[0]);
            }
            else
            {
                pipeSubnetworkChoices.SetValue(0, -2);
            }
            base.BindingFieldDefinitionNamed("PipeReportFilter").Value = pipeSubnetworkChoices.GetValue(0);

            SubnetworkIDField pondSubnetworkChoices = new SubnetworkIDField("PondReportFilter");
            if (ids.Length > 0 && ids[0] == -1)
            {
                pondSubnetworkChoices.SetValue(0, -1);
            }
            else if (ids.Length > 0 && ids[0] > -1)
            {
                pondSubnetworkChoices.SetValue(0, ids[0]);
            }
            else
            {
                pondSubnetworkChoices.SetValue(0, -2);
            }
            base.BindingFieldDefinitionNamed("PondReportFilter").Value = pondSubnetworkChoices.GetValue(0);

            // The pressure list stores each subnetwork id minus one (see
            // HandlePressureSubnetworkFilter). So the default is the first id after a leading -1,
            // less one, or -2 when there is none. For example, ids {-1, 1, 2} gives 1 - 1 = 0, ids
            // {3} gives 2, and ids {-1} or {} gives -2.
            SubnetworkIDField cons = new SubnetworkIDField("PressureSubnetworkID");
            if (ids.Length > 1 && ids[0] == -1)
            {
                cons.SetValue(0, ids[1] - 1);
            }
            else if (ids.Length > 1 && ids[0] > -1)
            {
                cons.SetValue(0, ids[0] - 1);
            }
            else if (ids.Length == 1 && ids[0] == -1)
            {
                cons.SetValue(0, -2);
            }
            else if (ids.Length == 1 && ids[0] > -1)
            {
                cons.SetValue(0, ids[0] - 1);
            }
            else
            {
                cons.SetValue(0, -2);
            }

            base.BindingFieldDefinitionNamed("PressureSubnetworkID").Value = cons.GetValue(0);
        }

        /// <summary>
        /// Starts with an empty collection, and the constructor and handlers then add the scenario
        /// id.
        /// </summary>
        protected override void InitializeElementIds()
        {
            base.ElementIds = new HmIDCollection();
        }

        /// <summary>
        /// Definitions are appended in a fixed order, and each one is configured through
        /// FieldDefinitions[Count - 1], so every property block must come right after its own Add.
        /// Label, calculation options, results text and status are read-only, and only the four
        /// subnetwork filters can be edited.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            ASHSupport.IField field = null;
            // label:
            FieldDefinitions.Add(new DomainFieldDefinition(this, GetAttribute, FieldNames.Label));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            //calc options
            field = new CalculationOptionsField(base.Manager.DomainDataSet.DomainDataSetType().NumericalEngineType("GVFPressureEngine"), base.Manager.DomainDataSet);
            ICalculationOptionsManager manager = base.Manager.DomainDataSet.ScenarioManager.CalculationOptionsManager("GVFPressureEngine");
            // Calculation options appear as a choice field backed by the GVFPressureEngine options
            // manager of the scenario manager, but marked read-only.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field, manager, this.Project.Options.ElementIdentifierFormat));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            IResultField field2 = (IResultField)base.Manager.DomainDataSet.FieldManager.ResultField(
                "ElementResults_SubnetworkID", "GVFPressureEngine", "ElementResults");

            // The starting values here follow the same rules as UpdateSubnetworkIDSelection. Both
            // must stay in step, or a project reload and a scenario change would select
            // differently.
            Int32[] ids = new Int32[] { };
            if (base.Manager.DomainDataSet.NumericalEngine("GVFPressureEngine").ResultDataConnection.HasResults(
                base.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID))
            {
                 ids = (Int32[])((IDomainField)field2).GetUniqueValues();
            }

            SubnetworkIDField nodeSubnetworkChoices = new SubnetworkIDField("NodeReportFilter");
            if (ids.Length > 0 && ids[0] == -1)
            {
                nodeSubnetworkChoices.SetValue(0, -1);

            }
            else if (ids.Length > 0 && ids[0] > -1)
            {
                nodeSubnetworkChoices.SetValue(0, ids[0]);
            }
            else
            {
                nodeSubnetworkChoices.SetValue(0, -2);
            }
            


            // Pick-only choice field: each list entry shows its Key text and stores its Value, and
            // the list is fetched from the delegate when needed.
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, nodeSubnetworkChoices, nodeSubnetworkChoices.Name, nodeSubnetworkChoices.DefaultValue));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandleNodeSummaryFilter);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = false;


            SubnetworkIDField pipeSubnetworkChoices = new SubnetworkIDField("PipeReportFilter");
            if (ids.Length > 0 && ids[0] == -1)
            {
                pipeSubnetworkChoices.SetValue(0, -1);
            }
            else if (ids.Length > 0 && ids[0] > -1)
            {
                pipeSubnetworkChoices.SetValue(0, ids[0]);
            }
            else
            {
                pipeSubnetworkChoices.SetValue(0, -2);
            }

            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, pipeSubnetworkChoices, pipeSubnetworkChoices.Name, pipeSubnetworkChoices.DefaultValue));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandlePipeSummaryFilter);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = false;

            SubnetworkIDField pondSubnetworkChoices = new SubnetworkIDField("PondReportFilter");
            if (ids.Length > 0 && ids[0] == -1)
            {
                pondSubnetworkChoices.SetValue(0, -1);
            }
            else if (ids.Length > 0 && ids[0] > -1)
            {
                pondSubnetworkChoices.SetValue(0, ids[0]);
            }
            else
            {
                pondSubnetworkChoices.SetValue(0, -2);
            }

            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, pondSubnetworkChoices, pondSubnetworkChoices.Name, pondSubnetworkChoices.DefaultValue));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandlePipeSummaryFilter);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = false;

            // The starting value follows the id-minus-one rule described in
            // UpdateSubnetworkIDSelection.
            SubnetworkIDField conn = new SubnetworkIDField("PressureSubnetworkID");           

            if (ids.Length > 1 && ids[0] == -1)
            {
                conn.SetValue(0, ids[1] - 1);
            }
            else if (ids.Length > 1 && ids[0] > -1)
            {
                conn.SetValue(0, ids[0] - 1);
            }
            else if (ids.Length == 1 && ids[0] == -1)
            {
                conn.SetValue(0, -2);
            }
            else if (ids.Length == 1 && ids[0] > -1)
            {
                conn.SetValue(0, ids[0] - 1);
            }
            else
            {
                conn.SetValue(0, -2);
            }

            // Besides the choice list, this definition gets an extra edit command, labelled with
            // the HighlightSubnetwork text, that runs HighlightPressureSubnetwork on the current
            // selection.
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, conn, conn.Name, conn.DefaultValue));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandlePressureSubnetworkFilter);            
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = false;
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(ASHSupport.TextManager.Current["HighlightSubnetwork"], new SimpleCommand(new CommandDelegate(HighlightPressureSubnetwork))));
            
            // Read-only text field built from the data set, given an empty-string default.
            field = new ConvexSubnetworkResultsTextField(
                base.Manager.DomainDataSet);
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, string.Empty));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            // status field:
            ASHSupport.IField statusField = this.Manager.DomainDataSet.ScenarioManager.ResultField(
                "EngineSummaryStatus", "GVFPressureEngine");
            // GVFPressureEngine summary status result for the scenario, read-only with a default
            // of 0.
            FieldDefinitions.Add(new DomainFieldDefinition(this, statusField, statusField.Name, 0));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
        }

        /// <summary>
        /// Rebinds the model to the given project in a fixed order. The project, manager and undo
        /// manager are set first, then the active scenario becomes the single element, then the
        /// field definitions are fully rebuilt. InitializeFieldDefinitions reads the data set and
        /// options through Manager and Project, so those must be set before it runs.
        /// </summary>
        private void UpdateEditorModel(IProject project)
        {
            base.Project = project as IDomainProject;
            m_fieldLabel = null;
            m_manager = (project as IDomainProject).DomainDataSet.ScenarioManager;
            m_undomanager = project.UndoManager;
            base.ElementIds.Clear();
            base.ElementIds.Add(base.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID);

            base.SetNumericPresentationManager(project.NumericPresentationManager);
            InitializePosition();

            // Definitions are cleared and the four cached lists nulled before rebuilding, so no
            // choice list from the previous project survives.
            this.FieldDefinitions.Clear();

            m_listNodeSubnetworkList = null;
            m_listPipeSubnetworkList = null;
            m_listPondSubnetworkList = null;
            m_listPressureSubnetworkList = null;

            InitializeFieldDefinitions();

            ArrayList addedFieldDefinitions = new ArrayList();
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, addedFieldDefinitions));
        }

        /// <summary>
        /// Attribute lookup for the label definition. The Label name returns the manager's label
        /// field, fetched once and then cached, and any other name returns null.
        /// </summary>
        private ASHSupport.IField GetAttribute(string name)
        {
            if (name == FieldNames.Label)
            {
                if (m_fieldLabel == null)
                {
                    m_fieldLabel = base.Manager.ModelingElementField(FieldNames.Label);
                }
                return m_fieldLabel;
            }
            return null;
        }

        /// <summary>
        /// Cached choices for the node filter; null means the list is built on the next request.
        /// </summary>
        private IList m_listNodeSubnetworkList = null;
        /// <summary>
        /// Builds one entry per unique subnetwork id. -1 gets the gravity-subnetwork text, every
        /// other id gets the pressure-subnetwork text formatted with that id, and the stored value
        /// is the id itself. For example, ids {-1, 2} give entries with values -1 and 2. Without
        /// results the list is a single notAvailable entry with value -2. The fd and id arguments
        /// are not read.
        /// </summary>
        private IList HandleNodeSummaryFilter(IFieldDefinition fd, int id)
        {
            if (m_listNodeSubnetworkList == null)
            {
                IResultField field = (IResultField)this.Manager.DomainDataSet.FieldManager.ResultField(
                     "ElementResults_SubnetworkID", "GVFPressureEngine", "ElementResults");

                // Tests results on the field for this model's element id, whereas the pipe, pond
                // and pressure lists ask the engine's result connection about the active scenario.
                if (field.HasResults(this.ElementId))
                {
                    Int32[] ids = (Int32[])((IDomainField)field).GetUniqueValues();
                    m_listNodeSubnetworkList = new ArrayList(ids.Length);
                    for (int i = 0; i < ids.Length; i++)
                    {

                        Int32 value = ids[i];
                        if (value == -1)
                        {
                            m_listNodeSubnetworkList.Add(new DictionaryEntryEx(TextManager.Current["GravitySubnetworkLabel"], value, DictionaryEntryExStringType.Key));
                        }
                        else
                        {
                            m_listNodeSubnetworkList.Add(new DictionaryEntryEx(TextManager.Current["PressureSubnetworkLabel", value.ToString()], value, DictionaryEntryExStringType.Key));
                        }
                    }
                }
                else
                {
                    m_listNodeSubnetworkList = new ArrayList();
                    m_listNodeSubnetworkList.Add(new DictionaryEntryEx(TextManager.Current["notAvailable"], -2, DictionaryEntryExStringType.Key));
                }
            }
            return m_listNodeSubnetworkList;
        }

        private IList m_listPipeSubnetworkList = null;
        /// <summary>
        /// Builds the same entries as the node list, but the results test asks the
        /// GVFPressureEngine result connection about the active scenario.
        /// </summary>
        private IList HandlePipeSummaryFilter(IFieldDefinition fd, int id)
        {
            if (m_listPipeSubnetworkList == null)
            {
                IResultField field = (IResultField)this.Manager.DomainDataSet.FieldManager.ResultField(
                  "ElementResults_SubnetworkID", "GVFPressureEngine", "ElementResults");


                if (base.Manager.DomainDataSet.NumericalEngine("GVFPressureEngine").ResultDataConnection.HasResults(
                base.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID))
                {
                    Int32[] ids = (Int32[])((IDomainField)field).GetUniqueValues();
                    m_listPipeSubnetworkList = new ArrayList(ids.Length);
                    for (int i = 0; i < ids.Length; i++)
                    {
                        Int32 value = ids[i];
                        if (value == -1)
                        {
                            m_listPipeSubnetworkList.Add(new DictionaryEntryEx(TextManager.Current["GravitySubnetworkLabel"], value, DictionaryEntryExStringType.Key));
                        }
                        else
                        {
                            m_listPipeSubnetworkList.Add(new DictionaryEntryEx(TextManager.Current["PressureSubnetworkLabel", value.ToString()], value, DictionaryEntryExStringType.Key));
                        }
                    }
                }
                else
                {
                    m_listPipeSubnetworkList = new ArrayList();
                    m_listPipeSubnetworkList.Add(new DictionaryEntryEx(TextManager.Current["notAvailable"], -2, DictionaryEntryExStringType.Key));
                }
            }
            return m_listPipeSubnetworkList;
        }
        

        private IList m_listPondSubnetworkList = null;
        /// <summary>
        /// Same construction as the pipe list, cached in its own field.
        /// </summary>
        private IList HandlePondSummaryFilter(IFieldDefinition fd, int id)
        {
            if (m_listPondSubnetworkList == null)
            {
                IResultField field = (IResultField)this.Manager.DomainDataSet.FieldManager.ResultField(
                  "ElementResults_SubnetworkID", "GVFPressureEngine", "ElementResults");


                if (base.Manager.DomainDataSet.NumericalEngine("GVFPressureEngine").ResultDataConnection.HasResults(
                base.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID))
                {
                    Int32[] ids = (Int32[])((IDomainField)field).GetUniqueValues();
                    m_listPondSubnetworkList = new ArrayList(ids.Length);
                    for (int i = 0; i < ids.Length; i++)
                    {
                        Int32 value = ids[i];
                        if (value == -1)
                        {
                            m_listPondSubnetworkList.Add(new DictionaryEntryEx(TextManager.Current["GravitySubnetworkLabel"], value, DictionaryEntryExStringType.Key));
                        }
                        else
                        {
                            m_listPondSubnetworkList.Add(new DictionaryEntryEx(TextManager.Current["PressureSubnetworkLabel", value.ToString()], value, DictionaryEntryExStringType.Key));
                        }
                    }
                }
                else
                {
                    m_listPondSubnetworkList = new ArrayList();
                    m_listPondSubnetworkList.Add(new DictionaryEntryEx(TextManager.Current["notAvailable"], -2, DictionaryEntryExStringType.Key));
                }

            }
            return m_listPondSubnetworkList;
        }

        /// <summary>
        /// Reads the pressure filter's selected value and redraws the overlay for it. The value is
        /// already in the id-minus-one form stored by the choice list and is passed on unchanged.
        /// The cast needs the binding's value to be an Int32.
        /// </summary>
        public void HighlightPressureSubnetwork()
        {
            Int32 subnetworkID = (Int32)base.BindingFieldDefinitionNamed("PressureSubnetworkID").Value;

            GraphicsControl.GraphicalApplicationModel g =
                (GraphicsControl.GraphicalApplicationModel)base.Project.ProjectManager.ApplicationModel;

            IFeatureManager featureManager = g.FeatureManager;
            // Clears any overlay left from an earlier highlight before drawing the new one.
            if (featureManager.IsAfterDrawEnabled(base.Project, (int)AfterDrawIDs.ZendadexPressureSummarySubnetwork))
            {
                featureManager.RemoveAfterDraw(base.Project, (int)AfterDrawIDs.ZendadexPressureSummarySubnetwork);
            }

            HighlightSubnetwork(subnetworkID);
        }

        /// <summary>
        /// Collects the element ids the result connection reports for subnetworkID in this model's
        /// scenario and turns them into one after-draw overlay. ConduitElementManager elements
        /// become red polylines. PressurePipe, PressureJunction, Pump, VariableSpeedPumpBattery and
        /// AirValve element types become blue points.
        /// </summary>
        private void HighlightSubnetwork(Int32 subnetworkID)
        {
            INumericalEngine engine = base.Project.DomainDataSet.NumericalEngine("GVFPressureEngine");
            ZendadexResultDataConnection zendadexresults = (ZendadexResultDataConnection)engine.ResultDataConnection;

            int scenarioID = this.ElementId;
            HmIDCollection ids = zendadexresults.GetElementIDsForPressureSubnetwork(scenarioID, subnetworkID);

            AfterDrawDrawingData data = new AfterDrawDrawingData();

            DrawingColorCollection pointColors = new DrawingColorCollection();
            DrawingColorCollection polylineColors = new DrawingColorCollection();

            GeometryPointCollection pointGeometry = new GeometryPointCollection();
            GeometryPointCollection polylineGeometry = new GeometryPointCollection();

            // Holds the number of points in each polyline, in the same order as polylineGeometry,
            // so the flat point list can be split back into separate lines.
            IList<int> polylineCount = new List<int>();

            GraphicsControl.GraphicalApplicationModel g =
                (GraphicsControl.GraphicalApplicationModel)base.Project.ProjectManager.ApplicationModel;

            IFeatureManager featureManager = g.FeatureManager;

            // Maps each drawable element type to its geometry field. The switch below casts the
            // point types to IGeometryPointField and the conduit type to IGeometryPolylineField.
            IDictionary<DomainElementType, ASHSupport.IField> fields = new Dictionary<DomainElementType, ASHSupport.IField>(10);
            
            fields.Add(DomainElementType.PressurePipeElementManager, base.Project.DomainDataSet.FieldManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry", FieldNames.ConvexLink));
            fields.Add(DomainElementType.PressureJunctionElementManager, base.Project.DomainDataSet.FieldManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry", FieldNames.ConvexJunction));
            fields.Add(DomainElementType.PumpElementManager, base.Project.DomainDataSet.FieldManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry", FieldNames.ConvexFixedUserLink));
            fields.Add(DomainElementType.VariableSpeedPumpBatteryElementManager, base.Project.DomainDataSet.FieldManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry", FieldNames.ConvexVariableUserLink));
            fields.Add(DomainElementType.AirValveElementManager, base.Project.DomainDataSet.FieldManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry", FieldNames.ConvexAirValve));
            fields.Add(DomainElementType.ConduitElementManager, base.Project.DomainDataSet.FieldManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry", FieldNames.ConvexConduit));
            
            for (int i = 0; i < ids.Count; i++)
            {
                int id = ids[i];

                // Skips ids of 0 or below and ids no longer in the data set, and elements of types
                // outside the switch add nothing.
                if (id > 0 && base.Project.DomainDataSet.Exists(id))
                {
                    DomainElementType type = (DomainElementType)base.Project.DomainDataSet.DomainElementTypeID(id);

                    
                    switch (type)
                    {
                        case DomainElementType.PressurePipeElementManager:
                        case DomainElementType.PressureJunctionElementManager:
                        case DomainElementType.PumpElementManager:
                        case DomainElementType.VariableSpeedPumpBatteryElementManager:
                        case DomainElementType.AirValveElementManager:
                            {
                                IGeometryPointField field = (IGeometryPointField)fields[type];
                                GeometryPoint point = field.GetPoint(id);
                                pointGeometry.Add(point);
                                pointColors.Add(new DrawingColor(System.Drawing.Color.Blue.R, System.Drawing.Color.Blue.G, System.Drawing.Color.Blue.B, System.Drawing.Color.Blue.A));
                                break;
                            }
                        case DomainElementType.ConduitElementManager:
                            {
                                IGeometryPolylineField field = (IGeometryPolylineField)fields[type];

                                GeometryPoint[] polyline = field.GetPoints(id);
                                for (int k = 0; k < polyline.Length; k++)
                                {
                                    polylineGeometry.Add(polyline[k]);
                                }

                                // For example, a 4-point conduit and a 2-point conduit give 6
                                // points in polylineGeometry, polylineCount {4, 2}, and one red
                                // color per conduit.
                                polylineCount.Add(polyline.Length);
                                polylineColors.Add(new DrawingColor(System.Drawing.Color.Red.R, System.Drawing.Color.Red.G, System.Drawing.Color.Red.B, System.Drawing.Color.Red.A));
                                break;
                            }
                    }
                }
            }

            // Points and lines share one width: 3.0 × 2.0 = 6.0.
            float width = 3.0f * 2.0f;

            data.SetPointData(pointGeometry.ToArray(), pointColors.ToArray(), width);
            data.SetPolygonData(polylineGeometry.ToArray(), ((List<int>)polylineCount).ToArray(), polylineColors.ToArray(), width, AfterDrawColorDataStyle.ColorPerElement);

            // The overlay is removed and then updated with the new data under the same after-draw
            // id.
            featureManager.RemoveAfterDraw(base.Project, (int)AfterDrawIDs.ZendadexPressureSummarySubnetwork);
            featureManager.UpdateAfterDraw(base.Project, (int)AfterDrawIDs.ZendadexPressureSummarySubnetwork, data);
        }

        /// <summary>
        /// Cached choices for the pressure filter; null means the list is built on the next
        /// request.
        /// </summary>
        private IList m_listPressureSubnetworkList = null;
        /// <summary>
        /// Lists only ids of 0 or more. Each entry shows the pressure-subnetwork text formatted
        /// with the id but stores id - 1, so id 1 shows text for 1 and stores 0. With results but
        /// no qualifying id, or with no results at all, the list is a single notAvailable entry
        /// with value -2.
        /// </summary>
        private IList HandlePressureSubnetworkFilter(IFieldDefinition fd, int id)
        {
            if (m_listPressureSubnetworkList == null)
            {
                IResultField field = (IResultField)base.Manager.DomainDataSet.FieldManager.ResultField(
                  "ElementResults_SubnetworkID", "GVFPressureEngine", "ElementResults");


                if (base.Manager.DomainDataSet.NumericalEngine("GVFPressureEngine").ResultDataConnection.HasResults(
                base.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID))
                {
                    Int32[] ids = (Int32[])((IDomainField)field).GetUniqueValues();
                    m_listPressureSubnetworkList = new ArrayList(ids.Length);
                    for (int i = 0; i < ids.Length; i++)
                    {
                        Int32 value = ids[i];
                        if ( value > -1)
                        {                            
                            m_listPressureSubnetworkList.Add(new DictionaryEntryEx(
                                TextManager.Current["PressureSubnetworkLabel", value.ToString()], (value - 1), DictionaryEntryExStringType.Key));
                        }
                    }

                    if (m_listPressureSubnetworkList.Count == 0)
                    {
                        m_listPressureSubnetworkList = new ArrayList();
                        m_listPressureSubnetworkList.Add(new DictionaryEntryEx(TextManager.Current["notAvailable"], -2, DictionaryEntryExStringType.Key));
                    }
                }
                else
                {
                    m_listPressureSubnetworkList = new ArrayList();
                    m_listPressureSubnetworkList.Add(new DictionaryEntryEx(TextManager.Current["notAvailable"], -2, DictionaryEntryExStringType.Key));
                }
            }

            return m_listPressureSubnetworkList;
        }
    }

    /// <summary>
    /// Field names passed to the field manager. Label names the label field, and the rest are the
    /// geometry field names HighlightSubnetwork pairs with each element type.
    /// </summary>
    static class FieldNames
    {
        public static readonly string Label = "Label";
        public static readonly string ConvexJunction = "PressureJunction";
        public static readonly string ConvexLink  = "WetWell";
        public static readonly string ConvexFixedUserLink = "StandardPump";
        public static readonly string ConvexVariableUserLink = "VariableSpeedPumpBattery";
        public static readonly string ConvexAirValve = "AirValve";
        public static readonly string ConvexConduit = "PressurePipe";
    }

}
