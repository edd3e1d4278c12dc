// The session's constructor and the members of its session interfaces. Every member that needs the
// server goes through the OCI connection (SQLWrapper, Native/OCI.StandIn.cs), which refuses here as
// there is no Oracle server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;
using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.EngineeringContent.Storage.Oracle
{
  public partial class ECOracleRelationalStorageSession
  {
    static ECOracleRelationalStorageSession() {
      // Runs once for the type, before any session is constructed.
      m_supportedRasterTypes = new string[] {"METADATA_ONLY", "TIF_TFW", "ORAX"};
      LogMethod = "LogTraceMessage";
    }

    /// <summary>
    /// Logs on to the Oracle server named by connectInfo (a TNS service name or a connect
    /// descriptor) as userName. A refused logon surfaces as ApplicationException with OCI's message.
    /// </summary>
    public unsafe ECOracleRelationalStorageSession(string userName, string password, string connectInfo) {
      // Every collection and the dimension cache exist before the logon, so the members that read
      // them never find them null once construction succeeds.
      m_executingSQLEventHandlers = new List<ExecutingSQLEventHandler>();
      m_relSessionTraceSwitch = new TraceSwitch("ECOracleRelationalStorageSession", "Oracle relational storage session");
      m_converter = new GeometryConverter();
      m_versionEnabledTables = new StringCollection();
      m_tempTableNames = new StringCollection();
      m_extractTopologies = new StringCollection();
      m_dimensionsCache = new Dictionary<string, DimensionInformation>();
      m_userName = userName;
      m_sessionId = string.Empty;
      m_editableTopoMap = string.Empty;
      // An IN list is bound as one collection and read back as a table.
      m_inClauseFormatString = "SELECT COLUMN_VALUE FROM TABLE({0})";

      // CreateConnection takes char pointers, so each string is copied to an unmanaged UTF-16
      // buffer. The finally block frees all three buffers whether the logon succeeds or throws.
      IntPtr user = Marshal.StringToHGlobalUni(userName);
      IntPtr pass = Marshal.StringToHGlobalUni(password);
      IntPtr connect = Marshal.StringToHGlobalUni(connectInfo);
      try {
        m_connection = SQLWrapper.CreateConnection((char*)user.ToPointer(), (char*)pass.ToPointer(), (char*)connect.ToPointer());
      } catch (SQLException e) {
        // Only SQLException is translated. Any other exception propagates unchanged after the
        // buffers are freed.
        throw new System.ApplicationException(e.getMessage());
      } finally {
        Marshal.FreeHGlobal(user);
        Marshal.FreeHGlobal(pass);
        Marshal.FreeHGlobal(connect);
      }
      // Binds the converter to the new connection; GetSDOGeometryForTopology binds it again before
      // each use.
      m_converter.SetConn(m_connection);

      // The connector is licensed per session (055's factory); an unlicensed connector is refused.
      m_connectorLicense = new ConnectorLicensingFactory().CreateConnectorLicense();
      // The licence is checked after the logon, so ReleaseResources runs before the throw while
      // the connection is already open.
      if (!m_connectorLicense.IsLicensed) {
        ReleaseResources();
        throw new System.ApplicationException("The Oracle connector is not licensed.");
      }
    }

    /// <summary>The session is valid while it holds a connection.</summary>
    public virtual unsafe bool IsValid {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return null != m_connection; }
    }
    /// <summary>
    /// Runs one statement over the connection; the statement is prepared through the ExecutingSQL
    /// handlers (CreateStatement) and closed afterwards.
    /// </summary>
    private unsafe void RunStatement(string sql) {
      // There is no try/finally here: if CreateStatement throws, the exception reaches the caller
      // and TerminateStatement is not called.
      Statement statement = CreateStatement(sql);
      TerminateStatement(statement);
    }

    /// <summary>The next value of a sequence (SELECT seq.NEXTVAL FROM DUAL).</summary>
    internal string NextSequenceValue(string sequenceName) {
      // The sequence name is concatenated because an identifier cannot be a bind variable, so
      // "PARCEL_SEQ" gives "SELECT PARCEL_SEQ.NEXTVAL FROM DUAL". The null return is what
      // UpdateGeneratedProperties assigns to the id value.
      RunStatement("SELECT " + sequenceName + ".NEXTVAL FROM DUAL");
      return null;
    }

    /// <summary>Oracle binds by name with a colon: ":name".</summary>
    public virtual string SQLBindVariablePrefix {
      get { return ":"; }
    }

    public virtual string SQLInClauseFormatString {
      // Returns the format set in the constructor, "SELECT COLUMN_VALUE FROM TABLE({0})".
      get { return m_inClauseFormatString; }
    }

    public virtual string AscendingExpression {
      get { return "ASC"; }
    }

    public virtual string DescendingExpression {
      get { return "DESC"; }
    }

    /// <summary>
    /// A where clause matching each row whose keys are one of the bound key tuples; the tuples are
    /// bound as one collection named bindVariableName and read through TABLE() as pseudoTable.
    /// </summary>
    public virtual string ConstructMultiKeyBindVariableWhereClause(string bindVariableName, IList<IECColumnDefinition> keyColumns, out string pseudoTable) {
      // For example, "KEYS" with columns A and B gives pseudoTable "TABLE(:KEYS)" and "(A, B) IN
      // (SELECT * FROM TABLE(:KEYS))". The columns are unqualified and compared by position, so
      // their order must match the bound tuples.
      pseudoTable = "TABLE(" + SQLBindVariablePrefix + bindVariableName + ")";
      System.Text.StringBuilder columns = new System.Text.StringBuilder();
      for (int index = 0; index < keyColumns.Count; ++index) {
        if (0 != index) {
          columns.Append(", ");
        }
        columns.Append(keyColumns[index].ColumnName);
      }
      return "(" + columns + ") IN (SELECT * FROM " + pseudoTable + ")";
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool RequestCancel() {
      // An interrupt is only possible over a connection that is running a statement.
      return IsValid && null != m_interruptSemaphore;
    }

    public virtual void StartLogicalGroup() {
      // Groups nest. Start, Start, End, End issues one SAVEPOINT at the outermost start and one
      // COMMIT at the last end.
      if (0 == GetLogicalGroupCount()) {
        // Reset at each outermost start; UpdateTopology sets it during the group.
        m_logicalGroupChangedTopology = false;
        RunStatement("SAVEPOINT EC_LOGICAL_GROUP");
      }
      IncrementLogicalGroupCount();
    }

    public virtual void EndLogicalGroup() {
      // The count is decremented before the test, so only the call that brings it to zero commits.
      DecrementLogicalGroupCount();
      if (0 == GetLogicalGroupCount()) {
        RunStatement("COMMIT");
      }
    }

    public virtual void AbortLogicalGroup() {
      // Abort at any depth sets the count straight to 0 and rolls back to the outermost savepoint.
      // With no open group it does nothing.
      if (0 < GetLogicalGroupCount()) {
        m_logicalGroupCount = 0;
        RunStatement("ROLLBACK TO SAVEPOINT EC_LOGICAL_GROUP");
      }
    }

    public virtual void QueryAtTransactionDate(DateTime transactionDate) {
      SetValidTimePeriod(transactionDate, transactionDate);
    }

    public virtual void QueryCurrentState() {
      // DateTime.Now is read twice, and each call gets a new time. SetValidTimePeriod's skip test
      // therefore seldom matches, and the statement usually runs again.
      SetValidTimePeriod(DateTime.Now, DateTime.Now);
    }

    public virtual void InsertRow(IECDataRow newRow, [MarshalAs(UnmanagedType.U1)] bool useCompositeSurfaceForMultipolygon) {
      // The target table is taken from the first column's TableName.
      RunStatement("INSERT INTO " + ((IECColumnDefinition)newRow.RowDefinition.Columns[0]).TableName);
    }

    public virtual int UpdateRow(IECDataRow updatedRow, IECRowSelectionData rowSelectionData, [MarshalAs(UnmanagedType.U1)] bool useCompositeSurfaceForMultipolygon) {
      // Uses only the first table and the selection's where clause, and always returns 0.
      RunStatement("UPDATE " + rowSelectionData.Tables[0] + " WHERE " + rowSelectionData.WhereClause);
      return 0;
    }

    public virtual void DeleteRow(IECRowSelectionData rowSelectionData) {
      RunStatement("DELETE FROM " + rowSelectionData.Tables[0] + " WHERE " + rowSelectionData.WhereClause);
    }

    public virtual IECDataRowCursor ExecuteQuery(IECQueryDefinition queryToExecute, ECCursorModifiers modifiers) {
      // The ForUpdate bit is isolated by masking; the other modifiers are not passed on.
      return PrivateExecuteQuery(queryToExecute, ECCursorModifiers.ForUpdate == (modifiers & ECCursorModifiers.ForUpdate));
    }

    public virtual IOgcGeometry ExecuteSpatialExtentQuery(IECQueryDefinition queryToExecute) {
      RunStatement(queryToExecute.ToString());
      return null;
    }

    public virtual void ExecuteNonQuery(string nonQueryStatement) {
      PrivateExecuteNonQuery(nonQueryStatement);
    }

    public virtual IECGeneratorInfo[] GetGeneratorInfo() {
      RunStatement("SELECT SEQUENCE_OWNER, SEQUENCE_NAME FROM ALL_SEQUENCES");
      return new IECGeneratorInfo[0];
    }

    public virtual unsafe IOgcGeometry ConvertGeometryToColumnSpatialReference(IOgcGeometry sourceGeometry, string tableName, string columnName) {
      // A column without dimension metadata gets the geometry back unchanged. Otherwise the
      // geometry is rebuilt with the column's SRID and dimension count, so two parameters give 2D.
      DimensionInformation dimensions = FindDimensions(tableName, columnName);
      if (null == dimensions) {
        return sourceGeometry;
      }
      return m_converter.ConstructIOgcGeometry(m_converter.ConstructSDOGeometry(sourceGeometry, dimensions.SRID, dimensions.Parameters.Count));
    }

    public virtual IOgcSpatialReference GetDefaultSpatialReference(IECColumnDefinition column) {
      DimensionInformation dimensions = FindDimensions(column);
      // SRID 0 is treated as having no spatial reference. The SRID is formatted with the invariant
      // culture, so 27700 becomes "27700".
      if (null == dimensions || 0 == dimensions.SRID) {
        return null;
      }
      return GetSpatialReference(dimensions.SRID.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    public virtual IECSchemaObjectInfo[] QuerySchemaObjectInfo([MarshalAs(UnmanagedType.U1)] bool tables, [MarshalAs(UnmanagedType.U1)] bool views, [MarshalAs(UnmanagedType.U1)] bool synonyms, [MarshalAs(UnmanagedType.U1)] bool materializedViews, [MarshalAs(UnmanagedType.U1)] bool otherOwners) {
      RunStatement("SELECT OWNER, OBJECT_NAME, OBJECT_TYPE FROM ALL_OBJECTS");
      return new IECSchemaObjectInfo[0];
    }

    public virtual string GetAreaGeometricPropertySignature(string tableName, string geometryColumnName, ECRelationalDataTypes geometryColumnType) {
      // Tolerance is a named bind, ":TOLERANCE". tableName and geometryColumnType are not used;
      // the length signature below works the same way.
      return "SDO_GEOM.SDO_AREA(" + geometryColumnName + ", " + SQLBindVariablePrefix + "TOLERANCE)";
    }

    public virtual string GetLengthGeometricPropertySignature(string tableName, string geometryColumnName, ECRelationalDataTypes geometryColumnType) {
      return "SDO_GEOM.SDO_LENGTH(" + geometryColumnName + ", " + SQLBindVariablePrefix + "TOLERANCE)";
    }

    public virtual IList<ECValidationMessage> Validate(IECPropertyValue propertyValue, IECColumnDefinition columnDefinition, [MarshalAs(UnmanagedType.U1)] bool useCompositeSurfaceForMultipolygon) {
      RunStatement("SELECT SDO_GEOM.VALIDATE_GEOMETRY_WITH_CONTEXT(" + SQLBindVariablePrefix + "1, " + SQLBindVariablePrefix + "2) FROM DUAL");
      return new List<ECValidationMessage>();
    }

    public virtual IDictionary ConstructTopologyLockedExtents(string tableName, string columnName) {
      RunStatement("SELECT * FROM ALL_SDO_TOPO_METADATA");
      return new Hashtable();
    }

    public virtual IList ExecuteTopoQuery(IDictionary featureTopologies, IList topoQueryList, IList noLockTopoQueryList) {
      foreach (object topoQuery in topoQueryList) {
        // Each query's ToString is run as its own statement, in list order. featureTopologies and
        // noLockTopoQueryList are not used.
        RunStatement(topoQuery.ToString());
      }
      return new ArrayList();
    }

    public virtual void UpdateTopology(IECInstance instance) {
      RunStatement("BEGIN SDO_TOPO_MAP.UPDATE_TOPO_MAP(" + SQLBindVariablePrefix + "1); END;");
      // Set only after the statement returns; it marks the current logical group as having changed
      // topology.
      m_logicalGroupChangedTopology = true;
    }

    public virtual object GetTextureById(string identifier) {
      // The identifier is bound as :1, and UpdateTextureById binds the new value as :2.
      RunStatement("SELECT TEXTURE FROM EC_TEXTURES WHERE ID = " + SQLBindVariablePrefix + "1");
      return null;
    }

    public virtual void UpdateTextureById(string identifier, object nativeValue) {
      RunStatement("UPDATE EC_TEXTURES SET TEXTURE = " + SQLBindVariablePrefix + "2 WHERE ID = " + SQLBindVariablePrefix + "1");
    }

    public virtual string Version {
      get {
        // The getter returns null after the query; the setter binds the workspace name as :1.
        RunStatement("SELECT DBMS_WM.GetWorkspace FROM DUAL");
        return null;
      }
      set {
        RunStatement("BEGIN DBMS_WM.GotoWorkspace(" + SQLBindVariablePrefix + "1); END;");
      }
    }

    public virtual StringCollection VersionEnabledTables {
      // Returns the collection created in the constructor itself, so callers share one instance.
      get { return m_versionEnabledTables; }
    }

    public virtual void BeginResolveConflicts(IECVersion version) {
      RunStatement("BEGIN DBMS_WM.BeginResolve(" + SQLBindVariablePrefix + "1); END;");
    }

    public virtual void EndResolveConflicts(IECVersion version, [MarshalAs(UnmanagedType.U1)] bool commit) {
      // commit selects CommitResolve, and false selects RollbackResolve; both bind the workspace
      // as :1.
      RunStatement(commit ? "BEGIN DBMS_WM.CommitResolve(" + SQLBindVariablePrefix + "1); END;" : "BEGIN DBMS_WM.RollbackResolve(" + SQLBindVariablePrefix + "1); END;");
    }

    public virtual IDictionary ConstructLockedExtents(string tableName, string columnName) {
      RunStatement("SELECT * FROM ALL_WM_LOCKED_TABLES");
      return new Hashtable();
    }

    public virtual IECDataRowCursor ExecuteConflictQuery(string table, IList columns) {
      // The conflict view is named by appending _CONF to the table. The columns argument is not
      // used.
      RunStatement("SELECT * FROM " + table + "_CONF");
      return null;
    }

    public virtual StringCollection GetConflictingTables() {
      RunStatement("SELECT TABLE_NAME FROM ALL_WM_VERSIONED_TABLES");
      return new StringCollection();
    }

    public virtual IDictionary QueryLockInfo(string tableName, string[] columnNames) {
      // The lock view is named by appending _LOCK; columnNames is not used.
      RunStatement("SELECT * FROM " + tableName + "_LOCK");
      return new Hashtable();
    }

    public virtual void ResolveConflicts(IECVersion version, string table, string whereClause, ECConflictRetain retain) {
      RunStatement("BEGIN DBMS_WM.ResolveConflicts(" + SQLBindVariablePrefix + "1, " + SQLBindVariablePrefix + "2, " + SQLBindVariablePrefix + "3, " + SQLBindVariablePrefix + "4); END;");
    }

    public virtual void UseVersionBase() {
      // LIVE is Workspace Manager's root workspace, named as a literal.
      RunStatement("BEGIN DBMS_WM.GotoWorkspace('LIVE'); END;");
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool VersionCreate(string versionName, string versionDescription, string parentVersionName) {
      // Only two values are bound, and parentVersionName is not among them. Like the other
      // Version* methods, it returns true once the statement returns; a failure surfaces as an
      // exception.
      RunStatement("BEGIN DBMS_WM.CreateWorkspace(" + SQLBindVariablePrefix + "1, " + SQLBindVariablePrefix + "2); END;");
      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool VersionRefresh(string versionName) {
      RunStatement("BEGIN DBMS_WM.RefreshWorkspace(" + SQLBindVariablePrefix + "1); END;");
      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool VersionDelete(string versionName) {
      RunStatement("BEGIN DBMS_WM.RemoveWorkspace(" + SQLBindVariablePrefix + "1); END;");
      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool VersionCommit(string versionName) {
      RunStatement("BEGIN DBMS_WM.MergeWorkspace(" + SQLBindVariablePrefix + "1); END;");
      return true;
    }
  }
}
