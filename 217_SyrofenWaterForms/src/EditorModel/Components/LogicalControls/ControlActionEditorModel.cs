/*
 * Drives the editor grid for control actions, which are support elements that act on pipes,
 * junctions and valves. Field definitions are built once in InitializeFieldDefinitions, and later
 * methods find them again by name: the three filter fields, the action-element choice, the
 * description and the summaries. Filter reads the three filter values and narrows ElementIds
 * through SQL-like filter strings, direct manager selections, or a walk from simple actions to the
 * composite actions that hold them. It then cuts the list to one control set and removes the
 * caller's excluded ids. The rest keeps an action's ElementType in step with the element it
 * targets, commits after element picks, and passes action edits on to the logical controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Drawing;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls;
using Syrofen.Water.Forms.Library;
using Syrofen.Water.Forms.Library.Components.LogicalControls;
using Syrofen.Water.Forms.Support;
using Syrofen.Water.Forms.Support.Components.LogicalControls;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;

#region Using Directives


#endregion

namespace Syrofen.Water.Forms.EditorModel.Components.LogicalControls
{
   #region Enumerations

   #endregion

   /// <summary>
   /// Summary description for ControlActionEditorModel.
   /// </summary>
   /// 
   /// <seealso cref="Syrofen.Water.Forms.EditorModel.Components.LogicalControls.LogicalControlsEditorModelBase"/>
   public class ControlActionEditorModel : LogicalControlsEditorModelBase
   {
      #region Fields
      /// <summary>
      /// Backs NewControlAction; this class only stores and returns the value.
      /// </summary>
      private ControlActionTypeEnum m_controlAction;
      /// <summary>
      /// The element choice list most recently returned by ActionElementsChoiceList, either freshly
      /// built or the cached copy.
      /// </summary>
      private System.Collections.IList m_listActionElementsList;
      private bool m_boolFilteringByType;
      private bool m_boolFilteringByActionElement;
      /// <summary>
      /// Re-entry guard for HandleElementsChanged, set only while it notifies the control manager,
      /// so a change event raised from inside that notification does not start another
      /// notification.
      /// </summary>
      private bool m_boolIsRefreshing;
      #endregion Fields

      #region Constructors
      /// <summary>
      /// Initializes a new instance of the <see cref="ControlActionEditorModel"></see> class.
      /// </summary>
      /// <param name="name">The name of the command that invoked the editor model.</param>
      /// <param name="amanager">The manager that defines the editor model.</param>
      /// <param name="anpm">The model to view events from.</param>
      /// <param name="eventChannel">Domain element event channel.</param>
      /// <param name="eventChannelDomain">Domain element event channel for domain events.</param>
      /// <param name="aundoManager">The undoManager that keeps track of the undo stack.</param>
      /// <param name="aproject">The parent project.</param>
      /// <param name="afeatureManager">the feture manager</param>
      /// <param name="aapplicationModel">The application model.</param>
      /// <param name="eventChannelProject">Channel for the applications project events.</param>
      public ControlActionEditorModel(string name,
         IModelingElementManager amanager,
         NumericPresentationManager anpm,
         DomainElementEventChannel eventChannel,
         DomainElementEventChannel eventChannelDomain,
         UndoManager aundoManager,
         IDomainProject aproject,
         Syrofen.Mapping.Support.IFeatureManager afeatureManager,
         IApplicationModel aapplicationModel,
         IProjectEventChannel eventChannelProject)
         : base(name, (int)SupportElementType.IdahoControlActionElementManager, amanager, anpm, eventChannel, eventChannelDomain, aundoManager, aproject, afeatureManager, aapplicationModel, eventChannelProject)
      {
      }
      #endregion

      #region Public Methods

      /// <summary>
      /// Commit changes made in field definitions
      /// </summary>
      public override int Commit()
      {
         // Only a modified edit state is passed to the base commit.
         if (this.IsEditStatusModified())
         {
            return base.Commit();
         }

         // -1 is returned when there is nothing to commit, so callers can tell "nothing committed"
         // apart from the base result.
         return -1;
      }

      /// <summary>
      /// Filter the logical actions list.
      /// </summary>
      public override void Filter(HmIDCollection ids)
      {
         // Each filter value comes from its binding definition and is cast straight to int.
         // InitializeFieldDefinitions gives them defaults of -1, -1 and 0, which are exactly the
         // "no filter" values tested below.
         int controlSetFltr = (int)BindingFieldDefinitionNamed("ControlSetsFilter").Value;
         int actionTypeFltr = (int)BindingFieldDefinitionNamed("ActionTypeFilter").Value;
         int actionElementFltr = (int)BindingFieldDefinitionNamed("ActionElementFilter").Value;

         // sql and addToMap grow together: each field name placed in the filter string is mapped
         // to its IField so the filter context can resolve it. usefilter records whether any
         // clause was added.
         string sql = string.Empty;
         bool usefilter = false;
         // Only the two ElementID keys or the action-type key are ever stored, so two slots are
         // enough.
         System.Collections.IDictionary addToMap = new Hashtable(2);

         IField actionType = EditableSupportElementField("ControlActionType");

         // A type filter of -1 (the "All" entry built in ActionTypeFilterChoiceList) adds no
         // clause. Any other value adds, for example with 2, "<type field name> = 2".
         if (actionTypeFltr > -1)
         {
            sql = sql + actionType.Name + " = " + actionTypeFltr.ToString(CultureInfo.InvariantCulture);
            addToMap[actionType.Name] = actionType;
            usefilter = true;
         }

         // A positive element filter names one element; GetActionIDs supplies the actions tied to
         // it. If none come back, no clause is added and usefilter keeps its earlier value.
         if (actionElementFltr > 0)
         {
            HmIDCollection actionIds = GetActionIDs(actionElementFltr);
            if (actionIds.Count > 0)
            {
               // When a type clause already exists, the id clause is joined with AND and wrapped
               // in brackets. For type 2 and ids [10, 11, 12] the result is "<type> = 2 AND (<id>
               // IN (10, 11, 12))".
               if (usefilter)
               {
                  sql = sql + " AND (";
               }

               IField fld = ModelingElementField("ElementID");

               string valueSql = " IN (";
               // Writes every id but the last with a trailing comma and space, then closes with
               // the last id and ")". The Count > 0 check above is what keeps actionIds[Count - 1]
               // in range.
               for (int i = 0; i < actionIds.Count - 1; i++)
               {
                  valueSql = valueSql + actionIds[i].ToString(CultureInfo.InvariantCulture) + ", ";
               }
               valueSql = valueSql + actionIds[actionIds.Count - 1].ToString(CultureInfo.InvariantCulture) + ")";
               sql = sql + fld.Name + valueSql;

               if (usefilter)
               {
                  sql += ")";
               }
               // The id field is added to the map only when its clause was really written.
               addToMap[fld.Name] = fld;
               usefilter = true;
            }
         }
         else if (Math.Abs(actionElementFltr) > 0)
         {
            // A negative element filter is a special value. -20 takes actions from the current map
            // selection; any other negative value is turned positive and treated as an element
            // type.
            HmIDCollection actionIds = null;
            // -20 selects by the current feature selection, limited to GetValidActionElementTypes.
            // The filter context built below is not applied to this case's selection.
            if (actionElementFltr == -20)
            {
               // Everything from the selection  Note - the filter context is not used in this case
               actionIds = UniqueValueLibrary.ActionsFromSelection(FeatureManager, Project,
                                                                   SupportElementField("SimpleActionType_Element"), (object)Manager as ISupportElementManager,
                                                                   GetValidActionElementTypes());
            }
            else
            {
               //is a virtual type
               actionIds = UniqueValueLibrary.ActionsOfType(Math.Abs(actionElementFltr),
                                                            SupportElementField("SimpleActionType_Element"), (object)Manager as ISupportElementManager);
            }

            //Default needs to be an empty list of actions
            if (actionIds.Count > 0)
            {
               // This branch selects ids on the spot through the manager, so the string is joined
               // with a bare AND and no brackets, unlike the positive case.
               if (usefilter)
               {
                  sql += " AND ";
               }

               // Here the column is written as the literal "ElementID" rather than a field's Name,
               // and the list uses "," with no space. For ids [4, 9] the clause becomes "ElementID
               // IN (4,9)".
               sql += "ElementID IN (";
               for (int i = 0; i < actionIds.Count - 1; i++)
               {
                  sql = sql + actionIds[i].ToString(CultureInfo.InvariantCulture) + ",";
               }
               sql = sql + actionIds[actionIds.Count - 1].ToString(CultureInfo.InvariantCulture) + ")";

               // The literal key written into the string must map to the modeling ElementID field,
               // so the manager can resolve it.
               addToMap["ElementID"] = Manager.ModelingElementField("ElementID");

               FilterContextCollection context = new FilterContextCollection();
               context.AdditionalFilterStringToFieldsMap = addToMap;
               context.AdditionalFilterSQL = sql;
               // The direct selection replaces both SelectedIds and ElementIds with the same
               // collection instance.
               SelectedIds = (HmIDCollection)((ISelectableManager)Manager).SelectElementIDs(new SortContextCollection(), context);
               ElementIds = SelectedIds;
            }
            else
            {
               //Filter is empty, so blank list
               ElementIds = new HmIDCollection();
               // An empty result from the selection or type lookup leaves an empty grid rather
               // than showing every action.
               SelectedIds = new HmIDCollection();
            }

            // usefilter now depends only on whether anything survived. An empty result returns
            // early after the reset and toolbar events, and skips the control-set and exclusion
            // steps.
            usefilter = ElementIds.Count > 0;

            // The reset event and the toolbar notification go out right away so the grid and the
            // counts show the selection result even when the method returns early.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));

            OnControlsFiltered(ControlToolbarType.Actions, this.Count, Manager.Count, usefilter);
            if (!usefilter)
            {
               return;
            }
         }

         // usefilter is true when any type or element clause was added.
         if (usefilter)
         {
            bool temporalFilterApplied = false;
            // The composite walk is used only when the type filter is 1 and an element filter is
            // set. Every other combination goes through the base FilterImpl with the string and
            // map built above.
            if (actionTypeFltr == 1 && actionElementFltr == 0 ||
                actionTypeFltr != 1)
            {
               temporalFilterApplied = FilterImpl(sql, addToMap, true);
            }
            else
            {
               temporalFilterApplied = FilterCompositeActions(actionElementFltr);
            }

            // The control-set filter runs only when the temporal filter reports success. A false
            // result from FilterImpl or from FilterCompositeActions leaves the list without the
            // control-set cut.
            if (temporalFilterApplied)
            {
               FilterOnControlSet(controlSetFltr, false);
            }
         }
         else
         {
            // With no type or element filter, the full id list is restored first and the control
            // set is applied to it. The count before the restore decides whether a reset event is
            // needed.
            int originalCount = ElementIds.Count;
            // SelectedIds is cleared so no earlier filtered selection is carried over onto the
            // restored list.
            InitializeElementIds();

            SelectedIds = null;
            // FilterOnControlSet returns true only when it really narrowed the list, and that
            // result becomes the flag passed to the toolbar below.
            usefilter = FilterOnControlSet(controlSetFltr, false);
            // If the restore changed how many ids there are, a reset is raised here.
            // FilterOnControlSet is called with refresh false and raises none of its own.
            if (originalCount != ElementIds.Count)
            {
               OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
            }

            InitializePosition();
         }

         // Ids the caller wants hidden are removed after every other filter, so they stay out
         // whatever the filter settings are.
         RemoveFilteredIDs(ids);
         OnControlsFiltered(ControlToolbarType.Actions, this.Count, Manager.Count, usefilter);

         // Re-applies any active sort, because the list reloads above drop it.
         if (SortContext != null && SortContext.Length != 0)
         {
            // listManager.Reload caused sort to be dropped.
            ApplySortFilter();
         }

         // Called again after sorting because the ids may now be in a new order.
         InitializePosition();
      }

      /// <summary>
      /// Determines if the action can be duplicated.  No composite actions
      /// can be duplicated and there must be a current element.
      /// </summary>
      /// 
      /// <returns>
      /// Returns true if there is a current element that is not a composite;
      /// otherwise, false.
      /// </returns>
      public override bool CanDuplicate()
      {
         // An ElementId of -1 means there is no current row.
         if (ElementId == -1)
         {
            return false;
         }

         return !(IsComposite());
      }

      ///<summary>
      /// Whether the implementer is an action composite
      /// </summary>
      public override bool IsComposite()
      {
         // With no current row the answer is false, so CanDuplicate and callers get a plain answer
         // instead of a field read on id -1.
         if (ElementId == -1)
         {
            return false;
         }

         // Reads the stored ControlActionType of the current action and compares it with
         // CompositeActionType.
         IField controlActionTypeField = SupportElementField("ControlActionType");
         return ((ControlActionTypeEnum)controlActionTypeField.GetValue(ElementId)) == ControlActionTypeEnum.CompositeActionType;
      }
      #endregion //Public Methods

      #region Protected Methods
      /// <summary> 
      /// Open the project.
      /// </summary>
      /// 
      /// <param name="apea">The event arguements that reference the application the editor is to be modified for.</param>
      public override void HandleProjectOpened(ProjectEventArgs apea)
      {
         // Adds nothing to the base handling; HandleProjectChanged and HandleProjectClosed below
         // follow the same pattern.
         base.HandleProjectOpened(apea);
      }

      /// <summary>
      /// Project has changed so change the editor model data. Occurs, when a project is renamed.
      /// </summary>
      ///
      /// <param name="apea">The event arguements that reference the application the editor is to be modified for.</param>
      public override void HandleProjectChanged(ProjectEventArgs apea)
      {
         base.HandleProjectChanged(apea);
      }

      /// <summary> 
      /// Close the project.
      /// </summary>
      /// 
      /// <param name="apea">The event arguements that reference the application the editor is to be modified for.</param>
      public override void HandleProjectClosed(ProjectEventArgs apea)
      {
         base.HandleProjectClosed(apea);
      }
      #endregion //Protected Methods

      #region Public Properties

      #region ReportTypeKey
      public override string ReportTypeKey
      {
         // The key is the localized text for the logical actions summary, looked up each time it
         // is read.
         get { return TextManager.Current["LogicalActionsSummary"]; }
      }
      #endregion ReportTypeKey

      #region AllowNew
      public override bool AllowNew
      {
         // Adding, editing and removing actions are always allowed, whatever the current state.
         get { return true; }
      }
      #endregion AllowNew

      #region AllowEdit
      public override bool AllowEdit
      {
         get { return true; }
      }
      #endregion AllowEdit

      #region AllowRemove
      public override bool AllowRemove
      {
         get { return true; }
      }
      #endregion AllowRemove

      /// <summary>
      /// Gets the new control action type.
      /// </summary>
      public ControlActionTypeEnum NewControlAction
      {
         // A plain get and set on m_controlAction with no checks.
         get { return m_controlAction; }
         set { m_controlAction = value; }
      }
      #endregion Public Properties

      #region ConditionsModel
      /// <summary>
      /// Initialize new element.
      /// </summary>
      /// 
      /// <param name="id">ID for new element.</param>
      protected override void InitializeNewElement(int id)
      {
         // After the base set-up, both summary fields of the new id are set to null.
         base.InitializeNewElement(id);

         // Both summary variants are reset so the new action does not show text left over in them.
         ControlSummaryNonPrefixed.SetValue(id, null);
         ControlSummary.SetValue(id, null);
      }

      /// <summary>
      /// Sets the element type of an action from the type of the element it acts on.
      /// </summary>
      /// <param name="actionID">ID of the action.</param>
      /// <param name="id">ID of the element the action acts on.</param>
      protected override void SetElementTypeForID(int actionID, int id)
      {
         // The element manager is chosen from the domain type id of the target element. If that
         // element no longer exists, the action's ElementType is left as it was.
         IDomainElementManager elMgr = Manager.DomainDataSet.DomainElementManager(Manager.DomainDataSet.DomainElementTypeID(id));
         if (elMgr.Exists(id))
         {
            IEditField elementTypefield = EditableSupportElementField("ElementType");
            // Maps the target's domain type onto the action's ElementType. Junctions in either
            // form give JunctionInModel; pipes and reservoirs share the pipe type; PRV, PSV and
            // PBV share the pressure valve type.
            switch ((DomainElementType)Manager.DomainDataSet.DomainElementTypeID(id))
            {
               case DomainElementType.IdahoJunctionElementManager:
               case DomainElementType.JunctionInModel:
                  elementTypefield.SetValue(actionID, ElementTypeEnum.JunctionInModel);
                  break;
               case DomainElementType.IdahoPipeElementManager:
               case DomainElementType.ReservoirInModel:
                  elementTypefield.SetValue(actionID, ElementTypeEnum.ControlActionPipeType);
                  break;
               case DomainElementType.HydraulicCheckValve:
                  elementTypefield.SetValue(actionID, ElementTypeEnum.HydraulicCheckValve);
                  break;
               case DomainElementType.FCVElementManager:
                  elementTypefield.SetValue(actionID, ElementTypeEnum.ControlActionFCVType);
                  break;
               case DomainElementType.PRVElementManager:
               case DomainElementType.PSVElementManager:
               case DomainElementType.PBVElementManager:
                  elementTypefield.SetValue(actionID, ElementTypeEnum.ControlActionPressureValveType);
                  break;
               case DomainElementType.GPVElementManager:
                  elementTypefield.SetValue(actionID, ElementTypeEnum.ControlActionGPVType);
                  break;
               // Any other target type leaves ElementType unchanged and only writes a message to
               // the console.
               default:
                  string debugMessage = "Selected node is '";
                  debugMessage += ((DomainElementType)Manager.DomainDataSet.DomainElementTypeID(id)).ToString();
                  debugMessage += "' which is invalid for an action.";
                  Console.WriteLine(debugMessage);
                  break;
            }
         }
      }

      #endregion ConditionsModel

      #region Protected Methods

      /// <summary>
      /// Handles the selection ended for the map.
      /// </summary>
      /// <param name="e">Arguments for the change.</param>
      protected override void DoSelectionEnded(SelectionEndedEventArgs e)
      {
         // A finished map pick is committed straight away, so the chosen element is stored without
         // a separate save.
         Commit();
      }

      /// <summary>
      /// Builds the choice list of unique action elements for the action element filter.
      /// </summary>
      protected override System.Collections.IList UniqueActionElementsChoiceList(IFieldDefinition fd, int id)
      {
         // AdditionalActionIDs is first extended with pump station choices for the element field,
         // and then passed on, so those entries appear in the filter list.
         IField actionElementField = SupportElementField("SimpleActionType_Element");
         AddPumpStationChoices((IDomainField)actionElementField, AdditionalActionIDs);
         return LogicalControlLibrary.UniqueActionElements(actionElementField,
                                                           Manager,
                                                           Project.Options.ElementIdentifierFormat,
                                                           SupportElementType.IdahoControlActionElementManager,
                                                           (HmiProductBeta)Project.ProjectManager.ApplicationModel.Description.HmiProduct,
                                                           true,
                                                           AdditionalActionIDs);
      }
      #endregion //Protected Methods

      #region Private Methods
      /// <summary>
      /// Build the field definition collection. Sub-classes need to override it or 
      /// invoke the base method if they want to use simple fields.
      /// </summary>
      protected override void InitializeFieldDefinitions()
      {
         // Fields are cleared before any are added. Setters that follow an Add reach the new
         // definition through FieldDefinitions[Count - 1], so no line may be put between an Add
         // and its setters.
         ClearFields();

         IEditField ief = null;

         // The ElementID definition is read-only and is shown before all the others.
         IField idfield = Manager.ModelingElementField("ElementID");
         FieldDefinitions.Add(new DomainFieldDefinition(this, idfield, idfield.Name, 0));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

         ief = (IEditField)Manager.ModelingElementField("Label");
         FieldDefinitions.Add(NewFieldDefinition(ief));

         ief = (IEditField)Manager.ModelingElementField("Notes");
         FieldDefinitions.Add(NewFieldDefinition(ief));

         // The define-description flag is added before the description. GetDescriptionReadonly
         // later reads this flag by name to decide whether the description can be edited.
         ief = EditableSupportElementField("IdahoControlAction_DefineDescription");
         FieldDefinitions.Add(NewFieldDefinition(ief));

         ief = EditableSupportElementField("IdahoControlAction_Description");
         // The description field is built from the current element id (through a delegate), the
         // action type, the stored description and the define flag, so its value can depend on all
         // of them.
         ControlDescription = new ControlActionDescriptionField(
                               delegate { return this.GetElementId(); }, 
                               EditableSupportElementField("ControlActionType"),
                               ief,
                               EditableSupportElementField("IdahoControlAction_DefineDescription"));
         // The delegates set below replace the value read and the read-only test of the definition
         // just added.
         FieldDefinitions.Add(NewFieldDefinition(ControlDescription));
         ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).GetValueDelegate = new GetValueDelegate(GetDescriptionValue);
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetDescriptionReadonly);


         ief = EditableSupportElementField("ControlActionType");
         FieldDefinitions.Add(NewFieldDefinition(ief));
         // ControlActionType is added twice: once plain, and once as an enumerated choice named
         // with a "2" suffix and bound to ControlActionTypeEnum. ActionTypeFilterChoiceList reads
         // its choices from the definition named ControlActionType.
         FieldDefinitions.Add(new EnumeratedChoiceDomainFieldDefinition(this,
                                                                        ief,
                                                                        ief.Name + "2",
                                                                        ief.DefaultValue,
                                                                        typeof(ControlActionTypeEnum),
                                                                        "controlactiontype"));
         ief = EditableSupportElementField("ElementType");
         FieldDefinitions.Add(NewFieldDefinition(ief));

         // The target element is wrapped in a ReferenceField, and its definition is cast to
         // ChoiceDomainFieldDefinition; NewFieldDefinition must return that type for this field.
         ief = new ReferenceField(EditableSupportElementField("SimpleActionType_Element"));
         ChoiceDomainFieldDefinition choiceSelectedElement = (ChoiceDomainFieldDefinition)NewFieldDefinition(ief, 0);
         choiceSelectedElement.ChoiceDisplayMember = "Key";
         choiceSelectedElement.ChoiceValueMember = "Value";
         choiceSelectedElement.ChoicesDelegate = new ChoicesDelegate(ActionElementsChoiceList);
         // Pick-only, so users choose from ActionElementsChoiceList and cannot type free values.
         choiceSelectedElement.PickOnly = true;
         // Two extra edit commands are added: picking on the map (DoElementSelection) and a search
         // dialog (FindElement).
         choiceSelectedElement.ExtraEditCommands.Add(new CommandItem(TextManager.Current["SelectElement"], new SimpleCommand(DoElementSelection)));
         choiceSelectedElement.ExtraEditCommands.Add(new CommandItem(TextManager.Current["FindElement"], new SimpleCommand(FindElement)));
         FieldDefinitions.Add(choiceSelectedElement);
         // The choice definition is also stored in SelectedElementDomainFieldDefinition so other
         // code can reach it directly.
         SelectedElementDomainFieldDefinition = choiceSelectedElement;

         // The operator field is read-only with the default "=". The same instance is passed to
         // both summary fields below.
         ControlActionOperatorField cObj = new ControlActionOperatorField();
         FieldDefinitions.Add(new DomainFieldDefinition(this, cObj, cObj.Name, "="));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

         ief = EditableSupportElementField("PipeAttribute");
         FieldDefinitions.Add(NewFieldDefinition(ief));

         ief = EditableSupportElementField("ActionPipeStatus");
         FieldDefinitions.Add(NewFieldDefinition(ief));

         ief = EditableSupportElementField("PumpAttribute");
         FieldDefinitions.Add(NewFieldDefinition(ief));

         ief = EditableSupportElementField("ActionPumpStatus");
         FieldDefinitions.Add(NewFieldDefinition(ief));

         ief = EditableSupportElementField("ActionPumpSettingType_RelativeSpeedFactor");
         FieldDefinitions.Add(NewFieldDefinition(ief));

			// The pump target pressure and target head settings are added only when the data set
			// supports them, so with other data sets these names are not defined at all.
			if (LogicalControlLibrary.SupportsPumpPressureSettingTargetPressure(this.Manager.DomainDataSet))
			{
				ief = EditableSupportElementField("ActionPumpPressureSettingType_TargetPressure");
				FieldDefinitions.Add(NewFieldDefinition(ief));

				ief = EditableSupportElementField("ActionPumpHeadSettingType_TargetHead");
				FieldDefinitions.Add(NewFieldDefinition(ief));
			}


         ief = EditableSupportElementField("TCVAttribute");
         FieldDefinitions.Add(NewFieldDefinition(ief));

         ief = EditableSupportElementField("TCVStatus");
         FieldDefinitions.Add(NewFieldDefinition(ief));

         ief = EditableSupportElementField("ActionTCVSettingType_HeadlossCoefficient");
         FieldDefinitions.Add(NewFieldDefinition(ief));


         ief = EditableSupportElementField("GPVAttribute");
         FieldDefinitions.Add(NewFieldDefinition(ief));

         ief = EditableSupportElementField("FCVAttribute");
         FieldDefinitions.Add(NewFieldDefinition(ief));

         ief = EditableSupportElementField("ActionFCVSettingType_Discharge");
         FieldDefinitions.Add(NewFieldDefinition(ief));

         ief = EditableSupportElementField("FCVStatus");
         FieldDefinitions.Add(NewFieldDefinition(ief));


         ief = EditableSupportElementField("PRVAttribute");
         FieldDefinitions.Add(NewFieldDefinition(ief));

         ief = EditableSupportElementField("GPVStatus");
         FieldDefinitions.Add(NewFieldDefinition(ief));

         ief = EditableSupportElementField("ActionPressureValveStatus");
         FieldDefinitions.Add(NewFieldDefinition(ief));

         ief = EditableSupportElementField("ActionPressureValveSettingType_HydraulicGrade");
         FieldDefinitions.Add(NewFieldDefinition(ief));

         ief = EditableSupportElementField("ActionPressureValveSettingType_Pressure");
         FieldDefinitions.Add(NewFieldDefinition(ief));

         ief = EditableSupportElementField("IdahoControlAction_ExpandedDescription");
         FieldDefinitions.Add(NewFieldDefinition(ief));

         if (TestUnitPermission.IsTestUnitRunning())
         {
            ief = EditableSupportElementField("ActionPressureValveSettingType_Pressure");
            FieldDefinitions.Add(NewFieldDefinition(ief));
         }

         // The summary is built in two forms from the same operator field: true gives the prefixed
         // text, false the unprefixed one. The composite collection reads the unprefixed one
         // through GetControlSummaryField.
         ControlSummary = LogicalControlLibrary.NewControlActionSummaryField((ISupportElementManager)Manager, true, cObj);
         ControlSummaryNonPrefixed = LogicalControlLibrary.NewControlActionSummaryField((ISupportElementManager)Manager, false, cObj);
         // NewCompositeActionCollection may first add an ActionCollectionCount definition, so that
         // definition ends up before the collection in the list.
         FieldDefinitions.Add(NewCompositeActionCollection());
         FieldDefinitions.Add(NewFieldDefinition(ControlSummary));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
         FieldDefinitions.Add(NewFieldDefinition(ControlSummaryNonPrefixed));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

         // The control-set filter defaults to -1, which FilterOnControlSet reads as no set. Its
         // choices come from ControlSetsFilterChoiceList and may be requested without a current
         // position.
         ief = new ControlFilterField("ControlSetsFilter", -1);
         FieldDefinitions.Add(new ControlFilterChoiceFieldDefinition(this, ief, ief.Name, ief.DefaultValue));
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(ControlSetsFilterChoiceList);
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = false;

         // The action-type filter defaults to -1, the same value as the "All" entry that
         // ActionTypeFilterChoiceList puts first.
         ief = new ControlFilterField("ActionTypeFilter", -1);
         FieldDefinitions.Add(new ControlFilterChoiceFieldDefinition(this, ief, ief.Name, ief.DefaultValue));
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(ActionTypeFilterChoiceList);
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = false;

         // The action-element filter defaults to 0, which Filter reads as no element filter.
         // Positive and negative values start the two element branches.
         ief = new ControlFilterField("ActionElementFilter", 0);
         FieldDefinitions.Add(new ControlFilterChoiceFieldDefinition(this, ief, ief.Name, ief.DefaultValue));
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(UniqueActionElementsChoiceList);
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = false;
      }
      #endregion Private Methods

      #region Event Handlers
      /// <summary>
      /// Empty on purpose, so the base reaction to control element changes does not run for this
      /// editor.
      /// </summary>
      protected override void Control_ElementsChanged(object sender, DomainElementsChangedEventArgs e) { }

      /// <summary>
      /// Handles changes of control actions and lets the logical controls know about modifications.
      /// </summary>
      protected override void HandleElementsChanged(object asender, DomainElementsChangedEventArgs e)
      {
         // Events for other element types or other projects are ignored.
         if (e.ElementTypeID != this.ElementTypeID)
         {
            return;
         }

         if (e.Project != Project)
         {
            return;
         }

         // A modification that touches none of the ids in the current list is dropped before the
         // base handler runs. Adds and removals always go through.
         IList indices = ConvertIdsToIndices(e.ElementIds);
         if (e.ElementChangeType == ElementChangeType.ElementsModified && indices.Count == 0)
         {
            return;
         }

         // The base handler runs before the control notification, so this editor's own state is
         // current first.
         base.HandleElementsChanged(asender, e);

         // The flag is set inside try and cleared in finally, so it is reset even when the
         // notification throws.
         if (e.ElementIds.Count > 0 && !m_boolIsRefreshing)
         {
            m_boolIsRefreshing = true;
            try
            {
               if (e.ElementChangeType == ElementChangeType.ElementsModified)
               {
                  HmIDCollection fieldIds = new HmIDCollection();
                  HmIDCollection controlIds = new HmIDCollection();
                  // Logical controls are told they were modified, passing empty control and field
                  // id collections rather than particular ids.
                  DomainElementEventChannel.NotifyElementsModified((int)SupportElementType.IdahoControlElementManager, controlIds, fieldIds, Project);
               }
            }
            finally
            {
               m_boolIsRefreshing = false;
            }
         }
      }

      #endregion Event Handlers

      #region Private Methods

      private void RemoveFilteredIDs(HmIDCollection filterOutIDs)
      {
         // The dictionary gives quick membership tests. The ids in ElementIds must be unique,
         // because Dictionary.Add throws on a repeated key.
         IDictionary<int, int> idPosition = new Dictionary<int, int>(ElementIds.Count);
         for (int index = 0; index < ElementIds.Count; index++)
         {
            idPosition.Add(ElementIds[index], index);
         }

         // The position stored in the dictionary goes stale once an earlier item has been removed,
         // so the current index is found again with IndexOf before each removal.
         for (int i = 0; i < filterOutIDs.Count; i++)
         {
            if (idPosition.ContainsKey(filterOutIDs[i]))
            {
               // For example, with ElementIds [5, 6, 7] and filterOutIDs [5, 7], 5 is removed at
               // index 0, and then 7 is found at index 1, not the stored 2.
               int position = ElementIds.IndexOf(filterOutIDs[i]);
               if (position > -1)
               {
                  ElementIds.RemoveAt(position);
               }
            }
         }
         // SelectedIds and ElementIds now refer to the same collection instance.
         SelectedIds = ElementIds;
      }

      private bool FilterOnControlSet(int controlSetID, bool refresh)
      {
         // A set id of -1, or an id with no matching set, returns false and leaves ElementIds
         // untouched.
         if (controlSetID > -1)
         {
            ISupportElementManager mgr = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoLogicalControlSetElementManager);
            if (mgr.Exists(controlSetID))
            {
               IField controlCollectionField = mgr.SupportElementField("LogicalControlCollection");
               // The set's LogicalControlCollection rows give the ids of the controls in it. Each
               // row is read by its row index i.
               ICollectionFieldListManager flm = (ICollectionFieldListManager)controlCollectionField.GetValue(controlSetID);

               IField controlIDField = flm.Field("LogicalControlCollection_IdahoLogicalControlID");
               IHmIDToObjectDictionary ids = new HmIDToObjectHashtable(flm.Count);

               ISupportElementManager smgr = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager);
               IField actionField = smgr.SupportElementField("IdahoControl_ControlAction");
               IField controlTypeField = smgr.SupportElementField("ControlType");
               IField hasElseField = smgr.SupportElementField("LogicalType_HasElse");
               IField elseActionField = smgr.SupportElementField("LogicalType_ElseAction");

               // Collects every action that a control in the set uses: the main action of each
               // control and, for logical controls that have an else branch, the else action. Only
               // positive ids are kept.
               for (int i = 0; i < flm.Count; i++)
               {
                  int controlID = 0;
                  // A row whose value is not an int is read as control id 0 and skipped.
                  object obj = controlIDField.GetValue(i);
                  if (obj != null && obj is int)
                  {
                     controlID = (int)obj;
                  }
                  if (controlID != 0)
                  {
                     object actionIDObj = actionField.GetValue(controlID);

                     // The main action is stored whatever the control type. The value stored is
                     // the control id, but only the keys are used below.
                     if (actionIDObj is int && (int)actionIDObj > 0)
                     {
                        int actionID = (int)actionIDObj;
                        ids[actionID] = controlID;
                     }

                     // Only LogicalType controls are checked for an else action; other types add
                     // nothing more.
                     ControlTypeEnum controlType = (ControlTypeEnum)controlTypeField.GetValue(controlID);
                     switch (controlType)
                     {
                        case ControlTypeEnum.LogicalType:
                           bool hasElse = (bool)hasElseField.GetValue(controlID);
                           if (hasElse)
                           {
                              object elseActionIDObj = elseActionField.GetValue(controlID);
                              if (elseActionIDObj is int && (int)elseActionIDObj > 0)
                              {
                                 int elseActionID = (int)elseActionIDObj;
                                 ids[elseActionID] = controlID;
                              }
                           }
                           break;
                     }
                  }
               }

               // Keeps the existing order of ElementIds and drops what the set does not use. For
               // example, with actions 20 and 22 in the set and ElementIds [20, 23, 22], the
               // result is [20, 22].
               HmIDCollection newIDs = new HmIDCollection(ElementIds.Count);
               for (int i = 0; i < ElementIds.Count; i++)
               {
                  int id = ElementIds[i];
                  if (ids.Contains(id))
                  {
                     newIDs.Add(id);
                  }
               }

               ElementIds = newIDs;
               InitializePosition();

               // Callers that raise their own reset pass refresh false.
               if (refresh)
               {
                  OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
               }

               return true;
            }
         }

         // False tells Filter that no control-set cut was made.
         return false;
      }

      #region ActionTypeFilterChoiceList

      /// <summary>
      /// Cache for the action-type filter choices. It is filled on first request and not rebuilt
      /// afterwards.
      /// </summary>
      private System.Collections.IList m_listActionTypeFilter;
      private IList ActionTypeFilterChoices
      {
         get { return m_listActionTypeFilter; }
         set { m_listActionTypeFilter = value; }
      }

      private System.Collections.IList ActionTypeFilterChoiceList(IFieldDefinition fd, int id)
      {
         // Built once from the choices of the ControlActionType definition at position 0.
         if (ActionTypeFilterChoices == null)
         {
            IChoiceFieldDefinition ifdChoices = (IChoiceFieldDefinition)this.FieldDefinitionNamed("ControlActionType");
            // The choices are copied into a new ArrayList, so inserting the "All" entry does not
            // change the list of the type field itself.
            IList listChoicesClone = new ArrayList(ifdChoices.GetChoicesAt(0));
            // The "All" entry has value -1, which Filter reads as no type filter.
            DictionaryEntryEx allEntry = new DictionaryEntryEx(TextManager.Current["AllFilter"], -1);
            ((ArrayList)listChoicesClone).Insert(0, allEntry);
            ActionTypeFilterChoices = listChoicesClone;
         }

         return ActionTypeFilterChoices;
      }
      #endregion ActionTypeFilterChoiceList

      #region ActionElementsChoiceList

      private System.Collections.IList m_listActionElements;

      private bool FilteringByType { get { return m_boolFilteringByType; } set { m_boolFilteringByType = value; } }
      private bool FilteringByActionElement { get { return m_boolFilteringByActionElement; } set { m_boolFilteringByActionElement = value; } }

      /// <summary>
      /// Supplies the choices for the target-element field and, as a side effect, updates
      /// ElementType from the element the action currently holds.
      /// </summary>
      private IList ActionElementsChoiceList(IFieldDefinition fd, int id)
      {
         IField isef = EditableSupportElementField("SimpleActionType_Element");

         // Before clean-up the list is built again on every call. After clean-up it is built once,
         // kept in m_listActionElements, and reused.
         if (this.IsPostCleanUp == false)
         {
            m_listActionElementsList = UniqueValueLibrary.GetChoicesFor(isef, null, this.Manager, this.Project.Options.ElementIdentifierFormat, null, SupportElementType.IdahoControlActionElementManager);
         }
         else
         {
            if (m_listActionElements == null)
            {
               m_listActionElements = UniqueValueLibrary.GetChoicesFor(isef, null, this.Manager, this.Project.Options.ElementIdentifierFormat, null, SupportElementType.IdahoControlActionElementManager);
            }

            m_listActionElementsList = m_listActionElements;
         }

         // If the field holds a positive element id and this is not a new element, ElementType is
         // set from that element. Here id is the action's id.
         object oActionId = ((IDomainFieldDefinition)fd).GetValue(id);

         if (oActionId != null && oActionId is int && (int)oActionId > 0 && this.IsNewElement == false)
         {
            SetElementTypeForID(id, (int)oActionId);
         }

         // IsNewElement is cleared after every call, so only the first request for a new element
         // skips the ElementType update.
         IsNewElement = false;

         return m_listActionElementsList;
      }
      #endregion ActionElementsChoiceList

      private void UpdateControlActions(HmIDCollection aids)
      {
         bool modified = false;

         try
         {
            IField ctf = SupportElementField("ControlActionType");
            IEditField sae = EditableSupportElementField("SimpleActionType_Element");
            IDomainFieldDefinition idfd = (IDomainFieldDefinition)FieldDefinitionNamed("SimpleActionType_Element");

            for (int i = 0; i < Count; i++)
            {
               int anID = this.ElementIdAt(i);
               ControlActionTypeEnum cat = (ControlActionTypeEnum)ctf.GetValue(anID);
               if (cat == ControlActionTypeEnum.SimpleActionType)
               {
                  object oID = sae.GetValue(anID);
                  if (oID != null && oID != DBNull.Value && aids.IndexOf((int)oID) > -1)
                  {
                     idfd.SetValue(anID, DBNull.Value);
                     modified = true;
                  }
               }
            }
         }
         finally
         {
            if (modified)
            {
               Commit();
            }
         }
      }

      private IList GetSelectedElement(IFieldDefinition afd, int aintIndex)
      {
         if ((this.FieldDefinitions.Count == 0))
         {
            return new ArrayList();
         }

         IList il = new ArrayList(1);
         if (afd is IPositioningFieldDefinition)
         {
            IPositioningFieldDefinition ipfd = (IPositioningFieldDefinition)afd;
            object o = ipfd.GetValueAt(GetPositionFromId(aintIndex));
            if (o != null && o is int)
            {
               int elementId = (int)o;
               IDomainElementManager managerForElement = Manager.DomainDataSet.DomainElementManager(Manager.DomainDataSet.DomainElementTypeID(elementId));
               if (managerForElement.Exists(elementId))
               {
                  IEditField ef = EditableSupportElementField("ElementType");
                  switch ((DomainElementType)Manager.DomainDataSet.DomainElementTypeID(elementId))
                  {
                     case DomainElementType.IdahoJunctionElementManager:
                     case DomainElementType.JunctionInModel:
                        ef.SetValue(ElementId, ElementTypeEnum.JunctionInModel);
                        break;
                     case DomainElementType.IdahoPipeElementManager:
                     case DomainElementType.ReservoirInModel:
                        ef.SetValue(ElementId, ElementTypeEnum.ControlActionPipeType);
                        break;
                     case DomainElementType.HydraulicCheckValve:
                        ef.SetValue(ElementId, ElementTypeEnum.HydraulicCheckValve);
                        break;
                     case DomainElementType.FCVElementManager:
                        ef.SetValue(ElementId, ElementTypeEnum.ControlActionFCVType);
                        break;
                     case DomainElementType.PRVElementManager:
                     case DomainElementType.PSVElementManager:
                     case DomainElementType.PBVElementManager:
                        ef.SetValue(ElementId, ElementTypeEnum.ControlActionPressureValveType);
                        break;
                     case DomainElementType.GPVElementManager:
                        ef.SetValue(ElementId, ElementTypeEnum.ControlActionGPVType);
                        break;
                     default:
                        break;
                  }

                  ModelingElementManagerWrapper mmw = new ModelingElementManagerWrapper(managerForElement, true, null, Project.Options.ElementIdentifierFormat);
                  IField label = managerForElement.ModelingElementField("Label");
                  il.Add(NewFactoryChoiceListElement(
                                mmw.DisplayLabel(elementId, (string)label.GetValue(elementId)), elementId));
               }
            }
            else
            {
               il.Add(NewFactoryChoiceListElement(TextManager.Current["noneWithBrackets"], DBNull.Value));
            }
         }
         return il;
      }

      private void FindElement()
      {
         // The search is limited to the element types that actions may target.
         int[] validActionElementTypes = GetValidActionElementTypes();

         HmIDCollection domainTypesToSearch = new HmIDCollection(validActionElementTypes);
         if (domainTypesToSearch != null)
         {
            DomainElementSearchFormModel desfm = new DomainElementSearchFormModel(domainTypesToSearch, Project);
            DomainElementSearchForm ds = new DomainElementSearchForm(desfm);
            ds.AutoSelectOnSingleResult = true;
            try
            {

               // Changes are made only when the dialog returns OK. A cancel leaves the action as
               // it was.
               if (FormLibrary.ShowDialog(ds, this, false) == DialogResult.OK)
               {

                  // ElementType is set first from the found element. The binding value and the
                  // stored field then receive the same id before the commit.
                  SetElementTypeForID(ElementId, desfm.SelectedItem);

                  IBindingFieldDefinition ibfd = (IBindingFieldDefinition)FieldDefinitionNamed("SimpleActionType_Element");
                  ibfd.Value = desfm.SelectedItem;
                  IEditField sae = EditableSupportElementField("SimpleActionType_Element");
                  sae.SetValue(ElementId, desfm.SelectedItem);
                  // Committed at once, the same way DoSelectionEnded commits a map pick.
                  Commit();
               }
            }
            finally
            {
               // The dialog is disposed in finally, so it is released whether the dialog closes
               // normally or throws.
               ds.Dispose();
            }
         }
      }

      /// <summary>
      /// Do a single pick selection for any element.
      /// </summary>
      private void DoElementSelection()
      {
         // The element types that can be picked depend on the product. The first three product
         // values listed allow only pipes and junctions; every other product also allows check
         // valves, flow, general purpose and pressure valves, and reservoirs.
         int[] filteredTypes = null;
         switch ((HmiProductBeta)Project.ProjectManager.ApplicationModel.Description.HmiProduct)
         {
            case HmiProductBeta.WaterCAD:
            case HmiProductBeta.Hammer:
            case HmiProductBeta.HAMMERLITE:
               filteredTypes = new int[] { (int)DomainElementType.IdahoPipeElementManager, (int)DomainElementType.IdahoJunctionElementManager };
               break;
            default:
               filteredTypes = new int[] { 
               (int)DomainElementType.IdahoPipeElementManager, 
               (int)DomainElementType.JunctionInModel,
               (int)DomainElementType.HydraulicCheckValve, 
               (int)DomainElementType.FCVElementManager,
               (int)DomainElementType.GPVElementManager,
               (int)DomainElementType.PRVElementManager, 
               (int)DomainElementType.PSVElementManager,
               (int)DomainElementType.PBVElementManager, 
               (int)DomainElementType.ReservoirInModel
               };
               break;
         }

         // The single pick writes into SimpleActionType_Element, limited to the types chosen
         // above.
         this.DoSelectionSinglePick("SimpleActionType_Element", filteredTypes);
      }

      private object GetDescriptionValue(IFieldDefinition aifd, int aintIdOrPosition)
      {
         string descr = (string)((DomainFieldDefinition)aifd).GetAttribute().GetValue(aintIdOrPosition);
         // The stored text "text" is shown as an empty string; any other value, null included, is
         // passed through unchanged.
         if (descr == "text")
         {
            descr = string.Empty;
         }

         return descr;
      }

      /// <summary>
      ///  Returns the read only state of the description field.
      /// </summary>
      /// <param name="afd">The definition of the description field.</param>
      /// <param name="aintId">ID of the element.</param>
      /// <returns>True if the description is not user defined; otherwise, false.</returns>
      private bool GetDescriptionReadonly(IFieldDefinition afd, int aintId)
      {
         // Before the definitions exist the description is read-only, since the flag definition
         // cannot be looked up yet.
         if ((this.FieldDefinitions.Count == 0))
         {
            return true;
         }

         // The description can be edited only while the define-description binding holds true. The
         // cast to bool means that value must not be null.
         IBindingFieldDefinition ibfd = BindingFieldDefinitionNamed("IdahoControlAction_DefineDescription");
         return !(bool)ibfd.Value;
      }

      /// <summary>
      /// Builds the composite action collection definition. It uses a sub-editor of type
      /// CompositeControlActionTableEditorModel and reaches back to this editor through delegates
      /// for its manager, current id, summary field and the editor itself.
      /// </summary>
      private CollectionDomainFieldDefinition NewCompositeActionCollection()
      {
         IEditField cf = EditableSupportElementField("ActionCollection");

         CompositeControlActionCollectionFieldDefinition ccactfd = new CompositeControlActionCollectionFieldDefinition(cf.Name,
            typeof(CompositeControlActionTableEditorModel), this, NumericPresentationManager, cf, cf.Name,
            ((ICollectionField)cf).GetEmptyCollectionFieldListManager(),
            new SupportElementManagerDelegate(GetControlActionManager),
            new ElementIdDelegate(GetElementId),
            new FieldDelegate(GetControlSummaryField),
            new EditorModelDelegate(GetEditorModel),
            Project);

         // ActionCollectionCount is added only if no definition with that name exists yet. It is
         // added here, before the caller adds the collection returned below.
         if (this.FieldDefinitionNamed("ActionCollectionCount") == null)
         {
            IField field = ((ISupportElementManager)Manager).SupportElementField("ActionCollectionCount");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, new FieldDelegate(GetField), field.Name));
         }

         // The caller adds the returned definition; this method adds only the count definition.
         return ccactfd;
      }

      /// <summary>
      /// Resolves names for the ActionCollectionCount definition by looking up support element
      /// fields of this manager.
      /// </summary>
      private IField GetField(string name)
      {
         return SupportElementField(name);
      }

      /// <summary>
      /// Delegate target giving the collection definition this editor's manager as a support
      /// element manager.
      /// </summary>
      private ISupportElementManager GetControlActionManager()
      {
         return (ISupportElementManager)Manager;
      }

      /// <summary>
      /// Delegate target, so the description field and the collection always read the current
      /// ElementId rather than a copy taken when they were built.
      /// </summary>
      private int GetElementId()
      {
         return ElementId;
      }

      /// <summary>
      /// Delegate target that hands this editor model to the composite collection definition.
      /// </summary>
      private IDomainElementEditorModel GetEditorModel()
      {
         return this;
      }

      /// <summary>
      /// The name is ignored; the unprefixed summary is always returned.
      /// </summary>
      private IField GetControlSummaryField(string astringName)
      {
         return ControlSummaryNonPrefixed;
      }

      /// <summary>
      /// Finds the actions whose collections contain a simple action that targets the given
      /// element, and makes them the list. This is done in three steps: select simple actions, load
      /// collection rows that name them, and select the owners of those rows again.
      /// </summary>
      private bool FilterCompositeActions(int actionElementID)
      {
         bool filterOk = true;

         try
         {
            IField ctf = EditableSupportElementField("ControlActionType");
            IField sae = EditableSupportElementField("SimpleActionType_Element");

            IDictionary filterMap = new Hashtable(2);
            filterMap[ctf.Name] = ctf;
            filterMap[sae.Name] = sae;

            // Step one: actions whose type is 0 and whose target is the given element. For element
            // 12 the clause is "<type> = 0 AND <element> IN (12)".
            string filterSql = string.Empty;
            filterSql = filterSql + ctf.Name + " = 0 AND ";
            filterSql = filterSql + sae.Name + " IN (" + actionElementID.ToString(CultureInfo.InvariantCulture) + ")";

            FilterContextCollection context = new FilterContextCollection();
            context.AdditionalFilterSQL = filterSql;
            context.AdditionalFilterStringToFieldsMap = filterMap;
            HmIDCollection simpleActionIDs = (HmIDCollection)((ISelectableManager)Manager).SelectElementIDs(
                     new SortContextCollection(), context);

            // If no such action exists, ElementIds is left untouched and true is still returned.
            if (simpleActionIDs.Count > 0)
            {
               filterSql = string.Empty;

               filterMap.Clear();

               // Loads the ActionCollection rows of all actions, which are narrowed by Reload
               // below.
               ICrossElementFieldListManager flm = ((ISupportElementManager)Manager).CrossElementFieldListManager(
                  "ActionCollection", new SortContextCollection(), new FilterContextCollection());

               IField f_IesaiID = flm.Field("ActionCollection_ControlAction");
               filterMap[f_IesaiID.Name] = f_IesaiID;

               // Step two: keep the collection rows whose member action is one of the actions
               // found. For [3, 8] the clause is "<member> IN (3,8)".
               filterSql = filterSql + f_IesaiID.Name + " IN (";
               for (int i = 0; i < simpleActionIDs.Count - 1; i++)
               {
                  filterSql = filterSql + simpleActionIDs[i].ToString() + ",";
               }
               filterSql += simpleActionIDs[simpleActionIDs.Count - 1].ToString();
               filterSql += ")";

               context.Clear();
               context.AdditionalFilterSQL = filterSql;
               context.AdditionalFilterStringToFieldsMap = filterMap;
               flm.Reload(new SortContextCollection(), context);

               IField elementIDField = flm.Field("ElementID");

               IHmIDToObjectDictionary idDict = DictionaryLibrary.NewHmIDToObjectDictionary(flm.Count);
               HmIDCollection actionIDs = new HmIDCollection(flm.Count);
               // Each row's ElementID is added once, in the order it is first seen, so an action
               // that holds several matches is listed one time.
               for (int i = 0; i < flm.Count; i++)
               {
                  int actionID = (int)elementIDField.GetValue(i);

                  if (!idDict.Contains(actionID))
                  {
                     idDict[actionID] = actionID;
                     actionIDs.Add(actionID);
                  }
               }

               // Step three: the same manager selection, limited to those ids, keeps only the
               // actions whose type is not 1.
               context = new FilterContextCollection();
               context.Add(ctf, ComparisonOperator.NotEqualTo, 1);
               context.IdsToFilter = actionIDs;
               actionIDs = (HmIDCollection)((ISelectableManager)Manager).SelectElementIDs(new SortContextCollection(), context);

               // The result replaces ElementIds directly and a reset is raised. SelectedIds is not
               // changed here.
               ElementIds = actionIDs;
               OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
               filterOk = true;
            }
         }
         catch (Exception ex)
         {
            // Any exception is traced and turned into false, which makes Filter skip the
            // control-set step.
            TraceLibrary.WriteLine(HmTraceLevel.Release, this, "FilterCompositeActions", ex);
            filterOk = false;
         }

         return filterOk;
      }

      private HmIDCollection ActionIDsForElementIDs(HmIDCollection ids, IHmIDToObjectDictionary simpleActions, ICrossElementFieldListManager xflm)
      {
         Stack idStack = new Stack(ids);
         HmIDCollection returnIDs = new HmIDCollection(Manager.Count);
         IHmIDToDoubleDictionary processedActionIDs = new HmIDToDoubleHashtable(Manager.Count);
         while (idStack.Count > 1)
         {
            int parentActionID = (int)idStack.Pop();
            if (!simpleActions.Contains(parentActionID) && !processedActionIDs.Contains(parentActionID))
            {
               returnIDs.Add(parentActionID);
               processedActionIDs[parentActionID] = 0;
            }

            HmIDCollection referencedActionIDs = GetReferencedActionIDs(parentActionID, xflm);

            for (int i = 0; i < referencedActionIDs.Count; i++)
            {
               if (!simpleActions.Contains(parentActionID) && !processedActionIDs.Contains(parentActionID))
               {
                  returnIDs.Add(parentActionID);
                  processedActionIDs[parentActionID] = 0;

                  idStack.Push(referencedActionIDs[i]);
               }
            }
         }

         return returnIDs;
      }

      private HmIDCollection GetReferencedActionIDs(int actionID, ICrossElementFieldListManager xflm)
      {
         IField idField = xflm.Field("ActionCollection_ControlAction");
         FilterContextCollection context = new FilterContextCollection();
         context.AdditionalFilterSQL = idField.Name + " IN (" + actionID.ToString(CultureInfo.InvariantCulture) + ")";
         IDictionary map = new Hashtable(1);
         map[idField.Name] = idField;
         context.AdditionalFilterStringToFieldsMap = map;
         xflm.Reload(new SortContextCollection(), context);

         IField elementIDField = xflm.Field("ElementID");
         HmIDCollection collectionOfReferencedActions = new HmIDCollection(xflm.Count);
         for (int i = 0; i < xflm.Count; i++)
         {
            collectionOfReferencedActions.Add((int)elementIDField.GetValue(i));
         }

         return collectionOfReferencedActions;
      }
      #endregion Private Methods
   }
}
