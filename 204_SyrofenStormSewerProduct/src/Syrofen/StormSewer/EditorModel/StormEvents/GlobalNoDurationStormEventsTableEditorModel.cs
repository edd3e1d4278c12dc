/*
 * A table editor model with one row per element id from the manager. In each row the user picks a
 * system storm event and a climate adjustment. The source, return period and average intensity are
 * not stored but looked up per row in a cached dictionary of storm event data, keyed by the chosen
 * event string. The constructor builds field definitions and then column definitions; both return
 * early when no application model is set, so the model and parent form must be assigned before
 * those calls. Picking a storm event commits at once. Editing the IDF events drops the cached
 * lookups so later reads fetch them again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.Framework.Support.Actions;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewerProduct.Support.Actions;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
   /// <summary>
   /// Class GlobalNoDurationStormEventsTableEditorModel.
   /// </summary>
   public class GlobalNoDurationStormEventsTableEditorModel : DomainElementEditorModelBase, ITableEditorModel
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="GlobalNoDurationStormEventsTableEditorModel" /> class.
      /// </summary>
      /// <param name="manager">The manager.</param>
      /// <param name="npm">The NPM.</param>
      /// <param name="channel">The channel.</param>
      /// <param name="aundoManager">a undo manager.</param>
      /// <param name="aapplicationModel">a application model.</param>
      /// <param name="parentFormUIModel">The parent form UI model.</param>
      public GlobalNoDurationStormEventsTableEditorModel(IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager aundoManager, IApplicationModel aapplicationModel, IParentFormUIModel parentFormUIModel)
         : base("GlobalIDFStormEventsTableEditorModel", 1, manager, npm, channel, aundoManager, (IDomainProject)((IProjectApplicationModel)aapplicationModel).ProjectManager.CurrentProject)
      {
         m_applicationModel = aapplicationModel;
         m_parentFormUIModel = parentFormUIModel;

         // Column definitions look up field definitions by name, so the fields must exist first;
         // reversing these two calls would hand null field definitions to the columns.
         InitializeFieldDefinitions();
         InitializeColumnDefinitions();

         // Reading the lazy StormEvents property runs the storm events action now, filling the
         // cache during construction; the GetType result itself is discarded.
         StormEvents.GetType();
      }

      /// <summary>
      /// Rows come from the manager's element ids, so the table cannot add or remove rows; it only
      /// edits the existing ones.
      /// </summary>
      public override bool AllowNew
      {
         get { return false; }
      }

      public override bool AllowEdit
      {
         get { return true; }
      }

      public override bool AllowRemove
      {
         get { return false; }
      }

      public bool SupportsRowReordering
      {
         get { return false; }
      }

      public bool SupportsColumnReordering
      {
         get { return false; }
      }

      public bool SupportsSorting
      {
         get { return false; }
      }

      /// <summary>
      /// The list is created on first access; InitializeColumnDefinitions fills it, and it stays
      /// empty if that method returned early.
      /// </summary>
      public IList ColumnDefinitions
      {
         get
         {
            if (m_listColumnDefinitions == null)
            {
               m_listColumnDefinitions = new ArrayList();
            }

            return m_listColumnDefinitions;
         }
      }

      public bool SupportsColumnWidthResizing
      {
         get { return true; }
      }

      public bool SupportsColumnLabelEditing
      {
         get { return false; }
      }

      public bool SupportsRowHeightResizing
      {
         get { return false; }
      }

      /// <summary>
      /// Initializes the element ids.
      /// </summary>
      protected override void InitializeElementIds()
      {
         // Every element id the manager reports becomes a row, in the manager's order.
         ElementIds = Manager.ElementIDs();
      }

      /// <summary>
      /// Initializes the field definitions.
      /// </summary>
      protected override void InitializeFieldDefinitions()
      {
         // Without an application model neither the product description nor the action factories
         // are reachable, so no fields are defined.
         if (ApplicationModel == null)
         {
            return;
         } 
         
         IField field = null;

         //
         // Store event label
         //
         field = Manager.ModelingElementField("Label");
         // The label is shown for identification only and is marked read-only just below.
         FieldDefinitions.Add(new DomainLabelFieldDefinition(this, field, field.Name, string.Empty, "alternativeLabel"));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

         //
         // Store event name
         //
         field = ((IAlternativeManager)Manager).SystemRecordField("SystemStormEventID");
         // Key is displayed and Value is stored, PickOnly limits input to the listed choices, and
         // HandleStormEventList supplies the choices; an extra command lets the user edit the IDF
         // storm events from this cell.
         FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, 0));
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = HandleStormEventList;

         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditIDFStormEvents"], new SimpleCommand(HandleEditIDFStormEvents)));

         //
         // Source
         //
         field = new StormEventSourceField(Manager.DomainDataSet, (HmiProductBeta)ApplicationModel.Description.HmiProduct);
         // The source is computed per row from the selected event rather than read from stored
         // data, so it follows the storm event choice.
         FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, string.Empty));
         ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).GetValueDelegate = (fd, id) =>
                                                                                                  {
                                                                                                     // The event definition is looked up by name on every
                                                                                                     // call, so the lambda depends on a field definition
                                                                                                     // named "SystemStormEventID" existing.
                                                                                                     IDomainFieldDefinition eventDef = FieldDefinitionNamed("SystemStormEventID") as IDomainFieldDefinition;
                                                                                                     string eventString = (string)eventDef.GetValue(id);
                                                                                                     if (StormEvents.ContainsKey(eventString))
                                                                                                     {
                                                                                                        return StormEvents[eventString].Source;
                                                                                                     }
                                                                                                     // An event string that is not in the dictionary is
                                                                                                     // reported with the localized "localstormevent" text
                                                                                                     // instead of a source.
                                                                                                     return TextManager.Current["localstormevent"];
                                                                                                  };
         
         //
         // Event return period
         //
         IField returnPeriodField = new StormEventReturnPeriodField(Manager.DomainDataSet);
         // The return period is read-only and comes from the selected event's data through the
         // delegate below.
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, returnPeriodField, returnPeriodField.Name, String.Empty,
                                                         NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ShortMediumYearFrequency)]));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
         ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).GetValueDelegate = (fd, id) =>
                                                                                                  {
                                                                                                     IDomainFieldDefinition eventDef = FieldDefinitionNamed("SystemStormEventID") as IDomainFieldDefinition;
                                                                                                     string eventString = (string)eventDef.GetValue(id);
                                                                                                     if (StormEvents.ContainsKey(eventString))
                                                                                                     {
                                                                                                        return StormEvents[eventString].ReturnPeriod;
                                                                                                     }
                                                                                                     // NaN marks a row whose event string has no entry in
                                                                                                     // the dictionary.
                                                                                                     return Double.NaN;
                                                                                                  };

         //
         // Average Intensity Field
         //
         m_avgIntensityField = new StormEventAverageIntensityField(Manager.DomainDataSet);
         // The average intensity field is kept in m_avgIntensityField and defaults to NaN; it is
         // not among the columns added by InitializeColumnDefinitions.
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, m_avgIntensityField, m_avgIntensityField.Name, double.NaN,
                                                         NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Intensity)]));
         ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).GetValueDelegate = (fd, id) =>
                                                                                               {
                                                                                                  IDomainFieldDefinition eventDef = FieldDefinitionNamed("SystemStormEventID") as IDomainFieldDefinition;

                                                                                                  string eventString = (string)eventDef.GetValue(id);
                                                                                                  if (StormEvents.ContainsKey(eventString))
                                                                                                  {
                                                                                                     // Same lookup as the source and return period: the
                                                                                                     // row's stored event string keys the StormEvents
                                                                                                     // dictionary.
                                                                                                     return StormEvents[eventString].AvgIntensity;
                                                                                                  }
                                                                                                  return Double.NaN;
                                                                                               };

         //
         // Climate Adjustment Type Field
         //
         field = ((IAlternativeManager)Manager).SystemRecordField("ClimateAdjustmentType");
         // The command's enabled state is re-evaluated through ClimatologyButtonEnabledHandler, so
         // it is active only for rows whose adjustment type is CalculationDefined.
         var openCmd = new CommandItem(TextManager.Current["OpenClimatology"], new SimpleCommand(HandleOpenClimatology))
                       {
                          EnabledDelegate = ClimatologyButtonEnabledHandler
                       };

         // The climate adjustment choices are built by the factory from the enumerated field.
         FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(openCmd);
         
         //
         // Constant Climate Field
         //
         field = ((IAlternativeManager)Manager).SystemRecordField("ConstantClimateType_ClimateAdjustment");
         // The default comes from the field's own DefaultValue, and the delegate makes the value
         // editable only when the row's climate adjustment type is Constant.
         var constantClimateDef = new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue,
                                                                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ShortMediumCoefficient)]);
         FieldDefinitions.Add(constantClimateDef);
         constantClimateDef.ReadOnlyDelegate = ConstFieldReadOnlyDelagate;
      }

      /// <summary>
      /// Gets the index position of the row label.
      /// This can be useful when trying to dereference which row is being viewed,
      /// especially in interface which support sorting.
      /// </summary>
      /// <param name="aindex">The aindex.</param>
      /// <returns>String.</returns>
      public String GetRowLabelAt(int aindex)
      {
         // The element id is formatted with the invariant culture, so the label text does not
         // change with the user's number formatting; the label value is read for the same element
         // id.
         return TextManager.Current["hss.GlobalIDFStormEventsTableEditorModel.RowLabel", ElementIdAt(aindex).ToString(CultureInfo.InvariantCulture), (string)LabelField.GetValue(ElementIdAt(aindex))];
      }

      /// <summary>
      /// Initializes the column definitions.
      /// </summary>
      protected virtual void InitializeColumnDefinitions()
      {
         if (ApplicationModel == null)
         {
            return;
         }

         // The widths 15, 35, 25 and 20 sum to 95, and each name must match a field definition's
         // Name, or a null definition is passed to the column.
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SystemStormEventID"), 35));
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEvent_Source"), 25));
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEventsCollection_ReturnEvent"), 20));
      }

      #region Protected members

      protected IApplicationModel ApplicationModel
      {
         get
         {
            return m_applicationModel;
         }
      }

      /// <summary>
      /// The label field is fetched from the manager on first use and reused afterwards.
      /// </summary>
      protected IField LabelField
      {
         get
         {
            if (m_fieldLabel == null)
            {
               m_fieldLabel = Manager.ModelingElementField("Label");
            }

            return m_fieldLabel;
         }
      }

      /// <summary>
      /// Set only around the commit in HandleValueSet, so a value set raised while that commit runs
      /// does not start a second commit.
      /// </summary>
      protected bool Committing
      {
         get { return m_boolCommitting;}
         set { m_boolCommitting = value;} 
      }


      protected IParentFormUIModel ParentFormUIModel
      {
         get
         {
            return m_parentFormUIModel;
         }
      }

      /// <summary>
      /// The action runs on first access and its result is cached until HandleEditIDFStormEvents
      /// clears it, so changes to the storm events elsewhere are not seen before then.
      /// </summary>
      protected IDictionary<string, StormEventData> StormEvents
      {
         get 
         {
            if (m_stormEventData == null)
            {
               m_stormEventData = ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetStormEventsAction(true).Execute();
            }

            return m_stormEventData;
         }
      }

      #endregion

      #region Overrides

      /// <summary>
      /// The base handler runs first so the new value is applied before anything is committed.
      /// </summary>
      protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
      {
         base.HandleValueSet(afielddefinitionbase);

         // Only a change of storm event commits right away; other fields wait for a later commit.
         if (Committing == false && afielddefinitionbase.Name == "SystemStormEventID")
         {
            Committing = true;
            Commit();
            Committing = false;
         }
      }

      #endregion

      #region Private Members

      /// <summary>
      /// The field definition and element id are ignored, so every row gets the same list, built
      /// once from the data set and cached in m_stormEvents.
      /// </summary>
      private IList HandleStormEventList(IFieldDefinition fd, int id)
      {
         if (m_stormEvents == null)
         {
            m_stormEvents = StormEventLibrary.AvailableStormEvents(Manager.DomainDataSet);
         }

         return m_stormEvents;
      }

      protected virtual void HandleEditIDFStormEvents()
      {
         // The IDF storm events are edited through the parent form's options command; the lines
         // after it assume the storm event data may have changed.
         ParentFormUIModel.ExecuteCommand(CommandType.Options);

         // Nulling both caches makes the choice list and the dictionary be rebuilt on their next
         // read.
         m_stormEvents = null;
         m_stormEventData = null;

         
         // The computed fields' attributes are cleared too, so the source, return period and
         // average intensity are read again rather than taken from values held by those fields.
         DomainFieldDefinition fieldDef = FieldDefinitionNamed("StormEvent_Source") as DomainFieldDefinition;
         (fieldDef.GetAttribute() as StormEventSourceField).Clear();

         fieldDef = FieldDefinitionNamed("StormEventsCollection_ReturnEvent") as DomainFieldDefinition;
         (fieldDef.GetAttribute() as StormEventReturnPeriodField).Clear();

         fieldDef = FieldDefinitionNamed("StormEventAverageIntensityField") as DomainFieldDefinition;
         (fieldDef.GetAttribute() as StormEventAverageIntensityField).Clear();
      }

      /// <summary>
      /// Works on the current Position row; for any other adjustment type the command does nothing.
      /// </summary>
      void HandleOpenClimatology()
      {
         int elementid = ElementIdAt(Position);
         DomainFieldDefinition fieldDef = FieldDefinitionNamed("ClimateAdjustmentType") as DomainFieldDefinition;
         ClimateAdjustmentType type = (ClimateAdjustmentType) fieldDef.GetValueAt(Position);

         if (type == ClimateAdjustmentType.CalculationDefined)
         {
            // Pending edits are committed before the climatology alternative is opened for this
            // element id, so that view sees the current values.
            Commit();
            ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenClimatologyAlternativeAction(elementid, true).Execute();
         }
      }

      /// <summary>
      /// Reads the adjustment type straight from the attribute for the given element id rather than
      /// the current position, so each row is judged by its own type; for example a row with type
      /// CalculationDefined returns true and stays read-only.
      /// </summary>
      bool ConstFieldReadOnlyDelagate(IFieldDefinition fdef, int elementID)
      {
         DomainFieldDefinition fieldDef = FieldDefinitionNamed("ClimateAdjustmentType") as DomainFieldDefinition;
         ClimateAdjustmentType type = (ClimateAdjustmentType)fieldDef.GetAttribute().GetValue(elementID);
         // Read-only for every type except Constant.
         return (type != ClimateAdjustmentType.Constant);
      }

      bool ClimatologyButtonEnabledHandler()
      {
         // Position can fall outside the rows, for example -1 when there is no current row, and
         // then the command is disabled.
         if (Position >= 0 && Position < Count)
         {
            DomainFieldDefinition fieldDef = FieldDefinitionNamed("ClimateAdjustmentType") as DomainFieldDefinition;
            ClimateAdjustmentType type = (ClimateAdjustmentType)fieldDef.GetValueAt(Position);
            return type == ClimateAdjustmentType.CalculationDefined;
         }
         return false;
      }

      /// <summary>
      /// Holds the average intensity field created in InitializeFieldDefinitions.
      /// </summary>
      private StormEventAverageIntensityField m_avgIntensityField = null;

      /// <summary>
      /// Cache for the storm event choice list; null means it will be rebuilt on next request.
      /// </summary>
      private IList m_stormEvents = null;
      /// <summary>
      /// Storm event data keyed by the stored event string; null means it will be fetched again by
      /// the StormEvents property.
      /// </summary>
      private IDictionary<string, StormEventData> m_stormEventData;
      private IField m_fieldLabel;
      private IApplicationModel m_applicationModel;

      private IList m_listColumnDefinitions;
      /// <summary>
      /// Backing field for Committing.
      /// </summary>
      private bool m_boolCommitting;

      IParentFormUIModel m_parentFormUIModel;
      #endregion
   }
}
