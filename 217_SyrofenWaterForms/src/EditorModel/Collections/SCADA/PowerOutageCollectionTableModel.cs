/*
 * Grid editor model for a collection of power outages. Each row holds an enabled flag, a start
 * date, a start time, a duration, an outage element collection, an element count and a generated
 * identifier. The base class drives the grid, and this class supplies the field and column
 * definitions, fills defaults when a row is added, and wraps the inherited Commit in an
 * IsCommitting flag so that a value set during a commit does not start a nested one. Element
 * picking is offered through command items that open a selection form or a single-pick helper. The
 * selection-form paths write the element collection field back and commit when the user confirms.
 * The collection arguments are expected to be a QuickAddPowerOutageCollectionArgs, which supplies
 * the owner form, the feature manager and the calculation options id that these paths read.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Mapping.Support;
using Syrofen.Drawing.Windows.Forms;
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Water.Forms.Forms.SCADA;
using Syrofen.Water.Forms.Drawing.SCADA;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Drawing.Control.EditorModel.Collection;


namespace Syrofen.Water.Forms.EditorModel.Collections.SCADA
{
    public class PowerOutageCollectionTableModel : SelectableCollectionElementTableEditorModelBase
    {
        /// <summary>
        /// Raised by forwarding from the single-pick helper built in NewSinglePickCommandItem, and
        /// directly in MultipleSelect_SelectionEnded, where having subscribers or not changes which
        /// follow-up steps run.
        /// </summary>
        public event MultiSelectExSelectionEndedEventHandler SelectionEnded;
        public event EventHandler AfterSelectionValueSet;

        #region Constructor

        /// <summary>
        /// All arguments go to the base class; the CollectionEventArgs given here is what the
        /// QuickAddPowerOutageCollectionArgs property later casts with as.
        /// </summary>
        public PowerOutageCollectionTableModel(ICollectionFieldListManager aicflm,
                                                string stringName,
                                                NumericPresentationManager anpm,
                                                CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
        }

        #endregion

        #region Public voids

        public void Refresh()
        {
            // An ItemsReset change with an empty index list asks listeners to reload every row
            // rather than specific indices.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        #endregion Public voids

        /// <summary>
        /// The flag is set for the duration of the base commit and cleared in finally, even if the
        /// base throws, so PowerOutageCollectionTableModel_ValueSet skips its own commit while this
        /// one runs.
        /// </summary>
        public override int Commit()
        {
            IsCommitting = true;

            try
            {
                return base.Commit();
            }
            finally
            {
                IsCommitting = false;
            }
        }

        /// <summary>
        /// Returns a "select" command that does nothing until executed; each execution builds a
        /// fresh helper, so event subscriptions do not accumulate across runs.
        /// </summary>
        public CommandItem NewSinglePickCommandItem(ElementEditorModelBase ownerEditorModel, ISelectFromDrawingAssistanceFormHelper selectFromDrawingAssistanceFormHelper, QuickAddSelectionStatus quickAddSelectionStatus, object ownerWindow)
        {
            CommandItem commandItem = new CommandItem("select", new SimpleCommand(
                delegate()
                {
                    // The helper is bound to this model and to the editor element's calculation
                    // options id from the collection arguments.
                    QuickAddPowerOutageSinglePickHelper singlePickHelper = new QuickAddPowerOutageSinglePickHelper(CurrentProject, this, QuickAddPowerOutageCollectionArgs.CalculationOptionsId, true, ApplicationModel.ApplicationEventChannel, ownerWindow);
                    // Both helper events are re-raised as this model's own events, with this model
                    // as sender.
                    singlePickHelper.SelectionEnded += delegate(object sender, MultiSelectExSelectionEndedEventArgs e)
                    {
                        OnSelectionEnded(e);
                    };
                    singlePickHelper.AfterSelectionValueSet += delegate(object sender, EventArgs e)
                    {
                        OnAfterSelectionValueSet(e);
                    };
                    // With no owner editor model the helper edits the grid cell and gets no quick-add
                    // status. With an owner, it is a quick add and is passed the status.
                    singlePickHelper.DoMultipleSelect(ownerEditorModel == null ? QuickAddPowerOutageSinglePickHelper.PowerOutageSelectionType.GridCellEdit : QuickAddPowerOutageSinglePickHelper.PowerOutageSelectionType.QuickAdd, ownerEditorModel, selectFromDrawingAssistanceFormHelper, ownerEditorModel == null ? null : quickAddSelectionStatus);
                }
                ));
            return commandItem;
        }

        public CommandItem NewPowerOutageElementsSelectCommand()
        {
            // Uses no quick-add status and the main user interface owner window.
            return NewPowerOutageElementsSelectCommand(null, ApplicationModel.UserInterface.OwnerWindow);
        }

        public CommandItem NewPowerOutageElementsSelectCommand(QuickAddSelectionStatus quickAddSelectionStatus, object ownerWindow)
        {
            // The owner is resolved once, when the command is created, not each time it runs; a
            // non-Form owner falls back to the quick-add owner form.
            Form ownerForm = ownerWindow as Form;
            if (ownerForm == null)
            {
                ownerForm = QuickAddPowerOutageCollectionArgs.OwnerForm;
            }
            ShowFormCommandItem commandItem = null;
            commandItem = new ShowFormCommandItem("select", new SimpleCommand(
                delegate()
                {
                    // The as cast yields null if the definition named "OutageElementCollection" is
                    // of another type.
                    SelectMultipleElementsCollectionFieldDefinition collectionFieldDefinition = FieldDefinitionNamed("OutageElementCollection") as SelectMultipleElementsCollectionFieldDefinition;

                    // The element type ids passed here are the same pair that
                    // GetSelectableElementTypeIds returns.
                    SelectMultipleElementsCollectionFormModel model = new SelectMultipleElementsCollectionFormModel("OutageElementCollection_OutageElement", CurrentProject, collectionFieldDefinition, this.ElementId, "OutageElementCollection_OutageElement", new int[] { 68, 72 }, ApplicationModel as IDomainApplicationModel, ownerForm, FeatureManager);
                    SelectMultipleElementsCollectionForm selectedElementsForm = new SelectMultipleElementsCollectionForm(model);

                    selectedElementsForm.Owner = ownerForm;

                    // Pending edits of this model are committed before the selection form takes
                    // over.
                    this.Commit();

                    selectedElementsForm.FormClosed += delegate(object sender, FormClosedEventArgs e)
                    {
                        // When the form closes only because its owner is closing, neither the
                        // write-back nor the window re-enabling runs.
                        if (e.CloseReason != CloseReason.FormOwnerClosing)
                        {
                            if (selectedElementsForm.DialogResult == DialogResult.OK)
                            {
                                collectionFieldDefinition.EditorModel.EndEdit();
                                // Only on OK, the current edit is ended, the property setter runs
                                // again with the field's own value, editing is reopened, and the
                                // field is marked dirty so that the following Commit includes it.
                                collectionFieldDefinition.Value = collectionFieldDefinition.Value;
                                collectionFieldDefinition.EditorModel.BeginEdit();
                                collectionFieldDefinition.MakeDirty();
                                this.Commit();
                            }
                            // Enabling comes before the two disables, so when ownerForm is itself
                            // the quick-add owner form (the fallback case), it ends disabled
                            // again.
                            FormLibrary.EnableOwnerWindow(ownerForm);
                            FormLibrary.DisableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
                            FormLibrary.DisableOwnerWindow(QuickAddPowerOutageCollectionArgs.OwnerForm);
                        }
                    };
                    // The owner stays disabled while the picker runs, until the FormClosed handler
                    // above re-enables it.
                    FormLibrary.DisableOwnerWindow(ownerForm);
                    selectedElementsForm.SelectElements();
                }
                ));
            return commandItem;
        }

        public override bool AllowNew
        {
            get
            {
                // The grid offers no new-row entry.
                return false;
            }
        }
        public override bool SupportsColumnLabelEditing
        {
            get
            {
                return false;
            }
        }

        #region ListManagerEditorModelBase Implementation

        /// <summary>
        /// Fills each new row: a fresh GUID string as its identifier, then a start date and time
        /// that depend on whether a live calculation mode is set.
        /// </summary>
        protected override void ItemAdded(int newIndex)
        {
            base.ItemAdded(newIndex);
            IEditField m_IdentifierIEditField = CollectionFieldListManager.Field("PowerOutageCollection_Identifier") as IEditField;
            m_IdentifierIEditField.SetValue(newIndex, Guid.NewGuid().ToString());

            IEditField m_StartDateIEditField = CollectionFieldListManager.Field("PowerOutageCollection_StartDate") as IEditField;
            IEditField m_StartTimeIEditField = CollectionFieldListManager.Field("PowerOutageCollection_StartTime") as IEditField;
            // In live mode both date and time get the same current moment; the two columns show it
            // with date and time formats.
            if (GetIsLiveCalculation())
            {
                DateTime dt = DateTime.Now;
                m_StartDateIEditField.SetValue(newIndex, dt);
                m_StartTimeIEditField.SetValue(newIndex, dt);
            }
            else
            {
                // Otherwise the base date and analysis start time come from the active scenario's
                // EpaNetEngine calculation options, not from the editor's calculation options id
                // used by GetIsLiveCalculation.
                ICalculationOptionsManager calcOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
                IScenario scenario = DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
                int calcOptionsId = scenario.CalculationOptionsID("EpaNetEngine");
                IField baseDateField = calcOptionsManager.CalculationOptionsField("EpaNetEngine_BaseDate");
                IField AnalysisStartTimeField = calcOptionsManager.CalculationOptionsField("EpaNetEngine_AnalysisStartTime");

                DateTime dtm_BaseDate = (DateTime)baseDateField.GetValue(calcOptionsId);
                DateTime dtm_AnalysisStartTime = (DateTime)AnalysisStartTimeField.GetValue(calcOptionsId);
                // Keeps the base date's day and the analysis start's clock time: a base date of
                // day D at midnight and an analysis start of 06:30:00 give D at 06:30:00.
                dtm_AnalysisStartTime = new DateTime(dtm_BaseDate.Year, dtm_BaseDate.Month, dtm_BaseDate.Day,
                                                        dtm_AnalysisStartTime.Hour, dtm_AnalysisStartTime.Minute, dtm_AnalysisStartTime.Second, dtm_AnalysisStartTime.Millisecond);

                m_StartDateIEditField.SetValue(newIndex, dtm_BaseDate);
                m_StartTimeIEditField.SetValue(newIndex, dtm_AnalysisStartTime);
            }
        }

        /// <summary>
        /// Each definition is adjusted right after it is added through FieldDefinitions[Count - 1],
        /// so the add and its casts must stay in pairs.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField domainField = null;

            domainField = CollectionFieldListManager.Field("PowerOutageCollection_Enabled");
            // Setting the enabled flag commits at once, through
            // PowerOutageCollectionTableModel_ValueSet.
            FieldDefinitions.Add(new DomainFieldDefinition(this, domainField, domainField.Name, (domainField as IEditField).DefaultValue));
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet +=
                new EventHandler(PowerOutageCollectionTableModel_ValueSet);

            domainField = CollectionFieldListManager.Field("PowerOutageCollection_StartDate");
            // The start date and start time fields each get an extra "edit" command that opens one
            // combined dialog for both fields.
            FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, domainField, domainField.Name, (domainField as IEditField).DefaultValue));
            ((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Format = DateTimeFormat.Date;
            ((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit", new string[] { }], new SimpleCommand(
                delegate()
                {
                    QuickAddDateTimeEditorFormModel model = new QuickAddDateTimeEditorFormModel(ApplicationModel, this, "PowerOutageCollection_StartDate", "PowerOutageCollection_StartTime");
                    QuickAddDateTimeEditorForm form = new QuickAddDateTimeEditorForm(model);
                    if (FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true) == DialogResult.OK)
                    {
                        // On OK, only the row at the current Position is reported as modified.
                        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new int[] { Position })));
                    }
                }
            )));

            domainField = CollectionFieldListManager.Field("PowerOutageCollection_StartTime");
            FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, domainField, domainField.Name, (domainField as IEditField).DefaultValue));
            ((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Format = DateTimeFormat.Time;
            ((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit", new string[] { }], new SimpleCommand(
                delegate()
                {
                    QuickAddDateTimeEditorFormModel model = new QuickAddDateTimeEditorFormModel(ApplicationModel, this, "PowerOutageCollection_StartDate", "PowerOutageCollection_StartTime");
                    QuickAddDateTimeEditorForm form = new QuickAddDateTimeEditorForm(model);
                    if (FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true) == DialogResult.OK)
                    {
                        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new int[] { Position })));
                    }
                }
            )));


            domainField = CollectionFieldListManager.Field("PowerOutageCollection_Duration");
            // The duration shows through the numeric formatter that its field type names.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, domainField, domainField.Name, (domainField as IEditField).DefaultValue, NumericPresentationManager[(domainField as IDomainField).FieldType.NumericFormatterName]));

            domainField = CollectionFieldListManager.Field("OutageElementCollection");
            // Only this first definition of the element collection gets the selection form
            // command, and it is the one the column shows.
            SelectMultipleElementsCollectionFieldDefinition selectableElementsFieldDefinition = NewPowerOutageElementsCollectionFieldDefinition(domainField, domainField.Name);
            selectableElementsFieldDefinition.ExtraEditCommands.Add(NewPowerOutageElementsCommandItem());
            FieldDefinitions.Add(selectableElementsFieldDefinition);

            domainField = CollectionFieldListManager.Field("OutageElementCollection");
            // A second definition over the same field, named with a "2" suffix, has no extra
            // command and no column.
            selectableElementsFieldDefinition = NewPowerOutageElementsCollectionFieldDefinition(domainField, domainField.Name + "2");
            FieldDefinitions.Add(selectableElementsFieldDefinition);

            domainField = CollectionFieldListManager.Field("OutageElementCollectionCount");
            // The count field's default is fixed at 0 rather than taken from the field.
            FieldDefinitions.Add(new DomainFieldDefinition(this, domainField, domainField.Name, 0));


            domainField = CollectionFieldListManager.Field("PowerOutageCollection_Identifier");
            FieldDefinitions.Add(new DomainFieldDefinition(this, domainField, domainField.Name, (domainField as IEditField).DefaultValue));
        }

        /// <summary>
        /// Five columns with relative widths of 15, 18, 18, 15 and 25; the identifier, the count
        /// and the "2" collection definition are not shown.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PowerOutageCollection_Enabled"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PowerOutageCollection_StartDate"), 18));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PowerOutageCollection_StartTime"), 18));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PowerOutageCollection_Duration"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("OutageElementCollection"), 25));
        }

        /// <summary>
        /// The nested editor model type and its arguments are the same for both element collection
        /// definitions; only the name differs.
        /// </summary>
        private SelectMultipleElementsCollectionFieldDefinition NewPowerOutageElementsCollectionFieldDefinition(IField attribute, string name)
        {
            return new SelectMultipleElementsCollectionFieldDefinition(
                                                    name,
                                                    typeof(SelectMultipleElementsCollectionTableEditorModel),
                                                    this,
                                                    NumericPresentationManager,
                                                    attribute,
                                                    name,
                                                    new SelectMultipleElementsCollectionEventArgs(ApplicationModel, "OutageElementCollection_OutageElement"));
        }


        /// <summary>
        /// Seeds a multi-select with the elements in the collection now and limits it to the
        /// selectable type ids.
        /// </summary>
        private IMultipleSelectEx NewElementsToCloseMultiPick()
        {
            return new StandardMultiSelectEx(DomainDataSet, new HmIDCollection(GetCurrentElementsToCloseSelection()), new HmIDCollection(GetSelectableElementTypeIds()));
        }

        private int[] GetCurrentElementsToCloseSelection()
        {
            CollectionDomainFieldDefinition cfd = (CollectionDomainFieldDefinition)FieldDefinitionNamed("OutageElementCollection");
            // The collection definition's Value holds the nested editor model, whose current ids
            // are the selection; a Value of another type throws on the cast.
            SelectMultipleElementsCollectionTableEditorModel m = (SelectMultipleElementsCollectionTableEditorModel)cfd.Value;
            return m.CurrentIDCollection.ToArray();
        }

        private int[] GetSelectableElementTypeIds()
        {
            return new int[] { 68, 72 };
        }

        private bool GetIsLiveCalculation()
        {
            IField field = DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine").CalculationOptionsField("SCADASimulationMode");
            // The mode is read for the editor element's calculation options id, and only the
            // values 2 and 3 count as live; the unboxing cast throws if the stored value is not an
            // int.
            int i = (int)field.GetValue(QuickAddPowerOutageCollectionArgs.CalculationOptionsId);
            if (i == 2 || i == 3)
            {
                return true;
            }
            else
            {
                return false;
            }

        }


        private ICommandItem NewPowerOutageElementsCommandItem()
        {
            // Declared before it is assigned because the delegate reads commandItem.ParentForm
            // when it runs, and C# does not allow a local to be used inside its own initializer.
            ShowFormCommandItem commandItem = null;
            commandItem = new ShowFormCommandItem("select", new SimpleCommand(
                delegate()
                {
                  // Each execution adds this handler: while the form is open, a
                  // SelectingMultipleElementsEnded change sent by a selection form model disables
                  // the main owner window again.
                  ApplicationChangedHandler applicationChangeHandler = new ApplicationChangedHandler(
                        (sender, e) =>
                        {
                            if (sender is SelectMultipleElementsCollectionFormModel)
                                if (e.ChangeType == ApplicationChangeType.SelectingMultipleElementsEnded)
                                {
                                    FormLibrary.DisableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
                                }
                        }
                        );
                  ApplicationModel.ApplicationEventChannel.ApplicationChanged += applicationChangeHandler;


                    SelectMultipleElementsCollectionFieldDefinition collectionFieldDefinition = FieldDefinitionNamed("OutageElementCollection") as SelectMultipleElementsCollectionFieldDefinition;

                    // Unlike the other select command, the form model here always gets the
                    // quick-add owner form.
                    SelectMultipleElementsCollectionFormModel model = new SelectMultipleElementsCollectionFormModel("OutageElementCollection_OutageElement", CurrentProject, collectionFieldDefinition, this.ElementId, "OutageElementCollection_OutageElement", new int[] { 68, 72 }, ApplicationModel as IDomainApplicationModel, QuickAddPowerOutageCollectionArgs.OwnerForm, FeatureManager);
                    SelectMultipleElementsCollectionForm selectedElementsForm = new SelectMultipleElementsCollectionForm(model);
                    // Runs on every close reason; only an OK result writes the field back and
                    // commits.
                    selectedElementsForm.FormClosed += delegate(object sender, FormClosedEventArgs e)
                    {
                        if (selectedElementsForm.DialogResult == DialogResult.OK)
                        {
                            collectionFieldDefinition.EditorModel.EndEdit();
                            collectionFieldDefinition.Value = collectionFieldDefinition.Value;
                            collectionFieldDefinition.EditorModel.BeginEdit();
                            collectionFieldDefinition.MakeDirty();
                            Commit();
                        }
                        // The handler is removed before the notification, so this model's own
                        // SelectingMultipleElementsEnded change does not reach it.
                        ApplicationModel.ApplicationEventChannel.ApplicationChanged -= applicationChangeHandler;
                        ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.SelectingMultipleElementsEnded);
                        // The parent form is re-enabled, then the quick-add owner form and the
                        // main window are disabled again.
                        FormLibrary.EnableOwnerWindow(commandItem.ParentForm);
                        FormLibrary.DisableOwnerWindow(QuickAddPowerOutageCollectionArgs.OwnerForm);
                        FormLibrary.DisableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
                    };
                    FormLibrary.DisableOwnerWindow(commandItem.ParentForm);
                    // The form is shown modelessly, with its parent disabled, so the FormClosed
                    // handler is the only place where the parent is enabled again.
                    FormLibrary.Show(selectedElementsForm, commandItem.ParentForm);

                }
                ));
            return commandItem;
        }

        #endregion ListManagerEditorModelBase Implementation       


        /// <summary>
        /// These helpers raise each event only when it has subscribers, with this model as sender.
        /// </summary>
        private void OnAfterSelectionValueSet(EventArgs e)
        {
            if (this.AfterSelectionValueSet != null)
            {
                this.AfterSelectionValueSet(this, e);
            }
        }

        private void OnSelectionEnded(MultiSelectExSelectionEndedEventArgs e)
        {
            if (this.SelectionEnded != null)
            {
                this.SelectionEnded(this, e);
            }
        }

        #region Properties

        private QuickAddPowerOutageCollectionArgs QuickAddPowerOutageCollectionArgs
        {
            get
            {
                // The as cast gives null for other argument types, and members that read through
                // it then throw.
                return this.CollectionArguments as QuickAddPowerOutageCollectionArgs;
            }
        }

        IFeatureManager FeatureManager
        {
            get
            {
                return QuickAddPowerOutageCollectionArgs.FeatureManager;
            }
        }

        IDomainDataSet DomainDataSet
        {
            get
            {
                // The data set is looked up from the current project on every read, not cached.
                return (((IDomainApplicationModel)this.CollectionArguments.ApplicationModel).ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
            }
        }

        IApplicationModel ApplicationModel
        {
            get
            {
                return this.CollectionArguments.ApplicationModel;
            }
        }

        IDomainProject CurrentProject
        {
            get
            {
                return ((IDomainApplicationModel)ApplicationModel).ProjectManager.CurrentProject as IDomainProject;
            }
        }

        #endregion

        /// <summary>
        /// Shared by Commit and PowerOutageCollectionTableModel_ValueSet to keep commits from
        /// nesting.
        /// </summary>
        bool IsCommitting
        {
            get;
            set;
        }

        void PowerOutageCollectionTableModel_ValueSet(object sender, EventArgs e)
        {
            // When a value set arrives during a commit, it is ignored, because that commit already
            // includes it.
            if (!IsCommitting)
            {
                IsCommitting = true;

                try
                {
                    Commit();
                }
                finally
                {
                    IsCommitting = false;
                }
            }
        }

        /// <summary>
        /// A non-cancelled selection raises SelectionEnded first, while the collection still holds
        /// the old ids, then replaces them, commits the nested model, assigns it back and commits
        /// this one.
        /// </summary>
        void MultipleSelect_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
        {
            if (!e.Cancelled)
            {
                CollectionDomainFieldDefinition cfd = (CollectionDomainFieldDefinition)FieldDefinitionNamed("OutageElementCollection");
                SelectMultipleElementsCollectionTableEditorModel m = (SelectMultipleElementsCollectionTableEditorModel)cfd.Value;

                if (SelectionEnded != null)
                {
                    SelectionEnded(this, e);
                }

                m.ReplaceRange(e.Ids);
                m.Commit();
                cfd.Value = m;

                Commit();
            }
            // The end notification goes out for cancelled selections too.
            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.SelectingMultipleElementsEnded);
            // Without subscribers the main owner window is disabled again; with subscribers the
            // whole collection is written to the calculation options through the arguments.
            if (SelectionEnded == null)
            {
                FormLibrary.DisableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
            }

            if (SelectionEnded != null)
            {
                QuickAddPowerOutageCollectionArgs.Commit(CollectionFieldListManager, CurrentProject);
            }
        }
    }
}
