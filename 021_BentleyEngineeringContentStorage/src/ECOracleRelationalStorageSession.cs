/*
 * Implements part of an Oracle storage session that turns engineering-content requests into SQL
 * and spatial calls over one native connection. Before each statement is created, its SQL passes
 * through the registered ExecutingSQL handlers, which may rewrite it. Table metadata is built by
 * one pipeline: name grouping, metadata gathering, privilege filtering, workspace and geometry
 * updates, then theme association. Topology helpers parse coded topology column text, walk layer
 * hierarchies and manage the updatable topo map named after the session id. Topologies, spatial
 * column names and the session id are loaded lazily and cached in fields, and ReleaseResources
 * ends the connection and clears those caches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent;
using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;
using Bentley.EngineeringContent.Storage.Oracle;
using Bentley.EngineeringContent.Storage.Oracle.Support;
using Bentley.EngineeringContent.TopologyPosting;
using Bentley.EngineeringContent.Utility;
using Bentley.Exceptions;
using Bentley.Geospatial;
using Bentley.Geospatial.GeometryConvert;
using Bentley.Geospatial.SpatialReferenceSystems;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;




namespace Bentley.EngineeringContent.Storage.Oracle {
  using ExecutingSQLEventHandler = Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.ExecutingSQLEventHandler;
  [ComVisible(false)]
  public partial class ECOracleRelationalStorageSession : IECLogicalGroupHandler, IECTemporalStorageSession, IECValidatingRelationalStorageSession, IECTopologyStorageSession, IECSortableStorageSession, IECTextureStorageSession, IECSQLStorageSession, IECSpatialDataAssociationProvider, IECSpatialReferenceStorageSession
  {
    /// <summary>
    /// Handlers that CreateStatement calls, in list order, before every statement is built. The
    /// event accessors add to and remove from this list, so it must be assigned before the first
    /// subscription or a NullReferenceException follows.
    /// </summary>
    public IList<ExecutingSQLEventHandler> m_executingSQLEventHandlers;

    /// <summary>
    /// The event keeps its subscribers in a list rather than a multicast delegate. Adding the same
    /// handler twice stores it twice, so it runs twice per statement; removing it takes out one
    /// entry.
    /// </summary>
    public virtual event ExecutingSQLEventHandler ExecutingSQL {
      add {
      m_executingSQLEventHandlers.Add(value);
      }
      remove {
      m_executingSQLEventHandlers.Remove(value);
      }
    }

    /// <summary>
    /// Returns the XML re-serialized with indentation, for example "&lt;a&gt;&lt;b/&gt;&lt;/a&gt;"
    /// becomes a multi-line, nested layout. If the text does not parse as XML, the input is
    /// returned unchanged. The StringWriter is closed in the finally block, after the return value
    /// has already been taken from it.
    /// </summary>
    private static string FormatXmlText(string xmlText) {
      StringWriter sw = new System.IO.StringWriter();
      try {

        XmlTextWriter writer = new XmlTextWriter(sw);
        writer.Formatting = System.Xml.Formatting.Indented;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xmlText);
        doc.WriteContentTo(writer);
        writer.Flush();
        return(sw.ToString());
      } catch (System.Exception) {
        return(xmlText);
      } finally {
        sw.Close();
      }
    }

    /// <summary>
    /// Reads the table and column names from the column definition and looks up the dimension
    /// information for that pair.
    /// </summary>
    private DimensionInformation FindDimensions(IECColumnDefinition spatialColumn) {
      string columnName;
      string tableName = spatialColumn.TableName;
      columnName = spatialColumn.ColumnName;
      return FindDimensions(tableName, columnName);
    }
    
    /// <summary>
    /// Finds the method to name in the trace entry. Frame 1 is this method's caller. Frames are
    /// skipped while their method name equals LogMethod, so the entry is attributed to the first
    /// caller outside the logging wrappers. The current level of the session trace switch goes with
    /// the message.
    /// </summary>
    private void LogTraceMessage(string message, [MarshalAs(UnmanagedType.U1)] bool formatXml) {
      int stackDepth = 1;
      StackFrame stackFrame; 
      do {
        stackFrame = new StackFrame(stackDepth++, false);
      } while (0 == stackFrame.GetMethod().Name.CompareTo(LogMethod));
      TraceLevel level = m_relSessionTraceSwitch.Level;
      MethodBase methodBase = stackFrame.GetMethod();
      TraceLogger(methodBase.DeclaringType.FullName, methodBase.Name, level, null, message, formatXml);
    }

    // Globally replaces table qualifier (schema_name.table_name.column_name) in where clause with column name (column_name).
    private static string DequalifyWhereClause(string whereClause)
    {
      string unqualifiedWhere;
      // g1 is a first name part followed by a dot that does not start with a digit. g2 is any
      // number of middle parts, and g3 is the last part; each part may be wrapped in single
      // quotes. Only g3 is kept, so "SCOTT.PARCELS.AREA > 10" becomes "AREA > 10". Because of the
      // digit look-ahead, a number such as 3.5 is left alone.
      string pattern = @"(?<g1>\'{0,1}(?!\d)\w+\'{0,1}\.)(?<g2>\'{0,1}\w+\'{0,1}\.)*(?<g3>\'{0,1}\w+\'{0,1})" ;
      const string replacement = @"${g3}" ;
      unqualifiedWhere = Regex.Replace(whereClause.Trim(), pattern, replacement) ;
      return(unqualifiedWhere);
    }

    /// <summary>
    /// The overloads below fill in missing flags with false until the five-argument form is
    /// reached. Here the last flag defaults to false.
    /// </summary>
    private IECDataRowCursor PrivateExecuteQuery(IECQueryDefinition queryToExecute, [MarshalAs(UnmanagedType.U1)] bool forUpdate, [MarshalAs(UnmanagedType.U1)] bool useSinglePassSpatialFilter, [MarshalAs(UnmanagedType.U1)] bool computeHashCode) {
      return(PrivateExecuteQuery(queryToExecute, forUpdate, useSinglePassSpatialFilter, computeHashCode, false));
    }

    /// <summary>
    /// Defaults computeHashCode to false.
    /// </summary>
    private IECDataRowCursor PrivateExecuteQuery(IECQueryDefinition queryToExecute, [MarshalAs(UnmanagedType.U1)] bool forUpdate, [MarshalAs(UnmanagedType.U1)] bool useSinglePassSpatialFilter) {
      return(PrivateExecuteQuery(queryToExecute, forUpdate, useSinglePassSpatialFilter, false));
    }

    /// <summary>
    /// Defaults useSinglePassSpatialFilter to false, so a plain call runs neither single-pass
    /// filtering nor hashing.
    /// </summary>
    private IECDataRowCursor PrivateExecuteQuery(IECQueryDefinition queryToExecute, [MarshalAs(UnmanagedType.U1)] bool forUpdate) {
      return(PrivateExecuteQuery(queryToExecute, forUpdate, false));
    }

    /// <summary>
    /// Constructs an SDO_GEOMETRY corresponding to a spatial filter.
    /// </summary>

    private unsafe SDO_GEOMETRY_TYPE* GetSDOGeometryFromFilter(string geomTableName, IECSpatialFilter spatialFilter, int srid) {
      // The column extents come back as a multipoint whose first point is the lower-left corner
      // and whose second is the upper-right corner.
      IOgcMultiPoint extentsMultipoint = GetColumnExtents(geomTableName, spatialFilter.SpatialColumn) as IOgcMultiPoint;
      IOgcPoint extentsLLPt = extentsMultipoint.Points[0] as IOgcPoint;
      IOgcPoint extentsURPt = extentsMultipoint.Points[1] as IOgcPoint;
      IOgcPoint lowerLeft = spatialFilter.ReferenceGeometry.LowerLeft;
      IOgcPoint upperRight = spatialFilter.ReferenceGeometry.UpperRight;

      // The filter's corners keep their X and Y but take Z from the column extents. The resulting
      // 3D box therefore spans the column's full Z range, so height does not exclude rows.
      lowerLeft.Z  = extentsLLPt.Z;
      upperRight.Z = extentsURPt.Z;
      return(m_converter.Construct3dBoundingBox(lowerLeft,upperRight, srid));
    }

    /// <summary>
    /// Construct an OCI statement from the SQL given.
    /// </summary>
    private unsafe Statement CreateStatement(string statement) {
      // Each handler receives the same args object, so it sees any SQL rewritten by earlier
      // handlers. The args object is created only when at least one handler exists, and its final
      // SQL replaces the statement text.
      IEnumerator<ExecutingSQLEventHandler> enumerator = m_executingSQLEventHandlers.GetEnumerator() ;
      if (enumerator.MoveNext()) {
        ExecutingSQLEventArgs args = new ExecutingSQLEventArgs(statement) ;
        do {
          enumerator.Current(this, args) ;
        } while (enumerator.MoveNext());
        statement = args.SQL ;
      }
      
      Statement result = null ;

      // The SQL is copied into unmanaged memory as UTF-16 and passed to the native wrapper as a
      // char pointer. The buffer is freed in the finally block whether or not creation succeeds,
      // and SQLException is rethrown as ApplicationException with the same message.
      IntPtr gcHandle = Marshal.StringToHGlobalUni(statement.ToString()) ;
      try {
        char* pANSISql = (char*) gcHandle.ToPointer() ;
        result = SQLWrapper.CreateStatement(m_connection, pANSISql) ;
      } catch (SQLException e) {
        throw new System.ApplicationException(e.getMessage()) ;
      } finally {
        Marshal.FreeHGlobal(gcHandle) ;
      }
      return(result) ;
    }
    
    /// <summary>
    /// Close the statement entirely.
    /// </summary>
    private unsafe void TerminateStatement(Statement statement) {
      // Native SQL failures are rethrown as ApplicationException with the same message, matching
      // CreateStatement.
      try {
        SQLWrapper.TerminateStatement(m_connection, statement) ;
      } catch (SQLException e) {
        throw new System.ApplicationException(e.getMessage());
      }
    }

    /// <summary>
    /// The logical group counter goes up by one on increment. Decrement stops at zero, so extra
    /// decrements leave it at 0. ReleaseResources resets it to 0.
    /// </summary>
    private int GetLogicalGroupCount() {return(m_logicalGroupCount);}
    private void IncrementLogicalGroupCount() {++m_logicalGroupCount;}
    private void DecrementLogicalGroupCount() {
      int current = m_logicalGroupCount;
      if (0 < current) {
	m_logicalGroupCount = current - 1;
      }
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool GetSridForLayer(int* result, string tableName, string columnName) {
      DimensionInformation dimensions = FindDimensions(tableName, columnName);
      if (null == dimensions) {
	*result = 0;
	return false;
      } 
      *result = dimensions.SRID;
      return true;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool GetDimensionsForLayer(int* result, string tableName, string columnName) {
      // Writes the number of dimension parameters, for example 3 for an X/Y/Z layer. When the
      // layer is unknown, it writes 0 and returns false.
      DimensionInformation dimensions = FindDimensions(tableName, columnName);
      if (null == dimensions) {
	*result = 0;
	return false;
      } 
      *result = dimensions.Parameters.Count;  // n.b.: parameters count (number of dims) vs. dims count;
      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool GetToleranceForLayer(double* result, string tableName, string columnName) {
      // An empty or null table or column name returns false with 0.0 and never queries the
      // dimension information.
      if (!string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(columnName)) {
	DimensionInformation dimensions = FindDimensions(tableName, columnName);
	if (null == dimensions) {
	  *result = 0.0;
	  return false;
	} 
	*result = dimensions.Tolerance;
	return true;
      }
      *result = 0.0;
      return (false);
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool ValidateGeometry(ref string problemInfo, SDO_GEOMETRY_TYPE* geom, DimensionInformation dimInfo) {
      return(ValidateGeometry(ref problemInfo, geom, dimInfo, false, false));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool ValidateGeometry(ref string problemInfo, SDO_GEOMETRY_TYPE* geom, IECColumnDefinition currColumn, [MarshalAs(UnmanagedType.U1)] bool useCompositeSurfaces, [MarshalAs(UnmanagedType.U1)] bool useFlag10g) {
      DimensionInformation dimInfo = FindDimensions(currColumn);
      return(ValidateGeometry(ref problemInfo, geom, dimInfo, useCompositeSurfaces, useFlag10g));
    }

    /// <summary>
    /// Repairs with the column's dimension information and passes true as the third argument.
    /// </summary>
    private unsafe SDO_GEOMETRY_TYPE* RepairGeometry(SDO_GEOMETRY_TYPE* geom, IECColumnDefinition currColumn) {
      DimensionInformation dimInfo = FindDimensions(currColumn);
      return(RepairGeometry(geom, dimInfo, true));
    }

    /// <summary>
    /// Defaults the third LockWorkspace argument to false.
    /// </summary>
    private void LockWorkspace(string workspaceName, string lockType) {
      LockWorkspace(workspaceName, lockType, false); 
    }

    /// <summary>
    /// The non-query overloads pad the argument list with nulls up to four arguments.
    /// </summary>
    private void PrivateExecuteNonQuery(string nonQueryStatement) {
      PrivateExecuteNonQuery(nonQueryStatement, null, null, null, null);
    }

    private void PrivateExecuteNonQuery(string nonQueryStatement, string arg) {
      PrivateExecuteNonQuery(nonQueryStatement, arg, null, null, null);
    }

    private void PrivateExecuteNonQuery(string nonQueryStatement, string arg1, string arg2) {
      PrivateExecuteNonQuery(nonQueryStatement, arg1, arg2, null, null);
    }

    /// <summary>
    /// Same null padding as above, but for the NoInterrupt execution path.
    /// </summary>
    private void PrivateExecuteNonQueryNoInterrupt(string nonQueryStatement) {
      PrivateExecuteNonQueryNoInterrupt(nonQueryStatement, null, null, null, null);
    }

    private void PrivateExecuteNonQueryNoInterrupt(string nonQueryStatement, string arg) {
      PrivateExecuteNonQueryNoInterrupt(nonQueryStatement, arg, null, null, null);
    }

    private void PrivateExecuteNonQueryNoInterrupt(string nonQueryStatement, string arg1, string arg2) {
      PrivateExecuteNonQueryNoInterrupt(nonQueryStatement, arg1, arg2, null, null);
    }
    
    /// <summary>
    /// Builds the where clause with an empty string as its first argument.
    /// </summary>
    private string AssembleAndOrWhereClause(IList idValues, IList<IECColumnDefinition> primaryKeyCols) {
      return(AssembleAndOrWhereClause(string.Empty, idValues, primaryKeyCols));
    }

    /// <summary>
    /// Conveys column constraints from the table definition to the view definition (where they match) when establishing a view based on an ECEnabler.
    /// </summary>
    /// <param name="viewInfo">The view info to update.</param>
    /// <param name="tableInfo">The table that serves as a column pattern for updating the view info.</param>
    private void CopyColumnConstraintsFromTableToView(IECTableInfo viewInfo, IECTableInfo tableInfo) {
      // Columns are matched by name, ignoring case. Each table column updates only the first view
      // column with that name, and table columns without a match in the view are ignored.
      // Constraint entries are appended, not replaced, so running this twice on the same view
      // lists each constraint twice.
      if ((null != tableInfo) && (null != viewInfo)) {
        IECColumnInfo[] theColsInTable = tableInfo.Columns;
        IECColumnInfo[] theColsInView  = viewInfo.Columns;
        foreach (IECColumnInfo sourceCol in theColsInTable) {
          if (null != sourceCol) {
            foreach (IECColumnInfo destCol in theColsInView) {
              if ((null != destCol) && (0 == string.Compare(destCol.ColumnName, sourceCol.ColumnName, true))) {
                destCol.IsPartOfPrimaryKey = sourceCol.IsPartOfPrimaryKey;
                for (int entry = 0; (entry < sourceCol.ConstraintInfo.Count); ++entry) {
                  destCol.ConstraintInfo.Add(sourceCol.ConstraintInfo[entry]);
                }
                destCol.TypeForColumn      = sourceCol.TypeForColumn;
                destCol.DefaultValue       = sourceCol.DefaultValue;
                destCol.Editable           = sourceCol.Editable;
                destCol.Length             = sourceCol.Length;
                destCol.Nullable           = sourceCol.Nullable;
                destCol.Precision          = sourceCol.Precision;
                destCol.Scale              = sourceCol.Scale;
                break;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Conveys geometry column type from the table definition to the view definition (where they match) when establishing a view based on an ECEnabler.
    /// </summary>
    /// <param name="viewInfo">The view info to update.</param>
    /// <param name="tableInfo">The table that serves as a column pattern for updating the view info.</param>
    private void CopySpatialColumnTypeFromTableToView(IECTableInfo viewInfo, IECTableInfo tableInfo) {
      // Only geometry columns are copied. Unlike the constraint copy, this copies the
      // spatial-index flag and leaves primary-key membership and constraint lists untouched.
      if ((null != tableInfo) && (null != viewInfo)) {
        IECColumnInfo[] theColsInTable = tableInfo.Columns;
        IECColumnInfo[] theColsInView  = viewInfo.Columns;
        foreach (IECColumnInfo sourceCol in theColsInTable) {
          if ((null != sourceCol) && (ECRelationalDataTypes.RELDATATYPE_Geometry == sourceCol.DataType)) {
            foreach (IECColumnInfo destCol in theColsInView) {
              if ((null != destCol) && (0 == string.Compare(destCol.ColumnName, sourceCol.ColumnName, true))) {
                destCol.TypeForColumn      = sourceCol.TypeForColumn;
                destCol.DefaultValue       = sourceCol.DefaultValue;
                destCol.Editable           = sourceCol.Editable;
                destCol.IsSpatiallyIndexed = sourceCol.IsSpatiallyIndexed;
                destCol.Length             = sourceCol.Length;
                destCol.Nullable           = sourceCol.Nullable;
                destCol.Precision          = sourceCol.Precision;
                destCol.Scale              = sourceCol.Scale;
                break;
              }
            }
          }
        }
      }
    }

    private void DiscardTableInfoEntriesWithoutPrivileges(SortedList tableInfoList, ECPrivilege requiredPrivileges) {
      // The index advances only when an entry is kept, because RemoveAt shifts the next entry into
      // the current slot.
      for (int key = 0; key < tableInfoList.Count; ) {
        IECTableInfo asTableInfo = tableInfoList.GetValueList()[key] as IECTableInfo;
        // A table is kept only if it holds every requested privilege bit. With ECPrivilege.RELPRIVILEGE_None
        // (mask 0) nothing is removed.
        if (requiredPrivileges != (asTableInfo.Privileges & requiredPrivileges)) {
          tableInfoList.RemoveAt(key);
        } else {
          ++key;
        }
      }
    }

    /// <summary>
    /// Removes every table entry none of whose columns is marked as part of the primary key. As in
    /// the privilege filter, the index advances only past kept entries.
    /// </summary>
    private void DiscardTableInfoEntriesWithoutPrimaryKeys(SortedList tableInfoList) {
      for (int key = 0; key < tableInfoList.Count; ) {
        IECTableInfo asTableInfo = tableInfoList.GetValueList()[key] as IECTableInfo;
        if (null != asTableInfo) {
          int pkcount = 0;
          IECColumnInfo[] columns = asTableInfo.Columns;
          foreach (IECColumnInfo column in columns) {
            if ((null != column) && column.IsPartOfPrimaryKey) {
              pkcount += 1;
            }
          }
          if (0 == pkcount) {
            tableInfoList.RemoveAt(key);
            continue;
          }
          ++key;
        }
      }
    }

    /// <summary>
    /// Walks the inner-exception chain from the outermost exception inward and writes each message.
    /// The stack trace is written only for the innermost exception. The log field is read again on
    /// each step, and nothing is written when no log is set.
    /// </summary>
    private void LogException(Exception gripe) {
      TextWriter writer = m_exceptionLog;
      if (null != writer) {
        do {
          writer.WriteLine(gripe.Message);
          if (null == gripe.InnerException) {
            writer.WriteLine(gripe.StackTrace);
            break;
          }
          gripe = gripe.InnerException;
          writer = m_exceptionLog;
        } while (null != writer);
      }
    }

    /// <summary>
    /// Builds owner → StringDictionary of object names, with both upper-cased and every value
    /// empty; only the keys matter. A repeated owner and name pair, such as SCOTT.ROADS and
    /// scott.roads, produces one entry.
    /// </summary>
    private IDictionary OrganizeTableNames(IECSchemaObjectId[] allowedSchemaObjects) {
      IDictionary lookup = new Hashtable();

      for (int entry = 0; entry < allowedSchemaObjects.Length; ++entry) {
        string schemaName, schemaObjectName;
        IECSchemaObjectId schemaObject = allowedSchemaObjects[entry];
        schemaName       = schemaObject.Owner.ToUpperInvariant();
        schemaObjectName = schemaObject.NativeName.ToUpperInvariant();
        StringDictionary schemaObjectNames;
        if (!lookup.Contains(schemaName)) {
          schemaObjectNames = new StringDictionary();
          lookup.Add(schemaName, schemaObjectNames);
        } else {
          schemaObjectNames = lookup[schemaName] as StringDictionary;
          if (schemaObjectNames.ContainsKey(schemaObjectName)) {
            continue;
          }
        }
        schemaObjectNames.Add(schemaObjectName, string.Empty);
      }
      return(lookup);
    }

    /// <summary>
    /// Same owner → names lookup, built from qualified name strings. UnqualifyTable returns the
    /// qualifier by reference, and that value is passed back in on the next call.
    /// </summary>
    private IDictionary OrganizeTableNames(ICollection tableList) {
      string qualifier = null;
      IDictionary lookup = new Hashtable();
      foreach(string nextTable in tableList) {
        string unqualifiedTable = Module1.UnqualifyTable(nextTable, ref qualifier);
        qualifier        = qualifier.ToUpperInvariant();
        unqualifiedTable = unqualifiedTable.ToUpperInvariant();
        StringDictionary tableNames;
        if (!lookup.Contains(qualifier)) {
          tableNames = new StringDictionary();
          lookup.Add(qualifier, tableNames);
        } else {
          tableNames = lookup[qualifier] as StringDictionary;
          if (tableNames.ContainsKey(unqualifiedTable)) {
            continue;
          }
        }
        tableNames.Add(unqualifiedTable, string.Empty);
      }
      return(lookup);
    }

    /// <summary>
    /// Updates the id key maps with an empty string as the second argument.
    /// </summary>
    private void UpdateIdKeyMaps(ECTopoGraphPostingOperation postingInstance) {
      UpdateIdKeyMaps(postingInstance, string.Empty);
    }
    /// <summary>
    /// Returns an array of topology info objects, one topology info object per
    /// topology managed by the connected workspace.
    /// </summary>
    public virtual IECTopologyInfo[] GetTopologyInfo() {
      // Returns the cached topology array and loads it on first use.
      return(TopologyInfo);
    }

    /// <summary>
    /// Loads on first access. A null result is not cached, so the query runs again on the next
    /// call. ReleaseResources resets the cache to null.
    /// </summary>
    private IECTopologyInfo[] TopologyInfo {
      get {
	if (m_topologies == null) {
	  m_topologies = DoGetTopologyInfo();
	}
	return(m_topologies);
      }
    }

    /// <summary>
    /// Built on first access with every flag false, then kept for the session.
    /// </summary>
    private IDictionary<IECTableName, IList<string>> SpatialColumnNameMap {
      get {
        if (null == m_spatialColumnNameMap) {
          m_spatialColumnNameMap = GetSpatialColumnNameMap();
        }
        return(m_spatialColumnNameMap);
      }
    }

    /// <summary>
    /// Returns the first spatial column of the table, or an empty string. An unknown table is added
    /// with a null list, so later calls find the key and return an empty string without throwing
    /// again.
    /// </summary>
    private string GetSpatialColumnName(IECTableName tableName) {
      IList<string> columnNames = null;
      try {
        columnNames = SpatialColumnNameMap[tableName];
      } catch (KeyNotFoundException) {
        SpatialColumnNameMap.Add(tableName, null);
        return(string.Empty);
      }
      if ((null != columnNames) && (0 < columnNames.Count)) {
        return(columnNames[0]);
      }
      return(string.Empty);
    }

    /// <summary>
    /// Groups queries by the topology of their first table, using featureTopologies, and within a
    /// topology by shared first spatial filter. The result maps topology name → list of groups,
    /// each group a list of queries. Each group is judged by its first query. The scan stops at the
    /// first group whose lead query has no filter, or whenever the new query has none. For example,
    /// a query with no filter joins the first group only if that group has no filter; otherwise it
    /// starts a new group.
    /// </summary>
    private Hashtable OrganizeQueries(IDictionary featureTopologies, IList queryDefList) {
      Hashtable queriesByTopology = new Hashtable();
      foreach (object entry in queryDefList) {
        IECQueryDefinition queryDef = (IECQueryDefinition)entry;
        string tableName = (string)queryDef.Tables[0];
        string topoName  = (string)featureTopologies[tableName];
        if (queriesByTopology.ContainsKey(topoName)) {
          IList groups = (IList)queriesByTopology[topoName];
          IList matchingGroup = null;
          foreach (IList group in groups) {
            IEnumerator groupEntries = group.GetEnumerator();
            groupEntries.MoveNext();
            IECQueryDefinition groupQuery = (IECQueryDefinition)groupEntries.Current;
            if (0 == queryDef.RowSelectionData.SpatialFilters.Count) {
              if (0 == groupQuery.RowSelectionData.SpatialFilters.Count) {
                matchingGroup = group;
              }
              break;
            }
            if (0 == groupQuery.RowSelectionData.SpatialFilters.Count) {
              break;
            }
            if (groupQuery.RowSelectionData.SpatialFilters[0] == queryDef.RowSelectionData.SpatialFilters[0]) {
              matchingGroup = group;
              break;
            }
          }
          if (null != matchingGroup) {
            matchingGroup.Add(queryDef);
          } else {
            ArrayList newGroup = new ArrayList();
            newGroup.Add(queryDef);
            groups.Add(newGroup);
          }
        } else {
          ArrayList firstGroup = new ArrayList();
          firstGroup.Add(queryDef);
          ArrayList groupList = new ArrayList();
          groupList.Add(firstGroup);
          queriesByTopology.Add(topoName, groupList);
        }
      }
      return(queriesByTopology);
    }

    private unsafe SDO_GEOMETRY_TYPE* GetGeometryFromQueryDef(IECQueryDefinition queryDef, string topoName) {
      // There should be only one spatial filter.
      IECSpatialFilter sptFilter = (IECSpatialFilter)queryDef.RowSelectionData.SpatialFilters[0];
      // Converts the filter's reference geometry into an SDO geometry for the named topology.
      SDO_GEOMETRY_TYPE* sdoGeom = GetSDOGeometryForTopology(sptFilter.ReferenceGeometry, topoName);
      return(sdoGeom);
    }
    
    /// <summary>
    /// Passes false as the third conversion argument.
    /// </summary>
    private unsafe SDO_GEOMETRY_TYPE* GetSDOGeometryForTopology(IOgcGeometry ogcGeom, string topoName) {
      return(GetSDOGeometryForTopology(ogcGeom, topoName, false));
    }

    /// <summary>
    /// Returns null when the table is not a layer of the topology. Otherwise it follows
    /// ChildLayerId from layer to layer until none is found, inserting each child at the front. The
    /// array therefore runs from the deepest child to the table's own layer, which is last.
    /// </summary>
    private IECTopoLayerInfo[] GetHierarchyForTable(string tableName, string topoName) {
      IECTopoLayerInfo layerInfo = GetTopoLayerInfoForTable(tableName, topoName);
      if (null == layerInfo) {
        return(null);
      }
      IECTopoLayerInfo childLayer;
      ArrayList hierarchy = new ArrayList(layerInfo.LayerLevel + 1);
      hierarchy.Add(layerInfo);
      do {
        childLayer = GetTopoLayerInfoForLayerId(layerInfo.ChildLayerId, topoName);
        if (null != childLayer) {
          hierarchy.Insert(0, childLayer);
        }
        layerInfo = childLayer;
      } while (null != childLayer);
      return(hierarchy.ToArray(hierarchy[0].GetType()) as IECTopoLayerInfo[]);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool ParseTopoColumnInfo(string codedTopoColInfo, out string topology, out string element, out string owner, out string elementTableName, out string elementIdCol) {
      elementIdCol     = string.Empty;
      elementTableName = string.Empty;
      element          = string.Empty;
      topology         = string.Empty;
      owner            = string.Empty;
      string[] separators = new string[] { "||'|'||" };
      string[] parts = codedTopoColInfo.Split(separators, StringSplitOptions.RemoveEmptyEntries);
      if (3 != parts.Length) {
        return(false);
      }
      char[] quote = "'".ToCharArray();
      string topologyPart = parts[0].Trim(quote);
      element = parts[1].Trim(quote);
      string elementPart = parts[2].Trim(quote);
      separators[0] = ".";
      parts = topologyPart.Split(separators, StringSplitOptions.RemoveEmptyEntries);
      if (2 != parts.Length) {
        return(false);
      }
      topology = parts[1].Trim(quote);
      parts = elementPart.Split(separators, StringSplitOptions.RemoveEmptyEntries);
      if (3 != parts.Length) {
        return(false);
      }
      elementTableName = parts[1].Trim(quote);
      elementIdCol     = parts[2].Trim(quote);
      return(true);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool ParseTopoColumnInfo(string codedTopoColInfo) {
      string topology, element, owner, elementTableName, elementIdCol;
      return(ParseTopoColumnInfo(codedTopoColInfo, out topology, out element, out owner, out elementTableName, out elementIdCol));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool IsTopoGeomColumn(string tableName, string colName) {
      IECTopologyInfo[] topologies = TopologyInfo;
      if (null == topologies) {
        return(false);
      }
      foreach (IECTopologyInfo topology in topologies) {
        IECTopoLayerInfo[] layers = topology.GetTopoLayerInfo();
        if (null != layers) {
          foreach (IECTopoLayerInfo layer in layers) {
            if ((0 == tableName.CompareTo(layer.LayerTableName)) && (0 == colName.CompareTo(layer.TopoColumnName))) {
              return(true);
            }
          }
        }
      }
      return(false);
    }

    /// <summary>
    /// The topology overloads below default their final flag to the value each one passes.
    /// </summary>
    private string[] GetNodeStarEdges(string name, string nodeId) {
      return(GetNodeStarEdges(name, nodeId, true));
    }

    private IList GetFaceBoundaryList(string topoName, string faceId) {
      return(GetFaceBoundaryList(topoName, faceId, true));
    }

    private IOgcGeometry GetGeometryToIdentifyEdge(string topoName, string edgeId) {
      return(GetGeometryToIdentifyEdge(topoName, edgeId, true));
    }

    private unsafe IOgcGeometry GetNodeGeometry(string name, string nodeId, [MarshalAs(UnmanagedType.U1)] bool fromTopoMap) {
      SDO_GEOMETRY_TYPE* nodeGeom = GetNodeSDOGeometry(name, nodeId, fromTopoMap);
      return(m_converter.ConstructIOgcGeometry(nodeGeom));
    }

    private IOgcGeometry GetNodeGeometry(string topoMapname, string nodeId) {
      return(GetNodeGeometry(topoMapname, nodeId, true));
    }

    private IList ExecuteTopoNodeQuery(string topoName) {
      return(ExecuteTopoNodeQuery(topoName, true));
    }

    private IList ExecuteTopoEdgeQuery(string topoName) {
      return(ExecuteTopoEdgeQuery(topoName, true));
    }

    private IList ExecuteTopoFaceQuery(string topoName) {
      return(ExecuteTopoFaceQuery(topoName, true));
    }

    private IECQueryDefinition ExecuteTopoRelationQuery(string topologyName, string whereClause) {
      return(ExecuteTopoRelationQuery(topologyName, whereClause, 0));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool IsNotTableToLock(string tableName) {
      if (IsTopoTempTable(tableName)) {
        return(true);
      }
      return(tableName.ToUpperInvariant().EndsWith("_RELATION$"));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool IsTopoTable(string tableName) {
      string upperName = tableName.ToUpperInvariant();
      return(upperName.EndsWith("_NODE$") || upperName.EndsWith("_EDGE$") || upperName.EndsWith("_FACE$"));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool IsTopoTempTable(string tableName) {
      if (null == m_tempTableNames) {
        return(false);
      }
      if (string.IsNullOrEmpty(tableName)) {
        return(false);
      }
      return(m_tempTableNames.Contains(tableName));
    }

    /// <summary>
    /// Counts rows by reading to the end and fetching column 1 of each row as a string. Any
    /// exception stops the loop quietly, and the count so far is returned. The cursor is not closed
    /// here.
    /// </summary>
    private int ReadDataRowCursor(IECDataRowCursor cursor) {
      int rowCount = 0;
      try {
        IECDataRow row = cursor.Read();
        while (null != row) {
          row.GetString(1);
          ++rowCount;
          row = cursor.Read();
        }
      } catch (System.Exception) {
      }
      return(rowCount);
    }

    /// <summary>
    /// Returns the first added topology node id, or an empty string when none was added.
    /// </summary>
    private string GetAddedTopoNode() {
      string[] addedNodes = GetAddedTopoNodes();
      if ((null == addedNodes) || (0 == addedNodes.Length)) {
        return(string.Empty);
      }
      return(addedNodes[0]);
    }

    private string[] GetEdgeNodes(string topoName, string edgeId) {
      return(GetEdgeNodes(topoName, edgeId, true));
    }

    private string[] GetEdgeCoords(string name, string edgeId) {
      return(GetEdgeCoords(name, edgeId, false));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsNewShapePoint(string name, string edgeId, SDO_GEOMETRY_TYPE* point, double* coordIndex) {
      string[] coords = GetEdgeCoords(name, edgeId);
      *coordIndex = 0.0;
      if (4 == coords.Length) {
        return(true);
      }
      double tolerance       = GetTopologyTolerance(name);
      // The sentinel distance means any segment closer than 1e9 becomes the closest. If none is,
      // the index stays -1.
      double closestDistance = 1e+09;
      double closestIndex    = -1.0;
      IOgcGeometry startPoint = new ECPointValue(Convert.ToDouble(coords[0]), Convert.ToDouble(coords[1]), 0.0);
      GetSDOGeometryForTopology(startPoint, name);
      int entry = 2;
      while (entry < coords.Length) {
        double xCoord = Convert.ToDouble(coords[entry++]);
        double yCoord = Convert.ToDouble(coords[entry++]);
        IOgcGeometry endPoint = new ECPointValue(xCoord, yCoord, 0.0);
        SDO_GEOMETRY_TYPE* endGeom = GetSDOGeometryForTopology(endPoint, name);
        ECLineStringValue segment = new ECLineStringValue();
        segment.Points.Add(startPoint);
        segment.Points.Add(endPoint);
        ECCurveValue curve = new ECCurveValue();
        curve.Segments.Add(segment);
        SDO_GEOMETRY_TYPE* curveGeom = GetSDOGeometryForTopology((IOgcGeometry)curve, name);
        double distance = GetDistance(point, curveGeom, tolerance);
        if (distance < tolerance) {
          if (0.0 == GetDistance(point, endGeom, tolerance)) {
            *coordIndex = *coordIndex + 1.0;
            return(false);
          }
          return(true);
        }
        // A point on no segment still gets an index: the segment with the smallest distance,
        // reported after the loop.
        if (distance < closestDistance) {
          closestDistance = distance;
          closestIndex    = *coordIndex;
        }
        startPoint = endPoint;
        *coordIndex = *coordIndex + 1.0;
      }
      *coordIndex = closestIndex;
      return(true);
    }

    /// <summary>
    /// Returns a two-element array of the envelope corners, lower-left first. The array's element
    /// type is taken from the runtime type of the lower-left point.
    /// </summary>
    private IOgcPoint[] GetMinimumBoundingRectangle(IOgcGeometry geom) {
      ArrayList corners = new ArrayList(2);
      corners.Add(geom.LowerLeft);
      corners.Add(geom.UpperRight);
      return(corners.ToArray(corners[0].GetType()) as IOgcPoint[]);
    }

    /// <summary>
    /// Defaults the third extents argument to false.
    /// </summary>
    private IOgcPoint[] GetTopologyExtents(string topoName, string topoTableOwner) {
      return(GetTopologyExtents(topoName, topoTableOwner, false));
    }

    private void LogNodeAddSuccessTraceMessage(ECTopoNodeAddPostingOperation instance, string newNodeId, string newEdgeId) {
    }

    private void LogNodeAddStartTraceMessage(ECTopoNodeAddPostingOperation instance) {
    }

    private void ValidateEdgeAddPostingInstance(ECTopoEdgeAddPostingOperation edgeAdd) {
    }

    private void ValidateEdgeDeletePostingInstance(ECTopoEdgeDeletePostingOperation edgeDelete) {
    }

    private void ValidateNodeAddPostingInstance(ECTopoNodeAddPostingOperation nodeAdd) {
    }

    private void ValidateIsolatedNodeAddPostingInstance(ECTopoIsolatedNodeAddPostingOperation isoNodeAdd) {
    }

    private void ValidateNodeDeletePostingInstance(ECTopoNodeDeletePostingOperation nodeDelete) {
    }

    private void ValidateIsolatedNodeMovePostingInstance(ECTopoIsolatedNodeMovePostingOperation isoNodeMove) {
    }

    private void ValidateEdgeMovePostingInstance(ECTopoEdgeMovePostingOperation edgeMove) {
    }

    private void ValidateElementRelationDeletePostingInstance(ECTopoElementRelationDeletePostingOperation relDelete) {
    }

    private void ValidateLinearGeometryAddPostingInstance(ECTopoLinearGeometryAddPostingOperation linearGeomAdd) {
    }

    /// <summary>
    /// The map name is the topology name followed by the session id, so "ROADS" with session id
    /// "42" gives "ROADS42". Reading SessionId may query the database the first time.
    /// </summary>
    private string CreateTopoMap(string topology) {
      string topoMapName = topology + SessionId;
      CreateTopoMap(topology, topoMapName);
      return(topoMapName);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool ExistsTopoMap(string topologyName, string topoMapName) {
      return(ExistsTopoMap(topologyName, topoMapName, false));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool ExistsTopoMap(string name, string topoName, [MarshalAs(UnmanagedType.U1)] bool checkUpdatatable) {
      if (checkUpdatatable) {
        return(0 != GetUpdatableTopoMap().Length);
      }
      Hashtable topoMaps = GetTopoMapLookup();
      if (!topoMaps.Contains(name)) {
        return(false);
      }
      if ((null != topoName) && (0 < topoName.Length)) {
        string existingTopoMap = topoMaps[name] as string;
        return(0 == string.Compare(existingTopoMap, topoName));
      }
      return(true);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool ExistsUpdatableTopoMap() {
      return(ExistsTopoMap(string.Empty, string.Empty, true));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool ExistsUpdatableTopoMap(string name) {
      string updatableTopoMap = GetUpdatableTopoMap();
      return((null != updatableTopoMap) && (0 == string.Compare(name, updatableTopoMap)));
    }

    /// <summary>
    /// Creates the map only when it is not already the updatable one. The area loaded is the
    /// extents grown by 0.01 on each side in X and Y, with Z set to 0. For example,
    /// (100,200)-(300,400) becomes (99.99,199.99)-(300.01,400.01). The earlier existence result is
    /// passed on to the load.
    /// </summary>
    private void LoadUpdatableTopoMap(string topology, string topoMapName, IOgcGeometry extents) {
      bool topoMapExists = ExistsUpdatableTopoMap(topoMapName);
      if (!topoMapExists) {
        CreateTopoMap(topology, topoMapName);
      }
      double xMin = extents.LowerLeft.X - 0.01;
      double yMin = extents.LowerLeft.Y - 0.01;
      double xMax = extents.UpperRight.X + 0.01;
      double yMax = extents.UpperRight.Y + 0.01;
      IOgcPoint lowerLeft  = new ECPointValue(xMin, yMin, 0.0);
      IOgcPoint upperRight = new ECPointValue(xMax, yMax, 0.0);
      LoadTopoMapAreaByPoints(topology, topoMapName, lowerLeft, upperRight, topoMapExists);
    }

    /// <summary>
    /// Loads the area with flags true, true and false.
    /// </summary>
    private void LoadTopoMapArea(string topology, double xMin, double yMin, double xMax, double yMax) {
      LoadTopoMapArea(topology, xMin, yMin, xMax, yMax, true, true, false);
    }

    private void CommitAndDropTopoMap(string topoMapName) {
      CommitTopoMap();
    }

    /// <summary>
    /// The updatable map's name is read before the commit, so the drop targets the map that was
    /// updatable at the call.
    /// </summary>
    private void CommitAndDropTopoMap() {
      string topoMapName = GetUpdatableTopoMap();
      CommitTopoMap();
      DropTopoMap(topoMapName);
    }

    /// <summary>
    /// Returns a key of the updatable-map lookup, or an empty string when the lookup is empty.
    /// Hashtable key order is not defined, so with several entries any one of them may come back.
    /// </summary>
    private string GetUpdatableTopoMap() {
      Hashtable topoMaps = GetTopoMapLookup(true);
      if (0 == topoMaps.Keys.Count) {
        return(string.Empty);
      }
      IEnumerator keys = topoMaps.Keys.GetEnumerator();
      keys.MoveNext();
      return(keys.Current as string);
    }

    private Hashtable GetTopoMapLookup() {
      return(GetTopoMapLookup(false));
    }

    /// <summary>
    /// Unpacks the posting operation into topology name, element id and element type.
    /// </summary>
    private void RemoveTopoElementRelations(ECTopoElementRelationDeletePostingOperation instance) {
      RemoveTopoElementRelations(instance.TopologyName, instance.TopoElementId, instance.TopoElementType);
    }

    private void AddTopoLinearGeometry(ECTopoLinearGeometryAddPostingOperation instance) {
    }

    /// <summary>
    /// An empty list returns at once. The names are grouped by owner and widened with related and
    /// workspace-managed objects before metadata is gathered. Privileges must be computed before
    /// the privilege filter, which reads them. Geometry probing is optional here, and the result
    /// follows the SortedList key order.
    /// </summary>
    public IECTableInfo[] GetTableInfo(ECPrivilege requiredPrivileges, IList tableList, [MarshalAs(UnmanagedType.U1)] bool probeForGeometry) {
      SortedList tableInfoList = new SortedList();
      if (0 == tableList.Count) {
        return(new IECTableInfo[0]);
      }
      IDictionary tableNames = OrganizeTableNames(tableList);
      AddRelatedObjects(tableNames);
      AddWorkspaceManagedTables(tableNames);
      AccumulateTableInfo(tableInfoList, tableNames);
      if (0 == tableInfoList.Count) {
        return(new IECTableInfo[0]);
      }
      ComputeTableInfoPrivileges(tableInfoList);
      DiscardTableInfoEntriesWithoutPrivileges(tableInfoList, requiredPrivileges);
      UpdateTableInfoEntriesForWorkspaceManagement(tableInfoList);
      if (probeForGeometry) {
        UpdateTableInfoForGeometryType(tableInfoList);
      }
      Themes.Associate(tableInfoList.Values);
      IECTableInfo[] result = new IECTableInfo[tableInfoList.Count];
      tableInfoList.Values.CopyTo(result, 0);
      return(result);
    }

    /// <summary>
    /// A null array means no name filter, so every table is gathered. An empty array returns
    /// nothing. Related objects are added only when asked for, but geometry types are always
    /// probed.
    /// </summary>
    public virtual IECTableInfo[] GetTableInfo(ECPrivilege requiredPrivileges, IECSchemaObjectId[] allowedSchemaObjects, [MarshalAs(UnmanagedType.U1)] bool addRelatedObjects) {
      if ((null != allowedSchemaObjects) && (0 == allowedSchemaObjects.Length)) {
        return(new IECTableInfo[0]);
      }
      SortedList tableInfoList = new SortedList();
      if (null != allowedSchemaObjects) {
        IDictionary tableNames = OrganizeTableNames(allowedSchemaObjects);
        if (addRelatedObjects) {
          AddRelatedObjects(tableNames);
        }
        AddWorkspaceManagedTables(tableNames);
        AccumulateTableInfo(tableInfoList, tableNames);
      } else {
        AccumulateTableInfo(tableInfoList, null);
      }
      if (0 == tableInfoList.Count) {
        return(new IECTableInfo[0]);
      }
      ComputeTableInfoPrivileges(tableInfoList);
      DiscardTableInfoEntriesWithoutPrivileges(tableInfoList, requiredPrivileges);
      UpdateTableInfoEntriesForWorkspaceManagement(tableInfoList);
      UpdateTableInfoForGeometryType(tableInfoList);
      Themes.Associate(tableInfoList.Values);
      IECTableInfo[] result = new IECTableInfo[tableInfoList.Count];
      tableInfoList.Values.CopyTo(result, 0);
      return(result);
    }

    /// <summary>
    /// When a geometry column is required, only the tables listed as keys of the spatial-column
    /// lookup are gathered. If there are none, the result is empty before any metadata query runs.
    /// Otherwise every table is gathered.
    /// </summary>
    public virtual IECTableInfo[] GetTableInfo(ECPrivilege requiredPrivileges, [MarshalAs(UnmanagedType.U1)] bool geometryColumnRequired) {
      SortedList tableInfoList = new SortedList();
      if (geometryColumnRequired) {
        IDictionary spatialColumnNames = GetSpatialColumnNames(false, false, false);
        if (null == spatialColumnNames) {
          return(new IECTableInfo[0]);
        }
        ICollection spatialTables = spatialColumnNames.Keys;
        if ((null == spatialTables) || (spatialTables.Count < 1)) {
          return(new IECTableInfo[0]);
        }
        IDictionary tableNames = OrganizeTableNames(spatialTables);
        AddRelatedObjects(tableNames);
        AddWorkspaceManagedTables(tableNames);
        AccumulateTableInfo(tableInfoList, tableNames);
      } else {
        AccumulateTableInfo(tableInfoList, null);
      }
      if (0 == tableInfoList.Count) {
        return(new IECTableInfo[0]);
      }
      ComputeTableInfoPrivileges(tableInfoList);
      DiscardTableInfoEntriesWithoutPrivileges(tableInfoList, requiredPrivileges);
      UpdateTableInfoEntriesForWorkspaceManagement(tableInfoList);
      UpdateTableInfoForGeometryType(tableInfoList);
      Themes.Associate(tableInfoList.Values);
      IECTableInfo[] result = new IECTableInfo[tableInfoList.Count];
      tableInfoList.Values.CopyTo(result, 0);
      return(result);
    }

    /// <summary>
    /// Gets the metadata of one table with no privilege filter and geometry probing on. The array
    /// is returned as an IList.
    /// </summary>
    private IList GetTableInfo(string tableName) {
      IList tableList = new ArrayList();
      tableList.Add(tableName);
      return(GetTableInfo(ECPrivilege.RELPRIVILEGE_None, tableList, true));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool IsIrreparable(int code, [MarshalAs(UnmanagedType.U1)] bool is3d) {
      bool irreparable = is3d;
      switch (code) {
        case 13011:
        case 13019:
        case 54668:
          irreparable = true;
          break;
        case 13356:
        case 54507:
          irreparable = false;
          break;
      }
      return(irreparable);
    }

    /// <summary>
    /// Returns null, with topoName null, when there is no query. Otherwise the first pass collects
    /// the leading run of columns marked as primary key and stops at the first column that is not.
    /// If that pass finds any, they are returned and topoName stays null.
    /// </summary>
    private IList<IECColumnDefinition> GetPrimaryKeyColumns(IECQueryDefinition queryDef, out string topoName) {
      topoName = null;
      if (null == queryDef) {
        return(null);
      }
      
      bool        foundPK  = false;
      IList<IECColumnDefinition> pkCols = new List<IECColumnDefinition>();
      IEnumerator columns  = queryDef.Columns.GetEnumerator();

      while (columns.MoveNext()) {
        IECColumnInfo columnInfo = columns.Current as IECColumnInfo;
        if ((null == columnInfo) || !columnInfo.IsPartOfPrimaryKey) {
          break;
        }
        IECColumnDefinition pkCol = columns.Current as IECColumnDefinition;
        if (null != pkCol) {
          foundPK = true;
          pkCols.Add(pkCol);
        }
      }
      if (foundPK) {
        return(pkCols);
      }
      
      // Fallback for topology features. The first column whose name parses as coded topology info
      // yields an integer key column on the query's first table, named after its element id
      // column. Each failed parse sets topoName to an empty string, and if no column parses, an
      // empty list is returned.
      string currentTable  = (string)queryDef.Tables[0];
      columns.Reset();

      string elementType = String.Empty;
      string layerIn     = String.Empty;
      string tableName   = String.Empty;
      string fieldName   = String.Empty;
      
      while (columns.MoveNext()) {
        IECColumnDefinition nextColumn = columns.Current as IECColumnDefinition;
        if (ParseTopoColumnInfo(nextColumn.ColumnName, out topoName, out layerIn, out elementType, out tableName, out fieldName)) {
          pkCols.Add(new ECColumnDefinition(currentTable, fieldName, ECRelationalDataTypes.RELDATATYPE_Integer));
          break;
        }
      }
      
      return(pkCols);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool IsGeographicSrid(string srid) {
      return(null != m_SRSDictionary.GetGeographicCoordinateReferenceSystem(srid));
    }
    
    /// <summary>
    /// Holds the raster path, stored and returned as given.
    /// </summary>
    public virtual string AssociatedDataPath {
      get { return(m_rasterPath); }
      set { m_rasterPath = value; }
    }

    /// <summary>
    /// The raster mode is an index into m_supportedRasterTypes, in enum order. An out-of-range
    /// index is reset to METADATA_ONLY before it is used.
    /// </summary>
    public virtual string AssociatedDataType {
      get { 
	    if ((m_rasterModeIndex < 0) || ((int)m_rasterModeIndex >= m_supportedRasterTypes.Length)) {
          m_rasterModeIndex = RASTER_MODE.METADATA_ONLY;
        }
        return(m_supportedRasterTypes[(int) m_rasterModeIndex]);
      }
      // A null value or the first supported type selects METADATA_ONLY. The second selects TIF_TFW
      // and the third selects ORAX, using case-sensitive comparison. Any other value throws
      // NotSupportedException and leaves the mode unchanged.
      set {
        if ((null != value) && (0 != value.CompareTo(m_supportedRasterTypes[0]))) {	      
          if (0 == value.CompareTo(m_supportedRasterTypes[1])) {
            m_rasterModeIndex = RASTER_MODE.TIF_TFW;
          } else if (0 == value.CompareTo(m_supportedRasterTypes[2])) {
            m_rasterModeIndex = RASTER_MODE.ORAX;
	      } else {
            throw new System.NotSupportedException(value);
	      } 
        } else {
	      m_rasterModeIndex = RASTER_MODE.METADATA_ONLY;
        }
      }
    }
 
    public virtual string[] SupportedDataTypes {
      get { return(m_supportedRasterTypes); }
    }

    /// <summary>
    /// Releases any resources held on behalf of the OCI storage session.
    /// </summary>
    public unsafe void ReleaseResources() {
      // The dimension cache and the SRS dictionary are released first, and the dictionary is
      // closed only if it is open. Then the connection is ended and the logical group count reset.
      // A SQL failure becomes ApplicationException, in which case the steps after the failure do
      // not run.
      SQLException asSQLException = null;
      try {
        IDictionary<string, DimensionInformation> dimensionsCache = m_dimensionsCache;
        if (null != dimensionsCache) {
          dimensionsCache.Clear();
          m_dimensionsCache = null;
        }
        SRSCachedDictionary srsCatalog = m_SRSDictionary;
        if ((null != srsCatalog) && srsCatalog.IsOpened()) {
          m_SRSDictionary.Close();
          m_SRSDictionary = null;
        }
        // The connection is terminated and m_connection is cleared.
        Connection* theConnection = m_connection;
        if (null != theConnection) {
          SQLWrapper.TerminateConnection(theConnection, 1u) ;
          m_connection = null;
        }
        m_logicalGroupCount = 0;
      } catch (SQLException oops) {
        asSQLException = oops;
        throw new System.ApplicationException(asSQLException.getMessage());
      } finally {
        // These resets run even when a step above failed. Clearing the session id means the next
        // SessionId read fetches a new one. Clearing the topologies means they are loaded again on
        // next use.
        if (null != m_versionEnabledTables) {
          m_versionEnabledTables.Clear();
        }
        if (null != m_tempTableNames) {
          m_tempTableNames.Clear();
        }
        if (null != m_extractTopologies) {
          m_extractTopologies.Clear();
        }
        m_sessionId                = string.Empty;
        m_editableTopoMap          = string.Empty;
        m_topologies               = null;
      }
    }
    
    public virtual void Dump(TextWriter output, string linePrefix) {
    }

    /// <summary>
    /// Gets the user name used to establish the session.
    /// </summary>
    public virtual string Name {
      // Returns the user name kept for the session.
      get {
        return(m_userName);
      }
    }
    
    /// <summary>
    /// Always false for this session type.
    /// </summary>
    public virtual bool OnlyTemporaryLocks {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
            return(false);
          }
      }
  
      /// <summary>
      /// Returns whether the storage session supports composite surfaces.
      /// </summary>
      public virtual bool SupportsCompositeSurfaces {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
          return(m_supportsCompositeSurfaces);
        }
      }

      /// <summary>
      /// Returns whether the storage session supports properties describing the geometry itself.
      /// </summary>
      public virtual bool SupportsGeometricProperties {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
          return(true);
        }
      }

      /// <summary>
      /// Returns whether the storage session supports circular arcs.
      /// </summary>
      public virtual bool SupportsCircularArcs {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
          return(true);
        }
      }
      /// <summary>
      /// Returns whether the storage session supports elliptical arcs.
      /// </summary>
      public virtual bool SupportsEllipticalArcs {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
          // Elliptical arcs and B-spline curves share the same capability flag.
          return m_supports12Features;
        }
      }
      /// <summary>
      /// Returns whether the storage session supports B-spline curves.
      /// </summary>
      public virtual bool SupportsBSplineCurves {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
          return m_supports12Features;
        }
      }
      /// <summary>
      /// Returns whether the storage session supports circular arcs for the specified SRID.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool SupportsCircularArcsForSpatialReference(string srid) {
        // Arcs require general arc support and a SRID that is not geographic. For example, a SRID
        // the dictionary resolves to a geographic system gives false even when arcs are supported.
        bool result;
        if (!this.SupportsCircularArcs) {
          result = false;
        } else {
          result = !this.IsGeographicSrid(srid);
        }
        return result;
      }
      /// <summary>
      /// Returns whether the storage session supports elliptical arcs for the specified SRID.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool SupportsEllipticalArcsForSpatialReference(string srid) {
        // Same rule as for circular arcs, gated on elliptical-arc support.
        bool result;
        if (!this.SupportsEllipticalArcs) {
          result = false;
        } else {
          result = !this.IsGeographicSrid(srid);
        }
        return result;
      }
      /// <summary>
      /// Returns whether the storage session supports B-spline curves for the specified SRID.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool SupportsBSplineCurvesForSpatialReference(string srid) {
        // Same rule, gated on B-spline support.
        bool result;
        if (!this.SupportsBSplineCurves) {
          result = false;
        } else {
          result = !this.IsGeographicSrid(srid);
        }
        return result;
      }
      /// <summary>
      /// Returns whether the storage session supports a specified value for the ECPropertyComparisonOperation enum.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool SupportsComparisonType(ECPropertyComparisonOperations operation) {
          // Accepts any operation whose enum value lies between PROPCOMP_Equal and
          // SameValuesAsListValues, both included. The test relies on the numeric order of the
          // enum.
          if (((operation < ECPropertyComparisonOperations.PROPCOMP_Equal) || (operation > ECPropertyComparisonOperations.SameValuesAsListValues))) {
              return false;
          }
          return true;
      }

    /// <summary>
    /// Static, so one value is shared by every session in the process.
    /// </summary>
    private static bool IsPersistentLockingAlwaysAllowed {
      [return: MarshalAs(UnmanagedType.U1)]
      get {return(s_isPersistentLockingAlwaysAllowed);}
      [param: MarshalAs(UnmanagedType.U1)]
      set {s_isPersistentLockingAlwaysAllowed = value;}
    }

    /// <summary>
    /// The writer LogException writes to. Setting it to null turns exception logging off.
    /// </summary>
    public TextWriter ExceptionLog {
      get { return(m_exceptionLog); }
      set { m_exceptionLog = value; }
    }

    public virtual DateTime StorageDate {
      get {return(m_storageDate);}
      set {m_storageDate = value;}
    }

    public virtual DateTime StartDate {
      get {return(m_startDate);}
      set {m_startDate = value;}
    }

    public virtual DateTime EndDate {
      get {return(m_endDate);}
      set {m_endDate = value;}
    }

    /// <summary>
    /// Stores the sequenced-changes flag exactly as set.
    /// </summary>
    public virtual bool MakeSequencedChanges {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        return(m_makeSequencedChanges);
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set {
        m_makeSequencedChanges = value;
      }
    }
    
    public bool OmitLRSGeometry {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        return(m_omitLRSGeometry);
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set {
        m_omitLRSGeometry = value;
      }
    }

    public virtual void QueryAtValidDate(DateTime validDate) {
      DateTime theStorageDate = validDate;
      // An unset date (MinValue) means "now". The period is collapsed to a single instant
      // on the requested valid date.
      if (DateTime.MinValue == theStorageDate) {
        theStorageDate = DateTime.Now;
      }
      SetValidTimePeriod(theStorageDate, theStorageDate);
      
    }

    /// <summary>
    /// Inserts the values on the data row as a new row in the database. Storage destination (table) is implied by the contents.
    /// </summary>
    public virtual void InsertRow(IECDataRow newRow) {
      // Inserts with false as the second argument.
      InsertRow(newRow, false);
    }

    /// <summary>
    /// Modifies columns in the selected row(s) of the database to match the contents of the IECDataRow value
    /// hitherto obtained by executing or by creating one with new to contain our new values.
    /// </summary>
    public virtual int UpdateRow(IECDataRow updatedRow, IECRowSelectionData rowSelectionData) {
      // Updates with false as the third argument and returns the count from that overload.
      return(UpdateRow(updatedRow, rowSelectionData, false));
    }
    
    /// <summary>
    /// Simplified access.
    /// </summary>
    public virtual IECDataRowCursor ExecuteQuery(IECQueryDefinition queryToExecute) {
        // Runs the query with no cursor modifiers.
        return(ExecuteQuery(queryToExecute, ECCursorModifiers.None));
    }

    /// <summary>
    /// Execute the specified query, and return the first row of the result.
    /// </summary>
    public virtual IECDataRow ExecuteScalarQuery(IECQueryDefinition queryToExecute) {
      // Runs the query without the update flag, reads one row and closes the cursor at once. It
      // returns null when there is no cursor or no row.
      IECDataRow result = null;
      IECDataRowCursor cursor = PrivateExecuteQuery(queryToExecute, false);
      if (null != cursor) {
        result = cursor.Read();
        cursor.Close();
      }
      return(result);
    }

    /// <summary>
    /// GetSpatialColumnNames to return an IDictionary that maps each spatial column name to its spatial type: Either "VECTOR" or RASTER"
    /// </summary>
    public IDictionary GetSpatialColumnNames() {
      // Calls the three-flag form with all flags false.
      return(GetSpatialColumnNames(false, false, false));
    }
    
    /// <summary>
    /// GetSpatialColumnNameMap to return an IDictionary that maps each table name to List of its spatial column names.
    /// </summary>
    public IDictionary<IECTableName, IList<string>> GetSpatialColumnNameMap() {
      // Calls the three-flag form with all flags false, fresh on each call, unlike the cached
      // SpatialColumnNameMap property.
      return(GetSpatialColumnNameMap(false, false, false));
    }
    
    /// <summary>
    /// Returns a coordinate reference (IOgcSpatialReference) corresponding to the given key, which might be an Oracle SRID, an OGC WKT, or an SAOrientation value.
    /// </summary>
    public IOgcSpatialReference GetSpatialReference(string key) {
      // A null key returns null without consulting the SRS dictionary.
      IOgcCoordinateReferenceSystem spatialRef = null;
      if (null != key) {
	    spatialRef = m_SRSDictionary.GetCoordinateReferenceSystem(key) ;
      }
      return(spatialRef);
    }

    /// <summary>
    /// Determines (when read) or sets (when write) whether the workspace is considered to be locked.
    /// </summary>
    public bool IsWorkspaceLocked {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        return(m_isWorkspaceLocked);
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set {
        m_isWorkspaceLocked = value;
      }
    }

    /// <summary>
    /// Fetched from the database when empty and then kept. If GetSessionId returns an empty string,
    /// the fetch is retried on the next read.
    /// </summary>
    public string SessionId {
      get {
        string result = m_sessionId;
        if (null == result || 0 == result.Length) {
          m_sessionId = GetSessionId();
        }
        return(m_sessionId);
      }
    }

    /// <summary>
    /// A null stored name reads back as an empty string.
    /// </summary>
    public string UpdatableTopoMap {
      get {
        string result = m_editableTopoMap;
        if (null == result) {
          return(string.Empty);
        }
        return(result);
      }
      set {
        m_editableTopoMap = value;
      }
    }

    /// <summary>
    /// An overload of GetColumnExtents provided for convenience.
    /// </summary>
    public virtual IOgcGeometry GetColumnExtents(IECColumnDefinition columnDef) {
      // Uses the table and column names from the definition.
      return(GetColumnExtents(columnDef.TableName, columnDef.ColumnName));
    }

    public IOgcGeometry ConstructColumnExtents(IECColumnDefinition columnDef) {
      return(ConstructColumnExtents(columnDef.TableName, columnDef.ColumnName));
    }

    /// <summary>
    /// Provide version detail
    /// </summary>
    public virtual IECVersion RetrieveVersions(string versionName) {
      // Passes false as the first argument and forwards the version name.
      return(RetrieveVersions(false, versionName));
    }
    /// <summary>
    /// Provide version detail.
    /// </summary>
    public virtual IECVersion RetrieveVersions() {
      // Passes false as the only argument.
      return(RetrieveVersions(false));
    }

    /// <summary>
    /// Queries whether the storage session supports the type of query criteria specifyed by the criteria type.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool SupportsQueryType(Type queryCriteriaType) {
      // A type matches when it is, derives from or implements one of these listed types.
      return((typeof(IECClassCriteria).IsAssignableFrom(queryCriteriaType)               ||
              typeof(IECSortedClassCriteria).IsAssignableFrom(queryCriteriaType)         ||
              typeof(IECPropertySelectClassCriteria).IsAssignableFrom(queryCriteriaType) ||
              typeof(IECCompoundCriteria).IsAssignableFrom(queryCriteriaType)            ||
              typeof(IECInstanceReferenceCriteria).IsAssignableFrom(queryCriteriaType)   ||
              typeof(IECPrimitivePropertyValueCriteria).IsAssignableFrom(queryCriteriaType) ||
              typeof(IECPrimitivePropertyValueInListCriteria).IsAssignableFrom(queryCriteriaType) ||
              typeof(IECPropertyValueCriteria).IsAssignableFrom(queryCriteriaType)       ||
              typeof(IECSpatialPropertyValueCriteria).IsAssignableFrom(queryCriteriaType)||
              typeof(IECSpatialCriteria).IsAssignableFrom(queryCriteriaType)             ||
              typeof(IECSpatialRangeCriteria).IsAssignableFrom(queryCriteriaType)));
    }

    /// <summary>
    /// Constructs a wrapped SDO_GEOMETRY from an OGC geometry.
    /// </summary>
    public unsafe SDOGeometryWrapper ConstructWrappedSDOGeometry(IOgcGeometry ogcGeom, int srid, int numDimensions) {
      // The converter is bound to the current connection before each conversion. A failed
      // conversion returns null instead of a wrapper, and the wrapper keeps both the native
      // geometry and the converter.
      m_converter.SetConn(m_connection);
      SDO_GEOMETRY_TYPE* geometry = m_converter.ConstructSDOGeometry(ogcGeom, srid, numDimensions);
      if (null == geometry) {
        return(null);
      }
      return(new SDOGeometryWrapper(geometry, m_converter));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool SetPersistentLockingAlwaysAllowed(string key) {
      return(true);
    }

    private static bool m_dllsInit;
    private static bool s_isPersistentLockingAlwaysAllowed  = false;
    private static IECClass sm_messageClass;
    private static IECClass sm_versionModifiedClass;
    /// <summary>
    /// Static table of raster type names, indexed by RASTER_MODE, so entry order must match the
    /// enum order.
    /// </summary>
    private static string[] m_supportedRasterTypes;
    private static string m_tableAlias;
    /// <summary>
    /// The numeric values 0, 1 and 2 double as indexes into m_supportedRasterTypes.
    /// </summary>
    private enum RASTER_MODE {METADATA_ONLY, TIF_TFW, ORAX};
    private RASTER_MODE m_rasterModeIndex                   = RASTER_MODE.METADATA_ONLY;
    private string m_inClauseFormatString;
    private string m_rasterPath;
    private string m_userName;
    /// <summary>
    /// Native connection shared by statement creation and geometry conversion. ReleaseResources
    /// sets it to null after ending it.
    /// </summary>
    private unsafe Connection* m_connection;
    private int m_prefetchCount;
    private int m_arrayFetchCount;
    private bool m_alwaysUseSDOFilter;
    private GeometryConverter m_converter;
    private SRSCachedDictionary m_SRSDictionary;
    private StringCollection m_versionEnabledTables;
    private StringCollection m_tempTableNames;
    private StringCollection m_extractTopologies;
    private bool m_isWorkspaceLocked;
    private string m_sessionId;
    private string m_editableTopoMap;
    private IConnectorLicensing m_connectorLicense;
    /// <summary>
    /// Lazy topology cache. Null means not loaded yet.
    /// </summary>
    private IECTopologyInfo[] m_topologies;
    private static ResourceManager m_stringResourceManager;
    /// <summary>
    /// Never negative, because the decrement stops at zero.
    /// </summary>
    private int m_logicalGroupCount;
    private bool m_logicalGroupChangedTopology;

    private DateTime m_lastAppliedStartDate;
    private DateTime m_lastAppliedEndDate;
    private DateTime m_startDate;
    private DateTime m_endDate;
    private DateTime m_storageDate;
    private bool m_makeSequencedChanges;
    private bool m_supports10gFeatures;
    private bool m_supports11gR2Features;
    private bool m_supports12Features;
    private bool m_supportsOnlyLocator;
    private bool m_supportsWorkspaceManager;
    private bool m_supportsCompositeSurfaces;
    private bool m_supportsOrientedPoints;
    private bool m_supportsNURBSCurveInCompoundLinestring;
    private bool m_temporalValuesApplied;
    private bool m_legacyValidation;
    private bool m_omitLRSGeometry;
    private TraceSwitch m_relSessionTraceSwitch;
    /// <summary>
    /// Dimension information keyed by string. ReleaseResources clears it and sets it to null.
    /// </summary>
    private IDictionary<string, DimensionInformation> m_dimensionsCache;
    /// <summary>
    /// Lazy cache mapping each table to its spatial column names. GetSpatialColumnName adds null
    /// entries for tables it does not find.
    /// </summary>
    private IDictionary<IECTableName, IList<string>> m_spatialColumnNameMap;
    private ThemeCache m_themeCache;
    private static string MessageElement;
    private static string TypeElement;
    private static string ClassElement;
    private static string MethodElement;
    private static string TimeElement;
    private static string TextElement;
    /// <summary>
    /// Method name that LogTraceMessage skips while walking the stack.
    /// </summary>
    private static string LogMethod;
    private string m_interruptSemaphore;
    private TextWriter m_exceptionLog;
    /// <summary>
    /// Holder for schema object metadata. The interface properties are read-only, and each value is
    /// filled in through its Set method. Values never set read back as null or false.
    /// </summary>
    private class ECSchemaObjectInfo : IECSchemaObjectInfo {

       private IECNamed m_name;
       private string m_owner;
       private string m_nativeName;
       private string m_objectType;
       private bool m_hasVectorGeometry;
       private bool m_hasRasterGeometry;
       private bool m_isTopological;

       public virtual IECNamed Name {
            get { return m_name; }
        }

        public virtual string Owner {
            get { return m_owner; }
        }

        public virtual string NativeName {
            get { return m_nativeName; }
        }

        public virtual string ObjectType {
            get { return m_objectType; }
        }

        public virtual bool HasVectorGeometry {
            get { return m_hasVectorGeometry; }
        }

        public virtual bool HasRasterGeometry {
            get { return m_hasRasterGeometry; }
        }

        public virtual bool IsTopological {
            get { return m_isTopological; }
        }

        public void SetOwner(string owner) {
            m_owner = owner;
        }

        public void SetName(IECNamed name) {
            m_name = name;
        }
        
        public void SetNativeName(string nativeName) {
            m_nativeName = nativeName;
        }

        public void SetObjectType(string objectType) {
            m_objectType = objectType;
        }

        public void SetHasVectorGeometry([MarshalAs(UnmanagedType.U1)] bool val) {
            m_hasVectorGeometry = val;
        } 

        public void SetHasRasterGeometry([MarshalAs(UnmanagedType.U1)] bool val) {
            m_hasRasterGeometry = val;
        }

        public void SetIsTopological([MarshalAs(UnmanagedType.U1)] bool val) {
            m_isTopological = val;
        }

    }
  }
}
