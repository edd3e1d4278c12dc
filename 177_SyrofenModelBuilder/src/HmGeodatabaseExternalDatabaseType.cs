/*
 * Reads ArcGIS geodatabase feature classes into the model builder and writes model data back to
 * them. Opening a link walks from workspace to feature dataset to feature class, and every read
 * pass runs one cursor over the class, keeping only rows whose subtype matches the table link. The
 * read passes produce node coordinates, pipe vertex lists, first polygon rings, or a DataTable.
 * WriteDataTable updates or deletes existing features by key, then inserts the remaining table
 * rows. Shared state links calls together: GetFeatureWorkspace sets the ArcSDE flag,
 * GetFeatureClass records the opened feature dataset, and geometry scratch objects live until
 * ReleaseComGeometryClasses.
 */
namespace Syrofen.ModelBuilder
{
    using ESRI.ArcGIS.Catalog;
    using ESRI.ArcGIS.CatalogUI;
    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.ArcGIS.Geometry;
    using IField = ESRI.ArcGIS.Geodatabase.IField;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using Syrofen.Support.User;
    using Syrofen.ModelBuilder.Support;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// External database type backed by an ArcGIS workspace. Every COM cursor and feature class it
    /// opens is released with ReleaseComObject before the method that opened it returns.
    /// </summary>
    public class HmGeodatabaseExternalDatabaseType : HmSpatialExternalDatabaseType
    {
        /// <summary>
        /// Scratch point reused while writing point shapes; the PointClass property replaces it on
        /// each read.
        /// </summary>
        IPoint m_PointClass;
        /// <summary>
        /// Scratch polyline reused while writing line shapes; the PolylineClass property replaces
        /// it on each read.
        /// </summary>
        IPointCollection m_PolylineClass;
        /// <summary>
        /// Scratch polygon reused while writing area shapes; the PolygonClass property replaces it
        /// on each read.
        /// </summary>
        IPointCollection m_PolygonClass;
        /// <summary>
        /// Host editing helper; when it reports an active edit session, WriteDataTable wraps its
        /// work in one undoable action.
        /// </summary>
        ISyrofenArcGisHelper m_ArcGisHelper;
        /// <summary>
        /// Set to true by GetFeatureWorkspace when the opened workspace is a remote database;
        /// nothing here sets it back to false, so it stays true for this instance once set. It
        /// decides IsZeroLengthGeometryAllowed.
        /// </summary>
        bool m_IsArcSDE;
        /// <summary>
        /// Feature dataset opened by the latest GetFeatureClass call that named one;
        /// IsPartOfGeometricNetwork reads it, so that call has to come first.
        /// </summary>
        IFeatureDataset m_FeatureDataSet;

        #region Constructors

        /// <summary>
        /// Passes the identity, label, extension and connection string to the base type and keeps
        /// the ArcGIS helper for edit-session handling in WriteDataTable.
        /// </summary>
        public HmGeodatabaseExternalDatabaseType(HmEnumExternalDatabaseTypes aenumid, ISyrofenArcGisHelper arcGisHelper, string alabel, string aextension, string aconnectionString)
            : base(aenumid, alabel, aextension, aconnectionString)
        {
            m_ArcGisHelper = arcGisHelper;
        }

        #endregion

        #region HmExternalDatabaseType overrides

        public override string DatabaseNameFor(IExternalDatabaseLink aexdblink)
        {
            // The data source is a path, so the name is its last segment without extension; a
            // geodatabase path ending in "Water.gdb" gives "Water".
            return System.IO.Path.GetFileNameWithoutExtension(aexdblink.ExternalDataSource);
        }
        public override GeometryPointDictionary GetNodeGeometryMap(IExternalTableLink atablelink,
                                                                   IDatabaseRecordAccessor databaseAccessor,
                                                                   IExternalDatabaseLink aexdblink)
        {
            // Maps each feature OID to its point coordinates, Z included.
            GeometryPointDictionary geometryMap = new GeometryPointDictionary();
            IFeatureClass featureClass = GetFeatureClass(aexdblink, atablelink.Label);
            // The second argument asks for a recycling cursor, which reuses one feature object per
            // row. Each coordinate is therefore copied into a new ModelBuilderCoordinates before
            // NextFeature is called again.
            IFeatureCursor featureCursor = featureClass.Search(null, true);
            IFields fields = featureClass.Fields;
            IFeature feature;
            while ((feature = featureCursor.NextFeature()) != null)
            {
                IRowSubtypes subtype = (IRowSubtypes)feature;
                // A feature class with subtypes can back several table links, so only rows whose
                // subtype code matches this link are used.
                if (RowAppliesToTableLink(subtype, atablelink))
                {
                    // Pumps the Windows message queue on each matching row so the UI stays
                    // responsive during long scans.
                    Application.DoEvents();
                    IPoint shape = (IPoint)feature.Shape;
                    // Features with a null or empty shape are skipped, so they get no entry in the
                    // map.
                    if (shape != null && !shape.IsEmpty)
                    {
                        ModelBuilderCoordinates point = new ModelBuilderCoordinates(shape.X, shape.Y, shape.Z);
                        geometryMap.Add(feature.OID, point);
                    }
                }
            }
            ReleaseComObject(featureCursor);
            featureCursor = null;

            ReleaseComObject(featureClass);
            featureClass = null;
            return geometryMap;
        }
        public override GeometryPolylineDictionary GetPipeGeometryMap(IExternalTableLink atablelink,
                                                                      IDatabaseRecordAccessor databaseAccessor,
                                                                      IExternalDatabaseLink aexdblink)
        {
            // Pipes are collected as OID to 2D vertex lists; the adapter on return exposes them as
            // a GeometryPolylineDictionary.
            ChunkyDictionary<object, ArrayList> pipeGeometryMap = NewPolylineDictionary();
            IFeatureClass featureClass = GetFeatureClass(aexdblink, atablelink.Label);
            IFeatureCursor featureCursor = featureClass.Search(null, true);
            IFields fields = featureClass.Fields;
            IFeature feature;
            while ((feature = featureCursor.NextFeature()) != null)
            {
                IRowSubtypes subtype = (IRowSubtypes)feature;
                if (RowAppliesToTableLink(subtype, atablelink))
                {
                    Application.DoEvents();
                    IPointCollection shape = (IPointCollection)feature.Shape;
                    if (shape != null)
                    {
                        bool isPipeFragmented;
                        // Multi-part shapes are joined into one vertex list. The out flag records
                        // whether the parts could not be joined into one continuous line, and it
                        // is stored per OID through SetPipeGeometryIsFragmented.
                        ModelBuilderCoordinatesList points = GetPointsAndFragmentedStatusFromGeometry(shape, out isPipeFragmented);
                        pipeGeometryMap[feature.OID] = points.ToGeometryPoint2DArrayList();
                        SetPipeGeometryIsFragmented(feature.OID, isPipeFragmented);
                    }
                }
            }
            ReleaseComObject(featureCursor);
            featureCursor = null;

            ReleaseComObject(featureClass);
            featureClass = null;
            return new GeometryPolylineDictionaryAdapter(pipeGeometryMap);
        }
        public override IDictionary GetPolygonGeometryMap(IExternalTableLink atablelink,
                                                          IDatabaseRecordAccessor databaseAccessor,
                                                          IExternalDatabaseLink aexdblink)
        {
            // Maps each feature OID to the 2D vertices of its polygon.
            Hashtable polygonGeometryMap = new Hashtable();
            IFeatureClass featureClass = GetFeatureClass(aexdblink, atablelink.Label);
            IFeatureCursor featureCursor = featureClass.Search(null, true);
            IFields fields = featureClass.Fields;
            IFeature feature;
            while ((feature = featureCursor.NextFeature()) != null)
            {
                IRowSubtypes subtype = (IRowSubtypes)feature;
                if (RowAppliesToTableLink(subtype, atablelink))
                {
                    Application.DoEvents();
                    IGeometryCollection shape = (IGeometryCollection)feature.Shape;
                    ISegmentCollection segmentCollection = null;
                    if (shape != null)
                    {
                        // Only the first part, geometry 0, is read, so a polygon with several
                        // rings or islands gives the vertices of its first ring only.
                        segmentCollection = (ISegmentCollection)shape.get_Geometry(0);
                    }
                    if (segmentCollection != null)
                    {
                        // The ring's segment collection is cast to a point collection so its
                        // vertices can be walked; vertices carry X and Y only.
                        polygonGeometryMap[feature.OID] = GetPointsFromGeometry((IPointCollection)segmentCollection);
                    }
                }
            }
            ReleaseComObject(featureCursor);
            featureCursor = null;
            ReleaseComObject(featureClass);
            featureClass = null;
            return polygonGeometryMap;
        }
        public override DataTable GetDataTable(IExternalTableLink atablelink,
                                               IExternalDatabaseLink aexdblink,
                                               bool getAllColumns)
        {
            // When the base type reports this link's table as cached, the stored table is returned
            // without opening the geodatabase.
            if (IsTableCached(atablelink))
            {
                return m_CachedTable;
            }

            DataTable tableData = SupportLibrary.NewDataTable(atablelink.Label);

            IFeatureClass featureClass = GetFeatureClass(aexdblink, atablelink.Label);

            int OIDFieldIndexInFeatureClass = featureClass.Fields.FindField(featureClass.OIDFieldName);
            IField fieldOID = featureClass.Fields.get_Field(OIDFieldIndexInFeatureClass);
            // The OID field's alias becomes the link's geometry key, which ties table rows to the
            // OID keys of the geometry maps built above.
            atablelink.GeometryKeyField = fieldOID.AliasName;

            string prefix = atablelink.HasSubtype ? ((HmGeodatabaseExternalTableLink)atablelink).SubtypeString : atablelink.Label;

            string autoGeneratedLabel;
            // The shape column holds this localized shape-type text instead of geometry. Every
            // type other than polyline, polygon included, gets the point text.
            switch (featureClass.ShapeType)
            {
                case esriGeometryType.esriGeometryPoint:
                    autoGeneratedLabel = TextManager.Current["MBPointShapeType"];
                    break;
                case esriGeometryType.esriGeometryPolyline:
                    autoGeneratedLabel = TextManager.Current["MBPolylineShapeType"];
                    break;
                default:
                    autoGeneratedLabel = TextManager.Current["MBPointShapeType"];
                    break;
            }

            // If we're not getting all columns and there is a WHERE clause defined, then make it get all columns
            if (!getAllColumns && atablelink.UseWhereClause && !string.IsNullOrEmpty(atablelink.WhereClause))
            {
                getAllColumns = true;
            }

            // GetDataColumns and GetFieldsToLoad apply the same test (all columns, mapped alias,
            // or geometry field), so the n-th table column matches the n-th loaded field index.
            // With fields OID, Shape, Name, Diam, only Diam mapped and getAllColumns false, the
            // columns are Shape, Diam, Label and the field indexes are 1 and 3.
            foreach (DataColumn tableColumn in GetDataColumns(featureClass, atablelink, getAllColumns))
            {
                tableData.Columns.Add(tableColumn);
            }
            IFeatureCursor featureCursor = featureClass.Search(null, true);
            IFields fields = featureClass.Fields;

            int shapeFieldIndex = -1;
            // Only the first geometry field found is taken as the shape field; it stays -1 when
            // the class has none.
            for (int i = 0; i < fields.FieldCount; i++)
            {
                if (fields.get_Field(i).Type == esriFieldType.esriFieldTypeGeometry)
                {
                    shapeFieldIndex = i;
                    break;
                }
            }

            List<int> fieldsToLoad = GetFieldsToLoad(atablelink, fields, getAllColumns, shapeFieldIndex);
            int columnCount = tableData.Columns.Count;
            tableData.BeginLoadData();
            IFeature feature;
            while ((feature = featureCursor.NextFeature()) != null)
            {
                IRowSubtypes subtype = (IRowSubtypes)feature;
                if (RowAppliesToTableLink(subtype, atablelink))
                {
                    Application.DoEvents();
                    // The array covers every column, label column included. Its last slot stays
                    // null here and is filled after the row loads.
                    object[] items = new object[columnCount];
                    string autogeneratedLabelField = GetLabelForFeature(prefix, feature);

                    for (int fieldIndex = 0; fieldIndex < fieldsToLoad.Count; fieldIndex++)
                    {
                        int dataLoadIndex = fieldsToLoad[fieldIndex];
                        if (dataLoadIndex == shapeFieldIndex)
                        {
                            // The shape column gets the shape-type text, because a geometry value
                            // does not fit a string column.
                            items[fieldIndex] = autoGeneratedLabel;
                            continue;
                        }
                        items[fieldIndex] = feature.get_Value(dataLoadIndex);
                    }
                    // LoadDataRow with false adds the row without accepting it; AcceptChanges
                    // below then marks all loaded rows as unchanged.
                    DataRow tableRow = tableData.LoadDataRow(items, false);
                    // The per-feature label is built from the prefix and OID, for example prefix
                    // "Pipes" with OID 12, through the MBAutoGeneratedLabelField text.
                    tableRow[HmExternalDatabaseLibrary.LabelField] = autogeneratedLabelField;
                }
            }
            tableData.AcceptChanges();
            tableData.EndLoadData();

            ReleaseComObject(featureCursor);
            featureCursor = null;

            ReleaseComObject(featureClass);
            featureClass = null;
            return tableData;
        }
        public override bool TestConnection(IExternalDatabaseLink aexdblink)
        {
            // An empty data source counts as a successful test, since nothing has been configured
            // yet.
            if (aexdblink.ExternalDataSource.Length == 0)
            {
                return true;
            }
            bool retval = true;
            try
            {
                // Opening the workspace is the whole test; any exception it throws turns the
                // result to false, and the workspace itself is not used.
                IFeatureWorkspace workspace = GetFeatureWorkspace(aexdblink);
            }
            catch
            {
                retval = false;
            }
            return retval;
        }
        public override ArrayList GetTableLinks(IExternalDatabaseLink aexdblink)
        {
            ArrayList tableLinks = new ArrayList();
            // With no data source there are no table links, and an empty list is returned.
            if (aexdblink.ExternalDataSource.Length == 0)
            {
                return tableLinks;
            }
            IFeatureWorkspace workspace = GetFeatureWorkspace(aexdblink);

            // The link keeps its feature class names as one comma-delimited string, as
            // BrowseForFeatureClasses writes it.
            string[] tableNames = HmStringLibrary.FromDelimitedString(aexdblink.ArcGisDatasetName, ',');
            foreach (string tableName in tableNames)
            {
                IFeatureClass featureClass = null;

                try
                {
                    // A name that cannot be opened leaves featureClass null and is skipped, so the
                    // result has entries only for classes that opened.
                    featureClass = GetFeatureClass(workspace, aexdblink, tableName);
                }
                catch { } //Swallow exceptions when connecting to dataset -- probably just not in workspace.

                if (featureClass != null)
                {
                    // Each class adds one link per subtype, or a single link when it has none.
                    tableLinks.AddRange(GetTableLinksFor(featureClass));
                }
            }
            return tableLinks;
        }
        public override void WriteDataTable(IExternalTableLink tableLink,
                                            IExternalDatabaseLink aexdblink,
                                            DataTable newTable,
                                            IStatusResultTracker statusManager, IProgressIndicator progress)
        {
            // Inside an active edit session, all deletes, updates and inserts below fall into one
            // undoable action; the outer finally closes it even when an exception escapes.
            if (m_ArcGisHelper.IsEditting)
            {
                m_ArcGisHelper.StartUndoableAction();
            }
            try
            {
                string tableName = tableLink.Label;
                IFeatureClass featureClass = GetFeatureClass(aexdblink, tableName);
                IQueryFilter queryFilter = new QueryFilterClass();
                // An update cursor with an empty filter visits every feature, and its
                // DeleteFeature and UpdateFeature act on the current row. The false argument asks
                // for a non-recycling cursor.
                IFeatureCursor featureCursor = featureClass.Update(queryFilter, false);
                // Has to run after GetFeatureClass, which records the feature dataset this check
                // reads.
                bool partOfGeometricNetwork = IsPartOfGeometricNetwork(tableLink);
                bool hasAlreadyWarnedAboutInabilityToUpdateJunctionGeometry = false;
                try
                {
                    string typeName;
                    // The subtype name doubles as the type name for subtype links; otherwise the
                    // class name is used.
                    if (tableLink.HasSubtype)
                    {
                        HmGeodatabaseExternalTableLink atl = (HmGeodatabaseExternalTableLink)tableLink;
                        typeName = atl.SubtypeString;
                    }
                    else
                    {
                        typeName = tableName;
                    }

                    IFields fields = featureClass.Fields;
                    IFeature feature;
                    esriGeometryType shapeType = featureClass.ShapeType;
                    int shapeFieldIndex = -1;
                    int keyFieldIndex = -1;
                    // For each of the geodatabase features
                    #region DATA GATHERING
                    for (int i = 0; i < fields.FieldCount; i++)
                    {
                        IField field = fields.get_Field(i);
                        if (field.Type == esriFieldType.esriFieldTypeGeometry)
                        {
                            shapeFieldIndex = i;
                        }
                        // Since we're not guaranteed to know if this is indeed the same as the joinField, we'll look for it.
                        else if (string.Compare(field.AliasName, tableLink.KeyField, false, CultureInfo.InvariantCulture) == 0)
                        {
                            keyFieldIndex = i;
                        }
                    }
                    // Without a key field nothing can be matched. Returning here skips all writes
                    // but still runs both finally blocks, so COM objects are released and any undo
                    // action is closed.
                    if (keyFieldIndex < 0)
                    {
                        return;
                    }
                    IField keyField = fields.get_Field(keyFieldIndex);
                    // Read once, because a read-only key such as an OID cannot be set on new
                    // features, so inserts are refused below.
                    bool isKeyFieldEditable = keyField.Editable;
                    while ((feature = featureCursor.NextFeature()) != null)
                    {
                        // If the row is appropriate to deal with.
                        IRowSubtypes subtype = (IRowSubtypes)feature;
                        if (RowAppliesToTableLink(subtype, tableLink))
                        {
                            Application.DoEvents();
                            object keyValue = feature.get_Value(keyFieldIndex);
                            int newRowLocation;
                            // Looks up the data table row with this feature's key and its
                            // position. The position is used to remove the row once it has been
                            // written.
                            DataRow newRow = SupportLibrary.FindRowWithKeyValue(newTable, keyValue, tableLink.KeyField, out newRowLocation);
                            if (newRow == null)
                            {
                                // If this row is no longer in the table, delete it from the geodatabase.
                                featureCursor.DeleteFeature();
                            }
                            else
                            {
                                // Otherwise update the DB fields and shape with those of the data table.
                                WriteOutFieldLinkData(fields, tableLink, feature, newRow);
                                // Geometry of existing features in a geometric network is left
                                // untouched, and the status tracker gets one warning per call
                                // however many features are affected.
                                if (!partOfGeometricNetwork)
                                {
                                    WriteOutGeometryData(tableLink, keyValue, feature,
                                                         shapeFieldIndex, newRowLocation,
                                                         shapeType, statusManager);
                                }
                                else if (!hasAlreadyWarnedAboutInabilityToUpdateJunctionGeometry)
                                {
                                    statusManager.AddSimpleStatusResult(SyncResult.SyncOutUnableToUpdateGeometryForGeometricNetwork,
                                                                        -1,
                                                                        tableLink.Label);
                                    hasAlreadyWarnedAboutInabilityToUpdateJunctionGeometry = true;
                                }
                                featureCursor.UpdateFeature(feature);
                                // Removing the matched row changes newTable itself. After this
                                // loop it holds only rows with no feature yet, and those are
                                // inserted next.
                                newTable.Rows.RemoveAt(newRowLocation);
                            }
                        }
                    }
                    #endregion DATA GATHERING
                    //
                    // For each of the remaining records in the table, insert them into the geodatabase
                    #region INITIALIZE DATA READY TO MODIFY GEODATABASE
                    bool hasSubtype = tableLink.HasSubtype;
                    // Subtype code given to each newly created feature so it falls under this
                    // link; 0 when the link has no subtype.
                    int SubtypeCode = hasSubtype ? ((HmGeodatabaseExternalTableLink)tableLink).SubtypeCode : 0;

                    #endregion INITIALIZE DATA READY TO MODIFY GEODATABASE
                    #region MODIFY GEODATABASE

                    // Rows still left here had no matching feature, so each becomes a new feature
                    // unless it is marked deleted.
                    for (int dataTableIndex = 0; dataTableIndex < newTable.Rows.Count; dataTableIndex++)
                    {
                        DataRow domainRow = newTable.Rows[dataTableIndex];
                        if (domainRow.RowState == DataRowState.Deleted)
                        {
                            continue;
                        }
                        object keyValue = domainRow[tableLink.KeyField];
                        // When the key field cannot be edited, the new feature could not carry the
                        // row's key. A status result is recorded for each such row and no feature
                        // is created.
                        if (!isKeyFieldEditable)
                        {
                            statusManager.AddSimpleStatusResult(SyncResult.SyncOutUnableToCreateElementDueToReadOnlyKeyField, -1, keyValue.ToString());
                            continue;
                        }
                        feature = featureClass.CreateFeature();
                        feature.set_Value(keyFieldIndex, keyValue);
                        if (hasSubtype)
                        {
                            IRowSubtypes ifsubtype = (IRowSubtypes)feature;
                            ifsubtype.SubtypeCode = SubtypeCode;
                        }
                        WriteOutFieldLinkData(fields, tableLink, feature, newTable.Rows[dataTableIndex]);
                        WriteOutGeometryData(tableLink, keyValue, feature,
                                             shapeFieldIndex, dataTableIndex,
                                             shapeType, statusManager);
                        // Store commits the new feature directly rather than through the update
                        // cursor.
                        feature.Store();
                    }

                    #endregion
                }
                finally
                {
                    // Drops the scratch geometries built while writing shapes before the cursor
                    // and class are released.
                    ReleaseComGeometryClasses();
                    ReleaseComObject(featureCursor);
                    featureCursor = null;
                    ReleaseComObject(featureClass);
                    featureClass = null;
                }
            }
            finally
            {
                if (m_ArcGisHelper.IsEditting)
                {
                    m_ArcGisHelper.StopUndoableAction(TextManager.Current["ModelBuilderSyncOutUndoTag"]);
                }
            }
        }
        /// <summary>
        /// Features of this type can always be written back.
        /// </summary>
        public override bool IsTypeWritable
        {
            get

            {
                return true;
            }
        }
        /// <summary>
        /// Every table counts as writable here, whatever its name or link.
        /// </summary>
        public override bool IsTableWritable(string tableName, IExternalDatabaseLink exdblink)
        {
            return true;
        }

        #endregion

        #region Helper functions

        /// <summary>
        /// Maps a geodatabase field type to a DataTable column type. Geometry maps to string
        /// because the table stores label text in its place, and float and double share double.
        /// maxLength is set only for string fields and stays -1 for all others, which
        /// GetDataColumns reads as no limit.
        /// </summary>
        protected Type GetColumnType(IField field, out int maxLength)
        {
            maxLength = -1;
            Type type;
            switch (field.Type)
            {
                case esriFieldType.esriFieldTypeBlob:
                    type = typeof(object);
                    break;
                case esriFieldType.esriFieldTypeGeometry:
                    type = typeof(string);
                    break;
                case esriFieldType.esriFieldTypeDate:
                    type = typeof(DateTime);
                    break;
                case esriFieldType.esriFieldTypeOID:
                case esriFieldType.esriFieldTypeSmallInteger:
                case esriFieldType.esriFieldTypeInteger:
                    type = typeof(int);
                    break;
                case esriFieldType.esriFieldTypeSingle:
                case esriFieldType.esriFieldTypeDouble:
                    type = typeof(double);
                    break;
                case esriFieldType.esriFieldTypeString:
                    type = typeof(string);
                    maxLength = field.Length;
                    break;
                default:
                    // Types not listed above, such as GUID or raster, become strings.
                    type = typeof(string);
                    break;
            }
            return type;
        }
        protected virtual ArrayList GetDataColumns(IFeatureClass aifeatureClass,
                                                        IExternalTableLink tableLink, bool getAllFields)
        {
            ArrayList columns = new ArrayList();

            IFields fields = aifeatureClass.Fields;

            for (int i = 0; i < fields.FieldCount; i++)
            {
                IField field = fields.get_Field(i);
                int maxLength;
                Type type = GetColumnType(field, out maxLength);
                // Columns are named by field alias, which is how mapped fields, the key field and
                // written values are matched elsewhere.
                DataColumn column = new DataColumn(field.AliasName, type);
                if (type == typeof(string) && maxLength > 0)
                {
                    column.MaxLength = maxLength;
                }

                // A null tableLink is allowed only with getAllFields true, because the
                // short-circuit then skips IsFieldMapped; GetFieldLinks relies on this. The
                // geometry column is always kept so the table has a shape column.
                if (getAllFields || tableLink.IsFieldMapped(column.ColumnName) || field.Type == esriFieldType.esriFieldTypeGeometry)
                {
                    columns.Add(column);
                }
            }
            // The label column is appended last on every call, so it sits after all field columns.
            columns.Add(new DataColumn(HmExternalDatabaseLibrary.LabelField, typeof(string)));
            return columns;
        }
        protected string GetLabelForFeature(string aprefix, IFeature aifeature)
        {
            // Fills the MBAutoGeneratedLabelField text with the prefix and the feature's OID.
            return TextManager.Current["MBAutoGeneratedLabelField", aprefix, aifeature.OID.ToString()];
        }
        protected override ArrayList GetFieldLinks(IExternalDatabaseLink aexdblink, string atablename)
        {
            IFeatureClass featureClass = GetFeatureClass(aexdblink, atablename);
            // Opens a fresh workspace and class on every call through the link overload.
            return GetFieldLinks(featureClass);
        }
        protected ArrayList GetFieldLinks(IFeatureClass aifeatureClass)
        {
            ITable table = (ITable)aifeatureClass;

            IFields fields = table.Fields;

            ArrayList arrayListFields = new ArrayList();

            HmExternalFieldLink fieldLink = null;
            // Passing true with a null link lists every field, so the result holds one field link
            // per field alias plus one for the label column.
            ArrayList columns = GetDataColumns(aifeatureClass, null, true);
            foreach (DataColumn column in columns)
            {
                fieldLink = new HmExternalFieldLink();
                fieldLink.Field = column.ColumnName;
                arrayListFields.Add(fieldLink);
            }
            return arrayListFields;
        }

        protected void ReleaseComObject(object pComObject)
        {
            // Decrements the runtime wrapper's reference count until it reaches zero, so the COM
            // object is freed now rather than at garbage collection. Any other code holding the
            // same wrapper loses it too.
            while (Marshal.ReleaseComObject(pComObject) > 0) { }
        }
        protected HmEnumExternalTableLinkTypes GetExternalTableLinkType(IFeatureClass aifeatureClass)
        {
            HmEnumExternalTableLinkTypes type = HmEnumExternalTableLinkTypes.Table;
            // Network feature types decide the link type first; only simple features are split
            // further by geometry, with Point, Polyline and Polygon, and Other for remaining
            // shapes.
            switch (aifeatureClass.FeatureType)
            {
                case esriFeatureType.esriFTSimple:
                    switch (aifeatureClass.ShapeType)
                    {
                        case esriGeometryType.esriGeometryPoint:
                            type = HmEnumExternalTableLinkTypes.Point;
                            break;
                        case esriGeometryType.esriGeometryPolyline:
                            type = HmEnumExternalTableLinkTypes.Polyline;
                            break;
                        case esriGeometryType.esriGeometryPolygon:
                            type = HmEnumExternalTableLinkTypes.Polygon;
                            break;
                        default:
                            type = HmEnumExternalTableLinkTypes.Other;
                            break;
                    }
                    break;
                case esriFeatureType.esriFTSimpleJunction:
                    type = HmEnumExternalTableLinkTypes.SimpleJunction;
                    break;
                case esriFeatureType.esriFTComplexJunction:
                    type = HmEnumExternalTableLinkTypes.ComplexJunction;
                    break;
                case esriFeatureType.esriFTSimpleEdge:
                    type = HmEnumExternalTableLinkTypes.SimpleEdge;
                    break;
                case esriFeatureType.esriFTComplexEdge:
                    type = HmEnumExternalTableLinkTypes.ComplexEdge;
                    break;
                default:
                    type = HmEnumExternalTableLinkTypes.Other;
                    break;
            }
            return type;
        }
        protected override bool BrowseForDatabase(IExternalDatabaseLink aexdblink, bool hasPolygonElementTypes)
        {
            // The polygon flag does not affect the dialog; it always offers feature classes.
            return BrowseForFeatureClasses(aexdblink);
        }

        protected ModelBuilderCoordinatesList GetPointsFromGeometry(IPointCollection agispoints)
        {
            bool isFragmented;
            return GetPointsAndFragmentedStatusFromGeometry(agispoints, out isFragmented);
        }
        protected ModelBuilderCoordinatesList GetPointsAndFragmentedStatusFromGeometry(IPointCollection agispoints, out bool isPipeFragmented)
        {
            // The point count is read but not needed by the vertex walk below.
            int pointCount = agispoints.PointCount;
            IEnumVertex enumVertex = agispoints.EnumVertices;
            enumVertex.Reset();
            IPoint vertex;
            int partIndex;
            int vertexIndex;
            ModelBuilderCoordinatesList pointList = new ModelBuilderCoordinatesList();
            // Primes the loop with the first vertex. An empty collection gives a null vertex at
            // once, and only an empty list reaches the combiner.
            enumVertex.Next(out vertex, out partIndex, out vertexIndex);
            ModelBuilderCoordinates point;
            MultiPartLineCombiner combiner = new MultiPartLineCombiner();
            // Vertices are grouped by part index. When the index changes, the finished part goes
            // to the combiner and a new list starts. A polyline with part 0 of three vertices and
            // part 1 of two gives two lists.
            int currentPart = partIndex;
            while (vertex != null)
            {
                if (currentPart != partIndex)
                {
                    combiner.AddLine(pointList);
                    pointList = new ModelBuilderCoordinatesList();
                    currentPart = partIndex;
                }
                // Only X and Y are kept; Z is dropped for line and ring vertices.
                point = new ModelBuilderCoordinates(vertex.X, vertex.Y);
                pointList.Add(point);
                enumVertex.Next(out vertex, out partIndex, out vertexIndex);
            }
            // The last part is added after the loop, because the part-change test only runs when a
            // later part begins.
            combiner.AddLine(pointList);
            ModelBuilderCoordinatesList combinedLine;
            // The combiner joins all parts into one line; its return value becomes the fragmented
            // flag for the caller.
            isPipeFragmented = combiner.GetCombinedLine(out combinedLine);
            return combinedLine;
        }


        protected virtual HmGeodatabaseExternalTableLink GetTableLink(IFeatureClass aifeatureClass, string asubtypeString, int asubtypeCode)
        {
            string featureClassName;
            // The dataset name is preferred, since it is what GetFeatureClass opens by; the alias
            // is only a fallback.
            IDataset dataset = aifeatureClass as IDataset;
            if (dataset != null)
            {
                featureClassName = dataset.Name;
            }
            else
            {
                featureClassName = aifeatureClass.AliasName;
            }
            HmGeodatabaseExternalTableLink tableLink = new HmGeodatabaseExternalTableLink(featureClassName, asubtypeString, asubtypeCode);

            int OIDFieldIndexInFeatureClass = aifeatureClass.Fields.FindField(aifeatureClass.OIDFieldName);
            IField fieldOID = aifeatureClass.Fields.get_Field(OIDFieldIndexInFeatureClass);

            // The OID alias is the key, so writes match features by OID unless the link is later
            // changed to another field.
            tableLink.KeyField = fieldOID.AliasName;
            tableLink.ExternalFieldLinks = GetFieldLinks(aifeatureClass);
            // Both coordinate fields are set to auto, so positions come from the feature shape
            // rather than from attribute columns.
            tableLink.ElementTypeDefinition.XField = HmExternalDatabaseLibrary.AutoField;
            tableLink.ElementTypeDefinition.YField = HmExternalDatabaseLibrary.AutoField;
            tableLink.TableLinkType = GetExternalTableLinkType(aifeatureClass);

            return tableLink;
        }
        protected virtual ArrayList GetTableLinksFor(IFeatureClass aifeatureClass)
        {
            ArrayList returnedTableLinks = new ArrayList();

            // Only classes with subtypes get one link per subtype code; all other classes get a
            // single link with an empty subtype name and code -1.
            ISubtypes subtypes = (aifeatureClass is ISubtypes) ? (ISubtypes)aifeatureClass : null;

            if (subtypes != null && subtypes.HasSubtype)
            {
                IEnumSubtype subtypeEnumerator = subtypes.Subtypes;
                subtypeEnumerator.Reset();
                int subtypeCode;
                string subtypeString;
                // Next returns the subtype name and gives its code through the out parameter; a
                // null name ends the list.
                while ((subtypeString = subtypeEnumerator.Next(out subtypeCode)) != null)
                {
                    HmGeodatabaseExternalTableLink tableLink = GetTableLink(aifeatureClass, subtypeString, subtypeCode);
                    returnedTableLinks.Add(tableLink);
                }
            }
            else
            {
                HmGeodatabaseExternalTableLink tableLink = GetTableLink(aifeatureClass, "", -1);
                returnedTableLinks.Add(tableLink);
            }
            return returnedTableLinks;
        }

        protected IFeatureWorkspace GetFeatureWorkspace(IExternalDatabaseLink aexdblink)
        {
            // Builds a workspace name from the factory ProgID and path, then opens it. Each call
            // opens the workspace anew.
            IWorkspaceName workspaceName = new WorkspaceNameClass();
            workspaceName.WorkspaceFactoryProgID = aexdblink.ArcGisWorkspaceFactoryProgID;
            workspaceName.PathName = aexdblink.ExternalDataSource;

            HmGeodatabaseExternalDatabaseConnectionProperties connectionProperties = aexdblink.ArcGisConnectionProperties;
            if (connectionProperties != null)
            {
                // Connection properties are present only when the browse step found a remote
                // connection file, and they are applied before opening.
                workspaceName.ConnectionProperties = connectionProperties.GetArcGisConnectionProperties();
            }
            IFeatureWorkspace workspace = null;
            workspace = (IFeatureWorkspace)((IName)workspaceName).Open();
            IWorkspace testWorkspace = (IWorkspace)workspace;
            // A remote database workspace marks this instance as ArcSDE, which turns off
            // zero-length line writes.
            if (testWorkspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
            {
                m_IsArcSDE = true;
            }
            return workspace;
        }
        protected IFeatureClass GetFeatureClass(IFeatureWorkspace aiworkspace, IExternalDatabaseLink aexdblink, string atablename)
        {
            // An empty feature dataset name means the class sits at workspace level; otherwise it
            // is looked up inside the named dataset.
            if (aexdblink.ArcGisFeatureDatasetName.Length == 0)
            {
                return aiworkspace.OpenFeatureClass(atablename);
            }
            else
            {
                IFeatureDataset workspaceDataset = aiworkspace.OpenFeatureDataset(aexdblink.ArcGisFeatureDatasetName);
                // Kept for IsPartOfGeometricNetwork. A workspace-level open leaves the field as it
                // was.
                m_FeatureDataSet = workspaceDataset;
                return ((IFeatureClassContainer)workspaceDataset).get_ClassByName(atablename);
            }
        }
        protected IFeatureClass GetFeatureClass(IExternalDatabaseLink aexdblink, string atablename)
        {
            IFeatureWorkspace workspace = GetFeatureWorkspace(aexdblink);
            return GetFeatureClass(workspace, aexdblink, atablename);
        }
        protected string GetKeyFieldname(IFields fields, IFeature feature, string keyFieldname)
        {
            // Finds the field whose alias equals keyFieldname, case-sensitively. With no break,
            // the last match wins.
            int keyFieldIndex = -1;
            // Find the key field
            for (int i = 0; i < fields.FieldCount; i++)
            {
                if (fields.get_Field(i).AliasName == keyFieldname)
                {
                    keyFieldIndex = i;
                }
            }
            string foundLabel;
            if (keyFieldIndex > -1)
            {
                // Gets the key field value
                foundLabel = feature.get_Value(keyFieldIndex).ToString();
            }
            else
            {
                // An unknown key field gives an empty string instead of failing.
                foundLabel = String.Empty;
            }
            return foundLabel;
        }
        protected List<int> GetFieldsToLoad(IExternalTableLink tableLink, IFields aifields, bool getAllColumns, int ageometryFieldIndex)
        {
            List<int> indexesToLoad = new List<int>();
            for (int i = 0; i < aifields.FieldCount; i++)
            {
                // Same selection as GetDataColumns, applied to field indexes, so both stay
                // aligned.
                if (getAllColumns ||
                    tableLink.IsFieldMapped(aifields.get_Field(i).AliasName) ||
                    i == ageometryFieldIndex)
                {
                    indexesToLoad.Add(i);
                }
            }
            return indexesToLoad;
        }

        #endregion

        #region Non public methods

        bool IsPartOfGeometricNetwork(IExternalTableLink tableLink)
        {
            // False when no feature dataset is recorded or it holds no geometric network.
            // Otherwise true when any class in the dataset has the link's label as its name.
            INetworkCollection dataset = m_FeatureDataSet as INetworkCollection;
            if (dataset == null || dataset.GeometricNetworkCount <= 0)
            {
                return false;
            }
            IFeatureClassContainer container = (IFeatureClassContainer)dataset;
            for (int i = 0; i < container.ClassCount; i++)
            {
                // Each outer pass takes a fresh enumerator and scans the whole dataset.
                IEnumFeatureClass enumFC = container.Classes;
                IDataset data = (IDataset)enumFC.Next();
                while (data != null)
                {
                    if (data.Name == tableLink.Label)
                    {
                        return true;
                    }
                    data = (IDataset)enumFC.Next();
                }
            }
            return false;
        }
        bool RowAppliesToTableLink(IRowSubtypes subtype, IExternalTableLink tableLink)
        {
            // Links without a subtype take every row.
            if (!tableLink.HasSubtype)
            {
                return true;
            }
            int featureCodeValue;
            try
            {
                featureCodeValue = subtype.SubtypeCode;
            }
            catch (Exception ex)
            {
                // A row whose subtype code cannot be read is traced and treated as not belonging
                // to the link.
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetDataTable", ex);
                return false;
            }
            // Works only on geodatabase links, since the cast assumes every subtype link is an
            // HmGeodatabaseExternalTableLink.
            return (featureCodeValue == ((HmGeodatabaseExternalTableLink)tableLink).SubtypeCode);
        }
        bool BrowseForFeatureClasses(IExternalDatabaseLink aexdblink)
        {
            IGxDialog fileDialog = new GxDialogClass();
            fileDialog.Title = TextManager.Current["MBGeoDatabaseBrowseDialogTitle"];
            // The filter limits the dialog to feature classes, and several may be picked at once.
            fileDialog.ObjectFilter = new GxFilterFeatureClassesClass();
            fileDialog.AllowMultiSelect = true;
            fileDialog.ButtonCaption = TextManager.Current["MBBrowseDialogButtonText"];
            IEnumGxObject enumGxObject;
            // The returned flag is true when the user confirms the selection, despite its name;
            // false leaves the link unchanged and the method returns false.
            bool canceled = fileDialog.DoModalOpen(0, out enumGxObject);
            if (!canceled)
            {
                return false;
            }
            enumGxObject.Reset();
            ArrayList datasetNames = new ArrayList();
            IGxObject gxObject;
            while ((gxObject = enumGxObject.Next()) != null)
            {
                IGxDataset gxDataset = (IGxDataset)gxObject;
                if (gxDataset.Type == esriDatasetType.esriDTFeatureClass)
                {
                    // Check if the dataset is SDE, because that's the only type
                    // that requires connection properties.
                    IDatasetName name = gxDataset.DatasetName;
                    // Each selected class overwrites the link's data source, factory, connection
                    // properties and feature dataset. With several picks, the last one decides
                    // these, while every picked name is collected.
                    aexdblink.ExternalDataSource = name.WorkspaceName.PathName;
                    aexdblink.ArcGisWorkspaceFactoryProgID = name.WorkspaceName.WorkspaceFactoryProgID;
                    if (NeedsConnectionProperties(name))
                    {
                        HmGeodatabaseExternalDatabaseConnectionProperties connectionProperties = new HmGeodatabaseExternalDatabaseConnectionProperties(name.WorkspaceName.ConnectionProperties);
                        aexdblink.ArcGisConnectionProperties = connectionProperties;
                    }
                    // Classes outside any feature dataset store an empty name, which
                    // GetFeatureClass reads as workspace level.
                    if (((IFeatureClassName)name).FeatureDatasetName == null)
                    {
                        aexdblink.ArcGisFeatureDatasetName = "";
                    }
                    else
                    {
                        aexdblink.ArcGisFeatureDatasetName = ((IFeatureClassName)name).FeatureDatasetName.Name;
                    }
                    datasetNames.Add(gxDataset.DatasetName.Name);
                }
            }
            // Picked class names are stored comma-delimited; GetTableLinks splits them again with
            // the same separator.
            aexdblink.ArcGisDatasetName = HmStringLibrary.ToDelimitedString(datasetNames, ',');
            // Always true here, since the false case returned earlier.
            return canceled;
        }
        bool NeedsConnectionProperties(IDatasetName datasetName)
        {
            // Only remote database workspaces backed by a .gds connection file need stored
            // properties; every other workspace returns false.
            if (datasetName.WorkspaceName.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
            {
                // The path is lowercased, so the ".gds" tests below are case-insensitive.
                string workspaceName = datasetName.WorkspaceName.PathName.ToLowerInvariant();

                // ArcGIS bug: the workspace name may come back with more text
                // after the .gds of the connection file.
                // Therefore, if the name is not an existing file, cut it off after .gds
                // to see if we get an existing file.
                if (!File.Exists(workspaceName))
                {
                    int indexOfGdsStart = workspaceName.LastIndexOf(".gds");
                    if (indexOfGdsStart >= 0)
                    {
                        // Keeps the text up to and including the last ".gds" (4 characters), so
                        // "server.gds/extra" is checked as "server.gds".
                        string workspaceWithoutExtension = workspaceName.Substring(0, indexOfGdsStart + 4);
                        if (File.Exists(workspaceWithoutExtension))
                        {
                            return true;
                        }
                    }
                }
                else if (workspaceName.EndsWith(".gds"))
                {
                    return true;
                }
            }
            return false;
        }
        void WriteOutFieldLinkData(IFields fields, IExternalTableLink tableLink,
                                          IFeature ifeature, DataRow domainRow)
        {
            for (int i = 0; i < fields.FieldCount; i++)
            {
                string aliasName = fields.get_Field(i).AliasName;
                // Only fields mapped to a field link are written, and each value is read from the
                // data row column named by the field alias. A mapped alias missing from the table
                // makes the row indexer throw.
                if (tableLink.IsFieldMappedToFieldLink(aliasName))
                {
                    object persistedValue = domainRow[aliasName];

                    ifeature.set_Value(i, persistedValue);
                }
            }
        }
        void WriteOutGeometryData(IExternalTableLink tableLink,
                                         object keyValue,
                                         IFeature ifeature,
                                         int shapeFieldIndex,
                                         int domainIndex,
                                         esriGeometryType shapeType,
                                         IStatusResultTracker statusManager)
        {
            // Update the geometry for the point
            if (shapeType == esriGeometryType.esriGeometryPoint)
            {
                // Point classes get a point shape; every other shape type goes through the
                // multi-point path as either polyline or polygon.
                UpdatePointGeometry(keyValue, ifeature, shapeFieldIndex, domainIndex);
            }
            else
            {
                UpdateMultipointGeometry(tableLink, keyValue, ifeature, shapeFieldIndex,
                                             domainIndex, shapeType, statusManager);
            }
        }
        void UpdatePointGeometry(object keyValue, IFeature ifeature, int featureIndex, int tableIndex)
        {
            // Only features whose key appears in the base type's updated geometry are changed;
            // otherwise the shape stays as stored.
            object updatedPoint = UpdatedGeometry[keyValue.ToString()];
            if (updatedPoint != null)
            {
                // Reading PointClass releases the previous scratch point and creates a new one, so
                // each feature gets its own point object.
                IPoint updatePoint = PointClass;
                if (updatePoint != null)
                {
                    // Created and persist a point created from our point
                    ModelBuilderCoordinates points = (ModelBuilderCoordinates)updatedPoint;

                    updatePoint.X = points.X;
                    updatePoint.Y = points.Y;
                    // Z is written along with X and Y, matching how node reads keep Z.
                    updatePoint.Z = points.Z;

                    ifeature.set_Value(featureIndex, updatePoint);
                }
            }
        }
        void UpdateMultipointGeometry(IExternalTableLink tableLink,
                                             object keyValue,
                                             IFeature ifeature,
                                             int featureIndex,
                                             int tableIndex,
                                     esriGeometryType shapeType,
                                            IStatusResultTracker statusManager)
        {
            // Updated geometry is looked up by the key's string form, so keys must convert to the
            // same text on both sides.
            object updatedGeometry = UpdatedGeometry[keyValue.ToString()];
            if (updatedGeometry != null)
            {
                IPointCollection points;
                // If the type is a polyline, we'll make a collection of those
                if (shapeType == esriGeometryType.esriGeometryPolyline)
                {
                    // Any shape type other than polyline is written as a polygon, and each read
                    // gives a fresh empty collection.
                    points = PolylineClass;
                }
                // If the type is a polygon, we'll make a collection of those
                else
                {
                    points = PolygonClass;
                }
                if (points != null)
                {
                    // Create, initialize, and persist a collection of points that is
                    // the same as our ModelBuilderCoordinatesList.
                    ModelBuilderCoordinatesList pointsList = (ModelBuilderCoordinatesList)updatedGeometry;
                    IPoint point = new PointClass();
                    int numPoints = pointsList.Count;
                    if (shapeType != esriGeometryType.esriGeometryPolyline)
                    {
                        // Polygons get one extra point so the ring closes. With three vertices,
                        // numPoints is 4 and the indexes taken are 0, 1, 2, 0.
                        numPoints++;
                    }
                    // On ArcSDE, a two-point line whose points compare equal has zero length. A
                    // status result is recorded and the shape is left unchanged.
                    if (!IsZeroLengthGeometryAllowed && numPoints == 2 && pointsList[0] == pointsList[1])
                    {
                        string keystr = keyValue != null ? keyValue.ToString() : string.Empty;
                        statusManager.AddStatusResult(SyncResult.SyncOutGeodatabaseZeroPointLineGeometry,
                                                      tableLink,
                                                      -1,
                                                      SyncElementOperation.SyncOperationNone,
                                                      keystr);
                        return;
                    }
                    for (int i = 0; i < numPoints; i++)
                    {
                        // The modulo returns to vertex 0 for the extra closing point of a polygon;
                        // for polylines it is always i.
                        int index = i % pointsList.Count;
                        point.X = pointsList[index].X;
                        point.Y = pointsList[index].Y;
                        object before = Type.Missing;
                        object after = Type.Missing;
                        // Missing before and after arguments append the point at the end. The
                        // point object is reused, on the assumption that AddPoint keeps its own
                        // copy of each vertex.
                        points.AddPoint(point, ref before, ref after);
                    }
                    ifeature.set_Value(featureIndex, points);
                }
            }
        }
        void ReleaseComGeometryClasses()
        {
            // Each scratch geometry that exists is released and cleared, so the next write starts
            // with new objects.
            if (m_PointClass != null)
            {
                ReleaseComObject(m_PointClass);
                m_PointClass = null;
            }
            if (m_PolylineClass != null)
            {
                ReleaseComObject(m_PolylineClass);
                m_PolylineClass = null;
            }
            if (m_PolygonClass != null)
            {
                ReleaseComObject(m_PolygonClass);
                m_PolygonClass = null;
            }
        }
        #endregion
        #region Private properties

        bool IsZeroLengthGeometryAllowed
        {
            get

            {
                // Zero-length lines are rejected only for ArcSDE workspaces.
                return !m_IsArcSDE;
            }
        }
        IPoint PointClass
        {
            get

            {
                // Every read releases the previous point and returns a new one, so a caller should
                // read once and keep the reference.
                if (m_PointClass != null)
                {
                    ReleaseComObject(m_PointClass);
                }
                m_PointClass = new PointClass();
                return m_PointClass;
            }
        }
        IPointCollection PolylineClass
        {
            get

            {
                // Every read releases the previous polyline and returns a new empty one.
                if (m_PolylineClass != null)
                {
                    ReleaseComObject(m_PolylineClass);
                }
                m_PolylineClass = new PolylineClass();
                return m_PolylineClass;
            }
        }
        IPointCollection PolygonClass
        {
            get

            {
                // Every read releases the previous polygon and returns a new empty one.
                if (m_PolygonClass != null)
                {
                    ReleaseComObject(m_PolygonClass);
                }
                m_PolygonClass = new PolygonClass();
                return m_PolygonClass;
            }
        }

        #endregion
    }
}
