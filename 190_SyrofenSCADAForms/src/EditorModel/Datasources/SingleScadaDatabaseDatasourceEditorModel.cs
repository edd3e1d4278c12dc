/*
 * Maintains the editor state for one SCADA database datasource. It builds the field definitions
 * the editor shows, opens the adapter's connection when a connection string is stored, and fills
 * the table and column pick lists from the adapter. The constructor registers the element ID,
 * positions the model, opens the connection and loads columns, in that order. The cached table
 * list and the Columns array are shared by the choice delegates; they are cleared and reloaded
 * when the connection or table changes. The IsRefreshing flag keeps the ValueSet handlers from
 * re-entering themselves while they commit.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.LicensingFacade;
using Syrofen.ProjectWiseFacade;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.Application;
using Syrofen.SCADA.Forms.Application.Connections;
using Syrofen.SCADA.Forms.Forms.Connections;
using Syrofen.SCADA.Forms.Library;
using Syrofen.SCADA.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.SCADA.Forms.EditorModel.Datasources
{
    //-----------------------------------------------------------------------------------------------------
    /// <summary>
    ///     Edit Model for a single SCADA database datasource.
    /// </summary>
    public class SingleScadaDatabaseDatasourceEditorModel : ScadaConnectionDatasourceEditorModelBase
    //-----------------------------------------------------------------------------------------------------
    {
        /// <summary>
        /// Cache behind TableNames. Null means the tables have not been queried yet. GetTableNames
        /// fills it on first use, and EditConnections clears it when the connection or path
        /// changes.
        /// </summary>
        private IList m_tableNames;
        /// <summary>
        /// The steps are ordered. OpenDatasource returns early while Position is -1, and
        /// HasConnection reads the connection string for ElementId, so the ID and position must be
        /// set before opening. LoadDatasource(true) then needs the open connection to read columns.
        /// IsNew is set first because the choice lists use it to decide whether stored names
        /// missing from the live lists are offered.
        /// </summary>
        public SingleScadaDatabaseDatasourceEditorModel(int dataSourceID, IScadaSourceAdapter scadaSource, IModelingElementManager manager,
            NumericPresentationManager npm,
            DomainElementEventChannel channel, UndoManager undomanager, IDomainProject project, UndoActionCountDelegate undoActionCountDelegate,
            bool isNew)
            : base(scadaSource, manager, npm, channel, undomanager, undoActionCountDelegate, project)
        {
            IsNew = isNew;
            ElementIds.Add(dataSourceID);
            InitializePosition();
            OpenDatasource();
            LoadDatasource(true);
        }

        /// <summary>
        /// Re-reads the columns of the current table. The result is an empty array when no table is
        /// set or the connection is not open.
        /// </summary>
        public void ReloadColumns()
        {
            LoadColumns();
        }

        /// <summary>
        /// Pick-list entries for the table name field. This is filled lazily by GetTableNames and
        /// set to null by EditConnections to force a new query.
        /// </summary>
        public IList TableNames
        {
            get
            {
                return m_tableNames;
            }

            private set
            {
                m_tableNames = value;
            }
        }

        /// <summary>
        /// Columns of the selected table. The value is null after EditConnections clears it and
        /// before LoadColumns runs again, and it is an empty array when there is no table or open
        /// connection. GetFieldNames treats null and empty the same way.
        /// </summary>
        public ColumnInfo[] Columns
        {
            get;
            private set;
        }

        /// <summary>
        /// Each block below appends a definition and then configures it through
        /// FieldDefinitions[Count - 1], so the configuring lines must stay directly after their
        /// Add.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            //Call the base one to get an updated fields.
            base.InitializeFieldDefinitions();

            IEditField fieldInfo = null;

            //DBDataSource_DataSourceType
            fieldInfo = EditableSupportElementField("DatabaseDatasourceType");
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fieldInfo.Name, this, (IEnumeratedField)fieldInfo, true));

            //DBDataSource_DataSourcePath
            fieldInfo = EditableSupportElementField("DatabaseType_Datasource");
            // The path field cannot be typed into. It changes only through the "edit" command,
            // which runs EditConnections and writes the display value produced by GetDataSource.
            FieldDefinitions.Add(new DomainFieldDefinition(this, fieldInfo, fieldInfo.Name, fieldInfo.DefaultValue));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("edit", new SimpleCommand(new CommandDelegate(EditConnections))));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            //DBDataSource_ConnectionString
            fieldInfo = EditableSupportElementField("DatabaseType_ConnectionString");
            FieldDefinitions.Add(new DomainFieldDefinition(this, fieldInfo, fieldInfo.Name, fieldInfo.DefaultValue));

            //ScadaDataSource_TableName
            fieldInfo = EditableSupportElementField("ScadaDataSource_TableName");
            // The table name is a pick-only list supplied by GetTableNames, shown by Key and
            // stored by Value. It stays read-only until the adapter has a connection object and a
            // connection string is stored.
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, fieldInfo, fieldInfo.Name, fieldInfo.DefaultValue));
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetTableNames);
            (FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ValueSet += new EventHandler(TableName_ValueSet);
            ((FieldDefinitionBase)FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = (d, id) => (ScadaSource == null ||
                ScadaSource.Connection == null || !HasConnection());

            //SourceFormat
            //Need to remove and add this one here because the editor needs to build queries
            //depending on whether it stores a table or just a datasource. 
            //It also need to change the relationship between itself and TableName.
            this.FieldDefinitions.Remove(this.FieldDefinitionNamed("SourceFormat"));
            // SourceFormat is re-added at this point so its ValueSet handler and its read-only
            // rule belong to this model. The rule keeps it read-only until a table is chosen.
            fieldInfo = EditableSupportElementField("SourceFormat");
            this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fieldInfo.Name, this, (IEnumeratedField)fieldInfo, true));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += new EventHandler(SourceFormat_ValueSet);
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = delegate(IFieldDefinition c, int d)
            {
                return ScadaSource == null || ScadaSource.Connection == null || string.IsNullOrEmpty(ScadaDatabaseSource.TableName) || !HasConnection();
            };

            //ScadaDataSource_SignalNameField
            fieldInfo = EditableSupportElementField("ScadaDataSource_SignalNameField");
            // The signal name choices come from GetFieldNames, filtered to usable columns.
            // GetSingleValueReadOnlyState also locks this field when the format is
            // MultipleValuesPerRow.
            this.FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, fieldInfo, fieldInfo.Name, fieldInfo.DefaultValue));
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetFieldNames);
            (FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ValueSet += new EventHandler(SignalName_ValueSet);
            (FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ReadOnlyDelegate = GetSingleValueReadOnlyState;

            //ScadaDataSource_ValueField
            fieldInfo = EditableSupportElementField("ScadaDataSource_ValueField");
            // The value field offers every column of the table. Its ValueSet handler copies the
            // chosen column into the adapter's SignalValueField.
            this.FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, fieldInfo, fieldInfo.Name, fieldInfo.DefaultValue));
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetFieldNames);
            (FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ValueSet += new EventHandler(ValueField_ValueSet);
            (FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ReadOnlyDelegate = GetSingleValueReadOnlyState;


            //ScadaDataSource_TimeStampField
            fieldInfo = EditableSupportElementField("ScadaDataSource_TimeStampField");
            // The timestamp choices go through GetOptionalFieldNames, which adds an entry with an
            // empty value. Unlike the signal, value and questionable fields, its read-only rule
            // does not depend on SourceFormat.
            this.FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, fieldInfo, fieldInfo.Name, fieldInfo.DefaultValue));
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetOptionalFieldNames);
            (FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ValueSet += new EventHandler(ValueField_ValueSet);
            ((FieldDefinitionBase)FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = delegate(IFieldDefinition c, int d)
            {
                return ScadaSource == null || ScadaSource.Connection == null || string.IsNullOrEmpty(ScadaDatabaseSource.TableName) || !HasConnection();
            };

            //ScadaDataSource_QuestionableField
            fieldInfo = EditableSupportElementField("ScadaDataSource_QuestionableField");
            // The questionable field is optional and lists only non-DateTime columns. It shares
            // the format-dependent read-only rule with the signal and value fields.
            this.FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, fieldInfo, fieldInfo.Name, fieldInfo.DefaultValue));
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetOptionalFieldNames);
            (FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ValueSet += new EventHandler(ValueField_ValueSet);
            (FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ReadOnlyDelegate = GetSingleValueReadOnlyState;

            //DatabaseSourceType_SqlTableQuery not displayed
            fieldInfo = EditableSupportElementField("DatabaseSourceType_SqlTableQuery");
            // This field is added with no extra settings; GetTableQuery reads it.
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, fieldInfo, fieldInfo.Name, fieldInfo.DefaultValue));
        }

        /// <summary>
        /// The collection starts empty; the constructor adds the single datasource ID to it.
        /// </summary>
        protected override void InitializeElementIds()
        {
            ElementIds = new HmIDCollection();
        }

        //initializes the SCADA Datasource
        protected override void LoadDatasource(bool loadColumns)
        {
            // Column loading is optional here. EditConnections passes false and then calls
            // LoadColumns itself once the connection has been reopened.
            ScadaSource.RefreshDatasource(false);//we need to make sure no connection is opened in the track changes mode

            // Load the available columns
            if (loadColumns)
            {
                LoadColumns();
            }
        }

        protected override void ResetFieldSelection()
        {
            // Runs only when a row is positioned and a real element ID is set. It empties the four
            // column-mapping fields because they name columns of the previous table.
            // TableName_ValueSet calls it before reloading columns.
            if (Position > -1 && ElementId > 0)
            {
                //ScadaDataSource_SignalNameField
                IDomainFieldDefinition fsignal = (IDomainFieldDefinition)(FieldDefinitionNamed("ScadaDataSource_SignalNameField"));
                //Reset the fields
                fsignal.SetValue(ElementId, string.Empty);

                //ScadaDataSource_ValueField
                IDomainFieldDefinition fvalue = (IDomainFieldDefinition)(FieldDefinitionNamed("ScadaDataSource_ValueField"));
                //Reset the fields
                fvalue.SetValue(ElementId, string.Empty);

                //ScadaDataSource_TimeStampField
                IDomainFieldDefinition ftimestamp = (IDomainFieldDefinition)(FieldDefinitionNamed("ScadaDataSource_TimeStampField"));
                //Reset the fields
                ftimestamp.SetValue(ElementId, string.Empty);

                //ScadaDataSource_QuestionableField
                IDomainFieldDefinition fquestionable = (IDomainFieldDefinition)(FieldDefinitionNamed("ScadaDataSource_QuestionableField"));
                //Reset the fields
                fquestionable.SetValue(ElementId, string.Empty);
            }
        }

        /// <summary>
        /// Reports only whether the adapter is open. Table and column loading both require a live
        /// connection, so they use this check.
        /// </summary>
        protected bool IsDatasourceConnectionOpen()
        {
            return ScadaSource.IsOpen();
        }

        /// <summary>
        /// A connection counts as valid when it is already open or when the adapter reports it
        /// valid without being opened.
        /// </summary>
        protected override bool IsDatasourceConnectionValid()
        {
            return ScadaSource.IsOpen() || ScadaSource.IsConnectionValid();
        }

        protected override void OpenDatasource()
        {
            // With no current row there is nothing to open. With a connection string, the
            // connection is opened; without one, the adapter's connection is reset instead.
            if (Position == -1)
            {
                return;
            }

            //Determine whether we should to attempt to open the connection
            if (HasConnection())
            {
                try
                {
                    // Opening is raised before the attempt. Opened is raised in the finally block,
                    // so listeners always get the pair even if Open throws.
                    OnDatasourceOpening(this, System.EventArgs.Empty);

                    // The connection string field is fetched before opening but written only when
                    // Open succeeds.
                    IDomainFieldDefinition fieldDef = (IDomainFieldDefinition)(FieldDefinitionNamed("DatabaseType_ConnectionString"));

                    //Open the connection, but don't show any messages.
                    if (ScadaSource.Open())
                    {
                        IDomainFieldDefinition datasourceType = (IDomainFieldDefinition)FieldDefinitionNamed("DatabaseDatasourceType");
                        DatabaseDataSourceType type = (DatabaseDataSourceType)datasourceType.GetValue(ElementId);
                        // Writes the adapter's own connection string back into the field, so the
                        // field matches the string the adapter holds after opening.
                        fieldDef.SetValue(ElementId, ScadaDatabaseSource.GetConnectionString());
                    }
                }
                finally
                {
                    OnDatasourceOpened(this, System.EventArgs.Empty);
                }
            }
            else
            {
                //Force a close of the datasource
                ResetConnection();
            }
        }

        protected override void ResetConnection()
        {
            // Skipped when no element ID is set. Otherwise it drops the adapter's connection and
            // raises ItemsModified for the current Position so bound views refresh.
            if (ElementId > -1)
            {
                ScadaSource.ResetConnection();
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new int[] { Position })));
            }
        }

        //load the available fields from the database
        private void LoadColumns()
        {
            // With no current row, Columns is left unchanged, so it keeps its previous value,
            // which may be null.
            if (Position == -1)
            {
                return;
            }

            //Attempt to load only if we have a connection
            //We don't have any column information until we select a table.
            if (!string.IsNullOrEmpty(ScadaDatabaseSource.TableName) && IsDatasourceConnectionOpen())
            {
                // Column information exists only once a table is selected and the connection is
                // open.
                Columns = ScadaDatabaseSource.GetAvailableColumns();
            }
            else
            {
                // An empty array rather than null marks "no columns" after a check.
                Columns = new ColumnInfo[0];
            }
        }

        private string GetTableQuery()
        {
            // Returns the hidden SQL table query stored for the current element.
            IDomainFieldDefinition querytextFd = (IDomainFieldDefinition)(FieldDefinitionNamed("DatabaseSourceType_SqlTableQuery"));
            return (string)(querytextFd.GetValue(ElementId));
        }

        /// <summary>
        /// Returns true only when an element ID is set and its connection string field is
        /// non-empty. It does not check whether the connection is open. OpenDatasource and the
        /// table and source-format read-only rules use it.
        /// </summary>
        private bool HasConnection()
        {
            //if id hasn't been set then this isn't valid yet
            if (ElementId == -1)
            {
                return false;
            }

            IDomainFieldDefinition fieldDef = (IDomainFieldDefinition)(FieldDefinitionNamed("DatabaseType_ConnectionString"));
            return !(string.IsNullOrEmpty((string)fieldDef.GetValue(ElementId)));
        }

        /// <summary>
        /// Computes the display text for the DatabaseType_Datasource field. File-based types show
        /// only a file name, or the select/edit prompt when no path is stored. Other types show the
        /// stored path, falling back to the connection string when the path is empty. Example: a
        /// file-based type with path "data\plant.mdb" gives "plant.mdb".
        /// </summary>
        private object GetDataSource(IScadaDatabaseSourceAdapter scadaSource, int id)
        {
            IField fieldDef = EditableSupportElementField("DatabaseDatasourceType");

            DatabaseDataSourceType type = (DatabaseDataSourceType)fieldDef.GetValue(id);

            IField dataSourcePath = EditableSupportElementField("DatabaseType_DatasourcePath");

            if (SCADAFormsLibrary.CanDisplayFilenameOnly(type))
            {
                // The proxy is used only when the ProjectWise serialize string is non-empty and
                // the proxy is a ProjectWiseFileProxy. In that case its local file name replaces
                // the stored one.
                IFileProxy file = SCADAFormsLibrary.CreateProjectWiseFileProxy(scadaSource.ProjectWisePersistenceSerializeString, false);

                string dataSourceFileName = (string)dataSourcePath.GetValue(id);
                string filename = string.Empty;

                if (!string.IsNullOrEmpty(dataSourceFileName))
                {
                    filename = Path.GetFileName(dataSourceFileName);

                    if (!string.IsNullOrEmpty(scadaSource.ProjectWisePersistenceSerializeString))
                    {
                        if (file is ProjectWiseFileProxy)
                        {
                            // Quotes are stripped before taking the file name, so a quoted local
                            // path "x\a.mdb" gives a.mdb.
                            filename = Path.GetFileName(file.LocalFileName.Replace("\"", ""));
                        }
                    }
                }
                else
                {
                    // EditConnections compares the field with this same localized text to tell
                    // that no datasource has been chosen yet, so both places must use the same
                    // key.
                    filename = TextManager.Current["ScadaDatasource_SelectEditMessage"];
                }

                return filename;
            }

            // For types that show full paths, a non-empty stored path is returned as-is.
            string transformedapth = (string)dataSourcePath.GetValue(id);

            if (!string.IsNullOrEmpty(transformedapth))
            {
                return (string)dataSourcePath.GetValue(id);
            }

            // With no stored path, the connection string is shown instead.
            IDomainFieldDefinition fdConnectionString = (IDomainFieldDefinition)(FieldDefinitionNamed("DatabaseType_ConnectionString"));
            return (string)fdConnectionString.GetValue(id);
        }

        private IScadaDatabaseSourceAdapter ScadaDatabaseSource
        {
            get
            {
                // The "as" cast yields null for any adapter that is not a database adapter.
                // Callers here dereference the result without checking.
                return ScadaSource as IScadaDatabaseSourceAdapter;
            }
        }

        /// <summary>
        /// When true, stored table or column names that are missing from the live lists are not
        /// added back as choices.
        /// </summary>
        private bool IsNew
        {
            get;
            set;
        }

        //Gets the available field names for the GetFieldNames delegate.
        private IList GetFieldNames(IFieldDefinition fd, int id)
        {
            // A new list is built on every call; column choices are not cached the way table names
            // are.
            IList choices = new ArrayList();
            // Holds the current value of whichever field asked for choices, not only the signal
            // field.
            string signalName = (string)((IDomainFieldDefinition)fd).GetValue(id);

            //Filter the available fields based on the selected type
            bool isTime = fd.Name == "ScadaDataSource_TimeStampField";
            // The asking field's name picks the filter. Timestamp keeps only DateTime columns,
            // signal drops Unusable columns, value keeps all columns, and questionable drops
            // DateTime columns. Any other name gets no column entries.
            bool isSignal = fd.Name == "ScadaDataSource_SignalNameField";
            bool isValue = fd.Name == "ScadaDataSource_ValueField";
            bool isQuestion = fd.Name == "ScadaDataSource_QuestionableField";

            //Check whether the columns exist.
            if (Columns != null && Columns.Length > 0)
            {
                // Records whether the stored value is still a column of the table.
                bool hasExisting = false;
                for (int i = 0; i < Columns.Length; i++)
                {
                    //Filter by type first
                    if (isTime)
                    {
                        if (Columns[i].ColumnDataType == ColumnDataType.DateTime)
                        {
                            choices.Add(new DictionaryEntryEx(Columns[i].ColumnName, Columns[i].ColumnName, DictionaryEntryExStringType.Key));
                        }
                    }
                    else if (isSignal)
                    {
                        if (Columns[i].ColumnDataType != ColumnDataType.Unusable)
                        {
                            choices.Add(new DictionaryEntryEx(Columns[i].ColumnName, Columns[i].ColumnName, DictionaryEntryExStringType.Key));
                        }
                    }
                    else if (isValue)
                    {
                        choices.Add(new DictionaryEntryEx(Columns[i].ColumnName, Columns[i].ColumnName, DictionaryEntryExStringType.Key));
                    }
                    else if (isQuestion)
                    {
                        if (Columns[i].ColumnDataType != ColumnDataType.DateTime)
                        {
                            choices.Add(new DictionaryEntryEx(Columns[i].ColumnName, Columns[i].ColumnName, DictionaryEntryExStringType.Key));
                        }
                    }

                    // The match is made against every column before the type filter applies, not
                    // only against the listed ones.
                    if (Columns[i].ColumnName == signalName)
                    {
                        hasExisting = true;
                    }
                }

                // A stored value that is no longer a column is appended, so the pick-only list can
                // still display it.
                if (!string.IsNullOrEmpty(signalName) && !hasExisting)
                {
                    choices.Add(new DictionaryEntryEx(signalName, signalName, DictionaryEntryExStringType.Key));
                }
            }
            else
            {
                // With no columns known, a "none" entry with an empty value is offered.
                choices.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], string.Empty, DictionaryEntryExStringType.Key));

                // Beside "none", the stored value is kept only for existing elements, so a new
                // datasource offers nothing stale.
                if (!string.IsNullOrEmpty(signalName) && !IsNew)
                {
                    choices.Add(new DictionaryEntryEx(signalName, signalName, DictionaryEntryExStringType.Key));
                }
            }

            return choices;
        }

        //Gets the available field names for the GetFieldNames delegate.
        private IList GetOptionalFieldNames(IFieldDefinition fd, int id)
        {
            // Starts from the filtered column list and prepends a "not available" entry with an
            // empty value. When no columns are known, the list reads: not available, none, then
            // the stored value if any. Both placeholders store an empty string.
            IList choices = GetFieldNames(fd, id);

            choices.Insert(0, new DictionaryEntryEx(TextManager.Current["notAvailableSelectionWithBrackets"], string.Empty, DictionaryEntryExStringType.Key));

            return choices;
        }

        private void SignalName_ValueSet(object sender, System.EventArgs e)
        {
            // Copies the chosen signal column into the adapter so the adapter holds the new
            // mapping.
            IDomainFieldDefinition fieldDef = (IDomainFieldDefinition)(FieldDefinitionNamed("ScadaDataSource_SignalNameField"));

            ScadaSource.SignalNameField = (string)fieldDef.GetValue(ElementId);
        }

        private void ValueField_ValueSet(object sender, System.EventArgs e)
        {
            // Reads the value field by name rather than from the sender, and copies it into the
            // adapter's SignalValueField.
            IDomainFieldDefinition fieldDef = (IDomainFieldDefinition)(FieldDefinitionNamed("ScadaDataSource_ValueField"));

            ScadaSource.SignalValueField = (string)fieldDef.GetValue(ElementId);
        }

        private void SourceFormat_ValueSet(object sender, System.EventArgs e)
        {
            // The guard stops Commit from re-entering this handler. The flag is cleared in finally
            // so an exception cannot leave the model stuck in the refreshing state.
            if (!IsRefreshing)
            {
                IsRefreshing = true;

                try
                {
                    // The edit is committed first, and only then is the stored format pushed to
                    // the adapter.
                    Commit();

                    IDomainFieldDefinition field = FieldDefinitionNamed("SourceFormat") as IDomainFieldDefinition;
                    ScadaSource.SourceFormat = (DatabaseDataSourceFormat)field.GetValue(ElementId);
                }
                finally
                {
                    IsRefreshing = false;
                }
            }
        }

        /// <summary>
        /// Read-only when the adapter or its connection object is missing. When the connection is
        /// not open, it is also read-only without a connection string or table; when it is open,
        /// those checks are skipped. Otherwise it is read-only exactly when the format is
        /// MultipleValuesPerRow.
        /// </summary>
        private bool GetSingleValueReadOnlyState(IFieldDefinition fd, int id)
        {
            //Check whether we have a connection string.
            if (ScadaSource == null || ScadaSource.Connection == null)
            {
                return true;
            }

            if (!ScadaSource.IsOpen())
            {
                if (string.IsNullOrEmpty(ScadaDatabaseSource.GetConnectionString()))
                {
                    return true;
                }

                if (string.IsNullOrEmpty(ScadaDatabaseSource.TableName))
                {
                    return true;
                }
            }

            IDomainFieldDefinition fieldSourceFormat = (IDomainFieldDefinition)(FieldDefinitionNamed("SourceFormat"));
            return (DatabaseDataSourceFormat)(fieldSourceFormat.GetValue(id)) == DatabaseDataSourceFormat.MultipleValuesPerRow;
        }

        protected IDatabaseDataSourceConnection GetConnection()
        {
            // EditConnections calls this before and after the dialog to compare the two
            // connections.
            return ScadaDatabaseSource.GetDBConnection();
        }

        protected virtual void EditConnections()
        {
            // The original connection is captured first because the dialog model receives the same
            // ScadaSource and may change its connection.
            IDatabaseDataSourceConnection originalConnection = GetConnection();

            ScadaDatabaseConnectionFormModel model = new ScadaDatabaseConnectionFormModel(Project.ProjectManager.ApplicationModel, ScadaSource, ElementId, (UndoManager)UndoManager, UndoActionCountDelegate);
            ScadaDatabaseConnectionForm form = new ScadaDatabaseConnectionForm(model);

            // A cancelled dialog changes nothing; only OK continues.
            if(FormLibrary.ShowDialog(form, Project.ProjectManager.ApplicationModel.UserInterface.OwnerWindow, true)==DialogResult.OK)
            {
                // The adapter first drops any connection opened with the old settings.
                ResetConnection();

                IDatabaseDataSourceConnection modifiedConnection = GetConnection();
                IDomainFieldDefinition dsFd = (IDomainFieldDefinition)FieldDefinitionNamed("DatabaseType_Datasource");

                //The connection changed or no datasource has been selected yet, so reload everything.
                if (!SCADAFormsLibrary.AreSameConnections(originalConnection, modifiedConnection) ||
                    (string)dsFd.GetValue(ElementId) == TextManager.Current["ScadaDatasource_SelectEditMessage"])
                {
                    // A changed connection, or a datasource still showing the prompt, triggers a
                    // full reload: commit, reset, clear caches, rebuild the display path, reopen,
                    // reload columns.
                    Commit();
                    ResetConnection();

                    // Clearing the caches makes GetTableNames query again. GetFieldNames then sees
                    // no columns until LoadColumns runs below.
                    TableNames = null;
                    Columns = null;

                    IDomainFieldDefinition dsFd2 = (IDomainFieldDefinition)FieldDefinitionNamed("DatabaseType_Datasource");
                    dsFd2.SetValue(ElementId, GetDataSource(ScadaDatabaseSource, ElementId));

                    // LoadDatasource(false) refreshes without loading columns, and LoadColumns
                    // follows so columns are read from the reopened connection.
                    OpenDatasource();
                    LoadDatasource(false);
                    LoadColumns();
                    // A modified edit status is committed. Otherwise ItemsModified is raised so
                    // views still refresh with the new display values.
                    if (IsEditStatusModified())
                    {
                        Commit();
                    }
                    else
                    {
                        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new int[] { Position })));
                    }
                }
                else
                {
                    // Same connection but a different path: the display value is rewritten,
                    // committed and reopened. TableNames is cleared afterwards; because the list
                    // is built lazily, it is rebuilt on the next request.
                    if (originalConnection.DataSourcePath != modifiedConnection.DataSourcePath)
                    {
                        IDomainFieldDefinition dsFd2 = (IDomainFieldDefinition)FieldDefinitionNamed("DatabaseType_Datasource");
                        dsFd2.SetValue(ElementId, GetDataSource(ScadaDatabaseSource, ElementId));
                        Commit();
                        ResetConnection();

                        OpenDatasource();
                        LoadDatasource(false);
                        LoadColumns();
                        TableNames = null;
                        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new int[] { Position })));
                    }
                }
            }
        }

        private void TableName_ValueSet(object sender, System.EventArgs e)
        {
            // The guard stops Commit from re-entering this handler. The flag is reset in finally.
            if (!IsRefreshing)
            {
                IsRefreshing = true;

                try
                {
                    IDomainFieldDefinition fieldDef = (IDomainFieldDefinition)(FieldDefinitionNamed("ScadaDataSource_TableName"));
                    string fieldValue = (string)fieldDef.GetValue(ElementId);

                    // Reselecting the table already held by the adapter does nothing, so the
                    // existing column mappings are not wiped.
                    if (fieldValue != ScadaDatabaseSource.TableName)
                    {
                        // Sets both the TableName, and the queryTable property.
                        ScadaDatabaseSource.TableName = fieldValue;

                        // Reset the other fields
                        ResetFieldSelection();

                        //Load columns and resave the datasource.
                        LoadColumns();

                        // Saves the new table together with the cleared mappings.
                        Commit();
                    }
                }
                finally
                {
                    IsRefreshing = false;
                }
            }
        }

        //Gets the available table names from the datasource
        private IList GetTableNames(IFieldDefinition fd, int id)
        {
            // Queries the adapter only while the cache is empty. Later calls return the same list
            // until EditConnections clears it.
            if (m_tableNames == null)
            {
                //GET TABLES
                TableNames = new ArrayList();
                // foundConnection becomes true only when the open connection returned a table
                // array. foundSelected records whether the stored table is in that array.
                bool foundConnection = false;
                bool foundSelected = false;

                //Check if with have a connection then get the tables.
                if (ScadaSource.Connection != null && IsDatasourceConnectionOpen())
                {
                    //The currently selected value
                    string tableValue = (string)((IDomainFieldDefinition)fd).GetValue(id);

                    object[] availableTables = new object[0];
                    // Returns the available tables from the open connection.
                    object[] tables=  ScadaDatabaseSource.GetTables();

                    availableTables = tables;

                    if (availableTables != null)
                    {
                        for (int i = 0; i < availableTables.Length; i++)
                        {
                            // Live tables are created with true as the last argument; the "none"
                            // and stored-table entries use false.
                            TableNames.Add(new DictionaryEntryEx2(availableTables[i].ToString(), availableTables[i].ToString(), DictionaryEntryExStringType.Key, true));

                            //Make sure the currently selected table exists.
                            if (availableTables[i].ToString() == tableValue)
                            {
                                foundSelected = true;
                            }
                        }

                        foundConnection = true;
                    }
                }

                // "None" is added only when no table array was obtained. An open connection that
                // returns zero tables leaves the list empty.
                if (!foundConnection && TableNames.Count == 0)
                {
                    //No table names and no connection, 
                    TableNames.Insert(0, new DictionaryEntryEx2(TextManager.Current["noneWithBrackets"], string.Empty, DictionaryEntryExStringType.Key, false));
                }

                //If we don't have the tablename in the list, then add it in as a property.
                if (!foundSelected && !IsNew)
                {
                    // The stored table is appended when it was not found, including when there is
                    // no connection. Example: closed connection and stored table "Readings" on an
                    // existing element gives the list none, Readings.
                    string tableValue = (string)((IDomainFieldDefinition)fd).GetValue(id);
                    TableNames.Add(new DictionaryEntryEx2(tableValue, tableValue, DictionaryEntryExStringType.Key, false));
                }
            }

            // Returns the cached list, whether it was just built or reused.
            return m_tableNames;
        }
    }
}
