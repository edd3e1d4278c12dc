using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using Syrofen.Framework;
using Syrofen.Framework.Library;
using Syrofen.Framework.Application;
using Syrofen.ModelBuilder.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.RealDWG;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder
{
    /// <summary>
    /// Class representing an external AutoCAD database
    /// </summary>
    public class HmAutoCADExternalDatabaseType : HmSpatialExternalDatabaseType, IFileBasedExternalDatabaseType
    {
        #region Constants

        // Static CAD layer names that are suggested to the user
        private const string POINT_LAYER_NAME           = "CADPoint";
        private const string LINE_LAYER_NAME            = "CADLine";
        private const string AREA_LAYER_NAME            = "CADArea";

        private const string CAD_FEATURE_COLUMN_NAME    = "Layer";
        private const string CAD_POINT_FEATURE_COLUMN_NAME = "Text";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HmAutoCADExternalDatabaseType"/> class.
        /// </summary>
        public HmAutoCADExternalDatabaseType(HmEnumExternalDatabaseTypes aenumid, string alabel, string aextension, string aconnectionString)
            : base(aenumid, alabel, aextension, aconnectionString)
        {
        }

        #endregion

        #region methods

        public override string DatabaseNameFor(IExternalDatabaseLink aexdblink)
        {
            return Path.GetFileNameWithoutExtension(aexdblink.FriendlyExternalDataSourcePath());
        }

        /// <summary>
        /// DBNull equals only DBNull; other values use Equals, so boxed numbers of different types
        /// compare unequal.
        /// </summary>
        private bool ColumnEqual(object A, object B)
        {
            if (A == DBNull.Value && B == DBNull.Value) return true;
            if (A == DBNull.Value || B == DBNull.Value) return false;
            return (A.Equals(B));
        }

        /// <summary>
        /// Given is a map layer and a shape type, this function will give back
        /// a list of the available data tables for this map layer
        /// </summary>
        private ArrayList GetFeatureNamesFromMapLayer(Syrofen.RealDWG.ACADEntityType shapeType, string featureNameFieldName)
        {
            return GetDataTableNamesForLayer(shapeType, featureNameFieldName);
        }

        /// <summary>
        /// Based on the input External Database Link, find and return
        /// all the valid Table Links that can be made.
        /// </summary>
        public override ArrayList GetTableLinks(IExternalDatabaseLink exdblink)
        {
            ArrayList tableLinks = new ArrayList();

            // No external data source has been specified.
            if (exdblink.ExternalDataSource.Length == 0)
            {
                return tableLinks;
            }

            // Only initialize the database if we need to 
            // (e.g., opening a Project and a database is specified, but not yet connected to the database.)
            if (ACADFile == null && !Initialize(exdblink,HmExternalDatabaseType.ApplicationSupportsPolygonElementTypes))
            {
                return tableLinks;
            }

            ArrayList shapeTableNamesPoint = new ArrayList();
            ArrayList shapeTableNamesLine = new ArrayList();
            ArrayList shapeTableNamesPoly = new ArrayList();

            // Determine what shape types are available to create links for
            // Then retrieve all the data table names for each shape type.
            if (ACADFile.PointCount > 0)
            {
                shapeTableNamesPoint = GetFeatureNamesFromMapLayer(Syrofen.RealDWG.ACADEntityType.Point, CAD_POINT_FEATURE_COLUMN_NAME);
            }
            if (ACADFile.PolygonCount > 0)
            {
                shapeTableNamesPoly = GetFeatureNamesFromMapLayer(Syrofen.RealDWG.ACADEntityType.Area, CAD_FEATURE_COLUMN_NAME);
            }
            if (ACADFile.LineCount > 0)
            {
                shapeTableNamesLine = GetFeatureNamesFromMapLayer(Syrofen.RealDWG.ACADEntityType.Polyline, CAD_FEATURE_COLUMN_NAME);
            }

            // Populate the table links depending on which shapes and what data tables are available.
            if (shapeTableNamesPoint.Count > 0)
            {
                foreach (string atablename in shapeTableNamesPoint)
                {
                    HmAutoCADExternalTableLink tablelink = new HmAutoCADExternalTableLink(atablename, Syrofen.Support.Support.TextManager.Current["MBPointTableDescription", atablename], POINT_LAYER_NAME);
                    tablelink.TableLinkType = HmEnumExternalTableLinkTypes.Point;
                    tablelink.ExternalFieldLinks = GetFieldLinks();
                    tablelink.ElementTypeDefinition.XField = HmExternalDatabaseLibrary.AutoField;
                    tablelink.ElementTypeDefinition.YField = HmExternalDatabaseLibrary.AutoField;
                    tableLinks.Add(tablelink);
                }
            }
            if (shapeTableNamesPoly.Count > 0)
            {
                foreach (string atablename in shapeTableNamesPoly)
                {
                    HmAutoCADExternalTableLink tablelink = new HmAutoCADExternalTableLink(atablename, Syrofen.Support.Support.TextManager.Current["MBPolygonTableDescription", atablename], AREA_LAYER_NAME);
                    tablelink.TableLinkType = HmEnumExternalTableLinkTypes.Polygon;
                    tablelink.ExternalFieldLinks = GetFieldLinks();
                    tablelink.ElementTypeDefinition.XField = HmExternalDatabaseLibrary.AutoField;
                    tablelink.ElementTypeDefinition.YField = HmExternalDatabaseLibrary.AutoField;
                    tableLinks.Add(tablelink);
                }
            }
            if (shapeTableNamesLine.Count > 0)
            {
                foreach (string atablename in shapeTableNamesLine)
                {
                    // A layer that holds closed areas also yields line rows because closed
                    // polylines are read as polygons too, so a layer already listed as a polygon
                    // table is not offered again as a polyline table.
                    if (!shapeTableNamesPoly.Contains(atablename))
                    {
                        HmAutoCADExternalTableLink tablelink = new HmAutoCADExternalTableLink(atablename, Syrofen.Support.Support.TextManager.Current["MBPolylineTableDescription", atablename], LINE_LAYER_NAME);
                        tablelink.TableLinkType = HmEnumExternalTableLinkTypes.Polyline;
                        tablelink.ExternalFieldLinks = GetFieldLinks();
                        tablelink.ElementTypeDefinition.XField = HmExternalDatabaseLibrary.AutoField;
                        tablelink.ElementTypeDefinition.YField = HmExternalDatabaseLibrary.AutoField;
                        tableLinks.Add(tablelink);
                    }
                }
            }

            return tableLinks;
        }

        /// <summary>
        /// Tests the database connection to see if the external
        /// data source actually exists.
        /// </summary>
        public override bool TestConnection(IExternalDatabaseLink aexdblink)
        {
            // external data source hasn't been set up yet
            if (string.IsNullOrEmpty(aexdblink.ExternalDataSource))
            {
                return false;
            }
            return ProjectWiseLibrary.ReferencedFilesExist(aexdblink);
        }

        /// <summary>
        /// Public interface to get a geometry Hashtable
        /// Note: The Key is a point's ID field or Fid.
        /// </summary>
        public override GeometryPointDictionary GetNodeGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IExternalDatabaseLink aexdblink)
        {
            HmAutoCADExternalTableLink tablelink = (HmAutoCADExternalTableLink)atablelink;

            // Return an empty points table if this isn't a point type dataset.
            if (tablelink.CADLayerName != POINT_LAYER_NAME)
            {
                return new GeometryPointDictionary();
            }

            GeometryPointDictionary pointMap = new GeometryPointDictionary(ACADFile.PointCount);

            string labelFieldName = HmExternalDatabaseLibrary.LabelField;

            // Make sure we have positioned ourself in the right shape type.
            ACADFile.SetEntityType(Syrofen.RealDWG.ACADEntityType.Point);
            ACADFile.MoveFirst();

            while (!ACADFile.IsEOF())
            {
                // Ignore any rows that aren't associated with our point layer type.
                if (RowContainsFeatureName(CAD_POINT_FEATURE_COLUMN_NAME, tablelink.FeatureName))
                {
                    string key = string.Empty;

                    if (atablelink.KeyField == labelFieldName)
                    {
                        // Generated labels use the one-based entity position within the current
                        // entity type, e.g. position 0 gives "1"; GetDataTable builds the same
                        // label, so keys here match the label column there.
                        key = GetLabelForFeature(atablelink.Label, (ACADFile.GetPosition() + 1).ToString());
                    }
                    else
                    {
                        key = ACADFile.GetFieldValue(atablelink.KeyField).ToString();
                    }

                    // Add throws on a duplicate key, so two points on the layer with the same key
                    // field value stop the whole load.
                    pointMap.Add(key, new ModelBuilderCoordinates(ACADFile.GetPointLocation()));
                }

                ACADFile.MoveNext();
            }

            return pointMap;
        }

        /// <summary>
        /// Public interface to get a geometry Hashtable
        /// Note: The Key is the link's ID field or Fid.
        /// </summary>
        public override GeometryPolylineDictionary GetPipeGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IExternalDatabaseLink aexdblink)
        {
            HmAutoCADExternalTableLink tablelink = (HmAutoCADExternalTableLink)atablelink;
         	
            // Check for line layer type only
            if (tablelink.CADLayerName != LINE_LAYER_NAME)
                return new GeometryPolylineDictionary();

            ChunkyDictionary<object, ArrayList> internalPipeMap = NewPolylineDictionary();

            string labelFieldName = HmExternalDatabaseLibrary.LabelField;

            // Make sure we have positioned ourself in the right shape type.
            ACADFile.SetEntityType(Syrofen.RealDWG.ACADEntityType.Polyline);
            ACADFile.MoveFirst();

            while (!ACADFile.IsEOF())
            {
                if (RowContainsFeatureName(CAD_FEATURE_COLUMN_NAME, tablelink.FeatureName))
                {
                    string key = string.Empty;
                    if (atablelink.KeyField == labelFieldName)
                    {
                        key = GetLabelForFeature(atablelink.Label, (ACADFile.GetPosition() + 1).ToString());
                    }
                    else
                    {
                        key = ACADFile.GetFieldValue(atablelink.KeyField).ToString();
                    }

                    ArrayList coords = ACADFile.GetPartData(0);
                    if (coords != null)
                    {
                        // Indexer assignment means a duplicate key keeps the last line read; only
                        // the first part of each entity is taken.
                        internalPipeMap[key] = coords;
                    }
                }
                ACADFile.MoveNext();
            }

            return new GeometryPolylineDictionaryAdapter(internalPipeMap);
        }

        /// <summary>
        /// Public interface to get a geometry Hashtable
        /// Note: The Key is the polygon's ID field or Fid.
        /// </summary>
        public override IDictionary GetPolygonGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IExternalDatabaseLink aexdblink)
        {
            HmAutoCADExternalTableLink tablelink = (HmAutoCADExternalTableLink)atablelink;

            // Check for area layer type only
            if (tablelink.CADLayerName != AREA_LAYER_NAME)
                return new Hashtable();

            Hashtable polygonMap = new Hashtable(ACADFile.PolygonCount);
            string labelFieldName = HmExternalDatabaseLibrary.LabelField;

            // Make sure we have positioned ourself in the right shape type.
            ACADFile.SetEntityType(Syrofen.RealDWG.ACADEntityType.Area);
            ACADFile.MoveFirst();

            while (!ACADFile.IsEOF())
            { 
                if (RowContainsFeatureName(CAD_FEATURE_COLUMN_NAME, tablelink.FeatureName))
                {
                    string key = string.Empty;
                    if (atablelink.KeyField == labelFieldName)
                    {
                        key = GetLabelForFeature(atablelink.Label, (ACADFile.GetPosition() + 1).ToString());
                    }
                    else
                    {
                        key = ACADFile.GetFieldValue(atablelink.KeyField).ToString();
                    }

                    ArrayList coords = ACADFile.GetPartData(0);
                    if (coords != null)
                    {
                        if (coords.Count > 2)
                        {
                            // close the ring if we need to.
                            if ((GeometryPoint)coords[0] != (GeometryPoint)coords[coords.Count - 1])
                            {
                                coords.Add((GeometryPoint)coords[0]);
                            }
                        }
                        else // not enough points to make a ring
                        {
                            // Two points or fewer cannot bound an area; the key is still stored,
                            // with a null value, so the row stays visible to callers as a polygon
                            // without geometry.
                            coords = null;
                        }

                        // non-null entries should be composed of multiple collinear points indicating a polygon area vs single line.
                        if (coords != null && GeometryLibrary.IsCollinear(coords))
                            coords = null;

                        // Null entries are stored on purpose, and a later row with the same key
                        // replaces an earlier one instead of throwing.
                        polygonMap[key] = coords;
                    }
                }
                ACADFile.MoveNext();
            }

            return polygonMap;
        }

        /// <summary>
        /// Rows match only on an exact, case-sensitive name; a null field name matches nothing.
        /// </summary>
        private bool RowContainsFeatureName(string featureFieldName, string featureName)
        {
            if (featureFieldName != null)
            {
                string name = ACADFile.GetFieldValue(featureFieldName).ToString();
                if (name == featureName) return true;
                return false;
            }
            return false;
        }

        /// <summary>
        /// Returns the names of all the data tables in the database.
        /// </summary>
        private ArrayList GetDataTableNamesForLayer(Syrofen.RealDWG.ACADEntityType shapeType, string featureColumnName)
        {

            ArrayList list = new ArrayList();
            // An unopened or missing file yields an empty list, not an error.
            if (ACADFile == null || !ACADFile.IsOpen())
            {
                return list;
            }

            // The hashtable removes duplicate layer names while the list keeps the order they are
            // first seen in the file.
            Hashtable featureNames = new Hashtable();
            ACADFile.SetEntityType(shapeType);
            ACADFile.MoveFirst();
            while (!ACADFile.IsEOF())
            {
                string Name = ACADFile.GetFieldValue(featureColumnName).ToString(); 
                if (!featureNames.Contains(Name))
                {
                    list.Add(Name);
                    featureNames.Add(Name, null);
                }
                ACADFile.MoveNext();
            }

            return list;
        }

        /// <summary>
        /// Returns a DataTable containing all of the database records for the given DataLink
        /// </summary>
        public override DataTable GetDataTable(IExternalTableLink atablelink, IExternalDatabaseLink aexdblink, bool getAllColumns)
        {
            // Check to see if the requested table is already cached
            if (IsTableCached(atablelink))
            {
                return m_CachedTable;
            }

            DataTable dt = SupportLibrary.NewDataTable(atablelink.Label);
            string tname = atablelink.Label;

            Syrofen.ModelBuilder.HmAutoCADExternalTableLink CADatablelink = (Syrofen.ModelBuilder.HmAutoCADExternalTableLink)atablelink; 
            // Point features store the feature name in a different column for some reason.
            string featureColumnName = CAD_FEATURE_COLUMN_NAME;

            if (CADatablelink.CADLayerName == POINT_LAYER_NAME)
            {
                featureColumnName = CAD_POINT_FEATURE_COLUMN_NAME;
            }

            dt.BeginLoadData();

            List<string> fieldNames = ACADFile.GetFieldNames();
            AddTableColumns(dt);
            // Append a hidden label field
            dt.Columns.Add(new DataColumn(HmExternalDatabaseLibrary.LabelField, typeof(string)));
            int ShapeCount = 0;

            if (CADatablelink.CADLayerName == POINT_LAYER_NAME)
            {
                ShapeCount = ACADFile.PointCount;
                ACADFile.SetEntityType(Syrofen.RealDWG.ACADEntityType.Point);
            }
            else if (CADatablelink.CADLayerName == LINE_LAYER_NAME)
            {
                ShapeCount = ACADFile.LineCount;
                ACADFile.SetEntityType(Syrofen.RealDWG.ACADEntityType.Polyline);
            }
            else if (CADatablelink.CADLayerName == AREA_LAYER_NAME)
            {
                ShapeCount = ACADFile.PolygonCount;
                ACADFile.SetEntityType(Syrofen.RealDWG.ACADEntityType.Area);
            }

            // One buffer is reused for every row; LoadDataRow copies the values, and its order
            // must match the columns added by AddTableColumns.
            object[] rowValues = new object[fieldNames.Count];
            dt.MinimumCapacity = ShapeCount;
            ACADFile.MoveFirst();
            while (!ACADFile.IsEOF())
            {
                // Throw it away if its not what we want
                if (RowContainsFeatureName(featureColumnName, CADatablelink.FeatureName))
                {
                    //Loop thru columns and insert record values into a data table
                    for (int i = 0; i < fieldNames.Count; i++)
                    {
                        rowValues[i] = ACADFile.GetFieldValue(fieldNames[i]);
                    }
                    DataRow newRow;
                    newRow = dt.LoadDataRow(rowValues, false);
                    // Rows are loaded with changes pending and accepted together once the loop
                    // ends.
                    newRow[HmExternalDatabaseLibrary.LabelField] = GetLabelForFeature(tname, (ACADFile.GetPosition() + 1).ToString());
                }

                ACADFile.MoveNext();
            }

            dt.AcceptChanges();
            dt.EndLoadData();

            return dt;
        }

        #endregion

        #region Disposal

        /// <summary>
        /// Properly disposes this instance.
        /// </summary>
        public override void Dispose()
        {
            // Disposing twice is allowed because the field is cleared afterwards.
            if (m_ACADFile != null)
            {
                m_ACADFile.Dispose();
            }
            m_ACADFile = null;
        }
        #endregion

        #region Utilities

        protected override bool BrowseForDatabase(IExternalDatabaseLink aexdblink, bool appSupportsPolygonElementTypes)
        {
            return BrowseForAutoCADFiles(aexdblink, appSupportsPolygonElementTypes);
        }

        protected string GetLabelForFeature(string prefix, string FID)
        {
            return Syrofen.Support.Support.TextManager.Current["MBAutoGeneratedLabelField", prefix, FID];
        }

        protected override ArrayList GetFieldLinks(IExternalDatabaseLink aexdblink, string atablename)
        {
            return GetFieldLinks();
        }


        /// <summary>
        /// Browses for and opens a .dxf file
        /// </summary>
        private bool BrowseForAutoCADFiles(IExternalDatabaseLink aexdblink, bool appSupportsPolygonElementTypes)
        {
            OpenFileWrapper file = new OpenFileWrapper();
            bool result = false;
            file.AddExtension = true;
            file.CheckFileExists = true;
            file.CheckPathExists = true;
            file.DereferenceLinks = true;
            string filter = Syrofen.Support.Support.TextManager.Current["MBDataSourceFileNameCAD"] + FileDialogFilterExtensionString("*.dxf");

            file.Filter = filter;
            file.Multiselect = false;
            file.RestoreDirectory = true;

            // Only OK counts as a choice; cancelling leaves the link unchanged and returns false.
            result = file.ShowPrompt(null, false) == System.Windows.Forms.DialogResult.OK; 

            if (result)
            {
                string FileName = file.FileProxy.LocalFileName;
                aexdblink.FileProxyObject = file.FileProxy;
                // Stored as a full path, so later opens do not depend on the working directory,
                // which RestoreDirectory also leaves unchanged.
                aexdblink.ExternalDataSource = Path.GetFullPath(FileName);
                Initialize(aexdblink, appSupportsPolygonElementTypes);
            }

            file.Dispose();
            return result;
        }

        private bool Initialize(IExternalDatabaseLink aexdblink, bool appSupportsPolygonElementTypes)
        {
            // An empty source path fails here before any file object is created.
            if (aexdblink.ExternalDataSource.Length == 0)
            {
                return false;
            }

            string strFileName = aexdblink.ExternalDataSource;

            if (m_ApplicationDescription != null)
            {
                m_ACADFile = new AutoCADFile(FrameworkHelperLibrary.IsMatchingRealDWGEnvironment(m_ApplicationDescription.LicensePlatformType));
            }
            else
            {
                m_ACADFile = new AutoCADFile();
            }
            // Must be set before OpenFile, since it decides whether closed polylines are counted
            // as polygons, and GetTableLinks relies on that to list area layers.
            m_ACADFile.TreatClosedPolylinesAsPolygons = true;
            if (m_ACADFile.OpenFile(strFileName))
            {
                return true;
            }

            // On a failed open the file object is disposed and cleared, so later ACADFile null
            // checks see the failure.
            m_ACADFile.Dispose();
            m_ACADFile = null;
            return false;
        }

        private void AddTableColumns(DataTable dataTable)
        {
            List<string> fieldNames = ACADFile.GetFieldNames();
            for (int i = 0; i < fieldNames.Count; i++)
            {
                if (dataTable!=null)
                {
                    DataColumn datacol = new DataColumn(fieldNames[i], ACADFile.GetFieldType(fieldNames[i]));
                    dataTable.Columns.Add(datacol);
                }
            }
        }

        /// <summary>
        /// Gets a list of field links
        /// </summary>
        private ArrayList GetFieldLinks()
        {
            List<string> fieldNames = ACADFile.GetFieldNames();

            ArrayList fieldLinks = new ArrayList(fieldNames.Count);
            for (int i = 0; i < fieldNames.Count; i++)
            {
                HmExternalFieldLink fieldLink = new HmExternalFieldLink();
                fieldLink.Field = fieldNames[i];
                fieldLinks.Add(fieldLink);
            }
            // The generated label field always comes last, matching the extra column added to each
            // DataTable.
            HmExternalFieldLink labelField = new HmExternalFieldLink();
            labelField.Field = HmExternalDatabaseLibrary.LabelField;
            fieldLinks.Add(labelField);

            return fieldLinks;
        }

        #endregion

        #region Properties

        private AutoCADFile ACADFile
        {
            get{ return m_ACADFile; }
        }

        /// <summary>
        /// Static, so it applies to every instance; when unset, Initialize creates the file with
        /// default settings.
        /// </summary>
        public static IApplicationDescription ApplicationDescription
        {
            get { return m_ApplicationDescription; }
            set { m_ApplicationDescription = value; }
        }

        #endregion

        #region member fields

        private static IApplicationDescription m_ApplicationDescription;

        private Syrofen.RealDWG.AutoCADFile m_ACADFile;

        #endregion
    }
}
