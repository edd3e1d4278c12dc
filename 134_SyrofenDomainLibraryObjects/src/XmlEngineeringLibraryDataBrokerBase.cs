/*
 * Keeps an engineering library in an ADO.NET DataSet that is loaded from, and saved back to, the
 * XML file named by Source. Open scans the raw text for the HMIMetaData attributes SchemaVersion,
 * EngineeringLibraryType and Guid. It routes older files through an optional schema updater and
 * then reads the XML into a DataSet whose tables are built from MetaDataCache. Those tables are a
 * modeling-element table at index 0 and a support-element table at index 1, both keyed by the same
 * Id, plus tables for collection fields and enumerated members and a metadata table, all joined by
 * cascading relations. Field reads and writes go through GetDataTableForFieldNamed to find the
 * table holding a field, and Commit accepts every pending change before writing. Close drops the
 * DataSet and the cached row and views, so the next access rebuilds an empty schema.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.LibraryObjects
{
    /// <summary>
    /// Subclasses pass in the schema version, the library type name and an optional schema updater,
    /// and supply the field factories declared abstract at the end of the class.
    /// </summary>
    public abstract class XmlEngineeringLibraryDataBrokerBase :
                       EngineeringLibraryDataBrokerBase
    {
        //------------------------------------------------------ Public Methods

        public override void Open()
        {
            // A missing file is not an error here: Open returns without reading anything.
            if (!IsSourceAvailable())
                return;

            //Load xml content from file
            string xmlContent;
            // The whole file is read as text first, so that its version and type can be checked
            // before the schema-bound DataSet parses it.
            using (StreamReader reader = new StreamReader(Source))
            {
                xmlContent = reader.ReadToEnd();
            }

            //If the database is trying to be opened with an older version of
            //Syrofen.Library update the schema
            Guid engineeringLibraryGuid = Guid.Empty;
            string schemaVersionString = null;

            // Every later attribute search starts at the first occurrence of the metadata table
            // name, so attributes that appear earlier in the text are never matched.
            int start = xmlContent.IndexOf("HMIMetaData");

            if (start == -1)
            {
                throw new ApplicationException(TextManager.Current["hdl.error.LibraryFormatNotRecognized"]);
            }

            // Try to get the engineering library type via the element attribute "SchemaVersion"
            int schemaVersionStart = xmlContent.IndexOf("SchemaVersion=\"", start);
            // When no SchemaVersion attribute follows, schemaVersionString stays null, and the
            // version becomes new Version(), which is 0.0. It is then compared with the current
            // schema like any older version.
            if (schemaVersionStart > -1)
            {
                schemaVersionStart += "SchemaVersion=\"".Length;
                int end = xmlContent.IndexOf("\"", schemaVersionStart);
                schemaVersionString = xmlContent.Substring(schemaVersionStart, end - schemaVersionStart);

                // Test if it is the right Libary Type using element attribute "EngineeringLibraryType"
                int engineeringLibraryTypeStart = xmlContent.IndexOf("EngineeringLibraryType=\"", start);
                engineeringLibraryTypeStart += "EngineeringLibraryType=\"".Length;
                int engineeringLibraryTypeEnd = xmlContent.IndexOf("\"", engineeringLibraryTypeStart);
                string engineeringLibrayType = xmlContent.Substring(engineeringLibraryTypeStart, engineeringLibraryTypeEnd - engineeringLibraryTypeStart);

                // A file written for a different library type is rejected before any data is
                // loaded.
                if (engineeringLibrayType != EngineeringLibraryTypeName)
                {
                    throw new ApplicationException(TextManager.Current["libDifferentEngineeringLibraryTypes"]);
                }

                // Now load the library Guid
                int guidStart = xmlContent.IndexOf("Guid=\"", start);
                guidStart += "Guid=\"".Length;
                int guidEnd = xmlContent.IndexOf("\"", guidStart);
                string guidString = xmlContent.Substring(guidStart, guidEnd - guidStart);
                // The Guid constructor throws FormatException when the attribute text is not a
                // well-formed Guid.
                engineeringLibraryGuid = new Guid(guidString);
            }

            // The Version constructor throws when the text is not two to four dot-separated
            // numbers.
            Version version = schemaVersionString == null ? new Version() : new Version(schemaVersionString);

            // Only an older schema leads to an upgrade; an equal or newer one is loaded as it is.
            if (new SchemaVersion(version) < SchemaVersion)
            {
                if (AcceptSchemaUpdate(version))
                {
                    // The upgrade path loads the DataSet itself, so Open must return here instead
                    // of loading the original text a second time.
                    UpdateSchemaVersionImpl(version, engineeringLibraryGuid, xmlContent);
                    return;
                }
                else
                {
                    // When the upgrade is declined, nothing is loaded and the exception names the
                    // file.
                    throw new FileLoadException(TextManager.Current["hdl.error.FileLoadExceptionUpgradeNotPerformed"], Source);
                }
            }

            // This is the normal path: the file's schema version is at least the current one.
            LoadDataSetFromStream(xmlContent);
        }

        public override bool IsOpen()
        {
            // This is true as soon as anything has touched the DataSet property, which builds an
            // empty schema on demand, and not only after Open.
            return (dataSet != null);
        }

        public override void Close(bool allowPrompts)
        {
            // The DataSet is discarded without saving, so uncommitted changes are lost. The cached
            // row and views point into the discarded tables and must be cleared along with it.
            // allowPrompts is not used here.
            dataSet = null;
            metaDataRow = null;
            mainTableDataView = null;
            supportElementTableDataView = null;
        }

        public override object GetValue(int id, string fieldName)
        {
            // The field name selects the table: the support-element table, a collection table or
            // an enumerated-member table.
            DataTable dataTable = GetDataTableForFieldNamed(fieldName);
            DataRow dataRow = dataTable.Rows.Find(id);

            // When no row has this key, a read still adds a row with only its key set, and its
            // other columns take their defaults.
            if (dataRow == null)
            {
                //This should never happen, just being paranoid since it has happened a few times.
                dataRow = dataTable.NewRow();
                dataRow[0] = id;
                dataTable.Rows.Add(dataRow);
            }

            object value = dataRow[fieldName];
            // A DBNull cell is reported as the column's default value. For example, a boolean
            // column with default false that holds DBNull returns false.
            return (value != DBNull.Value) ? value : dataTable.Columns[fieldName].DefaultValue;
        }

        public override IDictionary GetValues(string fieldName)
        {
            DataTable dataTable = GetDataTableForFieldNamed(fieldName);
            // The helper chooses the dictionary type for this field, sized to the row count.
            IDictionary outputDictionary = _MetaHelper.GetNewValueDictionaryForField(fieldName, dataTable.Rows.Count);

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                // Each value is keyed by column 0, which is the primary key of every table this
                // can return, so keys cannot repeat. Unlike GetValue, a DBNull value is passed
                // through as it is and not replaced by the default.
                outputDictionary.Add(dataTable.Rows[i][0], dataTable.Rows[i][fieldName]);
            }

            return outputDictionary;
        }

        public override void SetValue(int id, string fieldName, object value)
        {
            // The base class is called before the row is touched.
            base.SetValue(id, fieldName, value);

            DataTable dataTable = GetDataTableForFieldNamed(fieldName);
            DataRow dataRow = dataTable.Rows.Find(id);

            // As in GetValue, a missing row is created with only its key set before the field is
            // written.
            if (dataRow == null)
            {
               dataRow = dataTable.NewRow();
               dataRow[0] = id;
               dataTable.Rows.Add(dataRow);
            }
           
            // A null value is stored as DBNull, which GetValue later reports as the column
            // default.
            dataRow[fieldName] = (value == null) ? DBNull.Value : value;
        }

        public override void SetValues(string fieldName, SetValuesOperation operation, object value)
        {
            // Only the plain Set operation is handled; any other operation throws before anything
            // is changed.
            if (operation != SetValuesOperation.Set)
                throw new NotImplementedException();

            base.SetValues(fieldName, operation, value);

            DataTable dataTable = GetDataTableForFieldNamed(fieldName);
            DataRowCollection dataRows = dataTable.Rows;

            // The value is written to every row of the table that holds the field, that is, to
            // every element and not to a single one.
            for (int i = 0; i < dataRows.Count; i++)
                dataRows[i][fieldName] = value;
        }

        public override IField Field(string name)
        {
            return _MetaHelper.Field(name);
        }

        public override FieldCollection SupportedFields()
        {
            return _MetaHelper.SupportedFields();
        }

        public override DateTime GetLibraryDateModified()
        {
            // Unboxing throws InvalidCastException if DateModified still holds DBNull.
            return (DateTime)MetaDataRow["DateModified"];
        }

        public override DateTime GetDateModified(int id)
        {
            // Only ids that have a support-element row are valid here. A folder has none, so Find
            // returns null for it and the indexer throws.
            return (DateTime)SupportElementDataTable.Rows.Find(id)["DateModified"];
        }

        public override void SetDateModified(int id, DateTime dateTime)
        {
            SupportElementDataTable.Rows.Find(id)["DateModified"] = dateTime;

            DateTime libraryDateModified = GetLibraryDateModified();
            // The library date only ever moves forward. An element date later than the library
            // date raises it, and an earlier one leaves it as it is.
            if (libraryDateModified < dateTime)
            {
                MetaDataRow["DateModified"] = dateTime;
            }
        }

        public override int GetParentID(int id)
        {
            object value = ModelingElementDataTable.Rows.Find(id)["ParentID"];
            // A top-level element stores DBNull as its parent, which this method reports as 0.
            return (value == null || (value == DBNull.Value)) ? 0 : (int)value;
        }

        public override void SetParentID(int id, int parentId)
        {
            // A parent must be a folder, and 0 means top level. The parent's type is read before
            // the row is changed, so a wrong parent leaves the row untouched.
            if (parentId != 0
                && (LibraryElementType)ModelingElementDataTable.Rows.Find(parentId)["LibraryElementType"] != LibraryElementType.Folder)
            {
                throw new ApplicationException(TextManager.Current["ex_WrongParentTypeForLibraryParentNode"]);
            }

            if (parentId != 0)
            {
                ModelingElementDataTable.Rows.Find(id)["ParentID"] = parentId;
            }
            else
            {
                // Top level is stored as DBNull rather than 0, because GetBaseElementIDs looks up
                // top-level rows by DBNull.
                ModelingElementDataTable.Rows.Find(id)["ParentID"] = DBNull.Value;
            }
        }

        public override Guid LoadEngineeringLibraryGuid()
        {
            // A file with no type yet is stamped with this broker's type, and a file with another
            // type is rejected.
            if (MetaDataRow["EngineeringLibraryType"] != DBNull.Value)
            {
                if (((string)MetaDataRow["EngineeringLibraryType"]) != EngineeringLibraryTypeName)
                {
                    throw new ApplicationException(TextManager.Current["libDifferentEngineeringLibraryTypes"]);
                }
            }
            else
            {
                MetaDataRow["EngineeringLibraryType"] = EngineeringLibraryTypeName;
            }

            object metaField = MetaDataRow["Guid"];
            // A missing, non-string or empty Guid cell yields Guid.Empty instead of throwing.
            return ((metaField is string) && ((string)metaField != String.Empty)) ? new Guid((string)metaField) : Guid.Empty;
        }

        public override Guid CreateEngineeringLibrary()
        {
            // The base class produces the Guid; the overload below stores it.
            Guid guid = base.CreateEngineeringLibrary();
            CreateEngineeringLibrary(guid);
            return guid;
        }

        public void CreateEngineeringLibrary(Guid guid)
        {
            // Writes the identity, the current schema version and the type into the metadata row,
            // then commits, so the file is written at once.
            MetaDataRow["Guid"] = guid.ToString();
            MetaDataRow["SchemaVersion"] = new Version(SchemaVersion.Major, SchemaVersion.Minor, SchemaVersion.Build, SchemaVersion.Revision).ToString();
            // The type is stored as the support table's name, while Open and
            // LoadEngineeringLibraryGuid compare it with EngineeringLibraryTypeName. A library
            // created here reopens only when these two names are equal.
            MetaDataRow["EngineeringLibraryType"] = SupportElementDataTable.TableName;
            Commit();
        }

        public override int GetCount()
        {
            if (!IsOpen())
                return 0;

            // The DataView shows current rows only, so rows marked deleted but not yet committed
            // are not counted.
            return MainTableDataView.Count;
        }

        public override HmIDCollection GetElementIDs()
        {
            if (!IsOpen())
                return new HmIDCollection(0);

            HmIDCollection idCollection = new HmIDCollection(GetCount());
            // GetCount is evaluated again on each pass but returns the same count, because nothing
            // is added to the table during the loop.
            for (int i = 0; i < GetCount(); i++)
            {
                // Column 0 of the modeling-element table is its Id.
                idCollection.Add((int)MainTableDataView[i][0]);
            }

            return idCollection;
        }

        public override HmIDCollection GetBaseElementIDs()
        {
            if (!IsOpen())
                return new HmIDCollection(0);

            // The view is sorted by ParentID, so searching for DBNull returns exactly the
            // top-level elements.
            DataRowView[] dataRowViews = MainTableDataView.FindRows(DBNull.Value);
            HmIDCollection idCollection = new HmIDCollection(dataRowViews.Length);
            for (int i = 0; i < dataRowViews.Length; i++)
            {
                idCollection.Add((int)dataRowViews[i][0]);
            }

            return idCollection;
        }

        public override HmIDCollection GetChildrenOfElement(int id)
        {
            // An unknown id or a non-folder id simply matches no rows and gives an empty
            // collection.
            DataRowView[] dataRowViews = MainTableDataView.FindRows(id);
            HmIDCollection idCollection = new HmIDCollection(dataRowViews.Length);
            for (int i = 0; i < dataRowViews.Length; i++)
            {
                idCollection.Add((int)dataRowViews[i][0]);
            }

            return idCollection;
        }

        public override LibraryElementType GetLibraryElementType(int id)
        {
            DataRow dataRow = ModelingElementDataTable.Rows.Find(id);
            // Find returns null for an unknown id, so the caller must pass an existing id.
            return (LibraryElementType)dataRow["LibraryElementType"];
        }

        public override int GetID(Guid guid)
        {
            // The Guid's default string form is looked up in the view sorted on the Guid column.
            // Find returns -1 when nothing matches, so the indexer below throws; call Exists(Guid)
            // first when the Guid may be absent.
            int dataRowViewIndex = SupportElementTableDataView.Find(guid.ToString());
            return (int)(SupportElementTableDataView[dataRowViewIndex]["Id"]);
        }

        public int AddEngineeringReference(Guid guid, string label, DateTime modifiedDate)
        {
            // The modeling row must be added first. The support table is the child in a relation
            // on Id, so a support row without a matching parent violates the foreign-key
            // constraint.
            DataRow modelingElementDataRow = NewModelingElementDataRow(LibraryElementType.EngineeringReference);
            // The auto-increment Id is assigned when NewModelingElementDataRow adds the row.
            int id = (int)modelingElementDataRow[0];
            NewSupportElementTypeDataRow(id, guid, modifiedDate);
            return id;
        }

        public override int AddEngineeringReference()
        {
            DataRow modelingElementDataRow = NewModelingElementDataRow(LibraryElementType.EngineeringReference);
            int id = (int)modelingElementDataRow[0];
            // This overload gives the reference a new Guid and today's local date.
            NewSupportElementTypeDataRow(id);
            return id;
        }

        public override int AddFolder()
        {
            // A folder gets only a modeling row, so it has no Guid or modification date in the
            // support table.
            DataRow modelingElementDataRow = NewModelingElementDataRow(LibraryElementType.Folder);
            return (int)modelingElementDataRow[0];
        }

        public override Guid GetGuid(int id)
        {
            // This throws for a folder or an unknown id, since Find returns null for both.
            return new Guid((string)SupportElementDataTable.Rows.Find(id)["Guid"]);
        }

        public override bool Exists(int id)
        {
            return (ModelingElementDataTable.Rows.Find(id) != null);
        }

        public override bool Exists(Guid guid)
        {
            // Find returns -1 when no row holds the Guid's default string form.
            return (SupportElementTableDataView.Find(guid.ToString()) > -1);
        }

        public override void Delete(int id)
        {
            // The row is only marked deleted. The cascade rule also marks its support, collection
            // and enumerated-member rows as deleted. Elements that name it as ParentID are not
            // touched, because ParentID takes part in no relation.
            ModelingElementDataTable.Rows.Find(id).Delete();
        }

        public override int Copy(int id)
        {
            // The copy sits under the same parent; its support, member and collection rows are
            // copied through the relations, and a reference gets a Guid of its own.
            DataRow dataRow = ModelingElementDataTable.Rows.Find(id);
            // The new row receives a fresh auto-increment Id and starts at top level until the
            // parent is copied in below.
            DataRow newDataRow = NewModelingElementDataRow((LibraryElementType)dataRow["LibraryElementType"]);
            newDataRow["ParentID"] = dataRow["ParentID"];
            CopyChildRows(dataRow, newDataRow);

            int newId = (int)newDataRow[0];
            // Folders have no support row, so the new Guid is assigned only when one was copied.
            DataRow supportElementDataRow = SupportElementDataTable.Rows.Find(newId);
            if (supportElementDataRow != null)
            {
                supportElementDataRow["Guid"] = Guid.NewGuid().ToString();
            }

            return newId;
        }

        public override void Restore(int id)
        {
            // A deleted row keeps its key only as its original version until the changes are
            // accepted; rejecting them brings it back with the rows that cascaded from it.
            foreach (DataRow dataRow in ModelingElementDataTable.Rows)
            {
                // The key of a deleted row is only readable through its original version; reading
                // the current version of a deleted row throws. Once Commit has accepted the
                // deletion, no such row remains and Restore silently does nothing.
                if (dataRow.RowState == DataRowState.Deleted && (int)dataRow[0, DataRowVersion.Original] == id)
                {
                    // Every change on the row is rejected, not only the deletion. The
                    // AcceptRejectRule set in AddDataRelation carries the rejection on to the
                    // child rows.
                    dataRow.RejectChanges();
                    return;
                }
            }
        }

        public override void Commit()
        {
            // The target folder is created on demand, so a new library can be committed to a path
            // that does not exist yet.
            if (!Directory.Exists(Path.GetDirectoryName(Source)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Source));
            }

            // false makes the writer overwrite the file instead of appending to it.
            using (StreamWriter streamWriter = new StreamWriter(Source, false, Encoding.UTF8))
            {
                XmlTextWriter xmlWriter = null;
                try
                {
                    xmlWriter = new XmlTextWriter(streamWriter);
                    // WriteXml accepts all pending changes first. Deleted rows therefore vanish
                    // for good, and Restore can no longer bring them back.
                    WriteXml(xmlWriter);
                    xmlWriter.Flush();
                }
                finally
                {
                    // Closing the XML writer also closes the stream writer beneath it.
                    xmlWriter.Close();
                }
            }
        }

        public override bool IsSourceAvailable()
        {
            return File.Exists(Source);
        }

        public override DataTable GetCollectionValue(int id, string fieldName)
        {
            // The base class supplies the empty result table inside its own DataSet, which may
            // also hold tables for nested collections.
            DataTable outputTable = base.GetCollectionValue(id, fieldName);

            // Column 1 is the link to the owner, ParentRowID in collection tables, so rows added
            // to the result default to belonging to this id.
            outputTable.Columns[1].DefaultValue = id;

            DataColumnCollection tableColumns = outputTable.Columns;
            outputTable.BeginLoadData();

            DataView dataView = new DataView(DataSet.Tables[outputTable.TableName]);
            // The filter keeps the collection rows owned by this id, for example ParentRowID = 7.
            // Invariant culture keeps the number free of group separators.
            dataView.RowFilter = string.Format(CultureInfo.InvariantCulture, "{0} = {1}", outputTable.Columns[1].ColumnName, id.ToString(CultureInfo.InvariantCulture));
           
            // Performance only
            IDictionary dataRelationsDictionary = null;
            // The relation map is built only when there is a row to expand and the result DataSet
            // can hold nested tables. It maps each parent table name to the relations that start
            // from it.
            if (dataView.Count > 0 && outputTable.DataSet.Tables.Count > 1)
            {
                dataRelationsDictionary = new Hashtable();
                foreach (DataRelation dataRelation in DataSet.Relations)
                {
                    IList dataRelations = (IList)dataRelationsDictionary[dataRelation.ParentTable.TableName];
                    if (dataRelations == null)
                    {
                        dataRelations = new ArrayList();
                        dataRelationsDictionary[dataRelation.ParentTable.TableName] = dataRelations;
                    }

                    dataRelations.Add(dataRelation);
                }
            }

            // Recursive loop
            Stack parentRowsStack = new Stack();
            for (int i = 0; i < dataView.Count; i++)
            {
                DataRow dataRow = outputTable.NewRow();

                // Values are copied by position, so the result table's columns must be in the same
                // order as the stored table's first columns.
                for (int j = 0; j < tableColumns.Count; j++)
                    dataRow[j] = dataView[i][j];

                outputTable.Rows.Add(dataRow);

                if (dataRelationsDictionary != null)
                {
                    // Nested rows are walked depth-first with an explicit stack. Each copied child
                    // row is pushed in turn, so its own children are found when it is popped, and
                    // the walk ends once the stack is empty.
                    parentRowsStack.Push(dataView[i].Row);
                    do
                    {
                        DataRow tmpDataRow = (DataRow)parentRowsStack.Pop();

                        IList dataRelations = (IList)dataRelationsDictionary[tmpDataRow.Table.TableName];

                        if (dataRelations != null)
                        {
                            foreach (DataRelation dataRelation in dataRelations)
                            {
                                DataRow[] childRows = tmpDataRow.GetChildRows(dataRelation);
                                // This relies on the result DataSet containing a table with the
                                // same name as each child table.
                                DataTable childTable = outputTable.DataSet.Tables[dataRelation.ChildTable.TableName];

                                for (int n = 0; n < childRows.Length; n++)
                                {
                                    DataRow childrow = childTable.NewRow();
                                    for (int m = 0; m < childTable.Columns.Count; m++)
                                        childrow[m] = childRows[n][m];

                                    childTable.Rows.Add(childrow);
                                    parentRowsStack.Push(childRows[n]);
                                }
                            }

                        }
                    } while (parentRowsStack.Count > 0);
                }
            }

            // Ends the bulk load begun above, which turns constraints and index upkeep back on.
            outputTable.EndLoadData();
            return outputTable;
        }

        public override void SetCollectionValue(int id, string fieldName, DataTable value)
        {
            // The row count is stored in a companion field named after the collection. For
            // fieldName Points it is PointsCount, set to value.Rows.Count.
            SetValue(id, fieldName + "Count", value.Rows.Count);
            // The old rows are removed before the new ones are added. value must belong to a
            // DataSet, such as the one GetCollectionValue returns, because every table in that
            // DataSet is imported.
            DeleteCollectionRows(id, GetDataTableForFieldNamed(fieldName));
            AddCollectionRows(value.DataSet);
        }

        public override bool ForceCheckIfAvailable()
        {
            return IsSourceAvailable();
        }

        //******************************************* Public properties ******/

        public override bool IsEditable
        {
            get
            {
                if (IsSourceAvailable())
                {
                    // A file that cannot be written is never editable, even when it is open.
                    if (!FileLibrary.IsAuthorizedForWrite(Source))
                        return false;

                    if (IsOpen())
                        return true;

                    try
                    {
                        // A trial Open and Close decides the answer, and any exception means not
                        // editable. The trial Open can go through the schema-upgrade path with its
                        // prompt, and Close discards whatever it loaded.
                        Open();
                        Close();
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                }
                return false;
            }
        }


        //========================================================== Constructors

        public XmlEngineeringLibraryDataBrokerBase(string fileName,
                                                   SchemaVersion schemaVersion,
                                                   string engineeringLibraryTypeName,
                                                   IXmlEngineeringLibrarySchemaUpdater schemaUpdater)
            : base(fileName, schemaVersion, engineeringLibraryTypeName)
        {
            // The helper receives this broker itself, and field lookups and naming are delegated
            // to it.
            _MetaHelper = new GenericEngineeringLibraryMetaDataHelper(schemaVersion, this);
            this.schemaUpdater = schemaUpdater;
        }

        //--------------------------------------------------- Protected methods

        protected DataSet DataSet
        {
            get
            {
                // The DataSet is built on first access with an empty schema.
                if (dataSet == null)
                {
                    // The field is assigned before LoadSchema runs, because LoadSchema reads
                    // DataSet again and would otherwise recurse.
                    dataSet = new DataSet();
                    dataSet.Locale = CultureInfo.InvariantCulture;
                    // With no support element type in MetaDataCache, no support table is created,
                    // and index 1 then holds the metadata table instead.
                    LoadSchema(MetaDataCache.SupportElementType.Count > 0 ? MetaDataCache.SupportElementType[0] : null);
                }
                return dataSet;
            }
        }

        protected DataTable ModelingElementDataTable
        {
            get
            {
                // Index 0 is reliable only because LoadSchema adds the modeling table first.
                return DataSet.Tables[0];
            }
        }

        protected DataTable SupportElementDataTable
        {
            get
            {
                // Index 1 is the support table only because LoadSchema adds it second, right after
                // the modeling table.
                return DataSet.Tables[1];
            }
        }

        protected DataRow MetaDataRow
        {
            get
            {
                // The row is cached. If the metadata table is empty, a row is created with only
                // its first column, Guid, set.
                if (metaDataRow == null)
                {
                    DataTable dataTable = DataSet.Tables["HMIMetaData"];
                    if (dataTable.Rows.Count == 0)
                    {
                        metaDataRow = dataTable.Rows.Add(new object[] { "" });
                    }
                    else
                    {
                        metaDataRow = dataTable.Rows[0];
                    }
                }

                return metaDataRow;
            }
        }

        protected DataTable SubSchemaMetaDataTable
        {
            get
            {
                // The sub-schema table is created on first use with three string columns, so
                // callers can rely on it existing.
                if (!DataSet.Tables.Contains("HMISubSchemaMetaData"))
                {
                    DataTable subSchemaMetaData = DataSet.Tables.Add("HMISubSchemaMetaData");
                    subSchemaMetaData.Columns.Add("Name", typeof(string));
                    subSchemaMetaData.Columns.Add("Label", typeof(string));
                    subSchemaMetaData.Columns.Add("Version", typeof(string));
                }

                return DataSet.Tables["HMISubSchemaMetaData"];
            }
        }

        protected GenericEngineeringLibraryMetaDataHelper MetaHelper
        {
            get { return _MetaHelper; }
        }

        protected virtual void UpdateSchemaVersionImpl(Version schemaVersion, Guid libraryGuid, string xmlContent)
        {
            if (schemaUpdater != null)
            {
                // Without an updater, the old text is loaded unchanged.
                xmlContent = schemaUpdater.UpdateSchema(schemaVersion, libraryGuid, xmlContent);
            }
            LoadDataSetFromStream(xmlContent);

            // The current schema version is stamped after loading, so the next Open no longer sees
            // an older file.
            MetaDataRow["SchemaVersion"] = new Version(SchemaVersion.Major, SchemaVersion.Minor, SchemaVersion.Build, SchemaVersion.Revision).ToString();
            if (MetaDataRow["EngineeringLibraryType"] == DBNull.Value)
            {
                MetaDataRow["EngineeringLibraryType"] = EngineeringLibraryTypeName;
            }
            // This check fills a Guid cell holding DBNull, and the one below fills a null or empty
            // value. libraryGuid is Guid.Empty when Open found no SchemaVersion attribute.
            if (MetaDataRow["Guid"] == DBNull.Value)
            {
                MetaDataRow["Guid"] = libraryGuid.ToString();
            }
            if (MetaDataRow["Guid"] == null || string.IsNullOrEmpty(MetaDataRow["Guid"].ToString()))
            {
                MetaDataRow["Guid"] = libraryGuid.ToString();
            }

            // The upgraded data is saved only when the file is writable; otherwise it stays in
            // memory only.
            if (IsEditable)
            {
                Commit();
            }
        }

        protected void LoadSchema(MetaDataCache.SupportElementTypeRow supportElementTypeRow)
        {
            // Clear empties rows but keeps tables, while the Add calls below fail on a table name
            // that already exists. The DataSet getter therefore calls this only on a freshly
            // created DataSet.
            DataSet.Clear();
            // The order is fixed: the modeling table becomes index 0, the support table index 1,
            // and the metadata table comes last.
            DataTable modelingElementDataTable = AddModelingElementDataTable();
            if (supportElementTypeRow != null)
            {
                DataTable supportElementDataTable = AddSupportElementTypeDataTable(supportElementTypeRow);
                // Joins modeling rows to support rows on Id, with cascading deletes and key
                // updates.
                AddDataRelation(modelingElementDataTable.Columns[0], supportElementDataTable.Columns[0]);
            }
            AddMetaDataTable();
        }

        protected override void SetEngineeringLibraryModifiedDate(DateTime dateTime)
        {
            //Setting the row state to DataRowState.Added for the metadatarow prevents us from marking 
            //the metadata as not being edited when changed--a hack that stinks. Just leave the row state alone.
            MetaDataRow["DateModified"] = dateTime;
        }

        //--------------------------------------------------- Protected methods

        /// <param name="xmlContent">
        /// Xml Content in a string
        /// </param>
        protected void LoadDataSetFromStream(string xmlContent)
        {
            // Empty content skips the read, leaving the schema-built tables without rows.
            if(!String.IsNullOrEmpty(xmlContent))
            {
                using (XmlReader xmlReader = CreateXmlReader(xmlContent))
                {
                    // Rows are read into the tables that LoadSchema built from the metadata.
                    DataSet.ReadXml(xmlReader, XmlReadMode.Auto);
                }
            }

            // Fix problem with nulls in the data available for the Library.
            SearchForNulls(DataSet);

            // if the xmlContent doesn't contain anything about SubSchemas leave the method here:
            if (xmlContent.IndexOf("HMISubSchemaMetaData") == -1)
                return;

            // if there was any project data added in the xmlFile then proceed to add
            // the metadata of the sub project appropriately
            DataSet tmpMetaDataSet = new DataSet();
            // The same text is read a second time into a scratch DataSet with an inferred schema.
            // This captures tables and columns that the fixed schema lacks, such as the sub-schema
            // metadata.
            using (XmlReader xmlReader = CreateXmlReader(xmlContent))
            {
                tmpMetaDataSet.ReadXml(xmlReader, XmlReadMode.InferSchema);
            }

            foreach (DataTable tmpDt in tmpMetaDataSet.Tables)
            {
                // Check if the table already exists in the dataset:
                DataTable dt = DataSet.Tables[tmpDt.TableName];
                // A table the fixed schema lacks is copied whole. For an existing table, only the
                // columns it lacks are added.
                if (dt == null)
                {
                    CopyDataTable(tmpDt);
                }
                else
                {
                    foreach (DataColumn tmpDc in tmpDt.Columns)
                    {
                        DataColumn dc = dt.Columns[tmpDc.ColumnName];
                        if (dc == null)
                        {
                            CopyDataColumn(tmpDt, tmpDc);
                        }
                    }
                }
            }
        }

        protected void WriteXml(XmlTextWriter xmlWriter)
        {
            DataSet.AcceptChanges();
            // IgnoreSchema writes data only. The schema is always rebuilt from MetaDataCache when
            // a file is opened.
            DataSet.WriteXml(xmlWriter, XmlWriteMode.IgnoreSchema);
        }

        private static XmlReader CreateXmlReader(string xmlContent)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are rejected and no external resources are resolved while the library text is
            // parsed.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            return XmlReader.Create(new StringReader(xmlContent), settings);
        }

        private void CopyDataTable(DataTable table)
        {
            // The copy takes only column names, types and values, without keys or defaults.
            DataTable oDt = DataSet.Tables.Add(table.TableName);
            foreach (DataColumn dc in table.Columns)
            {
                DataColumn oDc = oDt.Columns.Add(dc.ColumnName, dc.DataType);
            }

            // Load mode suspends notifications and index upkeep while the rows are added.
            oDt.BeginLoadData();
            foreach (DataRow dr in table.Rows)
            {
                DataRow tmpDrNew = oDt.NewRow();
                foreach (DataColumn dc in table.Columns)
                {
                    tmpDrNew[dc.ColumnName] = dr[dc];
                }
                oDt.Rows.Add(tmpDrNew);
            }
            oDt.EndLoadData();
        }

        private void CopyDataColumn(DataTable tmpDt, DataColumn tmpDc)
        {
            DataTable oDt = DataSet.Tables[tmpDt.TableName];
            DataColumn oDc = oDt.Columns[tmpDc.ColumnName];
            if (oDc == null)
            {
                oDc = oDt.Columns.Add(tmpDc.ColumnName, tmpDc.DataType);
                // The added column keeps the default inferred for it.
                oDc.DefaultValue = tmpDc.DefaultValue;
            }

            oDt.BeginLoadData();
            // Rows are matched by position across the two reads. With 5 stored rows and 3 inferred
            // rows, only the first 3 stored rows are written.
            int nrOfRows = Math.Min(oDt.Rows.Count, tmpDt.Rows.Count);
            for (int i = 0; i < nrOfRows; i++)
            {
                DataRow oDr = oDt.Rows[i];
                DataRow tmpDr = tmpDt.Rows[i];
                oDr[oDc] = tmpDr[tmpDc];
            }
            oDt.EndLoadData();
        }

        private void SearchForNulls(DataSet dataSet)
        {
            foreach (DataTable dataTable in dataSet.Tables)
            {
                dataTable.BeginLoadData();

                foreach (DataRow dataRow in dataTable.Rows)
                {
                    for (int i = 0; i < dataTable.Columns.Count; i++)
                    {
                        DataColumn tableColumn = dataTable.Columns[i];

                        // Columns without an explicit default have DBNull.Value as DefaultValue,
                        // so their nulls stay null. Auto-increment and non-nullable columns are
                        // skipped.
                        if (!tableColumn.AutoIncrement
                            && tableColumn.AllowDBNull
                            && tableColumn.DefaultValue != null
                            && dataRow.IsNull(tableColumn))
                        {
                            // The column default replaces the null cell, so later reads see a
                            // typed value.
                            dataRow[tableColumn] = tableColumn.DefaultValue;
                        }
                    }
                }

                dataTable.EndLoadData();
            }
        }

        //------------------------------------------------- Private memebers

        private bool AcceptSchemaUpdate(Version schemaVersion)
        {
            // Without a question handler, the upgrade is accepted without asking.
            if (MessageQuestionHandler != null)
            {
                // The updater can decide that no prompt is needed by returning false, and the
                // upgrade then goes ahead unasked. A missing updater always leads to the prompt.
                if (SchemaUpdater == null || SchemaUpdater.PromptUserBeforeUpdateSchema(schemaVersion, Source))
                {
                    if (MessageQuestionHandler.ShowQuestion(TextManager.Current["libSchemaAboutToBeUpdated"]
                        , TextManager.Current["libEngineeringLibraries"], false) == MessageHandlerResult.Cancel)
                    {
                        // Only a Cancel answer declines the upgrade; any other answer accepts it.
                        return false;
                    }
                }
            }

            return true;
        }

        private void DeleteCollectionRows(int id, DataTable dataTable)
        {
            DataView dataView = new DataView(dataTable);
            // Column 1 links collection rows to their owner, so the filter selects this id's rows.
            dataView.RowFilter = string.Format(CultureInfo.InvariantCulture, "{0} = {1}", dataTable.Columns[1].ColumnName, id.ToString(CultureInfo.InvariantCulture));
            // Rows are deleted from the end, because each Delete removes the row from the filtered
            // view and shifts the indices after it.
            for (int i = dataView.Count - 1; i >= 0; i--)
            {
                dataView.Delete(i);
            }
            // Accepting removes the deleted rows for good, and it also accepts every other pending
            // change in this table.
            dataTable.AcceptChanges();
        }

        private void AddCollectionRows(DataSet ds)
        {
            for (int dataTableIndex = 0; dataTableIndex < ds.Tables.Count; dataTableIndex++)
            {
                DataTable sourceTable = ds.Tables[dataTableIndex];
                // Each source table must have a same-named table in the library DataSet.
                DataTable targetTable = DataSet.Tables[sourceTable.TableName];

                for (int sourceRowIndex = 0; sourceRowIndex < sourceTable.Rows.Count; sourceRowIndex++)
                {
                    DataRow sourceRow = sourceTable.Rows[sourceRowIndex];
                    DataRow targetRow = targetTable.NewRow();

                    // ParentID key must persist.
                    object idKeyValue = targetRow[0];
                    // When column 0 auto-increments, NewRow has already assigned a fresh key, and
                    // that key is kept. Otherwise the source key is copied.
                    if ((idKeyValue == null) || (idKeyValue == DBNull.Value))
                    {
                        targetRow[0] = idKeyValue = sourceRow[0];
                    }

                    // Copy all other fields.
                    for (int targetColumnIndex = 1; targetColumnIndex < sourceRow.Table.Columns.Count; targetColumnIndex++)
                    {
                        // The other columns are copied by position, using the source table's
                        // column count.
                        targetRow[targetColumnIndex] = sourceRow[targetColumnIndex];
                    }

                    targetTable.Rows.Add(targetRow);

                    // Check to make sure id for this row doesn't already exist.
                    if ((int)idKeyValue != (int)sourceRow[0])
                    {
                        // Change the key of the current row in the target table so we 
                        // don't have any conflicts.
                        DataRow existingTargetRow = sourceTable.Rows.Find(idKeyValue);
                        // Before the source row takes the new key, any other source row already
                        // holding that key is moved out of the way, so the source primary key
                        // stays unique. Example: source key 3 receives target key 10, and another
                        // source row with key 10 is first moved to a free random key.
                        if (existingTargetRow != null && (!ReferenceEquals(existingTargetRow, sourceRow)))
                        {
                            Random r = new Random();
                            int newIdKeyValue;

                            // Find one that's free.
                            do
                            {
                                // Candidate keys are drawn from the row count up to int.MaxValue
                                // until Find reports one as unused.
                                newIdKeyValue = r.Next(sourceTable.Rows.Count, int.MaxValue);
                            } while (sourceTable.Rows.Find(newIdKeyValue) != null);

                            existingTargetRow[0] = newIdKeyValue;
                        }

                        // The source row takes the library's key. Source rows that point to it can
                        // then link to the new key, as long as the source relations carry key
                        // updates.
                        sourceRow[0] = idKeyValue;
                    }
                }
            }

            // All pending changes in the whole library are accepted here, including earlier
            // deletions that Restore could otherwise still undo.
            DataSet.AcceptChanges();
        }

        private void AddMetaDataTable()
        {
            // The table name and attribute mapping give the HMIMetaData element with Guid,
            // DateModified, SchemaVersion and EngineeringLibraryType attributes that Open scans
            // for as text.
            DataTable metaData = DataSet.Tables.Add("HMIMetaData");

            DataColumn dataColumn = metaData.Columns.Add("Guid", typeof(string));

            // Map as attribute, not element.
            dataColumn.ColumnMapping = MappingType.Attribute;

            dataColumn = metaData.Columns.Add("DateModified", typeof(DateTime));
            dataColumn.ColumnMapping = MappingType.Attribute;

            dataColumn = metaData.Columns.Add("SchemaVersion", typeof(string));
            dataColumn.ColumnMapping = MappingType.Attribute;

            dataColumn = metaData.Columns.Add("EngineeringLibraryType", typeof(string));
            dataColumn.ColumnMapping = MappingType.Attribute;

        }

        private void AddDataRelation(DataColumn dc1, DataColumn dc2)
        {
            DataRelation dataRelation = DataSet.Relations.Add(dc1, dc2);
            // The relation is named by joining the two table names, for example HMIModelingElement
            // followed by the support table's name.
            dataRelation.RelationName = string.Format(CultureInfo.InvariantCulture, "{0}{1}", dc1.Table.TableName, dc2.Table.TableName);
            // Cascading updates and deletes let key changes and Delete reach every child row.
            dataRelation.ChildKeyConstraint.UpdateRule =
            dataRelation.ChildKeyConstraint.DeleteRule = Rule.Cascade;
            // Cascading accept and reject let Restore bring child rows back together with their
            // parent.
            dataRelation.ChildKeyConstraint.AcceptRejectRule = AcceptRejectRule.Cascade;
        }

        private DataTable AddModelingElementDataTable()
        {
            DataTable modelingElementDataTable = DataSet.Tables.Add("HMIModelingElement");
            DataColumn primaryKey = modelingElementDataTable.Columns.Add("Id", typeof(int));
            modelingElementDataTable.PrimaryKey = new DataColumn[] { primaryKey };
            primaryKey.AutoIncrement = true;
            // Ids start at 1 and grow by 1. NewModelingElementDataRow passes null for Id so that
            // the table fills it in.
            primaryKey.AutoIncrementSeed = primaryKey.AutoIncrementStep = 1;

            modelingElementDataTable.Columns.Add("LibraryElementType", typeof(int));
            // ParentID is nullable, and DBNull marks a top-level element.
            modelingElementDataTable.Columns.Add("ParentID", typeof(int));

            return modelingElementDataTable;
        }

        private DataTable AddSupportElementTypeDataTable(MetaDataCache.SupportElementTypeRow supportElementTypeRow)
        {
            // These are the field definitions of the support element type, and they decide the
            // table's columns.
            MetaDataCache.SupportElementFieldTypeRow[] supportElementFieldTypeRows = supportElementTypeRow.GetSupportElementFieldTypeRows();

            //Create a datatable that will correspond to the SupportElement that was built from metadata (i.e. the type of element)
            DataTable dataTable = new DataTable(supportElementTypeRow.Name);
            dataTable.Locale = CultureInfo.InvariantCulture;
            // The table is named after the support element type and must be added right after the
            // modeling table so that it lands at index 1.
            DataSet.Tables.Add(dataTable);

            //Add all common fields
            DataColumn primaryKey = dataTable.Columns.Add("Id", typeof(int));
            // The Id is not auto-increment here; each row copies the Id of its modeling row.
            dataTable.PrimaryKey = new DataColumn[] { primaryKey };
            dataTable.Columns.Add("Guid", typeof(string));
            dataTable.Columns.Add("DateModified", typeof(DateTime));


            //First extract all of the top level fields (with no parent)
            IList fieldTypeRows = new ArrayList(supportElementFieldTypeRows.Length);
            for (int i = 0; i < supportElementFieldTypeRows.Length; i++)
            {
                MetaDataCache.FieldTypeRow fieldTypeRow = supportElementFieldTypeRows[i].FieldTypeRow;
                // Fields that belong to an enumerated member are left out here. They go into that
                // member's own table through LoadEnumeratedType.
                if (fieldTypeRow.EnumeratedTypeMemberParentID == 0)
                    fieldTypeRows.Add(fieldTypeRow);
            }

            //Now create DataColumns or tables for these so they know what to do with collections or enumerated types later.
            MetaDataCache.FieldTypeRow[] fieldTypes = new MetaDataCache.FieldTypeRow[fieldTypeRows.Count];
            fieldTypeRows.CopyTo(fieldTypes, 0);
            LoadFieldTypes(dataTable, fieldTypes);

            return dataTable;
        }

        private void LoadFieldTypes(DataTable dataTable, MetaDataCache.FieldTypeRow[] fieldTypes)
        {
            for (int i = 0; i < fieldTypes.Length; i++)
            {
                FieldDataType fieldDataType = (FieldDataType)fieldTypes[i].FieldDataType;
                // The helper decides the column or table name for each field.
                string fieldName = _MetaHelper.GetFieldName(fieldTypes[i]);

                //Check if is a collection--in this case create a new table that will represent the data.
                if (fieldDataType == FieldDataType.Collection)
                {
                    // A collection field becomes its own table instead of a column.
                    DataTable collectionTable = LoadCollectionType(fieldTypes[i]);
                    if (collectionTable != null)
                    {
                        // The link runs from this table's key to the collection's ParentRowID,
                        // column 1.
                        AddDataRelation(dataTable.Columns[0], collectionTable.Columns[1]);
                    }
                    continue;
                }

                //Add the column
                DataColumn dataColumn = dataTable.Columns.Add(fieldName, TypeLibrary.TypeFromFieldDataType(fieldDataType));

                //Set the default value
                object value = TypeLibrary.DeserializeFromString(fieldDataType, fieldTypes[i].DefaultValue);
                // When the stored default text yields null, the type's own default is used
                // instead.
                if (value == null)
                    value = TypeLibrary.DefaultValueFor(fieldDataType);

                dataColumn.DefaultValue = value;

                //Check for Enumerateds. Note that these extra tables are child tables used for that fields support.
                if (fieldDataType == FieldDataType.Enumerated)
                {
                    // An enumerated field still gets its column, and each of its members also gets
                    // a child table keyed by the owner's key.
                    LoadEnumeratedType(dataTable.Columns[0], fieldTypes[i]);
                }
            }
        }

        /// <remarks>
        /// Note that these extra tables are child tables used for that fields support.
        /// </remarks>
        private void LoadEnumeratedType(DataColumn ownerColumn,
                                       MetaDataCache.FieldTypeRow fieldType)
        {
            DataView dataView = new DataView(fieldType.Table);
            // The view over all field types is sorted by parent member, so each member's fields
            // can be found by key.
            dataView.Sort = "EnumeratedTypeMemberParentID";

            //Create new tables that represent the fields in the enumerated.
            MetaDataCache.EnumeratedTypeMemberRow[] enumeratedTypeMemberRows = fieldType.GetEnumeratedTypeMemberRows();

            for (int i = 0; i < enumeratedTypeMemberRows.Length; i++)
            {
                DataRowView[] dataRowViews = dataView.FindRows(enumeratedTypeMemberRows[i].EnumeratedTypeMemberID);

                MetaDataCache.FieldTypeRow[] fieldTypes =
                    new MetaDataCache.FieldTypeRow[dataRowViews.Length];

                for (int j = 0; j < fieldTypes.Length; j++)
                {
                    fieldTypes[j] =(MetaDataCache.FieldTypeRow)(dataRowViews[j].Row); 
                }
                
                // Member tables are named after the member. Member names must therefore be unique
                // across the DataSet, because Tables.Add rejects a duplicate name.
                DataTable dataTable = new DataTable(enumeratedTypeMemberRows[i].Name);
                dataTable.Locale = CultureInfo.InvariantCulture;
                dataTable.PrimaryKey = new DataColumn[] { dataTable.Columns.Add("Id", typeof(int)) };
                DataSet.Tables.Add(dataTable);
                // The member row shares its owner's key, linked from column 0 of the owning table
                // to Id.
                AddDataRelation(ownerColumn, dataTable.Columns["Id"]);
                // Recursion adds the member's own fields, which may be collections or further
                // enumerated fields.
                LoadFieldTypes(dataTable, fieldTypes);
            }
        }

        private DataTable LoadCollectionType(MetaDataCache.FieldTypeRow fieldType)
        {
            //Find all of the fieldTypes which are a child of this collection
            DataView dataView = new DataView(fieldType.Table);
            dataView.Sort = "CollectionFieldTypeID";
            // The child fields of this collection are those whose CollectionFieldTypeID equals its
            // FieldTypeID.
            DataRowView[] dataRowViews = dataView.FindRows(fieldType.FieldTypeID);
            MetaDataCache.FieldTypeRow[] fieldTypes = new MetaDataCache.FieldTypeRow[dataRowViews.Length];

            for (int i = 0; i < fieldTypes.Length; i++)
            {
                fieldTypes[i] = (MetaDataCache.FieldTypeRow)(dataRowViews[i].Row); 
            }

            string fieldName = _MetaHelper.GetFieldName(fieldType);
            //If the collection table doesn't already exist....
            DataTable collectionDataTable;
            if (DataSet.Tables[fieldName] == null)
            {
                collectionDataTable = new DataTable(fieldName);
                collectionDataTable.Locale = CultureInfo.InvariantCulture;
                //Add a primary key to the collection that has an autoincrementer to make sure it gets unique keys.
                DataColumn primaryKey = collectionDataTable.Columns.Add("RowID", typeof(int));
                collectionDataTable.PrimaryKey = new DataColumn[] { primaryKey };
                primaryKey.AutoIncrement = true;
                // Row keys start at 1 and are assigned by the table, which keeps them unique
                // within the collection.
                primaryKey.AutoIncrementSeed = primaryKey.AutoIncrementStep = 1;
                // ParentRowID, column 1, holds the key of the owning row; GetCollectionValue and
                // DeleteCollectionRows filter on it.
                collectionDataTable.Columns.Add("ParentRowID", typeof(int));

                DataSet.Tables.Add(collectionDataTable);
                // The collection's child fields may be collections themselves; those are nested
                // through their own ParentRowID pointing at RowID.
                LoadFieldTypes(collectionDataTable, fieldTypes);
            }
            else
            {
                //We've found a top level-collection (one that has a parentfield of 0), so it has already been made--don't make it again,
                //but we still want to provide a lookup on the parentrowid column later from the main table.
                if (fieldType.CollectionFieldTypeID != 0)
                {
                    // An existing nested collection table is reused, and the null return tells
                    // LoadFieldTypes to add no second relation.
                    collectionDataTable = null;
                }
                else
                {
                    // Two top-level collections with the same name are rejected.
                    throw new ApplicationException(TextManager.Current["hdl.error.TopLevelCollectionFieldAlreadyDefined"]);
                }
            }
            return collectionDataTable;
        }

        private DataRow NewModelingElementDataRow(LibraryElementType type)
        {
            // The null Id lets auto-increment assign the key, and DBNull places the element at top
            // level.
            return ModelingElementDataTable.Rows.Add(
                new object[] { null, type, DBNull.Value }
            );
        }

        private void CopyChildRows(DataRow dataRow, DataRow newDataRow)
        {
            // Starts with the modeling table's relation to the support table, then recurses into
            // the support row's collection and member tables.
            foreach (DataRelation dataRelation in dataRow.Table.ChildRelations)
            {
                foreach (DataRow childRow in dataRow.GetChildRows(dataRelation))
                {
                    DataTable childTable = dataRelation.ChildTable;
                    DataRow newChildRow = childTable.NewRow();
                    // Auto-increment keys are left to the table; the link column takes the new
                    // parent's key.
                    foreach (DataColumn dataColumn in childTable.Columns)
                    {
                        if (!dataColumn.AutoIncrement)
                        {
                            newChildRow[dataColumn] = childRow[dataColumn];
                        }
                    }

                    // The link column is set after the copy loop so that it overrides the old key.
                    // For example, when element 4 is copied to 9, its support row first takes Id 4
                    // from the loop and then 9.
                    newChildRow[dataRelation.ChildColumns[0]] = newDataRow[dataRelation.ParentColumns[0]];
                    // The row is added before recursing, so an auto-increment key is already
                    // assigned when its own children are copied.
                    childTable.Rows.Add(newChildRow);
                    CopyChildRows(childRow, newChildRow);
                }
            }
        }

        private DataRow NewSupportElementTypeDataRow(int id)
        {
            // A reference created without details gets a new Guid and today's local date.
            return NewSupportElementTypeDataRow(id, Guid.NewGuid(), DateTime.Today);
        }

        private DataRow NewSupportElementTypeDataRow(int id, Guid guid, DateTime dateTime)
        {
            DataTable supportElementDataTable = DataSet.Tables[1];
            DataRow dataRow = supportElementDataTable.NewRow();
            // The support row reuses the modeling row's Id, which therefore must already exist.
            dataRow[0] = id;
            dataRow["Guid"] = guid;
            dataRow["DateModified"] = dateTime;
            supportElementDataTable.Rows.Add(dataRow);
            return dataRow;
        }

        private DataTable GetDataTableForFieldNamed(string name)
        {
            // Collect supportElementTypeRow
            MetaDataCache.SupportElementTypeRow supportElementTypeRow = MetaDataCache.SupportElementType[0];

            MetaDataCache.FieldTypeRow fieldTypeRow;
            // Only the first support element type is consulted; a name not found there is looked
            // up among collection fields.
            MetaDataCache.SupportElementFieldTypeRow supportElementFieldTypeRow = MetaDataCache.SupportElementFieldType.FindBySupportElementTypeIDName(
                supportElementTypeRow.SupportElementTypeID,
                name);
            
            if (supportElementFieldTypeRow == null)
            {
                DataView collectionFieldTypeView = MetaDataCache.CollectionFieldType.DefaultView;
                // Sort is set on the table's shared DefaultView, so other users of that view see
                // the same ordering.
                collectionFieldTypeView.Sort = "Name";
                
                // Find returns -1 for an unknown name, and the indexer below then throws, so the
                // name must be a defined field.
                int index = collectionFieldTypeView.Find(name);

                fieldTypeRow = ((MetaDataCache.CollectionFieldTypeRow)collectionFieldTypeView[index].Row).FieldTypeRow;
            }
            else 
            {
                fieldTypeRow= supportElementFieldTypeRow.FieldTypeRow;
            }

            if (fieldTypeRow.FieldDataType == (int)FieldDataType.Collection)
            {
                // A collection field's rows live in the table named after the field.
                return DataSet.Tables[_MetaHelper.GetFieldName(fieldTypeRow)];
            }
            else if (fieldTypeRow.EnumeratedTypeMemberParentID != 0)
            {
                MetaDataCache.EnumeratedTypeMemberRow enumeratedTypeMemberRow =
                    MetaDataCache.EnumeratedTypeMember.FindByEnumeratedTypeMemberID(fieldTypeRow.EnumeratedTypeMemberParentID);
                // A field of an enumerated member lives in the table named after that member.
                return DataSet.Tables[enumeratedTypeMemberRow.Name];
            }
            else if (fieldTypeRow.CollectionFieldTypeID != 0)
            {
                MetaDataCache.FieldTypeRow collectionFieldTypeRow =
                    MetaDataCache.FieldType.FindByFieldTypeID(fieldTypeRow.CollectionFieldTypeID);
                MetaDataCache.SupportElementFieldTypeRow tmpSupportElementFieldTypeRow =
                    collectionFieldTypeRow.GetSupportElementFieldTypeRows()[0];
                // A field inside a collection lives in the table named after the collection's
                // first support-element field.
                return DataSet.Tables[tmpSupportElementFieldTypeRow.Name];
            }
            else
            {
                // Any other field is a column of the support-element table.
                return DataSet.Tables[1];
            }
        }

        private DataView MainTableDataView
        {
            get
            {
                if (mainTableDataView == null)
                {
                    mainTableDataView = new DataView(ModelingElementDataTable);
                    // Sorting by ParentID is what lets FindRows return top-level elements and
                    // children by parent key.
                    MainTableDataView.Sort = "ParentID";
                }

                return mainTableDataView;
            }
        }

        private DataView SupportElementTableDataView
        {
            get
            {
                if (supportElementTableDataView == null)
                {
                    supportElementTableDataView = new DataView(SupportElementDataTable);
                    // Sorting by Guid lets Find and GetID look an element up by its Guid text.
                    SupportElementTableDataView.Sort = "Guid";
                }

                return supportElementTableDataView;
            }
        }

        private IXmlEngineeringLibrarySchemaUpdater SchemaUpdater
        {
            get { return schemaUpdater; }
        }
        //======================================================== Data Members

        private DataSet dataSet;
        /// <summary>
        /// The cached row and both views point into dataSet, and Close clears them all together.
        /// </summary>
        private DataRow metaDataRow;
        private DataView mainTableDataView;
        private DataView supportElementTableDataView;
        private GenericEngineeringLibraryMetaDataHelper _MetaHelper;
        private IXmlEngineeringLibrarySchemaUpdater schemaUpdater;

        //------------------------------------------------- Abstract Methods
        protected abstract IField NewEngineeringLibraryField(IFieldType fieldType);

        /// <summary>
        /// Subclasses create the field type for fieldTypeId, placed under the given enumerated
        /// member and collection field type.
        /// </summary>
        protected abstract IFieldType NewEngineeringLibraryFieldType(int fieldTypeId,
                                                                    IEnumeratedTypeMember parentEnumeratedTypeMember,
                                                                    IFieldType parentCollectionFieldType);

    }//end of Class XmlEngineeringLibraryDataBrokerBase
}
