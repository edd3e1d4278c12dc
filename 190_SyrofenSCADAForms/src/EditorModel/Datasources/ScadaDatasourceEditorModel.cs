/*
 * Editor model for SCADA datasource elements, built on ScadaEditorModelBase. It declares the
 * editable fields and how they depend on each other, such as read-only rules and choice lists, and
 * it seeds new datasources with defaults chosen by NewDatasourceType. Copying and deleting a
 * datasource also copy or remove the SCADA signals whose datasource ID points at it, each through
 * undoable actions. The copy path shares m_originalId with InitializeCopiedElement, so the two
 * must stay in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Domain.Application;
using Syrofen.SCADA.Domain.OPC;
using Syrofen.SCADA.Forms.Domain.Datasources;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.SCADA.Forms.Application;
using Syrofen.Framework.Manager;

using Unit = Syrofen.Support.Units;

namespace Syrofen.SCADA.Forms.EditorModel.Datasources
{
    public class ScadaDatasourceEditorModel : ScadaEditorModelBase
    {
        /// <summary>
        /// Holds the ID of the datasource being copied, but only while Copy runs;
        /// InitializeCopiedElement reads it to transfer transformer data. The value is -1 at all
        /// other times.
        /// </summary>
        private int m_originalId = -1;

        public ScadaDatasourceEditorModel(IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undomanager, UndoActionCountDelegate undoActionCountDelegate, IDomainProject project)
            : base(DatasourceKeys.ScadaDataSource, (int)SupportElementType.ScadaDataSource, manager, npm, channel, undomanager, project)
        {
            // Kept for subclasses through the protected UndoActionCountDelegate property; the base
            // constructor does not receive it.
            this.UndoActionCountDelegate = undoActionCountDelegate;
        }

        #region Public Methods

        /// <summary>
        /// Returns a new collection with each supported field whose name starts with "ScadaUnit_"
        /// (a case-sensitive match), in the manager's order. The collection is empty if none match.
        /// </summary>
        public FieldCollection GetScadaUnitFields()
        {
            FieldCollection retVal = new FieldCollection();
            FieldCollection fields = Manager.SupportedFields();
            for (int i = 0; i < fields.Count; i++)
            {
                IField fld = fields[i];
                if (fld.Name.StartsWith("ScadaUnit_"))
                    retVal.Add(fld);
            }

            return retVal;
        }

        /// <summary>
        /// Copies the datasource and then each of its signals. The order matters: m_originalId must
        /// be set before copyAction.DoAction, because that action calls InitializeCopiedElement,
        /// which reads it. The signal copies also need copyAction.ElementId, which exists only once
        /// the datasource copy has run.
        /// </summary>
        public override int Copy(int aintOriginalId)
        {
            m_originalId = aintOriginalId;

            UndoableDomainElementCopyAction copyAction = new UndoableDomainElementCopyAction((int)SupportElementType.ScadaDataSource, Manager, DomainElementEventChannel, this.Project, InitializeCopiedElement, aintOriginalId);
            copyAction.DoAction(UndoManager);

            // Signals are found through the field that stores the datasource ID on each signal, so
            // the query reads the original datasource's children and not the new copy's.
            ISupportElementManager signalManager = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaSignal);
            IField datasourceIDField = signalManager.SupportElementField(SignalKeys.ScadaSignal_ScadaDatasourceID);

            IField labelField = signalManager.SupportElementField(SignalKeys.ScadaSignal_SignalLabel);

            FilterContextCollection filters = new FilterContextCollection();
            filters.Add(datasourceIDField, ComparisonOperator.EqualTo, aintOriginalId);
            SortContextCollection sorts = new SortContextCollection();
            sorts.Add(labelField, SortOrder.Ascending);
            // All signal copies are gathered in one composite action, so they are undone together,
            // apart from the datasource copy that was already recorded on the undo manager.
            CompositeUndoableAction compAction = this.UndoManager.NewCompositeUndoableAction(TextManager.Current["DuplicateSignals"]);
            // Signals are copied in ascending label order. If the original datasource has no
            // signals, the loop does not run and the composite action is added with no children.
            using (HmIDCollection ids = (HmIDCollection)signalManager.SelectElementIDs(sorts, filters))
            {
                for (int i = 0; i < ids.Count; i++)
                {
                    // The callback runs on each new signal and points its datasource ID at the new
                    // datasource (copyAction.ElementId). Without it the copied signals would still
                    // belong to the original.
                    UndoableDomainElementCopyAction copyChildAction = new UndoableDomainElementCopyAction
                        ((int)SupportElementType.ScadaSignal, signalManager, DomainElementEventChannel, this.Project, delegate(int newSignalID)
                        {
                            ((IEditField)datasourceIDField).SetValue(newSignalID, copyAction.ElementId);
                        }, ids[i]);

                    copyChildAction.DoAction(compAction);
                }
            }
            this.UndoManager.AddAction(compAction);

            // Resets the copy marker so later calls to InitializeCopiedElement outside Copy do not
            // see a stale ID.
            m_originalId = -1;

            return this.Position;
        }
        
		public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Removes every signal whose datasource ID equals id in one undoable remove action, and
        /// only then deletes the datasource itself through the base class. The signal query has no
        /// sort order because the order of removal does not matter here.
        /// </summary>
        public override void Delete(int id)
        {
            ISupportElementManager signalManager = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaSignal);
            IField datasourceIDField = signalManager.SupportElementField(SignalKeys.ScadaSignal_ScadaDatasourceID);
            FilterContextCollection filters = new FilterContextCollection();
            filters.Add(datasourceIDField, ComparisonOperator.EqualTo, id);

            HmIDCollection changedIDs = (HmIDCollection)signalManager.SelectElementIDs(new SortContextCollection(), filters);
            UndoableDomainElementRemoveAction removeSignalAction = new UndoableDomainElementRemoveAction((int)SupportElementType.ScadaSignal, signalManager, this.DomainElementEventChannel, this.Project, changedIDs);
            removeSignalAction.DoAction(this.UndoManager);

            base.Delete(id);
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Chooses which defaults InitializeNewElement writes, so it must be set before a new
        /// element is created. Copies do not read it.
        /// </summary>
        public ScadaDatasourceType NewDatasourceType
        {
            get;
            set;
        }
        #endregion

        #region Protected Methods
		/// <summary>
		/// Builds the field definitions the editor shows. Several of them are set up through the
		/// last item added (FieldDefinitions.Count - 1), so each follow-up line must stay right
		/// after its Add.
		/// </summary>
		protected override void InitializeFieldDefinitions()
        {
            IEditField f = null;

            f = EditableSupportElementField("ScadaDataSource_SupportsHistoricalData");
            FieldDefinitions.Add(new DomainFieldDefinition(this, f, f.Name, f.DefaultValue));

            f = EditableSupportElementField("ScadaDataSource_SupportsRealtimeData");
            FieldDefinitions.Add(new DomainFieldDefinition(this, f, f.Name, f.DefaultValue));

            f = EditableSupportElementField("ScadaDataSource_TimeTolerance");
            // Time tolerance is shown with the numeric formatter named by its field type. The
            // delegate below makes it read-only while the element supports realtime data.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, NumericPresentationManager[(f as IDomainField).FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = delegate(IFieldDefinition fd, int id)
                {
                    IDomainFieldDefinition field = FieldDefinitionNamed("ScadaDataSource_SupportsRealtimeData") as IDomainFieldDefinition;
                    return (bool)field.GetValue(id);
                };

            f = EditableSupportElementField("ScadaDatasourceType");
            // The datasource type is built as an enumerated choice from its field's values.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(f.Name, this, f as IEnumeratedField, true));

            f = EditableSupportElementField("UseLocalMachine");
            FieldDefinitions.Add(new DomainFieldDefinition(this, f, f.Name, f.DefaultValue));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(UseLocalMachine_ValueSet);

            f = EditableSupportElementField("OPCDatasource_ComputerName");
            // The computer name is a pick-only choice list whose items show their "Key" and store
            // their "Value". Its choices come from GetHostnames, and it is read-only whenever
            // UseLocalMachine is false.
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, f, f.Name, f.DefaultValue));
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).PickOnly = true;
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ValueSet += new EventHandler(ComputerName_ValueSet);
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate = new ChoicesDelegate(GetHostnames);
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ReadOnlyDelegate = new ReadOnlyDelegate(GetHostReadOnly);
            

            f = EditableSupportElementField("OPCDatasource_Server");
            // The OPC server choice works like the computer name field, with Key/Value display,
            // pick-only, choices from GetOpcServerNames and a ValueSet hook. It has no read-only
            // rule.
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, f, f.Name, f.DefaultValue));
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).PickOnly = true;
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ValueSet += new EventHandler(Server_ValueSet);
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate = new ChoicesDelegate(GetOpcServerNames);

            f = EditableSupportElementField("ScadaDataSource_HistoricalStartDate");
            FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, f, f.Name, f.DefaultValue));

            f = EditableSupportElementField("ScadaDataSource_HistoricalStartTime");
            FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, f, f.Name, f.DefaultValue));

            // The end date and time definitions default to today at 12:01. For example, on any day
            // D their default is D 12:01:00. This is separate from the values InitializeNewElement
            // writes.
            DateTime dt = DateTime.Today;
            f = EditableSupportElementField("ScadaDataSource_HistoricalEndDate");
            FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, f, f.Name, new DateTime(dt.Year, dt.Month, dt.Day, 12, 01, 0)));

            f = EditableSupportElementField("ScadaDataSource_HistoricalEndTime");
            FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, f, f.Name, new DateTime(dt.Year, dt.Month, dt.Day, 12, 01, 0)));

            f = EditableSupportElementField("SourceFormat");
            FieldDefinitions.Add(new DomainFieldDefinition(this, f, f.Name, f.DefaultValue));

        }

        /// <summary>
        /// Seeds a newly created datasource: an untitled label unique within the manager, the type
        /// from NewDatasourceType, data-support flags for that type, a placeholder database type
        /// text, a historical range and default units.
        /// </summary>
        protected override void InitializeNewElement(int id)
        {
            IEditField f = Manager.ModelingElementField(ModelingElementFields.Label) as IEditField;
            string newLabel = UntitledNameLibrary.NewElementLabel(TextManager.Current[DatasourceKeys.ScadaDataSource], Manager);
            f.SetValue(id, newLabel);

            IEditField datasourceTypeField = EditableSupportElementField("ScadaDatasourceType");
            datasourceTypeField.SetValue(id, (int)NewDatasourceType);

            IEditField realtimeField = EditableSupportElementField("ScadaDataSource_SupportsRealtimeData");
            IEditField historicalField = EditableSupportElementField("ScadaDataSource_SupportsHistoricalData");
            // File sets only realtime to true and leaves the historical flag at its field value.
            // Database supports only historical data, and OPCRealTime supports only realtime data.
            // Any other type leaves both flags unchanged.
            if (NewDatasourceType == ScadaDatasourceType.File)
            {
                realtimeField.SetValue(id, true);
            }
            else if (NewDatasourceType == ScadaDatasourceType.Database)
            {
                realtimeField.SetValue(id, false);
                historicalField.SetValue(id, true);
            }
            else if (NewDatasourceType == ScadaDatasourceType.OPCRealTime)
            {
                realtimeField.SetValue(id, true);
                historicalField.SetValue(id, false);
            }

            IEditField databaseTypeField = EditableSupportElementField("DatabaseType_Datasource");
            // The database type field starts with the localized prompt text for selecting or
            // editing, not a real type.
            databaseTypeField.SetValue(id, TextManager.Current[DatasourceKeys.ScadaDatasource_SelectEditMessage]);

            IEditField historicalStartDateField = EditableSupportElementField("ScadaDataSource_HistoricalStartDate");
            IEditField historicalStartTimeField = EditableSupportElementField("ScadaDataSource_HistoricalStartTime");
            IEditField historicalEndDateField = EditableSupportElementField("ScadaDataSource_HistoricalEndDate");
            IEditField historicalEndTimeField = EditableSupportElementField("ScadaDataSource_HistoricalEndTime");

            // The default historical range runs from 2000-01-01 00:00 to the current local time.
            DateTime HistoryDefaultStartDate = new DateTime(2000, 1, 1, 0, 0, 0);
            DateTime HistoryDefaultEndDate = DateTime.Now;

            // Each value is rebuilt with seconds set to zero, which also drops milliseconds. For
            // example, a current time of 14:37:52.5 becomes 14:37:00 for both end fields. The date
            // and time fields of each bound receive the same full DateTime.
            historicalStartDateField.SetValue(id, new DateTime(HistoryDefaultStartDate.Year, HistoryDefaultStartDate.Month, HistoryDefaultStartDate.Day, HistoryDefaultStartDate.Hour, HistoryDefaultStartDate.Minute, 0));
            historicalStartTimeField.SetValue(id, new DateTime(HistoryDefaultStartDate.Year, HistoryDefaultStartDate.Month, HistoryDefaultStartDate.Day, HistoryDefaultStartDate.Hour, HistoryDefaultStartDate.Minute, 0));
            historicalEndDateField.SetValue(id, new DateTime(HistoryDefaultEndDate.Year, HistoryDefaultEndDate.Month, HistoryDefaultEndDate.Day, HistoryDefaultEndDate.Hour, HistoryDefaultEndDate.Minute, 0));
            historicalEndTimeField.SetValue(id, new DateTime(HistoryDefaultEndDate.Year, HistoryDefaultEndDate.Month, HistoryDefaultEndDate.Day, HistoryDefaultEndDate.Hour, HistoryDefaultEndDate.Minute, 0));


            // Units are set last, after the type and flags, through the "ScadaUnit_" fields.
            InitializeUnits(id);
        }

        /// <summary>
        /// The base initialization runs first. Then the transformer data of the original datasource
        /// (m_originalId, set by Copy) is copied onto the new element id.
        /// </summary>
        protected override void InitializeCopiedElement(int id)
        {
            base.InitializeCopiedElement(id);

            DataSourceTransformerElement xform = new DataSourceTransformerElement(this.Project.DomainDataSet, m_originalId);
            xform.Copy(id);            
        }
        #endregion

        #region Protected Properties

        /// <summary>
        /// Returns the ID of the element this model currently points at.
        /// </summary>
        protected int GetConnectionID()
        {
            return this.ElementId;
        }

        protected UndoActionCountDelegate UndoActionCountDelegate { get; private set; }
        protected bool IsRefreshing { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Writes a default unit index into each "ScadaUnit_" field of the new element.
        /// </summary>
        private void InitializeUnits(int id)
        {
            FieldCollection fields = GetScadaUnitFields();
            for (int i = 0; i < fields.Count; i++)
            {
                (fields[i] as IEditField).SetValue(id, GetDefaultUnitForAttribute(fields[i].Name));
            }
        }

        /// <summary>
        /// Maps an attribute name to a standard numeric formatter, looks that formatter up in the
        /// presentation manager and returns the unit index of its display unit. Names with no case,
        /// or formatters that are not found, return 0.
        /// </summary>
        private int GetDefaultUnitForAttribute(string name)
        {
            int unitIndex = 0;

            string npmFormatter = string.Empty;

            // Several names share one formatter. For example, "ScadaUnit_Flow", "ScadaUnit_Demand"
            // and "ScadaUnit_FlowSetting" all take the Flow formatter's display unit, and level
            // and hydraulic grade use Elevation.
            switch (name)
            {
                case "ScadaUnit_Concentration":
                    npmFormatter = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Concentration);
                    break;
                case "ScadaUnit_Demand":
                case "ScadaUnit_Flow":
                case "ScadaUnit_FlowSetting":
                    npmFormatter = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow);
                    break;
                case "ScadaUnit_Velocity":
                    npmFormatter = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity);
                    break;
                case "ScadaUnit_HydraulicGrade":
                case "ScadaUnit_HydraulicGradeSetting":
                case "ScadaUnit_Level":
                    npmFormatter = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation);
                    break;

                case "ScadaUnit_Pressure":
                    npmFormatter = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure);
                    break;
                case "ScadaUnit_RelativeClosure":
                    npmFormatter = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent);
                    break;
                case "OPCUnit_Flow":
                    npmFormatter = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow);
                    break;
                case "OPCUnit_Head":
                case "OPCUnit_HydraulicGrade":
                case "OPCUnit_Level":
                    npmFormatter = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation);
                    break;
                case "OPCUnit_Pressure":
                    npmFormatter = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure);
                    break;
                case "OPCUnit_Velocity":
                    npmFormatter = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity);
                    break;
                case "OPCUnit_Age":
                    npmFormatter = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time);
                    break;
                case "OPCUnit_Concentration":
                    npmFormatter = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Concentration);
                    break;
            }

            if (!String.IsNullOrEmpty(npmFormatter))
            {
                NumericFormatter f = NumericPresentationManager[npmFormatter];
                if (f != null)
                    unitIndex = (int)UnitConversionManager.Current.UnitIndexFor(f.DisplayUnit);
            }

            return unitIndex;
        }

        /* We want to offer up possible host names on this computer here. */
        protected virtual IList GetHostnames(IFieldDefinition fd, int id)
        {
            IList list = new System.Collections.ArrayList();
            return list;
        }

        /// <summary>
        /// Makes the computer name read-only when UseLocalMachine is false. This assumes the field
        /// value is a non-null bool, since it is unboxed directly.
        /// </summary>
        private bool GetHostReadOnly(IFieldDefinition fd, int id)
        {
            IDomainFieldDefinition field = FieldDefinitionNamed("UseLocalMachine") as IDomainFieldDefinition;
            return !(bool)field.GetValue(id);
        }

        /// <summary>
        /// Supplies the choices for the OPC server field. Here it returns an empty list unless a
        /// subclass overrides this.
        /// </summary>
        protected virtual IList GetOpcServerNames(IFieldDefinition fd, int id)
        {
            IList ret = new System.Collections.ArrayList();
            return ret;
        }

        /// <summary>
        /// Called after the computer name is set. Here it does nothing, so subclasses can react to
        /// a new host.
        /// </summary>
        protected virtual void ComputerName_ValueSet(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Called after the OPC server is set. Here it does nothing, so subclasses can react to it.
        /// </summary>
        protected virtual void Server_ValueSet(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Commits as soon as UseLocalMachine changes. Subclasses that override this and still want
        /// the commit must call it themselves.
        /// </summary>
        protected virtual void UseLocalMachine_ValueSet(object sender, EventArgs e)
        {
            Commit();
        }

        /// <summary>
        /// Returns true when the element supports realtime data, with the same test as the time
        /// tolerance read-only delegate. The value is unboxed directly as a bool.
        /// </summary>
        private bool ReadOnlyTimeTolerance(IFieldDefinition fd, int id)
        {
            IDomainFieldDefinition field = FieldDefinitionNamed("ScadaDataSource_SupportsRealtimeData") as IDomainFieldDefinition;
            return (bool)field.GetValue(id);
        }

        #endregion

    }
}
