/*
 * Backs the pipe-break table of a set of calculation options: each row is one break, built from
 * the field definitions and columns declared below and read and written through the collection
 * field list manager. Edits to the enabled flag or the broken pipe are committed as soon as they
 * are set, with IsCommitting keeping that commit from re-entering itself. The broken pipe can be
 * picked in the drawing through a single-pick helper. The closed elements are picked through a
 * modeless candidate form, whose multi-pick result replaces the nested closed-elements table and
 * commits both tables. New rows get a fresh identifier and take their start dates and times from
 * either the clock or the analysis start.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Drawing.Control.EditorModel.Collection;
using Syrofen.Drawing.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Water.Forms.Drawing.SCADA;
using Syrofen.Water.Forms.Forms.SCADA;
using Syrofen.Water.Forms.Library.SCADA;

namespace Syrofen.Water.Forms.EditorModel.Collections.SCADA
{
   /// <summary>
   /// Used by the simulator's options grid and tree, the pipe break quick-add and defaults forms
   /// and the candidate elements to close form model, and laid out as the shutdown table
   /// (ShutdownCollectionTableModel): the pipe-break rows of the EPANET calculation options, with the
   /// broken pipe picked from a list or the drawing, the leakage flow and start, the isolation start,
   /// the restoration duration and the elements closed to isolate the break (picked through the
   /// candidate elements to close form). New rows start when the analysis starts, or now in a live
   /// mode.
   /// </summary>
   public class PipeBreakCollectionTableModel : SelectableCollectionElementTableEditorModelBase
   {
      #region events

      /// <summary>
      /// Raised, with this table as sender, each time a single-pick helper made by
      /// NewSinglePickCommandItem ends its selection.
      /// </summary>
      public event SelectionEndedEventHandler	SelectionEnded;
      /// <summary>
      /// Forwarded from the single-pick helper after it has written the picked value.
      /// </summary>
      public event EventHandler			      AfterSelectionValueSet;
      /// <summary>
      /// Raised when a closed-elements pick ends without being cancelled, before the picked ids are
      /// written; having any subscriber also makes MultipleSelect_SelectionEnded commit the
      /// collection arguments.
      /// </summary>
      public event MultiSelectExSelectionEndedEventHandler MultiplSelectSelectionEnded;
      /// <summary>
      /// Raised when the candidate elements form closes, with the form itself as sender and after
      /// the highlights have been refreshed.
      /// </summary>
      public event EventHandler CandidateElementFormClosed;

      #endregion events

      #region properties

      public override bool AllowNew
      {
         get { return false; }
      }

      public override bool SupportsColumnLabelEditing
      {
         get
         {
            return false;
         }
      }

      /// <summary>
      /// The collection arguments must be QuickAddPipeBreakCollectionArgs: the cast uses as, so any
      /// other arguments give null here, and FeatureManager, the pick commands, the closed-elements
      /// highlighting and GetIsLiveCalculation would then throw on use.
      /// </summary>
      private QuickAddPipeBreakCollectionArgs QuickAddPipeBreakCollectionArgs
      {
         get
         {
            return CollectionArguments as QuickAddPipeBreakCollectionArgs;
         }
      }

      private IFeatureManager FeatureManager
      {
         get
         {
            return this.QuickAddPipeBreakCollectionArgs.FeatureManager;
         }
      }

      /// <summary>
      /// Looked up through the project manager on each access, so it follows whichever project is
      /// current at call time rather than one captured at construction; CurrentProject below does
      /// the same.
      /// </summary>
      private IDomainDataSet DomainDataSet
      {
         get
         {
            return ((ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
         }
      }

      private IApplicationModel ApplicationModel
      {
         get
         {
            return CollectionArguments.ApplicationModel;
         }
      }

      private IDomainProject CurrentProject
      {
         get
         {
            return (ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject as IDomainProject;
         }
      }

      /// <summary> prevent endless cycling with value changed </summary>
      private bool IsCommitting
      {
         get;
         set;
      }

      #endregion properties

      #region constructors

      public PipeBreakCollectionTableModel(ICollectionFieldListManager aicflm, string stringName,
         NumericPresentationManager anpm, CollectionEventArgs arguments)
         : base(aicflm, stringName, anpm, arguments)
      {
      }

      #endregion constructors

      #region methods

      /// <summary>
      /// Raises ItemsChanged as a FilterChanged change with an empty index list; no single row is
      /// named, and nothing in the table's data is altered.
      /// </summary>
      public void Refresh()
      {
         OnItemsChanged(new ItemsChangedEventArgs(
            ItemChangeType.FilterChanged, new ArrayList()));
      }

      /// <summary>
      /// Sets IsCommitting for the whole base commit so that ValueSet callbacks raised during it
      /// are ignored by PipeBreakCollectionTableModel_ValueSet. The finally block always resets the
      /// flag, even when the base commit throws.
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
      /// Builds the "select" command for the broken pipe. Each run makes a new single-pick helper
      /// for the collection arguments' calculation options and forwards the helper's two events
      /// through this table's own, so subscribers here see the picks of every run.
      /// </summary>
      public CommandItem NewSinglePickCommandItem(ElementEditorModelBase ownerEditorModel,
         ISelectFromDrawingAssistanceFormHelper selectFromDrawingAssistanceFormHelper, 
         QuickAddSelectionStatus quickAddSelectionStatus)
      {
         return new CommandItem("select", new SimpleCommand(
             delegate()
             {
                QuickAddPipeBreakSinglePickHelper quickAddPipeBreakSinglePickHelper = 
                  new QuickAddPipeBreakSinglePickHelper(CurrentProject, this, 
                  this.QuickAddPipeBreakCollectionArgs.CalculationOptionsId, true, ApplicationModel.ApplicationEventChannel, ApplicationModel.UserInterface.OwnerWindow);

                quickAddPipeBreakSinglePickHelper.SelectionEnded += delegate(object sender, SelectionEndedEventArgs e) { OnSelectionEnded(e); };

                quickAddPipeBreakSinglePickHelper.AfterSelectionValueSet += delegate(object sender, EventArgs e) { OnAfterSelectionValueSet(e); };

                // With no owner editor model the pick edits the grid cell and the selection status is
                // dropped. With an owner model it is a quick add and passes the status through.
                quickAddPipeBreakSinglePickHelper.DoSinglePick(
                  (ownerEditorModel == null) 
                     ? QuickAddPipeBreakSinglePickHelper.PipeBreakSelectionType.GridCellEdit 
                     : QuickAddPipeBreakSinglePickHelper.PipeBreakSelectionType.QuickAdd, 
                  ownerEditorModel, selectFromDrawingAssistanceFormHelper, 
                  (ownerEditorModel == null) ? null : quickAddSelectionStatus);
             }));
      }

      /// <summary>
      /// Fills a row just added: a new GUID string as its identifier, then the leakage and
      /// isolation starts. In a live mode all four date and time fields get the same DateTime.Now.
      /// Otherwise the date fields get the EPANET base date and the time fields get the analysis
      /// start time, so a base date D with a start time of 06:00 gives both starts as D at 06:00.
      /// </summary>
      protected override void ItemAdded(int newIndex)
      {
         // The base runs first so that the new row exists before its fields are written at
         // newIndex.
         base.ItemAdded(newIndex);

         IEditField idField = CollectionFieldListManager.Field("PipeBreakCollection_Identifier") as IEditField;
         idField.SetValue(newIndex, Guid.NewGuid().ToString());

         IEditField startDateField = CollectionFieldListManager.Field("PipeBreakCollection_IsolationStartDate") as IEditField;
         IEditField startTimeField = CollectionFieldListManager.Field("PipeBreakCollection_IsolationStartTime") as IEditField;
         IEditField leakageDateField = CollectionFieldListManager.Field("PipeBreakCollection_LeakageDate") as IEditField;
         IEditField leakageTimeField = CollectionFieldListManager.Field("PipeBreakCollection_LeakageStartTime") as IEditField;

         // GetIsLiveCalculation reads the mode from the collection arguments' calculation options
         // id.
         if (GetIsLiveCalculation())
         {
            DateTime now = DateTime.Now;
            startDateField.SetValue(newIndex, now);
            startTimeField.SetValue(newIndex, now);
            leakageDateField.SetValue(newIndex, now);
            leakageTimeField.SetValue(newIndex, now);
         }
         else
         {
            // Outside live mode the defaults come from the active scenario's EpaNetEngine
            // calculation options, whose id is looked up through that scenario rather than taken
            // from the collection arguments. Both values are cast straight to DateTime, so those
            // fields must hold DateTime values.
            ICalculationOptionsManager calculationOptionsManager = 
               DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");

            IScenario scenario = DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
            Int32 calculationOptionsId = scenario.CalculationOptionsID("EpaNetEngine");

            IField baseDataField = calculationOptionsManager.CalculationOptionsField("EpaNetEngine_BaseDate");
            IField analysisStartTimeField = calculationOptionsManager.CalculationOptionsField("EpaNetEngine_AnalysisStartTime");

            DateTime baseDate = (DateTime)baseDataField.GetValue(calculationOptionsId);
            DateTime analysisStartTime = (DateTime)analysisStartTimeField.GetValue(calculationOptionsId);

            startDateField.SetValue(newIndex, baseDate);
            startTimeField.SetValue(newIndex, analysisStartTime);
            leakageDateField.SetValue(newIndex, baseDate);
            leakageTimeField.SetValue(newIndex, analysisStartTime);
         }
      }

      /// <summary>
      /// Declares every field the table edits, in this order. Columns and later lookups find each
      /// definition by name through FieldDefinitionNamed, so renaming one means changing its column
      /// and every such lookup too. Each follow-up setting is applied to the last added definition
      /// through FieldDefinitions[Count − 1], so those lines must stay right after the Add they
      /// belong to.
      /// </summary>
      protected override void InitializeFieldDefinitions()
      {
         IField attribute = null;

         //PipeBreakCollection_PipeBreakEnabled
         attribute = CollectionFieldListManager.Field("PipeBreakCollection_PipeBreakEnabled");
         // Toggling the enabled flag commits the table at once through
         // PipeBreakCollectionTableModel_ValueSet, which ignores the call while a commit is
         // already running.
         FieldDefinitions.Add(new DomainFieldDefinition(this, attribute, attribute.Name, ((IEditField)attribute).DefaultValue));
         ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += delegate(object sender, EventArgs e) { PipeBreakCollectionTableModel_ValueSet (null, null); };

         //PipeBreakCollection_BrokenPipeID
         attribute = new ReferenceField(CollectionFieldListManager.Field("PipeBreakCollection_BrokenPipeID") as IEditField);
         // The broken pipe is edited through a ReferenceField wrapper as a pick-only choice, with
         // set-values support turned off. Its list comes from HandleBrokenPipeDomainElementList,
         // which also answers the no-position call with id −1. Its ValueSet commits at once, as
         // the enabled flag's does, and it gets the drawing pick command with no owner model, so a
         // pick edits the grid cell.
         FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, attribute, attribute.Name, ((IEditField)attribute).DefaultValue));
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key"; //Applied to the DropDown.
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value"; //Applied to the DropDown.
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += delegate(object sender, EventArgs e) { PipeBreakCollectionTableModel_ValueSet(null, null); };
         ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandleBrokenPipeDomainElementList);
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;

         ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
            NewSinglePickCommandItem(null, 
                  (CollectionArguments as QuickAddPipeBreakCollectionArgs).SelectFromDrawingAssistanceFormHelper,
                  null));

         //PipeBreakCollection_BrokenPipeID
         attribute = new ReferenceField(CollectionFieldListManager.Field("PipeBreakCollection_BrokenPipeID") as IEditField);
         // A second definition over the same broken pipe field, named with "2" appended so that
         // FieldDefinitionNamed tells the two apart. It has the same choices and the same
         // immediate commit, but no drawing pick command, and no column uses it.
         FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, attribute, attribute.Name + "2", ((IEditField)attribute).DefaultValue));
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key"; //Applied to the DropDown.
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value"; //Applied to the DropDown.
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += delegate(object sender, EventArgs e) { PipeBreakCollectionTableModel_ValueSet(null, null); };
         ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandleBrokenPipeDomainElementList);
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;

         //PipeBreakCollection_IsolationStartDate
         attribute = CollectionFieldListManager.Field("PipeBreakCollection_IsolationStartDate");
         // The isolation start date and the isolation start time each carry an edit command that
         // opens one date and time editor over both fields. On OK only the current Position is
         // reported as modified; a cancelled dialog reports nothing.
         FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, attribute, attribute.Name, ((IEditField)attribute).DefaultValue));
         ((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Format = DateTimeFormat.Date;
         ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], 
            new SimpleCommand(delegate()
            {
               QuickAddDateTimeEditorFormModel quickAddDateTimeEditorFormModel = new QuickAddDateTimeEditorFormModel(ApplicationModel, this, "PipeBreakCollection_IsolationStartDate", "PipeBreakCollection_IsolationStartTime");
               QuickAddDateTimeEditorForm quickAddDateTimeEditorForm = new QuickAddDateTimeEditorForm(quickAddDateTimeEditorFormModel);
               if (FormLibrary.ShowDialog(quickAddDateTimeEditorForm, ApplicationModel.UserInterface.OwnerWindow, true) == DialogResult.OK)
               {
                  OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList() {	Position }));
               }
            }
            )));
         //PipeBreakCollection_IsolationStartTime
         attribute = CollectionFieldListManager.Field("PipeBreakCollection_IsolationStartTime");
         FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, attribute, attribute.Name, ((IEditField)attribute).DefaultValue));
         ((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Format = DateTimeFormat.Time;
         ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], 
            new SimpleCommand(delegate()
            {
               QuickAddDateTimeEditorFormModel quickAddDateTimeEditorFormModel = new QuickAddDateTimeEditorFormModel(ApplicationModel, this, "PipeBreakCollection_IsolationStartDate", "PipeBreakCollection_IsolationStartTime");
               QuickAddDateTimeEditorForm quickAddDateTimeEditorForm = new QuickAddDateTimeEditorForm(quickAddDateTimeEditorFormModel);
               if (FormLibrary.ShowDialog(quickAddDateTimeEditorForm, ApplicationModel.UserInterface.OwnerWindow, true) == DialogResult.OK)
               {
                  OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList() {	Position }));
               }
            }
            )));

         //PipeBreakCollection_LeakageFlow
         attribute = CollectionFieldListManager.Field("PipeBreakCollection_LeakageFlow");
         // Leakage flow is shown in the unit of its field type's numeric formatter; the
         // restoration duration below is set up the same way.
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, ((IEditField)attribute).DefaultValue, this.NumericPresentationManager[((IDomainField)attribute).FieldType.NumericFormatterName]));

         //PipeBreakCollection_LeakageDate and PipeBreakCollection_LeakageStartTime: when the break starts
         // leaking, edited as the isolation start is, in one date and time editor.
         attribute = CollectionFieldListManager.Field("PipeBreakCollection_LeakageDate");
         FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, attribute, attribute.Name, ((IEditField)attribute).DefaultValue));
         ((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Format = DateTimeFormat.Date;
         ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(NewDateTimeEditCommandItem("PipeBreakCollection_LeakageDate", "PipeBreakCollection_LeakageStartTime"));
         attribute = CollectionFieldListManager.Field("PipeBreakCollection_LeakageStartTime");
         FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, attribute, attribute.Name, ((IEditField)attribute).DefaultValue));
         ((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Format = DateTimeFormat.Time;
         ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(NewDateTimeEditCommandItem("PipeBreakCollection_LeakageDate", "PipeBreakCollection_LeakageStartTime"));

         //PipeBreakCollection_RestorationDuration
         attribute = CollectionFieldListManager.Field("PipeBreakCollection_RestorationDuration");
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, ((IEditField)attribute).DefaultValue, this.NumericPresentationManager[((IDomainField)attribute).FieldType.NumericFormatterName]));

         //ClosedElementsCollection
         attribute = CollectionFieldListManager.Field("ClosedElementsCollection");
         // The closed elements are a nested table edited in the cell, together with the "select"
         // command that opens the candidate elements form built in NewClosedElementsCommandItem.
         SelectMultipleElementsCollectionFieldDefinition ce = NewClosedElementsCollectionFieldDefinition(attribute);
         //Add the Closed Element Selection Button and add to the Definition.
         ((IFieldDefinition)ce).ExtraEditCommands.Add(NewClosedElementsCommandItem());
         FieldDefinitions.Add(ce);

         //ClosedElementsCollectionCount
         attribute = CollectionFieldListManager.Field("ClosedElementsCollectionCount");
         // The count definition starts at a fixed 0 rather than at the field's default value.
         FieldDefinitions.Add(new DomainFieldDefinition(this, attribute, attribute.Name, 0));

         //PipeBreakCollection_OffsetDistanceFromStartNode
         attribute = CollectionFieldListManager.Field("PipeBreakCollection_OffsetDistanceFromStartNode");
         // The offset and the identifier get definitions but no columns; ItemAdded writes the
         // identifier of each new row.
         FieldDefinitions.Add(new DomainFieldDefinition(this, attribute, attribute.Name, ((IEditField)attribute).DefaultValue));

         attribute = CollectionFieldListManager.Field("PipeBreakCollection_Identifier");
         FieldDefinitions.Add(new DomainFieldDefinition(this, attribute, attribute.Name, ((IEditField)attribute).DefaultValue));
      }

      /// <summary>
      /// Nine columns, with leakage placed before isolation unlike the definition order, and each
      /// name must match a field definition added above. The second broken pipe definition, the
      /// closed elements count, the offset and the identifier get no column. Widths are 15 for the
      /// flag, pipe, flow and duration, 18 for the four date and time columns and 25 for the closed
      /// elements.
      /// </summary>
      protected override void InitializeColumnDefinitions()
      {
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PipeBreakCollection_PipeBreakEnabled"), 15));
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PipeBreakCollection_BrokenPipeID"), 15));
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PipeBreakCollection_LeakageFlow"), 15));
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PipeBreakCollection_LeakageDate"), 18));
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PipeBreakCollection_LeakageStartTime"), 18));
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PipeBreakCollection_IsolationStartDate"), 18));
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PipeBreakCollection_IsolationStartTime"), 18));
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PipeBreakCollection_RestorationDuration"), 15));
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClosedElementsCollection"), 25));
      }

      /// <summary>
      /// Opens the date and time editor over a date field and a time field of the current row; on
      /// OK the row is reported as changed.
      /// </summary>
      private CommandItem NewDateTimeEditCommandItem(string dateFieldName, string timeFieldName)
      {
         // The field names are captured by the delegate, so each command keeps the pair it was
         // made with; Position is read when the dialog closes, not when the command is built.
         return new CommandItem(TextManager.Current["edit"], new SimpleCommand(delegate()
         {
            QuickAddDateTimeEditorFormModel quickAddDateTimeEditorFormModel = new QuickAddDateTimeEditorFormModel(ApplicationModel, this, dateFieldName, timeFieldName);
            QuickAddDateTimeEditorForm quickAddDateTimeEditorForm = new QuickAddDateTimeEditorForm(quickAddDateTimeEditorFormModel);
            if (FormLibrary.ShowDialog(quickAddDateTimeEditorForm, ApplicationModel.UserInterface.OwnerWindow, true) == DialogResult.OK)
            {
               OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList() { Position }));
            }
         }));
      }

      private void OnAfterSelectionValueSet(EventArgs e)
      {
         if (AfterSelectionValueSet != null)
         {
            AfterSelectionValueSet(this, e);
         }
      }

      private void OnSelectionEnded(SelectionEndedEventArgs e)
      {
         if (SelectionEnded != null)
         {
            SelectionEnded(this, e);
         }
      }

      /// <summary>
      /// Builds the "select" command of the closed elements column. The form opens only when the
      /// current row's broken pipe id is positive and still in the data set; otherwise a warning
      /// names the broken pipe field's label in lower case. commandItem is declared first so that
      /// the delegate can reach its ParentForm when the form closes.
      /// </summary>
      private ICommandItem NewClosedElementsCommandItem()
      {
         ShowFormCommandItem commandItem = null;

         //Provide a command to show the CandidateElementsToCloseForm.
         commandItem = new ShowFormCommandItem("select",	new
         SimpleCommand(
         delegate()
         {

            IDomainFieldDefinition fd = FieldDefinitionNamed("PipeBreakCollection_BrokenPipeID") as IDomainFieldDefinition;

            // Reads the broken pipe of the current ElementId; an id of 0 or less counts as no
            // pipe.
            int breakID = (int)fd.GetValue(ElementId);

            //Validate the current selection first.
            if ((breakID > 0) && DomainDataSet.Exists(breakID))
            {
               // The multi pick starts from the row's current closed elements, and its end is
               // handled by MultipleSelect_SelectionEnded.
               IMultipleSelectEx multiSelect = NewElementsToCloseMultiPick();

               multiSelect.SelectionEnded += new MultiSelectExSelectionEndedEventHandler(MultipleSelect_SelectionEnded);

               CollectionDomainFieldDefinition cdfd = (CollectionDomainFieldDefinition)FieldDefinitionNamed("ClosedElementsCollection");

               SelectMultipleElementsCollectionTableEditorModel editorModel = 
                  (SelectMultipleElementsCollectionTableEditorModel)cdfd.Value;

               //Bring up the multiselect form.
               CandidateElementsToCloseFormModel pipeBreakFormModel =
                  new CandidateElementsToCloseFormModel(ApplicationModel, FeatureManager, multiSelect, CollectionFieldListManager, ElementId, 
                                                         editorModel.CurrentIDCollection, this, QuickAddType.PipeBreak);
               CandidateElementsToCloseForm pipeBreakForm = new CandidateElementsToCloseForm(pipeBreakFormModel);
               // The four highlight states are read once, before the form opens, and the close
               // handler refreshes each highlight with the state as it was at that moment.
               bool isPipeBreakHighlightEnabled = FeatureManager.IsAfterDrawEnabled(CurrentProject, 1013);
               bool isFireDemandHighlightEnabled = FeatureManager.IsAfterDrawEnabled(CurrentProject, 1012);
               bool isShutdownHighlightEnabled = FeatureManager.IsAfterDrawEnabled(CurrentProject, 1015);
               bool isPowerOutageHightlightEnabled = FeatureManager.IsAfterDrawEnabled(CurrentProject, 1016);
               // On close the handler refreshes the highlights, raises CandidateElementFormClosed,
               // disposes the form and then re-enables the window that was disabled before the
               // form was shown.
               pipeBreakForm.FormClosed += delegate(object sender, FormClosedEventArgs e)
               {
                  SCADAFormsHighlightingLibrary.RefreshFireDemandsHightlight(CurrentProject, QuickAddPipeBreakCollectionArgs.CalculationOptionsId, isFireDemandHighlightEnabled);
                  SCADAFormsHighlightingLibrary.RefreshPipeBreaksHightlight(CurrentProject, QuickAddPipeBreakCollectionArgs.CalculationOptionsId, isPipeBreakHighlightEnabled);
                  SCADAFormsHighlightingLibrary.RefreshPowerOutageHighlight(CurrentProject, QuickAddPipeBreakCollectionArgs.CalculationOptionsId, isPowerOutageHightlightEnabled);
                  SCADAFormsHighlightingLibrary.RefreshShutdownHightlight(CurrentProject, QuickAddPipeBreakCollectionArgs.CalculationOptionsId, isShutdownHighlightEnabled);

                  if (CandidateElementFormClosed != null)
                  {
                     CandidateElementFormClosed(sender, EventArgs.Empty);
                  }
                  ((Form)sender).Dispose();

                  FormLibrary.EnableOwnerWindow(commandItem.ParentForm);
               };

               //Modless signal.
               FormLibrary.DisableOwnerWindow(commandItem.ParentForm);

               // The form is modeless: its owner window is disabled just above and re-enabled in
               // the close handler, and this Began notice is matched by the Ended notice sent in
               // MultipleSelect_SelectionEnded.
               ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.SelectingMultipleElementsBegan);

               FormLibrary.Show(pipeBreakForm, ApplicationModel.UserInterface.OwnerWindow);
            }
            else
            {
               //No Broken Pipe specified, report it.
               MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow,
                  TextManager.Current["PipeBreak_NoBrokenPipeSpecified", fd.Label.ToLowerInvariant()],
                  ApplicationModel.Description.Label);
            }
         }));
         return commandItem;
      }

      private IMultipleSelectEx NewElementsToCloseMultiPick()
      {
         IMultipleSelectEx retval = null;

         // The current selection and the element type ids are each wrapped in a new HmIDCollection
         // for StandardMultiSelectEx.
         retval = new StandardMultiSelectEx(DomainDataSet, new HmIDCollection(GetCurrentElementsToCloseSelection()), new HmIDCollection(GetSelectableElementTypeIds()));

         return retval;
      }

      private int[] GetCurrentElementsToCloseSelection()
      {
         // The closed elements field's value is the nested
         // SelectMultipleElementsCollectionTableEditorModel; its CurrentIDCollection holds the ids
         // currently listed for the row.
         CollectionDomainFieldDefinition cdfd = (CollectionDomainFieldDefinition)FieldDefinitionNamed("ClosedElementsCollection");
         SelectMultipleElementsCollectionTableEditorModel editorModel = (SelectMultipleElementsCollectionTableEditorModel)cdfd.Value;

         return editorModel.CurrentIDCollection.ToArray();
      }

      /// <summary>
      /// A new array on each call, handed to StandardMultiSelectEx beside the current selection.
      /// </summary>
      private int[] GetSelectableElementTypeIds()
      {
         //This is the list of possible feature types for highlighting and visibility.
         return new int[]{ 64, 
                           65, 
                           66, 
                           60, 
                           61, 
                           62,
                           71,
                           69};
      }
      /// <summary>
      /// If the Live Simulation Mode is set to Live or Surrogate Live this will return true.
      /// If it is set to extended, this will return false.
      /// </summary>
      /// <returns></returns>
      private bool GetIsLiveCalculation()
      {
         // Read from the collection arguments' calculation options; Live and LiveAuto count as
         // live, and any other mode value gives false.
         IField simulationModeField = DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine").CalculationOptionsField("SCADASimulationMode");
         int simulationModeValue = (int)simulationModeField.GetValue(QuickAddPipeBreakCollectionArgs.CalculationOptionsId);

         if ( simulationModeValue == (int)SCADASimulationModeType.Live || simulationModeValue == (int )SCADASimulationModeType.LiveAuto)
         {
            return true;
         }
         return false;
      }

      /// <summary>
      /// Builds the choice list for one row from the id that fd holds there. An id of 0 or less
      /// gives a single "none" entry with value 0. A positive id no longer in the data set gives a
      /// single "element deleted" entry that keeps that id, so the cell can still show it; for
      /// example, a deleted id 57 gives one entry with the deleted text and value 57. An existing
      /// id gives the wrapper's choices over the manager of that element's type.
      /// </summary>
      private IList GetElementChoices(IFieldDefinition fd, int id, string referenceFieldName)
      {
         IDomainFieldDefinition idfd = (IDomainFieldDefinition)FieldDefinitionNamed(referenceFieldName);

         // Only index 0 of this collection is used; it holds the row's single referenced id.
         HmIDCollection hmIdCollection = new HmIDCollection(Count);
         hmIdCollection.Add((Int32)((IDomainFieldDefinition)fd).GetValue(id));

         IList retlist = new ArrayList();

         if (hmIdCollection[0] > 0)
         {
            if (DomainDataSet.Exists(hmIdCollection[0]))
            {
               ModelingElementManagerWrapper ReturnVal = new ModelingElementManagerWrapper(
                     hmIdCollection,
                     DomainDataSet.DomainElementManager(DomainDataSet.DomainElementTypeID(hmIdCollection[0])),
                     true,
                     null,
                     CurrentProject.Options.ElementIdentifierFormat);

               return ReturnVal.AvailableChoices(fd, id);
            }
            else //The Element has been deleted.
            {
               retlist.Add(new DictionaryEntryEx(TextManager.Current["elementDeleted"],
                  hmIdCollection[0], DictionaryEntryExStringType.Key));

               return retlist;
            }
         }
         else
         {
            retlist.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], 0, DictionaryEntryExStringType.Key));
            return retlist;
         }
      }

      private SelectMultipleElementsCollectionFieldDefinition NewClosedElementsCollectionFieldDefinition(IField attribute)
      {
         return new SelectMultipleElementsCollectionFieldDefinition(
            attribute.Name,
            typeof(SelectMultipleElementsCollectionTableEditorModel),
            this,
            this.NumericPresentationManager,
            attribute,
            attribute.Name,
            new SelectMultipleElementsCollectionEventArgs(ApplicationModel, "ClosedElementsCollection_ClosedElement"));
      }

      /// <summary>
      /// Runs when the closed-elements multi pick ends. When it is not cancelled, the picked ids
      /// replace the nested table's list, that table commits and is set back as the field value,
      /// and then this table commits so the change reaches the row. The Ended notice is sent even
      /// on cancel, matching the Began notice sent when the form opened.
      /// </summary>
      void MultipleSelect_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
      {
         if (!e.Cancelled)
         {
            CollectionDomainFieldDefinition cdfd = (CollectionDomainFieldDefinition)FieldDefinitionNamed("ClosedElementsCollection");
            SelectMultipleElementsCollectionTableEditorModel editorModel = (SelectMultipleElementsCollectionTableEditorModel)cdfd.Value;

            if (MultiplSelectSelectionEnded != null)
            {
               // Subscribers hear of the pick before the ids are written to the nested table.
               MultiplSelectSelectionEnded(this, e);
            }
            editorModel.ReplaceRange(e.Ids);
            editorModel.Commit();
            cdfd.Value = editorModel;
            Commit();
         }
         //We need to report that the Feature Set has changed regardless of the changes made.
         ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.SelectingMultipleElementsEnded);

         if (MultiplSelectSelectionEnded == null)
         {
            FormLibrary.DisableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
         }

         // With a subscriber, the collection arguments are also committed into the current project
         // after the pick.
         if (MultiplSelectSelectionEnded != null)
         {
            QuickAddPipeBreakCollectionArgs.Commit(CollectionFieldListManager, CurrentProject);
         }
      }

      /// <summary>
      /// Answers the choice requests of both broken pipe definitions. An id of −1 is the call with
      /// no current row: it concatenates the choices of every row index from 0 to Count − 1. For
      /// example, three rows holding an existing pipe, 0 and a deleted id give that pipe's choices,
      /// a none entry and a deleted entry. Any other id returns that row's choices alone.
      /// </summary>
      private IList HandleBrokenPipeDomainElementList(IFieldDefinition fd, int id)
      {
         if (id == -1)
         {
            IList choices = new ArrayList();
            for (int i = 0; i < Count; i++)
            {
               ((ArrayList)choices).AddRange(GetElementChoices(fd, i, "PipeBreakCollection_BrokenPipeID"));
            }

            return choices;
         }
         else
         {
            return GetElementChoices(fd, id, "PipeBreakCollection_BrokenPipeID");
         }
      }

      /// <summary>
      /// ValueSet handler of the enabled flag and of both broken pipe definitions; its sender and
      /// arguments are ignored. While a commit is running, including one through the overridden
      /// Commit, the call does nothing. Otherwise it commits with the flag set, so value sets
      /// raised by that commit do not start another.
      /// </summary>
      void PipeBreakCollectionTableModel_ValueSet(object sender, EventArgs e)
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

      #endregion methods
   }
}
