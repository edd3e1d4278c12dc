/*
 * Drives an editable grid of control override rows. It builds one field definition per collection
 * field and lays ten columns over them. It also supplies choice lists, modal edit dialogs and a
 * map pick tool for the controlled element. Changes to the enabled, element, type, attribute and
 * value fields commit at once through one shared ValueSet handler, and the IsCommitting flag stops
 * a commit from starting another. New rows get a fresh identifier and a start date and time, taken
 * from the clock in live SCADA modes or otherwise from the active scenario's engine options.
 * Sorting falls back to a fixed five-column order when no saved sort exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Library;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Drawing.SCADA;
using Syrofen.Water.Forms.Forms.SCADA;
using Syrofen.Water.Forms.Adapting.SCADA;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Water.Forms.Library;
using Syrofen.Water.Forms.Library.SCADA;
using Syrofen.Water.Forms.Support.SCADA;
using Syrofen.Mapping.Support;
using SyrofenSupport = Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Collections.SCADA
{
   /// <summary>
   /// Must be built with ControlOverridesCollectionArgs. The private properties cast the arguments
   /// to that type, so with any other arguments FeatureManager and the live-mode check dereference
   /// null.
   /// </summary>
   public class ControlOverridesCollectionTableModel : SelectableCollectionElementTableEditorModelBase
   {
      #region Constructors

      public ControlOverridesCollectionTableModel(ICollectionFieldListManager aicflm, string stringName,
                                                  NumericPresentationManager anpm, CollectionEventArgs arguments)
         : base(aicflm, stringName, anpm, arguments)
      {
         // Selects the first row when there are rows; -1 marks no current row, so an empty
         // collection starts at Position -1.
         Position = Count > 0 ? 0 : -1;
      }
      #endregion

      #region Base class overrides

      public override bool IsSelectable(IFieldDefinition fd)
      {
         //Exclude the ControlOverridesCollection_Value field to avoid unnecessary UI sizing 
         //updates when the control overrides attribute changes.
         if (fd.Name == "ControlOverridesCollection_Value")
         {
            return false;
         }

         return base.IsSelectable(fd);
      }

      public override void ApplySortFilter()
      {
         base.ApplySortFilter();
      }

      public override bool ApplyDefaultSort()
      {
         // Looks for a sort the user saved as default under the local user settings directory; ret
         // is true only when such a sort was applied.
         bool ret =TableEditorModelLibrary.ApplyCustomSort(
            ApplicationModel.Description.LocalUserSettingsDirectory, this);

         if (!ret)
         {
            // The fallback order uses the column indices set in InitializeColumnDefinitions: 0
            // OverrideEnabled descending, then 1 ControlledElement, 2 ElementType, 5 StartDate and
            // 6 StartTime ascending. Adding or reordering columns there shifts these indices.
            this.SortContext = new TableEditorSortContext[]
                {
                   new TableEditorSortContext(this.ColumnDefinitions[0] as ColumnDefinition, SyrofenSupport.SortOrder.Descending),
                   new TableEditorSortContext(this.ColumnDefinitions[1] as ColumnDefinition, SyrofenSupport.SortOrder.Ascending),
                   new TableEditorSortContext(this.ColumnDefinitions[2] as ColumnDefinition, SyrofenSupport.SortOrder.Ascending),
                   new TableEditorSortContext(this.ColumnDefinitions[5] as ColumnDefinition, SyrofenSupport.SortOrder.Ascending),
                   new TableEditorSortContext(this.ColumnDefinitions[6] as ColumnDefinition, SyrofenSupport.SortOrder.Ascending)
                };
         }

         // Runs after either branch so the saved or fallback sort takes effect; the return value
         // still reports only whether a saved sort was found.
         ApplySortFilter();

         return ret;

      }

      public override int Commit()
      {
         // Set while the base commit runs so ValueSet events raised during it do not start a
         // nested Commit from the handler below; the finally clears the flag even when the commit
         // throws.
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

      public override bool AllowNew
      {
         // The table itself offers no way to create rows.
         get { return false; }
      }

      public override bool SupportsColumnLabelEditing { get { return false; } }

      /// <summary>
      /// Lets the user store the current sort, which ApplyDefaultSort reads back on later loads.
      /// </summary>
      public override bool AllowSaveSortAsDefault { get { return true; } }

      protected override void ItemAdded(int newIndex)
      {
         // Base handling runs first so the new row exists before its fields are written at
         // newIndex.
         base.ItemAdded(newIndex);

         // Set the default ID.
         ((IEditField)CollectionFieldListManager.Field("ControlOverridesCollection_Identifier")).SetValue(newIndex, Guid.NewGuid().ToString());

         // Initilize StartDate and StartTime Fields.
         IEditField startDateField = CollectionFieldListManager.Field("ControlOverridesCollection_StartDate") as IEditField;
         IEditField startTimeField = CollectionFieldListManager.Field("ControlOverridesCollection_StartTime") as IEditField;

         // In Live or LiveAuto mode both fields get the same current local DateTime. The date
         // column shows its date part and the time column its time part, through the formats set
         // in InitializeFieldDefinitions.
         if (GetIsLiveCalculation())
         {
            DateTime dateTime = DateTime.Now;
            startDateField.SetValue(newIndex, dateTime);
            startTimeField.SetValue(newIndex, dateTime);
         }
         else
         {
            // Otherwise the values come from the EpaNetEngine options record of the active
            // scenario. That record can differ from the one named by CalculationOptionsId, which
            // the live check reads.
            ICalculationOptionsManager cop = DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
            IScenario scenario = DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
            int id = scenario.CalculationOptionsID("EpaNetEngine");

            // Get the Base date and Start Time from the active scenario's EpaNetEngine Calculation Options.
            IField baseDateField = cop.CalculationOptionsField("EpaNetEngine_BaseDate");
            IField startTime = cop.CalculationOptionsField("EpaNetEngine_AnalysisStartTime");
            // Both option values are unboxed as DateTime, so the options must hold DateTime values
            // for this id.
            DateTime baseDate = (DateTime)baseDateField.GetValue(id);
            DateTime startTimeValue = (DateTime)startTime.GetValue(id);
            startDateField.SetValue(newIndex, baseDate);
            startTimeField.SetValue(newIndex, startTimeValue);
         }
       }

      /// <summary>
      /// Each block adds one definition and then configures it through FieldDefinitions[Count - 1],
      /// so a block's setup must stay directly after its own Add. Only OverrideEnabled,
      /// ControlledElement, ElementType, Attribute and Value subscribe to ValueSet and commit on
      /// change.
      /// </summary>
      protected override void InitializeFieldDefinitions()
      {
         #region InitializeFieldDefinitions
         IField field = null;

         #region OverrideEnabled Field
         field = CollectionFieldListManager.Field("ControlOverridesCollection_OverrideEnabled");
         FieldDefinitions.Add(new DomainFieldDefinition(this,
                    field, field.Name, ((IEditField)field).DefaultValue));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ValueSet +=
                     new EventHandler(ControlOverridesCollectionTableModel_ValueSet);
         #endregion

         #region Label Field
         field = CollectionFieldListManager.Field("ControlOverridesCollection_Label");
         FieldDefinitions.Add(new DomainFieldDefinition(this,
                    field, field.Name, ((IEditField)field).DefaultValue));

         ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
                         new CommandItem("edit", new SimpleCommand(
                                                                        () =>
                                                                        {
                                                                           // The Label field's edit command opens the notes
                                                                           // dialog for this table modally, centred over the
                                                                           // owner window.
                                                                           Syrofen.Framework.Dialogs.NotesFieldEditorFormModel model = new ControlOverridesNotesFormModel(ApplicationModel, this);
                                                                           NotesFieldEditorForm form = new NotesFieldEditorForm(model);
                                                                           form.StartPosition = FormStartPosition.CenterParent;
                                                                           FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true);
                                                                                                          })));
         #endregion

         #region ControlledElement Field
         // The collection field is wrapped in a ReferenceField before the definition is built.
         field = new ReferenceField((IEditField) CollectionFieldListManager.Field("ControlOverridesCollection_ControlledElement"));
         // Choices are key/value pairs, shown by Key and stored by Value, like the none entry
         // built in GetElementChoices. They come from HandleDomainElementList, which is also
         // called with id -1 because no-position choices are enabled. Values can only be picked
         // from the list, not typed or set in bulk.
         FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this,
                           field, field.Name, ((IEditField)field).DefaultValue));
            
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
         
         ((ChoiceDomainFieldDefinition) FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet +=
                     new EventHandler(ControlOverridesCollectionTableModel_ValueSet);
         ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = HandleDomainElementList;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;

         ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
                                 new CommandItem("select", new SimpleCommand(
                                                                                () =>
                                                                                {
                                                                                   // The fixed exclude array is passed unchanged to the
                                                                                   // pick assistor.
                                                                                   int[] exclude = new[] {68, 72, 64, 65, 60, 61, 62, 69};
                                                                                   // The select command builds a new assistor on each
                                                                                   // click, keeps it in Assistor and hands it the
                                                                                   // current Position.
                                                                                   Assistor = new ControlOverridesSinglePickAssistor(FeatureManager,DomainDataSet,this,"ControlOverridesCollection_ControlledElement",exclude, true, ApplicationModel.UserInterface.OwnerWindow, FeatureManager.PlatformType == PlatformType.AutoCAD,Position, ApplicationModel.ApplicationEventChannel);
                                                                                   // When picking ends, this handler derives a default
                                                                                   // Attribute for the current row from the picked
                                                                                   // element's type.
                                                                                   Assistor.SelectionEnded += (sender, e) =>
                                                                                      {
                                                                                        //Set the OverrideAttribute Field
                                                                                        IDomainFieldDefinition element=FieldDefinitionNamed("ControlOverridesCollection_ControlledElement") as IDomainFieldDefinition;
                                                                                        // The value is unboxed as int, so the row must hold
                                                                                        // an element id by the time selection ends.
                                                                                        int selectedElementId = (int)element.GetValue(Position);
                                                                                        
                                                                                        IEnumeratedField attributeField = CollectionFieldListManager.Field("ControlOverridesAttribute") as IEnumeratedField;
                                                                                        IDomainFieldDefinition attrElementControlOverridesAttribute = FieldDefinitionNamed("ControlOverridesAttribute") as IDomainFieldDefinition;
                                                                                        IDomainFieldDefinition attrElementControlOverridesElementType = FieldDefinitionNamed("ControlOverridesElementType") as IDomainFieldDefinition;                                                                                        
                                                                                        
                                                                                        // Maps the element id to its type id and then to a
                                                                                        // standard type name, the form in which attribute
                                                                                        // entries list their ElementTypeNames.
                                                                                        int elementType = DomainDataSet.DomainElementTypeID(selectedElementId);
                                                                                        string elementName = StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementType);

                                                                     List<ControlOverridesAttributeFieldData> fieldDataList = 
                                                                        ControlOverridesAttributeLibrary.GetFieldDataFor(attributeField);

                                                                     // Filter the fields in the drop down box to be the correct element type.
                                                                     List<ControlOverridesAttributeFieldData> values
                                                                        = fieldDataList.FindAll(delegate(ControlOverridesAttributeFieldData d)
                                                                        {
                                                                           // Keeps an entry only when its ElementTypeNames
                                                                           // array contains that exact name; IndexOf returns -1
                                                                           // otherwise.
                                                                           return Array.IndexOf(d.ElementTypeNames, elementName) > -1;
                                                                        });

                                                                     // The first match wins: if entries 2 and 5 of
                                                                     // fieldDataList both list the type, entry 2's value
                                                                     // is set. With no match the attribute keeps its
                                                                     // previous value.
                                                                     if (values.Count > 0)
                                                                     {
                                                                        attrElementControlOverridesAttribute.SetValue(Position, values[0].EnumeratedValue);
                                                                     }
                                                                                        // Signals a modification with an empty list of
                                                                                        // changed rows so bound views refresh after the
                                                                                        // pick.
                                                                                        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
                                                                                     };
                                                                                    
                                                                                    // Starts the single pick; the SelectionEnded handler
                                                                                    // above runs when that selection finishes.
                                                                                    Assistor.DoSinglePick();                                                                                    
                                                                                })));
         #endregion

         #region ElementType Field
         // Built by the choice factory, then made read-only with value-setting turned off, so
         // users see the type but cannot edit it. It still commits if its value is set.
         field = CollectionFieldListManager.Field("ControlOverridesElementType");
         FieldDefinitions.Add(
                      ChoiceFieldDefinitionFactory.New(field.Name,
                                                       this,
                                                       (IEnumeratedField)field,
                                                       true));  
         
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
         ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
         
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet +=
                     new EventHandler(ControlOverridesCollectionTableModel_ValueSet);
         #endregion

         #region Attribute Field
         field = CollectionFieldListManager.Field("ControlOverridesAttribute");
         // A dedicated definition that receives the domain data set, field list manager and
         // numeric presentation manager. Its choices show Key, store Value, allow picking only and
         // can be requested without a row.
         FieldDefinitions.Add(new ControlOverridesAttributeFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue,DomainDataSet,CollectionFieldListManager,NumericPresentationManager));
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;

         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet +=
                     new EventHandler(ControlOverridesCollectionTableModel_ValueSet);
       #endregion

         #region Value Field
         field = CollectionFieldListManager.Field("ControlOverridesCollection_Value");
         // No-position choices are off here, so Value choices are only requested for a specific
         // row. IsSelectable also keeps this field out of selection.
         FieldDefinitions.Add(new ControlOverridesAttributeValueFieldDefinition(this,
                    field, field.Name, ((IEditField)field).DefaultValue,DomainDataSet,CollectionFieldListManager,NumericPresentationManager));
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = false;
         
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet +=
                     new EventHandler(ControlOverridesCollectionTableModel_ValueSet);
         #endregion

         #region OverrideDelay Field
         // Delay values use the Time numeric formatter, looked up by name in the presentation
         // manager.
         field = CollectionFieldListManager.Field("ControlOverridesCollection_OverrideDelay");
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                    field, field.Name, ((IEditField)field).DefaultValue,NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)]));
         #endregion

         #region StartDate Field
         // Shown date-only. The edit command opens one dialog that edits both the StartDate and
         // StartTime fields of the row.
         field = CollectionFieldListManager.Field("ControlOverridesCollection_StartDate");
         FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this,
                    field, field.Name, ((IEditField)field).DefaultValue));
                  ((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Format = DateTimeFormat.Date;

               ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
                         new CommandItem(TextManager.Current["edit"], new SimpleCommand(
                                                                        () =>
                                                                        {
                                                                           QuickAddDateTimeEditorFormModel model = new QuickAddDateTimeEditorFormModel(ApplicationModel, this, "ControlOverridesCollection_StartDate", "ControlOverridesCollection_StartTime");
                                                                           QuickAddDateTimeEditorForm form = new QuickAddDateTimeEditorForm(model);
                                                                           if (FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true) == DialogResult.OK)
                                                                           {
                                                                                 // Only on OK does it raise ItemsModified for the
                                                                                 // current Position so that row redraws; a cancelled
                                                                                 // dialog raises nothing.
                                                                                 OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new[] { Position })));
                                                                           }
                                                                        })));         
         #endregion

         #region StartTime Field
         // Time-only view of the same start pair. Its edit command matches StartDate's, so either
         // column opens the same dialog.
         field = CollectionFieldListManager.Field("ControlOverridesCollection_StartTime");
         FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this,
                    field, field.Name, ((IEditField)field).DefaultValue));
         ((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Format = DateTimeFormat.Time;
         
         ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
                         new CommandItem(TextManager.Current["edit"], new SimpleCommand(
                                                                        () =>
                                                                        {
                                                                           QuickAddDateTimeEditorFormModel model = new QuickAddDateTimeEditorFormModel(ApplicationModel, this, "ControlOverridesCollection_StartDate", "ControlOverridesCollection_StartTime");
                                                                           QuickAddDateTimeEditorForm form = new QuickAddDateTimeEditorForm(model);
                                                                           if (FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true) == DialogResult.OK)
                                                                           {
                                                                                 // As with StartDate, only an OK result reports the
                                                                                 // current row as modified.
                                                                                 OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new[] { Position })));
                                                                           }
                                                                        })));
         #endregion

         #region Duration Field
         // Unlike OverrideDelay, Duration takes its formatter from the field type's own numeric
         // formatter name.
         field = CollectionFieldListManager.Field("ControlOverridesCollection_Duration");
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                    field, field.Name, ((IEditField)field).DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
         #endregion

         #region Priority Field

         // An enumerated choice built by the factory, with no ValueSet handler, so changes wait
         // for an ordinary commit.
         field = CollectionFieldListManager.Field("ControlOverridePriority");
         
         FieldDefinitions.Add(
                      ChoiceFieldDefinitionFactory.New(field.Name,
                                                       this,
                                                       field as IEnumeratedField,
                                                       true));
         
         #endregion

         #region Identifier Field
         // A plain definition; ItemAdded fills it with a new GUID string for each added row.
         field = CollectionFieldListManager.Field("ControlOverridesCollection_Identifier");
         FieldDefinitions.Add(new DomainFieldDefinition(this,
                    field, field.Name, ((IEditField)field).DefaultValue));

         #endregion
         #endregion InitializeFieldDefinitions
      }

      
      /// <summary>
      /// Adds ten columns in display order. Each column's position is the index ApplyDefaultSort
      /// relies on, and each lookup is by field name, so the names must match those used in
      /// InitializeFieldDefinitions.
      /// </summary>
      protected override void InitializeColumnDefinitions()
      {
         this.ColumnDefinitions.Add(
                    new ColumnDefinition(this.FieldDefinitionNamed("ControlOverridesCollection_OverrideEnabled"), 12));
         this.ColumnDefinitions.Add(
                    new ColumnDefinition(this.FieldDefinitionNamed("ControlOverridesCollection_ControlledElement"), 15));
         this.ColumnDefinitions.Add(
                    new ColumnDefinition(this.FieldDefinitionNamed("ControlOverridesElementType"), 15));
         this.ColumnDefinitions.Add(
                    new ColumnDefinition(this.FieldDefinitionNamed("ControlOverridesAttribute"), 20));
         this.ColumnDefinitions.Add(
                    new ColumnDefinition(this.FieldDefinitionNamed("ControlOverridesCollection_Value"), 20));
         this.ColumnDefinitions.Add(
                    new ColumnDefinition(this.FieldDefinitionNamed("ControlOverridesCollection_StartDate"), 18));
         this.ColumnDefinitions.Add(
                    new ColumnDefinition(this.FieldDefinitionNamed("ControlOverridesCollection_StartTime"), 18));
         this.ColumnDefinitions.Add(
                    new ColumnDefinition(this.FieldDefinitionNamed("ControlOverridesCollection_Duration"), 15));
         this.ColumnDefinitions.Add(
                    new ColumnDefinition(this.FieldDefinitionNamed("ControlOverridePriority"), 18));
         this.ColumnDefinitions.Add(
                    new ColumnDefinition(this.FieldDefinitionNamed("ControlOverridesCollection_Label"), 35));
      }

      #endregion

      #region Private Members

      /// <summary>
      /// Reads the SCADASimulationMode option of the record whose id is CalculationOptionsId. Live
      /// and LiveAuto count as live and any other mode value returns false.
      /// </summary>
      private bool GetIsLiveCalculation()
      {
         IField field = DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine").CalculationOptionsField("SCADASimulationMode");
         // The option is unboxed as int and compared with the enum's integer values.
         int optionsValue = (int)field.GetValue(ControlOverridesCollectionArgs.CalculationOptionsId);

         if (optionsValue == (int) SCADASimulationModeType.Live
                 || optionsValue == (int) SCADASimulationModeType.LiveAuto)
         {
            return true;
         }
         else
         {
            return false;
         }
      }

      /// <summary>
      /// Builds the choice list for one row from the element id currently stored in that row's
      /// field.
      /// </summary>
      private IList GetElementChoices(IFieldDefinition fd,int id)
      {
         IDomainFieldDefinition attrElement= FieldDefinitionNamed("ControlOverridesCollection_ControlledElement") as IDomainFieldDefinition;
         HmIDCollection ids = new HmIDCollection(Count);
         ids.Add((int)(fd as IDomainFieldDefinition).GetValue(id));
         // An id above zero means the row refers to an element; only that single id goes into the
         // collection.
         if (ids[0] > 0)
         {
            // The wrapper is built over the element manager for the current element's type, and
            // its AvailableChoices supplies the list for this row.
            ModelingElementManagerWrapper mmw = new ModelingElementManagerWrapper(ids, DomainDataSet.DomainElementManager(DomainDataSet.DomainElementTypeID(ids[0])),true,null,CurrentProject.Options.ElementIdentifierFormat);                
            return mmw.AvailableChoices(fd, id);

         }
         else
         {
            // With no element (id 0 or less) the list holds a single localized none entry whose
            // value is 0.
            IList choices = new ArrayList();
            DictionaryEntryEx nullvalue = new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], 0);
            choices.Add(nullvalue);
            return choices;
         }   
      }

      #endregion

      #region private properties
      /// <summary>
      /// Casts the collection arguments; the result is null when they are another type.
      /// </summary>
      private ControlOverridesCollectionArgs ControlOverridesCollectionArgs { get { return CollectionArguments as ControlOverridesCollectionArgs; } }

      private IFeatureManager FeatureManager { get { return ControlOverridesCollectionArgs.FeatureManager; } }

      /// <summary>
      /// Resolved through the current project on every access rather than cached.
      /// </summary>
      private IDomainDataSet DomainDataSet{ get { return (((IDomainApplicationModel) CollectionArguments.ApplicationModel).ProjectManager.CurrentProject as IDomainProject).DomainDataSet; }}

      private IApplicationModel ApplicationModel{ get { return CollectionArguments.ApplicationModel; }}
      private IDomainProject CurrentProject { get { return ((IDomainApplicationModel)ApplicationModel).ProjectManager.CurrentProject as IDomainProject; } }

      /// <summary>
      /// Holds the most recent pick assistor created by the select command.
      /// </summary>
      private ControlOverridesSinglePickAssistor Assistor { get; set; }      
      /// <summary>
      /// Guard shared by Commit and the ValueSet handler so that only one commit runs at a time.
      /// </summary>
      private bool IsCommitting { get; set; }

      #endregion

      #region private handlers
      /// <summary>
      /// Id -1 is the no-position call: every row's choices are appended in row order without
      /// merging. With three rows the result is row 0's list, then row 1's, then row 2's; any other
      /// id returns just that row's list.
      /// </summary>
      IList HandleDomainElementList(IFieldDefinition fd, int id)
      {
         if (id == -1)
         {
            IList ids = new ArrayList();
            for (int i1 = 0; i1 < Count; i1++)
            {             
               ((ArrayList)ids).AddRange(GetElementChoices(fd, i1));
            }
            return ids;
         }
         else
         {
            return GetElementChoices(fd, id);   
         }
      }

      /// <summary>
      /// Commits as soon as a subscribed field changes, unless a commit is already running. This
      /// stops ValueSet events raised inside Commit from recursing.
      /// </summary>
      private void ControlOverridesCollectionTableModel_ValueSet(object sender, EventArgs e)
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

      #endregion

      #region Public Members

      /// <summary>
      /// Raises a reset with no row list so bound views reload every row.
      /// </summary>
      public void Refresh()
      {
         this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
      }

      #endregion

   }

}
