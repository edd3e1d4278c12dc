/*
 * Table editor model for a list of quick-add fire demands tied to one calculation options element,
 * which it reads from the QuickAddFireDemandCollectionArgs it is given. InitializeFieldDefinitions
 * builds the row fields and InitializeColumnDefinitions shows six of them. ItemAdded seeds each
 * new row with a GUID identifier and a start date and time, taken from the clock in live SCADA
 * modes or else from the EpaNet engine's base date and analysis start time. Edits to the enabled
 * flag and the node choices commit at once through the ValueSet handler. IsCommitting keeps that
 * handler and Commit from nesting.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using System.Collections;
using Syrofen.Support;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.Drawing;
using Syrofen.Water.Forms.Drawing.SCADA;
using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Water.Forms.Forms.SCADA;
using Syrofen.Mapping.Support;

namespace Syrofen.Water.Forms.EditorModel.Collections.SCADA
{
    /// <summary>
    /// Remarks: Since the quickAddDateTimeEditor can both update startime and date. We need special oprations
    /// in the quickAddDateTimeEditorFormModel, so we cannot use the generic fielddefinition.
    /// </summary>
    public class QuickAddFireDemandCollectionTableModel : SelectableCollectionElementTableEditorModelBase
    {
        #region Constructors

        /// <summary>
        /// The arguments are expected to be QuickAddFireDemandCollectionArgs. The private accessors
        /// cast CollectionArguments to that type and get null for any other type, after which the
        /// members that use them throw.
        /// </summary>
        public QuickAddFireDemandCollectionTableModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm,
            CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Force the list box to be refreshed.
        /// </summary>
        public void Refresh()
        {
            // Raises ItemsReset with an empty index list, so listeners reload the whole list
            // rather than particular rows.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        public override bool IsSelectable(IFieldDefinition fd)
        {
            // Start time is never selectable here. Date and time are changed as a pair through the
            // date-time dialog command attached to both fields; every other field falls back to
            // the base rule.
            if ((fd.Name == "QuickAddFireDemandCollection_StartTime"))
            {
                return false;
            }
            return base.IsSelectable(fd);
        }

        public override void ApplySortFilter()
        {
            base.ApplySortFilter();
        }

        public override int Commit()
        {
            // The flag is raised for the whole base commit so a ValueSet fired during it does not
            // start a nested commit; the finally block lowers it even when the commit throws.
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
        /// Returns a "select" command that, each time it runs, starts a single pick from the
        /// drawing for this table and the options element named by the args.
        /// </summary>
        public CommandItem NewSinglePickCommandItem(ElementEditorModelBase ownerEditorModel, ISelectFromDrawingAssistanceFormHelper selectFromDrawingAssistanceFormHelper,
                                                    QuickAddSelectionStatus quickAddSelectionStatus)
        {
            SimpleCommand select = new SimpleCommand(delegate()
            {
                // The helper is built inside the delegate, so each run uses the project and
                // calculation options ID current at that moment rather than those at creation.
                QuickAddFireDemandSinglePickHelper singlePickHelper =
                    new QuickAddFireDemandSinglePickHelper(
                        this.CurrentProject, this, QuickAddFireDemandCollectionArgs.CalculationOptionsId, true, ApplicationModel.ApplicationEventChannel,
                        ApplicationModel.UserInterface.OwnerWindow);
                // A null owner editor model means the pick edits a grid cell and the selection
                // status is dropped (null is passed). With an owner it is a quick add and the
                // status is passed through.
                QuickAddFireDemandSinglePickHelper.FireSelectionType fireSelectionType = ownerEditorModel == null ?
                    QuickAddFireDemandSinglePickHelper.FireSelectionType.GridCellEdit : QuickAddFireDemandSinglePickHelper.FireSelectionType.QuickAdd;
                singlePickHelper.DoSinglePick(fireSelectionType, ownerEditorModel, selectFromDrawingAssistanceFormHelper,
                                              ownerEditorModel == null ? null : quickAddSelectionStatus);
            });
            return new CommandItem("select", select);
        }

        #endregion

        protected override void ItemAdded(int newIndex)
        {
            // Base handling runs before this row's fields are seeded at newIndex.
            base.ItemAdded(newIndex);

            IEditField fireDemandCollectionIdentifierField =
                CollectionFieldListManager.Field("QuickAddFireDemandCollection_Identifier") as IEditField;
            // Each new row gets a fresh GUID string as its identifier.
            fireDemandCollectionIdentifierField.SetValue(newIndex, Guid.NewGuid().ToString());

            IEditField startDateField = CollectionFieldListManager.Field("QuickAddFireDemandCollection_StartDate") as IEditField;
            IEditField startTimeField = CollectionFieldListManager.Field("QuickAddFireDemandCollection_StartTime") as IEditField;
            // Live and live-auto SCADA modes seed both start fields from a single DateTime.Now
            // reading, so date and time agree. Any other mode copies the EpaNet engine's base date
            // and analysis start time.
            if (GetIsLiveCalculation())
            {
                DateTime timeNow = DateTime.Now;
                startDateField.SetValue(newIndex, timeNow);
                startTimeField.SetValue(newIndex, timeNow);
            }
            else
            {
                ICalculationOptionsManager calculationOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
                // These options are found through the active scenario's EpaNet calculation options
                // ID, looked up by engine name.
                IScenario scenario = DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
                int calcOptionsId = scenario.CalculationOptionsID("EpaNetEngine");
                IField baseDateField = calculationOptionsManager.CalculationOptionsField("EpaNetEngine_BaseDate");
                IField analysisStartTimeField = calculationOptionsManager.CalculationOptionsField("EpaNetEngine_AnalysisStartTime");
                // Both values are unboxed as DateTime, so each option must hold a DateTime or the
                // cast throws.
                DateTime baseDate = (DateTime)baseDateField.GetValue(calcOptionsId);
                DateTime analysisStartTime = (DateTime)analysisStartTimeField.GetValue(calcOptionsId);
                startDateField.SetValue(newIndex, baseDate);
                startTimeField.SetValue(newIndex, analysisStartTime);
            }

        }
        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            field = CollectionFieldListManager.Field("QuickAddFireDemandCollection_DemandEnabled");
            // Changes to the enabled flag trigger an immediate commit through the ValueSet
            // handler.
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((field as IEditField).DefaultValue)));
            (FieldDefinitions[FieldDefinitions.Count - 1] as DomainFieldDefinition).ValueSet += QuickAddFireDemandCollectionTableModel_ValueSet;

            // The node field is wrapped in a ReferenceField once, and that wrapped field backs
            // both node definitions built below.
            field = new ReferenceField(CollectionFieldListManager.Field("QuickAddFireDemandCollection_DemandNode") as IEditField);
            // Choices come from HandleDomainElementList, showing each entry's Key and storing its
            // Value. PickOnly limits input to the listed choices, and setting one value across
            // many rows is turned off. The extra command opens a drawing pick in grid-cell mode
            // because no owner editor model is passed.
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).PickOnly = true;
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ValueSet += QuickAddFireDemandCollectionTableModel_ValueSet;
            (FieldDefinitions[FieldDefinitions.Count - 1] as DomainFieldDefinition).SetSupportsSetValues(false);
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate = HandleDomainElementList;
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).SupportsNoPositionChoicesDelegate = true;
            (FieldDefinitions[FieldDefinitions.Count - 1] as IFieldDefinition).ExtraEditCommands.Add(
                NewSinglePickCommandItem(null, QuickAddFireDemandCollectionArgs.SelectFromDrawingAssistanceFormHelper, null));

            // A second definition over the same node field, named with a "2" suffix and set up
            // like the first but without the drawing pick command. It is not among the shown
            // columns.
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name + "2", (field as IEditField).DefaultValue));
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).PickOnly = true;
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ValueSet += QuickAddFireDemandCollectionTableModel_ValueSet;
            (FieldDefinitions[FieldDefinitions.Count - 1] as DomainFieldDefinition).SetSupportsSetValues(false);
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate = HandleDomainElementList;
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).SupportsNoPositionChoicesDelegate = true;

            field = CollectionFieldListManager.Field("QuickAddFireDemandCollection_DemandValue");
            // Demand value uses the standard volume formatter instead of the one named by its
            // field type.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, ((field as IEditField).DefaultValue),
                                                                   NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeUnit)]));

            field = CollectionFieldListManager.Field("QuickAddFireDemandCollection_DemandDelay");
            // Delay gets its own definition type, which is also handed the start time field, and
            // uses the standard time formatter.
            FieldDefinitions.Add(new Adapting.SCADA.DelayToStartTimeUnitizedFieldDefinition(this, field, field.Name, ((field as IEditField).DefaultValue),
                                                                   NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)],
                                                                   CollectionFieldListManager.Field("QuickAddFireDemandCollection_StartTime")));

            field = CollectionFieldListManager.Field("QuickAddFireDemandCollection_StartDate");
            // Start date displays the date part only; its edit command opens a dialog bound to
            // both the start date and start time fields.
            FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, field, field.Name, ((field as IEditField).DefaultValue)));
            (FieldDefinitions[FieldDefinitions.Count - 1] as DomainDateTimeFieldDefinition).Format = DateTimeFormat.Date;
            (FieldDefinitions[FieldDefinitions.Count - 1] as IFieldDefinition).ExtraEditCommands.Add(
                new CommandItem(TextManager.Current["edit"], new SimpleCommand(delegate()
                {
                    QuickAddDateTimeEditorFormModel formRunner =
                        new QuickAddDateTimeEditorFormModel(ApplicationModel, this, "QuickAddFireDemandCollection_StartDate",
                                                            "QuickAddFireDemandCollection_StartTime");
                    QuickAddDateTimeEditorForm form = new QuickAddDateTimeEditorForm(formRunner);
                    // Only an OK result reports the current row, at Position, as modified; a
                    // cancelled dialog raises no change.
                    if (FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true) == System.Windows.Forms.DialogResult.OK)
                    {
                        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new int[] { this.Position })));
                    }
                })));


            field = CollectionFieldListManager.Field("QuickAddFireDemandCollection_StartTime");
            // Start time displays the time part only and carries the same dialog command as start
            // date, so either column edits the pair.
            FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, field, field.Name, ((field as IEditField).DefaultValue)));
            (FieldDefinitions[FieldDefinitions.Count - 1] as DomainDateTimeFieldDefinition).Format = DateTimeFormat.Time;
            (FieldDefinitions[FieldDefinitions.Count - 1] as IFieldDefinition).ExtraEditCommands.Add(
                new CommandItem(TextManager.Current["edit"], new SimpleCommand(delegate()
                {
                    QuickAddDateTimeEditorFormModel formRunner =
                        new QuickAddDateTimeEditorFormModel(ApplicationModel, this, "QuickAddFireDemandCollection_StartDate",
                                                            "QuickAddFireDemandCollection_StartTime");
                    QuickAddDateTimeEditorForm form = new QuickAddDateTimeEditorForm(formRunner);
                    if (FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true) == System.Windows.Forms.DialogResult.OK)
                    {
                        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new int[] { this.Position })));
                    }
                })));

            field = CollectionFieldListManager.Field("QuickAddFireDemandCollection_Duration");
            // Duration's formatter comes from its field type, as in the block rate curve table,
            // rather than from a standard formatter.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, ((field as IEditField).DefaultValue),
                                                                   NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = CollectionFieldListManager.Field("QuickAddFireDemandCollection_Identifier");
            // The identifier has a definition but no column, so each row keeps its GUID without
            // showing it.
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((field as IEditField).DefaultValue)));
        }

        protected override void InitializeColumnDefinitions()
        {
            // Six columns in this order; the delay, the identifier and the second node definition
            // are defined but not shown.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("QuickAddFireDemandCollection_DemandEnabled"), 12));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("QuickAddFireDemandCollection_DemandNode"), 18));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("QuickAddFireDemandCollection_DemandValue"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("QuickAddFireDemandCollection_StartDate"), 18));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("QuickAddFireDemandCollection_StartTime"), 18));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("QuickAddFireDemandCollection_Duration"), 15));
        }

        /// <summary>
        /// Reads SCADASimulationMode for the options element named by the args and treats Live and
        /// LiveAuto as live, every other value as not. The value is unboxed as int, so it must be
        /// stored as an int.
        /// </summary>
        private bool GetIsLiveCalculation()
        {
            IField calcModeField = this.DomainDataSet.ScenarioManager
                .CalculationOptionsManager("EpaNetEngine")
                .CalculationOptionsField("SCADASimulationMode");
            int calcMode = (int)calcModeField.GetValue(this.QuickAddFireDemandCollectionArgs.CalculationOptionsId);
            if (calcMode == (int)SCADASimulationModeType.Live || calcMode == (int)SCADASimulationModeType.LiveAuto)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Builds the choice list for one row from the node ID stored in that row. For example, a
        /// row holding 42 gets its choices from the manager of element 42's type, while a row
        /// holding 0 gets only the "noneWithBrackets" entry with value 0.
        /// </summary>
        private IList GetElementChoices(IFieldDefinition fd, int id)
        {

            IDomainFieldDefinition DemandNodeDefinition = FieldDefinitionNamed("QuickAddFireDemandCollection_DemandNode") as IDomainFieldDefinition;
            // The collection is sized by Count but only ever holds the one ID read from row id.
            HmIDCollection ids = new HmIDCollection(Count);
            ids.Add((int)(fd as IDomainFieldDefinition).GetValue(id));
            IList ret;
            // An ID of zero or below means no node is set.
            if (ids[0] > 0)
            {
                // The element's type ID selects which domain element manager supplies the choices,
                // and labels use the project's element identifier format.
                ModelingElementManagerWrapper choices = new ModelingElementManagerWrapper(ids,
                     this.DomainDataSet.DomainElementManager(this.DomainDataSet.DomainElementTypeID(ids[0])), true, null, CurrentProject.Options.ElementIdentifierFormat);
                return choices.AvailableChoices(fd, id);
            }
            else
            {
                ret = new ArrayList();
                ret.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], 0, DictionaryEntryExStringType.Key));
                return ret;
            }
        }

        /// <summary>
        /// Commits after a value is set on the fields it is attached to, unless a commit is already
        /// under way. Commit raises and lowers IsCommitting itself, so after a handler-started
        /// commit the flag is already false before this finally runs again.
        /// </summary>
        private void QuickAddFireDemandCollectionTableModel_ValueSet(object sender, EventArgs e)
        {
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

        #region Properties

        /// <summary>
        /// The table never offers a new row of its own.
        /// </summary>
        public override bool AllowNew { get { return false; } }

        public override bool SupportsColumnLabelEditing { get { return false; } }

        /// <summary>
        /// Cast of the collection arguments; yields null if they are of another type.
        /// </summary>
        private QuickAddFireDemandCollectionArgs QuickAddFireDemandCollectionArgs
        {
            get
            {
                return CollectionArguments as QuickAddFireDemandCollectionArgs;
            }
        }

        IFeatureManager FeatureManager
        {
            get
            {
                return QuickAddFireDemandCollectionArgs.FeatureManager;
            }
        }

        /// <summary>
        /// Resolved from the application's current project on every access, so it follows a change
        /// of project; it throws if there is no current domain project.
        /// </summary>
        IDomainDataSet DomainDataSet
        {
            get
            {
                return ((ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
            }
        }

        IApplicationModel ApplicationModel
        {
            get
            {
                return CollectionArguments.ApplicationModel;
            }
        }

        /// <summary>
        /// Like DomainDataSet, re-read on each access from the project manager.
        /// </summary>
        IDomainProject CurrentProject
        {
            get
            {
                return (ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject as IDomainProject;
            }
        }

        /// <summary>
        /// Raised by Commit and by the ValueSet handler to stop nested commits.
        /// </summary>
        private bool IsCommitting { get; set; }

        #endregion

        /// <summary>
        /// An id of -1 asks for the choices of the whole table, built by appending each row's list
        /// in row order with duplicates kept. For rows holding 42, 0 and 42, the result is 42's
        /// entries, then the none entry, then 42's entries again. Any other id returns just that
        /// row's list.
        /// </summary>
        private IList HandleDomainElementList(IFieldDefinition fd, int id)
        {
            if (id == -1)
            {
                IList l = new ArrayList();
                for (int i = 0; i < Count; i++)
                {
                    (l as ArrayList).AddRange(GetElementChoices(fd, i));
                }
                return l;
            }
            else
            {
                return GetElementChoices(fd, id);
            }
        }
    }
}
