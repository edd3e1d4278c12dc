/*
 * Drives the editing grid for logical controls by building the field definitions, choice lists and
 * read-only rules the grid binds to, narrowing the shown control IDs from five filter fields, and
 * copying controls. Filter reads the filter fields' bound values, turns them into a text
 * expression plus a name-to-field map, and hands both, with any control-set ID list, to
 * FilterImpl. The choice and read-only delegates registered in InitializeFieldDefinitions return
 * empty lists or read-only until that method has filled FieldDefinitions. Copy and CopyPartial set
 * IsFullCopy, which InitializeCopiedElement reads to duplicate or share referenced conditions and
 * actions.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Library;
using Syrofen.Water.Forms.Library.Components.LogicalControls;
using Syrofen.Water.Forms.Support.Components.LogicalControls;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;

namespace Syrofen.Water.Forms.EditorModel.Components.LogicalControls
{
   /// <summary>
   /// Presentation definition for the base Idaho logical control type.
   /// </summary>
   public class ControlEditorModel : LogicalControlsEditorModelBase
   {
      #region Members

      /// <summary>
      /// Single-element wrapper around the condition the current control references. GetConditions
      /// rebuilds it on each call, and it is read back through ConditionsWrapper, so it is null
      /// until that delegate has run at least once.
      /// </summary>
      private LogicalControlsModelingElementManagerWrapper m_wrapperConditions;
      /// <summary>
      /// Wrapper for the then-action reference, rebuilt by GetActions around the one selected
      /// action ID each time choices are requested.
      /// </summary>
      private LogicalControlsModelingElementManagerWrapper m_wrapperActions;
      /// <summary>
      /// Wrapper for the else-action reference, rebuilt by GetElseActions. It is kept apart from
      /// the then-action wrapper so the two columns can point at different actions at the same
      /// time.
      /// </summary>
      private LogicalControlsModelingElementManagerWrapper m_wrapperElseActions;

      /// <summary>
      /// Expanded-description fields handed to the wrappers' GetChoices. The choice delegates set
      /// them, and ClearFields sets them back to null before the definitions are rebuilt.
      /// </summary>
      private IField m_fieldConditionsNotes;
      private IField m_fieldActionsNotes;
      private IField m_fieldElseActionsNotes;
      private ControlTypeEnum m_typeNewControl;
      /// <summary>
      /// Cached dropdown lists for the control-type and priority filters. Each is built on the
      /// first request by its ChoiceList method and returned unchanged on later requests.
      /// </summary>
      private IList m_listControlTypeChoices;
      private IList m_listPriorityTypeChoices;
      /// <summary>
      /// When true, Filter creates a timer at its start that logs to SetConditionFilter.log in the
      /// temp folder and disposes it at its end.
      /// </summary>
      private bool m_boolEnableTimings;
      /// <summary>
      /// Timer for a single Filter call. It is created at the start of Filter and paused, flushed,
      /// disposed and set back to null at the end when timings are enabled.
      /// </summary>
      private HmCodeTimer m_codeTimer;

      #endregion

      #region Constructors

      /// <summary>
      /// Initializes a new instance of ControlEditorModel.
      /// </summary>
      /// <param name="amanager"> The modeling manager to be edited.</param>
      /// <param name="anpm"> The numeric presentation manager.</param>
      /// <param name="eventChannel">The event channel to use for editing events.</param>
      /// <param name="aundoManager"> The undo manager to use.</param>
      /// <param name="eventChannelDomain">The event channel to use for domain events.</param>
      /// <param name="afeatureManager">feature manager</param>
      /// <param name="aproject">current project</param>
      /// <param name="eventChannelProject">project event channel</param>
      /// <param name="aapplicationModel">The application model</param>
      /// <returns>A new instance of ControlEditorModel.</returns>
      public ControlEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel eventChannel, DomainElementEventChannel eventChannelDomain, UndoManager aundoManager, IDomainProject aproject, IFeatureManager afeatureManager, IApplicationModel aapplicationModel, IProjectEventChannel eventChannelProject)
         : base("ControlEditorModel", (int)SupportElementType.IdahoControlElementManager, amanager, anpm, eventChannel, eventChannelDomain, aundoManager, aproject, afeatureManager, aapplicationModel, eventChannelProject)
      {}

      #endregion

      #region Methods

      /// <summary>   
      /// Sets the condition filter.  
      /// </summary>
      /// <param name="elementID">The selected condition when "Specific Condition Element" is the condition filter indicated choice</param>   
      public void SetConditionFilter(int elementID)
      {
         // Commit is called before the condition maps are read or changed, the same order
         // SetActionFilter and Filter use.
         Commit();
         // Only a positive value names one condition element. Zero and the negative codes that
         // Filter treats as selection set or condition type leave both maps unchanged.
         if (elementID > 0)
         {
            // An empty current map means the condition dropdown has not produced its entries yet,
            // so its choice delegate is invoked with a null definition and position 0 before the
            // membership check below.
            if (CurrentConditionMap.Count == 0)
            {
               UniqueConditionElementsChoiceList(null, 0);
            }

            // An ID already present in either map is skipped, so repeated calls with the same ID
            // add it at most once.
            if (!CurrentConditionMap.Contains(elementID) && !AdditionalConditionMap.Contains(elementID))
            {
               //Add the ID
               ModelingElementManagerWrapper map = new ModelingElementManagerWrapper(Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager), true, null, Project.Options.ElementIdentifierFormat);

               #region Add Map

               // The entry's display text is the element's Label from the condition manager. The
               // entry is keyed by the element ID in AdditionalConditionMap, and the same ID is
               // appended to AdditionalConditionIDs, so the map and the ID list stay in step.
               IField fieldLabel = Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, (int)SupportElementType.IdahoControlConditionElementManager);
               AdditionalConditionMap[elementID] = new DictionaryEntryEx((string)fieldLabel.GetValue(elementID), elementID, DictionaryEntryExStringType.Key);
               AdditionalConditionIDs.Add(elementID);

               #endregion

            }
         }
      }

      /// <summary>   
      /// Sets the action filter.  
      /// </summary>
      public void SetActionFilter(int elementID)
      {
         // Same sequence as SetConditionFilter, applied to the action maps: commit first, then act
         // only on positive IDs.
         Commit();
         if (elementID > 0)
         {
            // An empty current action map triggers the action dropdown's choice delegate, with a
            // null definition and position 0, before the check for duplicates.
            if (CurrentActionMap.Count == 0)
            {
               UniqueActionElementsChoiceList(null, 0);
            }

            // An ID found in either the current or the additional action map is not added again.
            if (!CurrentActionMap.Contains(elementID) && !AdditionActionMap.Contains(elementID))
            {
               //Add the ID
               ModelingElementManagerWrapper map = new ModelingElementManagerWrapper(Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager), true, null, Project.Options.ElementIdentifierFormat);

               #region Add Map

               // The display text is the action element's Label. The ID keys the new
               // AdditionActionMap entry and is also appended to AdditionalActionIDs.
               IField fieldLabel = Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, (int)SupportElementType.IdahoControlActionElementManager);
               AdditionActionMap[elementID] = new DictionaryEntryEx((string)fieldLabel.GetValue(elementID), elementID, DictionaryEntryExStringType.Key);
               AdditionalActionIDs.Add(elementID);

               #endregion

            }
         }
      }

      /// <summary>
      /// Returns the control set id associated with the current scenario.
      /// </summary>
      /// <returns>The active control set id or -1 if it failed.</returns>
      public int GetControlSetID()
      {
         // The set ID is found in two steps: the active scenario supplies the ID of its
         // Operational alternative, and that ID indexes the system record field of the Operational
         // alternative manager.
         int scenarioIndex = Manager.DomainDataSet.ScenarioManager.ActiveScenarioID;
         IScenario scenario = (IScenario)Manager.DomainDataSet.ScenarioManager.Element(scenarioIndex);

         int operIndex = scenario.AlternativeID("Operational");
         IAlternativeManager operAlternatives = Manager.DomainDataSet.AlternativeManager("Operational");
         IField field = operAlternatives.SystemRecordField("Operational_IdahoControlSetID");
         // Any value that is not a boxed int, null included, yields -1. That is the same value the
         // control-set filter uses for "all".
         if (field.GetValue(operIndex) is int)
         {
            return (int)field.GetValue(operIndex);

         }
         return -1;
      }

      /// <summary>
      /// Performs a filter operation based on the filter sets.
      /// </summary>
      /// <param name="filterOutIDs">Collection of element ids not to include on in the filtered set.</param>
      public override void Filter(HmIDCollection filterOutIDs)
      {
         // Pending edits are committed before the five filter fields' bound values are read below.
         Commit();

         #region Timing Code

         // Timing is optional. When on, the timer is created here and torn down near the end of
         // the method.
         if (EnableTimings)
         {
            CodeTimer = new HmCodeTimer(Path.Combine(Path.GetTempPath(), "SetConditionFilter.log"), "Filter");
            CodeTimer.Start();
         }

         #endregion

         // For the set, type and priority filters, -1 means no restriction; it is their default
         // and the value of the "All" entry. For the condition and action filters, 0 means none
         // and a positive value is an element ID. The comments below mark -20 as the selection
         // set, and any other negative value is a type code with its sign flipped.
         int controlSetID = (int)BindingFieldDefinitionNamed("ControlSetsFilter").Value;
         int controlTypeID = (int)BindingFieldDefinitionNamed("ControlTypeFilter").Value;
         int controlPriorityTypeID = (int)BindingFieldDefinitionNamed("PriorityTypeFilter").Value;
         int conditionElementFilterID = (int)BindingFieldDefinitionNamed("ConditionElementFilter").Value;
         int actionElementFilterID = (int)BindingFieldDefinitionNamed("ActionElementFilter").Value;
         string filterString = String.Empty;
         bool hasFilter = false;
         // The map's keys are the field names that appear in filterString, and each key maps to
         // its field. FilterImpl therefore gets every field the expression names, and adding a
         // name twice simply overwrites the entry.
         IDictionary fields = new Hashtable(2);
         IField fieldControlType = EditableSupportElementField("ControlType");
         IField fieldControlPriority = EditableSupportElementField("ControlPriority");

         // noFilter becomes true once a control set's ID list has been built. This lets FilterImpl
         // run even when no text clause is added. filteredControls stays null when no set is
         // chosen.
         bool noFilter = false;
         HmIDCollection filteredControls = null;
         if (controlSetID > -1)
         {
            ISupportElementManager manager = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoLogicalControlSetElementManager);
            // A set ID that no longer exists takes the else branch. The bound value is reset to
            // -1, so the dropdown falls back to "all", and the other filters proceed as if no set
            // had been chosen.
            if (manager.Exists(controlSetID))
            {
               IField field = manager.SupportElementField("LogicalControlCollection");
               ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)field.GetValue(controlSetID);
               IField innerCollectionField = collectionFieldListManager.Field("LogicalControlCollection_IdahoLogicalControlID");
               filteredControls = new HmIDCollection(collectionFieldListManager.Count);
               // Each row of the set's collection field contributes its control ID. Rows whose
               // value is null or not an int are skipped, so filteredControls can end up shorter
               // than the row count.
               for (int i = 0; i < collectionFieldListManager.Count; i++)
               {
                  object obj = innerCollectionField.GetValue(i);
                  if (obj != null && obj is int)
                  {
                     filteredControls.Add((int)obj);
                  }
               }
               noFilter = true;

               // A set with no usable controls empties both the selection and the displayed IDs,
               // reports zero of Manager.Count to the toolbar, raises ItemsReset and returns
               // without evaluating the other filters.
               if (filteredControls.Count == 0)
               {
                  SelectedIds = filteredControls;
                  ElementIds = filteredControls;
                  InitializePosition();
                  OnControlsFiltered(ControlToolbarType.Controls, filteredControls.Count, Manager.Count, false);
                  OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
                  return;
               }
            }
            else
            {
               // The stale set ID is replaced by -1 on the bound field itself, so the next Filter
               // call no longer looks it up.
               BindingFieldDefinitionNamed("ControlSetsFilter").Value = -1;
               noFilter = false;
            }

         }
         // Text clauses are joined with " AND ", and hasFilter records whether a clause already
         // exists. For example, type 2 and priority 3 give "<type field> = 2 AND <priority field>
         // = 3". Numbers are formatted with the invariant culture, so a culture's grouping or sign
         // symbols never enter the expression.
         if (controlTypeID > -1)
         {
            filterString += fieldControlType.Name + " = " + (controlTypeID).ToString(CultureInfo.InvariantCulture);
            fields[fieldControlType.Name] = fieldControlType;
            hasFilter = true;
         }
         if (controlPriorityTypeID > -1)
         {
            if (hasFilter)
            {
               filterString += " AND ";
            }
            filterString += fieldControlPriority.Name + " = " + controlPriorityTypeID.ToString(CultureInfo.InvariantCulture);
            fields[fieldControlPriority.Name] = fieldControlPriority;
            hasFilter = true;
         }

         // conditionString is the connector placed before the first action clause when earlier
         // clauses exist. It holds " AND " on every path through this method.
         string conditionString = " AND ";
         // A positive value is one specific condition element. GetConditionIDs turns it into the
         // IDs to match against the control's condition reference.
         if (conditionElementFilterID > 0)
         {
            HmIDCollection ids = GetConditionIDs(conditionElementFilterID);
            // When no ID matches, the list is emptied and reset at once. This return also skips
            // FilterImpl, the ControlsFiltered notification and the sort at the end of the method.
            if (ids.Count > 0)
            {
               if (hasFilter)
               {
                  filterString += " AND ";
               }

               IField fieldConditions = EditableSupportElementField("IdahoControl_ControlCondition");
               //Build filter string if necessary

               string filter = " IN (";
               // The list is built by appending every ID but the last followed by ", ", then
               // appending the last one and ")". For IDs 4, 7 and 9 the clause becomes "<condition
               // field> IN (4, 7, 9)". The Count > 0 check above keeps ids[ids.Count - 1] in
               // range.
               for (int i = 0; i < ids.Count - 1; i++)
               {
                  filter += ids[i].ToString(CultureInfo.InvariantCulture) + ", ";
               }
               filter += ids[ids.Count - 1].ToString(CultureInfo.InvariantCulture);
               filter += ")";

               filterString += fieldConditions.Name + filter;
               fields[fieldConditions.Name] = fieldConditions;
               hasFilter = true;
            }
            else
            {
               ElementIds = new HmIDCollection();
               InitializePosition();
               OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
               return;
            }
         }
         else if (Math.Abs(conditionElementFilterID) > 0)
         {
            //Build filter string if necessary
            HmIDCollection ids = null;
            if (conditionElementFilterID == -20)
            {
               //Selection Set
               ids = UniqueValueLibrary.ConditionsFromSelection(FeatureManager, Project, EditableSupportElementField("IdahoControl_ControlCondition"), Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager), GetValidConditionElementTypes());
               conditionString = " AND ";
            }
            else
            {
               //Condition type
               ids = UniqueValueLibrary.ConditionsOfType(Math.Abs(conditionElementFilterID), EditableSupportElementField("IdahoControl_ControlCondition"), Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager));
            }
            // An empty result ends the method with an empty list, exactly as in the
            // specific-element branch.
            if (ids.Count > 0)
            {
               if (hasFilter)
               {
                  filterString += " AND ";
               }

               IField fieldConditions = EditableSupportElementField("IdahoControl_ControlCondition");
               //Build filter string if necessary

               string filter = " IN (";
               // Same IN list construction as above, which is safe because ids has at least one
               // entry here.
               for (int i = 0; i < ids.Count - 1; i++)
               {
                  filter += ids[i].ToString(CultureInfo.InvariantCulture) + ", ";
               }
               filter += ids[ids.Count - 1].ToString(CultureInfo.InvariantCulture);
               filter += ")";

               filterString += fieldConditions.Name + filter;
               fields[fieldConditions.Name] = fieldConditions;
               hasFilter = true;
            }
            else
            {
               ElementIds = new HmIDCollection();
               InitializePosition();
               OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
               return;
            }
         }

         // Action IDs are matched against both the then-action and the else-action references,
         // joined by OR. When earlier clauses exist, the pair is wrapped in parentheses so the OR
         // stays inside the AND chain. With a type clause and IDs 5 and 8, the result reads "<type
         // field> = 2 AND  (<then field> IN (5, 8) OR <else field> IN (5, 8))".
         if (actionElementFilterID > 0)
         {
            HmIDCollection ids = GetActionIDs(actionElementFilterID);
            if (ids.Count > 0)
            {
               if (hasFilter)
               {
                  filterString += conditionString + " (";
               }

               IField fieldThenActions = EditableSupportElementField("IdahoControl_ControlAction");
               IField fieldElseActions = EditableSupportElementField("LogicalType_ElseAction");
               //Build filter string if necessary

               string filter = " IN (";
               for (int i = 0; i < ids.Count - 1; i++)
               {
                  filter += ids[i].ToString(CultureInfo.InvariantCulture) + ", ";
               }
               filter += ids[ids.Count - 1].ToString(CultureInfo.InvariantCulture);
               filter += ")";

               filterString += fieldThenActions.Name + filter + " OR " + fieldElseActions.Name + filter;

               if (hasFilter)
               {
                  filterString += ")";
               }

               // Both reference fields are registered, because the expression names both.
               fields[fieldThenActions.Name] = fieldThenActions;
               fields[fieldElseActions.Name] = fieldElseActions;
               hasFilter = true;
            }
            else
            {
               // No matching action empties the list and returns before FilterImpl and the closing
               // notifications.
               ElementIds = new HmIDCollection();
               InitializePosition();
               OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
               return;
            }
         }
         else if (Math.Abs(actionElementFilterID) > 0)
         {
            //Build filter string if necessary
            HmIDCollection ids = null;
            if (actionElementFilterID == -20)
            {
               //Selection Set
               ids = UniqueValueLibrary.ActionsFromSelection(FeatureManager, Project, EditableSupportElementField("IdahoControl_ControlAction"), Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager), GetValidActionElementTypes());
            }
            else
            {
               //Action type
               ids = UniqueValueLibrary.ActionsOfType(Math.Abs(actionElementFilterID), EditableSupportElementField("IdahoControl_ControlAction"), Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager));
            }
            if (ids.Count > 0)
            {
               if (hasFilter)
               {
                  // This branch writes its connector literally rather than through
                  // conditionString. The parentheses serve the same purpose as in the positive
                  // branch.
                  filterString += " AND  (";
               }

               IField fieldThenActions = EditableSupportElementField("IdahoControl_ControlAction");
               IField fieldElseActions = EditableSupportElementField("LogicalType_ElseAction");
               //Build filter string if necessary

               string filter = " IN (";
               for (int i = 0; i < ids.Count - 1; i++)
               {
                  filter += ids[i].ToString(CultureInfo.InvariantCulture) + ", ";
               }
               filter += ids[ids.Count - 1].ToString(CultureInfo.InvariantCulture);
               filter += ")";

               // The same ID list is applied to both then-actions and else-actions, so a control
               // matches when either reference is in the set.
               filterString += fieldThenActions.Name + filter + " OR " + fieldElseActions.Name + filter;


               if (hasFilter)
               {
                  filterString += ")";
               }

               fields[fieldThenActions.Name] = fieldThenActions;
               fields[fieldElseActions.Name] = fieldElseActions;
               hasFilter = true;
            }
            else
            {
               ElementIds = new HmIDCollection();
               InitializePosition();
               OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
               return;
            }
         }
         // A text clause or a control-set list sends the work to FilterImpl. The set's IDs are
         // passed along, and they are null when no set was chosen.
         if (hasFilter || noFilter)
         {
            FilterImpl(filterString, fields, filteredControls, true);
            if (EnableTimings)
            {
               CodeTimer.Log("Filter executed and UI refreshed");
            }
         }
         else
         {
            // With no criteria at all, the full ID list is rebuilt and the selection cleared.
            // ItemsReset is raised only when the number of IDs changed, so re-running an
            // unfiltered Filter does not reset the view every time.
            int count = ElementIds.Count;
            InitializeElementIds();

            SelectedIds = null;

            if (count != ElementIds.Count)
            {
               OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
            }

            InitializePosition();
            if (EnableTimings)
            {
               CodeTimer.Log("Default IDs used and UI refreshed.");
            }
         }

         #region Timing Code

         // The timer is released and cleared here, so each timed Filter call starts a fresh log
         // session.
         if (EnableTimings)
         {
            CodeTimer.Pause();
            CodeTimer.Flush();
            CodeTimer.Dispose();
            CodeTimer = null;
         }

         #endregion

         // The toolbar receives the shown Count against Manager.Count, together with hasFilter. A
         // filter by control set alone therefore reports false. Sorting is reapplied only when a
         // sort context is set, and the position is reinitialized last, after the list is final.
         OnControlsFiltered(ControlToolbarType.Controls, Count, Manager.Count, hasFilter);
         if (SortContext != null && SortContext.Length > 0)
         {
            ApplySortFilter();
         }
         InitializePosition();
      }

      /// <summary>
      /// Override from base class.  Determines whether an element can currently be copied.
      /// </summary>
      /// <returns> bool</returns>
      /// 
      public override bool CanDuplicate()
      {
         // Duplication needs a current element, so it is allowed only while ElementId is positive.
         return (ElementId > 0);
      }

      /// <summary>
      /// Implementation from IElementEditorModel.
      /// </summary>
      /// <returns>false</returns>
      public override bool IsComposite()
      {
         return false;
      }

      /// <summary>
      /// Copies the specified id from Manager and returns the new id.
      /// </summary>
      /// <param name="aintOriginalId"> The original id to copy.</param>
      /// <returns>
      /// The new copied element's id.
      /// </returns>
      public override int Copy(int aintOriginalId)
      {
         // A full copy duplicates the conditions and actions the control references. The flag is
         // set ahead of base.Copy because InitializeCopiedElement reads it when preparing the new
         // element.
         IsFullCopy = true;
         return base.Copy(aintOriginalId);
      }

      public int CopyPartial(int aintOriginalId)
      {
         // A partial copy leaves the new control pointing at the same condition and action
         // elements as the original.
         IsFullCopy = false;
         return base.Copy(aintOriginalId);
      }

      /// <summary>
      /// Copy mode for the copy in progress. It is written by Copy or CopyPartial and read only by
      /// InitializeCopiedElement.
      /// </summary>
      private bool IsFullCopy { get; set; }

      #endregion

      #region Properties

      /// <summary>
      /// Gets the report type key.
      /// </summary>
      public override string ReportTypeKey
      {
         get
         {
            // The key is looked up in TextManager.Current instead of being a fixed string.
            return TextManager.Current["LogicalControlsSummary"];
         }
      }

      /// <summary>
      /// Override from the base class.  Determines whether its valid to add a new element of the current type.
      /// </summary>
      /// <returns> True</returns>
      public override bool AllowNew
      {
         // This editor allows adding, editing and removing controls unconditionally.
         get
         {
            return true;
         }
      }

      /// <summary>
      /// Override from the base class.  Determines whether its valid to edit an existing
      /// element.
      /// </summary>
      /// <returns> True</returns>
      public override bool AllowEdit
      {
         get
         {
            return true;
         }
      }

      /// <summary>
      /// Override from the base class.  Determines whether its valid to remove and element.
      /// </summary>
      /// <returns> True</returns>
      public override bool AllowRemove
      {
         get
         {
            return true;
         }
      }

      /// <summary>   
      /// Gets or sets the NewControlType.   
      /// </summary>   
      /// <value>The NewControlType.</value>   
      public ControlTypeEnum NewControlType
      {
         get
         {
            return m_typeNewControl;
         }
         set
         {
            m_typeNewControl = value;
         }
      } 

      #endregion

      #region protected methods

      /// <summary>
      /// Initialize newly copied element
      /// </summary>
      /// <param name="id">The new id.</param>
      protected override void InitializeCopiedElement(int id)
      {
         // Base initialization runs first. Then the control type is taken from the current
         // element, ElementId, and the new control is labelled from the LogicalControlLabel text
         // with its own ID, so it never keeps the source's label.
         base.InitializeCopiedElement(id);

         IEditField fieldControlType = EditableSupportElementField("ControlType");
         fieldControlType.SetValue(id, (int)fieldControlType.GetValue(ElementId));

         IEditField fieldLabel = ((IEditField)(Manager.ModelingElementField("Label")));
         fieldLabel.SetValue(id, TextManager.Current["LogicalControlLabel", id.ToString(CultureInfo.InvariantCulture)]);

         // Each of the three references (condition, then action and else action) is handled only
         // when the new control holds a positive ID. In a full copy, condition 12 might be
         // duplicated as 40, given its type and a fresh label, and the control then points at 40.
         IEditField fieldConditions = new SupportReferenceField(EditableSupportElementField("IdahoControl_ControlCondition"));
         if ((int)fieldConditions.GetValue(id) > 0)
         {
            ISupportElementManager manager = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager);
            int newConditionID = IsFullCopy ? manager.Copy((int)fieldConditions.GetValue(id)) : (int)fieldConditions.GetValue(id);
            // On a partial copy, the old and new IDs are the same, so the shared condition keeps
            // its type and label.
            if (IsFullCopy)
            {
               InitializeCopiedConditionElement((int)fieldConditions.GetValue(id), newConditionID);
            }
            fieldConditions.SetValue(id, newConditionID);
         }

         IEditField fieldThenActions = new SupportReferenceField(EditableSupportElementField("IdahoControl_ControlAction"));
         if ((int)fieldThenActions.GetValue(id) > 0)
         {
            ISupportElementManager manager = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager);
            // Then-actions use the action manager with the same full-or-partial rule as the
            // condition, so a full copy gives this reference its own new action.
            int newActionID = IsFullCopy ? manager.Copy((int)fieldThenActions.GetValue(id)) : (int)fieldThenActions.GetValue(id);
            if (IsFullCopy)
            {
               InitializeCopiedActionElement((int)fieldThenActions.GetValue(id), newActionID);
            }
            fieldThenActions.SetValue(id, newActionID);
         }

         IEditField fieldElseActions = new SupportReferenceField(EditableSupportElementField("LogicalType_ElseAction"));
         if ((int)fieldElseActions.GetValue(id) > 0)
         {
            ISupportElementManager manager = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager);
            // The else action is duplicated separately from the then action, so even if both
            // referenced the same action, a full copy produces two new actions.
            int newActionID = IsFullCopy ? manager.Copy((int)fieldElseActions.GetValue(id)) : (int)fieldElseActions.GetValue(id);
            if (IsFullCopy)
            {
               InitializeCopiedActionElement((int)fieldElseActions.GetValue(id), newActionID);
            }
            fieldElseActions.SetValue(id, newActionID);
         }
      }

      /// <summary>
      /// ControlActionType is copied from oldId to id, and the label is then chosen by that type:
      /// SimpleActionLabel or CompositeActionLabel with the new ID. Any other type leaves the label
      /// untouched here.
      /// </summary>
      protected void InitializeCopiedActionElement(int oldId, int id)
      {
         ISupportElementManager manager = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager);
         IEditField fieldType = (IEditField)manager.SupportElementField("ControlActionType");
         fieldType.SetValue(id, (int)fieldType.GetValue(oldId));

         IEditField fieldLabel = (IEditField)(manager.ModelingElementField("Label"));
         switch ((ControlActionTypeEnum)fieldType.GetValue(id))
         {
            case ControlActionTypeEnum.SimpleActionType:
               fieldLabel.SetValue(id, TextManager.Current["SimpleActionLabel", id.ToString(CultureInfo.InvariantCulture)]);
               break;
            case ControlActionTypeEnum.CompositeActionType:
               fieldLabel.SetValue(id, TextManager.Current["CompositeActionLabel", id.ToString(CultureInfo.InvariantCulture)]);
               break;
         }

      }

      /// <summary>
      /// The condition counterpart: ConditionType is copied from oldId, and SimpleConditionLabel or
      /// CompositeConditionLabel is applied with the new ID. Other types keep their label.
      /// </summary>
      protected void InitializeCopiedConditionElement(int oldId, int id)
      {
         ISupportElementManager manager = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager);
         IEditField fieldType = (IEditField)manager.SupportElementField("ConditionType");
         fieldType.SetValue(id, (int)fieldType.GetValue(oldId));

         IEditField fieldLabel = (IEditField)(manager.ModelingElementField("Label"));
         switch ((ConditionTypeEnum)fieldType.GetValue(id))
         {
            case ConditionTypeEnum.SimpleConditionType:
               fieldLabel.SetValue(id, TextManager.Current["SimpleConditionLabel", id.ToString(CultureInfo.InvariantCulture)]);
               break;
            case ConditionTypeEnum.CompositeConditionType:
               fieldLabel.SetValue(id, TextManager.Current["CompositeConditionLabel", id.ToString(CultureInfo.InvariantCulture)]);
               break;
         }
      }

      /// <summary>
      /// Initializes the field definitions.
      /// </summary>
      protected override void InitializeFieldDefinitions()
      {
         // ClearFields runs first so repeated calls rebuild from nothing. Each configuration
         // statement below casts FieldDefinitions[FieldDefinitions.Count - 1], so it must come
         // directly after the Add of the definition it targets. Inserting another Add in between
         // would configure the wrong definition.
         ClearFields();

         IEditField HmField = null;
         IField idField = null;

         DomainFieldDefinition hmfd;

         // Auto Label Columns
         idField = Manager.ModelingElementField("ElementID");
         FieldDefinitions.Add(new DomainFieldDefinition(this, idField, idField.Name, 0));

         HmField = (IEditField)Manager.ModelingElementField("Label");
         FieldDefinitions.Add(NewFieldDefinition(HmField));

         HmField = (IEditField)Manager.ModelingElementField("Notes");
         FieldDefinitions.Add(NewFieldDefinition(HmField));

         // Control Type
         HmField = EditableSupportElementField("ControlType");
         FieldDefinitions.Add(NewFieldDefinition(HmField));

         //Active/Inactive
         IEditField active = new LogicalControlTypeField(HmField, Project.ProjectManager);
         FieldDefinitions.Add(NewFieldDefinition(active));

         // A second definition over ControlType, named with a "2" suffix, presents the value
         // through ControlTypeEnum. The unsuffixed definition is the one
         // ControlTypeFilterChoiceList looks up by name.
         hmfd = new EnumeratedChoiceDomainFieldDefinition(this, HmField, HmField.Name + "2", HmField.DefaultValue, typeof(ControlTypeEnum), "controltype");
         FieldDefinitions.Add(hmfd);

         // Has Priority
         HmField = EditableSupportElementField("LogicalType_HasPriority");
         // HasPriority is locked by GetHasElseReadOnly, the same rule used for HasElse: it is
         // read-only whenever the evaluate-as-simple binding is true.
         FieldDefinitions.Add(NewFieldDefinition(HmField));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetHasElseReadOnly;

         //Description
         HmField = EditableSupportElementField("IdahoControl_ExpandedDescription");
         FieldDefinitions.Add(NewFieldDefinition(HmField));

         // Control Priority
         HmField = EditableSupportElementField("ControlPriority");
         // The priority is pick-only from GetPriorityList and locked by GetPriorityReadOnly. The
         // "2"-suffixed definition below shares the choice list and uses ControlPriorityEnum, but
         // it has no read-only delegate.
         FieldDefinitions.Add(NewFieldDefinition(HmField));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetPriorityReadOnly;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetPriorityList;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

         //Control Priority, Display
         hmfd = new EnumeratedChoiceDomainFieldDefinition(this, HmField, HmField.Name + "2", HmField.DefaultValue, typeof(ControlPriorityEnum), "controlpriority");
         FieldDefinitions.Add(hmfd);
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetPriorityList;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;


         // Condition
         HmField = new SupportReferenceField(EditableSupportElementField("IdahoControl_ControlCondition"));
         // The condition reference is pick-only from GetConditions, which offers only the current
         // selection, with three extra edit commands. ReadOnly is set to false explicitly.
         HmField.Label = "IfConditionLabel";
         hmfd = new ChoiceDomainFieldDefinition(this, HmField, HmField.Name, HmField.DefaultValue);
         FieldDefinitions.Add(hmfd);
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetConditions;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
         ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["newSimpleCondition"], new SimpleCommand(NewSimpleCondition)));
         ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["newCompositeCondition"], new SimpleCommand(NewCompositeCondition)));
         ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["findCondition"], new SimpleCommand(FindCondition)));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = false;

         // Then Actions
         HmField = new SupportReferenceField(EditableSupportElementField("IdahoControl_ControlAction"));
         HmField.Label = "ThenActionLabel";
         hmfd = new ChoiceDomainFieldDefinition(this, HmField, HmField.Name, HmField.DefaultValue);
         FieldDefinitions.Add(hmfd);
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetActions;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
         ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["newSimpleAction"], new SimpleCommand(NewSimpleAction)));
         ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["newCompositeAction"], new SimpleCommand(NewCompositeAction)));
         ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["findAction"], new SimpleCommand(FindAction)));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = false;

         // Has Else
         HmField = EditableSupportElementField("LogicalType_HasElse");
         // HasElse uses the same evaluate-as-simple lock as HasPriority. Its value in turn
         // decides, through GetElseActionReadOnly, whether the else action below can be edited.
         FieldDefinitions.Add(NewFieldDefinition(HmField));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetHasElseReadOnly;

         // Else Action
         HmField = new SupportReferenceField(EditableSupportElementField("LogicalType_ElseAction"));
         HmField.Label = "ElseActionLabel";
         hmfd = new ChoiceDomainFieldDefinition(this, HmField, HmField.Name, HmField.DefaultValue);
         FieldDefinitions.Add(hmfd);
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetElseActions;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetElseActionReadOnly;
         ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["newSimpleAction"], new SimpleCommand(NewSimpleAction)));
         ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["newCompositeAction"], new SimpleCommand(NewCompositeAction)));
         ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["findAction"], new SimpleCommand(FindAction)));


         // Define Description
         HmField = EditableSupportElementField("IdahoControl_DefineDescription");
         FieldDefinitions.Add(NewFieldDefinition(HmField));

         // Description
         ControlDescription = new ControlDescriptionField(EditableSupportElementField("IdahoControl_Description"), EditableSupportElementField("IdahoControl_DefineDescription"));
         // The description field pairs the description with DefineDescription. It is editable only
         // while DefineDescription is true, through GetDescriptionReadOnly.
         FieldDefinitions.Add(NewFieldDefinition(ControlDescription));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetDescriptionReadOnly;

         // Summary
         FieldCollection supportFields = Manager.SupportedFields();
         // The summary map receives every supported field under its name. A later duplicate
         // overwrites an earlier one after a debug trace.
         IDictionary descriptionFieldMap = new Hashtable(supportFields.Count + 4);

         for (int i = 0; i < supportFields.Count; i++)
         {
            if (descriptionFieldMap.Contains(supportFields[i].Name))
            {
               TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "InitizlizeFieldDefinitions", supportFields[i].Name + " already added.");
            }
            descriptionFieldMap[supportFields[i].Name] = supportFields[i];
         }
         // The presentation unit manager is added under "NumericPresentationManager" with
         // Hashtable.Add, which throws on an existing key. No supported field may carry that name.
         descriptionFieldMap.Add("NumericPresentationManager", ((DomainDataSetBase)Manager.DomainDataSet).PresentationUnitManager);

         // Condition summary fields
         ControlConditionSummaryField summaryFieldIf = LogicalControlLibrary.NewControlConditionSummaryField(Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager), true, Manager.DomainDataSet.FieldManager.SupportElementField("ConditionType", (int)SupportElementType.IdahoControlConditionElementManager) as IEditField);

         if (descriptionFieldMap.Contains(summaryFieldIf.Name))
         {
            TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "InitializeFieldDefinitions", summaryFieldIf.Name + " already added.");
         }
         descriptionFieldMap[summaryFieldIf.Name] = summaryFieldIf;


         ConditionSummaryField = LogicalControlLibrary.NewControlConditionSummaryField(Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager), false, Manager.DomainDataSet.FieldManager.SupportElementField("ConditionType", (int)SupportElementType.IdahoControlConditionElementManager) as IEditField);

         if (descriptionFieldMap.Contains(ConditionSummaryField.Name))
         {
            TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "InitializeFieldDefinitions", ConditionSummaryField.Name + " already added.");
         }
         descriptionFieldMap[ConditionSummaryField.Name] = ConditionSummaryField;


         // Action summary fields


         ControlActionSummaryField summaryFieldTheAction = LogicalControlLibrary.NewControlActionSummaryField(Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager),
                                                                                                              true, new ControlActionOperatorField());
         if (descriptionFieldMap.Contains(summaryFieldTheAction.Name))
         {
            TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "InitializeFieldDefinitions", summaryFieldTheAction.Name + " already added.");
         }
         descriptionFieldMap[summaryFieldTheAction.Name] = summaryFieldTheAction;

         ActionSummaryField = LogicalControlLibrary.NewControlActionSummaryField(Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager),
                                                                                                              false, new ControlActionOperatorField());
         if (descriptionFieldMap.Contains(ActionSummaryField.Name))
         {
            TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "InitializeFieldDefinitions", ActionSummaryField.Name + " already added.");
         }
         descriptionFieldMap[ActionSummaryField.Name] = ActionSummaryField;

         // Two control summaries are built over the same map, one with true and one with false.
         // Only the first is marked read-only.
         ControlSummary = new ControlSummaryField(descriptionFieldMap, Manager.DomainDataSet, true);
         FieldDefinitions.Add(NewFieldDefinition(ControlSummary));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

         ControlSummaryNonPrefixed = new ControlSummaryField(descriptionFieldMap, Manager.DomainDataSet, false);
         FieldDefinitions.Add(NewFieldDefinition(ControlSummaryNonPrefixed));

         // Control Set Filter
         HmField = new ControlFilterField("ControlSetsFilter", -1);
         // The five filter fields default to -1 for set, type and priority and to 0 for condition
         // and action, the "no filter" values that Filter checks. Each is pick-only, editable and
         // fed by its own choice delegate, with SupportsNoPositionChoicesDelegate set.
         FieldDefinitions.Add(new ControlFilterChoiceFieldDefinition(this, HmField, HmField.Name, HmField.DefaultValue));
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = ControlSetsFilterChoiceList;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = false;

         // Control Type Filter
         HmField = new ControlFilterField("ControlTypeFilter", -1);
         FieldDefinitions.Add(new ControlFilterChoiceFieldDefinition(this, HmField, HmField.Name, HmField.DefaultValue));
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = ControlTypeFilterChoiceList;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = false;

         // Priority Filter
         HmField = new ControlFilterField("PriorityTypeFilter", -1);
         FieldDefinitions.Add(new ControlFilterChoiceFieldDefinition(this, HmField, HmField.Name, HmField.DefaultValue));
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = PriorityTypeFilterChoiceList;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = false;

         // Condition Filter
         HmField = new ControlFilterField("ConditionElementFilter", 0);
         FieldDefinitions.Add(new ControlFilterChoiceFieldDefinition(this, HmField, HmField.Name, HmField.DefaultValue));
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = UniqueConditionElementsChoiceList;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = false;

         // Action Filter
         HmField = new ControlFilterField("ActionElementFilter", 0);
         FieldDefinitions.Add(new ControlFilterChoiceFieldDefinition(this, HmField, HmField.Name, HmField.DefaultValue));
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = UniqueActionElementsChoiceList;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = false;
      }

      /// <summary>
      /// Clears the fields.
      /// </summary>
      protected override void ClearFields()
      {
         // The note fields are dropped before the base clears the definitions. The choice
         // delegates assign them again the next time choices are requested.
         m_fieldConditionsNotes = null;
         m_fieldActionsNotes = null;
         m_fieldElseActionsNotes = null;
         base.ClearFields();
      }

      /// <summary>
      /// Control type filter dropdown list life-cycle implementation.
      /// </summary>
      /// <param name="fd">Field definition of this dropdown list.</param>
      /// <param name="id">Index number of this field definition</param>
      /// <returns>IList</returns>
      private IList ControlTypeFilterChoiceList(IFieldDefinition fd, int id)
      {

         // The list is built once from ControlType's choices at position 0, with an "All" entry of
         // value -1 inserted first, the value Filter treats as no type restriction. It needs the
         // ControlType definition from InitializeFieldDefinitions, and later calls return the
         // cached list.
         if (ControlTypeChoices == null)
         {
            IChoiceFieldDefinition cfd = (IChoiceFieldDefinition)FieldDefinitionNamed("ControlType");

            IList list = new ArrayList(cfd.GetChoicesAt(0));

            DictionaryEntryEx all = new DictionaryEntryEx(TextManager.Current["AllFilter"], -1, DictionaryEntryExStringType.Key);
            ((ArrayList)list).Insert(0, all);

            ControlTypeChoices = list;
         }

         return ControlTypeChoices;
      }
      /// <summary>
      /// Priority filter dropdown list life-cycle implementation.
      /// </summary>
      /// <param name="fd">Field definition of this dropdown list.</param>
      /// <param name="id">Index number of this field definition</param>
      /// <returns>IList</returns>
      private IList PriorityTypeFilterChoiceList(IFieldDefinition fd, int id)
      {

         // The list is built from ControlPriority's choices, which come from GetPriorityList and
         // vary in length with HasPriority. It is prefixed with "All" at -1 and cached after the
         // first build.
         if (PriorityTypeChoices == null)
         {
            IChoiceFieldDefinition cfd = (IChoiceFieldDefinition)FieldDefinitionNamed("ControlPriority");

            IList list = new ArrayList(cfd.GetChoicesAt(0));

            DictionaryEntryEx all = new DictionaryEntryEx(TextManager.Current["AllFilter"], -1, DictionaryEntryExStringType.Key);
            ((ArrayList)list).Insert(0, all);

            PriorityTypeChoices = list;
         }

         return PriorityTypeChoices;
      }

      private bool GetPriorityReadOnly(IFieldDefinition afd, int aintId)
      {
         // With no definitions yet the field is read-only. Otherwise it is editable only when
         // HasPriority is true and evaluate-as-simple is false. HasPriority true with simple false
         // is editable; HasPriority false, or simple true, is read-only.
         if (FieldDefinitions.Count == 0)
         {
            return true;
         }

         // Retrieve the user settings
         IBindingFieldDefinition hasPriority = BindingFieldDefinitionNamed("LogicalType_HasPriority");
         IBindingFieldDefinition evalAsSimple = BindingFieldDefinitionNamed(LogicalControlTypeField.LogicalControlEvaluateAsSimple);

         return !(bool)hasPriority.Value || (bool)evalAsSimple.Value;
      }

      private bool GetDescriptionReadOnly(IFieldDefinition afd, int aintId)
      {
         if (FieldDefinitions.Count == 0)
         {
            return true;
         }

         // Retrieve the user settings
         IBindingFieldDefinition usesOther = BindingFieldDefinitionNamed("IdahoControl_DefineDescription");

         // The description can be edited only when DefineDescription is true.
         return !(bool)usesOther.Value;
      }

      private IList GetConditions(IFieldDefinition afd, int aintId)
      {
         // Returns an empty list until definitions exist and a row is current.
         if (FieldDefinitions.Count == 0)
         {
            return new ArrayList();
         }

         if (Position < 0)
         {
            return new ArrayList();
         }

         IDomainFieldDefinition domainFD = (IDomainFieldDefinition)afd;
         int selected = (int)domainFD.GetValue(aintId);

         // A selection of 0, or a positive ID the data set no longer has, yields one "none" entry
         // carrying that same value, so the cell shows none without its value changing.
         if (selected == 0 || (selected > 0 && !Manager.DomainDataSet.Exists(selected)))
         {
            IList nameSelectNone = new ArrayList();
            nameSelectNone.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], selected, DictionaryEntryExStringType.Key));

            return nameSelectNone;
         }

         HmIDCollection ids = new HmIDCollection();
         ids.Add(selected);

         // The wrapper and notes field are rebuilt around the single selected ID, so the dropdown
         // lists only the condition already referenced, described by its expanded description and
         // ConditionSummaryField.
         m_wrapperConditions = new LogicalControlsModelingElementManagerWrapper(ids, true, null, "IdahoControlCondition_ExpandedDescription", (int)SupportElementType.IdahoControlConditionElementManager);

         m_fieldConditionsNotes = Manager.DomainDataSet.FieldManager.SupportElementField("IdahoControlCondition_ExpandedDescription", (int)SupportElementType.IdahoControlConditionElementManager);

         return ConditionsWrapper.GetChoices(afd, aintId, ConditionsNotes, ConditionSummaryField);
      }

      private IList GetElseActions(IFieldDefinition afd, int aintId)
      {
         if (FieldDefinitions.Count == 0)
         {
            return new ArrayList();
         }

         if (Position < 0)
         {
            return new ArrayList();
         }

         IDomainFieldDefinition domainFD = (IDomainFieldDefinition)afd;
         int selected = (int)domainFD.GetValue(aintId);

         // The same "none" rule as GetConditions, applied to the else action.
         if (selected == 0 || (selected > 0 && !Manager.DomainDataSet.Exists(selected)))
         {
            IList nameSelectNone = new ArrayList();
            nameSelectNone.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], selected, DictionaryEntryExStringType.Key));

            return nameSelectNone;
         }

         HmIDCollection ids = new HmIDCollection();
         ids.Add(selected);

         // The else wrapper is built over the action manager and shares ActionSummaryField with
         // GetActions, but keeps its own wrapper and notes members.
         m_wrapperElseActions = new LogicalControlsModelingElementManagerWrapper(ids, true, null, "IdahoControlAction_ExpandedDescription", (int)SupportElementType.IdahoControlActionElementManager);

         m_fieldElseActionsNotes = Manager.DomainDataSet.FieldManager.SupportElementField("IdahoControlAction_ExpandedDescription", (int)SupportElementType.IdahoControlActionElementManager);


         return ElseActionsWrapper.GetChoices(afd, aintId, ElseActionNotes, ActionSummaryField);
      }

      private IList GetActions(IFieldDefinition afd, int aintId)
      {
         if (FieldDefinitions.Count == 0)
         {
            return new ArrayList();
         }

         if (Position < 0)
         {
            return new ArrayList();
         }

         IDomainFieldDefinition domainFD = (IDomainFieldDefinition)afd;
         int selected = (int)domainFD.GetValue(aintId);

         if (selected == 0 || (selected > 0 && !Manager.DomainDataSet.Exists(selected)))
         {
            IList nameSelectNone = new ArrayList();
            nameSelectNone.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], selected, DictionaryEntryExStringType.Key));

            return nameSelectNone;
         }

         HmIDCollection ids = new HmIDCollection();
         ids.Add(selected);

         // The then-action list likewise holds only the currently referenced action, with the
         // action expanded description as notes.
         m_wrapperActions = new LogicalControlsModelingElementManagerWrapper(ids, true, null, "IdahoControlAction_ExpandedDescription", (int)SupportElementType.IdahoControlActionElementManager);

         m_fieldActionsNotes = Manager.DomainDataSet.FieldManager.SupportElementField("IdahoControlAction_ExpandedDescription", (int)SupportElementType.IdahoControlActionElementManager);

         return ActionsWrapper.GetChoices(afd, aintId, ActionsNotes, ActionSummaryField);
      }

      private bool GetHasElseReadOnly(IFieldDefinition afd, int aintId)
      {
         if (FieldDefinitions.Count == 0)
         {
            return true;
         }

         // Retrieve the user settings
         IBindingFieldDefinition evalAsSimple = BindingFieldDefinitionNamed(LogicalControlTypeField.LogicalControlEvaluateAsSimple);

         // HasElse and HasPriority are read-only exactly while the evaluate-as-simple binding is
         // true, and read-only before definitions exist.
         return (bool)evalAsSimple.Value;
      }

      private bool GetElseActionReadOnly(IFieldDefinition afd, int aintId)
      {
         if (FieldDefinitions.Count == 0)
         {
            return true;
         }

         // Retrieve the user settings
         IBindingFieldDefinition hasElse = BindingFieldDefinitionNamed("LogicalType_HasElse");
         IBindingFieldDefinition evalAsSimple = BindingFieldDefinitionNamed(LogicalControlTypeField.LogicalControlEvaluateAsSimple);

         // Evaluate-as-simple locks the else action whatever HasElse holds. Otherwise the else
         // action is editable only while HasElse is true.
         if ((bool)evalAsSimple.Value)
         {
            return true;
         }

         if ((bool)hasElse.Value)
         {
            return false;
         }

         return true;
      }

      private IList GetPriorityList(IFieldDefinition afd, int aintId)
      {
         if (FieldDefinitions.Count == 0)
         {
            return new ArrayList();
         }

         // Priorities 1 to 5 are always listed. The text keys are lowercased before lookup.
         IBindingFieldDefinition hasPriority = BindingFieldDefinitionNamed("LogicalType_HasPriority");
         IList choices = new ArrayList(6);
         choices.Add(new DictionaryEntryEx(TextManager.Current["ControlPriority_Priority1Type".ToLowerInvariant()], 1, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(TextManager.Current["ControlPriority_Priority2Type".ToLowerInvariant()], 2, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(TextManager.Current["ControlPriority_Priority3Type".ToLowerInvariant()], 3, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(TextManager.Current["ControlPriority_Priority4Type".ToLowerInvariant()], 4, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(TextManager.Current["ControlPriority_Priority5Type".ToLowerInvariant()], 5, DictionaryEntryExStringType.Key));

         // Without a priority, a default entry with value 0 is inserted first, which gives six
         // entries, the list's initial capacity. With HasPriority true, 0 is not offered.
         if (!(bool)hasPriority.Value)
         {
            ((ArrayList)choices).Insert(0, new DictionaryEntryEx(TextManager.Current["ControlPriority_PriorityDefaultType".ToLowerInvariant()], 0, DictionaryEntryExStringType.Key));
         }

         return choices;
      }

      private void NewSimpleCondition() {}

      private void NewCompositeCondition() {}

      private void FindCondition() {}

      private void NewSimpleAction() {}

      private void NewCompositeAction() {}

      private void FindAction() {}

      #endregion

      #region Private properties

      /// <summary>
      /// These wrapper and note properties return null until the matching Get delegate has run.
      /// Each delegate sets its pair right before calling GetChoices.
      /// </summary>
      private LogicalControlsModelingElementManagerWrapper ConditionsWrapper
      {
         get
         {
            return m_wrapperConditions;
         }
      }

      private LogicalControlsModelingElementManagerWrapper ActionsWrapper
      {
         get
         {
            return m_wrapperActions;
         }
      }

      private LogicalControlsModelingElementManagerWrapper ElseActionsWrapper
      {
         get
         {
            return m_wrapperElseActions;
         }
      }

      private IField ConditionsNotes
      {
         get
         {
            return m_fieldConditionsNotes;
         }
      }

      private IField ActionsNotes
      {
         get
         {
            return m_fieldActionsNotes;
         }
      }

      private IField ElseActionNotes
      {
         get
         {
            return m_fieldElseActionsNotes;
         }
      }

      /// <summary>
      /// Set in InitializeFieldDefinitions from the summary built with false, then handed to the
      /// condition wrapper's GetChoices.
      /// </summary>
      private ControlConditionSummaryField ConditionSummaryField { get; set; }

      private ControlActionSummaryField ActionSummaryField { get; set; }

      /// <summary>
      /// Gets or sets the control type choices.
      /// </summary>
      private IList ControlTypeChoices
      {
         // Null means the control-type filter list has not been built yet.
         get
         {
            return m_listControlTypeChoices;
         }
         set
         {
            m_listControlTypeChoices = value;
         }
      }

      /// <summary>
      /// Gets or sets the priority type choices.
      /// </summary>
      private IList PriorityTypeChoices
      {
         // Null means the priority filter list has not been built yet.
         get
         {
            return m_listPriorityTypeChoices;
         }
         set
         {
            m_listPriorityTypeChoices = value;
         }
      }

      /// <summary>   
      /// Gets or sets a value indicating whether [enable timings].  
      /// </summary>
      /// <value><c>true</c> if [enable timings]; otherwise, <c>false</c>.</value>   
      private bool EnableTimings
      {
         // Checked at the start, middle and end of Filter to decide whether CodeTimer is created,
         // logged to and disposed.
         get
         {
            return m_boolEnableTimings;
         }
         set
         {
            m_boolEnableTimings = value;
         }
      }
      /// <summary>   
      /// Gets or sets the instance of code timer  
      /// </summary>
      /// <value>The code timer instance.</value>   
      private HmCodeTimer CodeTimer
      {
         get
         {
            return m_codeTimer;
         }
         set
         {
            m_codeTimer = value;
         }
      } 

      #endregion
   }
}
