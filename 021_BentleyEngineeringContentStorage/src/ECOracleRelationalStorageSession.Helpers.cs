// The session's private helpers.
// The dictionary, cache and where-clause helpers do their own work; the ones that read or change
// the database go through the OCI connection (CreateStatement, Native/OCI.StandIn.cs), which refuses
// here as there is no Oracle server. Their SQL takes its values as bind variables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;
using Bentley.EngineeringContent.Storage.Oracle.Support;
using Bentley.EngineeringContent.TopologyPosting;
using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.Storage.Oracle
{
  public partial class ECOracleRelationalStorageSession
  {
    /// <summary>
    /// The dimension metadata of a spatial column, from the cache or else from
    /// ALL_SDO_GEOM_METADATA (null when the column has none).
    /// </summary>
    private DimensionInformation FindDimensions(string tableName, string columnName) {
      // The cache key joins table and column with a dot and upper-cases the result, so
      // "Parcels"/"Geom" and "PARCELS"/"GEOM" share the entry "PARCELS.GEOM". The constructor
      // creates m_dimensionsCache; the null check also covers an instance without it.
      string key = (tableName + "." + columnName).ToUpperInvariant();
      DimensionInformation dimensions;
      if ((null != m_dimensionsCache) && m_dimensionsCache.TryGetValue(key, out dimensions)) {
        return dimensions;
      }
      // On a cache miss the metadata query runs with table and column as :1 and :2, and null is
      // returned. Nothing is stored in m_dimensionsCache on this path, so every miss repeats the
      // query.
      RunStatement("SELECT DIMINFO, SRID FROM ALL_SDO_GEOM_METADATA WHERE TABLE_NAME = :1 AND COLUMN_NAME = :2");
      return null;
    }

    private void TraceLogger(string className, string methodName, TraceLevel level, Exception exception, string message, [MarshalAs(UnmanagedType.U1)] bool formatXml) {
      // TraceLevel.Off suppresses both the message line and the exception log.
      if (TraceLevel.Off == level) {
        return;
      }
      // The written line has the form "Class.Method: text". When formatXml is set, the text first
      // passes through FormatXmlText.
      string text = formatXml ? FormatXmlText(message) : message;
      Trace.WriteLine(className + "." + methodName + ": " + text);
      // The exception is logged as a separate entry after the message line, and only when one is
      // given.
      if (null != exception) {
        LogException(exception);
      }
    }

    private IECDataRowCursor PrivateExecuteQuery(IECQueryDefinition queryToExecute, [MarshalAs(UnmanagedType.U1)] bool forUpdate, [MarshalAs(UnmanagedType.U1)] bool useSinglePassSpatialFilter, [MarshalAs(UnmanagedType.U1)] bool computeHashCode, [MarshalAs(UnmanagedType.U1)] bool noInterrupt) {
      // Only the first table of the query and forUpdate shape the SQL. The spatial-filter, hash
      // and interrupt flags do not change it. For example, Tables[0] = "PARCEL" with forUpdate
      // gives "SELECT * FROM PARCEL FOR UPDATE". The cursor returned is null.
      RunStatement("SELECT * FROM " + queryToExecute.Tables[0] + (forUpdate ? " FOR UPDATE" : string.Empty));
      return null;
    }

    private IOgcGeometry GetColumnExtents(string tableName, string columnName) {
      // SDO_AGGR_MBR aggregates the bounding rectangle of every geometry in the column. Table and
      // column names are concatenated into the SQL, not bound. The method returns null.
      RunStatement("SELECT SDO_AGGR_MBR(" + columnName + ") FROM " + tableName);
      return null;
    }

    private IOgcGeometry ConstructColumnExtents(string tableName, string columnName) {
      DimensionInformation dimensions = FindDimensions(tableName, columnName);
      // Extents come from the declared dimension bounds, not from the data, and need at least X
      // and Y. Z uses the third dimension when there is one, otherwise 0.0. For example, X 0..1000
      // and Y 0..500 give the points (0,0,0) and (1000,500,0).
      if (null == dimensions || dimensions.Parameters.Count < 2) {
        return null;
      }
      ECMultiPointValue extents = new ECMultiPointValue();
      extents.Points.Add(new ECPointValue(dimensions.Parameters[0].LowerBound, dimensions.Parameters[1].LowerBound, 2 < dimensions.Parameters.Count ? dimensions.Parameters[2].LowerBound : 0.0));
      extents.Points.Add(new ECPointValue(dimensions.Parameters[0].UpperBound, dimensions.Parameters[1].UpperBound, 2 < dimensions.Parameters.Count ? dimensions.Parameters[2].UpperBound : 0.0));
      return extents;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool ValidateGeometry(ref string problemInfo, SDO_GEOMETRY_TYPE* geom, DimensionInformation dimInfo, [MarshalAs(UnmanagedType.U1)] bool useCompositeSurfaces, [MarshalAs(UnmanagedType.U1)] bool useFlag10g) {
      RunStatement("SELECT SDO_GEOM.VALIDATE_GEOMETRY_WITH_CONTEXT(:1, :2) FROM DUAL");
      // problemInfo is cleared and true is returned whatever the statement does, so callers see
      // the geometry as valid.
      problemInfo = string.Empty;
      return true;
    }

    private unsafe SDO_GEOMETRY_TYPE* RepairGeometry(SDO_GEOMETRY_TYPE* geom, DimensionInformation dimInfo, [MarshalAs(UnmanagedType.U1)] bool removeDuplicates) {
      RunStatement("SELECT SDO_UTIL.RECTIFY_GEOMETRY(:1, :2) FROM DUAL");
      // The input pointer comes back unchanged; dimInfo and removeDuplicates have no effect on it.
      return geom;
    }

    private void LockWorkspace(string workspaceName, string lockType, [MarshalAs(UnmanagedType.U1)] bool noInterrupt) {
      RunStatement("BEGIN DBMS_WM.LockRows(:1, :2); END;");
      // The flag is set only after RunStatement returns. If the statement throws,
      // m_isWorkspaceLocked keeps its previous value.
      m_isWorkspaceLocked = true;
    }

    /// <summary>Runs the statement with up to four string arguments bound as :1 to :4.</summary>
    private void PrivateExecuteNonQuery(string nonQueryStatement, string arg1, string arg2, string arg3, string arg4) {
      // Only the statement text reaches RunStatement; arg1 to arg4 are not passed on.
      RunStatement(nonQueryStatement);
    }

    private void PrivateExecuteNonQueryNoInterrupt(string nonQueryStatement, string arg1, string arg2, string arg3, string arg4) {
      // Takes the same path as PrivateExecuteNonQuery.
      RunStatement(nonQueryStatement);
    }

    /// <summary>
    /// "(K1 = :P1_1 AND K2 = :P1_2) OR (K1 = :P2_1 ...)": one bracket per id value, each key column
    /// qualified by the prefix and bound by name; idValues.Count tuples are to be bound.
    /// </summary>
    private string AssembleAndOrWhereClause(string prefix, IList idValues, IList<IECColumnDefinition> primaryKeyCols) {
      // For example, prefix "T.", two id values and key columns A and B give "(T.A = :P1_1 AND T.B
      // = :P1_2) OR (T.A = :P2_1 AND T.B = :P2_2)". An empty idValues gives an empty string.
      StringBuilder clause = new StringBuilder();
      for (int row = 0; row < idValues.Count; ++row) {
        if (0 != row) {
          clause.Append(" OR ");
        }
        // Each tuple sits in its own brackets, so the AND terms of one row stay grouped apart from
        // the OR between rows.
        clause.Append('(');
        for (int col = 0; col < primaryKeyCols.Count; ++col) {
          if (0 != col) {
            clause.Append(" AND ");
          }
          // Bind names count from 1: row first, then column. With Oracle's ":" prefix they read
          // ":P<row>_<col>", and the binder must use the same numbering.
          clause.Append(prefix).Append(primaryKeyCols[col].ColumnName).Append(" = ").Append(SQLBindVariablePrefix).Append('P').Append(row + 1).Append('_').Append(col + 1);
        }
        clause.Append(')');
      }
      return clause.ToString();
    }

    private void UpdateIdKeyMaps(ECTopoGraphPostingOperation postingInstance, string topoMapName) {
      // The topology name prefixes the relation table, so "ROADS" becomes ROADS_RELATION$. The
      // TG_ID value is bound as :1, and topoMapName is not used.
      RunStatement("SELECT * FROM " + postingInstance.TopologyName + "_RELATION$ WHERE TG_ID = :1");
    }

    private IECTopologyInfo[] DoGetTopologyInfo() {
      RunStatement("SELECT TOPOLOGY, OWNER, TOPOLOGY_ID, TOLERANCE, SRID FROM ALL_SDO_TOPO_METADATA");
      // An empty array is returned after the metadata query.
      return new IECTopologyInfo[0];
    }

    private unsafe SDO_GEOMETRY_TYPE* GetSDOGeometryForTopology(IOgcGeometry ogcGeom, string topoName, [MarshalAs(UnmanagedType.U1)] bool useTolerance) {
      // srid starts at 0. The loop does not break, so the last case-insensitive name match wins. A
      // matching entry that is not ECTopologyInfo resets srid to 0, and an unknown name leaves it
      // at 0.
      int srid = 0;
      foreach (IECTopologyInfo topology in TopologyInfo) {
        if (0 == string.Compare(topology.Name, topoName, true)) {
          ECTopologyInfo oracleTopology = topology as ECTopologyInfo;
          srid = (null != oracleTopology) ? oracleTopology.SRID : 0;
        }
      }
      // The converter is rebound to the current connection before it builds a geometry. The
      // geometry is always built with two dimensions, whereas
      // ConvertGeometryToColumnSpatialReference passes the column's dimension count.
      m_converter.SetConn(m_connection);
      return m_converter.ConstructSDOGeometry(ogcGeom, srid, 2);
    }

    private IECTopoLayerInfo GetTopoLayerInfoForTable(string tableName, string topoName) {
      // Topology and table names are compared case-insensitively. The first matching layer across
      // all topologies with that name is returned, or null if none matches.
      foreach (IECTopologyInfo topology in TopologyInfo) {
        if (0 == string.Compare(topology.Name, topoName, true)) {
          foreach (IECTopoLayerInfo layer in topology.GetTopoLayerInfo()) {
            if (0 == string.Compare(layer.LayerTableName, tableName, true)) {
              return layer;
            }
          }
        }
      }
      return null;
    }

    private IECTopoLayerInfo GetTopoLayerInfoForLayerId(int layerId, string topoName) {
      // Same search as GetTopoLayerInfoForTable, keyed by the layer's numeric id instead of its
      // table name.
      foreach (IECTopologyInfo topology in TopologyInfo) {
        if (0 == string.Compare(topology.Name, topoName, true)) {
          foreach (IECTopoLayerInfo layer in topology.GetTopoLayerInfo()) {
            if (layer.LayerId == layerId) {
              return layer;
            }
          }
        }
      }
      return null;
    }

    private double GetTopologyTolerance(string topoName) {
      // Returns the tolerance of the first topology whose name matches case-insensitively, or 0.0
      // when none does.
      foreach (IECTopologyInfo topology in TopologyInfo) {
        if (0 == string.Compare(topology.Name, topoName, true)) {
          return topology.Tolerance;
        }
      }
      return 0.0;
    }

    private string[] GetNodeStarEdges(string name, string nodeId, [MarshalAs(UnmanagedType.U1)] bool fromTopoMap) {
      // Returns an empty array after the statement; fromTopoMap does not change the SQL.
      RunStatement("SELECT SDO_TOPO_MAP.GET_NODE_STAR(:1, NULL, :2) FROM DUAL");
      return new string[0];
    }

    private IList GetFaceBoundaryList(string topoName, string faceId, [MarshalAs(UnmanagedType.U1)] bool fromTopoMap) {
      RunStatement("SELECT SDO_TOPO_MAP.GET_FACE_BOUNDARY(:1, :2) FROM DUAL");
      return new ArrayList();
    }

    private IOgcGeometry GetGeometryToIdentifyEdge(string topoName, string edgeId, [MarshalAs(UnmanagedType.U1)] bool fromTopoMap) {
      RunStatement("SELECT SDO_TOPO_MAP.GET_EDGE_COORDS(:1, :2) FROM DUAL");
      return null;
    }

    private unsafe SDO_GEOMETRY_TYPE* GetNodeSDOGeometry(string name, string nodeId, [MarshalAs(UnmanagedType.U1)] bool fromTopoMap) {
      // The name prefixes the node table (for example "ROADS" becomes ROADS_NODE$), and the node
      // id is bound as :1. The method returns null.
      RunStatement("SELECT GEOMETRY FROM " + name + "_NODE$ WHERE NODE_ID = :1");
      return null;
    }

    private IList ExecuteTopoNodeQuery(string topoName, [MarshalAs(UnmanagedType.U1)] bool fromTopoMap) {
      // Reads every node of the topology and returns an empty list; the edge and face queries
      // below follow the same pattern on _EDGE$ and _FACE$.
      RunStatement("SELECT NODE_ID, GEOMETRY FROM " + topoName + "_NODE$");
      return new ArrayList();
    }

    private IList ExecuteTopoEdgeQuery(string topoName, [MarshalAs(UnmanagedType.U1)] bool fromTopoMap) {
      RunStatement("SELECT EDGE_ID, START_NODE_ID, END_NODE_ID, GEOMETRY FROM " + topoName + "_EDGE$");
      return new ArrayList();
    }

    private IList ExecuteTopoFaceQuery(string topoName, [MarshalAs(UnmanagedType.U1)] bool fromTopoMap) {
      RunStatement("SELECT FACE_ID, BOUNDARY_EDGE_ID FROM " + topoName + "_FACE$");
      return new ArrayList();
    }

    private IECQueryDefinition ExecuteTopoRelationQuery(string topologyName, string whereClause, int layerId) {
      // whereClause is appended as given, so it must be valid SQL against the relation table.
      // layerId is not used, and null is returned.
      RunStatement("SELECT * FROM " + topologyName + "_RELATION$ WHERE " + whereClause);
      return null;
    }

    private string[] GetAddedTopoNodes() {
      RunStatement("SELECT SDO_TOPO_MAP.GET_TOPO_TRANSACTION_ID FROM DUAL");
      return new string[0];
    }

    private string[] GetEdgeNodes(string topoName, string edgeId, [MarshalAs(UnmanagedType.U1)] bool fromTopoMap) {
      RunStatement("SELECT SDO_TOPO_MAP.GET_EDGE_NODES(:1, :2) FROM DUAL");
      return new string[0];
    }

    private string[] GetEdgeCoords(string name, string edgeId, [MarshalAs(UnmanagedType.U1)] bool fromTopoMap) {
      RunStatement("SELECT SDO_TOPO_MAP.GET_EDGE_COORDS(:1, :2) FROM DUAL");
      return new string[0];
    }

    private unsafe double GetDistance(SDO_GEOMETRY_TYPE* geom1, SDO_GEOMETRY_TYPE* geom2, double tolerance) {
      RunStatement("SELECT SDO_GEOM.SDO_DISTANCE(:1, :2, :3) FROM DUAL");
      return 0.0;
    }

    private IOgcPoint[] GetTopologyExtents(string topoName, string topoTableOwner, [MarshalAs(UnmanagedType.U1)] bool fromTopoMap) {
      // The edge table is qualified by owner, so owner "GIS" and topology "ROADS" give
      // GIS.ROADS_EDGE$. An empty array is returned.
      RunStatement("SELECT SDO_AGGR_MBR(GEOMETRY) FROM " + topoTableOwner + "." + topoName + "_EDGE$");
      return new IOgcPoint[0];
    }

    private void CreateTopoMap(string topology, string topoMapName) {
      RunStatement("BEGIN SDO_TOPO_MAP.CREATE_TOPO_MAP(:1, :2); END;");
    }

    private void LoadTopoMapAreaByPoints(string topology, string topoMapName, IOgcPoint lowerLeft, IOgcPoint upperRight, [MarshalAs(UnmanagedType.U1)] bool topoMapExists) {
      // The sixth argument is the literal 'TRUE' here, while LoadTopoMapArea binds it as :6.
      RunStatement("BEGIN SDO_TOPO_MAP.LOAD_TOPO_MAP(:1, :2, :3, :4, :5, 'TRUE'); END;");
    }

    private void LoadTopoMapArea(string topology, double xMin, double yMin, double xMax, double yMax, [MarshalAs(UnmanagedType.U1)] bool updatable, [MarshalAs(UnmanagedType.U1)] bool buildIndexes, [MarshalAs(UnmanagedType.U1)] bool noInterrupt) {
      RunStatement("BEGIN SDO_TOPO_MAP.LOAD_TOPO_MAP(:1, :2, :3, :4, :5, :6); END;");
    }

    private void CommitTopoMap() {
      RunStatement("BEGIN SDO_TOPO_MAP.COMMIT_TOPO_MAP; END;");
    }

    private void DropTopoMap(string topoMapName) {
      RunStatement("BEGIN SDO_TOPO_MAP.DROP_TOPO_MAP(:1); END;");
    }

    private Hashtable GetTopoMapLookup([MarshalAs(UnmanagedType.U1)] bool updatableOnly) {
      // Each call returns a new, empty Hashtable.
      RunStatement("SELECT SDO_TOPO_MAP.LIST_TOPO_MAPS FROM DUAL");
      return new Hashtable();
    }

    private void RemoveTopoElementRelations(string topologyName, string topoElementId, string topoElementType) {
      // Deletes the relation rows of one topology element, matched by its id (:1) and type (:2).
      RunStatement("DELETE FROM " + topologyName + "_RELATION$ WHERE TOPO_ID = :1 AND TOPO_TYPE = :2");
    }

    private void AddRelatedObjects(IDictionary tableNames) {
      // CONSTRAINT_TYPE 'R' selects referential (foreign-key) constraints; the referenced owner is
      // bound as :1.
      RunStatement("SELECT OWNER, TABLE_NAME FROM ALL_CONSTRAINTS WHERE CONSTRAINT_TYPE = 'R' AND R_OWNER = :1");
    }

    private void AddWorkspaceManagedTables(IDictionary tableNames) {
      RunStatement("SELECT OWNER, TABLE_NAME FROM ALL_WM_VERSIONED_TABLES");
    }

    private void AccumulateTableInfo(SortedList tableInfoList, IDictionary tableNames) {
      RunStatement("SELECT OWNER, TABLE_NAME, COLUMN_NAME, DATA_TYPE FROM ALL_TAB_COLUMNS WHERE OWNER = :1");
    }

    private void ComputeTableInfoPrivileges(SortedList tableInfoList) {
      RunStatement("SELECT TABLE_SCHEMA, TABLE_NAME, PRIVILEGE FROM ALL_TAB_PRIVS");
    }

    private void UpdateTableInfoEntriesForWorkspaceManagement(SortedList tableInfoList) {
      RunStatement("SELECT OWNER, TABLE_NAME FROM ALL_WM_VERSIONED_TABLES");
    }

    private void UpdateTableInfoForGeometryType(SortedList tableInfoList) {
      RunStatement("SELECT SDO_GTYPE FROM ALL_SDO_INDEX_METADATA WHERE TABLE_NAME = :1");
    }

    /// <summary>The themes of user_sdo_themes, read once per session.</summary>
    private ThemeCache Themes {
      get {
        // The query runs only while m_themeCache is null; later reads return the same ThemeCache.
        // If RunStatement throws, the cache stays null and the next read tries again.
        if (null == m_themeCache) {
          RunStatement("SELECT NAME, BASE_TABLE, GEOMETRY_COLUMN, STYLING_RULES FROM USER_SDO_THEMES");
          m_themeCache = new ThemeCache();
        }
        return m_themeCache;
      }
    }

    private void SetValidTimePeriod(DateTime startDate, DateTime endDate) {
      // Skips the statement when the same period was last applied. For example, two
      // QueryAtTransactionDate calls with the same date run DBMS_WM.SetValidTime only once.
      if (m_temporalValuesApplied && startDate == m_lastAppliedStartDate && endDate == m_lastAppliedEndDate) {
        return;
      }
      RunStatement("BEGIN DBMS_WM.SetValidTime(:1, :2); END;");
      // The fields are recorded only after the statement succeeds, so a failed call leaves the old
      // period in place and the next call retries.
      m_lastAppliedStartDate = startDate;
      m_lastAppliedEndDate = endDate;
      m_temporalValuesApplied = true;
    }

    private IDictionary GetSpatialColumnNames([MarshalAs(UnmanagedType.U1)] bool includeViews, [MarshalAs(UnmanagedType.U1)] bool includeRaster, [MarshalAs(UnmanagedType.U1)] bool otherOwners) {
      // The include flags do not change the SQL; a new empty Hashtable is returned.
      RunStatement("SELECT TABLE_NAME, COLUMN_NAME FROM ALL_SDO_GEOM_METADATA");
      return new Hashtable();
    }

    private IDictionary<IECTableName, IList<string>> GetSpatialColumnNameMap([MarshalAs(UnmanagedType.U1)] bool includeViews, [MarshalAs(UnmanagedType.U1)] bool includeRaster, [MarshalAs(UnmanagedType.U1)] bool otherOwners) {
      // Same as GetSpatialColumnNames, but keyed by table name; an empty dictionary is returned.
      RunStatement("SELECT OWNER, TABLE_NAME, COLUMN_NAME FROM ALL_SDO_GEOM_METADATA");
      return new Dictionary<IECTableName, IList<string>>();
    }

    private string GetSessionId() {
      RunStatement("SELECT SYS_CONTEXT('USERENV', 'SESSIONID') FROM DUAL");
      return string.Empty;
    }

    private IECVersion RetrieveVersions([MarshalAs(UnmanagedType.U1)] bool withChildren, string versionName) {
      // The workspace name is bound as :1, and withChildren is not used. Both overloads return
      // null.
      RunStatement("SELECT WORKSPACE, PARENT_WORKSPACE, DESCRIPTION FROM ALL_WORKSPACES WHERE WORKSPACE = :1");
      return null;
    }

    private IECVersion RetrieveVersions([MarshalAs(UnmanagedType.U1)] bool withChildren) {
      RunStatement("SELECT WORKSPACE, PARENT_WORKSPACE, DESCRIPTION FROM ALL_WORKSPACES");
      return null;
    }
  }
}
