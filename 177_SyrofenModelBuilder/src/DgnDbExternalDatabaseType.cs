/*
 * Exposes a DGN database, an .imodel package or a DGN V8 file as an external data source for the
 * model builder. Initialize opens the file through a local cache and keeps it in the DgnDbFile
 * property, which every reader method then shares. GetTableLinks lists point, polygon and polyline
 * links grouped by text, category or EC class, then adds plain EC class tables. The geometry and
 * data-table methods walk the entity iterators for one link, filter to its features, and key each
 * result by the link's chosen key field. Dispose releases the open file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syrofen.DgnPlatform;
using Syrofen.ModelBuilder.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Cad;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.ModelBuilder
{
    /// <summary>
    /// Graphic links use the entity iterators, and class-only links use queries built from EC class
    /// properties. Any public reader opens the file lazily when DgnDbFile is still null.
    /// </summary>
    public class DgnDbExternalDatabaseType : HmSpatialExternalDatabaseType, IFileBasedExternalDatabaseType
    {
        #region Private fields

        /// <summary>
        /// Set by Dispose(bool) so that a second Dispose call does nothing.
        /// </summary>
        private bool m_disposed;

        #endregion

        #region Internal constants

        /// <summary>
        /// Name of the iterator field that holds an entity's EC class id; 0 there means the entity
        /// has no EC class.
        /// </summary>
        internal const string ECCLASSID_NAME = "ECClassId";
        /// <summary>
        /// Files with this extension are extracted to a cache database before they are opened.
        /// </summary>
        internal const string IMODEL_EXTENSION = ".imodel";
        /// <summary>
        /// Files with this extension are converted to a cache database before they are opened.
        /// </summary>
        internal const string DGN_EXTENSION = ".dgn";

        #endregion

        #region Public constructor/destructor

        /// <summary>
        /// Registers the DgnDb type with its localized display name and the "*.idgndb" file
        /// pattern.
        /// </summary>
        public DgnDbExternalDatabaseType()
            : base(HmEnumExternalDatabaseTypes.DgnDb,
                    TextManager.Current["MBDataSourceName" + HmEnumExternalDatabaseTypes.DgnDb],
                    "*.idgndb", "")
        {

        }

        #endregion

        #region HmExternalDatabaseType overrides

        #region Public member methods

        public override String DatabaseNameFor(IExternalDatabaseLink aexdblink)
        {
            // Uses the bare file name as the database name, so "plant.imodel" gives "plant".
            return Path.GetFileNameWithoutExtension(aexdblink.FriendlyExternalDataSourcePath());
        }

        public override ArrayList GetTableLinks(IExternalDatabaseLink exdblink)
        {
            ArrayList tableLinks = new ArrayList();
            // The file is opened only on first use; if opening fails, an empty list is returned
            // instead of throwing.
            if ((DgnDbFile == null) && (!Initialize(exdblink, ApplicationSupportsPolygonElementTypes)))
            {
                return tableLinks;
            }

            // Graphic links must be added first, because AddECClassTableLinks skips any class id
            // those links already cover.
            AddTableLinks(exdblink, tableLinks);
            AddECClassTableLinks(exdblink, tableLinks);

            return tableLinks;
        }

        /// <summary>
        /// Validate the behind-the-scene sqlite file exists in PW or DB.
        /// </summary>
        /// <param name="aexdblink">The database/table link to use for the test.</param>
        /// <returns><c>true</c> if the connection test passed; otherwise <c>false</c>.</returns>
        public override bool TestConnection(IExternalDatabaseLink aexdblink)
        {
            // An empty source path fails the test at once, before any file lookup is made.
            if (string.IsNullOrEmpty(aexdblink.ExternalDataSource))
            {
                return false;
            }

            // The result depends only on whether the referenced files exist; the database itself
            // is not opened here.
            return ProjectWiseLibrary.ReferencedFilesExist(aexdblink);
        }

        /// <summary>
        /// Return the nodes in the specified database as a map.
        /// </summary>
        /// <param name="atablelink">The CAD feature table link.</param>
        /// <param name="databaseAccessor">Object used to retrieve database records.</param>
        /// <param name="aexdblink">The associated featureset database link.</param>
        /// <returns>The nodes from the CAD feature in the given table link.</returns>
        /// <exception cref="HmExternalDatabaseException">There was a problem getting the points.</exception>
        public override GeometryPointDictionary GetNodeGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IExternalDatabaseLink aexdblink)
        {
            // Opens the file lazily; if it cannot be opened, an empty map is returned.
            if ((DgnDbFile == null) && (!Initialize(aexdblink, ApplicationSupportsPolygonElementTypes)))
            {
                return new GeometryPointDictionary();
            }

            //Non-ECClass features, returns base class directly
            if (atablelink.IsTableType())
            {
                // Links of table type are read by the base class from the data table, and the
                // resulting coordinates are then scaled to meters by the unit of the link's X
                // field.
                DgnDbExternalTableLink dgndbLink = (DgnDbExternalTableLink)atablelink;
                GeometryPointDictionary pointsMap = base.GetNodeGeometryMap(atablelink, databaseAccessor, aexdblink);
                ConvertCooordinatesToUnitsOfMeters(pointsMap, dgndbLink.ClassId, atablelink.ElementTypeDefinition.XField);
                return pointsMap;
            }

            DgnDbExternalTableLink dgndbTableLink = (DgnDbExternalTableLink)atablelink;
            // Only point links have node geometry; polyline and polygon links give an empty map.
            if (dgndbTableLink.TableLinkType != HmEnumExternalTableLinkTypes.Point)
            {
                return new GeometryPointDictionary();
            }

            //Build a mapping between the feature identifier and the corresponding point
            GeometryPointDictionary result = new GeometryPointDictionary(DgnDbFile.PointCount);

            // Links with an EC class match entities by ECClassId. Links without one match by the
            // Text field, which is the same field AddTableLinks used to group point features.
            string classJoinField;
            Object classJoinValue;
            if (dgndbTableLink.ClassId != 0)
            {
                classJoinField = DgnDbStaticFieldName.ECClassId;
                classJoinValue = dgndbTableLink.ClassId;
            }
            else
            {
                classJoinField = DgnDbStaticFieldName.Text;
                classJoinValue = dgndbTableLink.FeatureName;
            }

            // Filled only when the key field is an EC property. It is declared outside the try
            // block so that the finally block can release it.
            IDictionary<long, object> keyValueToECInstanceIdMap = null;
            try
            {
                // The iterator walks every point entity in the file, and the loop below keeps only
                // those matching this link.
                using (var dataset = DgnDbFile.GetEntityDataIterator(CADEntityType.Point))
                {
                    //For point type link, the type of the value of the label field may be double,but that of the value of the point key field may be string. 
                    //So we are distinguishing labelfield first.
                    string keyFieldName;
                    GetFeatureIdFromKeyFieldDelegate getFeatureIdFromKeyField;
                    // There are three key strategies: a generated label when the link keys on the
                    // label field, a graphic field read straight from the iterator, or an EC
                    // property looked up by the entity's ECInstanceId.
                    if (atablelink.KeyField == HmExternalDatabaseLibrary.LabelField)
                    {
                        keyFieldName = atablelink.Label;
                        getFeatureIdFromKeyField = (d, f) => GenerateFeatureLabel(d, f);
                    }
                    else
                    {
                        keyFieldName = atablelink.KeyField;

                        // A key field that is not among the iterator's graphic fields is treated
                        // as an EC property of the link's class.
                        if (dataset.Fields.GetField(keyFieldName) != null)
                        {
                            getFeatureIdFromKeyField = GetFieldValue;
                        }
                        else
                        {
                            // Reads the key property for every instance of the class in one query,
                            // so each entity then needs only a dictionary lookup.
                            keyValueToECInstanceIdMap = BuildECDataFieldValueToECInstanceIdMap(keyFieldName, dgndbTableLink.ClassId);

                            getFeatureIdFromKeyField = (featureDataSet, ignored) =>
                            {
                                // The ECInstanceId of the current graphic entity joins it to its
                                // EC property row.
                                var fid = (long)featureDataSet.Fields[DgnDbStaticFieldName.ECInstanceId].Value;
                                object keyValue;
                                // An entity with no EC row gets a null feature id.
                                if (!keyValueToECInstanceIdMap.TryGetValue(fid, out keyValue))
                                {
                                    return null;
                                }
                                return keyValue;
                            };
                        }
                    }

                    for (dataset.MoveFirst(); !dataset.IsEOF; dataset.MoveNext())
                    {
                        if (IsMatchingFeature(dataset, classJoinField, classJoinValue))
                        {
                            ICADPointData pointData = dataset.GeometryData as ICADPointData;

                            // The key is computed per matching entity, and its value becomes that
                            // node's identifier in the result map.
                            object featureId = getFeatureIdFromKeyField(dataset, keyFieldName);

                            // Add is used here, so each feature id is expected to appear only once
                            // among the matching points.
                            result.Add(featureId,
                                new ModelBuilderCoordinates(pointData.Location));
                        }
                    }
                }
            }
            finally
            {
                // Runs even when iteration throws, so the lookup map built for EC keys is always
                // handed to the dispose helper.
                DisposeLibrary.SafeDispose(ref keyValueToECInstanceIdMap);
            }

            return result;
        }

        /// <summary>
        /// Return the links in the specified database as a map.
        /// </summary>
        /// <param name="atablelink">The CAD feature table link.</param>
        /// <param name="databaseAccessor">Object used to retrieve database records.</param>
        /// <param name="aexdblink">The associated featureset database link.</param>
        /// <returns>The links from the CAD feature in the given table link.</returns>
        /// <exception cref="HmExternalDatabaseException">There was a problem getting the features.</exception>
        public override GeometryPolylineDictionary GetPipeGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IExternalDatabaseLink aexdblink)
        {
            DgnDbExternalTableLink dgndbTableLink = (DgnDbExternalTableLink)atablelink;
            // Only polyline links carry pipe geometry; any other link type gives an empty map
            // before the file is opened.
            if (dgndbTableLink.TableLinkType != HmEnumExternalTableLinkTypes.Polyline)
            {
                return new GeometryPolylineDictionary();
            }

            // The file is opened lazily here as well, after the link-type check.
            if ((DgnDbFile == null) && (!Initialize(aexdblink, ApplicationSupportsPolygonElementTypes)))
            {
                return new GeometryPolylineDictionary();
            }

            var pipeLinksMap = NewPolylineDictionary();

            string classJoinField;
            object classJoinValue;

            // EC class links match by ECClassId. Other polyline links match by Category, the field
            // used to group them in AddTableLinks.
            if (dgndbTableLink.ClassId != 0)
            {
                classJoinField = DgnDbStaticFieldName.ECClassId;
                classJoinValue = dgndbTableLink.ClassId;
            }
            else
            {
                classJoinField = DgnDbStaticFieldName.Category;
                classJoinValue = dgndbTableLink.FeatureName;
            }

            IDictionary<long, object> keyValueToECInstanceIdMap = null;
            try
            {
                // This uses the same three key strategies as GetNodeGeometryMap, applied to the
                // polyline iterator.
                using (var dataset = DgnDbFile.GetEntityDataIterator(CADEntityType.Polyline))
                {
                    //For point type link, the type of the value of the label field may be double,but that of the value of the point key field may be string. 
                    //So we are distinguishing labelfield first.
                    string keyFieldName;
                    GetFeatureIdFromKeyFieldDelegate getFeatureIdFromKeyField;
                    if (atablelink.KeyField == HmExternalDatabaseLibrary.LabelField)
                    {
                        keyFieldName = atablelink.Label;
                        getFeatureIdFromKeyField = (d, f) => GenerateFeatureLabel(d, f);
                    }
                    else
                    {
                        keyFieldName = atablelink.KeyField;

                        // When the key field is not a graphic field, the EC lookup map is built
                        // for the link's class id.
                        if (dataset.Fields.GetField(keyFieldName) != null)
                        {
                            getFeatureIdFromKeyField = GetFieldValue;
                        }
                        else
                        {
                            keyValueToECInstanceIdMap = BuildECDataFieldValueToECInstanceIdMap(keyFieldName, dgndbTableLink.ClassId);

                            getFeatureIdFromKeyField = (featureDataSet, ignored) =>
                            {
                                var fid = (long)featureDataSet.Fields[DgnDbStaticFieldName.ECInstanceId].Value;
                                object keyValue;
                                if (!keyValueToECInstanceIdMap.TryGetValue(fid, out keyValue))
                                {
                                    return null;
                                }
                                return keyValue;
                            };
                        }
                    }

                    for (dataset.MoveFirst(); !dataset.IsEOF; dataset.MoveNext())
                    {
                        if (IsMatchingFeature(dataset, classJoinField, classJoinValue))
                        {
                            ICADPolylineData polylineData = dataset.GeometryData as ICADPolylineData;
                            // Polylines with no parts are skipped and add no entry.
                            if (polylineData.Parts.Count != 0)
                            {
                                // Only the first part becomes the pipe's vertex list; any further
                                // parts are not read.
                                ICADPointsData parts = polylineData.Parts[0];

                                int numberOfPoints = parts.Count;
                                var points = new ArrayList(numberOfPoints);
                                for (int k = 0; k < numberOfPoints; k++)
                                {
                                    points.Add(parts[k]);
                                }

                                object featureId = getFeatureIdFromKeyField(dataset, keyFieldName);

                                // The indexer is used here, so a later polyline with the same
                                // feature id replaces the earlier one instead of throwing.
                                pipeLinksMap[featureId] = points;
                            }
                        }
                    }
                }
            }
            finally
            {
                DisposeLibrary.SafeDispose(ref keyValueToECInstanceIdMap);
            }

            // The raw map is wrapped so that callers see it as a GeometryPolylineDictionary.
            return new GeometryPolylineDictionaryAdapter(pipeLinksMap);
        }

        /// <summary>
        /// Return the Area Boundaries in the specified database as a map.
        /// </summary>
        /// <param name="atablelink">The CAD feature table link.</param>
        /// <param name="databaseAccessor">Object used to retrieve database records.</param>
        /// <param name="aexdblink">The associated featureset database link.</param>
        /// <returns>The Area Boundaries from the CAD feature in the given table link.</returns>
        /// <exception cref="HmExternalDatabaseException">There was a problem getting the features.</exception>
        public override IDictionary GetPolygonGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IExternalDatabaseLink aexdblink)
        {
            DgnDbExternalTableLink dgnDbTableLink = (DgnDbExternalTableLink)atablelink;
            // Only polygon links produce boundaries; other link types get an empty Hashtable.
            if (dgnDbTableLink.TableLinkType != HmEnumExternalTableLinkTypes.Polygon)
            {
                return new Hashtable();
            }

            if ((DgnDbFile == null) && (!Initialize(aexdblink, ApplicationSupportsPolygonElementTypes)))
            {
                return new Hashtable();
            }

            // The map is pre-sized to the file's polygon count, which is an upper bound on the
            // number of matches.
            var polygonLinksMap = new Hashtable(DgnDbFile.PolygonCount);

            string classJoinField;
            object classJoinValue;

            // As with polylines, non-class polygon links match by Category.
            if (dgnDbTableLink.ClassId != 0)
            {
                classJoinField = DgnDbStaticFieldName.ECClassId;
                classJoinValue = dgnDbTableLink.ClassId;
            }
            else
            {
                classJoinField = DgnDbStaticFieldName.Category;
                classJoinValue = dgnDbTableLink.FeatureName;
            }

            IDictionary<long, object> keyValueToECInstanceIdMap = null;
            try
            {
                // Area entities are read here, and the file was opened with closed polylines
                // treated as polygons.
                using (var dataset = DgnDbFile.GetEntityDataIterator(CADEntityType.Area))
                {
                    //For point type link, the type of the value of the label field may be double,but that of the value of the point key field may be string. 
                    //So we are distinguishing labelfield first.
                    string keyFieldName;
                    GetFeatureIdFromKeyFieldDelegate getFeatureIdFromKeyField;
                    if (atablelink.KeyField == HmExternalDatabaseLibrary.LabelField)
                    {
                        keyFieldName = atablelink.Label;
                        getFeatureIdFromKeyField = (d, f) => GenerateFeatureLabel(d, f);
                    }
                    else
                    {
                        keyFieldName = atablelink.KeyField;

                        if (dataset.Fields.GetField(keyFieldName) != null)
                        {
                            getFeatureIdFromKeyField = GetFieldValue;
                        }
                        else
                        {
                            keyValueToECInstanceIdMap = BuildECDataFieldValueToECInstanceIdMap(keyFieldName, dgnDbTableLink.ClassId);

                            getFeatureIdFromKeyField = (featureDataSet, ignored) =>
                            {
                                var fid = (long)featureDataSet.Fields[DgnDbStaticFieldName.ECInstanceId].Value;
                                object keyValue;
                                if (!keyValueToECInstanceIdMap.TryGetValue(fid, out keyValue))
                                {
                                    return null;
                                }
                                return keyValue;
                            };
                        }
                    }

                    for (dataset.MoveFirst(); !dataset.IsEOF; dataset.MoveNext())
                    {
                        if (IsMatchingFeature(dataset, classJoinField, classJoinValue))
                        {
                            ICADPolygonData polygonData = dataset.GeometryData as ICADPolygonData;
                            // Like polylines, polygons without parts are skipped and only the
                            // first part, the outer ring, is used.
                            if (polygonData.Parts.Count != 0)
                            {
                                ICADPointsData parts = polygonData.Parts[0];

                                int numberOfPoints = parts.Count;
                                ArrayList areaBoundaryPoints = null;

                                // Rings with fewer than three points cannot enclose an area and
                                // get no map entry at all.
                                if (numberOfPoints > 2)
                                {
                                    areaBoundaryPoints = new ArrayList(parts.Points);

                                    // Shape files will leave off duplicate first and last point.
                                    // We need to add it back if we want a complete closed polygon.
                                    if (areaBoundaryPoints[0] != areaBoundaryPoints[numberOfPoints - 1])
                                    {
                                        areaBoundaryPoints.Add(areaBoundaryPoints[0]);
                                    }

                                    // A degenerate ring whose points all lie on one line keeps its
                                    // key but gets a null boundary.
                                    if (GeometryLibrary.IsCollinear(areaBoundaryPoints))
                                    {
                                        areaBoundaryPoints = null;
                                    }

                                    // For example, an open triangle of three points is closed to
                                    // four points, passes the collinearity check and is stored
                                    // under its feature id.
                                    object featureId = getFeatureIdFromKeyField(dataset, keyFieldName);

                                    polygonLinksMap[featureId] = areaBoundaryPoints;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                DisposeLibrary.SafeDispose(ref keyValueToECInstanceIdMap);
            }

            return polygonLinksMap;
        }

        /// <summary>
        /// Gets the data records from the specified external table link.
        /// </summary>
        /// <param name="atablelink">The external table link.</param>
        /// <param name="aexdblink">The associated external database link..</param>
        /// <param name="getAllColumns">Determines if rows that aren't in the link table should be used. Set to true for the import table model object.</param>
        /// <returns>The data from the external table in the format of the specified table link.</returns>
        public override DataTable GetDataTable(IExternalTableLink atablelink, IExternalDatabaseLink aexdblink, bool getAllColumns)
        {
            // Unlike the geometry methods, this returns null rather than an empty result when the
            // file cannot be opened.
            if ((DgnDbFile == null) && (!Initialize(aexdblink, true)))
            {
                return null;
            }

            // Table links come from EC classes with no graphic entities and are read by query
            // alone; point, polyline and polygon links read the entity iterators.
            if (atablelink.TableLinkType == HmEnumExternalTableLinkTypes.Table)
            {
                return GetECClassDataTableInternal(atablelink, aexdblink, getAllColumns);
            }
            else
            {
                return GetDataTableInternal(atablelink, aexdblink, getAllColumns);
            }
        }

        #endregion

        #region Private helpers

        /// <summary>
        /// Builds one link per distinct feature for each geometry kind. Points are grouped by Text
        /// and areas and polylines by Category, or by EC class when the entity has one.
        /// </summary>
        private void AddTableLinks(IExternalDatabaseLink exdblink, ArrayList tableLinks)
        {
            //Point TableLinks
            ArrayList textFeatures = GetFeatureNamesFromMapLayer(CADEntityType.Point, DgnDbStaticFieldName.Text);
            foreach (KeyValuePair<long, string> pair in textFeatures)
            {
                string description = TextManager.Current["MBPointTableDescription", pair.Value];
                // The pair key is the EC class id, 0 for grouped text features, and the value is
                // the feature or class name used as the link's feature name.
                DgnDbExternalTableLink pointLink = new DgnDbExternalTableLink(pair.Key, pair.Value,
                    description, HmEnumExternalTableLinkTypes.Point);
                // The field list follows the same column order that GetDataTableInternal later
                // loads: graphic fields, then EC properties for class links, then the label.
                pointLink.ExternalFieldLinks = GetFieldLinks(pair.Key, CADEntityType.Point);

                //Geometry is obtained from Points. Setup XField and YField.
                pointLink.ElementTypeDefinition.XField = HmExternalDatabaseLibrary.AutoField;
                pointLink.ElementTypeDefinition.YField = HmExternalDatabaseLibrary.AutoField;

                tableLinks.Add(pointLink);
            }

            //Polygon TableLinks
            ArrayList polygonFeatures = GetFeatureNamesFromMapLayer(CADEntityType.Area, DgnDbStaticFieldName.Category);
            // Polygon links come from area entities grouped by Category or class, and carry the
            // same AutoField X/Y setup as point links.
            foreach (KeyValuePair<long, string> pair in polygonFeatures)
            {
                string description = TextManager.Current["MBPolygonTableDescription", pair.Value];
                DgnDbExternalTableLink polygonLink = new DgnDbExternalTableLink(pair.Key, pair.Value,
                    description, HmEnumExternalTableLinkTypes.Polygon);
                polygonLink.ExternalFieldLinks = GetFieldLinks(pair.Key, CADEntityType.Area);

                //Geometry is obtained from Polygons. Setup XField and YField.
                polygonLink.ElementTypeDefinition.XField = HmExternalDatabaseLibrary.AutoField;
                polygonLink.ElementTypeDefinition.YField = HmExternalDatabaseLibrary.AutoField;

                tableLinks.Add(polygonLink);
            }

            //Polyline TableLinks
            ArrayList polylineFeatures = GetFeatureNamesFromMapLayer(CADEntityType.Polyline, DgnDbStaticFieldName.Category);

            // Polyline links are built the same way from polyline entities.
            foreach (KeyValuePair<long, string> pair in polylineFeatures)
            {
                string description = TextManager.Current["MBPolylineTableDescription", pair.Value];
                DgnDbExternalTableLink polylineLink = new DgnDbExternalTableLink(pair.Key, pair.Value,
                    description, HmEnumExternalTableLinkTypes.Polyline);
                polylineLink.ExternalFieldLinks = GetFieldLinks(pair.Key, CADEntityType.Polyline);

                //Geometry is obtained from polylines. Setup XField and YField.
                polylineLink.ElementTypeDefinition.XField = HmExternalDatabaseLibrary.AutoField;
                polylineLink.ElementTypeDefinition.YField = HmExternalDatabaseLibrary.AutoField;

                tableLinks.Add(polylineLink);
            }
        }

        /// <summary>
        /// Adds a table-only link for each EC class that has rows but was not already exposed by a
        /// graphic link.
        /// </summary>
        private void AddECClassTableLinks(IExternalDatabaseLink exdblink, ArrayList tableLinks)
        {
            // If the file has no classes, the method returns before any connection is opened.
            var dgndbclassIds = DgnDbFile.GetClassIds();
            if (dgndbclassIds.Count == 0)
            {
                return;
            }

            // Collects the class ids already used by graphic links; links without a class have id
            // 0 and are left out of the lookup.
            ILookup<long, DgnDbExternalTableLink> classIdToTableLink =
                tableLinks.ToArray().Cast<DgnDbExternalTableLink>().Where(t => t.ClassId != 0).ToLookup(t => t.ClassId);

            // One connection is shared by all the row-count queries below.
            using (var dgndbConnection = new DgnDbConnection(DgnDbFile, false))
            {
                //Don't show class tables that have been represented by non-ecclass tablelinks 
                //or are empty tables.
                foreach (var dgndbclassId in dgndbclassIds)
                {
                    // The class ids are converted to long to match the link ids in the lookup.
                    if (!classIdToTableLink.Contains(Convert.ToInt64(dgndbclassId)))
                    {
                        string ecClassName = DgnDbFile.GetClassName(dgndbclassId);
                        const string commandName = "SELECT Count(*) FROM ";
                        int recordCount;
                        // The SQL class name comes from the file, and the full table is counted
                        // only to decide whether the class is empty.
                        using (DgnDbCommand cmd = new DgnDbCommand(commandName + DgnDbFile.GetSqlClassName(ecClassName), dgndbConnection))
                        {
                            recordCount = Convert.ToInt32(cmd.ExecuteScalar());
                        }

                        // Classes with zero rows are left out, so empty tables never show up as
                        // links.
                        if (recordCount != 0)
                        {
                            // The feature name is empty and the class name goes in the description
                            // slot. Later, GetECClassDataTableInternal uses the link's label as
                            // the class name.
                            var tableLink = new DgnDbExternalTableLink(Convert.ToInt64(dgndbclassId), string.Empty, ecClassName,
                                HmEnumExternalTableLinkTypes.Table);
                            tableLink.ExternalFieldLinks = GetECPropertyFieldLinks(ecClassName);
                            tableLinks.Add(tableLink);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the rows of one point, polyline or polygon link into a new table, with graphic
        /// fields and also EC properties when the link has a class.
        /// </summary>
        private DataTable GetDataTableInternal(IExternalTableLink atablelink, IExternalDatabaseLink aexdblink, bool getAllColumns)
        {
            // When the base's cache check reports this link, the table held in m_CachedTable is
            // returned without reading the file.
            if (IsTableCached(atablelink))
            {
                return m_CachedTable;
            }

            DgnDbExternalTableLink dgndbTableLink = (DgnDbExternalTableLink)atablelink;

            DataTable dataTable = SupportLibrary.NewDataTable(atablelink.Label);

            ICADFileDataSet entityDataSet = null;
            string featureValueFieldName = null;
            // The feature name is the default filter value, and it is replaced below for class
            // links.
            object featureValue = dgndbTableLink.FeatureName;

            // Each geometry kind picks its grouping field, a capacity hint from the file's entity
            // count, and its iterator.
            if (dgndbTableLink.TableLinkType == HmEnumExternalTableLinkTypes.Point)
            {
                featureValueFieldName = DgnDbStaticFieldName.Text;
                dataTable.MinimumCapacity = DgnDbFile.PointCount;
                entityDataSet = DgnDbFile.GetEntityDataIterator(CADEntityType.Point);
            }
            else if (dgndbTableLink.TableLinkType == HmEnumExternalTableLinkTypes.Polyline)
            {
                featureValueFieldName = DgnDbStaticFieldName.Category;
                dataTable.MinimumCapacity = DgnDbFile.LineCount;
                entityDataSet = DgnDbFile.GetEntityDataIterator(CADEntityType.Polyline);
            }
            else if (dgndbTableLink.TableLinkType == HmEnumExternalTableLinkTypes.Polygon)
            {
                featureValueFieldName = DgnDbStaticFieldName.Category;
                dataTable.MinimumCapacity = DgnDbFile.PolygonCount;
                entityDataSet = DgnDbFile.GetEntityDataIterator(CADEntityType.Area);
            }
            else
            {
                // Any other link type, including Table, is rejected here; GetDataTable sends Table
                // links to GetECClassDataTableInternal instead.
                throw new ArgumentOutOfRangeException(
                    $"Unknown category name '{Enum.GetName(typeof(HmEnumExternalTableLinkTypes), dgndbTableLink.TableLinkType)}' in external table link.");
            }

            // For class links, the filter switches to ECClassId with the class id as a long, which
            // matches the type IsMatchingFeature compares against.
            if (dgndbTableLink.ClassId != 0)
            {
                featureValueFieldName = DgnDbStaticFieldName.ECClassId;
                featureValue = dgndbTableLink.ClassId;
            }

            try
            {
                // Row loading runs inside BeginLoadData/EndLoadData, and AcceptChanges marks all
                // loaded rows unchanged.
                dataTable.BeginLoadData();

                string label = atablelink.Label;
                // A class id of 0 means there are no EC properties to join, so only graphic fields
                // are loaded.
                if (dgndbTableLink.ClassId == 0)
                {
                    LoadDataTableForGraficsOnly(dataTable, entityDataSet, label, featureValueFieldName, featureValue);
                }
                else
                {
                    LoadDataTableForGraficsAndECData(dataTable, entityDataSet, label, dgndbTableLink.ClassId);
                }

                dataTable.AcceptChanges();
                dataTable.EndLoadData();
            }
            finally
            {
                // The iterator opened above is disposed even if loading throws.
                entityDataSet.Dispose();
            }

            return dataTable;
        }

        /// <summary>
        /// Fills the table with one row per matching entity. Its columns are the iterator's graphic
        /// fields, followed by a generated label column.
        /// </summary>
        private void LoadDataTableForGraficsOnly(DataTable dataTable, ICADFileDataSet entityDataSet,
                                                 string prefix, string featureValueFieldName, object featureValue)
        {
            // The column order here must match the value array filled below: fields in iterator
            // order, then the label.
            SetupTableColumns(dataTable, entityDataSet.Fields);

            int fieldCount = entityDataSet.Fields.Count;
            // One extra space for Feature Label
            object[] values = new object[fieldCount + 1];

            // For example, with 4 graphic fields the value array has 5 slots, and the label goes
            // in slot 4.
            for (entityDataSet.MoveFirst(); !entityDataSet.IsEOF; entityDataSet.MoveNext())
            {
                // Non-matching entities are skipped. The value array is reused, and every slot is
                // overwritten for each loaded row.
                if (IsMatchingFeature(entityDataSet, featureValueFieldName, featureValue))
                {
                    for (int i = 0; i < fieldCount; i++)
                    {
                        values[i] = entityDataSet.Fields[i].Value;
                    }

                    // The prefix is the link label, so labels are built from that label and the
                    // entity id.
                    values[fieldCount] = GenerateFeatureLabel(entityDataSet, prefix);
                    dataTable.LoadDataRow(values, false);
                }
            }
        }

        /// <summary>
        /// Builds one row per EC instance of the class and then fills in graphic fields from
        /// matching entities. Columns are laid out as graphic fields, then EC properties, then the
        /// label.
        /// </summary>
        private void LoadDataTableForGraficsAndECData(DataTable dataTable, ICADFileDataSet entityDataSet,
                                                      string prefix, long classId)
        {
            // If the class has no property list, the table is left untouched with no columns and
            // no rows.
            string ecClassName = DgnDbFile.GetClassName(Convert.ToUInt64(classId));

            IList<DgnDbColumnInfo> properties = DgnDbFile.GetClassProperties(ecClassName);
            if (properties == null)
            {
                return;
            }

            //Append columns for graphic fields
            int graphicFieldCount = entityDataSet.Fields.Count, i;
            // Graphic columns come first, typed from the CAD field types; an unmapped type throws
            // in GetSystemType.
            for (i = 0; i < graphicFieldCount; ++i)
            {
                var field = entityDataSet.Fields[i];
                var column = new DataColumn(field.Name, GetSystemType(field.Type));
                dataTable.Columns.Add(column);
            }

            //Append columns for ECProperties
            int ecFieldCount = properties.Count;
            // The query selects ECInstanceId followed by every property in bracketed form, and the
            // columns are added in the same order.
            var columnFragment = new System.Text.StringBuilder("SELECT ECInstanceId");
            for (i = 0; i < ecFieldCount; ++i)
            {
                var p = properties[i];
                dataTable.Columns.Add(p.Name, p.DataType);

                columnFragment.Append(",[");
                columnFragment.Append(p.Name);
                columnFragment.Append("]");
            }

            // The class's SQL name is used as the source of the query.
            columnFragment.Append(" FROM ");
            columnFragment.Append(DgnDbFile.GetSqlClassName(ecClassName));

            //Feature Label
            AppendLabelColumn(dataTable);

            // For example, with 3 graphic fields and 2 properties there are 6 columns: the reader
            // fills 3 values (id plus 2 properties), the properties are copied to slots 3 and 4,
            // and the label sits in slot 5.
            int capacity = ecFieldCount + graphicFieldCount + 1;
            // The first reader value is the ECInstanceId, so this array holds one slot more than
            // the property count.
            var recordValue = new object[ecFieldCount + 1];
            var values = new object[capacity];

            //IDictionary<ECInstanceId,DataRow>
            var instanceIdToDataRow = new Dictionary<long, DataRow>();

            //Append all records from DB connection
            using (var connection = new DgnDbConnection(DgnDbFile, false))
            {
                using (var cmd = new DgnDbCommand(columnFragment.ToString(), connection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        // Graphic slots of the values array are never written in this loop and
                        // stay null, so rows are first created with only their EC properties.
                        while (reader.Read())
                        {
                            reader.GetValues(recordValue);

                            // Add the ecproperty fields
                            Array.Copy(recordValue, 1, values, graphicFieldCount, ecFieldCount);
                            // Each row is kept by instance id so that the graphics pass can fill
                            // in the rest of it.
                            DataRow dataRow = dataTable.LoadDataRow(values, false);
                            // Dictionary.Add throws if the query returns the same ECInstanceId
                            // twice.
                            instanceIdToDataRow.Add(Convert.ToInt64(recordValue[0]), dataRow);
                        }
                    }
                }
            }

            //Append all records from Grafics
            entityDataSet.MoveFirst();
            // The second pass completes rows from the iterator. Instances with no matching graphic
            // entity keep null graphic fields and a null label.
            while (!entityDataSet.IsEOF)
            {
                // Here the class id is passed as a long so that it equals the boxed ECClassId
                // field value.
                if (IsMatchingFeature(entityDataSet, DgnDbStaticFieldName.ECClassId, classId))
                {
                    long instanceId = (long)entityDataSet.Fields[DgnDbStaticFieldName.ECInstanceId].Value;
                    DataRow dataRow;
                    // A graphic entity with no database row is only traced and then skipped; no
                    // row is created for it.
                    if(!instanceIdToDataRow.TryGetValue(instanceId, out dataRow))
                    {
                        TraceLibrary.WriteLine(HmTraceLevel.Release, string.Format("ECInstanceId={0} of grafics has no corresponding database row", instanceId));
                    }
                    else
                    {
                        for (i = 0; i < graphicFieldCount; ++i)
                        {
                            dataRow[i] = entityDataSet.Fields[i].Value;
                        }
                        // The label column is last, at index graphicFieldCount plus ecFieldCount.
                        dataRow[ecFieldCount + graphicFieldCount] = GenerateFeatureLabel(entityDataSet, prefix);
                    }
                }
                // The cursor is advanced outside the if, so non-matching entities do not stall the
                // loop.
                entityDataSet.MoveNext();
            }
        }

        /// <summary>
        /// Adds the label column, typed as string, at the end of the current columns.
        /// </summary>
        private void AppendLabelColumn(DataTable dataTable)
        {
            dataTable.Columns.Add(new DataColumn(HmExternalDatabaseLibrary.LabelField, typeof(string)));
        }

        /// <summary>
        /// Returns a dictionary from each ECInstanceId of the class to that instance's value of the
        /// key property. It returns null when the class has no property list.
        /// </summary>
        private IDictionary<long, object> BuildECDataFieldValueToECInstanceIdMap(string keyFieldName, long classId)
        {
            string ecClassName = DgnDbFile.GetClassName(Convert.ToUInt64(classId));
            var properties = DgnDbFile.GetClassProperties(ecClassName);
            if (properties == null)
            {
                return null;
            }

            IDictionary<long, object> keyValueToECInstanceIdMap = null;

            string tableName = DgnDbFile.GetSqlClassName(ecClassName);
            using (var dgndbConnection = new DgnDbConnection(DgnDbFile, false))
            {
                // Counting the rows first lets the dictionary be sized once before filling.
                const string commandName = "SELECT Count(ECInstanceId) FROM {0}";
                string cmdText = string.Format(commandName, tableName);
                int recordCount;
                using (DgnDbCommand cmd = new DgnDbCommand(cmdText, dgndbConnection))
                {
                    recordCount = Convert.ToInt32(cmd.ExecuteScalar());
                }

                keyValueToECInstanceIdMap = DictionaryLibrary.NewDictionary<long, object>(recordCount);

                // The key field name is escaped and placed in brackets, so a name such as "a]b"
                // becomes "[a]]b]" in the query.
                string fullCommandText = string.Format("SELECT ECInstanceId,[{0}] FROM {1}", EscapeIdentifier(keyFieldName), tableName);
                using (DgnDbCommand cmd = new DgnDbCommand(fullCommandText, dgndbConnection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            long instanceId = reader.GetInt64(0);
                            object keyFieldValue = reader.GetValue(1);
                            // Add throws if the query returns the same instance id twice.
                            keyValueToECInstanceIdMap.Add(instanceId, keyFieldValue);
                        }
                    }
                }
            }

            return keyValueToECInstanceIdMap;
        }

        /// <summary>
        /// Reads every row of an EC class table. The link label serves as both the class name and
        /// the label prefix.
        /// </summary>
        private DataTable GetECClassDataTableInternal(IExternalTableLink atablelink, IExternalDatabaseLink aexdblink, bool getAllColumns)
        {
            if (IsTableCached(atablelink))
            {
                return m_CachedTable;
            }

            var prefix = atablelink.Label;

            DataTable dataTable = SupportLibrary.NewDataTable(prefix);

            // Properties are looked up by the class name taken from the label.
            var properties = DgnDbFile.GetClassProperties(prefix);

            int propertyCount = properties == null ? 0 : properties.Count;

            // A class with no properties gives an empty table with no columns, and no query is
            // run.
            if (properties == null || propertyCount == 0)
            {
                return dataTable;
            }

            // The select list has no ECInstanceId here; only the properties are read, in column
            // order.
            var columnFragment = new System.Text.StringBuilder("SELECT ");

            for (int i = 0; i < propertyCount; ++i)
            {
                var p = properties[i];
                dataTable.Columns.Add(p.Name, p.DataType);

                // A comma is added only before the second and later names, so the list has no
                // leading comma.
                columnFragment.Append(i > 0 ? ",[" : "[");
                columnFragment.Append(p.Name);
                columnFragment.Append("]");
            }

            columnFragment.Append(" FROM ");
            columnFragment.Append(DgnDbFile.GetSqlClassName(prefix));

            // The label column comes after all property columns, at index propertyCount.
            AppendLabelColumn(dataTable);

            using (var connection = new DgnDbConnection(DgnDbFile, false))
            {
                using (var cmd = new DgnDbCommand(columnFragment.ToString(), connection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        try
                        {
                            dataTable.BeginLoadData();
                            int count = 0;
                            // The reader fills the first propertyCount slots, and the last slot
                            // holds the label.
                            object[] values = new object[propertyCount + 1];
                            while (reader.Read())
                            {
                                // The counter starts from 1, so for class "Pipe" the rows are
                                // labelled "Pipe-1", "Pipe-2" and so on, formatted with the
                                // invariant culture.
                                ++count;
                                reader.GetValues(values);

                                // Add feature Label
                                values[propertyCount] = prefix + "-" + count.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                                dataTable.LoadDataRow(values, false);
                            }
                        }
                        finally
                        {
                            // The finally block ends the load and accepts changes even when
                            // reading fails partway.
                            dataTable.AcceptChanges();
                            dataTable.EndLoadData();
                        }

                        return dataTable;
                    }
                }
            }
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Releases the open file and suppresses finalization; calling it again does nothing.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The m_disposed guard makes repeated calls harmless.
            if (m_disposed)
                return;

            // The file is released only on an explicit Dispose, and the property is cleared so a
            // later reader call would reopen it.
            if (disposing && (DgnDbFile != null))
            {
                DgnDbFile.Dispose();
                DgnDbFile = null;
            }

            // Indicate that the instance has been disposed.
            m_disposed = true;
        }

        #endregion

        #region HmExternalDatabase Members

        /// <summary>
        /// Shows the file dialog; a successful choice also opens the file.
        /// </summary>
        protected override bool BrowseForDatabase(IExternalDatabaseLink aexdblink, bool appSupportsPolygonElementTypes)
        {
            return BrowseForDgnDbFiles(aexdblink, appSupportsPolygonElementTypes);
        }

        protected override ArrayList GetFieldLinks(IExternalDatabaseLink aexdblink, string atablename)
        {
            // Builds field links from the point iterator with class id 0, so only the graphic
            // fields and the label field are listed, whatever table is named.
            CADEntityType shapeType = CADEntityType.Point;
            return GetFieldLinks(0, shapeType);
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Returns KeyValuePair&lt;long, string&gt; entries: (0, name) for each distinct feature
        /// name among entities without a class, then (classId, className) for each distinct class.
        /// If no file is open, the list is empty.
        /// </summary>
        private ArrayList GetFeatureNamesFromMapLayer(CADEntityType shapeType, string featureNameFieldName)
        {
            if (DgnDbFile == null)
            {
                return new ArrayList();
            }

            using (var datasetIterator = DgnDbFile.GetEntityDataIterator(shapeType))
            {
                var featureNameMap = new Hashtable();
                var ecClassIdMap = new Hashtable();

                datasetIterator.MoveFirst();
                ICADField field;

                while (!datasetIterator.IsEOF)
                {
                    // Every entity's class id is read through ECCLASSID_NAME and cast to long,
                    // which assumes the field holds a long.
                    field = datasetIterator.Fields[ECCLASSID_NAME];
                    long classId = (long)field.Value;

                    // Entities without a class are grouped by the given name field, while entities
                    // with a class are grouped by class id.
                    if (classId == 0)
                    {
                        field = datasetIterator.Fields[featureNameFieldName];

                        // Type of featureNameFieldName column could be string, int or double depending on data in the Dgn Db.
                        string featureName = field.Value.ToString();

                        // For example, two "Pipes" entities with class 0 and three with class 42
                        // give only two entries: (0, "Pipes") and (42, the name of class 42).
                        if (!featureNameMap.Contains(featureName))
                        {
                            featureNameMap.Add(featureName, new KeyValuePair<long, string>(classId, featureName));
                        }
                    }
                    else if (!ecClassIdMap.Contains(classId))
                    {
                        // Each class name is looked up once per distinct class id.
                        string ecClassName = DgnDbFile.GetClassName(Convert.ToUInt64(classId));

                        ecClassIdMap.Add(classId, new KeyValuePair<long, string>(classId, ecClassName));
                    }

                    datasetIterator.MoveNext();
                }

                // Name-grouped entries come before class entries, but Hashtable gives no order
                // within each group.
                var list = new ArrayList(featureNameMap.Values);
                list.AddRange(ecClassIdMap.Values);
                return list;
            }
        }

        private bool IsMatchingFeature(ICADFileDataSet datasetIterator, string fieldName, object featureValue)
        {
            // Object.Equals on boxed values also compares types, so featureValue must have the
            // same runtime type as the field value, for example a long for ECClassId. A string
            // feature name is compared with the field value's ToString text, as it was stored.
            object fieldValue = datasetIterator.Fields[fieldName].Value;
            // Only when the target is a string and the stored value is another type does the
            // comparison go through text, so a double 12 stored in Text matches the name "12".
            if (featureValue is string && fieldValue != null && !(fieldValue is string))
            {
                return fieldValue.ToString().Equals(featureValue);
            }
            return fieldValue.Equals(featureValue);
        }

        /// <summary>
        /// Builds the label from a localized pattern, the given prefix and the entity's "Entity"
        /// field, with the id formatted in the invariant culture so labels do not vary with locale.
        /// </summary>
        private string GenerateFeatureLabel(ICADFileDataSet entityDataSet, string prefix)
        {
            object oid = entityDataSet.Fields["Entity"].Value;
            return TextManager.Current["MBAutoGeneratedLabelField", prefix,
                Convert.ToString(oid, CultureInfo.InvariantCulture)];
        }

        // A delegate fits in the case that the keyfield is ECProperty
        // The object dataset and string fieldname is unused in the case.
        private delegate object GetFeatureIdFromKeyFieldDelegate(ICADFileDataSet entityDataset, string fieldName);

        /// <summary>
        /// Used as the key delegate when the key field is a graphic field; it returns that field's
        /// raw value.
        /// </summary>
        private object GetFieldValue(ICADFileDataSet entityDataSet, string fieldName)
        {
            return entityDataSet.Fields[fieldName].Value;
        }

        /// <summary>
        /// Doubles each closing bracket so that the name stays inside the [ ] quoting; a null name
        /// stays null.
        /// </summary>
        private static string EscapeIdentifier(string name)
        {
            return name == null ? null : name.Replace("]", "]]");
        }

        /// <summary>
        /// Lets the user choose a DGN database, .imodel or .dgn file, stores it on the link and
        /// opens it. The result reflects only whether the dialog was confirmed.
        /// </summary>
        private bool BrowseForDgnDbFiles(IExternalDatabaseLink aexdblink, bool appSupportsPolygonElementTypes)
        {
            OpenFileWrapper openfiledlg = new OpenFileWrapper();

            bool diaoktoclose = false;

            // Set filter options and filter index.
            openfiledlg.AddExtension = true;
            // The dialog requires an existing file and path, and follows shortcuts to their
            // targets.
            openfiledlg.CheckFileExists = true;
            openfiledlg.CheckPathExists = true;
            openfiledlg.DereferenceLinks = true;
            // The filter covers .idgndb, .imodel and .dgn in a single entry.
            openfiledlg.Filter = TextManager.Current["MBDataSourceFileNameDgnDb"] + HmExternalDatabaseType.FileDialogFilterExtensionString("*.idgndb;*" + IMODEL_EXTENSION + ";*" + DGN_EXTENSION);
            openfiledlg.Multiselect = false;
            openfiledlg.RestoreDirectory = true;

            // Only an OK result counts as a choice; cancel leaves the link unchanged.
            diaoktoclose = (DialogResult.OK == openfiledlg.ShowPrompt(null, false));

            if (diaoktoclose)
            {
                string filename = openfiledlg.FileProxy.LocalFileName;
                aexdblink.FileProxyObject = openfiledlg.FileProxy;
                aexdblink.ExternalDataSource = Path.GetFullPath(filename);

                // Whether Initialize succeeds is not reflected in the return value.
                Initialize(aexdblink, appSupportsPolygonElementTypes);
            }

            openfiledlg.Dispose();

            return diaoktoclose;
        }

        /// <summary>
        /// Opens the link's file into DgnDbFile. An .imodel is extracted and a .dgn is converted to
        /// a cache file first, and any other file is opened directly. It returns false on an empty
        /// path, a missing file or a failed open.
        /// </summary>
        private bool Initialize(IExternalDatabaseLink aexdblink, bool appSupportsPolygonElementTypes)
        {
            // An empty path fails at once, before any file system call is made.
            if (aexdblink.ExternalDataSource.Length == 0)
            {
                return false;
            }

            // Determine the sqlitedb cache file of datasource
            string cacheFileName = aexdblink.ExternalDataSource;
            // The source itself must exist, even when a cache file is what gets opened.
            if (!File.Exists(cacheFileName))
            {
                return false;
            }

            // The source's UTC write time is the freshness stamp for its cache file.
            DateTime lastModifiedTime = File.GetLastWriteTimeUtc(aexdblink.ExternalDataSource);
            // The extension check ignores case, so ".IMODEL" is handled like ".imodel".
            if (String.Compare(Path.GetExtension(cacheFileName), IMODEL_EXTENSION, true) == 0) //Ignore case
            {
                cacheFileName = DgnDbLibrary.GetCacheFilename(aexdblink.ExternalDataSource);
                // The cache is rebuilt when it is missing or its write time differs from the
                // source's, so any edit to the source triggers a new extraction.
                if (!File.Exists(cacheFileName) || lastModifiedTime != File.GetLastWriteTimeUtc(cacheFileName))
                {
                    DgnDbLibrary.ExtractProject(aexdblink.ExternalDataSource, cacheFileName);
                    // Copying the source time onto the cache marks it current, so the next open
                    // with the same source skips extraction.
                    File.SetLastWriteTimeUtc(cacheFileName, lastModifiedTime);
                }
            }
            else if (String.Compare(Path.GetExtension(cacheFileName), DGN_EXTENSION, true) == 0)
            {
                cacheFileName = DgnDbLibrary.GetCacheFilename(aexdblink.ExternalDataSource);
                if (!File.Exists(cacheFileName) || lastModifiedTime != File.GetLastWriteTimeUtc(cacheFileName))
                {
                    DgnDbLibrary.ConvertDgnV8File(aexdblink.ExternalDataSource, cacheFileName, null);
                    File.SetLastWriteTimeUtc(cacheFileName, lastModifiedTime);
                }
            }

            // Both the cache and a directly opened file go through the same open call.
            DgnDbFile = DgnDbLibrary.OpenDgnDb(cacheFileName, null, true);
            if (DgnDbFile == null)
            {
                return false;
            }

            // Closed polylines are read as area entities and cells as points, which decides which
            // iterator each feature appears in.
            DgnDbFile.TreatClosedPolylinesAsPolygons = true;
            DgnDbFile.TreatCellsAsPoints = true;

            return true;
        }

        /// <summary>
        /// Adds one typed column per CAD field in collection order, then a string label column
        /// last, matching the value layout in LoadDataTableForGraficsOnly.
        /// </summary>
        private void SetupTableColumns(DataTable dataTable, ICADFieldCollection fieldCollection)
        {
            for (int fieldCount = fieldCollection.Count, i = 0; i < fieldCount; i++)
            {
                ICADField field = fieldCollection[i];

                DataColumn column = new DataColumn(field.Name, GetSystemType(field.Type));
                dataTable.Columns.Add(column);
            }

            DataColumn labelColumn = new DataColumn(HmExternalDatabaseLibrary.LabelField, typeof(string));
            dataTable.Columns.Add(labelColumn);
        }

        /// <summary>
        /// Adds one column per field link, typed as double when the link has a unit and as string
        /// otherwise; no label column is added here.
        /// </summary>
        private void SetupTableColumns(DataTable dataTable, ArrayList fieldLinks)
        {
            for (int fieldCount = fieldLinks.Count, i = 0; i < fieldCount; i++)
            {
                HmExternalFieldLink fieldLink = fieldLinks[i] as HmExternalFieldLink;

                DataColumn column = new DataColumn(fieldLink.Field, fieldLink.Unit != null? typeof(double) : typeof(string));
                dataTable.Columns.Add(column);
            }
        }

        /// <summary>
        /// Converts a CADFieldType to the .NET datatype being stored in the field.
        /// </summary>
        /// <param name="cadFieldType">The CAD field type.</param>
        /// <returns>The appropriate .NET type.</returns>
        private Type GetSystemType(CADFieldType cadFieldType)
        {
            // Maps each supported CAD field type to the .NET type used for its DataTable column.
            switch (cadFieldType)
            {
                case CADFieldType.Boolean:
                    return typeof(bool);

                case CADFieldType.Double:
                    return typeof(double);

                case CADFieldType.Date:
                    return typeof(DateTime);

                case CADFieldType.Long:
                    return typeof(long);

                case CADFieldType.Point:
                    return typeof(GeometryPoint);

                case CADFieldType.String:
                    return typeof(string);

                default:
                    // Any other field type throws, which stops table setup for that link.
                    throw new InvalidOperationException("CADFieldType not mapped to System Datatype: " + cadFieldType);
            }
        }

        /// <summary>
        /// Lists the entity iterator's graphic fields, then the class's EC properties when classId
        /// is nonzero, then the label field. This is the same column order the data-table loaders
        /// produce.
        /// </summary>
        private ArrayList GetFieldLinks(long classId, CADEntityType entityType)
        {
            using (var dataIterator = DgnDbFile.GetEntityDataIterator(entityType))
            {
                int gfieldCount = dataIterator.Fields.Count;
                // The capacity allows for the graphic fields plus the label; EC links may grow the
                // list beyond that.
                var fieldLinks = new ArrayList(gfieldCount + 1);
                HmExternalFieldLink fieldLink;

                for (int i = 0; i < gfieldCount; i++)
                {
                    fieldLink = new HmExternalFieldLink();
                    fieldLink.Field = dataIterator.Fields[i].Name;
                    fieldLinks.Add(fieldLink);
                }

                // Class id 0 means there is no EC class, so no property links are added.
                if (classId != 0)
                {
                    string className = DgnDbFile.GetClassName(Convert.ToUInt64(classId));
                    var eclinks = GetECPropertyFieldLinks(className);
                    fieldLinks.AddRange(eclinks);
                }

                // The label link always comes last, so it lines up with the label column.
                fieldLink = new HmExternalFieldLink();
                fieldLink.Field = HmExternalDatabaseLibrary.LabelField;
                fieldLinks.Add(fieldLink);
                return fieldLinks;
            }
        }

        /// <summary>
        /// Creates one field link per EC property of the named class, carrying the property's unit.
        /// </summary>
        private ArrayList GetECPropertyFieldLinks(string ecClassName)
        {
            var properties = DgnDbFile.GetClassProperties(ecClassName);

            // The property list must not be null here; the list is sized to its count.
            var fieldLinks = new ArrayList(properties.Count);

            int i = 0;
            foreach (var p in properties)
            {
                HmExternalFieldLink fieldLink = new HmExternalFieldLink();
                fieldLink.Field = p.Name;
                // Both the unit and the external unit are set to the property's unit.
                fieldLink.Unit = p.Unit;
                fieldLink.ExternalUnit = p.Unit;
                //wrap down units with labels other than unity for display purpose
                if (p.Unit != null && p.Unit != Unit.UnitlessUnit)
                {
                    // Properties with a real unit show it in the label through a localized
                    // pattern, for example a property name together with the unit's label "m";
                    // unitless properties keep their plain name.
                    fieldLink.FieldDisplayLabel = TextManager.Current["MBFieldDisplayLabel", p.Name, p.Unit.Label];
                }

                fieldLinks.Add(fieldLink);
                ++i;
            }

            return fieldLinks;
        }


        /// <summary>
        /// Scales every point in the map to meters by the unit of the class property named
        /// fieldName. It does nothing when the property is missing, has no unit or is already in
        /// meters.
        /// </summary>
        void ConvertCooordinatesToUnitsOfMeters(GeometryPointDictionary pointsMap, long classId, string fieldName)
        {
            // The class is looked up from the link's class id, and its property list gives the
            // field's unit.
            string ecClassName = DgnDbFile.GetClassName(Convert.ToUInt64(classId));
            var properties = DgnDbFile.GetClassProperties(ecClassName);
            if (properties == null)
            {
                return;
            }

            // The property is matched by exact name against the link's X field.
            var jectedField = properties.FirstOrDefault(c => (c.Name == fieldName));

            // Make sure the target field has units.
            if (jectedField == null || jectedField.Unit == null)
            {
                return;
            }

            // No conversion if data is already stored in Meters.
            if (jectedField.Unit == Unit.Meters)
            {
                return;
            }

            // One factor is applied to all three axes, so X, Y and Z are assumed to share the X
            // field's unit.
            double factor = jectedField.Unit.ConversionFactor(Unit.Meters);
            // Perform the conversion.
            foreach (ModelBuilderCoordinates p in pointsMap.SourceMap.Values)
            {
                // For example, with a factor of 0.3048, a point (100, 200, 0) becomes (30.48,
                // 60.96, 0).
                p.X *= factor;
                p.Y *= factor;
                p.Z *= factor;
            }
        }

        #endregion

        #region Private properties

        /// <summary>
        /// Holds the open data source shared by every reader method. Initialize sets it, Dispose
        /// releases and clears it, and null means nothing is open yet.
        /// </summary>
        private DgnDbDataSource DgnDbFile { get; set; }

        #endregion // Private properties

        #endregion // HmExternalDatabaseType overrides

    }
}
