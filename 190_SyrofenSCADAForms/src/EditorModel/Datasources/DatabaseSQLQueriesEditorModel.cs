/*
 * Edits the SQL statements of one database data source: the query that lists available signals,
 * the date-time range query, and four signal-data queries split by historical or realtime support
 * and by one-value-per-row or multiple-values-per-row format. The displayed value and read-only
 * state of each statement field come from delegates that show the adapter's default statements
 * unless Database_CustomizeSQLStatements is true. The historical and realtime support flags,
 * together with SourceFormat, pick one active data statement through
 * GetSignalDataSQLStatementFieldName, and seeding, reset and commit all go through that choice.
 * Switching the customize flag commits the model, then fills any empty active statement with its
 * default.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Domain.OPC;

namespace Syrofen.SCADA.Forms.EditorModel.Datasources
{
    /// <summary>
    /// The element id list holds only the data source id passed to the constructor, and the methods
    /// below read and write that one element through ElementId.
    /// </summary>
    public class DatabaseSQLQueriesEditorModel : ScadaEditorModelBase
    {
        public DatabaseSQLQueriesEditorModel(int dataSourceID,
                                             IScadaSourceAdapter scadaSource,
                                             IModelingElementManager manager,
                                             NumericPresentationManager npm,
                                             DomainElementEventChannel channel,
                                             UndoManager undomanager,
                                             IDomainProject project)
            : base("ScadaDataSource", 256, manager, npm, channel, undomanager, project)
        {
            // Clearing first keeps the list at exactly one id, whatever the base setup put there.
            ElementIds.Clear();
            ElementIds.Add(dataSourceID);
            InitializePosition();
            // scadaSource must implement IScadaDatabaseSourceAdapter; otherwise the as cast leaves
            // DatabaseSource null, and every default-statement lookup below dereferences it.
            DatabaseSource = scadaSource as IScadaDatabaseSourceAdapter;
            // Runs after DatabaseSource is assigned because it may write the adapter's default
            // statements.
            InitializeSettings();
        }

        /// <summary>
        /// Overwrites the available-signals statement with the adapter default whatever the
        /// customize flag says; the ItemsModified event with an empty list makes views reread their
        /// values.
        /// </summary>
        public void ResetSignalsSQL()
        {
            IDomainFieldDefinition fd = FieldDefinitionNamed("Database_AvailableSignalsSQLStatement") as IDomainFieldDefinition;
            fd.SetValue(ElementId, DatabaseSource.DefaultAvailableSignalsSelectStatement);
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
        }

        public void ResetDataSQL()
        {
            // The target is the active data statement, so if neither support flag is set the
            // field-name lookup throws before anything is written.
            IDomainFieldDefinition fd = FieldDefinitionNamed(GetSignalDataSQLStatementFieldName()) as IDomainFieldDefinition;
            IField historicalSupport = EditableSupportElementField("ScadaDataSource_SupportsHistoricalData");
            IField realtimeSupport = EditableSupportElementField("ScadaDataSource_SupportsRealtimeData");
            // Historical support wins over realtime when both flags are set, matching the field
            // chosen above.
            if ((bool)historicalSupport.GetValue(ElementId))
            {
                fd.SetValue(ElementId, DatabaseSource.DefaultHistoricalSelectStatement);
            }
            else if ((bool)realtimeSupport.GetValue(ElementId))
            {
                fd.SetValue(ElementId, DatabaseSource.DefaultRealtimeSelectStatement);
            }
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
        }

        /// <summary>
        /// Overwrites the date-time range statement with the adapter default and notifies views, as
        /// ResetSignalsSQL does for its field.
        /// </summary>
        public void ResetHistoricalDateTimeSQL()
        {
            IDomainFieldDefinition fd = FieldDefinitionNamed("Database_DateTimeRangeSQLStatement") as IDomainFieldDefinition;
            fd.SetValue(ElementId, DatabaseSource.DefaultHistoricalDateTimeRangeSelectStatement);
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
        }

        public override int Commit()
        {
            // An ElementId of -1 or below skips the clearing and goes straight to the base commit.
            if (ElementId > -1)
            {
                IField customize = EditableSupportElementField("Database_CustomizeSQLStatements");
                // Clearing runs only while customizing; with defaults in use, the stored
                // statements are left untouched.
                if ((bool)customize.GetValue(ElementId))
                {
                    IField historicalSupport = EditableSupportElementField("ScadaDataSource_SupportsHistoricalData");
                    IField realtimeSupport = EditableSupportElementField("ScadaDataSource_SupportsRealtimeData");
                    IField sf = EditableSupportElementField("SourceFormat");
                    IDomainFieldDefinition fdRealtimeOVPR = FieldDefinitionNamed("Database_RealtimeOVPR") as IDomainFieldDefinition;
                    IDomainFieldDefinition fdRealtimeMVPR = FieldDefinitionNamed("Database_RealtimeMVPR") as IDomainFieldDefinition;
                    IDomainFieldDefinition fdHistoricalOVPR = FieldDefinitionNamed("Database_HistoricalOVPR") as IDomainFieldDefinition;
                    IDomainFieldDefinition fdHistoricalMVPR = FieldDefinitionNamed("Database_HistoricalMVPR") as IDomainFieldDefinition;
                    // Example: historical false, realtime true and SourceFormat
                    // MultipleValuesPerRow give "Database_RealtimeMVPR", so the other three data
                    // statements are set to empty and only the realtime MVPR text is saved.
                    string activeField = GetSignalDataSQLStatementFieldName();
                    if (fdHistoricalOVPR.Name != activeField)
                    {
                        fdHistoricalOVPR.SetValue(ElementId, string.Empty);
                    }
                    if (fdHistoricalMVPR.Name != activeField)
                    {
                        fdHistoricalMVPR.SetValue(ElementId, string.Empty);
                    }
                    if (fdRealtimeOVPR.Name != activeField)
                    {
                        fdRealtimeOVPR.SetValue(ElementId, string.Empty);
                    }
                    if (fdRealtimeMVPR.Name != activeField)
                    {
                        fdRealtimeMVPR.SetValue(ElementId, string.Empty);
                    }
                }
            }
            // The base commit runs in every case and its result is returned unchanged.
            return base.Commit();
        }

        /// <summary>
        /// Maps the editable support flags and SourceFormat to the name of the one data-statement
        /// field in use. Example: historical true and SourceFormat OneValuePerRow give
        /// "Database_HistoricalOVPR", even if realtime is also true. Any format other than
        /// OneValuePerRow picks the MVPR variant.
        /// </summary>
        public string GetSignalDataSQLStatementFieldName()
        {
            IField historicalSupport = EditableSupportElementField("ScadaDataSource_SupportsHistoricalData");
            IField realtimeSupport = EditableSupportElementField("ScadaDataSource_SupportsRealtimeData");
            IField sf = EditableSupportElementField("SourceFormat");
            if ((bool)historicalSupport.GetValue(ElementId))
            {
                return (DatabaseDataSourceFormat)sf.GetValue(ElementId) == DatabaseDataSourceFormat.OneValuePerRow ? "Database_HistoricalOVPR" : "Database_HistoricalMVPR";
            }
            else if ((bool)realtimeSupport.GetValue(ElementId))
            {
                return (DatabaseDataSourceFormat)sf.GetValue(ElementId) == DatabaseDataSourceFormat.OneValuePerRow ? "Database_RealtimeOVPR" : "Database_RealtimeMVPR";
            }
            // Reached only when neither support flag is true, so every caller needs at least one
            // of them set.
            throw new System.InvalidOperationException("Invalid configuration.");
        }

        protected override void InitializeElementIds()
        {
            // Starts with an empty id list; the constructor then adds the single data source id.
            ElementIds = new HmIDCollection();
        }

        /// <summary>
        /// Registers seven field definitions in a fixed order: the customize flag, then six
        /// statement fields. Each indexer call on Count - 1 reaches the definition that was just
        /// added.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IEditField field = null;
            field = EditableSupportElementField("Database_CustomizeSQLStatements");
            // Only the customize flag gets a ValueSet handler, which runs Customize_ValueSet each
            // time the flag is written.
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, field.DefaultValue));
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as DomainFieldDefinitionBase).ValueSet += new EventHandler(Customize_ValueSet);

            // Each statement field shares one read-only rule and gets a getter for its kind; the
            // OVPR and MVPR variants of a kind use the same getter.
            field = EditableSupportElementField("Database_AvailableSignalsSQLStatement");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, field.DefaultValue));
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as DomainFieldDefinition).ReadOnlyDelegate = new ReadOnlyDelegate(GetFieldReadOnlyState);
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as DomainFieldDefinition).GetValueDelegate = new GetValueDelegate(GetAvailableSignalSQLStatementValue);

            field = EditableSupportElementField("Database_HistoricalOVPR");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, field.DefaultValue));
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as DomainFieldDefinition).ReadOnlyDelegate = new ReadOnlyDelegate(GetFieldReadOnlyState);
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as DomainFieldDefinition).GetValueDelegate = new GetValueDelegate(GetHistoricalSQLStatementValue);

            field = EditableSupportElementField("Database_HistoricalMVPR");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, field.DefaultValue));
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as DomainFieldDefinition).ReadOnlyDelegate = new ReadOnlyDelegate(GetFieldReadOnlyState);
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as DomainFieldDefinition).GetValueDelegate = new GetValueDelegate(GetHistoricalSQLStatementValue);

            field = EditableSupportElementField("Database_DateTimeRangeSQLStatement");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, field.DefaultValue));
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as DomainFieldDefinition).ReadOnlyDelegate = new ReadOnlyDelegate(GetFieldReadOnlyState);
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as DomainFieldDefinition).GetValueDelegate = new GetValueDelegate(GetDateTimeRangeSQLStatementValue);

            field = EditableSupportElementField("Database_RealtimeOVPR");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, field.DefaultValue));
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as DomainFieldDefinition).ReadOnlyDelegate = new ReadOnlyDelegate(GetFieldReadOnlyState);
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as DomainFieldDefinition).GetValueDelegate = new GetValueDelegate(GetRealtimeSQLStatementValue);

            field = EditableSupportElementField("Database_RealtimeMVPR");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, field.DefaultValue));
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as DomainFieldDefinition).ReadOnlyDelegate = new ReadOnlyDelegate(GetFieldReadOnlyState);
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as DomainFieldDefinition).GetValueDelegate = new GetValueDelegate(GetRealtimeSQLStatementValue);
        }

        /// <summary>
        /// When customizing and the active data statement is empty, seeds it with the adapter
        /// default so the editor does not open on a blank query. The lookup throws when neither
        /// support flag is set.
        /// </summary>
        private void InitializeSettings()
        {
            IField cscustomize = EditableSupportElementField("Database_CustomizeSQLStatements");
            if ((bool)cscustomize.GetValue(ElementId))
            {
                IField historicalSupport = EditableSupportElementField("ScadaDataSource_SupportsHistoricalData");
                IField realtimeSupport = EditableSupportElementField("ScadaDataSource_SupportsRealtimeData");
                IField sf = EditableSupportElementField("SourceFormat");
                IDomainFieldDefinition fd = FieldDefinitionNamed(GetSignalDataSQLStatementFieldName()) as IDomainFieldDefinition;
                string val = (string)fd.GetValue(ElementId);
                if (string.IsNullOrEmpty(val))
                {
                    // Historical is checked first, matching the field-name choice, so the default
                    // always suits the field being written.
                    if ((bool)historicalSupport.GetValue(ElementId))
                    {
                        fd.SetValue(ElementId, DatabaseSource.DefaultHistoricalSelectStatement);
                    }
                    else if ((bool)realtimeSupport.GetValue(ElementId))
                    {
                        fd.SetValue(ElementId, DatabaseSource.DefaultRealtimeSelectStatement);
                    }
                }
            }
        }

        /// <summary>
        /// Assigned once in the constructor and read by every default lookup and by the format
        /// checks below.
        /// </summary>
        IScadaDatabaseSourceAdapter DatabaseSource { get; set; }
        /// <summary>
        /// Set only while Customize_ValueSet runs, so any ValueSet raised during its own Commit or
        /// writes is ignored.
        /// </summary>
        bool IsCommitting { get; set; }

        /// <summary>
        /// The available-signals statement is always locked when the adapter's SourceFormat is
        /// MultipleValuesPerRow. Every other case, and that field in other formats, is editable
        /// only while the customize flag is true for the id. This reads the format from the
        /// adapter, not from the editable SourceFormat field.
        /// </summary>
        private bool GetFieldReadOnlyState(IFieldDefinition aifd, int id)
        {
            if (aifd.Name == "Database_AvailableSignalsSQLStatement" &&
                DatabaseSource.SourceFormat == DatabaseDataSourceFormat.MultipleValuesPerRow)
            {
                return true;
            }
            IDomainFieldDefinition fdc = FieldDefinitionNamed("Database_CustomizeSQLStatements") as IDomainFieldDefinition;
            return !(bool)fdc.GetValue(id);
        }

        /// <summary>
        /// For the MultipleValuesPerRow format the cell shows the localized "NotApplicable" text in
        /// place of any query.
        /// </summary>
        private object GetAvailableSignalSQLStatementValue(IFieldDefinition fd, int id)
        {
            if (DatabaseSource.SourceFormat == DatabaseDataSourceFormat.MultipleValuesPerRow)
            {
                return TextManager.Current["NotApplicable"];
            }
            IDomainFieldDefinition fdc = FieldDefinitionNamed("Database_CustomizeSQLStatements") as IDomainFieldDefinition;
            DomainFieldDefinition dfd = fd as DomainFieldDefinition;
            // While customizing, the stored attribute value is shown; otherwise the adapter
            // default is shown, whatever is stored.
            if ((bool)fdc.GetValue(id))
            {
                return dfd.GetAttribute().GetValue(id);
            }
                return DatabaseSource.DefaultAvailableSignalsSelectStatement;
        }

        /// <summary>
        /// Serves both historical variants, so OVPR and MVPR show the same default when not
        /// customizing.
        /// </summary>
        private object GetHistoricalSQLStatementValue(IFieldDefinition fd, int id)
        {
            IDomainFieldDefinition fdc = FieldDefinitionNamed("Database_CustomizeSQLStatements") as IDomainFieldDefinition;
            DomainFieldDefinition dfd = fd as DomainFieldDefinition;
            if ((bool)fdc.GetValue(id))
            {
                return dfd.GetAttribute().GetValue(id);
            }
                return DatabaseSource.DefaultHistoricalSelectStatement;
        }

        /// <summary>
        /// Same rule as the other statement getters, falling back to the date-time range default.
        /// </summary>
        private object GetDateTimeRangeSQLStatementValue(IFieldDefinition fd, int id)
        {
            IDomainFieldDefinition fdc = FieldDefinitionNamed("Database_CustomizeSQLStatements") as IDomainFieldDefinition;
            DomainFieldDefinition dfd = fd as DomainFieldDefinition;
            if ((bool)fdc.GetValue(id))
            {
                return dfd.GetAttribute().GetValue(id);
            }
                return DatabaseSource.DefaultHistoricalDateTimeRangeSelectStatement;
        }

        /// <summary>
        /// Serves both realtime variants with the realtime default when not customizing.
        /// </summary>
        private object GetRealtimeSQLStatementValue(IFieldDefinition fd, int id)
        {
            IDomainFieldDefinition fdc = FieldDefinitionNamed("Database_CustomizeSQLStatements") as IDomainFieldDefinition;
            DomainFieldDefinition dfd = fd as DomainFieldDefinition;
            if ((bool)fdc.GetValue(id))
            {
                return dfd.GetAttribute().GetValue(id);
            }
                return DatabaseSource.DefaultRealtimeSelectStatement;
        }

        private void Customize_ValueSet(object sender, EventArgs e)
        {
            // Entered only when no run of this handler is already in progress.
            if (!IsCommitting)
            {
                IsCommitting = true;
                try
                {
                    // Committing first clears every inactive data statement, so the checks below
                    // look only at the active one.
                    Commit();
                    IDomainFieldDefinition fdcustomize = FieldDefinitionNamed("Database_CustomizeSQLStatements") as IDomainFieldDefinition;
                    bool customize = (bool)fdcustomize.GetValue(ElementId);
                    if (customize)
                    {
                        IDomainFieldDefinition fdSignalSQL = FieldDefinitionNamed("Database_AvailableSignalsSQLStatement") as IDomainFieldDefinition;
                        // Throws when neither support flag is set; the finally block still resets
                        // IsCommitting.
                        IDomainFieldDefinition fdHMSQL = FieldDefinitionNamed(GetSignalDataSQLStatementFieldName()) as IDomainFieldDefinition;
                        IDomainFieldDefinition fdDRSQL = FieldDefinitionNamed("Database_DateTimeRangeSQLStatement") as IDomainFieldDefinition;
                        IField sourceFormat = EditableSupportElementField("SourceFormat");
                        string signalSQL = (string)fdSignalSQL.GetValue(ElementId);
                        string hmSQL = (string)fdHMSQL.GetValue(ElementId);
                        string drSQL = (string)fdDRSQL.GetValue(ElementId);

                        if (string.IsNullOrEmpty(signalSQL))
                        {
                            fdSignalSQL.SetValue(ElementId, DatabaseSource.DefaultAvailableSignalsSelectStatement);
                        }
                        if (string.IsNullOrEmpty(hmSQL))
                        {
                            // This branch follows the editable
                            // ScadaDataSource_SupportsHistoricalData field, as the field name
                            // lookup above does, so unsaved changes in the editor are honoured.
                            if ((bool)EditableSupportElementField("ScadaDataSource_SupportsHistoricalData").GetValue(ElementId))
                            {
                                fdHMSQL.SetValue(ElementId, DatabaseSource.DefaultHistoricalSelectStatement);
                            }
                            else
                            {
                                // Reaching this branch means historical is false, and the
                                // field-name lookup above would have thrown unless realtime is
                                // true, so the realtime default fits the field.
                                fdHMSQL.SetValue(ElementId, DatabaseSource.DefaultRealtimeSelectStatement);
                            }
                        }
                        if (string.IsNullOrEmpty(drSQL))
                        {
                            fdDRSQL.SetValue(ElementId, DatabaseSource.DefaultHistoricalDateTimeRangeSelectStatement);
                        }

                    }
                    // Raised whether the flag was switched on or off, so read-only states and
                    // displayed defaults refresh.
                    OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
                }
                finally
                {
                    // Reset even when Commit or a lookup throws, so later changes to the flag are
                    // still handled.
                    IsCommitting = false;
                }
            }
        }

    }
}
