/*
 * Builds an in-memory grid for assigning logical controls to control sets. There is one
 * ControlSetElement row per existing logical control, carrying summary text for its condition and
 * actions. The field collection holds five standard columns plus one boolean
 * ControlSetAttributeModel column per control set. Membership is kept in two dictionaries, set to
 * controls and control to sets, and the boolean columns edit them. A second pair prefixed Old gets
 * the same pairs in separate lists; this class fills it only while loading, so it keeps the loaded
 * state that ControlSetManagerUndoableAction writes back on undo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Library.Components.LogicalControls;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    public class ControlSetElementManager : SelectableObjectListManagerBase
    {
        /// <summary>
        /// UnalteredListManager is created first because PopulateManager adds every row to it. Load
        /// must come after DomainDataSet is assigned, since building fields and rows reads from it.
        /// </summary>
        public ControlSetElementManager(NumericPresentationManager npm, IDomainDataSet domainDataSet, HmIDCollection filteredIDs)
        {
            UnalteredListManager = new ArrayList();

            NumericPresentationManager = npm;
            DomainDataSet = domainDataSet;
            Load(filteredIDs);
        }

        /// <summary>
        /// Snapshot of the set-to-controls map taken at load, with its own list objects. Edits made
        /// through the boolean columns therefore do not reach it, and the undoable action writes it
        /// back on undo.
        /// </summary>
        public IDictionary<int, List<int>> OldControlSetToControlMap
        {
            get;
            private set;
        }

        /// <summary>
        /// Snapshot of the control-to-sets map at load; like the other Old map, its lists are
        /// separate objects from the current map's lists.
        /// </summary>
        public IDictionary<int, List<int>> OldControlToControlSetMap
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Current membership keyed by control set id, each list holding control ids.
        /// ControlSetAttributeModel reads and edits it, and the undoable action commits it. Every
        /// set id listed by the label manager gets a key, even when its list is empty.
        /// </summary>
        public IDictionary<int, List<int>> ControlSetToControlMap
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Current membership keyed by control id, each list holding control set ids.
        /// PopulateManager gives every loaded control a key, so ControlSetAttributeModel.SetValue
        /// can index it directly.
        /// </summary>
        public IDictionary<int, List<int>> ControlToControlSetMap
        {
            get;
            private set;
        }

        /// <summary>
        /// Row positions, not control ids, of those constructor-supplied controls that were found
        /// among the rows; stays null when the constructor got null.
        /// </summary>
        public HmIDCollection FilteredControlIDs
        {
            get;
            private set;
        }

        public override FieldCollection SupportedFields()
        {
            return Fields;
        }

        /// <summary>
        /// When the constructor got null, this passes null and so acts the same as
        /// ResetFilteredIDs.
        /// </summary>
        public void ApplyFilteredIDs()
        {
            SetSelectedIds(FilteredControlIDs);
        }
        
        /// <summary>
        /// Sets the selected ids to null.
        /// </summary>
        public void ResetFilteredIDs()
        {
            SetSelectedIds(null);
        }

        /// <summary>
        /// The cases run as follows. Both arguments null resets the filter and sort and returns
        /// null. Both non-null with a filter that has no ids and no contexts also resets, and
        /// returns null when the sort is empty too; that is the call
        /// ControlSetAttributeModel.SetValues makes with an empty filter. A filter carrying ids
        /// selects them first. In every other case the library filters and sorts, and its result
        /// becomes the selection.
        /// </summary>
        public override Syrofen.Domain.IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
        {
            // Reset the FilteredIDs if both the sortContextCollection and filterContextCollection are null.
            if (sortContextCollection == null && filterContextCollection == null)
            {
                ResetFilterSort();
                return null;
            }

            if (sortContextCollection != null && filterContextCollection != null)
            {
                if (filterContextCollection.IdsToFilter == null)
                {
                    // If no filter contexts are specified and no sort is specified just use ResetFilterSort to clear
                    // the FilteredElementIDs, and return null.  ...otherwise proceed.
                    if (filterContextCollection.Count == 0)
                    {
                        ResetFilterSort();

                        if (sortContextCollection.Count == 0)
                        {
                            return null;
                        }
                    }
                }
                else
                {
                    // The caller's ids are selected here because IdsToFilter is overwritten with
                    // GetElementIDs() before the library runs.
                    SetSelectedIds(filterContextCollection.IdsToFilter);
                }
            }
            
            FilterSortLibrary filterSortLibrary = new FilterSortLibrary();

            // The filter's ids are always replaced by all ids of this manager before filtering; a
            // missing filter collection is replaced by an empty one.
            if (filterContextCollection == null)
            {
                filterContextCollection = new FilterContextCollection();
            }
            // This changes the caller's filter collection, so its IdsToFilter is different after
            // the call returns.
            filterContextCollection.IdsToFilter = GetElementIDs();
            // The result must be an HmIDCollection, because the next line casts it to set the
            // selection.
            IHmIDDelayedCollection indices = filterSortLibrary.SelectElementIDsWithDataView(filterContextCollection, sortContextCollection);

            // Apply filter and sort to the ActiveIndices parameter.
            SetSelectedIds((HmIDCollection)indices);

            return indices;
        }

        public override Type ElementType
        {
            get { return typeof(ControlSetElement); }
        }

        /// <summary>
        /// Rows come only from the logical controls read at load; creating a new element through
        /// this manager throws NotSupportedException.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// No element is ever created through NewElement, so there are no defaults to set.
        /// </summary>
        protected override void SetDefaultValues(int aiPosition)
        {

        }
        
        /// <summary>
        /// Order matters. Fields is created first so both field builders can add to it.
        /// CreateControlSetFields creates the four maps that PopulateManager then extends.
        /// PopulateManager must run before GetFilteredControlIndices, because the filter is
        /// resolved against the rows it returns.
        /// </summary>
        private void Load(HmIDCollection filteredIDs)
        {
            Fields = new FieldCollection();
            CreateStandardFields();
            CreateControlSetFields();
            
            GetFilteredControlIndices(filteredIDs, PopulateManager());
        }

        /// <summary>
        /// Turns control ids into row positions by searching the loaded rows. Example: rows with
        /// ControlIDs 40, 55 and 61, and filteredIDs 61 and 99, give FilteredControlIDs holding 2;
        /// 99 matches no row and is dropped. A null filteredIDs leaves FilteredControlIDs unset.
        /// </summary>
        private void GetFilteredControlIndices(HmIDCollection filteredIDs, List<ControlSetElement> controlSetElements)
        {
            if (filteredIDs != null)
            {
                HmIDCollection filteredControlIndices = new HmIDCollection(Count);

                int index;
                for (int i = 0; i < filteredIDs.Count; i++)
                {
                    // The result follows the order of filteredIDs, not row order, and each id
                    // costs a linear search over the rows.
                    index = controlSetElements.FindIndex(cs => cs.ControlID == filteredIDs[i]);

                    if (index > -1)
                    {
                        filteredControlIndices.Add(index);
                    }
                }

                FilteredControlIDs = filteredControlIndices;
            }
        }

        /// <summary>
        /// Reads the control-set membership table row by row and builds the four maps. It also adds
        /// one boolean column per control set, labelled with the set's Label value. Sets that
        /// appear in the table only with missing controls, or not at all, get their key and column
        /// from the second loop over the label manager's ids.
        /// </summary>
        private void CreateControlSetFields()
        {
            ISupportElementManager labelManager = DomainDataSet.SupportElementManager(WaterSupportDomainType.LogicalControlCollection);
            IField labelField = labelManager.ModelingElementField(ModelingElementField.Label.ToString());
            IDictionary labels = labelField.GetValues();

            ICrossElementFieldListManager crossElementFieldListManager =
                labelManager.CrossElementFieldListManager("LogicalControlCollection",
                              new SortContextCollection(), new FilterContextCollection());

            IField controlSetElementIDField = crossElementFieldListManager.Field("ElementID");
            IField controlElementIDField = new ReferenceField(crossElementFieldListManager.Field("LogicalControlCollection_IdahoLogicalControlID") as IEditField);

            ControlSetToControlMap = new Dictionary<int, List<int>>();
            ControlToControlSetMap = new Dictionary<int, List<int>>();

            OldControlSetToControlMap = new Dictionary<int, List<int>>();
            OldControlToControlSetMap = new Dictionary<int, List<int>>();

            IDictionary<int, IField> availableControlSets = new Dictionary<int, IField>();

            // The table's row count is never read; the loop stops at the first row whose ElementID
            // is DBNull.Value, so that value marks the end of the rows.
            for (int controlSetRow = 0; controlSetElementIDField.GetValue(controlSetRow) != DBNull.Value; controlSetRow++)
            {
                int controlSetID = (int)controlSetElementIDField.GetValue(controlSetRow);
                int controlID = (int)controlElementIDField.GetValue(controlSetRow);

                // Rows that point at a zero, negative or no longer existing control id are skipped
                // and add nothing to any map.
                if (controlID > 0 && DomainDataSet.Exists(controlID))
                {
                    if (!ControlSetToControlMap.ContainsKey(controlSetID))
                    {
                        ControlSetToControlMap.Add(controlSetID, new List<int>());
                    }

                    if (!ControlToControlSetMap.ContainsKey(controlID))
                    {
                        ControlToControlSetMap.Add(controlID, new List<int>());
                    }

                    // OLD maps here
                    if (!OldControlSetToControlMap.ContainsKey(controlSetID))
                    {
                        OldControlSetToControlMap.Add(controlSetID, new List<int>());
                    }

                    if (!OldControlToControlSetMap.ContainsKey(controlID))
                    {
                        OldControlToControlSetMap.Add(controlID, new List<int>());
                    }

                    // Each pair goes into both the current and the Old maps, but into the
                    // different List instances created above, so later edits to the current lists
                    // leave the Old ones as loaded. A pair repeated in the table is listed twice.
                    ControlSetToControlMap[controlSetID].Add(controlID);
                    ControlToControlSetMap[controlID].Add(controlSetID);
                    
                    OldControlSetToControlMap[controlSetID].Add(controlID);
                    OldControlToControlSetMap[controlID].Add(controlSetID);
                    
                    // One column is made per set, on the set's first valid row. The column name is
                    // ControlSet_ plus the id, so set 12 gives ControlSet_12.
                    if (!availableControlSets.ContainsKey(controlSetID))
                    {
                        IAttributeDefinition ai = new DisconnectedAttributeDefinition("ControlSet_" + controlSetID.ToString(),
                                                                                      typeof(bool),
                                                                                      String.Empty,
                                                                                      Unit.None,
                                                                                      ChoiceValidaterFactory.Current.None(),
                                                                                      "ControlSetLabel",
                                                                                      String.Empty,
                                                                                      String.Empty,
                                                                                      false);
                        
                        // labels maps control set ids to their Label values and is read once at
                        // the top of this method.
                        ai.Label = (string)labels[controlSetID]; 
                        
                        ControlSetAttributeModel field = new ControlSetAttributeModel(ai, this, controlSetID, "ControlSet_" + controlSetID.ToString());
                        
                        availableControlSets.Add(controlSetID, field);
                        Fields.Add(field);
                    }
                }
            }

            // Add any control sets created by the end user that had no controls yet associated with them at the time.
            HmIDCollection availableElementIDs = labelManager.ElementIDs();
            // A set with no valid controls still gets an empty list in the current and Old
            // set-to-controls maps, plus a column, so it can be ticked. Nothing is added to the
            // control-to-sets maps for it.
            for (int i = 0; i < availableElementIDs.Count; i++)
            {
                int availableControlSetID = availableElementIDs[i];

                if (!ControlSetToControlMap.ContainsKey(availableControlSetID))
                {
                    ControlSetToControlMap.Add(availableControlSetID, new List<int>());
                    if (!OldControlSetToControlMap.ContainsKey(availableControlSetID))
                    {
                        OldControlSetToControlMap.Add(availableControlSetID, new List<int>());
                    }

                    if (!availableControlSets.ContainsKey(availableControlSetID))
                    {
                        IAttributeDefinition ai = new DisconnectedAttributeDefinition("ControlSet_" + availableControlSetID.ToString(),
                                                                                      typeof(bool),
                                                                                      String.Empty,
                                                                                      Unit.None,
                                                                                      ChoiceValidaterFactory.Current.None(),
                                                                                      "ControlSetLabel",
                                                                                      String.Empty,
                                                                                      String.Empty,
                                                                                      false);
                        
                        ai.Label = (string)labels[availableControlSetID];
                        ControlSetAttributeModel attributeModel = new ControlSetAttributeModel(ai, this, availableControlSetID, "ControlSet_" + availableControlSetID.ToString());
                        
                        availableControlSets.Add(availableControlSetID, attributeModel);
                        Fields.Add(attributeModel);
                    }
                }
            }
        }

        /// <summary>
        /// Adds five columns, ControlID, ControlDescription, IfStatement, ThenStatement and
        /// ElseStatement, as ObjectListAttributeModel over this manager. Their field names match
        /// the ControlSetElement properties, and they precede the control set columns in Fields.
        /// </summary>
        private void CreateStandardFields()
        {
            // ControlID
            IAttributeDefinition ai = new DisconnectedAttributeDefinition("ControlID",
                                                                          typeof(int),
                                                                          String.Empty,
                                                                          Unit.None,
                                                                          ChoiceValidaterFactory.Current.None(),
                                                                          "ControlIDLabel",
                                                                          String.Empty,
                                                                          String.Empty,
                                                                          0);
            IField field = new ObjectListAttributeModel(ai, this, "ControlID");
            Fields.Add(field);
            
            // ControlDescription
            ai = new DisconnectedAttributeDefinition("ControlDescription",
                                                            typeof(string),
                                                            String.Empty,
                                                            Unit.None,
                                                            ChoiceValidaterFactory.Current.None(),
                                                            "ControlDescriptionLabel",
                                                            String.Empty,
                                                            String.Empty,
                                                            string.Empty);
            field = new ObjectListAttributeModel(ai, this, "ControlDescription");
            Fields.Add(field);

            // IfStatement
            ai = new DisconnectedAttributeDefinition("IfStatement",
                                                            typeof(string),
                                                            String.Empty,
                                                            Unit.None,
                                                            ChoiceValidaterFactory.Current.None(),
                                                            "IfStatementLabel",
                                                            String.Empty,
                                                            String.Empty,
                                                            string.Empty);
            field = new ObjectListAttributeModel(ai, this, "IfStatement");
            Fields.Add(field);


            // ThenStatement
            ai = new DisconnectedAttributeDefinition("ThenStatement",
                                                            typeof(string),
                                                            String.Empty,
                                                            Unit.None,
                                                            ChoiceValidaterFactory.Current.None(),
                                                            "ThenStatementLabel",
                                                            String.Empty,
                                                            String.Empty,
                                                            string.Empty);
            field = new ObjectListAttributeModel(ai, this, "ThenStatement");
            Fields.Add(field);

            // ElseStatement
            ai = new DisconnectedAttributeDefinition("ElseStatement",
                                                            typeof(string),
                                                            String.Empty,
                                                            Unit.None,
                                                            ChoiceValidaterFactory.Current.None(),
                                                            "ElseStatementLabel",
                                                            String.Empty,
                                                            String.Empty,
                                                            string.Empty);
            field = new ObjectListAttributeModel(ai, this, "ElseStatement");
            Fields.Add(field);
            
        }

        /// <summary>
        /// Creates one ControlSetElement per existing logical control and returns them in the order
        /// of the control manager's ids; GetFilteredControlIndices searches this returned list. Row
        /// texts come from summary fields over the condition and action managers. The action
        /// summaries are given a ControlActionOperatorField, whose value is always "=".
        /// </summary>
        private List<ControlSetElement> PopulateManager()
        {
            ISupportElementManager logicalControlManager = DomainDataSet.SupportElementManager(WaterSupportDomainType.IdahoLogicalControl);
            HmIDCollection logicalControlIDs = logicalControlManager.ElementIDs();
            
            ReferenceField controlConditionIDField = new ReferenceField(logicalControlManager.SupportElementField(IdahoLogicalControlDatastoreField.IdahoControl_ControlCondition.ToString()) as IEditField);
            ReferenceField controlActionIDField = new ReferenceField(logicalControlManager.SupportElementField(IdahoLogicalControlDatastoreField.IdahoControl_ControlAction.ToString()) as IEditField);
            IField controlTypeField = logicalControlManager.SupportElementField(IdahoLogicalControlDatastoreField.ControlType.ToString());
            IField hasElseField = logicalControlManager.SupportElementField(IdahoLogicalControlDatastoreField.LogicalType_HasElse.ToString());
            ReferenceField elseActionIDField = new ReferenceField(logicalControlManager.SupportElementField(IdahoLogicalControlDatastoreField.LogicalType_ElseAction.ToString()) as IEditField);
    
            ISupportElementManager logicalConditionManager = DomainDataSet.SupportElementManager(WaterSupportDomainType.IdahoLogicalControlCondition);
            ISupportElementManager logicalActionManager = DomainDataSet.SupportElementManager(WaterSupportDomainType.IdahoLogicalControlAction);

            IField controlConditionTypeField = logicalConditionManager.SupportElementField(IdahoLogicalControlConditionDatastoreField.ConditionType.ToString());
            IField conditionDefineDescriptionField = logicalConditionManager.SupportElementField(IdahoLogicalControlConditionDatastoreField.IdahoControlCondition_DefineDescription.ToString());
            IField conditionDescriptionField = logicalConditionManager.SupportElementField(IdahoLogicalControlConditionDatastoreField.IdahoControlCondition_Description.ToString());

            IField controlActionTypeField = logicalActionManager.SupportElementField(IdahoLogicalControlActionDatastoreField.ControlActionType.ToString());
            IField actionDefineDescriptionField = logicalActionManager.SupportElementField(IdahoLogicalControlActionDatastoreField.IdahoControlAction_DefineDescription.ToString());
            IField actionDescriptionField = logicalActionManager.SupportElementField(IdahoLogicalControlActionDatastoreField.IdahoControlAction_Description.ToString());

            // new so we create a summary field and include new field IDs
            ControlConditionSummaryField controlConditionSummaryField = LogicalControlLibrary.NewControlConditionSummaryField(logicalConditionManager, false,
                                                                            logicalConditionManager.SupportElementField(
                                                                            IdahoLogicalControlConditionDatastoreField.ConditionType.ToString()) as IEditField);

            // new so we create a summary field and include new field IDs
            ControlActionSummaryField controlActionSummaryField = LogicalControlLibrary.NewControlActionSummaryField(logicalActionManager, false, new ControlActionOperatorField());

            List<ControlSetElement> controlSetElements = new List<ControlSetElement>(logicalControlIDs.Count);
            // new so we create a summary field and include new field IDs
            ControlSummaryField controlSummaryField = LogicalControlLibrary.NewControlSummaryField(logicalControlManager, false, 
                                                                            LogicalControlLibrary.NewControlConditionSummaryField(logicalConditionManager, false,
                                                                                      logicalConditionManager.SupportElementField(
                                                                                      IdahoLogicalControlConditionDatastoreField.ConditionType.ToString()) as IEditField),
                                                                            LogicalControlLibrary.NewControlActionSummaryField(logicalActionManager, false, new ControlActionOperatorField()));

            
            for (int i = 0; i < logicalControlIDs.Count; i++)
            {
                int controlID = logicalControlIDs[i];

                if (logicalControlManager.Exists(controlID))
                {

                    string controlDescription = string.Empty;
                    // Each part's text starts as the localized noneWithBrackets entry and is
                    // replaced only when the referenced condition or action exists. The
                    // description always comes from the control summary.
                    string ifStatement = TextManager.Current["noneWithBrackets"];
                    string thenStatement = TextManager.Current["noneWithBrackets"];
                    string elseStatement = TextManager.Current["noneWithBrackets"];

                    int conditionID = (int)controlConditionIDField.GetValue(controlID);
                    int actionID = (int)controlActionIDField.GetValue(controlID);

                    controlDescription = (string)controlSummaryField.GetValue(controlID);

                    // An id of zero or less means there is no reference; a positive id whose
                    // element no longer exists also keeps the default text.
                    if (conditionID > 0 && DomainDataSet.Exists(conditionID))
                    {
                        ifStatement = (string)controlConditionSummaryField.GetValue(conditionID);
                    }

                    if (actionID > 0 && DomainDataSet.Exists(actionID))
                    {
                        thenStatement = (string)controlActionSummaryField.GetValue(actionID);
                    }

                    // Only LogicalType controls can show an else part, and only when the else
                    // action exists and HasElse is true. Because of the && order, HasElse is read
                    // only after the action id checks pass.
                    if ((ControlTypeEnum)controlTypeField.GetValue(controlID) == ControlTypeEnum.LogicalType)
                    {
                        actionID = (int)elseActionIDField.GetValue(controlID);

                        if (actionID > 0 && DomainDataSet.Exists(actionID) && (bool)hasElseField.GetValue(controlID))
                        {
                            elseStatement = (string)controlActionSummaryField.GetValue(actionID);
                        }
                    }

                    ControlSetElement controlSetElement = new ControlSetElement(controlID,
                                                               controlDescription,
                                                               ifStatement,
                                                               thenStatement,
                                                               elseStatement);

                    // The same object goes into the base list, the unaltered list and the returned
                    // list, so a change to one row is seen through all three.
                    ListManager.Add(controlSetElement);
                    UnalteredListManager.Add(controlSetElement);
                    controlSetElements.Add(controlSetElement);

                    // Controls that belong to no set still need a key here, because
                    // ControlSetAttributeModel.SetValue indexes ControlToControlSetMap by control
                    // id without checking.
                    if (!ControlToControlSetMap.ContainsKey(controlID))
                    {
                        ControlToControlSetMap.Add(controlID, new List<int>());
                    }

                    // OLD BELOW
                    if (!OldControlToControlSetMap.ContainsKey(controlID))
                    {
                        OldControlToControlSetMap.Add(controlID, new List<int>());
                    }
                }
            }

            return controlSetElements;
        }
        
        private IDictionary GetFields(ISupportElementManager manager)
        {
            FieldCollection fields = manager.SupportedFields();
            IDictionary controlSetFields = new Hashtable(fields.Count);

            for (int i = 0; i < fields.Count; i++)
            {
                controlSetFields.Add(fields[i].Name, fields[i]);
            }

            return controlSetFields;
        }

        private NumericPresentationManager NumericPresentationManager
        {
            get;
            set;
        }

        private IDomainDataSet DomainDataSet
        {
            get;
            set;
        }
        
        /// <summary>
        /// Built in Load and returned by SupportedFields. The five standard columns come first,
        /// then one column per control set in the order the sets were found.
        /// </summary>
        private FieldCollection Fields
        {
            get;
            set;
        }
    }
}
