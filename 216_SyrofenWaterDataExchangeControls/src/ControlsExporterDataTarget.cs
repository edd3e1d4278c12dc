/*
 * Turns the project's logical controls, with their conditions and actions, into rule items of a
 * controls file, and adds control-set and unit items. SetExporter caches the managers.
 * BeforeExport picks the valid controls and counts how often each condition and action ID is
 * referenced. AddLogicalControls writes each rule by recursively flattening its condition and
 * action trees into a word list. AddControlSets and AddUnits run next, and Close puts back the
 * working units that were switched to display units while values were read. A condition or action
 * that has been written once is stored as a short text and is written as a reference label
 * afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System;

namespace Syrofen.Water.DataExchange.Controls
{
    /// <summary>
    /// Export target for logical controls. The public steps must run in order. SetExporter comes
    /// first. BeforeExport then fills the control lists and the reference dictionaries.
    /// AddLogicalControls follows and also records the unitized fields that AddUnits later lists.
    /// AddControlSets reads the invalid-control list that BeforeExport made. Close must come last
    /// so the fields get their working units back.
    /// </summary>
    public class ControlsExporterDataTarget : ControlsExporterDataTargetBase
    {
        #region construction...

        public ControlsExporterDataTarget() : base()
        {
        }

        #endregion

        #region Exporter maintenance...

        public override void Close()
        {
            // Working units are put back while the tracking dictionary still lists the changed
            // fields. Without this step every field read during the export would keep the display
            // unit as its working unit after the export ends.
            this.RestoreUnitizedFieldsWorkinUnitIndex();
            DisposeLibrary.SafeDispose(ref this.m_controlsToExport);
            DisposeLibrary.SafeDispose(ref this.m_invalidControls);
            // The base class is closed only after this class has released its own collections.
            base.Close();
        }

        /// <summary>
        /// Casts the argument to Exporter and its ImporterDataSource to ControlsExporterDataSource,
        /// so an argument of any other type throws InvalidCastException. The three managers and the
        /// label resolver are cached here, and every later step reads them through the private
        /// properties, so this call has to come before BeforeExport.
        /// </summary>
        public override void SetExporter(object objExporter)
        {
            base.SetExporter(objExporter);
            Exporter exporter = (Exporter)objExporter;
            this.m_dataSource = ((ControlsExporterDataSource)(exporter.ImporterDataSource));
            IDomainDataSet domainDataSet = exporter.DomainDataSet;
            // The control manager is cast to IControlManager, while the condition and action
            // managers are kept as plain support element managers.
            this.m_controlManager = ((IControlManager)(domainDataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager)));
            this.m_conditionManager = domainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager);
            this.m_actionManager = domainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager);
            this.m_labelHelper = new ElementLabelResolver(domainDataSet);
        }

        /// <summary>
        /// Prepares the lookups that rule writing depends on. Once the exported controls are chosen
        /// and cleaned, two dictionaries map each referenced ID to a ReferenceInfo. Conditions come
        /// from each control's condition field and from every row of the composite condition
        /// collections. Actions come from each control's action and else action and from every
        /// action collection row. ExportLogicalCondition and ExportLogicalAction index these
        /// dictionaries directly, so an ID missing here makes that lookup throw.
        /// </summary>
        public void BeforeExport()
        {
            this.SetupControlsToExport(base.Exporter.DomainDataSet);

            int nControls = this.ControlsToExport.Count;
            IField controlField = this.ControlManager.SupportElementField("IdahoControl_ControlCondition");
            // The cross-element list manager is built with empty sort and filter collections and
            // covers the condition collection rows of the whole model, not only those of exported
            // controls.
            ICrossElementFieldListManager controlConditions = this.ConditionManager.CrossElementFieldListManager("ControlConditionCollection", new SortContextCollection(), new FilterContextCollection());
            IField controlConditionField = controlConditions.Field("ControlConditionCollection_ControlCondition");
            // nControls only sets the starting capacity, since composite rows can add more IDs
            // than there are controls.
            this.ConditionIdToReferenceInfoDic = DictionaryLibrary.NewDictionary<int, ReferenceInfo>(nControls);
            // Both calls feed the same dictionary, so a condition used by two controls and by one
            // composite ends with RefCount 3.
            this.FillIdToReferenceInfoDictionary(this.ConditionIdToReferenceInfoDic, this.ControlsToExport, controlField);
            this.FillIdToReferenceInfoDictionary(this.ConditionIdToReferenceInfoDic, controlConditions, controlConditionField);

            IField controlActionField = this.ControlManager.SupportElementField("IdahoControl_ControlAction");
            IField elseActionField = this.ControlManager.SupportElementField("LogicalType_ElseAction");
            // Built the same way as the condition list above, over the rows of every action
            // collection.
            ICrossElementFieldListManager xcflmActions = this.ActionManager.CrossElementFieldListManager("ActionCollection", new SortContextCollection(), new FilterContextCollection());
            IField controlActionsCollectionField = xcflmActions.Field("ActionCollection_ControlAction");
            this.ActionIdToReferenceInfoDic = DictionaryLibrary.NewDictionary<int, ReferenceInfo>(nControls);
            this.FillIdToReferenceInfoDictionary(this.ActionIdToReferenceInfoDic, this.ControlsToExport, controlActionField);
            // Else actions are counted in the same dictionary as the main actions, so an action
            // used both as a THEN and an ELSE action is counted twice.
            this.FillIdToReferenceInfoDictionary(this.ActionIdToReferenceInfoDic, this.ControlsToExport, elseActionField);
            this.FillIdToReferenceInfoDictionary(this.ActionIdToReferenceInfoDic, xcflmActions, controlActionsCollectionField);
        }

        /// <summary>
        /// Writes one LOGICALCONTROLS item per exported control. Each control's type, condition ID
        /// and action ID are read first. Only SimpleType and LogicalType controls are written. Any
        /// other type gets a warning and no item.
        /// </summary>
        public void AddLogicalControls()
        {
            IField controlTypeField = this.ControlManager.SupportElementField("ControlType");
            IField conditionField = this.ControlManager.SupportElementField("IdahoControl_ControlCondition");
            IField actionField = this.ControlManager.SupportElementField("IdahoControl_ControlAction");
            IField conditionCompositeField = this.ConditionManager.SupportElementField("ConditionType");
            IField actionCompositeField = this.ActionManager.SupportElementField("ControlActionType");
            int n = this.ControlsToExport.Count;
            for (int i = 0; i < n; i++)
            {
                int controlID = this.ControlsToExport[i];
                // A control deleted since BeforeExport is skipped and gets no warning.
                if (this.ControlManager.Exists(controlID))
                {
                    int nControlType = (int)controlTypeField.GetValue(controlID);
                    int conditionID = (int)conditionField.GetValue(controlID);
                    int actionID = (int)actionField.GetValue(controlID);
                    // True when the condition type equals ConditionStyles.standard.
                    // ExportLogicalCondition uses the same test to decide that a condition is a
                    // group of child conditions.
                    bool conditionComposite = (int)conditionCompositeField.GetValue(conditionID) == Convert.ToInt32(Validator.ConditionStyles.standard, CultureInfo.InvariantCulture);
                    // The same test for the action, made against ActionStyles.standard.
                    bool actionComposite = (int)actionCompositeField.GetValue(actionID) == Convert.ToInt32(Validator.ActionStyles.standard, CultureInfo.InvariantCulture);
                    // Starts a fresh list of the references this control registers. The handler
                    // below then resets only the texts made while writing this control and keeps
                    // those of controls already written.
                    this.m_registeredReferences.Clear();

                    try
                    {
                        if (nControlType == (int)ControlTypeEnum.SimpleType || nControlType == (int)ControlTypeEnum.LogicalType)
                        {
                            this.ExportLogicalControl(controlID, conditionID, conditionComposite, actionID, actionComposite, (ControlTypeEnum)nControlType);
                        }
                        else
                        {
                            this.AddWarningUserNotification(Syrofen.Support.Support.ElementIndex.eiControl, controlID, "hwdec_UnassignedLogicalControlTypeError");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Drops the partly built LOGICALCONTROLS item, so a control that fails
                        // halfway leaves no fragment. Reference texts registered by this control
                        // are cleared, so a later use writes the full definition.
                        this.m_controlsFile.RemoveLastItem("LOGICALCONTROLS");
                        foreach (ReferenceInfo registered in this.m_registeredReferences)
                        {
                            registered.InfoComment = null;
                        }
                        // The warning carries the exception, and the loop goes on with the next
                        // control, so one failing control does not end the export.
                        AddWarningUserNotification(Syrofen.Support.Support.ElementIndex.eiControl, controlID, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one CONTROLSETS item per existing control set and lists its member controls by
        /// label. Members flagged invalid in BeforeExport, and members that no longer exist, are
        /// left out. The method needs BeforeExport to have run first, because InvalidControls stays
        /// null until SetupControlsToExport fills it.
        /// </summary>
        public void AddControlSets()
        {
            IDomainDataSet domainDataSet = base.Exporter.DomainDataSet;
            ISupportElementManager controlManager = domainDataSet.SupportElementManager("IdahoLogicalControlSet");
            IEditField controlCollField = (IEditField)controlManager.SupportElementField("LogicalControlCollection");
            // Copied into a dictionary keyed by ID, so each membership test below is a hash lookup
            // and not a scan of the collection.
            IDictionary<int, int> invalidControlDic = this.InvalidControls.ToArray().ToDictionary(t => t, t => t);
            // One list serves every set and is cleared after each set; its capacity is only a
            // starting size.
            List<string> controlLabels = new List<string>(this.ControlsToExport.Count);
            foreach (int controlSetID in controlManager.ElementIDs())
            {
                if (controlManager.Exists(controlSetID))
                {
                    // The item is added and labelled before the empty check, so a set without
                    // members still appears, with Controls left unassigned.
                    ControlsetsItem cstItem = (ControlsetsItem)this.m_controlsFile.AddNewItem("CONTROLSETS");
                    cstItem.Label = this.GetElementLabel(controlSetID);
                    ICollectionFieldListManager controlCollection = (ICollectionFieldListManager)controlCollField.GetValue(controlSetID);
                    int collCount = controlCollection.Count;
                    if (collCount == 0)
                    {
                        continue;
                    }

                    // ReferenceField wraps the collection's control ID column, and the values are
                    // read by row index from 0 to collCount - 1.
                    var controlIDField = new ReferenceField((controlCollection.Field("LogicalControlCollection_IdahoLogicalControlID")) as IEditField);
                    
                    for (int i = 0; i < collCount; i++)
                    {
                        int nextID = (int)controlIDField.GetValue(i);
                        if (!invalidControlDic.ContainsKey(nextID))
                        {
                            if (this.ControlManager.Exists(nextID))
                            {
                                controlLabels.Add(GetElementLabel(nextID));
                            }
                        }
                    }

                    // The labels are copied out before the shared list is cleared for the next
                    // set.
                    cstItem.Controls = controlLabels.ToArray();
                    controlLabels.Clear();
                }
            }
        }

        /// <summary>
        /// Writes one Units item per distinct numeric formatter among the fields that
        /// TrackNumericFormattersInUse switched to display units. It therefore lists nothing unless
        /// AddLogicalControls has run. The formatter name is upper-cased and paired with the name
        /// of its display unit from the project's NumericPresentationManager. For example, two
        /// fields that share the formatter Flow give a single item FLOW. The list only removes
        /// repeats, and its capacity of 7 is just a starting size.
        /// </summary>
        public void AddUnits()
        {
            IList<string> formatters = new List<string>(7);
            NumericPresentationManager npm = base.Exporter.Project.NumericPresentationManager;

            foreach (var next in m_unitizedFieldToWorkingUnitIndexDic.Keys)
            {
                string formatter = ((IDomainField)next).FieldType.NumericFormatterName;
                if (!formatters.Contains(formatter))
                {
                    formatters.Add(formatter);
                    UnitsItem unitItem = (UnitsItem)this.m_controlsFile.AddNewItem("Units");
                    unitItem.FormatterName = formatter.ToUpper();
                    unitItem.UnitName = npm[formatter].DisplayUnit.Name;
                }
            }
        }
        #endregion

        #region helper methods

        /// <summary>
        /// Gives each tracked field back the working unit it had before it was first tracked. The
        /// dictionary holds that first value, so several tracking calls on one field still restore
        /// the original unit.
        /// </summary>
        private void RestoreUnitizedFieldsWorkinUnitIndex()
        {
            foreach (KeyValuePair<IUnitizedField, UnitConversionManager.UnitIndex> originalWorkingUnitIndex in m_unitizedFieldToWorkingUnitIndexDic)
            {
                originalWorkingUnitIndex.Key.WorkingUnitIndex = originalWorkingUnitIndex.Value;
            }
        }

        /// <summary>
        /// Adds ids of field to corresponding dictionary. Instead of id as value, count of id usages is stored 
        /// in order to find out whether index reference should be used for given object
        /// </summary>
        /// <param name="idToReferenceInfoDic"></param>
        /// <param name="controlsToExport"></param>
        /// <param name="idField"></param>
        private void FillIdToReferenceInfoDictionary(IDictionary<int, ReferenceInfo> idToReferenceInfoDic, HmIDCollection controlsToExport, IField idField)
        {
            // Loop trough ids of given field
            foreach (var id in idField.GetValues(controlsToExport).Values)
            {
                // An empty field value comes back as null and is neither added nor counted.
                if (id == null)
                    continue;

                // Check if id was already added as a referencing field
                ReferenceInfo refInfo;
                // On the first sighting a ReferenceInfo is added, and its constructor sets
                // RefCount to 1. Each later sighting adds one, so an ID used by three controls
                // ends at 3.
                if (idToReferenceInfoDic.TryGetValue((int)id, out refInfo))
                    refInfo.RefCount++;
                else
                    idToReferenceInfoDic.Add((int)id, new ReferenceInfo());
            }
        }

        /// <summary>
        /// Adds ids of field to corresponding dictionary. Instead of id as value, count of id usages is stored 
        /// in order to find out whether index reference should be used for given object
        /// </summary>
        /// <param name="idToReferenceInfoDic"></param>
        /// <param name="xcflm"></param>
        /// <param name="collIdField"></param>
        private void FillIdToReferenceInfoDictionary(IDictionary<int, ReferenceInfo> idToReferenceInfoDic, ICrossElementFieldListManager xcflm, IField collIdField)
        {
            // Rows are walked by index until the ElementID column returns DBNull.Value for a row.
            // The list's count is not used to end the loop.
            IField field = xcflm.Field("ElementID");
            // ReferenceField wraps the ID column so the IDs can be read by row index.
            var idField = new ReferenceField(collIdField as IEditField);

            int i = 0;
            while (field.GetValue(i) != DBNull.Value)
            {
                // Field might contain invalid id
                object id = idField.GetValue(i++);
                // The index was already advanced inside the GetValue call, so continue moves on to
                // the next row and does not loop on the same one.
                if (id == null)
                    continue;

                // Check if id was already added as a referencing field
                ReferenceInfo refInfo;
                // Counted the same way as in the overload above: 1 on the first sighting, one more
                // for each later one.
                if (idToReferenceInfoDic.TryGetValue((int)id, out refInfo))
                    refInfo.RefCount++;
                else
                    idToReferenceInfoDic.Add((int)id, new ReferenceInfo());
            }
        }

        /// <summary>
        /// Fills ControlsToExport and InvalidControls. Every control the Validator reports is
        /// removed from the export list and gets its own warning. Before that, one summary warning
        /// is raised whose tokens are the invalid count and the list size before removal. For
        /// example, 2 bad controls out of 10 give the tokens 2 and 10, which leaves 8 to export
        /// when both were in the list.
        /// </summary>
        protected void SetupControlsToExport(IDomainDataSet domainDataSet)
        {
            // Setup our list of controls to export.
            this.ControlsToExport = GetLogicalControlIDsToExport();

            // Validate each control and throw out the "bad" ones.
            Validator controlValidator = new Validator(domainDataSet);
            this.InvalidControls = controlValidator.GetBadControls();

            // We don't want to export any invalid controls.  Inform the user.
            if (InvalidControls.Count > 0)
            {
                // Both counts are taken before any control is removed, so the second token is the
                // total before cleaning.
                string[] replaceTokens = new string[] 
                {
                    InvalidControls.Count.ToString(),
                    ControlsToExport.Count.ToString() 
                };
                this.AddWarningUserNotification(-1, "hwdec_InvalidControlsExcludedWarning", replaceTokens);

                foreach (int invalidControl in InvalidControls)
                {
                    // Removing an ID that is not in the list only raises the warning below.
                    ControlsToExport.Remove(invalidControl);
                    this.AddWarningUserNotification(Syrofen.Support.Support.ElementIndex.eiControl, invalidControl, "hwdec_InvalidControlWarning");
                }
            }
        }

        /// <summary>
        /// Labels are escaped with ControlsLibrary.GetEscapedString for every file format except
        /// tab-delimited, where the raw label is written.
        /// </summary>
        protected override string GetElementLabel(int elementID)
        {
            string label = this.m_dataSource.GetElementLabel(elementID);
            // We need to quote the names if exportFormat is .dat, etc.
            if (this.FormatSettings.FileFormat == FileFormat.TabDelimited)
                return label;
            else
                return ControlsLibrary.GetEscapedString(label);
        }

        /// <summary>
        /// Called before each unitized value is read. The field's current working unit is stored
        /// only the first time the field is seen. Later calls find the display unit already set, so
        /// they cannot overwrite the value that Close restores. The working unit is then set to the
        /// display unit of the field's numeric formatter, so GetValue returns numbers in the units
        /// that AddUnits declares. The field must be both an IUnitizedField and an IDomainField, or
        /// the casts throw.
        /// </summary>
        protected override void TrackNumericFormattersInUse(Syrofen.Support.Support.IField field)
        {
            IUnitizedField uf = (IUnitizedField)field;
            if (!m_unitizedFieldToWorkingUnitIndexDic.ContainsKey(uf))
            {
                m_unitizedFieldToWorkingUnitIndexDic.Add(uf, uf.WorkingUnitIndex);
            }

            NumericFormatter numericFormatter = this.Exporter.Project.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName];
            UnitConversionManager.UnitIndex displayUnitIndex = UnitConversionManager.Current.UnitIndexFor(numericFormatter.DisplayUnit);
            ((IUnitizedField)field).WorkingUnitIndex = displayUnitIndex;
        }

        /// <summary>
        /// Returns mapping driver to use for exporting
        /// </summary>
        protected override string MapDriverResourceName
        {
            get { return "Syrofen.Water.DataExchange.Controls.Resources.ControlsExporter.MapDriver.xml"; }
        }
        #endregion

        #region Logical Control ...

        /// <summary>
        /// Builds a reference label from a prefix and the ID written in invariant digits. For
        /// example, prefix C with ID 42 gives C42. Labels of this shape match ReferenceRegex, which
        /// is how the two register methods keep them out of the stored texts.
        /// </summary>
        private string GetReferenceLabel(string prefix, int id)
        {
            return prefix + id.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Builds the word list of one rule and stores it as the item's Parameters. The list runs:
        /// SIMPLE or LOGICAL, the LC label, an optional # and description, and a line token. Next
        /// come IF with the condition words and THEN with the action words. Logical controls may
        /// add ELSE with the else action and a PRIORITY line. The item is added to the file first,
        /// so a throw anywhere below leaves an item that AddLogicalControls then removes.
        /// </summary>
        private void ExportLogicalControl(int logicalControlID, int conditionID, bool compositeCondition, int actionID, bool compositeAction, ControlTypeEnum controlType)
        {
            LogicalcontrolsItem item = (LogicalcontrolsItem)this.m_controlsFile.AddNewItem("LOGICALCONTROLS");
            StringCollection parameters = new StringCollection();
            parameters.Add(controlType == ControlTypeEnum.SimpleType ? "SIMPLE" : "LOGICAL");

            // Export control label as comment, if control label is defined
            parameters.Add(this.GetReferenceLabel("LC", logicalControlID));
            // The DefineDescription flag controls the comment. A null or false flag writes no #
            // and no description, and a missing description is written as an escaped empty string.
            object comment = this.ControlManager.SupportElementField("IdahoControl_DefineDescription").GetValue(logicalControlID);
            if (comment != null && (bool)comment)
            {
                parameters.Add("#");
                string description = (string)this.ControlManager.SupportElementField("IdahoControl_Description").GetValue(logicalControlID);
                parameters.Add(ControlsLibrary.GetEscapedString(string.IsNullOrEmpty(description) ? string.Empty : description));
            }
            parameters.Add(ControlsExporterDataTarget.LINEFEED);

            parameters.Add("IF");
            this.ExportLogicalCondition(conditionID, parameters);

            parameters.Add("THEN");
            this.ExportLogicalAction(actionID, parameters, 0);

            // ELSE and PRIORITY apply only to LogicalType, so a SimpleType control ends after its
            // THEN action.
            if (controlType == ControlTypeEnum.LogicalType)
            {
                object hasElse = this.ControlManager.SupportElementField("LogicalType_HasElse").GetValue(logicalControlID);
                if (hasElse != null && ((bool)hasElse))
                {
                    parameters.Add("ELSE");
                    object elseActionID = this.ControlManager.SupportElementField("LogicalType_ElseAction").GetValue(logicalControlID);
                    if (elseActionID != null)
                    {
                        this.ExportLogicalAction((int)elseActionID, parameters, 0);
                    }
                }

                object hasPriority = this.ControlManager.SupportElementField("LogicalType_HasPriority").GetValue(logicalControlID);
                if (hasPriority != null && ((bool)hasPriority))
                {
                    object priorityValue = this.ControlManager.SupportElementField("ControlPriority").GetValue(logicalControlID);
                    if (priorityValue != null)
                    {
                        int nPriority = (int)priorityValue;
                        // Only priorities 1 to 5 are written. Zero, negative or larger values
                        // leave out the PRIORITY line without a warning, so a priority of 7
                        // exports as if none were set.
                        if (nPriority > 0 && nPriority < 6)
                        {
                            parameters.Add("PRIORITY");
                            parameters.Add(nPriority.ToString(CultureInfo.InvariantCulture));
                            parameters.Add(ControlsExporterDataTarget.LINEFEED);
                        }
                    }
                }
            }

            // The StringCollection is copied into a new array of the same length, because
            // Parameters takes a string array.
            item.Parameters = new string[parameters.Count];
            parameters.CopyTo(item.Parameters, 0);
        }

        /// <summary>
        /// Appends the file keyword for the comparison operator. If the cast or the lookup throws,
        /// for example when the operator field is null, an empty word takes its place, so the value
        /// still follows at the same position. A warning is then raised against the condition.
        /// </summary>
        private void AddComparisonOperator(StringCollection ruleWords, object comparisonOp, int conditionID)
        {
            try
            {
                ruleWords.Add(ControlsLibrary.GetLogicalConditionComparisonOperator((int)comparisonOp));
            }
            catch (Exception ex)
            {
                ruleWords.Add(string.Empty);
                this.AddWarningUserNotification(ElementIndex.eiCondition, conditionID, ex);
            }
        }

        /// <summary>
        /// Tracks the field first, so the value is read in display units. The value is then written
        /// in invariant culture, for example 12.5 and never 12,5. A value that is not a double,
        /// such as null, writes no word.
        /// </summary>
        private void AddUnitizedFieldValue(StringCollection ruleWords, int id, IField field)
        {
            TrackNumericFormattersInUse(field);

            object val = field.GetValue(id);
            if (val is double)
            {
                ruleWords.Add(((double)val).ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Appends the words of one condition and, by recursion, of every condition inside it. If
        /// the condition's InfoComment is already set, it was written earlier in this export. It is
        /// then written as its label, the stored text and a line token, and is not expanded again.
        /// Otherwise the condition is expanded and registered, so later uses become references, and
        /// is closed with its C or CC label and an optional description.
        /// </summary>
        private void ExportLogicalCondition(int conditionID, StringCollection ruleWords)
        {
            // The dictionary is indexed directly, so the ID must have been gathered in
            // BeforeExport.
            ReferenceInfo referenceInfo = this.ConditionIdToReferenceInfoDic[conditionID];
            if (referenceInfo.InfoComment != null)
            {
                ruleWords.Add(this.GetReferenceLabel(referenceInfo.IsComposite ? "CC" : "C", conditionID));
                ruleWords.Add(string.Concat(referenceInfo.InfoComment));
                ruleWords.Add(ControlsExporterDataTarget.LINEFEED);
                return;
            }

            IField conditionTypeField = this.ConditionManager.SupportElementField("ConditionType"); // simple or composite
            IField commentField = this.ConditionManager.SupportElementField("IdahoControlCondition_DefineDescription");
            IField descriptionField = this.ConditionManager.SupportElementField("IdahoControlCondition_Description");

            // A condition type equal to ConditionStyles.standard is written as a braced group of
            // child conditions. Any other value is handled as a single comparison.
            if ((int)conditionTypeField.GetValue(conditionID) == (int)Validator.ConditionStyles.standard)
            {
                // Marks where this group's words begin; the stored reference text covers
                // everything from here on.
                int index = ruleWords.Count;
                ICollectionFieldListManager cflm = (ICollectionFieldListManager)(this.ConditionManager.SupportElementField("ControlConditionCollection").GetValue(conditionID));
                IField controlConditionField = cflm.Field("ControlConditionCollection_ControlCondition");
                IField logicOperatorField = cflm.Field("LogicalOperator");

                for (int i = 0; i < cflm.Count; ++i)
                {
                    // Each row's operator is written before its child. An If row opens the group
                    // with a brace on its own line, and And or Or rows join the next child to the
                    // previous one. Rows If, And, Or therefore give {, child one, AND, child two,
                    // OR, child three.
                    int logOperator = (int)logicOperatorField.GetValue(i);
                    switch (logOperator)
                    {
                        case (int)LogicalOperatorEnum.OperatorIfType:
                            ruleWords.Add(ControlsExporterDataTarget.LINEFEED);
                            ruleWords.Add("{");
                            ruleWords.Add(ControlsExporterDataTarget.LINEFEED);
                            break;
                        case (int)LogicalOperatorEnum.OperatorAndType:
                            ruleWords.Add("AND");
                            break;
                        case (int)LogicalOperatorEnum.OperatorOrType:
                            ruleWords.Add("OR");
                            break;
                        default:
                            // An unknown operator raises a warning, but its child is still
                            // written, so the group keeps all its children.
                            this.AddWarningUserNotification(ElementIndex.eiControl, conditionID, "hwdec_UnexpectedLogicalOperatorError");
                            break;
                    }

                    object conditionInCompositeID = controlConditionField.GetValue(i);

                    if (conditionInCompositeID != null)
                    {
                        // The recursion writes the child in full, or as a reference if it was
                        // already written.
                        this.ExportLogicalCondition((int)conditionInCompositeID, ruleWords);
                    }
                    else
                    {
                        this.AddWarningUserNotification(ElementIndex.eiControl, conditionID, "hwdec_NullConditionIDInCompositeError");
                    }
                }

                // Registered before the closing brace and the CC label are added. The stored text
                // therefore holds the opening brace and the children's words, but not the closing
                // brace or this group's own label.
                this.RegisterConditionReference(conditionID, true, ruleWords, index);

                ruleWords.Add("}");
                ruleWords.Add(this.GetReferenceLabel("CC", conditionID));

                object commentExists = commentField.GetValue(conditionID);
                if (commentExists != null &&  (bool)commentExists)
                {
                    ruleWords.Add("#");
                    string description = (string)descriptionField.GetValue(conditionID);
                    ruleWords.Add(ControlsLibrary.GetEscapedString(string.IsNullOrEmpty(description) ? string.Empty : description));
                }
                ruleWords.Add(ControlsExporterDataTarget.LINEFEED);
            }
            else
            {
                // A simple condition writes object keyword, object label, attribute, operator and
                // value, in that order. System conditions put an empty word in the label position,
                // so the later words keep their places.
                IField simpleConditionTypeField = this.ConditionManager.SupportElementField("SimpleConditionType");
                IField operatorField = this.ConditionManager.SupportElementField("CompareOperator");
                IField elementField = this.ConditionManager.SupportElementField("ElementType_Element");

                object compareOp = operatorField.GetValue(conditionID);
                int index = ruleWords.Count;
                int nextID;
                int domainElementType;
                string elementLabel = null;
                int conditionType = (int)simpleConditionTypeField.GetValue(conditionID);

                switch (conditionType)
                {
                    case (int)SimpleConditionTypeEnum.ElementType:

                        object controlConditionElementID = elementField.GetValue(conditionID);
                        // When the element reference is empty, five placeholder words fill the
                        // positions. domainElementType stays 0, which matches none of the cases
                        // below, so nothing more is added.
                        if (controlConditionElementID == null)
                        {
                            // this will never happen because validator catches the error hopefully...
                            domainElementType = 0;
                            nextID = 0;
                            ruleWords.Add("<missing>");
                            ruleWords.Add("<none>");
                            ruleWords.Add("<attribute>");
                            ruleWords.Add("<operator>");
                            ruleWords.Add("<value>");
                        }
                        else
                        {
                            nextID = (int)controlConditionElementID;
                            elementLabel = this.GetElementLabel(nextID);
                            // The domain element type selects the keyword and the attribute field
                            // that is read. A type not listed below adds no words and no warning,
                            // but the condition is still registered and labelled afterwards.
                            domainElementType = base.Exporter.DomainDataSet.DomainElementTypeID(nextID);

                            // issue a warning if this element type has multiple elements with the same name
                            this.WarnNonUniqueConditionLabel(nextID, domainElementType);
                        }

                        switch (domainElementType)
                        {
                            // Tanks have seven attributes. Each writes its keyword, the operator
                            // and the value from its own unitized field. Any other attribute
                            // raises a warning and leaves only TANK and the label.
                            case (int)DomainElementType.IdahoTankElementManager:

                                ruleWords.Add("TANK");
                                ruleWords.Add(elementLabel);

                                IField AttributeField = this.ConditionManager.SupportElementField("TankAttribute");
                                int nAttributeIndex = (int)AttributeField.GetValue(conditionID);
                                switch (nAttributeIndex)
                                {
                                    case (int)TankAttributeEnum.TankDemandType:
                                        ruleWords.Add("DEMAND");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        this.AddUnitizedFieldValue(ruleWords, conditionID, this.ConditionManager.SupportElementField("ElementType_Demand"));
                                        break;
                                    case (int)TankAttributeEnum.TankHydraulicGradeType:
                                        ruleWords.Add("HEAD");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        this.AddUnitizedFieldValue(ruleWords, conditionID, this.ConditionManager.SupportElementField("ElementType_HydraulicGrade"));
                                        break;
                                    case (int)TankAttributeEnum.TankPressureType:
                                        ruleWords.Add("PRESSURE");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        this.AddUnitizedFieldValue(ruleWords, conditionID, this.ConditionManager.SupportElementField("ElementType_Pressure"));
                                        break;
                                    case (int)TankAttributeEnum.TankLevelType:
                                        ruleWords.Add("LEVEL");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        this.AddUnitizedFieldValue(ruleWords, conditionID, this.ConditionManager.SupportElementField("ElementType_TankLevel"));
                                        break;
                                    case (int)TankAttributeEnum.TankTimeToDrainType:
                                        ruleWords.Add("DRAINTIME");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        this.AddUnitizedFieldValue(ruleWords, conditionID, this.ConditionManager.SupportElementField("ElementType_TankTimeToDrain"));
                                        break;
                                    case (int)TankAttributeEnum.TankTimeToFillType:
                                        ruleWords.Add("FILLTIME");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        this.AddUnitizedFieldValue(ruleWords, conditionID, this.ConditionManager.SupportElementField("ElementType_TankTimeToFill"));
                                        break;
                                    case (int)TankAttributeEnum.TankPercentFullType:
                                        ruleWords.Add("PERCENTFULL");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        this.AddUnitizedFieldValue(ruleWords, conditionID, this.ConditionManager.SupportElementField("ElementType_TankPercentFull"));
                                        break;
                                    default:
                                        this.AddWarningUserNotification(ElementIndex.eiControl, conditionID, "hwdecUnexpectedAttributeError");
                                        break;
                                }
                                break;

                            // Both pump kinds share the PUMP keyword and one pump attribute field.
                            case (int)DomainElementType.StandardPumpElementManager:
                            case (int)DomainElementType.VariableSpeedPumpBatteryElementManager:
                                ruleWords.Add("PUMP");
                                ruleWords.Add(elementLabel);

                                AttributeField = this.ConditionManager.SupportElementField("ControlConditionPumpAttribute");
                                nAttributeIndex = (int)AttributeField.GetValue(conditionID);
                                switch (nAttributeIndex)
                                {
                                    case (int)ControlConditionPumpAttributeEnum.PumpDischargeType:
                                        ruleWords.Add("FLOW");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        this.AddUnitizedFieldValue(ruleWords, conditionID, this.ConditionManager.SupportElementField("ElementType_Discharge"));
                                        break;
                                    case (int)ControlConditionPumpAttributeEnum.ConditionPumpSettingType:
                                        ruleWords.Add("SETTING");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        this.AddUnitizedFieldValue(ruleWords, conditionID, this.ConditionManager.SupportElementField("ElementType_RelativeSpeedFactor"));
                                        break;
                                    case (int)ControlConditionPumpAttributeEnum.ConditionPumpStatusType:
                                        ruleWords.Add("STATUS");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        // The status is read as an index. Only OnType writes OPEN,
                                        // and every other value writes CLOSED.
                                        int pumpStatusIndex = (int)this.ConditionManager.SupportElementField("ControlConditionPumpStatus").GetValue(conditionID);

                                        // we could output either "OPEN" or "CLOSED" here.  Epanet export "supports" this by killing links to closed pumps, so this would be proper.
                                        if (pumpStatusIndex == (int)ControlConditionPumpStatusEnum.OnType)
                                        {
                                            ruleWords.Add("OPEN");
                                        }
                                        else
                                        {
                                            ruleWords.Add("CLOSED");
                                        }
                                        break;
                                    default:
                                        this.AddWarningUserNotification(ElementIndex.eiControl, conditionID, "hwdec_UnexpectedAttributeError");
                                        break;
                                }
                                break;

                            case (int)DomainElementType.IdahoPipeElementManager:
                                ruleWords.Add("PIPE");
                                ruleWords.Add(elementLabel);

                                AttributeField = this.ConditionManager.SupportElementField("ConditionPipeAttribute");
                                nAttributeIndex = (int)AttributeField.GetValue(conditionID);
                                switch (nAttributeIndex)
                                {
                                    case (int)ConditionPipeAttributeEnum.PipeDischargeType:
                                        ruleWords.Add("FLOW");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        this.AddUnitizedFieldValue(ruleWords, conditionID, this.ConditionManager.SupportElementField("ElementType_Discharge"));
                                        break;
                                    case (int)ConditionPipeAttributeEnum.ConditionPipeStatusType:
                                        ruleWords.Add("STATUS");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        int pipeStatusIndex = (int)this.ConditionManager.SupportElementField("ControlConditionPipeStatus").GetValue(conditionID);

                                        // Only OpenType writes OPEN. Any other pipe status,
                                        // unexpected values included, writes CLOSED.
                                        if (pipeStatusIndex == (int)ControlConditionPipeStatusEnum.OpenType)
                                        {
                                            ruleWords.Add("OPEN");
                                        }
                                        else
                                        {
                                            ruleWords.Add("CLOSED");
                                        }
                                        break;
                                    default:
                                        this.AddWarningUserNotification(ElementIndex.eiControl, conditionID, "hwdec_UnexpectedAttributeError");
                                        break;
                                }
                                break;

                            // The four pressure-type valves share one attribute field, and their
                            // setting value is read from the hydraulic grade field.
                            case (int)DomainElementType.PRVElementManager:
                            case (int)DomainElementType.PSVElementManager:
                            case (int)DomainElementType.PBVElementManager:
                            case (int)DomainElementType.FloatValve:

                                ruleWords.Add("VALVE");
                                ruleWords.Add(elementLabel);
                                AttributeField = this.ConditionManager.SupportElementField("ControlConditionPressureValveAttribute");
                                nAttributeIndex = (int)AttributeField.GetValue(conditionID);
                                switch (nAttributeIndex)
                                {
                                    case (int)ControlConditionPressureValveAttributeEnum.PressureValveDischargeType:
                                        ruleWords.Add("FLOW");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        this.AddUnitizedFieldValue(ruleWords, conditionID, this.ConditionManager.SupportElementField("ElementType_Discharge"));
                                        break;

                                    case (int)ControlConditionPressureValveAttributeEnum.PressureValveSettingType:
                                        ruleWords.Add("SETTING");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        this.AddUnitizedFieldValue(ruleWords, conditionID, this.ConditionManager.SupportElementField("ElementType_HydraulicGrade"));
                                        break;

                                    case (int)ControlConditionPressureValveAttributeEnum.PressureValveStatusType:
                                        ruleWords.Add("STATUS");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        int valveStatusIndex = (int)this.ConditionManager.SupportElementField("ControlConditionValveStatus").GetValue(conditionID);

                                        // at this point it is easier to rely on proper value being set elsewhere.
                                        if (valveStatusIndex == (int)ControlConditionValveStatusEnum.ClosedType)
                                        {
                                            // ClosedType writes CLOSED, and every other status,
                                            // unexpected values included, writes INACTIVE. The FCV
                                            // and TCV cases below follow the same rule.
                                            ruleWords.Add("CLOSED");
                                        }
                                        else
                                        {
                                            ruleWords.Add("INACTIVE");
                                        }
                                        break;

                                    default:
                                        this.AddWarningUserNotification(ElementIndex.eiControl, conditionID, "hwdec_UnexpectedAttributeError");
                                        break;

                                }
                                break;
                            case (int)DomainElementType.FCVElementManager:
                                ruleWords.Add("VALVE");
                                ruleWords.Add(elementLabel);

                                AttributeField = this.ConditionManager.SupportElementField("ControlConditionFCVAttribute");
                                nAttributeIndex = (int)AttributeField.GetValue(conditionID);
                                switch (nAttributeIndex)
                                {
                                    case (int)ControlConditionFCVAttributeEnum.FCVDischargeType:
                                        ruleWords.Add("FLOW");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        this.AddUnitizedFieldValue(ruleWords, conditionID, this.ConditionManager.SupportElementField("ElementType_Discharge"));
                                        break;

                                    case (int)ControlConditionFCVAttributeEnum.FCVSettingType:
                                        ruleWords.Add("SETTING");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        // For FCVs the setting value comes from the headloss
                                        // coefficient field, the same field the TCV case reads.
                                        this.AddUnitizedFieldValue(ruleWords, conditionID, this.ConditionManager.SupportElementField("ElementType_HeadlossCoefficient"));
                                        break;

                                    case (int)ControlConditionFCVAttributeEnum.FCVStatusType:
                                        ruleWords.Add("STATUS");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        int valveStatusIndex2 = (int)this.ConditionManager.SupportElementField("ControlConditionValveStatus").GetValue(conditionID);
                                        if (valveStatusIndex2 == (int)ControlConditionValveStatusEnum.ClosedType)
                                        {
                                            ruleWords.Add("CLOSED");
                                        }
                                        else
                                        {
                                            ruleWords.Add("INACTIVE");
                                        }
                                        break;

                                    default:
                                        this.AddWarningUserNotification(ElementIndex.eiControl, conditionID, "hwdec_UnexpectedAttributeError");
                                        break;
                                }
                                break;
                            case (int)DomainElementType.GPVElementManager:
                                ruleWords.Add("VALVE");
                                ruleWords.Add(elementLabel);

                                AttributeField = this.ConditionManager.SupportElementField("ControlConditionGPVAttribute");
                                nAttributeIndex = (int)AttributeField.GetValue(conditionID);
                                switch (nAttributeIndex)
                                {
                                    case (int)ControlConditionGPVAttributeEnum.GPVDischargeType:
                                        ruleWords.Add("FLOW");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        this.AddUnitizedFieldValue(ruleWords, conditionID, this.ConditionManager.SupportElementField("ElementType_Discharge"));
                                        break;

                                    case (int)ControlConditionGPVAttributeEnum.GPVStatusType:
                                        ruleWords.Add("STATUS");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        int valveStatusIndex3 = (int)this.ConditionManager.SupportElementField("ControlConditionGPVStatus").GetValue(conditionID);
                                        // For GPVs a status other than closed is written as
                                        // ACTIVE, not as the INACTIVE used by the other valve
                                        // kinds.
                                        if (valveStatusIndex3 == (int)ControlConditionGPVStatusEnum.ClosedType)
                                        {
                                            ruleWords.Add("CLOSED");
                                        }
                                        else
                                        {
                                            ruleWords.Add("ACTIVE");
                                        }
                                        break;

                                    default:
                                        this.AddWarningUserNotification(ElementIndex.eiControl, conditionID, "hwdec_UnexpectedAttributeError");
                                        break;
                                }
                                break;
                            case (int)DomainElementType.TCVElementManager:
                                ruleWords.Add("VALVE");
                                ruleWords.Add(elementLabel);

                                AttributeField = this.ConditionManager.SupportElementField("ControlConditionTCVAttribute");
                                nAttributeIndex = (int)AttributeField.GetValue(conditionID);
                                switch (nAttributeIndex)
                                {
                                    case (int)ControlConditionTCVAttributeEnum.TCVDischargeType:
                                        ruleWords.Add("FLOW");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        this.AddUnitizedFieldValue(ruleWords, conditionID, this.ConditionManager.SupportElementField("ElementType_Discharge"));
                                        break;

                                    case (int)ControlConditionTCVAttributeEnum.TCVSettingType:
                                        ruleWords.Add("SETTING");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        this.AddUnitizedFieldValue(ruleWords, conditionID, this.ConditionManager.SupportElementField("ElementType_HeadlossCoefficient"));
                                        break;

                                    case (int)ControlConditionTCVAttributeEnum.TCVStatusType:
                                        ruleWords.Add("STATUS");
                                        this.AddComparisonOperator(ruleWords, compareOp, conditionID);
                                        int valveStatusIndex3 = (int)this.ConditionManager.SupportElementField("ControlConditionValveStatus").GetValue(conditionID);
                                        if (valveStatusIndex3 == (int)ControlConditionValveStatusEnum.ClosedType)
                                        {
                                            ruleWords.Add("CLOSED");
                                        }
                                        else
                                        {
                                            ruleWords.Add("INACTIVE");
                                        }
                                        break;

                                    default:
                                        this.AddWarningUserNotification(ElementIndex.eiControl, conditionID, "hwdec_UnexpectedAttributeError");
                                        break;
                                }
                                break;

                            case (int)DomainElementType.IdahoJunctionElementManager:
                            case (int)DomainElementType.IdahoReservoirElementManager:
                            case (int)DomainElementType.HydropneumaticTankElementManager:
                            case (int)DomainElementType.SurgeTank:
                                {
                                    // Junctions, reservoirs, hydropneumatic tanks and surge tanks
                                    // share one block. The keyword comes from
                                    // GetDomainElementTypeName, and the attribute field depends on
                                    // the element type.
                                    ruleWords.Add(ControlsLibrary.GetDomainElementTypeName(domainElementType));
                                    ruleWords.Add(elementLabel);

                                    IField nodeAttributeField;
                                    switch (domainElementType)
                                    {
                                        case (int)DomainElementType.HydropneumaticTankElementManager:
                                            nodeAttributeField = this.ConditionManager.SupportElementField("HydroTankAttribute");
                                            break;
                                        case (int)DomainElementType.SurgeTank:
                                            nodeAttributeField = this.ConditionManager.SupportElementField("SurgeTankAttribute");
                                            break;
                                        default:
                                            nodeAttributeField = this.ConditionManager.SupportElementField("NodeAttribute");
                                            break;
                                    }

                                    int nAttribute = (int)nodeAttributeField.GetValue(conditionID);
                                    // The value is compared with NodeAttributeEnum and
                                    // HydroTankAttributeEnum members, whichever field supplied it.
                                    // DEMAND, HEAD and PRESSURE are therefore written only when
                                    // the chosen field's number equals those members' values.
                                    switch (nAttribute)
                                    {
                                        case (int)NodeAttributeEnum.NodeDemandType:
                                            ruleWords.Add("DEMAND");
                                            AddComparisonOperator(ruleWords, compareOp, conditionID);
                                            AddUnitizedFieldValue(ruleWords, conditionID, ConditionManager.SupportElementField("ElementType_Demand"));
                                            break;
                                        case (int)HydroTankAttributeEnum.HydroTankHydraulicGradeType:
                                            ruleWords.Add("HEAD");
                                            AddComparisonOperator(ruleWords, compareOp, conditionID);
                                            AddUnitizedFieldValue(ruleWords, conditionID, ConditionManager.SupportElementField("ElementType_HydraulicGrade"));
                                            break;
                                        case (int)HydroTankAttributeEnum.HydroTankPressureType:
                                            ruleWords.Add("PRESSURE");
                                            AddComparisonOperator(ruleWords, compareOp, conditionID);
                                            AddUnitizedFieldValue(ruleWords, conditionID, ConditionManager.SupportElementField("ElementType_Pressure"));
                                            break;

                                        default:
                                            AddWarningUserNotification(ElementIndex.eiControl, conditionID, "hwdec_UnexpectedAttributeError");
                                            break;
                                    }
                                    break;
                                }
                        }
                        break;
                    // System conditions have no element, so an empty word stands in the label
                    // position and the operator and value sit where element conditions put them.
                    case (int)SimpleConditionTypeEnum.SystemDemandType:
                        ruleWords.Add("SYSTEM");
                        ruleWords.Add(string.Empty);
                        ruleWords.Add("DEMAND");
                        AddComparisonOperator(ruleWords, compareOp, conditionID);
                        this.AddUnitizedFieldValue(ruleWords, conditionID, this.ConditionManager.SupportElementField("SystemDemandType_SystemDemand"));

                        break;
                    case (int)SimpleConditionTypeEnum.ClockTimeType:
                        ruleWords.Add("SYSTEM");
                        ruleWords.Add(string.Empty);
                        ruleWords.Add("CLOCKTIME");
                        AddComparisonOperator(ruleWords, compareOp, conditionID);
                        IField clockTime = this.ConditionManager.SupportElementField("ClockTimeType_ClockTime");
                        // The field must hold a DateTime or the cast throws;
                        // ControlsLibrary.FormatClockTime produces the written text.
                        ruleWords.Add(ControlsLibrary.FormatClockTime((DateTime)clockTime.GetValue(conditionID)));
                        break;
                    case (int)SimpleConditionTypeEnum.TimeFromStartType:
                        ruleWords.Add("SYSTEM");
                        ruleWords.Add(string.Empty);
                        ruleWords.Add("TIME");
                        AddComparisonOperator(ruleWords, compareOp, conditionID);
                        IField timeFromStart = this.ConditionManager.SupportElementField("TimeFromStartType_TimeFromStart");
                        // The time from start is read as a double count of seconds and is
                        // formatted by ControlsLibrary.FormatTimeInSeconds.
                        ruleWords.Add(ControlsLibrary.FormatTimeInSeconds((double)timeFromStart.GetValue(conditionID)));
                        break;
                    default:
                        this.AddWarningUserNotification(ElementIndex.eiControl, conditionID, "hwdec_UnexpectedConditionTypeError");
                        break;
                }

                // Registered before the C label is added, so the stored text is just the
                // comparison. For example, the words TANK, T1, LEVEL, the operator word and 10.5
                // are stored as a semicolon followed by those five words, each after a space.
                this.RegisterConditionReference(conditionID, false, ruleWords, index);
                ruleWords.Add(this.GetReferenceLabel("C", conditionID));

                object commentExists = commentField.GetValue(conditionID);
                if (commentExists != null && (bool)commentExists)
                {
                    ruleWords.Add("#");
                    string description = (string)descriptionField.GetValue(conditionID);
                    ruleWords.Add(ControlsLibrary.GetEscapedString(string.IsNullOrEmpty(description) ? string.Empty : description));
                }
                ruleWords.Add(ControlsExporterDataTarget.LINEFEED);
            }
        }

        /// <summary>
        /// Warns when another element of the same kind shares this element's label, since rules
        /// name elements only by label. The domain type is mapped to a condition element type,
        /// which is cast to DomainElementType for the uniqueness check. The warning's single token
        /// is the plural type name.
        /// </summary>
        private void WarnNonUniqueConditionLabel(int elementID, int domainElementType)
        {
            ControlConditionElementTypeEnum condElementtype = ControlsLibrary.GetConditionElementType(domainElementType);
            if (LabelHelper.HasUniqueLabel((DomainElementType)condElementtype, elementID))
                return;

            string displayLabel;
            displayLabel = ControlsLibrary.GetDomainElementTypeNamePlural(domainElementType);
            string[] replaceTokens = new string[] { displayLabel };
            this.AddWarningUserNotification(elementID, "hwdec_elementLabelNotUnique", replaceTokens);
        }

        /// <summary>
        /// Appends the words of one action tree in the same way ExportLogicalCondition handles
        /// conditions. An action written before becomes its A or AA label plus its stored text. A
        /// simple action goes to ExportSimpleAction. Any other type becomes a braced group of child
        /// actions joined by AND, registered, and closed with its AA label and optional
        /// description.
        /// </summary>
        private void ExportLogicalAction(int actionID, StringCollection ruleWords, int nestingLevel)
        {
            ReferenceInfo referenceInfo = this.ActionIdToReferenceInfoDic[actionID];
            if (referenceInfo.InfoComment != null)
            {
                ruleWords.Add(this.GetReferenceLabel(referenceInfo.IsComposite ? "AA" : "A", actionID));
                ruleWords.Add(referenceInfo.InfoComment);
                ruleWords.Add(ControlsExporterDataTarget.LINEFEED);
                return;
            }

            if ((int)this.ActionManager.SupportElementField("ControlActionType").GetValue(actionID) == (int)ControlActionTypeEnum.SimpleActionType)
            {
                this.ExportSimpleAction(actionID, ruleWords);
            }
            else
            {
                int index = ruleWords.Count;
                ICollectionFieldListManager actionCollection = (ICollectionFieldListManager)this.ActionManager.SupportElementField("ActionCollection").GetValue(actionID);
                IField controlActionCollection = actionCollection.Field("ActionCollection_ControlAction");

                // A group that comes right after THEN, ELSE or AND gets a line token first, so its
                // brace starts a new line. THEN is always in the list before any action, so a
                // prior word exists. For the first child of a group the prior word is the line
                // token after the brace, so no extra token is added.
                string priorWord = ruleWords[ruleWords.Count - 1];
                if (priorWord == "THEN" || priorWord == "ELSE" || priorWord == "AND")
                {
                    ruleWords.Add(ControlsExporterDataTarget.LINEFEED);
                }
                ruleWords.Add(@"{");
                ruleWords.Add(ControlsExporterDataTarget.LINEFEED);

                for (int i = 0; i < actionCollection.Count; ++i)
                {
                    // AND goes only between children, so three children give child, AND, child,
                    // AND, child.
                    if (i > 0)
                    {
                        ruleWords.Add("AND");
                    }

                    object nextActionID = controlActionCollection.GetValue(i);
                    if (nextActionID != null)
                    {
                        ExportLogicalAction((int)nextActionID, ruleWords, nestingLevel + 1);                        
                    }
                    else
                    {
                        // A null child is only traced; there is no user warning, and the group
                        // continues with the next child.
                        TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Release, this, "ExportLogicalAction", "NULL ActionID found during Epanet export.");
                    }
                }

                // Registered before the closing brace and the AA label, so the stored text holds
                // the opening brace and the children's words.
                this.RegisterActionReference(actionID, true, ruleWords, index);

                ruleWords.Add("}");
                ruleWords.Add(this.GetReferenceLabel("AA", actionID));
                object commentExists = this.ActionManager.SupportElementField("IdahoControlAction_DefineDescription").GetValue(actionID);
                if (commentExists != null && (bool)commentExists)
                {
                    ruleWords.Add("#");
                    string description = (string)this.ActionManager.SupportElementField("IdahoControlAction_Description").GetValue(actionID);
                    ruleWords.Add(ControlsLibrary.GetEscapedString(string.IsNullOrEmpty(description) ? string.Empty : description));
                }
                ruleWords.Add(ControlsExporterDataTarget.LINEFEED);
            }
        }

        /// <summary>
        /// Writes one simple action as object keyword, label, attribute keyword, IS, and a status
        /// word or value. A missing element reference raises a warning and leaves the label empty,
        /// but the rest of the action is still written. The element type is read from the action's
        /// own ElementType field.
        /// </summary>
        private void ExportSimpleAction(int actionID, StringCollection ruleWords)
        {
            IField elementField = this.ActionManager.SupportElementField("SimpleActionType_Element");

            string elementLabel = string.Empty;
            object controlActionElementID = elementField.GetValue(actionID);
            if (controlActionElementID != null)
            {
                elementLabel = this.GetElementLabel((int)controlActionElementID);
            }
            else
            {
                this.AddWarningUserNotification(ElementIndex.eiAction, actionID, "hwdec_NullElementIDInActionError");
            }

            IField elementTypeField = this.ActionManager.SupportElementField("ElementType");
            int index = ruleWords.Count;

            int domainElementType = (int)elementTypeField.GetValue(actionID);
            switch (domainElementType)
            {
                case (int)DomainElementType.IdahoPipeElementManager:
                    ruleWords.Add("PIPE");
                    ruleWords.Add(elementLabel);
                    ruleWords.Add("STATUS");
                    ruleWords.Add("IS");

                    int linkStatusIndex = (int)this.ActionManager.SupportElementField("ActionPipeStatus").GetValue(actionID);
                    if (linkStatusIndex == (int)ActionPipeStatusEnum.OpenType)
                    {
                        ruleWords.Add("OPEN");
                    }
                    else
                    {
                        ruleWords.Add("CLOSED");
                    }
                    break;

                case (int)DomainElementType.StandardPumpElementManager:
                case (int)DomainElementType.VariableSpeedPumpBatteryElementManager:
                    ruleWords.Add("PUMP");
                    ruleWords.Add(elementLabel);

                    // a pump can have a pump attribute or a pump setting.  If the pump is open
                    // or closed, its attribute was pump attribute.  If the pump was set to a 
                    // specific head, pressure, ... then attribute is one of setting types.
                    int nPumpAttributeIndex = (int)this.ActionManager.SupportElementField("PumpAttribute").GetValue(actionID);

                    // pumps do not have a separate open closed.  The setting must be the pump status.
                    if (nPumpAttributeIndex == (int)PumpAttributeEnum.ActionPumpStatusType)
                    {
                        ruleWords.Add("STATUS");
                        ruleWords.Add("IS");
                        int actionPumpStatus = (int)this.ActionManager.SupportElementField("ActionPumpStatus").GetValue(actionID);

                        // Epanet currently supports either "OPEN" or "CLOSED" here.  Epanet export "supports" this by killing links to closed pumps, so this would be proper.
                        if (actionPumpStatus == (int)ActionPumpStatusEnum.OnType)
                        {
                            ruleWords.Add("OPEN");
                        }
                        else
                        {
                            ruleWords.Add("CLOSED");
                        }
                    }
                    else if (nPumpAttributeIndex == (int)PumpAttributeEnum.ActionPumpSettingType)
                    {
                        ruleWords.Add("SETTING");
                        ruleWords.Add("IS");
                        this.AddUnitizedFieldValue(ruleWords, actionID, this.ActionManager.SupportElementField("ActionPumpSettingType_RelativeSpeedFactor"));
                    }
                    else if (nPumpAttributeIndex == (int)PumpAttributeEnum.ActionPumpPressureSetting)
                    {
                        ruleWords.Add("PRESSURE");
                        ruleWords.Add("IS");
                        this.AddUnitizedFieldValue(ruleWords, actionID, this.ActionManager.SupportElementField("ActionPumpPressureSettingType_TargetPressure"));
                    }
                    else if (nPumpAttributeIndex == (int)PumpAttributeEnum.ActionPumpHeadSetting)
                    {
                        ruleWords.Add("HYDRAULICGRADE");
                        ruleWords.Add("IS");
                        this.AddUnitizedFieldValue(ruleWords, actionID, this.ActionManager.SupportElementField("ActionPumpHeadSettingType_TargetHead"));
                    }
                    break;

                case (int)DomainElementType.TCVElementManager:
                    ruleWords.Add("VALVE");
                    ruleWords.Add(elementLabel);

                    int valveAttribute = (int)this.ActionManager.SupportElementField("TCVAttribute").GetValue(actionID);
                    // Any TCV attribute other than status is written as a setting taken from the
                    // headloss coefficient field.
                    if (valveAttribute == (int)TCVAttributeEnum.ActionTCVStatusType)
                    {
                        ruleWords.Add("STATUS");
                        ruleWords.Add("IS");
                        int valveStatusIndex = (int)this.ActionManager.SupportElementField("TCVStatus").GetValue(actionID);

                        if (valveStatusIndex == (int)TCVStatusEnum.ClosedType)
                        {
                            ruleWords.Add("CLOSED");
                        }
                        else
                        {
                            ruleWords.Add("OPEN");
                        }
                    }
                    else
                    {
                        ruleWords.Add("SETTING");
                        ruleWords.Add("IS");
                        this.AddUnitizedFieldValue(ruleWords, actionID, this.ActionManager.SupportElementField("ActionTCVSettingType_HeadlossCoefficient"));
                    }
                    break;

                case (int)DomainElementType.GPVElementManager:
                    ruleWords.Add("VALVE");
                    ruleWords.Add(elementLabel);
                    ruleWords.Add("STATUS");
                    ruleWords.Add("IS");

                    // GPV is either open or closed; not latent.  So close it instead of leaving latent.
                    int gpvStatusIndex = (int)this.ActionManager.SupportElementField("GPVStatus").GetValue(actionID);
                    if (gpvStatusIndex == (int)GPVStatusEnum.ClosedType)
                    {
                        ruleWords.Add("CLOSED");
                    }
                    else
                    {
                        ruleWords.Add("OPEN");
                    }

                    break;

                case (int)DomainElementType.FCVElementManager:
                    ruleWords.Add("VALVE");
                    ruleWords.Add(elementLabel);

                    // Any FCV attribute other than status is written as a setting taken from the
                    // discharge field.
                    if ((int)this.ActionManager.SupportElementField("FCVAttribute").GetValue(actionID) == (int)FCVAttributeEnum.ActionFCVStatusType)
                    {
                        ruleWords.Add("STATUS");
                        ruleWords.Add("IS");
                        int valveStatusIndex = (int)this.ActionManager.SupportElementField("FCVStatus").GetValue(actionID);
                        if (valveStatusIndex == (int)FCVStatusEnum.ClosedType)
                        {
                            ruleWords.Add("CLOSED");
                        }
                        else
                        {
                            // don't need to check freeflow, epanet ignores flow control action.
                            ruleWords.Add("OPEN");
                        }
                    }
                    else
                    {
                        ruleWords.Add("SETTING");
                        ruleWords.Add("IS");

                        // We treat this SettingType identically to FlowSetting.  it is no longer supported for fcv's.
                        this.AddUnitizedFieldValue(ruleWords, actionID, this.ActionManager.SupportElementField("ActionFCVSettingType_Discharge"));
                    }
                    break;

                case (int)DomainElementType.PressureValveElementManager:
                    ruleWords.Add("VALVE");
                    ruleWords.Add(elementLabel);

                    int prvAttribute = (int)this.ActionManager.SupportElementField("PRVAttribute").GetValue(actionID);
                    // Pressure valves write a setting as hydraulic grade, a status, or a pressure
                    // value. Any other attribute raises a warning and leaves only VALVE and the
                    // label.
                    switch (prvAttribute)
                    {
                        case (int)PRVAttributeEnum.ActionPressureValveSettingType:
                            ruleWords.Add("SETTING");
                            ruleWords.Add("IS");
                            this.AddUnitizedFieldValue(ruleWords, actionID, this.ActionManager.SupportElementField("ActionPressureValveSettingType_HydraulicGrade"));
                            break;

                        case (int)PRVAttributeEnum.ActionPressureValveStatusType:
                            ruleWords.Add("STATUS");
                            ruleWords.Add("IS");
                            int valveStatusIndex = (int)this.ActionManager.SupportElementField("ActionPressureValveStatus").GetValue(actionID);
                            if (valveStatusIndex == (int)ActionPressureValveStatusEnum.ClosedType)
                            {
                                ruleWords.Add("CLOSED");
                            }
                            else
                            {
                                ruleWords.Add("OPEN");
                            }

                            break;

                        case (int)PRVAttributeEnum.ActionPressureValveSettingPressure:
                            ruleWords.Add("PRESSURE IS");
                            this.AddUnitizedFieldValue(ruleWords, actionID, this.ActionManager.SupportElementField("ActionPressureValveSettingType_Pressure"));
                            break;

                        default:
                            this.AddWarningUserNotification(ElementIndex.eiAction, actionID, "hwdec_UnexpectedAttributeError");
                            break;
                    }
                    break;

                // An element kind not listed raises a warning, and the action is still registered,
                // labelled and closed with a line token.
                default:
                    this.AddWarningUserNotification(ElementIndex.eiAction, actionID, "hwdec_UnexpectedControlledElementError");
                    break;
            }

            // Registered before the A label, so the stored text is the action alone. For example,
            // PIPE, P7, STATUS, IS, CLOSED is stored as a semicolon followed by those words, each
            // after a space.
            this.RegisterActionReference(actionID, false, ruleWords, index);
            ruleWords.Add(this.GetReferenceLabel("A", actionID));
            object commentExists2 = this.ActionManager.SupportElementField("IdahoControlAction_DefineDescription").GetValue(actionID);
            if (commentExists2 != null && (bool)commentExists2)
            {
                ruleWords.Add("#");
                string description = (string)this.ActionManager.SupportElementField("IdahoControlAction_Description").GetValue(actionID);
                ruleWords.Add(ControlsLibrary.GetEscapedString(string.IsNullOrEmpty(description) ? string.Empty : description));
            }
            ruleWords.Add(ControlsExporterDataTarget.LINEFEED);
        }

        /// <summary>
        /// Stores the words from startIndex to the end of the list as the condition's reference
        /// text and records whether it is a group. The first registration wins, so a condition that
        /// already has text is returned unchanged. Each new registration goes into
        /// m_registeredReferences, so AddLogicalControls can undo it if the current control fails.
        /// Nulls, line tokens, words starting with the comment sign and words matching
        /// ReferenceRegex are skipped. The rest are joined after a leading semicolon, each preceded
        /// by a space.
        /// </summary>
        private ReferenceInfo RegisterConditionReference(int conditionID, bool isComposite, StringCollection ruleWords, int startIndex)
        {
            ReferenceInfo referenceInfo = this.ConditionIdToReferenceInfoDic[conditionID];
            if (referenceInfo.InfoComment != null)
            {
                return referenceInfo;
            }
            this.m_registeredReferences.Add(referenceInfo);
            int num = ruleWords.Count;
            // The builder is a shared field, so it is emptied first. No call inside the loop
            // registers anything, so the builder is never reused while a text is being built.
            this.CommentBuilder.Length = 0;
            this.CommentBuilder.Append(ControlsExporterDataTarget.COMMENT);
            for (int i = startIndex; i < num; i++)
            {
                var currWord = ruleWords[i];
                if (currWord != null && currWord != ControlsExporterDataTarget.LINEFEED &&
                    !currWord.StartsWith(ControlsExporterDataTarget.COMMENT) &&
                    !this.ReferenceRegex.IsMatch(currWord))
                {
                    this.CommentBuilder.Append(ControlsExporterDataTarget.SPACE);
                    this.CommentBuilder.Append(ruleWords[i]);
                }
            }
            referenceInfo.InfoComment = this.CommentBuilder.ToString();
            referenceInfo.IsComposite = isComposite;
            return referenceInfo;
        }

        /// <summary>
        /// Works the same way as RegisterConditionReference but uses the action dictionary. Both
        /// methods share CommentBuilder and m_registeredReferences, so a failed control's action
        /// texts are reset together with its condition texts.
        /// </summary>
        private ReferenceInfo RegisterActionReference(int actionID, bool isComposite, StringCollection ruleWords, int startIndex)
        {
            ReferenceInfo referenceInfo = this.ActionIdToReferenceInfoDic[actionID];
            if (referenceInfo.InfoComment != null)
            {
                return referenceInfo;
            }
            this.m_registeredReferences.Add(referenceInfo);
            int num = ruleWords.Count;
            this.CommentBuilder.Length = 0;
            this.CommentBuilder.Append(ControlsExporterDataTarget.COMMENT);
            for (int i = startIndex; i < num; i++)
            {
                var currWord = ruleWords[i];
                if (currWord != null && currWord != ControlsExporterDataTarget.LINEFEED &&
                    !currWord.StartsWith(ControlsExporterDataTarget.COMMENT) &&
                    !this.ReferenceRegex.IsMatch(currWord))
                {
                    this.CommentBuilder.Append(ControlsExporterDataTarget.SPACE);
                    this.CommentBuilder.Append(ruleWords[i]);
                }
            }
            referenceInfo.InfoComment = this.CommentBuilder.ToString();
            referenceInfo.IsComposite = isComposite;
            return referenceInfo;
        }

        private string GetConditionStatusField(DomainElementType elementType)
        {
            return string.Empty;
        }

        #endregion

        #region Properties

        private IControlManager ControlManager
        {
            get { return this.m_controlManager; }
        }

        private ISupportElementManager ConditionManager
        {
            get { return this.m_conditionManager; }
        }

        private ISupportElementManager ActionManager
        {
            get { return this.m_actionManager; }
        }

        private IDictionary<int, ReferenceInfo> ConditionIdToReferenceInfoDic
        {
            // Null until BeforeExport assigns it; its keys are the condition IDs gathered there.
            get { return this.m_conditionIdToReferenceInfoDic; }
            set { this.m_conditionIdToReferenceInfoDic = value; }
        }

        private IDictionary<int, ReferenceInfo> ActionIdToReferenceInfoDic
        {
            // Null until BeforeExport assigns it; its keys are the action IDs gathered there.
            get { return this.m_actionIdToReferenceInfoDic; }
            set { this.m_actionIdToReferenceInfoDic = value; }
        }

        private ElementLabelResolver LabelHelper
        {
            get { return this.m_labelHelper; }
        }

        private StringBuilder CommentBuilder
        {
            get { return this.m_commentBuilder; }
        }

        /// <summary>
        /// Maps each tracked unitized field to the working unit it had before it was tracked.
        /// TrackNumericFormattersInUse fills it, AddUnits reads the formatter names from its keys,
        /// and Close restores the units. 23 is only a starting capacity.
        /// </summary>
        private IDictionary<IUnitizedField, UnitConversionManager.UnitIndex> m_unitizedFieldToWorkingUnitIndexDic = new Dictionary<IUnitizedField, UnitConversionManager.UnitIndex>(23);

        private IControlManager m_controlManager;
        private ISupportElementManager m_conditionManager;
        private ISupportElementManager m_actionManager;
        private ElementLabelResolver m_labelHelper;
        /// <summary>
        /// Shared scratch buffer for building reference texts; 255 is only a starting capacity.
        /// </summary>
        private StringBuilder m_commentBuilder = new StringBuilder(255);
        /// <summary>
        /// ReferenceInfo objects registered while the current control is being written.
        /// AddLogicalControls clears the list at the start of each control.
        /// </summary>
        private List<ReferenceInfo> m_registeredReferences = new List<ReferenceInfo>();

        private IDictionary<int, ReferenceInfo> m_conditionIdToReferenceInfoDic;
        private IDictionary<int, ReferenceInfo> m_actionIdToReferenceInfoDic;

        /// <summary>
        /// Matches one or two of the letters A, C or L followed by digits, the shape of the labels
        /// that GetReferenceLabel makes. The pattern is not anchored, so any word that contains
        /// such a run, for example a label like PumpA3, also matches and is left out of reference
        /// texts.
        /// </summary>
        private Regex m_referenceRegex = new Regex(@"(?<prefix>[ACL]{1,2})(?<id>\d+)");
        private Regex ReferenceRegex
        {
            get { return this.m_referenceRegex; }
        }

        /// <summary>
        /// Null until SetupControlsToExport assigns it, then disposed in Close.
        /// </summary>
        private HmIDCollection m_controlsToExport;
        private HmIDCollection ControlsToExport
        {
            get { return m_controlsToExport; }
            set { m_controlsToExport = value; }
        }

        /// <summary>
        /// Null until SetupControlsToExport assigns it. AddControlSets reads it, and Close disposes
        /// it.
        /// </summary>
        private HmIDCollection m_invalidControls;
        private HmIDCollection InvalidControls
        {
            get { return m_invalidControls; }
            set { m_invalidControls = value; }
        }

        #endregion

        #region ReferenceInfo

        /// <summary>
        /// Bookkeeping for one condition or action ID: how often the ID is referenced, its
        /// reference text once it has been written, and whether it is a group.
        /// </summary>
        private class ReferenceInfo
        {
            public ReferenceInfo()
                : base()
            {
                this.RefCount = 1;
                this.Exported = false;
                this.InfoComment = null;
                this.IsComposite = false;
            }
            /// <summary>
            /// Returns true at most once. The first call marks the info as exported and answers
            /// whether RefCount is above 1. So RefCount 3 gives true and then false, and RefCount 1
            /// always gives false.
            /// </summary>
            public bool ShouldExportReferenceDefintion()
            {
                if (this.Exported)
                    return false;
                this.Exported = true;
                return this.RefCount > 1;
            }

            public override string ToString()
            {
                return string.Format("RefCount={0}  Info={1}", this.RefCount, (this.InfoComment == null) ? "<none>" : this.InfoComment);
            }

            public int RefCount { get; set; }
            public string InfoComment { get; set; }
            public bool IsComposite { get; set; }
            public bool Exported { get; private set; }
        }

        #endregion
        private const string SPACE = " ";
        /// <summary>
        /// Reference texts begin with this sign. Words starting with it are skipped when a new text
        /// is built, so one reference text never contains another.
        /// </summary>
        private const string COMMENT = ";";
        private const string QUOTE = "\"";
        /// <summary>
        /// A two-character token, a backslash and n, not a newline character. Both register methods
        /// drop it from stored texts.
        /// </summary>
        private const string LINEFEED = "\\n";
    }

}
