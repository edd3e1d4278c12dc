/*
 * Drives the editor for logical-control conditions: it builds the field definitions the condition
 * forms bind to, narrows the condition list through three filters, labels new and copied
 * conditions, and records what kind of element a simple condition names.
 * InitializeFieldDefinitions must run before Filter, the description callbacks and the filter
 * choice lists, because they all look up definitions and summary fields by name. Filter combines a
 * type clause and an element-id clause into one SQL fragment for FilterImpl, then narrows the
 * result again by control set in memory. Picking an element from the list, the drawing or a search
 * records its element kind and commits. When conditions are modified, the logical controls are
 * notified as well, with a flag that blocks a nested notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls;
using Syrofen.Water.Forms.Library;
using Syrofen.Water.Forms.Library.Components.LogicalControls;
using Syrofen.Water.Forms.Support.Components.LogicalControls;

namespace Syrofen.Water.Forms.EditorModel.Components.LogicalControls
{
   /// <summary>
   /// Presentation definition for the conditions of the logical controls (support element type
   /// IdahoControlCondition): a simple condition compares an element's attribute, the system
   /// demand, the clock time or the time from start with a value; a composite condition joins
   /// other conditions. Its callers are the condition editor, list and tab page user controls and
   /// the water editor model factory; it follows the lines of ControlActionEditorModel.
   /// </summary>
   public class ControlConditionEditorModel : LogicalControlsEditorModelBase
   {
      #region Fields
      /// <summary>
      /// Set through NewConditionType; InitializeNewElement stores it on a new condition, and
      /// InitializeCopiedElement falls back to it when a copy's type cannot be read as an int.
      /// </summary>
      private ConditionTypeEnum m_typeNewCondition;
      /// <summary>
      /// Cache of the type filter's choices, built on the first call to
      /// ConditionTypeFilterChoiceList and not rebuilt afterwards in this class.
      /// </summary>
      private IList m_listConditionTypeFilter;
      /// <summary>
      /// True only while HandleElementsChanged is notifying the logical controls, so that a nested
      /// modified event for conditions does not send the same notification again.
      /// </summary>
      private bool m_boolIsRefreshing;

      /// <summary>
      /// The per-element-type names under which the condition editor binds the compare operator.
      /// </summary>
      private static readonly string[] s_compareOperatorNames = new string[]
      {
         "CompareOperatorPipe", "CompareOperatorPump", "CompareOperatorPressureValve", "CompareOperatorFCV",
         "CompareOperatorTCV", "CompareOperatorGPV", "CompareOperatorNode", "CompareOperatorTank",
         "CompareOperatorHydroTank", "CompareOperatorSurgeTank", "CompareOperatorSystemDemand",
         "CompareOperatorClockTime", "CompareOperatorTimeFromStart"
      };

      /// <summary>
      /// The element's attributes, statuses and values a simple condition can compare.
      /// </summary>
      private static readonly string[] s_conditionFieldNames = new string[]
      {
         "NodeAttribute", "TankAttribute", "HydroTankAttribute", "SurgeTankAttribute",
         "ConditionPipeAttribute", "ControlConditionPipeStatus",
         "ControlConditionPumpAttribute", "ControlConditionPumpStatus",
         "ControlConditionPressureValveAttribute", "ControlConditionFCVAttribute", "ControlConditionTCVAttribute",
         "ControlConditionValveStatus", "ControlConditionGPVAttribute", "ControlConditionGPVStatus",
         "ElementType_Demand", "ElementType_HydraulicGrade", "ElementType_Pressure", "ElementType_TankLevel",
         "ElementType_TankTimeToDrain", "ElementType_TankTimeToFill", "ElementType_TankPercentFull",
         "ElementType_RelativeSpeedFactor", "ElementType_Discharge", "ElementType_HeadlossCoefficient",
         "SystemDemandType_SystemDemand", "TimeFromStartType_TimeFromStart", "ClockTimeType_ClockTime"
      };
      #endregion

      #region Constructors
      public ControlConditionEditorModel(IModelingElementManager amanager,
         NumericPresentationManager anpm,
         DomainElementEventChannel eventChannel,
         DomainElementEventChannel eventChannelDomain,
         UndoManager aundoManager,
         IDomainProject aproject,
         IFeatureManager afeatureManager,
         IApplicationModel aapplicationModel,
         IProjectEventChannel eventChannelProject)
         : base("ControlConditionEditorModel", (int)SupportElementType.IdahoControlConditionElementManager, amanager, anpm, eventChannel, eventChannelDomain, aundoManager, aproject, afeatureManager, aapplicationModel, eventChannelProject)
      {
      }
      #endregion

      #region Public Methods
      /// <summary>
      /// Commits only when a value was edited; -1 means nothing was committed.
      /// </summary>
      public override int Commit()
      {
         if (this.IsEditStatusModified())
         {
            return base.Commit();
         }

         return -1;
      }

      /// <summary>
      /// Filters the conditions by control set, condition type and condition element, then drops
      /// the ids given.
      /// </summary>
      public override void Filter(HmIDCollection ids)
      {
         // The three filter values are unboxed straight to int, so each filter field must hold an
         // int; their "no filter" defaults are -1, -1 and 0.
         int controlSetFltr = (int)BindingFieldDefinitionNamed("ControlSetsFilter").Value;
         int conditionTypeFltr = (int)BindingFieldDefinitionNamed("ConditionTypeFilter").Value;
         int conditionElementFltr = (int)BindingFieldDefinitionNamed("ConditionElementFilter").Value;

         // sql collects a WHERE-style fragment, and addToMap collects every field named in it,
         // keyed by field name, so that FilterImpl can resolve the names.
         string sql = string.Empty;
         bool usefilter = false;
         IDictionary addToMap = new Hashtable(2);

         // -1 is the "All" entry of the type filter.
         if (conditionTypeFltr > -1)
         {
            IField conditionType = SupportElementField("ConditionType");
            // For example, with the type filter at 1, sql becomes the type field's name followed
            // by " = 1".
            sql = conditionType.Name + " = " + conditionTypeFltr.ToString(CultureInfo.InvariantCulture);
            addToMap[conditionType.Name] = conditionType;
            usefilter = true;
         }

         // A positive value is an element id; -20 is "from map selection" and another negative
         // value the negated id of an element type; 0 is no element filter.
         HmIDCollection conditionIds = null;
         // Example: with the element filter at 42, only conditions that name element 42 are kept;
         // at -3, conditions naming any element of type 3 are kept.
         if (conditionElementFltr > 0)
         {
            conditionIds = GetConditionIDs(conditionElementFltr);
         }
         else if (conditionElementFltr == -20)
         {
            conditionIds = UniqueValueLibrary.ConditionsFromSelection(FeatureManager, Project, SupportElementField("ElementType_Element"), (ISupportElementManager)Manager, GetValidConditionElementTypes());
         }
         else if (conditionElementFltr < 0)
         {
            conditionIds = UniqueValueLibrary.ConditionsOfType(Math.Abs(conditionElementFltr), SupportElementField("ElementType_Element"), (ISupportElementManager)Manager);
         }

         if (conditionIds != null)
         {
            // An empty id list returns early: removing the given ids, re-sorting and the final
            // InitializePosition are all skipped.
            if (conditionIds.Count == 0)
            {
               // No condition names the element: the list is empty.
               ElementIds = new HmIDCollection();
               SelectedIds = new HmIDCollection();
               OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
               OnControlsFiltered(ControlToolbarType.Conditions, this.Count, Manager.Count, true);
               return;
            }

            // With type filter 1 and ids {5, 9}, the finished fragment is the type clause followed
            // by " AND (ElementID IN (5, 9))"; without a type filter it is just "ElementID IN (5,
            // 9)".
            if (usefilter)
            {
               sql += " AND (";
            }
            sql += "ElementID IN (";
            // Every id but the last is followed by ", " and the last one closes the list; the
            // early return above guarantees there is at least one id.
            for (int i = 0; i < conditionIds.Count - 1; i++)
            {
               sql += conditionIds[i].ToString(CultureInfo.InvariantCulture) + ", ";
            }
            sql += conditionIds[conditionIds.Count - 1].ToString(CultureInfo.InvariantCulture) + ")";
            if (usefilter)
            {
               sql += ")";
            }
            // The IN clause refers to ElementID, so that field is added to the map for FilterImpl
            // to resolve.
            addToMap["ElementID"] = Manager.ModelingElementField("ElementID");
            usefilter = true;
         }

         if (usefilter)
         {
            // The control-set filter narrows the result of FilterImpl, and it runs only when
            // FilterImpl returns true.
            if (FilterImpl(sql, addToMap, true))
            {
               FilterOnControlSet(controlSetFltr, true);
            }
         }
         else
         {
            // Without an SQL filter, all ids are reloaded, the selection is cleared and only the
            // control set narrows the list; usefilter then reports whether a set was applied.
            int originalCount = ElementIds.Count;
            InitializeElementIds();
            SelectedIds = null;
            usefilter = FilterOnControlSet(controlSetFltr, false);
            // Here FilterOnControlSet does not raise the reset itself, so one is raised only when
            // the number of ids differs from before.
            if (originalCount != ElementIds.Count)
            {
               OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
            }
            InitializePosition();
         }

         if (ids != null)
         {
            // Each given id that is still listed is removed and the others are ignored;
            // SelectedIds is then set to the same collection that remains in ElementIds.
            for (int i = 0; i < ids.Count; i++)
            {
               int position = ElementIds.IndexOf(ids[i]);
               if (position > -1)
               {
                  ElementIds.RemoveAt(position);
               }
            }
            SelectedIds = ElementIds;
         }

         // Reports the shown count against the manager's full count, with usefilter marking
         // whether any filter took effect.
         OnControlsFiltered(ControlToolbarType.Conditions, this.Count, Manager.Count, usefilter);

         // Filtering rebuilds ElementIds, so a sort that is in force is applied again to the new
         // list.
         if (SortContext != null && SortContext.Length != 0)
         {
            ApplySortFilter();
         }

         InitializePosition();
      }

      /// <summary>
      /// A condition can be duplicated when there is a current one that is not composite.
      /// </summary>
      public override bool CanDuplicate()
      {
         // -1 means there is no current condition.
         if (ElementId == -1)
         {
            return false;
         }

         return !IsComposite();
      }

      /// <summary>
      /// Whether the current condition is a composite condition.
      /// </summary>
      public override bool IsComposite()
      {
         if (ElementId == -1)
         {
            return false;
         }

         // The stored type may come back boxed as an int or as the enum, so both forms are
         // checked; any other value counts as not composite.
         object value = SupportElementField("ConditionType").GetValue(ElementId);
         return value is int && (ConditionTypeEnum)(int)value == ConditionTypeEnum.CompositeConditionType
            || value is ConditionTypeEnum && (ConditionTypeEnum)value == ConditionTypeEnum.CompositeConditionType;
      }

      /// <summary>
      /// Rebuilds the summary of the current condition from its values; with refresh, the list
      /// is told to redraw.
      /// </summary>
      public void RefreshSummary(bool refresh)
      {
         int id = ElementId;
         // Ids below 1 have no stored condition, so there is nothing to rebuild.
         if (id < 1)
         {
            return;
         }

         // A null description makes the summary fields start again from their default pattern.
         ControlSummary.SetValue(id, null);
         ControlSummaryNonPrefixed.SetValue(id, null);
         // The values returned here are discarded; these reads are kept for what GetValue does
         // inside the summary fields.
         ControlSummary.GetValue(id);
         ControlSummaryNonPrefixed.GetValue(id);

         if (refresh)
         {
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
         }
      }
      #endregion

      #region Public Properties
      /// <summary>
      /// The report key is the localized text for "LogicalConditionsSummary", not a fixed string.
      /// </summary>
      public override string ReportTypeKey
      {
         get { return TextManager.Current["LogicalConditionsSummary"]; }
      }

      public override bool AllowNew
      {
         get { return true; }
      }

      public override bool AllowEdit
      {
         get { return true; }
      }

      public override bool AllowRemove
      {
         get { return true; }
      }

      /// <summary>
      /// The type (simple or composite) a new condition takes.
      /// </summary>
      public ConditionTypeEnum NewConditionType
      {
         get { return m_typeNewCondition; }
         set { m_typeNewCondition = value; }
      }
      #endregion

      #region Protected Methods
      /// <summary>
      /// A new condition takes the new condition type and its label, and starts with no summary.
      /// </summary>
      protected override void InitializeNewElement(int id)
      {
         // Base initialization runs first; then the type is stored as an int, which IsComposite
         // and InitializeCopiedElement can read back.
         base.InitializeNewElement(id);

         EditableSupportElementField("ConditionType").SetValue(id, (int)NewConditionType);
         // The label comes from the chosen type, not from the stored field: a composite condition
         // with id 12 gets the "CompositeConditionLabel" text formatted with "12".
         EditableModelingElementField("Label").SetValue(id, NewConditionLabel(NewConditionType, id));

         ControlSummaryNonPrefixed.SetValue(id, null);
         ControlSummary.SetValue(id, null);
      }

      protected override void InitializeCopiedElement(int id)
      {
         // Unlike IsComposite, this reads only a boxed int; any other value gives the copy a label
         // for NewConditionType instead.
         object value = SupportElementField("ConditionType").GetValue(id);
         ConditionTypeEnum type = value is int ? (ConditionTypeEnum)(int)value : NewConditionType;
         EditableModelingElementField("Label").SetValue(id, NewConditionLabel(type, id));
      }

      /// <summary>
      /// Labels are set from the type and id when a condition is made or copied.
      /// </summary>
      protected override string NextElementLabel()
      {
         return "";
      }

      protected override void DoSelectionEnded(SelectionEndedEventArgs e)
      {
         // A finished map pick is stored at once.
         Commit();
      }

      protected override void InitializeFieldDefinitions()
      {
         // The definitions are rebuilt from empty, and each cast on
         // FieldDefinitions[FieldDefinitions.Count - 1] applies to the definition added just
         // before it.
         ClearFields();

         IEditField ief = null;

         IField idfield = Manager.ModelingElementField("ElementID");
         FieldDefinitions.Add(new DomainFieldDefinition(this, idfield, idfield.Name, 0));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

         FieldDefinitions.Add(NewFieldDefinition((IEditField)Manager.ModelingElementField("Label")));
         FieldDefinitions.Add(NewFieldDefinition((IEditField)Manager.ModelingElementField("Notes")));

         // The flag for a user-defined description is added before the description itself;
         // GetDescriptionReadonly reads its binding value.
         FieldDefinitions.Add(NewFieldDefinition(EditableSupportElementField("IdahoControlCondition_DefineDescription")));

         ief = EditableSupportElementField("IdahoControlCondition_Description");
         // The id delegate reads ElementId each time it is called, so the description field always
         // works on the current condition.
         ControlDescription = new ControlConditionDescriptionField(
                               delegate { return this.ElementId; },
                               EditableSupportElementField("ConditionType"),
                               ief,
                               EditableSupportElementField("IdahoControlCondition_DefineDescription"));
         // The displayed value goes through GetDescriptionValue, and whether it can be edited is
         // decided per row by GetDescriptionReadonly.
         FieldDefinitions.Add(NewFieldDefinition(ControlDescription));
         ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).GetValueDelegate = new GetValueDelegate(GetDescriptionValue);
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetDescriptionReadonly);

         ief = EditableSupportElementField("ConditionType");
         FieldDefinitions.Add(NewFieldDefinition(ief));
         // The type again as an enumerated choice, for the list's type column.
         FieldDefinitions.Add(new EnumeratedChoiceDomainFieldDefinition(this, ief, ief.Name + "2", ief.DefaultValue, typeof(ConditionTypeEnum), "conditiontype"));

         FieldDefinitions.Add(NewFieldDefinition(EditableSupportElementField("SimpleConditionType")));
         FieldDefinitions.Add(NewFieldDefinition(EditableSupportElementField("ControlConditionElementType")));

         // The element the condition names: picked from the list, from the drawing or by search.
         ief = new ReferenceField(EditableSupportElementField("ElementType_Element"));
         // The element choice is pick-only, shows each entry's Key and stores its Value; the two
         // extra commands run DoElementSelection and FindElement.
         ChoiceDomainFieldDefinition choiceSelectedElement = (ChoiceDomainFieldDefinition)NewFieldDefinition(ief, 0);
         choiceSelectedElement.ChoiceDisplayMember = "Key";
         choiceSelectedElement.ChoiceValueMember = "Value";
         choiceSelectedElement.ChoicesDelegate = new ChoicesDelegate(ConditionElementsChoiceList);
         choiceSelectedElement.PickOnly = true;
         choiceSelectedElement.ExtraEditCommands.Add(new CommandItem(TextManager.Current["SelectElement"], new SimpleCommand(DoElementSelection)));
         choiceSelectedElement.ExtraEditCommands.Add(new CommandItem(TextManager.Current["FindElement"], new SimpleCommand(FindElement)));
         FieldDefinitions.Add(choiceSelectedElement);
         // Kept in the base class's SelectedElementDomainFieldDefinition property in addition to
         // being listed among the definitions.
         SelectedElementDomainFieldDefinition = choiceSelectedElement;

         // The compare operator, and the same operator under the name each element type's panel
         // binds it by.
         ief = EditableSupportElementField("CompareOperator");
         FieldDefinitions.Add(NewFieldDefinition(ief));
         // Each of the 13 names gets its own choice definition over one shared CompareOperator
         // field, so every panel edits the same stored value.
         foreach (string name in s_compareOperatorNames)
         {
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(name, this, (IEnumeratedField)ief));
         }

         // Each of the 27 names is added as a plain definition over the support element field of
         // the same name.
         foreach (string name in s_conditionFieldNames)
         {
            FieldDefinitions.Add(NewFieldDefinition(EditableSupportElementField(name)));
         }

         FieldDefinitions.Add(NewCompositeConditionCollection());

         // Two summary fields are built over the same type field, one with the prefix flag set and
         // one without; both are read-only, and the unprefixed one is also handed to the composite
         // collection.
         ControlSummary = LogicalControlLibrary.NewControlConditionSummaryField(Manager, true, EditableSupportElementField("ConditionType"));
         ControlSummaryNonPrefixed = LogicalControlLibrary.NewControlConditionSummaryField(Manager, false, EditableSupportElementField("ConditionType"));
         FieldDefinitions.Add(NewFieldDefinition(ControlSummary));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
         FieldDefinitions.Add(NewFieldDefinition(ControlSummaryNonPrefixed));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

         // The filters: -1, -1 and 0 are "no filter" for control set, type and element.
         AddFilterFieldDefinition("ControlSetsFilter", -1, new ChoicesDelegate(ControlSetsFilterChoiceList));
         AddFilterFieldDefinition("ConditionTypeFilter", -1, new ChoicesDelegate(ConditionTypeFilterChoiceList));
         AddFilterFieldDefinition("ConditionElementFilter", 0, new ChoicesDelegate(UniqueConditionElementsChoiceList));
      }

      /// <summary>
      /// Records the kind of element a condition names (node, tank, pump, pipe or valve), which
      /// decides the attributes the condition editor offers.
      /// </summary>
      protected override void SetElementTypeForID(int conditionID, int id)
      {
         // The kind is found from the domain element type of the id; when there is no manager for
         // it, or the element does not exist, nothing is stored.
         int typeId = Manager.DomainDataSet.DomainElementTypeID(id);
         IDomainElementManager elMgr = Manager.DomainDataSet.DomainElementManager(typeId);
         if (elMgr == null || !elMgr.Exists(id))
         {
            return;
         }

         int elementType;
         // For example, a hydrant is stored as a node condition and a PSV as a pressure-valve
         // condition.
         switch ((DomainElementType)typeId)
         {
            case DomainElementType.IdahoJunctionElementManager:
            case DomainElementType.IdahoHydrantElementManager:
            case DomainElementType.IdahoReservoirElementManager:
               elementType = (int)ControlConditionElementTypeEnum.ControlConditionNodeType;
               break;
            case DomainElementType.IdahoTankElementManager:
               elementType = (int)ControlConditionElementTypeEnum.ControlConditionTankType;
               break;
            case DomainElementType.HydropneumaticTankElementManager:
               elementType = (int)ControlConditionElementTypeEnum.ControlConditionHydroTankType;
               break;
            case DomainElementType.SurgeTank:
               elementType = (int)ControlConditionElementTypeEnum.ControlConditionSurgeTankType;
               break;
            case DomainElementType.StandardPumpElementManager:
            case DomainElementType.PumpStationElementManager:
               elementType = (int)ControlConditionElementTypeEnum.ControlConditionPumpType;
               break;
            case DomainElementType.IdahoPipeElementManager:
               elementType = (int)ControlConditionElementTypeEnum.ControlConditionPipeType;
               break;
            case DomainElementType.FCVElementManager:
               elementType = (int)ControlConditionElementTypeEnum.ControlConditionFCVType;
               break;
            case DomainElementType.TCVElementManager:
               elementType = (int)ControlConditionElementTypeEnum.ControlConditionTCVType;
               break;
            case DomainElementType.GPVElementManager:
               elementType = (int)ControlConditionElementTypeEnum.ControlConditionGPVType;
               break;
            case DomainElementType.PRVElementManager:
            case DomainElementType.PSVElementManager:
            case DomainElementType.PBVElementManager:
               elementType = (int)ControlConditionElementTypeEnum.ControlConditionPressureValveType;
               break;
            default:
               // Any other kind leaves the condition's element type as it is.
               return;
         }

         EditableSupportElementField("ControlConditionElementType").SetValue(conditionID, elementType);
      }
      #endregion

      #region Event Handlers
      /// <summary>
      /// This model follows changes through HandleElementsChanged.
      /// </summary>
      protected override void Control_ElementsChanged(object sender, DomainElementsChangedEventArgs e) { }

      /// <summary>
      /// A change to the conditions in the list is passed on to the logical controls, whose
      /// summaries show the conditions.
      /// </summary>
      protected override void HandleElementsChanged(object asender, DomainElementsChangedEventArgs e)
      {
         // Events for other element types or other projects are ignored.
         if (e.ElementTypeID != this.ElementTypeID || e.Project != Project)
         {
            return;
         }

         IList indices = ConvertIdsToIndices(e.ElementIds);
         // A modification that touches none of the listed conditions is dropped; other change
         // kinds go on to the base even when nothing matches.
         if (e.ElementChangeType == ElementChangeType.ElementsModified && indices.Count == 0)
         {
            return;
         }

         base.HandleElementsChanged(asender, e);

         // Only a modification with at least one id, and only when no notification is already in
         // progress, tells the logical controls manager with empty id collections.
         if (e.ElementIds.Count > 0 && !m_boolIsRefreshing && e.ElementChangeType == ElementChangeType.ElementsModified)
         {
            m_boolIsRefreshing = true;
            try
            {
               DomainElementEventChannel.NotifyElementsModified((int)SupportElementType.IdahoControlElementManager, new HmIDCollection(), new HmIDCollection(), Project);
            }
            finally
            {
               // The flag is cleared in finally, so an exception while notifying does not leave
               // later notifications blocked.
               m_boolIsRefreshing = false;
            }
         }
      }
      #endregion

      #region Private Methods
      private static string NewConditionLabel(ConditionTypeEnum type, int id)
      {
         // Every type other than composite gets the simple-condition label.
         string key = type == ConditionTypeEnum.CompositeConditionType ? "CompositeConditionLabel" : "SimpleConditionLabel";
         return TextManager.Current[key, id.ToString(CultureInfo.InvariantCulture)];
      }

      private void AddFilterFieldDefinition(string name, int defaultValue, ChoicesDelegate choices)
      {
         // Filter values live in stand-alone ControlFilterField objects holding the given default,
         // not in a stored element field; the definition is pick-only, editable and shows Key
         // while storing Value.
         IEditField ief = new ControlFilterField(name, defaultValue);
         ChoiceDomainFieldDefinition fd = new ControlFilterChoiceFieldDefinition(this, ief, ief.Name, ief.DefaultValue);
         fd.ChoiceDisplayMember = "Key";
         fd.ChoiceValueMember = "Value";
         fd.PickOnly = true;
         fd.ChoicesDelegate = choices;
         fd.SupportsNoPositionChoicesDelegate = true;
         fd.ReadOnly = false;
         FieldDefinitions.Add(fd);
      }

      /// <summary>
      /// The condition types with an "All" entry (-1) on top, built once.
      /// </summary>
      private IList ConditionTypeFilterChoiceList(IFieldDefinition fd, int id)
      {
         if (m_listConditionTypeFilter == null)
         {
            // The choices of ConditionType at position 0 are copied into a new ArrayList, so
            // inserting "All" does not change the source list.
            IChoiceFieldDefinition ifdChoices = (IChoiceFieldDefinition)this.FieldDefinitionNamed("ConditionType");
            ArrayList choices = new ArrayList(ifdChoices.GetChoicesAt(0));
            // The value -1 for "All" is what makes Filter skip the type clause, since that clause
            // is added only for values above -1.
            choices.Insert(0, new DictionaryEntryEx(TextManager.Current["AllFilter"], -1));
            m_listConditionTypeFilter = choices;
         }

         return m_listConditionTypeFilter;
      }

      /// <summary>
      /// The elements a condition may name; reading a set element also records its kind.
      /// </summary>
      private IList ConditionElementsChoiceList(IFieldDefinition fd, int id)
      {
         IField element = SupportElementField("ElementType_Element");
         IList choices = UniqueValueLibrary.GetChoicesFor(element, null, this.Manager, this.Project.Options.ElementIdentifierFormat, null, SupportElementType.IdahoControlConditionElementManager);

         // Only a positive int id on a row that is not new records the element kind; the flag is
         // then cleared, so the first read after creating a condition skips this step and later
         // reads do not.
         object elementId = ((IDomainFieldDefinition)fd).GetValue(id);
         if (elementId is int && (int)elementId > 0 && this.IsNewElement == false)
         {
            SetElementTypeForID(id, (int)elementId);
         }
         IsNewElement = false;

         return choices;
      }

      private void FindElement()
      {
         // The search offers only element types that are valid for a condition, and a single match
         // is selected without asking.
         DomainElementSearchFormModel desfm = new DomainElementSearchFormModel(new HmIDCollection(GetValidConditionElementTypes()), Project);
         DomainElementSearchForm ds = new DomainElementSearchForm(desfm);
         ds.AutoSelectOnSingleResult = true;
         try
         {
            if (FormLibrary.ShowDialog(ds, this, false) == DialogResult.OK)
            {
               // The element kind is recorded first, then the value is set on both the binding and
               // the stored field before committing; the dialog is disposed even if one of these
               // steps throws.
               SetElementTypeForID(ElementId, desfm.SelectedItem);
               ((IBindingFieldDefinition)FieldDefinitionNamed("ElementType_Element")).Value = desfm.SelectedItem;
               EditableSupportElementField("ElementType_Element").SetValue(ElementId, desfm.SelectedItem);
               Commit();
            }
         }
         finally
         {
            ds.Dispose();
         }
      }

      private void DoElementSelection()
      {
         // The map pick ends in DoSelectionEnded, which commits the chosen element.
         this.DoSelectionSinglePick("ElementType_Element", GetValidConditionElementTypes());
      }

      private object GetDescriptionValue(IFieldDefinition aifd, int aintIdOrPosition)
      {
         // The value is read through the definition's attribute by id or position, and it must be
         // a string or null for this cast.
         string descr = (string)((DomainFieldDefinition)aifd).GetAttribute().GetValue(aintIdOrPosition);
         // The stored "text" placeholder shows as an empty description.
         return descr == "text" ? string.Empty : descr;
      }

      private bool GetDescriptionReadonly(IFieldDefinition afd, int aintId)
      {
         // Before the definitions exist, the flag cannot be looked up, so the description stays
         // read-only.
         if (this.FieldDefinitions.Count == 0)
         {
            return true;
         }

         // The description can be edited only when the user defines it.
         return !(bool)BindingFieldDefinitionNamed("IdahoControlCondition_DefineDescription").Value;
      }

      private CollectionDomainFieldDefinition NewCompositeConditionCollection()
      {
         // The table editor receives delegates rather than values, so the manager, the current id
         // and this model are read each time it uses them; any field name it asks for returns the
         // unprefixed summary.
         IEditField cf = EditableSupportElementField("ControlConditionCollection");

         return new CompositeControlConditionCollectionFieldDefinition(cf.Name,
            typeof(CompositeControlConditionTableEditorModel), this, NumericPresentationManager, cf, cf.Name,
            ((ICollectionField)cf).GetEmptyCollectionFieldListManager(),
            new SupportElementManagerDelegate(delegate { return (ISupportElementManager)Manager; }),
            new ElementIdDelegate(delegate { return ElementId; }),
            new FieldDelegate(delegate(string name) { return ControlSummaryNonPrefixed; }),
            new EditorModelDelegate(delegate { return this; }),
            Project);
      }

      /// <summary>
      /// Keeps the conditions used by the controls of the chosen control set; false when no set is
      /// chosen or the set does not exist.
      /// </summary>
      private bool FilterOnControlSet(int controlSetID, bool refresh)
      {
         // -1 and below mean no control set is chosen, and the list is left as it is.
         if (controlSetID <= -1)
         {
            return false;
         }

         ISupportElementManager mgr = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoLogicalControlSetElementManager);
         if (!mgr.Exists(controlSetID))
         {
            return false;
         }

         // Each row of the set's control collection gives a control id, and that control's
         // condition id is looked up; ids that are 0 or not ints are skipped.
         ICollectionFieldListManager flm = (ICollectionFieldListManager)mgr.SupportElementField("LogicalControlCollection").GetValue(controlSetID);
         IField controlIDField = flm.Field("LogicalControlCollection_IdahoLogicalControlID");
         IField conditionField = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager).SupportElementField("IdahoControl_ControlCondition");

         IHmIDToObjectDictionary ids = new HmIDToObjectHashtable(flm.Count);
         for (int i = 0; i < flm.Count; i++)
         {
            object controlID = controlIDField.GetValue(i);
            if (controlID is int && (int)controlID != 0)
            {
               object conditionID = conditionField.GetValue((int)controlID);
               if (conditionID is int && (int)conditionID > 0)
               {
                  // Keyed by condition id, so a condition used by several controls is kept once;
                  // with controls 3 and 4 both using condition 10, only 10 is kept.
                  ids[(int)conditionID] = controlID;
               }
            }
         }

         // The current order of ElementIds is kept, and ids that the set's controls do not use are
         // dropped.
         HmIDCollection newIDs = new HmIDCollection(ElementIds.Count);
         for (int i = 0; i < ElementIds.Count; i++)
         {
            if (ids.Contains(ElementIds[i]))
            {
               newIDs.Add(ElementIds[i]);
            }
         }

         // The position is reset because the list was replaced; a reset event is raised only when
         // refresh is requested.
         ElementIds = newIDs;
         InitializePosition();
         if (refresh)
         {
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
         }

         return true;
      }
      #endregion
   }
}
