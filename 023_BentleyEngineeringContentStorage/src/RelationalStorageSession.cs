using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Bentley.Collections;
using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.Exceptions;
using Bentley.Geometry;
using Bentley.Geometry.VU;
using Bentley.Geospatial.GeometryConvert;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;
using Microsoft.SqlServer.Types;
using Microsoft.SqlServer.Server;
using System.Data.SqlTypes;

namespace Bentley.EngineeringContent.Storage.SqlServer
  {
  /// <summary>
  ///   The RelationalStorageSession class represents a datasource (database) connection to a SQL Server
  ///   database. 
  /// </summary>
  public class RelationalStorageSession :
    IECLogicalGroupHandler, IECSQLStorageSession, IECRelationalStorageSession, IECDump
    {
    /// <summary>
    /// Name of the server-side table type that carries string arrays as table-valued parameters.
    /// The constructor creates it when it is missing, and SetWhereClauseParameters and
    /// ListToSqlDataRecord depend on its single nvarchar(4000) column being named column_value.
    /// </summary>
    private const string StringTableTypeName = "BENTLEYStringTableTypeV02";
    /// <summary>
    /// Reserved words that IsRegularIdentifier refuses, so that QuoteIfNecessary wraps them in
    /// double quotes. Keys are upper case, and only the keys are used.
    /// </summary>
    private static readonly IDictionary<string, object> s_keywords = InitKeywords ();

    /// <summary>
    ///   Alias of the pseudo table used to provide multiple values for a single bind variable.
    /// </summary>
    private const string DRIVER_ALIAS = "BentleyDriver";

    /// <summary>
    /// Cancel event handler
    /// </summary>
    internal event CancelRequest OnCancelRequest;

    /// <summary>
    ///   Construct a connection to a database.
    /// </summary>
    /// <param name="host">The host name/ address of the SQL Server installation.</param>
    /// <param name="database">The name of the database to attach to.</param>
    public RelationalStorageSession (string host, string database)
      : this(host, database, null, null)
      {
      }
    
    /// <summary>
    ///   Construct a connection to a database using SQL Server auth when credentials are given.
    /// </summary>
    /// <param name="host">The host name/ address of the SQL Server installation.</param>
    /// <param name="database">The name of the database to attach to.</param>
    /// <param name="user">The username to use for SQL Server authentication.</param>
    /// <param name="password">The password to use for SQL Server authentication.</param>
    public RelationalStorageSession (string host, string database, string user, string password)
      {
      // Holds every command currently executing so that RequestCancel can cancel them. Each caller
      // pushes before executing and pops in a finally block, so the stack only contains commands
      // still in flight.
      m_commandStack = new Stack<SqlCommand> ();

      SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
      builder.DataSource = host;

      if (null != database)
        {
        builder.InitialCatalog = database;
        }

      // SQL Server authentication needs a non-empty user name and a non-null password. An empty
      // password is accepted.
      if ( null != password && null != user && user.Length > 0)
        {
        builder.UserID = user;
        builder.Password = password;
        builder.IntegratedSecurity = false;
        }
      else
        {
        builder.IntegratedSecurity = true;
        }

      // Several readers stay open on this one connection at the same time. For example,
      // QuerySchemaObjectInfo and GetSpatialColumnNames run a query per database while the
      // sys.databases reader is still open. Without MARS those nested commands would fail.
      builder.MultipleActiveResultSets = true;
      // Each session owns its physical connection. Cleanup closes and disposes it rather than
      // returning it to a pool.
      builder.Pooling = false;

      Thread currentThread = Thread.CurrentThread;
      CultureInfo culture = currentThread.CurrentCulture;
      string sqlLanguageName;
      // The server's session language follows the thread's culture when s_lcidMap knows that LCID.
      // The language affects how the server formats and parses dates and messages. Unknown
      // cultures keep the server default.
      if ( s_lcidMap.TryGetValue (culture.LCID, out sqlLanguageName))
        {
        builder.CurrentLanguage = sqlLanguageName;
        }

      m_conn = new SqlConnection (builder.ConnectionString);

      try
        {
        m_conn.Open();
        // ServerVersion is a dotted string such as "11.0.2100". Only the major number before the
        // first dot is parsed.
        string version = m_conn.ServerVersion;
        string[] split = version.Split ('.');
        int majorVersion;
        if (int.TryParse (split [0], out majorVersion))
          {
          // Circular arcs are reported only for a major version above 10. For example, "11.0..."
          // enables them and "10.50..." does not. SetParameters passes this flag to the geometry
          // converters.
          m_supportsCircularArcs = (10 < majorVersion);
          }
        else
          {
          m_supportsCircularArcs = false;
          }
        }
      catch (SqlException exc)
        {
        // The original SqlException goes through ThrowingPolicy and becomes the inner exception,
        // so the server message is kept at the top level.
        throw new ApplicationException (exc.Message, ThrowingPolicy.Apply (exc));
        }
      
      // When the table type cannot be verified or created, the in-clause format is empty.
      // SQLInClauseFormatString then hands callers an empty format, and
      // ConstructMultiKeyBindVariableWhereClause builds its single-key pseudo table from it.
      m_inClauseBindFormat = VerifyOrCreateArrayType() ? "select column_value from {0}" : string.Empty;
      // Cache of "max + 1" id commands for tables without an identity column.
      // GetNextIdentitySpecificationValue also treats a table's presence here as proof that it has
      // no identity.
      m_nonidCommands = new Dictionary<string, SqlCommand>();
      }

    /// <summary>
    ///  Verify whether or not the Array type exists; if not, create it.
    /// </summary>
    /// <returns></returns>
    private bool VerifyOrCreateArrayType ()
      {
      SqlCommand cmd = m_conn.CreateCommand();
      // The type name is a compile-time constant, so concatenating it into the statement is the
      // only dynamic part.
      cmd.CommandText = "SELECT count(*) from SYS.TABLE_TYPES where name = '" + StringTableTypeName + "'";
      m_commandStack.Push(cmd);
      try
        {
        // SELECT count(*) returns an int, so the cast to int holds. A count of 0 falls through to
        // CREATE TYPE.
        int count = (int) ExecuteScalar (cmd);

        if (0 < count)
          {
          return true;
          }
        }
      catch (SqlException e)
        {
        // The result of ThrowingPolicy.Apply is not thrown here. If the policy returns, execution
        // continues to the CREATE TYPE attempt.
        ThrowingPolicy.Apply(e);
        }
      finally
        {
        m_commandStack.Pop();
        }
        
      // The same command object is reused with new text. It was popped above and is pushed again
      // so a cancel request during the create can still reach it.
      cmd.CommandText = "CREATE TYPE " + StringTableTypeName + " AS TABLE (column_value nvarchar(4000))";
      m_commandStack.Push(cmd);
      try
        {
        // The command carries no transaction, so the type is created outside any logical group.
        // The session has no transaction yet at construction time.
        ExecuteNonQuery (cmd);
        return true;
        }
      catch (SqlException e)
        {
        ThrowingPolicy.Apply(e);
        }
      finally
        {
        m_commandStack.Pop();
        }

      // Reached only when creation failed and the policy did not rethrow. The caller then disables
      // the table-valued in-clause format.
      return false;
      }

    /// <summary>
    ///  Initialize the language keyword map.
    /// </summary>
    /// <returns></returns>
    private static IDictionary<int, string> InitLCIDMap()
      {
      IDictionary<int, string> result = new Dictionary<int, string>();

      result.Add (2057, "British English");
      result.Add (1033, "English");
      result.Add (1031, "German");
      result.Add (1036, "French");
      result.Add (1041, "Japanese");
      result.Add (1030, "Danish");
      result.Add (3082, "Spanish");
      result.Add (1040, "Italian");
      result.Add (1043, "Dutch");
      result.Add (2068, "Norwegian");
      result.Add (2070, "Portuguese");
      result.Add (1035, "Finnish");
      result.Add (1053, "Swedish");
      result.Add (1029, "Czech");
      result.Add (1038, "Hungarian");
      result.Add (1045, "Polish");
      result.Add (1048, "Romanian");
      result.Add (1050, "Croatian");
      result.Add (1051, "Slovak");
      result.Add (1060, "Slovenian");
      result.Add (1032, "Greek");
      result.Add (1026, "Bulgarian");
      result.Add (1049, "Russian");
      result.Add (1055, "Turkish");
      result.Add (1061, "Estonian");
      result.Add (1062, "Latvian");
      result.Add (1063, "Lithuanian");
      result.Add (1046, "Brazilian");
      result.Add (1028, "Traditional Chinese");
      result.Add (1042, "Korean");
      result.Add (2052, "Simplified Chinese");
      result.Add (1025, "Arabic");
      result.Add (1054, "Thai");

      // fill in what we missed (sacrificing precision in some cases) from sql server's supported language set.
      IDictionary<string, string> reverseLookup = new Dictionary<string, string>();
      // For each three-letter ISO language, only the first explicit entry enumerated for that
      // language is kept. For example, 2057 and 1033 share one language code, and 1046 and 2070
      // share another, so cultures filled in below get whichever of the pair was stored first.
      foreach (KeyValuePair<int, string> kvP in result)
        {
        CultureInfo info  = CultureInfo.GetCultureInfo (kvP.Key);
        // Skips duplicates so Add does not throw when two explicit LCIDs share a language.
        if (!reverseLookup.ContainsKey (info.ThreeLetterISOLanguageName))
          {
          reverseLookup.Add (info.ThreeLetterISOLanguageName, kvP.Value);
          }
        }

      // Adds every remaining culture, including neutral and specific variants such as other
      // regional English cultures, under the language name of a matching explicit entry. Explicit
      // LCIDs are never overwritten.
      foreach (CultureInfo info in CultureInfo.GetCultures (CultureTypes.AllCultures))
        {
        string SQLSupportedLanguageName;

        // Cultures whose language has no explicit entry stay unmapped. The constructor then leaves
        // the connection language at the server default.
        if (!result.ContainsKey (info.LCID) && reverseLookup.TryGetValue(info.ThreeLetterISOLanguageName, out SQLSupportedLanguageName))
          {
          result.Add (info.LCID, SQLSupportedLanguageName);
          }
        }

      return result;
      }

    /// <summary>
    /// Initialized when the type is first used, before any constructor runs, because the
    /// constructor reads it.
    /// </summary>
    private static IDictionary<int, string> s_lcidMap = InitLCIDMap();

    /// <summary>
    ///  Enumeration of SQL Server reserved words.
    /// </summary>
    /// <returns></returns>
    private static IDictionary<string, object> InitKeywords ()
      {
      IDictionary<string, object> dictionary = new Dictionary<string, object> ();
      dictionary.Add ("ADD", null);
      dictionary.Add ("ALL", null);
      dictionary.Add ("ALTER", null);
      dictionary.Add ("AND", null);
      dictionary.Add ("ANY", null);
      dictionary.Add ("AS", null);
      dictionary.Add ("ASC", null);
      dictionary.Add ("AUTHORIZATION", null);
      dictionary.Add ("BACKUP", null);
      dictionary.Add ("BEGIN", null);
      dictionary.Add ("BETWEEN", null);
      dictionary.Add ("BREAK", null);
      dictionary.Add ("BROWSE", null);
      dictionary.Add ("BULK", null);
      dictionary.Add ("BY", null);
      dictionary.Add ("CASCADE", null);
      dictionary.Add ("CASE", null);
      dictionary.Add ("CHECK", null);
      dictionary.Add ("CHECKPOINT", null);
      dictionary.Add ("CLOSE", null);
      dictionary.Add ("CLUSTERED", null);
      dictionary.Add ("COALESCE", null);
      dictionary.Add ("COLLATE", null);
      dictionary.Add ("COLUMN", null);
      dictionary.Add ("COMMIT", null);
      dictionary.Add ("COMPUTE", null);
      dictionary.Add ("CONSTRAINT", null);
      dictionary.Add ("CONTAINS", null);
      dictionary.Add ("CONTAINSTABLE", null);
      dictionary.Add ("CONTINUE", null);
      dictionary.Add ("CONVERT", null);
      dictionary.Add ("CREATE", null);
      dictionary.Add ("CROSS", null);
      dictionary.Add ("CURRENT", null);
      dictionary.Add ("CURRENT_DATE", null);
      dictionary.Add ("CURRENT_TIME", null);
      dictionary.Add ("CURRENT_TIMESTAMP", null);
      dictionary.Add ("CURRENT_USER", null);
      dictionary.Add ("CURSOR", null);
      dictionary.Add ("DATABASE", null);
      dictionary.Add ("DBCC", null);
      dictionary.Add ("DEALLOCATE", null);
      dictionary.Add ("DECLARE", null);
      dictionary.Add ("DEFAULT", null);
      dictionary.Add ("DELETE", null);
      dictionary.Add ("DENY", null);
      dictionary.Add ("DESC", null);
      dictionary.Add ("DISK", null);
      dictionary.Add ("DISTINCT", null);
      dictionary.Add ("DISTRIBUTED", null);
      dictionary.Add ("DOUBLE", null);
      dictionary.Add ("DROP", null);
      dictionary.Add ("DUMP", null);
      dictionary.Add ("ELSE", null);
      dictionary.Add ("END", null);
      dictionary.Add ("ERRLVL", null);
      dictionary.Add ("ESCAPE", null);
      dictionary.Add ("EXCEPT", null);
      dictionary.Add ("EXEC", null);
      dictionary.Add ("EXECUTE", null);
      dictionary.Add ("EXISTS", null);
      dictionary.Add ("EXIT", null);
      dictionary.Add ("EXTERNAL", null);
      dictionary.Add ("FETCH", null);
      dictionary.Add ("FILE", null);
      dictionary.Add ("FILLFACTOR", null);
      dictionary.Add ("FOR", null);
      dictionary.Add ("FOREIGN", null);
      dictionary.Add ("FREETEXT", null);
      dictionary.Add ("FREETEXTTABLE", null);
      dictionary.Add ("FROM", null);
      dictionary.Add ("FULL", null);
      dictionary.Add ("FUNCTION", null);
      dictionary.Add ("GOTO", null);
      dictionary.Add ("GRANT", null);
      dictionary.Add ("GROUP", null);
      dictionary.Add ("HAVING", null);
      dictionary.Add ("HOLDLOCK", null);
      dictionary.Add ("IDENTITY", null);
      dictionary.Add ("IDENTITY_INSERT", null);
      dictionary.Add ("IDENTITYCOL", null);
      dictionary.Add ("IF", null);
      dictionary.Add ("IN", null);
      dictionary.Add ("INDEX", null);
      dictionary.Add ("INNER", null);
      dictionary.Add ("INSERT", null);
      dictionary.Add ("INTERSECT", null);
      dictionary.Add ("INTO", null);
      dictionary.Add ("IS", null);
      dictionary.Add ("JOIN", null);
      dictionary.Add ("KEY", null);
      dictionary.Add ("KILL", null);
      dictionary.Add ("LEFT", null);
      dictionary.Add ("LIKE", null);
      dictionary.Add ("LINENO", null);
      dictionary.Add ("LOAD", null);
      dictionary.Add ("MERGE", null);
      dictionary.Add ("NATIONAL", null);
      dictionary.Add ("NOCHECK", null);
      dictionary.Add ("NONCLUSTERED", null);
      dictionary.Add ("NOT", null);
      dictionary.Add ("NULL", null);
      dictionary.Add ("NULLIF", null);
      dictionary.Add ("OF", null);
      dictionary.Add ("OFF", null);
      dictionary.Add ("OFFSETS", null);
      dictionary.Add ("ON", null);
      dictionary.Add ("OPEN", null);
      dictionary.Add ("OPENDATASOURCE", null);
      dictionary.Add ("OPENQUERY", null);
      dictionary.Add ("OPENROWSET", null);
      dictionary.Add ("OPENXML", null);
      dictionary.Add ("OPTION", null);
      dictionary.Add ("OR", null);
      dictionary.Add ("ORDER", null);
      dictionary.Add ("OUTER", null);
      dictionary.Add ("OVER", null);
      dictionary.Add ("PERCENT", null);
      dictionary.Add ("PIVOT", null);
      dictionary.Add ("PLAN", null);
      dictionary.Add ("PRECISION", null);
      dictionary.Add ("PRIMARY", null);
      dictionary.Add ("PRINT", null);
      dictionary.Add ("PROC", null);
      dictionary.Add ("PROCEDURE", null);
      dictionary.Add ("PUBLIC", null);
      dictionary.Add ("RAISERROR", null);
      dictionary.Add ("READ", null);
      dictionary.Add ("READTEXT", null);
      dictionary.Add ("RECONFIGURE", null);
      dictionary.Add ("REFERENCES", null);
      dictionary.Add ("REPLICATION", null);
      dictionary.Add ("RESTORE", null);
      dictionary.Add ("RESTRICT", null);
      dictionary.Add ("RETURN", null);
      dictionary.Add ("REVERT", null);
      dictionary.Add ("REVOKE", null);
      dictionary.Add ("RIGHT", null);
      dictionary.Add ("ROLLBACK", null);
      dictionary.Add ("ROWCOUNT", null);
      dictionary.Add ("ROWGUIDCOL", null);
      dictionary.Add ("RULE", null);
      dictionary.Add ("SAVE", null);
      dictionary.Add ("SCHEMA", null);
      dictionary.Add ("SECURITYAUDIT", null);
      dictionary.Add ("SELECT", null);
      dictionary.Add ("SESSION_USER", null);
      dictionary.Add ("SET", null);
      dictionary.Add ("SETUSER", null);
      dictionary.Add ("SHUTDOWN", null);
      dictionary.Add ("SOME", null);
      dictionary.Add ("STATISTICS", null);
      dictionary.Add ("SYSTEM_USER", null);
      dictionary.Add ("TABLE", null);
      dictionary.Add ("TABLESAMPLE", null);
      dictionary.Add ("TEXTSIZE", null);
      dictionary.Add ("THEN", null);
      dictionary.Add ("TO", null);
      dictionary.Add ("TOP", null);
      dictionary.Add ("TRAN", null);
      dictionary.Add ("TRANSACTION", null);
      dictionary.Add ("TRIGGER", null);
      dictionary.Add ("TRUNCATE", null);
      dictionary.Add ("TSEQUAL", null);
      dictionary.Add ("UNION", null);
      dictionary.Add ("UNIQUE", null);
      dictionary.Add ("UNPIVOT", null);
      dictionary.Add ("UPDATE", null);
      dictionary.Add ("UPDATETEXT", null);
      dictionary.Add ("USE", null);
      dictionary.Add ("USER", null);
      dictionary.Add ("VALUES", null);
      dictionary.Add ("VARYING", null);
      dictionary.Add ("VIEW", null);
      dictionary.Add ("WAITFOR", null);
      dictionary.Add ("WHEN", null);
      dictionary.Add ("WHERE", null);
      dictionary.Add ("WHILE", null);
      dictionary.Add ("WITH", null);
      dictionary.Add ("WRITETEXT", null);
      return dictionary;
      }

    /// <summary>
    ///   Determine if the db session implementation supports Length-related geometric property
    ///   queries.
    /// </summary>
    public bool SupportsLengthGeometricProperty
      {
      get { return true;}
      }

    /// <summary>
    ///   Determine if the db session implementation supports Area-related geometric property
    ///   queries.
    /// </summary>
    public bool SupportsAreaGeometricProperty
      {
      get { return true; }
      }

    /// <summary>
    ///   Get the GeometricProperty Area signature.  The returned string will be used in a QueryDefinition
    ///   column string.
    /// </summary>
    /// <param name="tableName">the geometry table name.</param>
    /// <param name="columnName">Name of the geometry column.</param>
    /// <param name="spatialType">The type of geometry in the column.</param>
    /// <returns>A string to use inside QueryDefinition column text.</returns>
    public string GetAreaGeometricPropertySignature (string tableName, string columnName, ECRelationalDataTypes spatialType)
      {
      return GetGeometricPropertyExpression(tableName, GeometryAreaSignature, ref columnName, ref spatialType);
      }

    /// <summary>
    ///   Get the GeometricProperty Length signature.  The returned string will be used in a QueryDefinition
    ///   column string.
    /// </summary>
    /// <param name="tableName">the geometry table name.</param>
    /// <param name="columnName">Name of the geometry column.</param>
    /// <param name="spatialType">The type of geometry in the column.</param>
    /// <returns>A string to use inside QueryDefinition column text.</returns>
    public string GetLengthGeometricPropertySignature (string tableName, string columnName, ECRelationalDataTypes spatialType)
      {
      return GetGeometricPropertyExpression(tableName, GeometryLengthSignature, ref columnName, ref spatialType);
      }

    /// <summary>
    ///   Convert a single IOgcGeometry from a source spatial reference to the target spatial reference of
    ///   the table/view/function column (if one was specified).
    /// </summary>
    /// <param name="sourceGeometry">geometry to be transformed</param>
    /// <param name="tableName">fully qualified table name</param>
    /// <param name="columnName">column within the table</param>
    /// <returns>a transformed IOgcGeometry; or, the original geometry if no target SRS was specified.</returns>
    public IOgcGeometry ConvertGeometryToColumnSpatialReference (IOgcGeometry sourceGeometry, string tableName, string columnName)
      {
      // The column definition is built only as a lookup key. Its data type is not used by
      // GetDefaultSpatialReference.
      ECColumnDefinition col = new ECColumnDefinition(tableName, columnName, ECRelationalDataTypes.RELDATATYPE_Geometry);
      IOgcSpatialReference targetSRS = GetDefaultSpatialReference(col);

      if (null == targetSRS)
        {
        return sourceGeometry;
        }

      SpatialReferenceHelper transformer = new SpatialReferenceHelper(); // Create a transformer
      return transformer.TransformGeometry (sourceGeometry, targetSRS); // convert to SpatialReference
      }

    /// <summary>
    ///  Execute a non-query statement.
    /// </summary>
    /// <param name="nonQueryStatement">command text to be passed to the server</param>
    public void ExecuteNonQuery (string nonQueryStatement)
      {
      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;
      cmd.CommandText = nonQueryStatement;
      m_commandStack.Push(cmd);
      try
        {
        ExecuteNonQuery (cmd);
        }
      finally
        {
        m_commandStack.Pop();
        }
      }

    /// <summary>
    ///  Get the spatial extent of a geometry or geography column.
    /// </summary>
    /// <param name="column">the spatial column</param>
    /// <returns>extent of the column</returns>
    public IOgcGeometry GetColumnExtents (IECColumnDefinition column)
      {
      if (column.DataType == ECRelationalDataTypes.RELDATATYPE_Geography)
        {
        return GetGeographyColumnExtents (column);
        }

      return GetGeometryColumnExtents (column);
      }

    /// <summary>
    ///  Get the spatial extent of the first (spatial) column of the query, restricted by the query's criteria.
    /// </summary>
    /// <param name="queryToExecute">query whose first column is the spatial column</param>
    /// <returns>extent of the selected geometries</returns>
    public IOgcGeometry ExecuteSpatialExtentQuery (IECQueryDefinition queryToExecute)
      {
      IECColumnDefinition column = queryToExecute.Columns [0] as IECColumnDefinition;
      if (column.DataType == ECRelationalDataTypes.RELDATATYPE_Geography)
        {
        return GetGeographyColumnExtents (column, queryToExecute);
        }

      return GetGeometryColumnExtents (column, queryToExecute);
      }

    /// <summary>
    ///  Compute the extent of a geometry column for the rows selected by the query, one envelope per SRID merged together.
    /// </summary>
    /// <param name="column"></param>
    /// <param name="query"></param>
    /// <returns></returns>
    private IOgcGeometry GetGeometryColumnExtents (IECColumnDefinition column, IECQueryDefinition query)
      {
      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;
      StringWriter sw = new StringWriter();
      // STEnvelope returns a rectangle whose first and third points are its lower-left and
      // upper-right corners. The outer MIN/MAX then gives each SRID group's overall box. Grouping
      // by SRID keeps boxes in different reference systems from being mixed in one MIN/MAX.
      sw.Write ("select MIN (ggg.ll.STX) xmin, MIN (ggg.ll.STY) ymin, MAX (ggg.ur.STX) xmax, MAX (ggg.ur.STY) ymax,  ggg.srid srid from(select gg.shape.STPointN(1) ll, gg.shape.STPointN(3) ur, gg.shape.STSrid srid from(SELECT g.geom.STEnvelope () shape from (SELECT " + column.ColumnName + " geom FROM " + column.TableName);
      int startingParameterCount = (null != query && null != query.RowSelectionData) ? query.RowSelectionData.WhereClauseBindValues.Count : 0;
      if (null != query)
        {
        // The where clause may add @geomN bind values to the query's RowSelectionData, which are
        // bound below together with the rest.
        sw.Write (ConstructWhereClause (query));
        }

      sw.Write (") g) gg ) ggg group by ggg.srid");
      cmd.CommandText = sw.ToString();

      if (null != query.RowSelectionData)
        {
        SetWhereClauseParameters (query.RowSelectionData, cmd);
        RemoveBindValuesAddedSince (query.RowSelectionData, startingParameterCount);
        }

      m_commandStack.Push(cmd);
      try
        {
        IOgcPolygon result = null;
        using (SqlDataReader reader = ExecuteReader (cmd))
          {
          while (reader.Read())
            {
            // A NULL bound means the group held only NULL geometries. The whole extent is then
            // reported as null, even if other groups had values.
            if (reader.IsDBNull (0) || reader.IsDBNull (1) || reader.IsDBNull (2) || reader.IsDBNull (3))
              {
              return null;
              }

            SqlGeometry extent = BuildExtentGeometry (reader.GetDouble (0), reader.GetDouble (1), reader.GetDouble (2), reader.GetDouble (3));
            // A NULL SRID is treated as 0, which carries no spatial reference into the merge.
            int srid = 0;
            if (!reader.IsDBNull (4))
              {
              srid = reader.GetInt32 (4);
              }

            extent.STSrid = srid;
            IOgcPolygon bounds = SqlGeometryConverter.Convert (extent) as IOgcPolygon;
            if (null == result)
              {
              result = bounds;
              }
            else
              {
              // Later groups are transformed into the first group's SRS before merging, so the
              // result keeps the SRS of whichever group the server returned first.
              MergeBoundary (result, bounds);
              }
            }

          reader.Close();
          }

        return result;
        }
      finally
        {
        m_commandStack.Pop();
        }
      }

    /// <summary>
    ///  Compute the extent of a geography column for the rows selected by the query, one envelope per SRID merged together.
    /// </summary>
    /// <param name="column"></param>
    /// <param name="query"></param>
    /// <returns></returns>
    private IOgcGeometry GetGeographyColumnExtents (IECColumnDefinition column, IECQueryDefinition query)
      {
      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;
      StringWriter sw = new StringWriter();
      // The box is computed in degrees without clamping, so a large angle near a pole or the
      // antimeridian can yield values outside ±90 / ±180.
      sw.Write (" select MIN(gg.c.Long - a) xmin, MIN(gg.c.Lat - a) ymin,  MAX(gg.c.Long + a) xmax, MAX(gg.c.Lat + a) ymax, gg.srid srid from (select g.shape.EnvelopeCenter() c, g.shape.EnvelopeAngle() a, g.shape.STSrid srid from (SELECT " + column.ColumnName + " shape FROM " + column.TableName);
      int startingParameterCount = (null != query && null != query.RowSelectionData) ? query.RowSelectionData.WhereClauseBindValues.Count : 0;
      if (null != query)
        {
        sw.Write (ConstructWhereClause (query));
        }

      sw.Write (") g) gg group by gg.srid");
      cmd.CommandText = sw.ToString();

      if (null != query.RowSelectionData)
        {
        SetWhereClauseParameters (query.RowSelectionData, cmd);
        RemoveBindValuesAddedSince (query.RowSelectionData, startingParameterCount);
        }

      m_commandStack.Push(cmd);
      SpatialReferenceHelper transformer = new SpatialReferenceHelper();
      try
        {
        IOgcPolygon result = null;
        using (SqlDataReader reader = ExecuteReader (cmd))
          {
          while (reader.Read())
            {
            if (reader.IsDBNull (0) || reader.IsDBNull (1) || reader.IsDBNull (2) || reader.IsDBNull (3))
              {
              return null;
              }

            SqlGeometry extent = BuildExtentGeometry (reader.GetDouble (0), reader.GetDouble (1), reader.GetDouble (2), reader.GetDouble (3));
            // Geography rows without an SRID default to WGS 84's code, which is the same default
            // used by ConstructGeometrySQL and GetGeographyColumnExtents.
            int srid = 4326;
            if (!reader.IsDBNull (4))
              {
              srid = reader.GetInt32 (4);
              }

            extent.STSrid = srid;
            IOgcPolygon bounds = SqlGeometryConverter.Convert (extent) as IOgcPolygon;
            // Unlike the planar path, each box gets its SRS attached here, so MergeBoundary can
            // transform later groups into the first one's SRS.
            bounds.SpatialReference = transformer.GetSRS (srid.ToString());
            if (null == result)
              {
              result = bounds;
              }
            else
              {
              MergeBoundary (result, bounds);
              }
            }

          reader.Close();
          }

        return result;
        }
      finally
        {
        m_commandStack.Pop();
        }
      }

    /// <summary>
    ///  Grow the rectangular result polygon so that it also covers the specified bounds.
    /// </summary>
    /// <param name="result">rectangle to be enlarged</param>
    /// <param name="ogcBounds">rectangle to be included</param>
    private static void MergeBoundary (IOgcPolygon result, IOgcPolygon ogcBounds)
      {
      // The other box is first transformed into result's SRS, so comparisons happen in one
      // coordinate system. A null SRS on either side is passed through to the transformer as is.
      IOgcGeometry bounds = new SpatialReferenceHelper().TransformGeometry (ogcBounds, result.SpatialReference);
      IList points = ((IOgcLineString) result.Exterior.BaseCurve.Segments [0]).Points;

      // Comparisons use >= and <=, so equal edges are rewritten with the same value. Only a box
      // that lies further out actually changes result.
      if (result.LowerLeft.X >= bounds.LowerLeft.X)
        {
        double minX = bounds.LowerLeft.X;
        ((IOgcPoint) points [0]).X = minX;
        ((IOgcPoint) points [1]).X = minX;
        ((IOgcPoint) points [4]).X = minX;
        }

      if (result.LowerLeft.Y >= bounds.LowerLeft.Y)
        {
        double minY = bounds.LowerLeft.Y;
        ((IOgcPoint) points [0]).Y = minY;
        ((IOgcPoint) points [3]).Y = minY;
        ((IOgcPoint) points [4]).Y = minY;
        }

      if (result.UpperRight.X <= bounds.UpperRight.X)
        {
        double maxX = bounds.UpperRight.X;
        ((IOgcPoint) points [2]).X = maxX;
        ((IOgcPoint) points [3]).X = maxX;
        }

      if (result.UpperRight.Y <= bounds.UpperRight.Y)
        {
        double maxY = bounds.UpperRight.Y;
        ((IOgcPoint) points [1]).Y = maxY;
        ((IOgcPoint) points [2]).Y = maxY;
        }
      }

    /// <summary>
    ///  Get the extent of a geometry column from its spatial index.
    /// </summary>
    /// <param name="column"></param>
    /// <returns></returns>
    private IOgcGeometry GetGeometryColumnExtents (IECColumnDefinition column)
      {
      SqlGeometry extent = FetchExtentGeometry (column);
      if (null == extent)
        {
        // A planar column without a spatial index has no declared bounding box, which is reported
        // to the user as an error.
        throw ExceptionHelper.UserFriendlyException (ExceptionHelper.GetLocalizedString ("ExtentNotDefined") + column.TableName + "." + column.ColumnName, null);
        }

      // The SQL type is given SRID 0, and the column's default SRS is attached to the converted
      // OGC geometry instead. The default may be null when the column is empty or has only SRID 0.
      extent.STSrid = 0;
      IOgcGeometry result = SqlGeometryConverter.Convert (extent);
      result.SpatialReference = GetDefaultSpatialReference (column);
      return result;
      }

    /// <summary>
    ///  Get the extent of a geography column from its spatial index, or the whole world if none is defined.
    /// </summary>
    /// <param name="column"></param>
    /// <returns></returns>
    private IOgcGeometry GetGeographyColumnExtents (IECColumnDefinition column)
      {
      SqlGeometry extent = FetchExtentGeometry (column);
      if (null == extent)
        {
        // Geography indexes define no bounding box, so this fallback is the normal case: the full
        // longitude/latitude range.
        extent = BuildExtentGeometry (-180.0, -90.0, 180.0, 90.0);
        }

      // Geography extents are always labelled with WGS 84's code, whatever SRIDs the column
      // actually holds.
      extent.STSrid = 4326;
      return SqlGeometryConverter.Convert (extent);
      }

    /// <summary>
    ///  Read the bounding box of the spatial index tessellation of the column.
    /// </summary>
    /// <param name="column"></param>
    /// <returns>the bounding rectangle, or null if none is defined.</returns>
    private SqlGeometry FetchExtentGeometry (IECColumnDefinition column)
      {
      SqlCommand cmd = GetExtentCommand (column);
      m_commandStack.Push(cmd);
      try
        {
        using (SqlDataReader reader = ExecuteReader (cmd))
          {
          if (!reader.Read())
            {
            return null;
            }

          if (reader.IsDBNull (0) || reader.IsDBNull (1) || reader.IsDBNull (2) || reader.IsDBNull (3))
            {
            return null;
            }

          double lx = reader.GetDouble (0);
          double ly = reader.GetDouble (1);
          double ux = reader.GetDouble (2);
          double uy = reader.GetDouble (3);
          // Values are read before closing the reader, and the geometry is built only from these
          // locals.
          reader.Close();
          return BuildExtentGeometry (lx, ly, ux, uy);
          }
        }
      finally
        {
        m_commandStack.Pop();
        }
      }

    /// <summary>
    ///  Build a rectangular polygon from the specified corners.
    /// </summary>
    private static SqlGeometry BuildExtentGeometry (double lx, double ly, double ux, double uy)
      {
      SqlGeometryBuilder builder = new SqlGeometryBuilder();
      builder.SetSrid (0);
      builder.BeginGeometry (OpenGisGeometryType.Polygon);
      builder.BeginFigure (lx, ly);
      builder.AddLine (lx, uy);
      builder.AddLine (ux, uy);
      builder.AddLine (ux, ly);
      builder.AddLine (lx, ly);
      builder.EndFigure();
      builder.EndGeometry();
      SqlGeometry result = builder.ConstructedGeometry;
      return result;
      }

    /// <summary>
    ///  Create the command which queries the spatial index bounding box of a column.
    /// </summary>
    /// <param name="column"></param>
    /// <returns></returns>
    private SqlCommand GetExtentCommand (IECColumnDefinition column)
      {
      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;
      // MIN/MAX across all spatial indexes of the object, so several indexes on the table combine
      // into one box. Table and column names are bound as parameters, and OBJECT_ID accepts a
      // qualified name.
      cmd.CommandText = "SELECT MIN (t.bounding_box_xmin), MIN(t.bounding_box_ymin), MAX (t.bounding_box_xmax), MAX(t.bounding_box_ymax) FROM sys.indexes AS i INNER JOIN sys.index_columns AS ic ON i.object_id = ic.object_id AND i.index_id = ic.index_id INNER JOIN sys.columns AS c ON ic.object_id = c.object_id AND c.column_id = ic.column_id INNER JOIN sys.spatial_index_tessellations t ON t.object_id = i.object_id WHERE i.object_id = OBJECT_ID(@1) AND c.name = @2";
      cmd.Parameters.AddWithValue ("1", column.TableName);
      cmd.Parameters.AddWithValue ("2", column.ColumnName);
      return cmd;
      }

    /// <summary>
    ///  Delete an existing row from the datasource.
    /// </summary>
    /// <param name="rowSelectionData">specifies which row should be deleted and its table.</param>
    public void DeleteRow (IECRowSelectionData rowSelectionData)
      {
      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;
      cmd.CommandText = ConstructDeleteStatement (rowSelectionData);
      // Parameters come only from WhereClauseBindValues. Each key must match a bind variable name
      // used in the where-clause text.
      SetWhereClauseParameters (rowSelectionData, cmd);
      m_commandStack.Push(cmd);
      try
        {
        ExecuteNonQuery (cmd); // delete the row
        }
      catch (SqlException e)
        {
        // Server errors are rewrapped with a localized message, and the SqlException is kept as
        // inner exception.
        throw ExceptionHelper.UserFriendlyException(ExceptionHelper.GetLocalizedString("DeleteRow"), e);
        }
      finally
        {
        m_commandStack.Pop();
        }
      }

    /// <summary>
    ///  Construct the SQL Server "DELETE" statement.
    /// </summary>
    /// <param name="rowSelectionData">where clause and bind data</param>
    /// <returns></returns>
    private static string ConstructDeleteStatement (IECRowSelectionData rowSelectionData)
      {
      StringWriter sw = new StringWriter (CultureInfo.InvariantCulture);
      sw.Write ("delete from ");
      // Only the first table of the selection data is the target. Its ToString must already be a
      // usable qualified name.
      sw.Write (rowSelectionData.Tables [0].ToString());
      sw.Write (ConstructWhereClause (rowSelectionData));
      return sw.ToString();
      }

    /// <summary>
    ///  Insert a new row into the datasource.
    /// </summary>
    /// <param name="newRow">contains pk(s) and non-pk values (optional) for insertion.</param>
    /// <param name="useCompositeSurfaceForMultipolygon">true, if multipolygons should be stored as composite surfaces, otherwise false.</param>
    public void InsertRow (IECDataRow newRow, bool useCompositeSurfaceForMultipolygon)
      {
      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;

      // The column list and SetParameters must agree. Both skip null values and the two computed
      // geometric-property types, and both keep column order, so the Nth listed column binds to
      // @N.
      cmd.CommandText = ConstructInsertStatement (newRow);

      m_commandStack.Push(cmd);
      try
        {
        // Parameters are created inside the try block so that a conversion or unsupported-type
        // failure still pops the command.
        string permitIdentity = SetParameters (newRow, cmd, true);

        if (null != permitIdentity)
          {
          // Explicit values for an identity column are rejected unless IDENTITY_INSERT is ON for
          // that table. It is turned on only when a primary-key column of an identity table
          // carries a value.
          PermitInsertIdentity(permitIdentity, true);
          }

        bool ok = false;

        try
          {
          ExecuteNonQuery (cmd); // insert the row
          // Marks success so a failure while switching IDENTITY_INSERT back off is reported only
          // when the insert itself succeeded. Otherwise the insert's own exception is the one the
          // caller sees.
          ok = true;
          }
        finally
          {
          if (null != permitIdentity)
            {
            try
              {
              // Switched OFF in a finally block, because SQL Server allows IDENTITY_INSERT ON for
              // only one table per session. Leaving it on would make a later identity insert into
              // another table fail.
              PermitInsertIdentity(permitIdentity, false);
              }
            catch (SqlException)
              {
              if (ok) // ok = true means that the insert was clean.
                {
                throw; 
                }
              // the insert FAILED; allow original exception to pass to caller.
              }
            }
          }
        }
      catch (SqlException e)
        {
        // Both insert failures and a failed IDENTITY_INSERT OFF after a good insert arrive here
        // and are wrapped with the localized message.
        throw ExceptionHelper.UserFriendlyException(ExceptionHelper.GetLocalizedString("InsertRow"), e);
        }
      finally
        {
        m_commandStack.Pop();
        }
      }

    /// <summary>
    ///  Turn explicit values for identity columns on or off.
    /// </summary>
    /// <param name="tableToPermit"></param>
    /// <param name="permit"></param>
    private void PermitInsertIdentity(string tableToPermit, bool permit)
      {
      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;
      
      if (permit)
        {
        cmd.CommandText = "SET IDENTITY_INSERT " + tableToPermit + " ON";
        }
      else
        {
        cmd.CommandText  = "SET IDENTITY_INSERT " + tableToPermit + " OFF";
        }
      
      ExecuteNonQuery (cmd);
      }

    /// <summary>
    ///  Construct the "INSERT" Statement
    /// </summary>
    /// <param name="newRow"></param>
    /// <returns></returns>
    private string ConstructInsertStatement (IECDataRow newRow)
      {
      IList columns = newRow.RowDefinition.Columns;
      IECColumnDefinition anyColumn = columns [0] as IECColumnDefinition;
      if (anyColumn == null)
        {
        return string.Empty;
        }

      string tableName = anyColumn.TableName;        
      int numNonNullValues;
      string colList = ConstructNonNullColumnList (newRow, out numNonNullValues);

      StringWriter sw = new StringWriter (CultureInfo.InvariantCulture);
      sw.Write ("INSERT INTO ");
      sw.Write (tableName);
      sw.Write ("(");
      sw.Write (colList);
      sw.Write (") VALUES (");
      // Parameters are numbered from @1 to match SetParameters, which prefixes
      // SQLBindVariablePrefix ("@") to a counter starting at 1.
      sw.Write (ConstructParameterList (numNonNullValues));
      sw.Write (")");

      return sw.ToString();
      }

    /// <summary>
    ///  Construct a comma-separated list of columns to contain non-null data.
    /// </summary>
    /// <param name="row">Contains column and data values.</param>
    /// <param name="numNonNullValues">Contains the number of non-null values in the inserted row.</param>
    /// <returns></returns>
    private string ConstructNonNullColumnList (IECDataRow row, out int numNonNullValues)
      {
      numNonNullValues = 0;
      StringWriter sw = new StringWriter (CultureInfo.InvariantCulture);
      // get the list of columns and check for null values
      IList columns = row.RowDefinition.Columns;
      int numColumns = columns.Count;
       
      for (int i = 0; i < numColumns; i++)  
        {
        IECColumnInfo col = columns[i] as IECColumnInfo;
        // Entries that are not IECColumnInfo are skipped here and are also not counted.
        // SetParameters casts with as and would fail on them, so rows are expected to contain
        // IECColumnInfo only.
        if (null != col && !(row.IsNull (i)))
          {
          // cannot update explicitly; computed by the server.
          switch (col.DataType)
            {
            case ECRelationalDataTypes.RELDATATYPE_LengthGeometricProperty:
            case ECRelationalDataTypes.RELDATATYPE_AreaGeometricProperty:
              // continue inside the switch moves to the next column, so computed columns are
              // neither listed nor counted.
              continue;
            }

          if (0 < numNonNullValues)
            {
            sw.Write(',');
            }          

          sw.Write(col.ColumnName);
          numNonNullValues++;
          }
        }

      return sw.ToString();
      }

    /// <summary>
    ///  Construct a comma-separated list of N SQL Server parameters (@1, @2, ...)
    /// </summary>
    /// <param name="numberOfParameters"></param>
    /// <returns></returns>
    private static string ConstructParameterList (int numberOfParameters)
      {
      StringWriter sw = new StringWriter(CultureInfo.InvariantCulture); 
      for (int i = 0; i < numberOfParameters; i++)
        {
        if (0 < i)
          {
          sw.Write(", ");
          }

        sw.Write('@');
        sw.Write (i + 1);
        }

      return sw.ToString();
      }

    /// <summary>Insert a new row into the datasource.</summary>
    /// <param name="newRow">contains pk(s) and non-pk values (optional) for insertion.</param>
    public void InsertRow (IECDataRow newRow)
      {
      InsertRow (newRow, false);
      }

    /// <summary>
    ///   Update rows specified by the criteria with the data contained in the updateRow.
    /// </summary>
    /// <param name="updatedRow">Row data to be updated.</param>
    /// <param name="useCompositeSurfaceForMultipolygon">true, if multipolygons should be stored as composite surfaces, otherwise false.</param>
    /// <param name="rowSelectionData">where clause and bind values.</param>
    /// <returns>int the number of rows that were updated.</returns>
    public int UpdateRow (IECDataRow updatedRow, IECRowSelectionData rowSelectionData, bool useCompositeSurfaceForMultipolygon)
      {
      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;
      cmd.CommandText = ConstructUpdateStatement (updatedRow, rowSelectionData);
            
      m_commandStack.Push(cmd);
      try
        {
        // Called with includePKColumns false, so primary-key values are never bound. This matches
        // ConstructColumnEqualsValueList, which leaves key columns out of the SET list.
        SetParameters (updatedRow, cmd, false);
        SetWhereClauseParameters (rowSelectionData, cmd);
        // Returns the server's affected-row count. Zero means the where clause matched nothing.
        return ExecuteNonQuery (cmd); // update the row
        }
      catch (SqlException e)
        {
        throw ExceptionHelper.UserFriendlyException(ExceptionHelper.GetLocalizedString("UpdateRow"), e);
        }
      finally
        {
        m_commandStack.Pop();
        }
      }
    
    /// <summary>
    ///  Construct the SQL statement which updates the non-PK columns of the row.
    /// </summary>
    /// <param name="updatedRow"></param>
    /// <param name="rowSelectionData">where clause and bind data</param>
    /// <returns></returns>
    private static string ConstructUpdateStatement (IECDataRow updatedRow, IECRowSelectionData rowSelectionData)
      {
      IList columns = updatedRow.RowDefinition.Columns;
      IECColumnDefinition anyColumn = columns [0] as IECColumnDefinition;

      if (anyColumn == null)
        {
        return string.Empty;
        }
        
      string tableName = anyColumn.TableName;
 
      string equList = ConstructColumnEqualsValueList (updatedRow);

      StringWriter sw = new StringWriter (CultureInfo.InvariantCulture);
      sw.Write ("update ");
      sw.Write (tableName);
      sw.Write (" set ");
      sw.Write (equList);
      sw.Write (ConstructWhereClause (rowSelectionData));

      return sw.ToString();
      }

    /// <summary>
    ///  Construct a comma-separated list of "Column = @Data" expressions.
    /// </summary>
    /// <param name="row"></param>
    /// <returns></returns>
    private static string ConstructColumnEqualsValueList (IECDataRow row)
      {
      int column = 0;
      StringWriter sw = new StringWriter (CultureInfo.InvariantCulture);
      bool needComma = false;

      // Numbering must follow SetParameters(..., false). Both skip primary-key columns, only
      // non-null values get a number, and both count in column order. Computed columns are skipped
      // in both.
      for (int i = 0, numColumns = row.RowDefinition.Columns.Count; i < numColumns; i++)
        {
        IECColumnInfo col = row.RowDefinition.Columns[i]  as IECColumnInfo;
        // Every row column must be an IECColumnInfo, because col is dereferenced without a null
        // check.
        if (col.IsPartOfPrimaryKey
            || col.DataType == ECRelationalDataTypes.RELDATATYPE_AreaGeometricProperty
            || col.DataType == ECRelationalDataTypes.RELDATATYPE_LengthGeometricProperty)
          {
          continue;
          }

        if (needComma)
          {
          sw.Write(',');
          }
        else
          {
          needComma = true;
          }
        
        sw.Write(col.ColumnName);
        sw.Write(" = ");

        // A null value consumes no parameter number, so the next bound column still gets the next
        // consecutive @N.
        if (row.IsNull(i))
          {
          sw.Write ("NULL");
          }
        else
          {
          column++;
          sw.Write('@');
          sw.Write(column);
          }
        }

      return sw.ToString();
      }

    /// <summary>
    ///   Update rows specified by the criteria with the data contained in the updateRow.
    /// </summary>
    /// <param name="updatedRow">Row data to be updated.</param>
    /// <param name="rowSelectionData">where clause and bind values.</param>
    /// <returns>int the number of rows that were updated.</returns>
    public int UpdateRow (IECDataRow updatedRow, IECRowSelectionData rowSelectionData)
      {
      return UpdateRow (updatedRow, rowSelectionData, false);
      }

    /// <summary>
    ///  Set the parameter values for the bind variables in a command on a per-column basis.
    /// </summary>
    /// <param name="row">indicates the value of each column</param>
    /// <param name="cmd">SQL command requiring parameter values</param>
    /// <param name="includePKColumns">true, if the param list should include PK columns, false if PKs are/should be null (or omitted).</param>
    /// <returns>The name of the table that may need to have its IDENTITY_INSERT value toggled.</returns>
    private string SetParameters (IECDataRow row, SqlCommand cmd, bool includePKColumns)
      {
      IList columns = row.RowDefinition.Columns;
      int numColumns = columns.Count;
      string permitInsertIdentityOn = null;
      int column = 0;

      for (int i = 0; i < numColumns; i++)  
        {
        // Checked before the key test, so a null primary-key value never turns IDENTITY_INSERT on.
        if (row.IsNull (i)) // don't include columns for which we have no data.
          {
          continue;
          }

        IECColumnInfo col = columns [i] as IECColumnInfo;

        if (col.IsPartOfPrimaryKey)
          {
          if (!includePKColumns)
            {
            continue;
            }

          // will need to toggle IDENTITY_INSERT since this table generates its ids
          if (IdentityManager.IsIdentity(col.TableName))
            {
            permitInsertIdentityOn = col.TableName;
            }
          }

        SqlParameter param = new SqlParameter();
        switch (col.DataType)
          {
          case ECRelationalDataTypes.RELDATATYPE_LengthGeometricProperty:
          case ECRelationalDataTypes.RELDATATYPE_AreaGeometricProperty:
            // cannot set explicitly; computed by the server.
            continue;
          case ECRelationalDataTypes.RELDATATYPE_String:
          case ECRelationalDataTypes.RELDATATYPE_LargeString:
            param.Value = row.GetString (i);
            break;
          case ECRelationalDataTypes.RELDATATYPE_Integer:
            param.Value = row.GetInteger (i);
            break;
          case ECRelationalDataTypes.RELDATATYPE_Double:
            param.Value = row.GetDouble (i);
            break;
          case ECRelationalDataTypes.RELDATATYPE_Date:
            param.Value = row.GetDate (i);
            break;
          case ECRelationalDataTypes.RELDATATYPE_Geometry:
            IOgcGeometry cygnusGeometry = row.GetGeometry (i);
            // A null input geometry yields a null parameter value. A non-null one is made valid
            // first, because the server rejects invalid planar instances in many spatial methods.
            SqlGeometry val = SqlGeometryConverter.Convert (cygnusGeometry, m_supportsCircularArcs);
            if (null != val)
              {
              param.Value = val.MakeValid();
              }
            else
              {
              // The parameter value becomes null rather than DBNull, so it is sent without a
              // value.
              param.Value = null;
              }
            
            param.UdtTypeName = "Geometry";
            break;
          case ECRelationalDataTypes.RELDATATYPE_Geography:
            IOgcGeometry value = row.GetGeometry (i);
            // Geography values are converted without MakeValid. The converter's result is bound as
            // is.
            param.Value = SqlGeographyConverter.Convert (value, m_supportsCircularArcs);
            param.UdtTypeName = "Geography";
            break;
          default:
            throw ExceptionHelper.NotSupportedException ("Data Type:", col.DataType);
          }

        // Names run @1, @2, ... in the order values are added. For example, a row with values in
        // columns 0 and 2 and a null in 1 yields @1 and @2.
        param.ParameterName = SQLBindVariablePrefix + ++column;
        cmd.Parameters.Add (param);
        }

      return permitInsertIdentityOn;
      }

    private static void SetWhereClauseParameters (IECRowSelectionData rowSelectionData, SqlCommand cmd)
      {
      // Note: order of parameters in WhereClauseBindValues must be already in order for this to match.
      foreach (DictionaryEntry kvP in rowSelectionData.WhereClauseBindValues)
        {
        string columnName = kvP.Key as string;
        object value = kvP.Value;
        // A string array becomes one table-valued parameter of the BENTLEYStringTableTypeV02 type,
        // which the SQL built from SQLInClauseFormatString selects column_value from.
        string[] values = value as string [];
        if (null != values)
          {
          SqlParameter p = new SqlParameter();
          p.SqlDbType = SqlDbType.Structured;
          p.TypeName = StringTableTypeName;
          p.SqlValue = ListToSqlDataRecord(values);
          p.ParameterName = columnName;
          cmd.Parameters.Add(p);
          }
        else if (null == value)
          {
          // A null entry is sent as SQL NULL. Comparisons with = NULL in the where clause still
          // match no rows.
          cmd.Parameters.AddWithValue (columnName, DBNull.Value);
          }
        else if (value is SqlGeometry)
          {
          SqlParameter p = new SqlParameter(columnName, SqlDbType.Udt);
          // Spatial values need the UDT name so the server receives them as geometry or geography
          // instances rather than bytes.
          p.UdtTypeName = "geometry";
          p.Value = value;
          cmd.Parameters.Add (p);
          }
        else if (value is SqlGeography)
          {
          SqlParameter p = new SqlParameter(columnName, SqlDbType.Udt);
          p.UdtTypeName = "geography";
          p.Value = value;
          cmd.Parameters.Add (p);
          }
        else
          {
          cmd.Parameters.AddWithValue (columnName, value);
          }
        }
      }

    /// <summary>
    /// Each item becomes one row of the table type. Items longer than 4000 characters do not fit
    /// the nvarchar(4000) column.
    /// </summary>
    private static List<SqlDataRecord> ListToSqlDataRecord (string [] items)
      {
      List<SqlDataRecord> records = new List<SqlDataRecord>();

      SqlMetaData[] md = new SqlMetaData [] {
        new SqlMetaData ("column_value", SqlDbType.NVarChar, 4000)
      };

      foreach (string item in items)
        {
        SqlDataRecord newRecord = new SqlDataRecord(md);
        newRecord.SetString(0, item);
        records.Add (newRecord);
        }

      return records;
      }

    /// <summary>
    /// Check that the given Spatial Column is accessible: both names are non-empty and the session is open.
    /// </summary>
    /// <param name="tableName">name of the table or view to check for</param>
    /// <param name="columnName">name of the column within the table or view.</param>
    /// <returns>true, if the column can be used, else false.</returns>
    public bool VerifySpatialColumn(string tableName, string columnName)
      {
      if (0 >= tableName.Length ||
         0 >= columnName.Length ||
         null == m_conn ||
         ConnectionState.Open != m_conn.State)
        {
        return false;
        }

      return true;
      }
    
    /// <summary>
    ///  Return true since groups are implemented as transactions.
    /// </summary>
    public bool SupportsLogicalGroups
      {
      get { return true; }
      }

    /// <summary>
    ///   Abort a logical group by rolling back the current transaction.
    /// </summary>  
    public void AbortLogicalGroup()
      {
      if (0 == m_groupDepth || null == Transaction)
        {
        return;
        }

      // reset the depth of the group so that the transaction gets rolled back.
      m_groupDepth = 0;
      if (null != m_idManager)
        {
        // Id values handed out inside the rolled-back transaction are not kept.
        m_idManager.Clear();
        }

      Transaction.Rollback();
      Transaction = null;
      }
   
    /// <summary>
    /// Call this whenever ending a logical group; the transaction is committed when the outermost group ends.
    /// </summary>
    public void EndLogicalGroup()
      {
      m_groupDepth--;

      // An extra end without an open transaction still decrements the depth, and the next start
      // then has to bring it back to 1 before a transaction begins.
      if (0 < m_groupDepth || null == Transaction)
        {
        return;
        }
      
      m_groupDepth = 0;
      if (null != m_idManager)
        {
        m_idManager.Clear();
        }

      Transaction.Commit();
      Transaction = null;
      }
    
    /// <summary>
    /// Call this whenever starting a logical group; the outermost group begins a transaction.
    /// </summary>
    public void StartLogicalGroup()
      {
      m_groupDepth++;

      if (1 != m_groupDepth)
        {
        return;
        }

      Transaction = m_conn.BeginTransaction();
      }

    /// <summary>
    /// Returns IECSchemaObjectInfo objects for the tables and views matching the filter criteria.
    /// </summary>
    /// <param name="excludeObjectsNotOwnedByCaller">true, if only the current database should be queried.</param>
    /// <param name="excludeObjectsWithVectorGeometry">true, if the result should exclude objects which contain vector geometry columns.</param>
    /// <param name="excludeObjectsWithRasterGeometry">true, if the result should exclude objects which contain raster geometry columns.</param>
    /// <param name="excludeTopologicalObjects">true, if the result should exclude objects which contain geographic topology columns.</param>
    /// <param name="excludeNonSpatialObjects">true, if the result should exclude objects which have no geometry columns.</param>
    /// <returns>An array containing only those schema objects specified by the filter criteria.</returns>
    public IECSchemaObjectInfo [] QuerySchemaObjectInfo (bool excludeObjectsNotOwnedByCaller, bool excludeObjectsWithVectorGeometry, bool excludeObjectsWithRasterGeometry, bool excludeTopologicalObjects, bool excludeNonSpatialObjects)
      {
      IDictionary<string, IECSchemaObjectInfo> result = new SortedDictionary<string, IECSchemaObjectInfo> ();

      if (excludeObjectsNotOwnedByCaller)
        {
        // Only the connection's current database is searched. GetTableMetadata and GetViewMetadata
        // call ChangeDatabase, so this can be a different database than the one opened.
        QuerySchemaObjectInfo (m_conn.Database, result, excludeObjectsWithVectorGeometry, excludeNonSpatialObjects);
        }
      else // cross-database queries
        {
        SqlCommand cmd = m_conn.CreateCommand();
        cmd.Transaction = Transaction;
        cmd.CommandText = "select name from sys.databases";
        
        m_commandStack.Push(cmd);
        try
          {
          using (SqlDataReader reader = ExecuteReader (cmd))
            {
            while (reader.Read())
              {
              string catalog = reader.GetString(0);
              // Runs while the sys.databases reader is still open, which depends on
              // MultipleActiveResultSets. Databases the login cannot open are skipped inside the
              // callee.
              QuerySchemaObjectInfo(catalog, result, excludeObjectsWithVectorGeometry, excludeNonSpatialObjects);
              }

            reader.Close();
            }
          }
        finally
          {
          m_commandStack.Pop();
          }       
        }
      
      IECSchemaObjectInfo[] temp = new IECSchemaObjectInfo[result.Count];
      result.Values.CopyTo (temp, 0);
      return temp;
      }

    private void QuerySchemaObjectInfo (string catalog, IDictionary<string, IECSchemaObjectInfo> objectInfoList, bool excludeSpatial, bool excludeNonSpatial)
      {
      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;
      StringWriter sw = new StringWriter (CultureInfo.InvariantCulture);
      // The catalog is quoted once and reused as the three-part prefix for the system views.
      catalog = QuoteIfNecessary (catalog);
      sw.Write ("select distinct o.name, o.type, s.name, c.typename from ");
      sw.Write (catalog + ".sys.all_objects o ");
      
      // explicitly pick out spatial columns
      sw.Write ("left outer join (select st.name as typename, ac.object_id ");
      sw.Write ("   from " + catalog + ".sys.all_columns ac join ");
      sw.Write (catalog + ".sys.types st on (ac.system_type_id = st.system_type_id and ac.user_type_id = st.user_type_id)");
      sw.Write ("   where st.name in ('geometry', 'geography') ) c");
      sw.Write ("  on (o.object_id = c.object_id),");
      sw.Write (catalog + ".sys.schemas s ");
      sw.Write ("where o.type in ('U', 'V') and o.object_id > 0 and o.schema_id = s.schema_id");
      
      if (excludeSpatial)
        {
        sw.Write (" and c.typename is NULL");
        }

      if (excludeNonSpatial)
        {
        sw.Write (" and c.typename is not NULL");
        }

      // Ordering by schema then name keeps rows for the same object adjacent, which the duplicate
      // check below depends on.
      sw.Write (" order by s.name, o.name");
      
      cmd.CommandText = sw.ToString();
      m_commandStack.Push (cmd);
      try
        {
        using (SqlDataReader reader = ExecuteReader (cmd))
          {
          string currentOwner = string.Empty, currentName = string.Empty;

          while (reader.Read())
            {
            string name = reader.GetString (0);
            string type = reader.GetString (1);
            string owner = reader.GetString (2);
            bool isTable = (type.Trim() == "U");
            bool isNull = reader.IsDBNull (3); // null when no spatial column was found

            // An object with several spatial columns comes back once per distinct type name. Only
            // the first row of each object is kept. currentOwner holds the object name and
            // currentName the schema, and both are compared against the matching fields.
            if ((name != currentOwner) || (currentName != owner))
              {
              currentName = owner;
              currentOwner = name;
              string objectType = isTable ? "Table" : "View";
              SqlServerSchemaObjectInfo info = new SqlServerSchemaObjectInfo(catalog, owner, name, objectType);

              // Set from the first row only. With both geometry and geography columns it is still
              // true, because both rows have a non-null type.
              info.HasVectorGeometry = !isNull;
              objectInfoList.Add (info.Owner + '.' + info.NativeName, info);
              }
            }

          reader.Close();
          }
        }
      catch (SqlException sqlEx)
        {
        // Error 916 means the login cannot access this database, so it is skipped. Objects already
        // added from it are kept.
        if (sqlEx.Number == 916)
          {
          return;
          }

        // Other errors go to ThrowingPolicy. If the policy returns, the objects read so far are
        // kept.
        ThrowingPolicy.Apply (sqlEx);
        }
      finally
        {
        m_commandStack.Pop();
        }
      }

    /// <summary>
    ///  Given an array of schema objects, returns a corresponding array of IECTableInfo objects.
    /// </summary>
    /// <param name="requiredPrivileges">indicates the level of permissions required for the client.</param>
    /// <param name="allowedSchemaObjects">the objects to be described.</param>
    /// <param name="getRelatedObjects">if true, also add objects related by referential constraints.</param>
    /// <returns></returns>
    public IECTableInfo[] GetTableInfo (ECPrivilege requiredPrivileges, IECSchemaObjectId[] allowedSchemaObjects, bool getRelatedObjects)
      {
      List<IECTableInfo> result = new List<IECTableInfo>();

      foreach (IECSchemaObjectId object_ in allowedSchemaObjects)
        {
        ECTableInfo info = GetTableInfo (object_);

        if (null != info)
          {
          result.Add(info);
          }
        }

      if (getRelatedObjects)
        {
        // Adds tables linked by foreign keys in either direction, repeating until no new table
        // appears, then replaces the list contents.
        AddRelatedObjects(result);
        }

      return result.ToArray();
      }

    /// <summary>
    ///  Add the tables related to the specified ones by referential constraints in any database.
    /// </summary>
    /// <param name="tableInfos"></param>
    private void AddRelatedObjects (List<IECTableInfo> tableInfos)
      {
      IDictionary<string, IECTableInfo> index = BuildIndex(tableInfos);
      IList<KeyValuePair<string, string>> allRelationships = null;

      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;
      cmd.CommandText = "select name from sys.databases";

      m_commandStack.Push(cmd);
      try
        {
        using (SqlDataReader reader = ExecuteReader (cmd))
          {
          while (reader.Read())
            {
            string catalog = reader.GetString(0);
            try
              {
              // Runs a nested reader while the sys.databases reader is open, which depends on
              // MARS.
              IList<KeyValuePair<string, string>> relationships = QueryConstraints (catalog);

              if (null == allRelationships)
                {
                // The first catalog's list becomes the accumulator, and later lists are appended
                // to it.
                allRelationships = relationships;
                }
              else
                {
                foreach (KeyValuePair<string, string> rel in relationships)
                  {
                  allRelationships.Add (new KeyValuePair<string, string> (rel.Key, rel.Value));
                  }
                }

              }
            catch (SqlException exc)
              {
              // the database is not accessible; tolerable.
              if (exc.Number == 916 || exc.Number == 40515)
                {
                continue;
                }

              ThrowingPolicy.Apply (exc);
              }
            }

          reader.Close();
          }

        }
      finally
        {
        m_commandStack.Pop();
        }

      // Receives null when the server lists no databases, and foreach over null then throws.
      AddRelatedObjects (index, allRelationships);
      // The list is replaced by the index values, so the result comes back sorted by table name
      // rather than in input order.
      tableInfos.Clear();
      tableInfos.AddRange (index.Values);
      }

    /// <summary>
    /// Each entry pairs the referenced table (the key) with the referencing table (the value) of
    /// one foreign key, both as catalog.schema.table with parts quoted where needed.
    /// </summary>
    private IList<KeyValuePair<string, string>> QueryConstraints (string catalog)
      {
      IList<KeyValuePair<string, string>> result = new List<KeyValuePair<string, string>>();

      catalog = QuoteIfNecessary (catalog) + '.';

      string select =
        "SELECT b.TABLE_CATALOG, b.TABLE_SCHEMA, b.TABLE_NAME, c.TABLE_CATALOG, c.TABLE_SCHEMA, c.TABLE_NAME FROM "
        + catalog + "INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS a, "
        + catalog + "INFORMATION_SCHEMA.CONSTRAINT_TABLE_USAGE b, "
        + catalog + "INFORMATION_SCHEMA.CONSTRAINT_TABLE_USAGE c "
        + "WHERE a.CONSTRAINT_NAME = b.CONSTRAINT_NAME AND a.UNIQUE_CONSTRAINT_NAME = c.CONSTRAINT_NAME";

      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;
      cmd.CommandText = select;

      using (SqlDataReader reader = ExecuteReader (cmd))
        {
        while (reader.Read())
          {
          // Rows with a NULL catalog on either side are skipped. Only catalogs are checked before
          // the string reads.
          if (reader.IsDBNull(0) || reader.IsDBNull(3))
            {
            continue;
            }

          string srcCatalog = reader.GetString(0);
          string destCatalog = reader.GetString(3);
          string srcSchema = reader.GetString (1);
          string destSchema = reader.GetString (4);
          string srcTable = reader.GetString (2);
          string destTable = reader.GetString (5);

          result.Add (new KeyValuePair<string, string> (QuoteIfNecessary (destCatalog) + "." + QuoteIfNecessary (destSchema) + "." + QuoteIfNecessary (destTable),
                                                          QuoteIfNecessary (srcCatalog) + "." + QuoteIfNecessary (srcSchema) + "." + QuoteIfNecessary (srcTable)));
          }
        }

      return result;
      }

    /// <summary>
    ///  Adds tables to the specified list if they are targets of referential constraints.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="relationships"></param>
    private void AddRelatedObjects (IDictionary<string, IECTableInfo> index, IList<KeyValuePair<string, string>> relationships)
      {
      SortedList additionalObjects = new SortedList();

      foreach (KeyValuePair <string, string> relationship in relationships)
        {
        string srcTable = relationship.Key;
        string destTable = relationship.Value;

        if (index.ContainsKey (srcTable))
          {
          if (!index.ContainsKey (destTable) && !additionalObjects.ContainsKey (destTable))
            {
            additionalObjects.Add (destTable, null);
            }
          }
        else if (index.ContainsKey (destTable) && !additionalObjects.ContainsKey (srcTable))
          {
          additionalObjects.Add (srcTable, null);
          }
        }

      bool requeryNeeded = additionalObjects.Count > 0;

      if (requeryNeeded)
        {
        // Loaded entries are keyed by their own TableName. That key must match the relationship
        // string for the next pass to see the table as present.
        int knownCount = index.Count;
        foreach (IECTableInfo xarray in GetTableInfo (ECPrivilege.RELPRIVILEGE_Select, additionalObjects.GetKeyList()))
          {
          index.Add (xarray.TableName, xarray);
          }

        // repeat until no further related objects are found; a related table whose metadata is
        // not found adds nothing, and asking for it again would never end.
        if (index.Count > knownCount)
          {
          AddRelatedObjects (index, relationships);
          }
        }
      }

    /// <summary>
    ///  Builds a map keyed by qualified table names.
    /// </summary>
    /// <param name="tableInfos"></param>
    /// <returns></returns>
    private IDictionary<string, IECTableInfo> BuildIndex (List<IECTableInfo> tableInfos)
      {
      IDictionary<string, IECTableInfo> result = new SortedDictionary<string, IECTableInfo>();

      foreach (IECTableInfo info in tableInfos)
        {
        result.Add (info.TableName, info);
        }

      return result;
      }

    /// <summary>
    ///  Given a collection of table names, returns a corresponding array of IECTableInfo objects.
    /// </summary>
    /// <param name="requiredPrivileges"></param>
    /// <param name="tableNames">collection of ECTableName objects</param>
    /// <returns></returns>
    public IECTableInfo[] GetTableInfo (ECPrivilege requiredPrivileges, ICollection<IECTableName> tableNames)
      {
      List<IECTableInfo> result = new List<IECTableInfo>();

      foreach (IECTableName table in tableNames)
        {
        SqlServerSchemaObjectInfo info = new SqlServerSchemaObjectInfo(table.Catalog, table.Schema, table.Table, null);
        ECTableInfo xarray = GetTableMetadata (info);
        // An empty column array is treated like not found, so a table whose columns are all of
        // unsupported types is retried as a view.
        if (null == xarray || null == xarray.Columns || 0 == xarray.Columns.Length)
          {
          xarray = GetViewMetadata(info);
          }

        if (null != xarray)
          {
          result.Add (xarray);
          }
        }

      return result.ToArray ();
      }

    /// <summary>
    /// Given a list of qualified table names, returns a corresponding array of IECTableInfo objects.
    /// </summary>
    /// <param name="requiredPrivileges"></param>
    /// <param name="tableList"></param>
    /// <returns></returns>
    public IECTableInfo[] GetTableInfo (ECPrivilege requiredPrivileges, IList tableList)
      {
      List<IECTableInfo> result = new List<IECTableInfo>();

      foreach (string table in tableList)
        {
        string catalog, owner, name;
        // A name without a catalog yields an empty catalog rather than null. The metadata readers
        // then fall back to the current database and the "dbo" schema.
        DecodeQualifiedTableName (table, out catalog, out owner, out name);

        if (null == catalog)
          {
          catalog = m_conn.Database;
          }

        SqlServerSchemaObjectInfo info = new SqlServerSchemaObjectInfo(catalog, owner, name, null);
        ECTableInfo xarray = GetTableMetadata (info);

        if (null == xarray || null == xarray.Columns || 0 == xarray.Columns.Length)
          {
          xarray = GetViewMetadata(info);
          }

        if (null != xarray)
          {
          result.Add (xarray);
          }
        }

      return result.ToArray ();
      }

    /// <summary>
    /// Given an object ID returns an ECTableInfo.
    /// </summary>
    /// <param name="table">id to process</param>
    /// <returns></returns>
    private ECTableInfo GetTableInfo (IECSchemaObjectId table)
      {
      SqlServerSchemaObjectInfo info = table as SqlServerSchemaObjectInfo;
      if (null == info)
        {
        string asString = table.Owner + "." + table.NativeName;
        string catalog, owner, name;
        DecodeQualifiedTableName(asString, out catalog, out owner, out name);
        info = new SqlServerSchemaObjectInfo(catalog, owner, name, table.ObjectType);
        }

      // ToLower uses the current culture. Type names here are plain ASCII words.
      if (info.ObjectType.ToLower() == "table")
        {
        ECTableInfo result = GetTableMetadata (info);
        return result;
        }
      
      if (info.ObjectType.ToLower() == "view")
        {
        ECTableInfo result = GetViewMetadata(info);
        return result;
        }

      if (info.ObjectType.ToLower() == "unknown")
        {
        ECTableInfo result = GetTableMetadata(info);
        if (null == result || null == result.Columns || 0 == result.Columns.Length)
          {
          result = GetViewMetadata(info);
          if (null == result || null == result.Columns || 0 == result.Columns.Length)
            {
            // Returns null instead of an empty table info, so GetTableInfo(ECPrivilege, ...)
            // leaves it out.
            return null;
            }
          
          return result;
          }

        return result;
        }
          
      throw ExceptionHelper.NotSupportedException("Object type " + info.ObjectType);
      }

    /// <summary>
    ///  Queries the SQL Server metadata tables for the description of the necessary view.
    /// </summary>
    /// <param name="objectInfo">table info.</param>
    /// <returns></returns>
    private ECTableInfo GetViewMetadata (SqlServerSchemaObjectInfo objectInfo)
      {
      string catalog = QuoteIfNecessary (objectInfo.Catalog);
      string schema = QuoteIfNecessary(objectInfo.Schema);
      string nat_name = QuoteIfNecessary(objectInfo.NativeName);
      bool objectDefined = null != catalog && 0 < catalog.Length;
      if (!objectDefined)
        {
        catalog = m_conn.Database;
        schema = "dbo";
        }
      else
        {
        // Switches the connection's current database for all later commands of the session, not
        // just this query. It fails inside an open transaction on another database.
        m_conn.ChangeDatabase (catalog);
        }

      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;
      // The result layout matches what AddColumnInfo reads. Positions 10–14 are always NULL here,
      // so only the PK branch ever applies to views.
      cmd.CommandText =
"select c.object_id, c.column_id, c.name, ys.name, c.precision," +
" c.scale,c.max_length, c.is_nullable,CASE" +
" UPPER(LTRIM(RTRIM(c.name))) WHEN 'PKID' THEN 'PK'" +
" ELSE NULL END,yu.name, NULL,NULL,NULL,NULL, NULL" + 
" from sys.all_columns c, " +
" sys.views t, sys.types ys, sys.types yu, " +
" sys.schemas s " +
" where c.object_id = t.object_id " +
"   and t.name = @viewName " +
"   and t.schema_id = s.schema_id " +
"   and s.name = @schemaName " +
"   and c.system_type_id = ys.system_type_id " + 
"   and c.user_type_id = yu.user_type_id " + 
" order by t.name, c.column_id asc";
      // Binds the unquoted native name, since sys.views stores names without quotes.
      cmd.Parameters.AddWithValue ("@viewName", (object) objectInfo.NativeName ?? string.Empty);
      // With a catalog given, the raw schema from the object info is bound, not the quoted form
      // used in the table name.
      cmd.Parameters.AddWithValue ("@schemaName", (object) ((!objectDefined) ? schema : objectInfo.Schema) ?? string.Empty);
      
      m_commandStack.Push(cmd);
      try
        {
        using (IDataReader reader = ExecuteReader (cmd))
          {
          // The table name is built from quoted parts, for example sales.dbo."order". Columns get
          // this exact string as their TableName.
          ECTableInfo result = new ECTableInfo(catalog + '.' + schema + '.' + nat_name, new ECTableName(catalog, schema, nat_name));
          result.IsView = true;

          AddColumnInfo (catalog, reader, result);

          reader.Close ();

          // A view whose columns are all unsupported still returns a table info when AddColumn
          // left Columns non-null. Callers check the length as well.
          return result.Columns != null ? result : null;
          }
        }
      finally
        {
        m_commandStack.Pop();
        }
      }

    /// <summary>
    /// Queries the information_schema views for the column and key metadata of a table.
    /// </summary>
    /// <param name="objectInfo">table info.</param>
    /// <returns></returns>
    private ECTableInfo GetTableMetadata(SqlServerSchemaObjectInfo objectInfo)
      {
      string catalog = QuoteIfNecessary (objectInfo.Catalog);
      string schema = QuoteIfNecessary(objectInfo.Schema);
      string nat_name = QuoteIfNecessary(objectInfo.NativeName);

      bool objectDefined = null != catalog && 0 < catalog.Length;

      if (!objectDefined)
        {
        catalog = m_conn.Database;
        schema = "dbo";
        }
      else
        {
        // Changes the session's current database for all later commands, as in GetViewMetadata.
        m_conn.ChangeDatabase (catalog);
        }

      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;
      cmd.CommandText = "select c.ORDINAL_POSITION, c.COLUMN_NAME, c.DATA_TYPE, " +
      "      c.NUMERIC_PRECISION, c.DATETIME_PRECISION, c.NUMERIC_SCALE, c.CHARACTER_MAXIMUM_LENGTH, " + 
      "     c.IS_NULLABLE, tc.CONSTRAINT_TYPE, rku.TABLE_SCHEMA, rku.TABLE_NAME, rku.COLUMN_NAME, " +
      "     ku.ORDINAL_POSITION, ku.CONSTRAINT_NAME, " + // fkey
      "     rc.DELETE_RULE, rku.ORDINAL_POSITION" +
      " from INFORMATION_SCHEMA.TABLES t" +
      "  left outer join INFORMATION_SCHEMA.COLUMNS c " +
      "     on (c.TABLE_NAME = t.TABLE_NAME and c.TABLE_SCHEMA = t.TABLE_SCHEMA and c.TABLE_CATALOG = t.TABLE_CATALOG)" +
      " left outer join INFORMATION_SCHEMA.KEY_COLUMN_USAGE ku " +
      "     on (ku.TABLE_NAME = c.TABLE_NAME and ku.COLUMN_NAME = c.COLUMN_NAME)" +
      " left outer join INFORMATION_SCHEMA.TABLE_CONSTRAINTS tc " +
      "     on (tc.CONSTRAINT_NAME = ku.CONSTRAINT_NAME) " +
      " left outer join INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS rc " +
      "     on (rc.CONSTRAINT_NAME = ku.CONSTRAINT_NAME)" +
      " left outer join INFORMATION_SCHEMA.KEY_COLUMN_USAGE rku " + 
      "     on (rku.constraint_name = rc.UNIQUE_CONSTRAINT_NAME and rku.ORDINAL_POSITION = ku.ORDINAL_POSITION)" +
      " WHERE (t.TABLE_NAME = @tableName and t.TABLE_SCHEMA = @schemaName and t.TABLE_CATALOG = @catalogName)" +
      " order by c.ORDINAL_POSITION, t.TABLE_SCHEMA, t.TABLE_NAME, c.COLUMN_NAME asc";
       
      // The forms without quotes are bound here, since INFORMATION_SCHEMA stores names without
      // quotes.
      cmd.Parameters.AddWithValue("@tableName", nat_name.Trim('"'));
      cmd.Parameters.AddWithValue("@schemaName", schema.Trim('"'));
      cmd.Parameters.AddWithValue("@catalogName", catalog.Trim('"'));
     
      m_commandStack.Push(cmd);

      try
        {
        using (IDataReader reader = ExecuteReader (cmd))
          {
          ECTableInfo result = new ECTableInfo(catalog + '.' + schema + '.' + nat_name, new ECTableName(catalog, schema, nat_name));
          result.IsView = false;
          
          int currentOrdinal = -1;
          ECColumnInfo currentCol = null;
          object[] rowValues = new object[reader.FieldCount];

          while (reader.Read()) // one row for each column or constraint
            {
            reader.GetValues(rowValues);

            int ordinalPos = (int) rowValues[0];
            // A new ordinal position starts a new column. Further rows with the same position only
            // add constraints to currentCol.
            bool restartFromOrdinalPosition = ordinalPos != currentOrdinal;
            if (restartFromOrdinalPosition)
              {
              string name = QuoteIfNecessary ((string) rowValues[1]);
              string columnType = (string) rowValues[2];
              // NUMERIC_PRECISION is tinyint and the scale and length columns are int in
              // INFORMATION_SCHEMA, which these unboxing casts rely on. A NULL becomes 0.
              byte precision = ((System.DBNull.Value != rowValues[3])) ? (byte) rowValues[3] : (byte) 0;
              int scale = ((System.DBNull.Value != rowValues[5])) ? (int) rowValues[5] : 0;
              int length = ((System.DBNull.Value != rowValues[6])) ? (int) rowValues[6] : 0;
              bool isNullable = (System.DBNull.Value == rowValues[7]) ? false : (0 == string.CompareOrdinal ((string) rowValues[7], "YES"));

              // For decimal-like types the scale decides integer versus double. For example,
              // decimal(10,0) is an integer and decimal(10,2) a double.
              ECRelationalDataTypes spatialDataType = DecodeDataType (columnType, scale);

              // skip columns of unsupported types
              if (ECRelationalDataTypes.RELDATATYPE_Unsupported == spatialDataType)
                {
                // Unsupported types are skipped without updating currentOrdinal, so their later
                // constraint rows also hit this branch and are skipped, instead of attaching to
                // the previous column.
                continue;
                }

              currentOrdinal = ordinalPos;

              currentCol = new ECColumnInfo (result.TableName, name, spatialDataType);
              currentCol.TypeForColumn = GetTypeForColumn (spatialDataType);
              if (currentCol.TypeForColumn is ECChangeableGeometry)
                {
                // Geometry and geography columns get a sample of their stored type by reading one
                // row of the table. This costs one query per spatial column.
                currentCol.SampledTypeForColumn = SampleColumnType (result.TableName, name);
                }
              currentCol.Precision = precision;
              currentCol.Scale = scale;
              currentCol.Length = length;
              currentCol.Nullable = isNullable;

              currentCol.IsPartOfPrimaryKey = false; // assumed for this ordinal position until a key rule is seen

              if (ECRelationalDataTypes.RELDATATYPE_Geometry == spatialDataType
                 || ECRelationalDataTypes.RELDATATYPE_Geography == spatialDataType)
                {
                // Spatial columns are always reported as three-dimensional, whatever the stored
                // data holds.
                currentCol.NumberOfSpatialDimensions = 3;
                }
              else
                {
                currentCol.NumberOfSpatialDimensions = 0;
                }

              result.AddColumn (currentCol);
              }

            if (System.DBNull.Value != rowValues[8])
              {
              if (0 == string.CompareOrdinal ((string) rowValues[8], "PRIMARY KEY"))
                {
                currentCol.IsPartOfPrimaryKey = true;
                // Column 13 is the constraint name, the same for every key column of one key.
                // ColumnOrder is the column's position within that key.
                ECPrimaryKeyInfo pkInfo = new ECPrimaryKeyInfo (rowValues[13].ToString());
                pkInfo.ColumnOrder = (System.DBNull.Value != rowValues[12]) ? (int) rowValues[12] : 0;
                currentCol.ConstraintInfo.Add (pkInfo);

                if (ECRelationalDataTypes.RELDATATYPE_Integer == currentCol.DataType
                    && IdentityManager.IsIdentity (currentCol.TableName))
                  {
                  // Integer key columns of identity tables are marked as server-generated, so
                  // callers need not supply a value.
                  currentCol.DefaultValue = "AUTOMATICALLY_GENERATED_BY_ENTITY";
                  }
                }
              else if (0 == string.CompareOrdinal ((string) rowValues[8], "FOREIGN KEY"))
                {
                string fkeyItemCatalog = QuoteIfNecessary ((string) rowValues[9]);
                string fkeyItemSchema = QuoteIfNecessary ((string) rowValues[10]);
                string colName = QuoteIfNecessary ((string) rowValues[11]);
                // The referenced column's table name is built from the current catalog followed by
                // the referenced schema (position 9) and table (position 10).
                ECColumnInfo fkeyItem = new ECColumnInfo (catalog + "." + fkeyItemCatalog + "." + fkeyItemSchema, colName, currentCol.DataType);
                fkeyItem.Length = currentCol.Length;
                fkeyItem.Scale = currentCol.Scale;
                fkeyItem.Precision = currentCol.Precision;
                fkeyItem.TypeForColumn = currentCol.TypeForColumn;

                bool cascadeDelete = false;

                if (System.DBNull.Value != rowValues[8]
                    && 0 == string.CompareOrdinal ((string) rowValues[14], "CASCADE"))
                  {
                  cascadeDelete = true;
                  }

                ECForeignKeyInfo fkey = new ECForeignKeyInfo (rowValues[13].ToString(), cascadeDelete, fkeyItem);
                fkey.ColumnOrder = (System.DBNull.Value != rowValues[15]) ? (int) rowValues[15] : 0;
                currentCol.ConstraintInfo.Add (fkey);
                }
              }    
            }
              
          reader.Close ();

          // Columns is checked only for null. Callers also test for an empty array before falling
          // back to view metadata.
          return result.Columns != null ? result: null;
          }
        }
      finally
        {
        m_commandStack.Pop();
        }
      }

    /// <summary>
    ///  Add the columns described by the rows of the view metadata query to the table info.
    /// </summary>
    /// <param name="catalog"></param>
    /// <param name="reader"></param>
    /// <param name="tableInfo"></param>
    private void AddColumnInfo (string catalog, IDataReader reader, ECTableInfo tableInfo)
      {
      int currentOrdinal = -1;
      int currentOrdinalPos = -1;
      ECColumnInfo currentCol = null;

      object [] rowValues = new object [reader.FieldCount];

      while (reader.Read()) // one row for each column or constraint
        {
        reader.GetValues (rowValues);

        int ordinalId = (int) rowValues[0];
        int ordinalPos = (int) rowValues[1];

        bool restartFromOrdinalPosition = ordinalId != currentOrdinal || ordinalPos != currentOrdinalPos;

        if (restartFromOrdinalPosition)
          {
          string name = QuoteIfNecessary ((string) rowValues[2]);
          string columnType = ((string)rowValues[3]);
          string userTypeName = (System.DBNull.Value != rowValues[9]) ? (string) rowValues[9] : string.Empty;
          byte precision = (System.DBNull.Value != rowValues[4]) ? (byte) rowValues[4] : (byte) 0;
          byte scale = (System.DBNull.Value != rowValues[5]) ? (byte) rowValues[5] : (byte) 0;
          // max_length is smallint in sys.all_columns. It is -1 for max-length types and counts
          // bytes, so nvarchar(10) reports 20.
          short length = (System.DBNull.Value != rowValues[6]) ? (short) rowValues[6] : (short) 0;
          bool isNullable = (System.DBNull.Value != rowValues[7]) ? (bool) rowValues[7] : false;

          // hierarchyid is listed by system type name, so the user type name is used instead
          // before decoding. Any name not known to DecodeDataType makes the column skipped.
          if (columnType == "hierarchyid")
            {
            columnType = userTypeName;
            }
          
          ECRelationalDataTypes spatialDataType = DecodeDataType (columnType, scale);

          // skip columns of unsupported types
          if (ECRelationalDataTypes.RELDATATYPE_Unsupported == spatialDataType)
            {
            continue;
            }

          currentOrdinalPos = ordinalPos;
          currentOrdinal = ordinalId;

          currentCol = new ECColumnInfo (tableInfo.TableName, name, spatialDataType);
          currentCol.TypeForColumn = GetTypeForColumn (spatialDataType);
          if (currentCol.TypeForColumn is ECChangeableGeometry)
            {
            currentCol.SampledTypeForColumn = SampleColumnType (tableInfo.TableName, name);
            }
          currentCol.Precision = precision;
          currentCol.Scale = scale;
          currentCol.Length = length;
          currentCol.Nullable = isNullable;

          currentCol.IsPartOfPrimaryKey = false; // assumed for this ordinal position until a key rule is seen

          if (ECRelationalDataTypes.RELDATATYPE_Geometry == spatialDataType
             || ECRelationalDataTypes.RELDATATYPE_Geography == spatialDataType)
            {
            currentCol.NumberOfSpatialDimensions = 3;
            }
          else
            {
            currentCol.NumberOfSpatialDimensions = 0;
            }

          tableInfo.AddColumn (currentCol);
          }

        // The metadata query emits "PK" at position 8 only for a column named PKID.
        if (System.DBNull.Value != rowValues[8] &&
            0 == string.CompareOrdinal ((string) rowValues[8], "PK"))
          {
          currentCol.IsPartOfPrimaryKey = true;
          // For views, position 13 is always NULL, so the key's constraint name is empty.
          ECPrimaryKeyInfo pkInfo = new ECPrimaryKeyInfo(rowValues[13].ToString());
          pkInfo.ColumnOrder = 0;
          currentCol.ConstraintInfo.Add(pkInfo);

          if (ECRelationalDataTypes.RELDATATYPE_Integer == currentCol.DataType
              && IdentityManager.IsIdentity (currentCol.TableName))
            {
            currentCol.DefaultValue = "AUTOMATICALLY_GENERATED_BY_ENTITY";
            }
          }

        if (System.DBNull.Value != rowValues[10])
          {
          string fkeyItemDb =  QuoteIfNecessary ((string) rowValues[10]);
          string fkeyItemOwner = QuoteIfNecessary ((string) rowValues[11]);
          string colName = QuoteIfNecessary ((string) rowValues[12]);
          ECColumnInfo fkeyItem = new ECColumnInfo (catalog + '.' + fkeyItemDb + '.' + fkeyItemOwner, colName, currentCol.DataType);
          fkeyItem.Length = currentCol.Length;
          fkeyItem.Scale = currentCol.Scale;
          fkeyItem.Precision = currentCol.Precision;
          fkeyItem.TypeForColumn = currentCol.TypeForColumn;

          bool cascadeDelete = true;

          // Reached only when position 10 is non-NULL, which the view query never produces.
          if (((byte) 0) ==  (byte) rowValues[14])
            {
            cascadeDelete = false;
            }

          ECForeignKeyInfo fkey = new ECForeignKeyInfo (rowValues[13].ToString(), cascadeDelete, fkeyItem);
          fkey.ColumnOrder = (System.DBNull.Value != rowValues[15]) ? (byte) rowValues[15] : 0;
          currentCol.ConstraintInfo.Add(fkey);
          }
        }
      }

    /// <summary>
    ///  Determine which class/type best represents the column from a sample of its geometry type.
    /// </summary>
    /// <param name="tableName">Qualified table name</param>
    /// <param name="columnName">Column within the table</param>
    /// <returns>Geometric type which best represents the column, or null if none was found.</returns>
    private IECType SampleColumnType(string tableName, string columnName)
      {
      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;
      // Both names are concatenated as given and must already be quoted where needed. They come
      // from QuoteIfNecessary in the metadata readers.
      cmd.CommandText = "SELECT TOP 1 " + columnName + ".STGeometryType() FROM " + tableName;

      // This command is not pushed on the command stack, so RequestCancel does not cancel it.
      using (SqlDataReader reader  = ExecuteReader (cmd))
        {
        if (!reader.Read())
          {
          reader.Close();
          return null;
          }

        SqlString geometryType = reader.GetSqlString(0);
        if ((SqlString) null == geometryType || geometryType.IsNull)
          {
          reader.Close ();
          return null;
          }

        reader.Close();
        return GetGeometryType (geometryType);
        }
      }

    /// <summary>
    ///  Evaluate the type of geometry which best describes an example of a geometry
    ///  type that happens to be found in a column.
    /// </summary>
    /// <param name="geometryType">retrieved from a SqlServer table</param>
    /// <returns>type of geometry which is represented by the argument.</returns>
    private static IECType GetGeometryType(SqlString geometryType)
      {
      IECType result = null;

      if (!geometryType.IsNull)
        {
        switch (geometryType.ToString())
          {
          case "Polygon":
            result = ECPolygon.DefaultInstance;
            break;
          case "Point":
            result = ECPoint.DefaultInstance;
            break;
          case "CircularArc":
          case "LineString":
            result = ECCurve.DefaultInstance;
            break;
          case "CurvePolygon":
          // CurvePolygon is treated as a multi-polygon, and CircularString and CompoundCurve as
          // multi-curves.
          case "MultiPolygon":
            result = ECMultiPolygon.DefaultInstance;
            break;
          case "MultiPoint":
            result = ECMultiPoint.DefaultInstance;
            break;
          case "CompoundCurve":
          case "CircularString":
          case "MultiLineString":
            result = ECMultiCurve.DefaultInstance;
            break;
          default:
            break;
          }
        }

      return result;
      }

    /// <summary>
    /// Maps a relational data type to the EC type used for the column.
    /// </summary>
    /// <param name="typeCode"></param>
    /// <returns></returns>
    private static IECType GetTypeForColumn(ECRelationalDataTypes typeCode)
      {
      switch (typeCode)
        {
        case ECRelationalDataTypes.RELDATATYPE_Date:
          return ECObjects.ECObjects.DateTimeType;
        case ECRelationalDataTypes.RELDATATYPE_Double:
        case ECRelationalDataTypes.RELDATATYPE_LengthGeometricProperty:
        case ECRelationalDataTypes.RELDATATYPE_AreaGeometricProperty:
          return ECObjects.ECObjects.DoubleType;
        case ECRelationalDataTypes.RELDATATYPE_Integer:
          return ECObjects.ECObjects.IntegerType;
        case ECRelationalDataTypes.RELDATATYPE_Geometry:
        case ECRelationalDataTypes.RELDATATYPE_Geography:
          return new ECChangeableGeometry();
        case ECRelationalDataTypes.RELDATATYPE_String:
        case ECRelationalDataTypes.RELDATATYPE_LargeString:
          return ECObjects.ECObjects.StringType;
        default:
          return null;
        }
      }

    /// <summary>
    /// Translate the data type provided by SQL Server metadata to a relational data type.
    /// </summary>
    /// <param name="dataType">String containing the database's data type</param>
    /// <param name="scale">used in determining whether a decimal should be treated as an integer.</param>
    /// <returns>A member of the ECRelationalDataTypes enumeration.</returns>
    private static ECRelationalDataTypes DecodeDataType (string dataType, int scale)
      {
      switch (dataType)
        {
        case "int":
        case "smallint":
        case "tinyint":
        case "bigint":                                  
          return ECRelationalDataTypes.RELDATATYPE_Integer;
        case "real":
        case "float":
          return ECRelationalDataTypes.RELDATATYPE_Double;
        case "decimal":
        case "numeric":
        case "money":     
        case "smallmoney":
          // Example: numeric(9,0) and money with scale 0 become integers, and numeric(9,2) a
          // double. Money normally reports scale 4 and so becomes a double.
          if (0 < scale)
            {
            return ECRelationalDataTypes.RELDATATYPE_Double;
            }

          return ECRelationalDataTypes.RELDATATYPE_Integer;
        case "text":
        case "ntext":
          return ECRelationalDataTypes.RELDATATYPE_LargeString;
        case "varchar":
        case "char":
        case "nchar":
        case "nvarchar":
          return ECRelationalDataTypes.RELDATATYPE_String;
        // GUIDs are exposed as character data.
        case "uniqueidentifier":
          return ECRelationalDataTypes.RELDATATYPE_String;
        case "timestamp":
          return ECRelationalDataTypes.RELDATATYPE_Binary;
        case "datetime":
        case "smalldatetime":
        case "date":
        case "time":
        case "datetime2":
          return ECRelationalDataTypes.RELDATATYPE_Date;
        case "geometry":
          return ECRelationalDataTypes.RELDATATYPE_Geometry;
        case "geography":
          return ECRelationalDataTypes.RELDATATYPE_Geography;
        default:
          break;
        }

      return ECRelationalDataTypes.RELDATATYPE_Unsupported;
      }

    /// <summary>
    /// Returns the table metadata of the tables and views of the current database.
    /// </summary>
    /// <param name="requiredPrivileges">indicates the set of privileges required of the caller.</param>
    /// <param name="geometryColumnRequired">true, if only tables with geometry should be returned.</param>
    /// <returns></returns>
    public IECTableInfo[] GetTableInfo (ECPrivilege requiredPrivileges, bool geometryColumnRequired)
      {
      // The positional flags are: owned by caller, exclude vector, exclude raster, exclude
      // topology, exclude non-spatial.
      IECSchemaObjectInfo[] userTableNames = QuerySchemaObjectInfo (true, false, true, true, false);
      IECTableInfo[] objectInfo = GetTableInfo(requiredPrivileges, userTableNames, true);

      if (!geometryColumnRequired)
        {
        return objectInfo;
        }
      return RemoveNonGeometryTables(objectInfo);
      }

    /// <summary>
    /// Removes tables without geometric columns from the list of table info.
    /// </summary>
    /// <param name="tableInfo"></param>
    /// <returns></returns>
    private static IECTableInfo[] RemoveNonGeometryTables (IECTableInfo[] tableInfo)
      {
      IList<IECTableInfo> geometricTables = new List<IECTableInfo>();

      foreach (IECTableInfo info in tableInfo)
        {
        if (info.HasGeometry)
          {
          geometricTables.Add (info);
          }
        }

      int count = geometricTables.Count;
      IECTableInfo[] result = new IECTableInfo[count];
      
      int i = 0;
      foreach (IECTableInfo info in geometricTables)
        {
        result [i++] = info;
        }

      return result;
      }

    /// <summary>
    ///  Indicate whether this implementation supports the specified SelectionCriteria query type.
    /// </summary>
    /// <param name="criteriaType">Criteria to be checked for support.</param>
    /// <returns>true if the criteria type can be interpreted by the session instance.</returns>
    public bool SupportsQueryType(System.Type criteriaType)
      {
      bool typeSupported = false;

      if (typeof(IECClassCriteria).IsAssignableFrom(criteriaType) 
        || typeof(IECSortedClassCriteria).IsAssignableFrom(criteriaType) 
        || typeof(IECPropertySelectClassCriteria).IsAssignableFrom(criteriaType) 
        || typeof(IECCompoundCriteria).IsAssignableFrom(criteriaType)
        || typeof(IECInstanceReferenceCriteria).IsAssignableFrom(criteriaType) 
        || typeof (IECPrimitivePropertyValueCriteria).IsAssignableFrom (criteriaType) 
        || typeof (IECPrimitivePropertyValueInListCriteria).IsAssignableFrom (criteriaType) 
        || typeof (IECPropertyValueCriteria).IsAssignableFrom (criteriaType) 
        || typeof(IECSpatialPropertyValueCriteria).IsAssignableFrom(criteriaType) 
        || typeof (IECSpatialCriteria).IsAssignableFrom (criteriaType) 
        || typeof (IECSpatialRangeCriteria).IsAssignableFrom (criteriaType))
        {
        typeSupported = true;
        }

      // Applied after the list above, so IECSpatialCriteria subclasses are refused even though
      // they appear in it.
      if (typeof (IECSpatialCriteria).IsAssignableFrom (criteriaType))
        {
        typeSupported = false;
        }

      return typeSupported;
      }

    /// <summary>
    /// Executes the query and returns its results wrapped in a DataRowCursor.
    /// </summary>
    /// <param name="queryToExecute"></param>
    /// <param name="modifiers">
    /// Indicates result count computation, hashcode computation, row locking and whether schema information is returned.
    /// </param>
    /// <returns></returns>
    public IECDataRowCursor ExecuteQuery (IECQueryDefinition queryToExecute, ECCursorModifiers modifiers)
      {
      return ExecuteQuery (queryToExecute, modifiers, false);
      }

    /// <summary>
    /// Executes the query and returns its results wrapped in a DataRowCursor.
    /// </summary>
    /// <param name="queryToExecute">Query definition to be converted into SQL and used to compose a cursor.</param>
    /// <param name="modifiers">Indicates result count computation, hashcode computation and locking.</param>
    /// <param name="oneRowOnly">Whether or not only the first row should be retrieved</param>
    /// <returns>the cursor, or null if the query failed for lack of permissions.</returns>
    private IECDataRowCursor ExecuteQuery (IECQueryDefinition queryToExecute, ECCursorModifiers modifiers, bool oneRowOnly)
      {
      try
        {
        return DoExecuteQuery (queryToExecute, modifiers, oneRowOnly);
        }
      catch (SqlException e)
        {
        // A permissions error is reported with error code -2146232060 where every error
        // has class 11 and number 0; such queries return no cursor.
        Exception newException = ExceptionHelper.ProgrammerException("ExecuteScalarQuery Failed", e);

        // The error code must match and every contained error must be class 11 with number 0 for
        // the query to count as a permission failure. Any other error in the collection rethrows.
        if (e.ErrorCode != -2146232060)
          {
          throw newException;
          }
          
        foreach (SqlError innerExc in e.Errors)
          {
          if (innerExc.Class != 11 || innerExc.Number != 0)
            {
            throw newException;
            }
          }

        return null;
        }
      }

    /// <summary>
    /// Creates the command for the query and returns it wrapped in a DataRowCursor.
    /// </summary>
    /// <param name="queryToExecute">Query definition to be converted into SQL and used to compose a cursor.</param>
    /// <param name="modifiers">Indicates result count computation, hashcode computation and locking.</param>
    /// <param name="oneRowOnly">Whether or not only the first row should be retrieved (TOP 1)</param>
    /// <returns></returns>
    private IECDataRowCursor DoExecuteQuery (IECQueryDefinition queryToExecute, ECCursorModifiers modifiers, bool oneRowOnly)
      {
      ECDataRowDefinition rowDefinition = new ECDataRowDefinition();
      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;

      bool getHashCode = 0 != (modifiers & ECCursorModifiers.ComputeHashCode);
      bool lockRows = (0 != (modifiers & ECCursorModifiers.LockPrefetchRows)) || (0 != (modifiers & ECCursorModifiers.LockRows));
      bool distinct = queryToExecute.Distinct;

      // determine and count bind variables in the where clause
      int startingParameterCount = (null != queryToExecute.RowSelectionData) ? queryToExecute.RowSelectionData.WhereClauseBindValues.Count : 0;
      string whereClause = ConstructWhereClause (queryToExecute);
      cmd.CommandText = ConstructQuerySQL (queryToExecute, whereClause, getHashCode, lockRows, oneRowOnly, distinct);
            
      // set parameters on the command object for this query
      if (null != queryToExecute.RowSelectionData)
        {        
        SetWhereClauseParameters (queryToExecute.RowSelectionData, cmd);
        }

      // With NoSchemaInformation the row definition stays empty, and neither query columns nor the
      // hash column are added.
      bool valuesOnly = 0 != (modifiers & ECCursorModifiers.NoSchemaInformation);
      if (!valuesOnly)
        {
        foreach (IECColumnDefinition col in queryToExecute.Columns)
          {
          rowDefinition.Columns.Add (col);
          }

        if (getHashCode)
          {
          // The checksum is appended as a last integer column named "hashcode" on the first table.
          rowDefinition.Columns.Add (new ECColumnInfo (queryToExecute.Tables[0].ToString(), "hashcode", ECRelationalDataTypes.RELDATATYPE_Integer));
          }
        }

      // Construct the datarow cursor to return from the command.
      DataRowCursor result = new DataRowCursor(cmd, rowDefinition, getHashCode, lockRows);
      // Every cursor subscribes to the session's cancel event. The subscription is never removed
      // here, so the handler list grows with each query.
      OnCancelRequest += new CancelRequest(result.DoCancelRequest);

      if (null != ExecutingSQL)
        {
        // The hook may rewrite the SQL. The rewritten text is what the cursor runs.
        ExecutingSQLEventArgs e = new ExecutingSQLEventArgs (cmd.CommandText);

        ExecutingSQL (this, e);

        cmd.CommandText = e.SQL;
        }

      bool withCount = 0 != (modifiers & ECCursorModifiers.ComputeResultCount);
      if (withCount)
        {
        // The count runs before the spatial bind values are removed, because its command binds the
        // same where clause, including any @geomN values.
        result.ResultCount = ComputeResultCount (queryToExecute, whereClause);
        }
        
      // remove the bind variables added while constructing this query.
      if (null != queryToExecute.RowSelectionData)
        {
        RemoveBindValuesAddedSince (queryToExecute.RowSelectionData, startingParameterCount);
        }
    
      return result;
      }

    /// <summary>
    /// Removes from the end back to the starting count the bind values added while constructing a
    /// query, leaving the caller's own bind values in place.
    /// </summary>
    /// <param name="rowSelectionData"></param>
    /// <param name="startingParameterCount"></param>
    private static void RemoveBindValuesAddedSince (IECRowSelectionData rowSelectionData, int startingParameterCount)
      {
      while (rowSelectionData.WhereClauseBindValues.Count > startingParameterCount)
        {
        rowSelectionData.WhereClauseBindValues.RemoveAt (rowSelectionData.WhereClauseBindValues.Count - 1);
        }
      }

    /// <summary>
    /// Used with SQL Server to determine the result count with minimal server overhead
    /// </summary>
    /// <param name="queryToExecute"></param>
    /// <param name="whereClause"></param>
    /// <returns></returns>
    private int ComputeResultCount(IECQueryDefinition queryToExecute, string whereClause)
      {
      StringWriter countWriter = new StringWriter(CultureInfo.InvariantCulture);

      bool isDistinct =  queryToExecute.Distinct;
      bool containsJoins = (null != queryToExecute.RowSelectionData && null != queryToExecute.RowSelectionData.TableJoins && 0 < queryToExecute.RowSelectionData.TableJoins.Count);

      if (isDistinct || containsJoins)
        {
        countWriter.Write ("select count(*) from (select distinct ");
        AddAllComparableColumns (queryToExecute, countWriter);
        countWriter.Write (" from ");
        }
      else
        {
        countWriter.Write ("select count(*) from ");
        }

      // Only the first table is used, so a query listing several tables without joins is counted
      // against one table.
      countWriter.Write (queryToExecute.Tables[0].ToString());
      
      if (containsJoins)
        {
        AddJoinsToQuerySQL (queryToExecute.RowSelectionData.TableJoins, countWriter);
        }

      countWriter.Write (whereClause);
      
      if (isDistinct || containsJoins)
        {
        countWriter.Write (") countSubQuery");
        }

      SqlCommand countCmd = m_conn.CreateCommand();
      countCmd.Transaction = Transaction;
      countCmd.CommandText = countWriter.ToString();

      if (null != queryToExecute.RowSelectionData)
        {
        SetWhereClauseParameters (queryToExecute.RowSelectionData, countCmd);
        }

      object res = null;
      this.m_commandStack.Push(countCmd);
      try
        {
        res = ExecuteScalar (countCmd);
        }
      catch (SqlException e)
        {
        // Error 6522 reports a failure inside a CLR routine, such as the spatial methods, on the
        // server. It is rewrapped with a localized message and any other error is rethrown
        // unchanged.
        if (6522 == e.Number)
          {
          throw ExceptionHelper.UserFriendlyException(ExceptionHelper.GetLocalizedString("SQLServerError6522"), e);
          }
        throw;
        }
      finally
        {
        m_commandStack.Pop();
        }

      int retVal = 0;
      if (null != res && !(res is DBNull))
        {
        // count(*) returns int, which makes the cast valid. A NULL result counts as 0.
        retVal = (int) res;
        }
      return retVal;
      }

    /// <summary>
    /// used in queries to discover result count
    /// </summary>
    /// <param name="queryToExecute"></param>
    /// <param name="countWriter"></param>
    private static void AddAllComparableColumns (IECQueryDefinition queryToExecute, StringWriter countWriter)
      {
      int count = queryToExecute.Columns.Count;
      bool addedOne = false;

      for (int i = 0; i < count; i++)
        {
        IECColumnDefinition colDef = queryToExecute.Columns[i] as IECColumnDefinition;

        // Literal string columns are left out of the subquery.
        if (colDef.ColumnName.Trim().StartsWith("'"))
          {
          continue; // hard-coded string values can cause errors in sub-queries and count query
          }

        switch (colDef.DataType)
          {
          // Spatial and large-object types cannot be compared, so they are left out of the
          // DISTINCT projection.
          case ECRelationalDataTypes.RELDATATYPE_Geometry: // spatial and unsupported types cannot be selected DISTINCT
          case ECRelationalDataTypes.RELDATATYPE_RasterGeometry:
          case ECRelationalDataTypes.RELDATATYPE_Unsupported:
          case ECRelationalDataTypes.RELDATATYPE_TopoGeometry:
          case ECRelationalDataTypes.RELDATATYPE_Binary:
          case ECRelationalDataTypes.RELDATATYPE_LargeString:
          case ECRelationalDataTypes.RELDATATYPE_Geography:
            continue;
          }

        if (addedOne)
          {
          countWriter.Write(',');
          }
        else
          {
          addedOne = true;
          }

        if (null != colDef.TableName && 0 < colDef.TableName.Length)
          {
          countWriter.Write(colDef.TableName + '.');
          }

        // project a Px column for each existing column on which to apply DISTINCT
        countWriter.Write(QuoteIfNecessary (colDef.ColumnName) + " p" + i);
        }

      if (!addedOne)
        {
        countWriter.Write("'NO COLUMNS SELECTED' p0");
        }
      }

    /// <summary>
    /// Figure out the SQL to select the columns described by the column info from the tables
    /// specified, followed by joins, lock hint, where clause and order by clause.
    /// </summary>
    /// <param name="queryToExecute"></param>
    /// <param name="whereClause"></param>
    /// <param name="getHashCode">If true, adds checksum(...) to the list of columns selected</param>
    /// <param name="lockRows">adds an update lock hint</param>
    /// <param name="oneRowOnly"></param>
    /// <param name="distinct"></param>
    /// <returns></returns>
    private string ConstructQuerySQL(IECQueryDefinition queryToExecute, string whereClause, bool getHashCode, bool lockRows, bool oneRowOnly, bool distinct)
      {
      StringWriter queryWriter = new StringWriter (CultureInfo.InvariantCulture);
      queryWriter.Write ("select ");
      
      if (distinct)
        {
        queryWriter.Write (" distinct ");
        }

      if (oneRowOnly)
        {
        queryWriter.Write(" TOP 1 ");
        }

      queryWriter.Write (ConstructColumnList (queryToExecute.Columns));
      
      // add the getHashCode argument if necessary
      if (getHashCode)
        {
        // The checksum gives callers a per-row hash for detecting changes. Text and computed
        // columns are excluded in ConstructCheckSumExpression.
        queryWriter.Write (", checksum (" + ConstructCheckSumExpression (queryToExecute.Columns) + ")");
        }

      queryWriter.Write (" from ");

      bool anyTables = false;

      foreach (string table in queryToExecute.Tables)
        {
        if (anyTables)
          {
          // Extra tables are written with commas, which forms a cross join unless the where clause
          // relates them.
          queryWriter.Write("," + table);
          }
        else
          {
          anyTables = true;
          queryWriter.Write(table);
          }
        }

      if (null != queryToExecute.RowSelectionData && null != queryToExecute.RowSelectionData.TableJoins)
        {
        AddJoinsToQuerySQL (queryToExecute.RowSelectionData.TableJoins, queryWriter);
        }

      if (lockRows) // specify a lock level for rows fetched.
        {
        // UPDLOCK holds update locks on the rows read until the transaction ends, which only lasts
        // beyond the statement inside a logical group.
        queryWriter.Write(" with (UPDLOCK)");
        }

      queryWriter.Write (whereClause);

      // add the Order By clause at the end, if present
      string orderByClause = queryToExecute.OrderByClause;
      if (null != orderByClause && 0 < orderByClause.Length)
        {
        // The ORDER BY text is inserted verbatim.
        queryWriter.Write(" order by " + orderByClause);
        }

      string queryString = queryWriter.ToString();

      return queryString;
      }

    /// <summary>
    /// Every join is written as LEFT OUTER JOIN with a single equality on the given columns. Table
    /// and column names are written as given.
    /// </summary>
    private static void AddJoinsToQuerySQL
    (
    IList<ECTableJoinDefinition> joins,
    StringWriter writer
    )
      {
      foreach (ECTableJoinDefinition join in joins)
        {
        writer.Write (" LEFT OUTER JOIN ");
        writer.Write (join.Right.TableName);
        writer.Write (" ON ");
        writer.Write (join.Left.TableName + "." + join.Left.ColumnName);
        writer.Write (" = ");
        writer.Write (join.Right.TableName + "." + join.Right.ColumnName);
        }
      }

    /// <summary>
    ///   Construct a where clause based on the information of a IECQueryDefinition.
    /// </summary>
    /// <param name="queryToExecute">criteria which defines the nature of selection.</param>
    /// <returns>where conditional</returns>
    private string ConstructWhereClause (IECQueryDefinition queryToExecute)
      {
      IECRowSelectionData criteria = queryToExecute.RowSelectionData;

      if (null == criteria)
        {
        return string.Empty;
        }

      StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
      bool addSpatialCriteria = null != criteria.SpatialFilters && criteria.SpatialFilters.Count > 0;
      string spatialWhere = string.Empty;

      if (addSpatialCriteria)
        {
        // Building the spatial clause appends @geomN bind values as a side effect. DoExecuteQuery
        // removes them again after building.
        spatialWhere = ConstructSpatialFilterClause(queryToExecute);
        // An empty clause comes back when a filtered column has no rows to take spatial references
        // from, so such a filter is then not applied at all.
        if (spatialWhere.Length < 1)
          {
          addSpatialCriteria = false;
          }
        }

      // WhereClause must not be null, because Length is read unchecked.
      bool addNonSpatialCriteria = 0 < criteria.WhereClause.Length;
      if (!addNonSpatialCriteria && !addSpatialCriteria)
        {
        return string.Empty;
        }

      bool applyBoth = addSpatialCriteria && addNonSpatialCriteria;

      sw.Write(" where ");

      if (criteria.ApplySpatialFirst)
        {
        if (addSpatialCriteria)
          {
          sw.Write (spatialWhere);
          }
        }
      else if (addNonSpatialCriteria)
        {
        sw.Write(criteria.WhereClause);
        }

      if (applyBoth)
        {
        sw.Write (" and ");
        }

      if (criteria.ApplySpatialFirst)
        {
        if (addNonSpatialCriteria)
          {
          sw.Write(criteria.WhereClause);
          }
        }
      else if (addSpatialCriteria)
        {
        sw.Write (spatialWhere);
        }

      return sw.ToString();
      }

    /// <summary>
    /// Create and return a SQL WHERE clause that will constrain all operations in a non-query statement.  
    /// </summary>
    /// <param name="criteria"></param>
    /// <returns></returns>
    private static string ConstructWhereClause (IECRowSelectionData criteria)
      {
      if (null == criteria)
        {
        return string.Empty;
        }

      bool addNonSpatialCriteria = 0 < criteria.WhereClause.Length;
      if (!addNonSpatialCriteria)
        {
        return string.Empty;
        }

      return " where " + criteria.WhereClause;
      }

    /// <summary>
    ///  Build a spatial where clause from the spatial filters.
    /// </summary>
    /// <param name="queryToExecute">must specify an acceptable sqlServer column name and spatial filter.</param>
    /// <returns>where clause based on spatial filters</returns>
    private string ConstructSpatialFilterClause (IECQueryDefinition queryToExecute)
      {
      IECRowSelectionData criteria = queryToExecute.RowSelectionData;
      StringWriter sw = new StringWriter (CultureInfo.InvariantCulture);
      bool needAnd = false;
      // Shared across all filters so every @geomN name in one query is unique. For example, two
      // filters over a column with two SRIDs use @geom0 to @geom3 when no geography split occurs.
      int bindValueNumber = 0;
      SpatialReferenceHelper transformer = new SpatialReferenceHelper();
      
      foreach (IECSpatialFilter filter in criteria.SpatialFilters)
        {
        ECRelationalDataTypes spatialType = ECRelationalDataTypes.RELDATATYPE_Unsupported;
        string qualifiedOwnerName = queryToExecute.Tables [0].ToString();
        // The spatial column is looked up from the first table's name. Its type drives the
        // geometry/geography choice, and the filter's own column name is used only when the table
        // has no known spatial column.
        string colName = GetSpatialColumnName (qualifiedOwnerName, out spatialType);
        
        if (string.Empty == colName)
          {
          colName = filter.SpatialColumn;
          }

        ECColumnDefinition column = new ECColumnDefinition (qualifiedOwnerName, colName, spatialType);

        if (needAnd)
          {
          sw.Write (" and (");
          }
        else 
          {
          sw.Write (" (");
          needAnd = true;
          }

        // Works on a clone so the caller's filter geometry keeps its orientation and coordinates.
        IOgcCurveRing filterRing = ((ICloneable)filter.ReferenceGeometry).Clone() as IOgcCurveRing;
        SqlSpatialTypeConverter.ForceOrientation(filterRing, false);

        bool isEmpty;
        // Spatial references come from the SRIDs stored in the column. A null entry stands for
        // SRID 0 or NULL, and an empty column makes the whole spatial clause empty.
        IList<IOgcSpatialReference> spatialReferences = GetSpatialReferences (column, out isEmpty);
        if (!isEmpty)
          {
          bool orNeeded = false;

          foreach (IOgcSpatialReference sRefSegment in spatialReferences)
            {
            if (orNeeded)
              {
              sw.Write (" or ");
              }
            else
              {
              orNeeded = true;
              }  
            
            if (null == sRefSegment)
              {
              // Geometries without SRID get the filter in its own coordinates.
              // ConstructGeometrySQL then uses SRID 0 so it matches those rows.
              IOgcCurveRing ogcRing = ((ICloneable)filter.ReferenceGeometry).Clone() as IOgcCurveRing;
              SqlSpatialTypeConverter.ForceOrientation(ogcRing, false);
              // the column has no spatial reference; the filter geometry is used without one.
              ogcRing.SpatialReference = null;
              bindValueNumber = AddGeometryFilter (queryToExecute, sw, bindValueNumber, filter, ogcRing);
              continue;
              }

            // when the column type is unknown, derive it from the spatial reference.
            if (ECRelationalDataTypes.RELDATATYPE_Unsupported == spatialType)
              {
              // The first known SRS decides the type for this and all later references of the
              // filter: a geographic CRS means geography.
              spatialType = sRefSegment is IOgcGeographicCoordinateReferenceSystem 
                              ? ECRelationalDataTypes.RELDATATYPE_Geography 
                              : ECRelationalDataTypes.RELDATATYPE_Geometry;
              }

            // convert the filter geometry into the SRS of the column.
            IOgcCurveRing ogcCurveRingCopy = transformer.TransformGeometry(filterRing, sRefSegment) as IOgcCurveRing;
            // The transformed ring is tagged with the target SRS so ConstructGeometrySQL can read
            // its authority code as the SRID.
            ogcCurveRingCopy.SpatialReference = sRefSegment;
            
            if (ECRelationalDataTypes.RELDATATYPE_Geography == spatialType)
              {
              bindValueNumber = AddGeographyFilter(queryToExecute, sw, bindValueNumber, filter, ogcCurveRingCopy);
              }
            else
              {
              bindValueNumber = AddGeometryFilter (queryToExecute, sw, bindValueNumber, filter, ogcCurveRingCopy);
              }
            } 

          sw.Write (")");
          continue;
          }
        else
          {
          // A column without rows stops building here. Groups already written for earlier filters
          // are discarded, because the caller only sees an empty string.
          return string.Empty;
          }
        }

      return sw.ToString();
      }

    /// <summary>
    ///  Add a planar geometry filter for the ring.
    /// </summary>
    /// <param name="queryToExecute"></param>
    /// <param name="writer"></param>
    /// <param name="counter"></param>
    /// <param name="filter"></param>
    /// <param name="filterRing"></param>
    /// <returns>the next bind value number</returns>
    private int AddGeometryFilter (IECQueryDefinition queryToExecute, StringWriter writer, int counter,
      IECSpatialFilter filter, IOgcCurveRing filterRing)
      {
      AddFilter (writer, queryToExecute, filter, filterRing, counter.ToString(), ECRelationalDataTypes.RELDATATYPE_Geometry);
      return counter + 1;
      }

    /// <summary>
    ///  Add geography filters for the ring, split into pieces SQL Server can handle.
    /// </summary>
    /// <param name="queryToExecute"></param>
    /// <param name="writer"></param>
    /// <param name="counter"></param>
    /// <param name="filter"></param>
    /// <param name="filterRing"></param>
    /// <returns>the next bind value number</returns>
    private int AddGeographyFilter (IECQueryDefinition queryToExecute, StringWriter writer, int counter,
      IECSpatialFilter filter, IOgcCurveRing filterRing)
      {
      IList<IOgcCurveRing> rings = LimitGeographicCoordinates(filterRing);
      
      // SQL Server cannot handle geographies larger than a hemisphere,
      // so the area is chopped into pieces combined in multiple conditions.
      string compoundQueryOperator = (filter.SpatialComparisonOperator == ECSpatialComparisonOperations.SPATIALCOMP_Void) ? " AND " : " OR ";

      if (null != rings)
        {
        writer.Write("(");
        bool joinNeeded = false;
        foreach (IOgcCurveRing ring in rings)
          {
          if (joinNeeded)
            {
            writer.Write(compoundQueryOperator);
            }
          else
            {
            joinNeeded = true;
            }
          AddFilter (writer, queryToExecute, filter, ring, counter.ToString(), ECRelationalDataTypes.RELDATATYPE_Geography);
          counter++;
          }

        writer.Write(")");
        }
      else
        {
        // A ring with no area leaves no bind value and becomes a constant: "(0 = 0)", always true,
        // for disjoint and "(0 = 1)", never true, otherwise.
        writer.Write("(0 = ");
        writer.Write((filter.SpatialComparisonOperator == ECSpatialComparisonOperations.SPATIALCOMP_Void) ? "0)" : "1)");
        }

      return counter;
      }

    /// <summary>
    ///   Given a geography ring, clamp all of the vertices to the valid lat/lng ranges
    ///   and split the result into pieces if it covers a large part of the globe.
    /// </summary>
    /// <param name="ring">area of a query</param>
    /// <returns>
    ///   null if the ring has no area
    ///   OR one or more rings each having a single exterior.
    /// </returns>
    private IList<IOgcCurveRing> LimitGeographicCoordinates(IOgcCurveRing ring)
      {
      const double minLatitude = -90.00;
      const double maxLatitude = +90.00;
      const double minLongitude = -180.00;
      const double maxLongitude = +180.00;
      // The running extremes start inverted, so the first in-range value always replaces them.
      double realMinLongitude = maxLongitude;
      double realMaxLongitude = minLongitude;
      double realMinLatitude = maxLatitude;
      double realMaxLatitude = minLatitude;

      ring = ((ICloneable)ring).Clone() as IOgcCurveRing;
      
      foreach (IOgcCurveSegment segment in ring.BaseCurve.Segments)
        {
        IOgcLineString lineString = segment as IOgcLineString;
        if (null == lineString)
          {
          throw ThrowingPolicy.Apply(new NotSupportedException("Spatial filter geometry contains unexpected segment type " + segment.GetType().AssemblyQualifiedName));
          }

        foreach (IOgcPoint point in lineString.Points)
          {
          double latitude = point.Y;
          // Clamped points record the bound as the extreme. The else-if chain means an in-range
          // value updates at most one of min or max.
          if (latitude > maxLatitude)
            {
            point.Y = maxLatitude;
            realMaxLatitude = maxLatitude;
            }
          else if (latitude < minLatitude)
            {
            point.Y = minLatitude;
            realMinLatitude = minLatitude;
            }
          else if (realMinLatitude > latitude)
            {
            realMinLatitude = latitude;
            }
          else if (realMaxLatitude < latitude)
            {
            realMaxLatitude = latitude;
            }

          double longitude = point.X;
          if (longitude > maxLongitude)
            {
            point.X = maxLongitude;
            realMaxLongitude = maxLongitude;
            }
          else if (longitude < minLongitude)
            {
            point.X = minLongitude;
            realMinLongitude = minLongitude;
            }
          else if (realMinLongitude > longitude)
            {
            realMinLongitude = longitude;
            }
          else if (realMaxLongitude < longitude)
            {
            realMaxLongitude = longitude;
            }
          }
        }

      double longitudeLength = realMaxLongitude - realMinLongitude;
      double latitudeLength  = realMaxLatitude  - realMinLatitude;

      double xSquared = longitudeLength * longitudeLength;
      double ySquared = latitudeLength  * latitudeLength;
      // The squared diagonal of the extent in degrees decides how many pieces are needed.
      double squaredDistance = xSquared + ySquared;

      // check for an empty area.
      if (0.0 == longitudeLength * latitudeLength)
        {
        return null;
        }

      // evaluate how many pieces the area must be split into
      if (squaredDistance >= 129600.0)
        {
        return SplitRing(ring, realMaxLongitude, realMinLongitude, realMaxLatitude, realMinLatitude, 2);
        }
      else if (squaredDistance >= 32400.0)
        {
        return SplitRing(ring, realMaxLongitude, realMinLongitude, realMaxLatitude, realMinLatitude, 1);
        }
      else
        {
        IList<IOgcCurveRing> rings = new List<IOgcCurveRing>(1);
        rings.Add(ring);
        return rings;
        }
      }

    /// <summary>
    ///  Split a ring horizontally if it spans 90 degrees of latitude or more, and vertically
    ///  into 2 or 3 pieces depending on the number of hemispheres.
    /// </summary>
    /// <param name="ring"></param>
    /// <param name="maxX"></param>
    /// <param name="minX"></param>
    /// <param name="maxY"></param>
    /// <param name="minY"></param>
    /// <param name="hemispheres"></param>
    /// <returns></returns>
    private static IList<IOgcCurveRing> SplitRing(IOgcCurveRing ring, double maxX, double minX, double maxY, double minY, int hemispheres)
      {
      // convert the ring into a graph.
      Graph graph = Graph.CreateGraph();
      InitializeGraph(ring, graph);
      
      // add a horizontal split line
      if ((maxY - minY) >= 90.0)
        {
        // Example: latitudes -80 to 30 span 110 degrees, so the cut runs along latitude -25 across
        // the full longitude range.
        double horizon = (minY + maxY) * 0.5;
        SplitGraph (-180.0, horizon, 180.0, horizon, graph);
        }

      // add vertical split line(s)
      if (1 == hemispheres)
        {
        // One cut through the middle of the longitude span. For example, -170 to 30 is cut at -70.
        double latLine = (minX + maxX) * 0.5;
        SplitGraph (latLine, -90.0, latLine, 90.0, graph);
        }
      else if (2 == hemispheres)
        {
        // Two cuts at thirds of the span. For example, -180 to 180 is cut at -60 and 60.
        double latLine1 = (minX + minX + maxX) / 3.0;
        double latLine2 = (minX + maxX + maxX) / 3.0;
        SplitGraph (latLine1, -90.0, latLine1, 90.0, graph);
        SplitGraph (latLine2, -90.0, latLine2, 90.0, graph);
        }

      // Merging intersects the cut lines with the ring. Removing dangling edges drops the parts of
      // the cut lines lying outside it.
      graph.Merge();
      graph.RemoveDanglingEdges();

      // Parity marking distinguishes inside from outside faces, so only faces inside the original
      // ring are extracted below.
      graph.MarkParity (Mask.EXTERIOR_EDGE, Mask.NONE, Mask.BOUNDARY_EDGE);

      // extract a ring for each interior face.
      IList<IOgcCurveRing> result = new List<IOgcCurveRing>();
      foreach (Node node in graph.MaskedFaces (Mask.BOUNDARY_EDGE, false, true, false))
        {
        ECCurveRingValue ring2 = ExtractRingForFace (graph, node);
        result.Add(ring2);
        }

      return result;
      }

    /// <summary>
    ///  Create two nodes and an edge with the specified coordinates.
    /// </summary>
    /// <param name="sX"></param>
    /// <param name="sY"></param>
    /// <param name="eX"></param>
    /// <param name="eY"></param>
    /// <param name="graph"></param>
    private static void SplitGraph(double sX, double sY, double eX, double eY, Graph graph)
      {
      DPoint3d a = new DPoint3d (sX, sY, 0.0);
      DPoint3d b = new DPoint3d (eX, eY, 0.0);

      Node n1, n2;
      graph.CreateEdge (a, b, out n1, out n2);
      }

    /// <summary>
    ///  Load the vertices of the ring into the graph as a boundary loop.
    /// </summary>
    /// <param name="ring"></param>
    /// <param name="graph"></param>
    private static void InitializeGraph (IOgcCurveRing ring, Graph graph)
      {
      List<DPoint3d> nodes = new List<DPoint3d>();

      foreach (IOgcCurveSegment segment in ring.BaseCurve.Segments)
        {        
        IOgcLineString lineString = segment as IOgcLineString;
        if (null == lineString)
          {
          throw ThrowingPolicy.Apply(new NotSupportedException("Spatial filter geometry contains unexpected segment type " + segment.GetType().AssemblyQualifiedName));
          }

        IList ogcPoints = lineString.Points;
        int ptRange = ogcPoints.Count;
        for (int j = 0; j < ptRange; j++)
          {
          IOgcPoint ogcPoint =  ogcPoints[j] as IOgcPoint;
          DPoint3d pt = new DPoint3d (ogcPoint.X, ogcPoint.Y, ogcPoint.Z);
          nodes.Add (pt);
          }
        }

      // The loop is built from every point of every segment, including the repeated closing point.
      // The Z values are kept.
      Builder.CreateLoop(graph, nodes, Mask.BOUNDARY_EDGE, Mask.BOUNDARY_EDGE);
      }

    /// <summary>
    ///  Construct an exterior ring for a given graph face.
    /// </summary>
    /// <param name="graph"></param>
    /// <param name="keyNode"></param>
    private static ECCurveRingValue ExtractRingForFace (Graph graph, Node keyNode)
      {
      ECLineStringValue segment = new ECLineStringValue();

      foreach (Node vertex in graph.NodesAroundFace (keyNode))
        {
        AddVertex (graph, segment, vertex);
        }

      AddVertex (graph, segment, keyNode);

      ECCurveRingValue result = new ECCurveRingValue();
      result.BaseCurve.Segments.Add (segment);
      return result;
      }

    /// <summary>
    ///  Add a vertex, preceded by the midpoint to the previous vertex if there is one.
    /// </summary>
    /// <param name="graph">graph containing the vertex</param>
    /// <param name="segment">where point is being added</param>
    /// <param name="vertex">contains coordinate xyz data</param>
    private static void AddVertex (Graph graph, ECLineStringValue segment, Node vertex)
      {
      double x, y, z;
      graph.GetXYZ (vertex, out x, out y, out z);

      int numPts = segment.Points.Count;
      if (0 < numPts)
        {
        IOgcPoint prevPt = segment.Points [numPts - 1] as IOgcPoint;
        double midX = (x + prevPt.X) * 0.5;
        double midY = (y + prevPt.Y) * 0.5;
        double midZ = (z + prevPt.Z) * 0.5;

        segment.Points.Add (new ECPointValue (midX, midY, midZ));
        }

      segment.Points.Add (new ECPointValue (x, y, z));
      }
      
    /// <summary>
    /// Write a query clause for a filter region and add its bind value.
    /// </summary>
    /// <param name="queryToExecute"></param>
    /// <param name="writer"></param>
    /// <param name="filter"></param>
    /// <param name="filterRing"></param>
    /// <param name="suffix">A suffix to distinguish the bind variables</param>
    /// <param name="spatialType"></param>
    private void AddFilter (StringWriter writer, IECQueryDefinition queryToExecute,
      IECSpatialFilter filter, IOgcCurveRing filterRing, string suffix, ECRelationalDataTypes spatialType)
      {
      object geometrySQL = ConstructGeometrySQL (filterRing, spatialType);
      bool isGeometry = geometrySQL is SqlGeometry;

      // The column is prefixed with the bare table name, without catalog or schema, so it must be
      // how the table is referred to in the FROM clause.
      string tableName = queryToExecute.Tables [0] as string;
      string catalog, schema, name;
      DecodeQualifiedTableName (tableName, out catalog, out schema, out name);

      if (isGeometry)
        {
        writer.Write ("(");
        writer.Write (name);
        writer.Write (".");
        writer.Write (filter.SpatialColumn);
        writer.Write (".Filter(@geom" + suffix);
        writer.Write (filter.SpatialComparisonOperator == ECSpatialComparisonOperations.SPATIALCOMP_Void ? ") = 0" : ") = 1");
        writer.Write (") and (");
        }

      writer.Write (name);
      writer.Write (".");
      writer.Write (filter.SpatialColumn);

      if (isGeometry)
        {
        // Stored planar values may be invalid, and STIntersects fails on those, so the column
        // value is made valid first.
        writer.Write (".MakeValid()");
        }

      writer.Write (".STIntersects (@geom" + suffix);
      writer.Write (filter.SpatialComparisonOperator == ECSpatialComparisonOperations.SPATIALCOMP_Void ? ") = 0" : ") = 1");

      if (isGeometry)
        {
        writer.Write(")");
        }

      // The bind value is appended to the query's where-clause values. DoExecuteQuery later
      // removes entries added after its starting count.
      queryToExecute.RowSelectionData.WhereClauseBindValues.Add (new DictionaryEntry ("@geom" + suffix, geometrySQL));
      }

    ///<summary>Create either a geometry or a geography SqlType from the WKT of a ring</summary>
    ///<param name="ring">Area to encode into geometry</param>
    ///<param name="spatialType">indicates whether the result will be a geometry or a geography</param>
    ///<returns>an SqlGeometry or SqlGeography instance.</returns>
    private static object ConstructGeometrySQL (IOgcCurveRing ring, ECRelationalDataTypes spatialType)
      {
      string ogcGeometryText = ConstructGeometryText (ring);
      bool isPlanar = spatialType == ECRelationalDataTypes.RELDATATYPE_Geometry;

      int srid;
      if (null == ring.SpatialReference || !int.TryParse (ring.SpatialReference.AuthorityCode, out srid))
        {
        if (isPlanar)
          {
          srid = 0;
          }
        else
          {
          srid = 4326;
          }
        }

      if (isPlanar)
        {
        // The parsed planar polygon is made valid so a self-intersecting filter ring does not fail
        // the spatial methods.
        return SqlGeometry.STPolyFromText (new SqlChars((SqlString) ogcGeometryText), srid).MakeValid();  
        }
      else
        {
        return SqlGeography.STPolyFromText (new SqlChars((SqlString) ogcGeometryText), srid);
        }
      }

    /// <summary>
    /// Write the ring as POLYGON WKT with the X and Y coordinates of its line strings.
    /// </summary>
    /// <param name="ring">ring to write out</param>
    /// <returns></returns>
    private static string ConstructGeometryText (IOgcCurveRing ring)
      {
      StringWriter writer = new StringWriter (CultureInfo.InvariantCulture);
      writer.Write ("POLYGON ((");
      
      for (int i = 0; i < ring.BaseCurve.Segments.Count; i++)
        {
        IOgcLineString lineString =  ring.BaseCurve.Segments[i] as IOgcLineString;

        if (null == lineString)
          {
          continue;
          }

        bool print = false;

        foreach (IOgcPoint p in lineString.Points)
          {
          if (print)
            {
            writer.Write (", ");
            }
          else
            {
            print = true;
            }

          writer.Write (p.X);
          writer.Write (' ');
          writer.Write (p.Y);
          }
        }

      writer.Write ("))");

      return writer.ToString();
      }

    /// <summary>
    /// Form a getter of the specified property name for the column on the specified table.
    /// </summary>
    /// <param name="tableName">table containing the geometric column</param>
    /// <param name="columnName">name of column to act upon</param>
    /// <param name="prop">name of the getter operation</param>
    /// <returns>A proper function signature evaluation.</returns>
    private static string GetGeometricPropertySignature (string tableName, string columnName, string prop)
      {
      string schema = string.Empty;
      string catalog, owner;
      DecodeQualifiedTableName (tableName, out catalog, out owner, out schema);
      return string.Format ("{0}.{1}.{2}()", schema, columnName, prop);
      }

    /// <summary>
    ///   SQL Server Geometry column type has a method which returns the spatial length in 2-D space.
    /// </summary>
    private static string GeometryLengthSignature
      {
      get
        {
        return "STLength";
        }
      }

    /// <summary>
    ///   SQL Server geometry column type has a method which returns the spatial area in 2-D space.
    /// </summary>
    private static string GeometryAreaSignature
      {
      get
        {
        return "STArea";
        }
      }

    /// <summary>
    ///   To test whether the geometry is valid.
    /// </summary>
    private static string GeometryIsValidSignature 
      {
      get
        {
        return "STIsValid";
        }
      }

    /// <summary>
    ///  Construct the comma-separated list of selected columns, with geometric property expressions where needed.
    /// </summary>
    /// <param name="columns"></param>
    /// <returns></returns>
    private string ConstructColumnList(IList columns)
      {
      // The spatial column found for the first geometric-property column is reused for later ones,
      // even if they belong to a different table.
      string geomColName = string.Empty;
      ECRelationalDataTypes spatialType = ECRelationalDataTypes.RELDATATYPE_Unsupported;
      StringWriter colWriter = new StringWriter(CultureInfo.InvariantCulture);
      bool addedFirstColumn = true;

      foreach (IECColumnDefinition col in columns)
        {
        // the comma separates one column from the next one
        if (addedFirstColumn)
          {
          addedFirstColumn = false;
          }
        else
          {
          colWriter.Write(',');
          }
        
        // The table name of the column, not its column name, despite the variable's name.
        string colName = col.TableName;
        
        if (ECRelationalDataTypes.RELDATATYPE_LengthGeometricProperty == col.DataType)
          {
          colWriter.Write (GetGeometricPropertyExpression (colName, GeometryLengthSignature, ref geomColName, ref spatialType));
          }
        else if (ECRelationalDataTypes.RELDATATYPE_AreaGeometricProperty == col.DataType)
          {
          colWriter.Write (GetGeometricPropertyExpression(colName, GeometryAreaSignature, ref geomColName, ref spatialType));
          }
        else if (null != colName && 0 < colName.Length)
          {
          // Only the column part is quoted. The table prefix must already be quoted where needed.
          colWriter.Write(colName + '.' + QuoteIfNecessary(col.ColumnName));
          }
        else
          {
          colWriter.Write(col.ColumnName);
          }
        }

      return colWriter.ToString();
      }

    /// <summary>
    ///  Return either:
    ///  case [isValid] when 0 then null else [prop] end
    ///  [prop]
    ///  depending on whether the column is a planar geometry column or not.
    /// </summary>
    /// <param name="tableName">name of table containing geometry column</param>
    /// <param name="propertySignature">property name</param>
    /// <param name="geomColName">name of the geometry column belonging to the table</param>
    /// <param name="spatialType">the planar/geodetic nature of the geometry binding.</param>
    /// <returns></returns>
    private string GetGeometricPropertyExpression (string tableName, string propertySignature, ref string geomColName, ref ECRelationalDataTypes spatialType)
      {
      // On planar columns STIsValid returns 0 for invalid instances, and calling STLength or
      // STArea on those would raise an error, so NULL is returned for them instead.
      string caseSigFormat = "case {0} when 0 then null else {1} end";

      // unqualified (only one table)
      if (geomColName == string.Empty)
        {
        // The lookup fills both ref arguments. Callers that pass a non-empty column name must also
        // pass its spatial type.
        geomColName = GetSpatialColumnName (tableName, out spatialType);

        // table with no spatial column.
        if (string.Empty == geomColName)
          {
          // A table without a spatial column yields the literal 0 for the property.
          return 0.0.ToString();
          }
        }

      string sig = GetGeometricPropertySignature (tableName, geomColName, propertySignature);

      string whereAreaSig;

      if (spatialType == ECRelationalDataTypes.RELDATATYPE_Geometry)
        {
        whereAreaSig = GetGeometricPropertySignature (tableName, geomColName, GeometryIsValidSignature);
        return string.Format (caseSigFormat, whereAreaSig, sig);
        }
      else
        {
        return sig;
        }
      }

    /// <summary>
    ///  Determine one geometry column which can be tested for a general geometric criterion.  
    /// </summary>
    /// <param name="qualifiedTableName"></param>
    /// <param name="dataType">planar or geographic</param>
    /// <returns></returns>
    private string GetSpatialColumnName(string qualifiedTableName, out ECRelationalDataTypes dataType)
      {
      string catalog, schema, tableName;

      DecodeQualifiedTableName(qualifiedTableName, out catalog, out schema, out tableName);

      if (IsRegularIdentifier(catalog))
        {
        catalog = catalog.ToLower();
        }
      if (IsRegularIdentifier(schema))
        {
        schema = schema.ToLower();
        }
      if (IsRegularIdentifier(tableName))
        {
        tableName = tableName.ToLower();
        }

      return GetSpatialColumnName(new ECTableName(catalog, schema, tableName), out dataType);
      }

    /// <summary>
    /// Form a string listing the columns of a table suitable for input to a checksum function.
    /// </summary>
    /// <param name="columns">Columns which should be added into the sum</param>
    /// <returns>Sequence of comma-separated columns acting as arguments</returns>
    private static string ConstructCheckSumExpression(IList columns)
      {
      StringWriter checkSumWriter = new StringWriter(CultureInfo.InvariantCulture);
      bool addedFirstColumn = true;
      string tableName, catalog, schema, columnName;

      foreach (IECColumnDefinition col in columns)
        {
        // text and computed columns are not used in the checksum.
        if (col.DataType == ECRelationalDataTypes.RELDATATYPE_LargeString || col.DataType == ECRelationalDataTypes.RELDATATYPE_LengthGeometricProperty
          || col.DataType == ECRelationalDataTypes.RELDATATYPE_AreaGeometricProperty)
          {
          continue;
          }

        if (addedFirstColumn)
          {
          addedFirstColumn = false;
          }
        else
          {
          checkSumWriter.Write(',');
          }

        tableName = col.TableName;

        if (col.DataType == ECRelationalDataTypes.RELDATATYPE_Geometry || col.DataType == ECRelationalDataTypes.RELDATATYPE_Geography)
          {
          if (null != tableName && 0 < tableName.Length)
            {
            // The out parameters are named in a different order here. The third one still receives
            // the table part, which is what gets written as the prefix.
            DecodeQualifiedTableName(tableName, out schema, out catalog, out columnName);
            checkSumWriter.Write (columnName + '.');
            }

          checkSumWriter.Write(col.ColumnName);
          checkSumWriter.Write(".STAsBinary()");
          }
        else if (col.DataType == ECRelationalDataTypes.RELDATATYPE_String)
          {
          checkSumWriter.Write("CONVERT (nvarchar(4000),");
          if (null != tableName && 0 < tableName.Length)
            {
            checkSumWriter.Write(tableName + '.');
            }
          checkSumWriter.Write(col.ColumnName);
          checkSumWriter.Write(")");
          }
        else
          {
          if (null != tableName && 0 < tableName.Length)
            {
            checkSumWriter.Write(tableName + '.');
            }

          checkSumWriter.Write(col.ColumnName);
          }
        }

      return checkSumWriter.ToString();
      }

    /// <summary>
    /// Executes the query and returns its results wrapped in a DataRowCursor.
    /// </summary>
    /// <param name="queryToExecute">Query definition to be converted into SQL and used to compose a cursor.</param>
    /// <returns></returns>
    public IECDataRowCursor ExecuteQuery (IECQueryDefinition queryToExecute)
      {
      return ExecuteQuery (queryToExecute, ECCursorModifiers.None);
      }

    /// <summary>
    /// Executes the query and returns the first row in the result set.
    /// </summary>
    /// <param name="queryToExecute">Query definition to be converted into SQL and used to fetch only one row.</param>
    /// <returns>The row retrieved, or null if empty query.</returns>
    public IECDataRow ExecuteScalarQuery (IECQueryDefinition queryToExecute)
      {
      IECDataRowCursor cursor = ExecuteQuery (queryToExecute, ECCursorModifiers.None, true);
      if (null == cursor)
        {
        return null;
        }

      try
        {
        return cursor.Read (); // only returns one row, SQL has TOP 1.
        }
      finally
        {
        cursor.Close();
        }
      }
    
    /// <summary>
    ///   Cache of the spatial column names of the tables.
    /// </summary>
    private IDictionary<IECTableName, IDictionary<string, ECRelationalDataTypes>> SpatialColumnNameMap
      {
      get
        {
        if (null == m_spatialColumnNameMap)
          {
          m_spatialColumnNameMap = new Dictionary<IECTableName, IDictionary<string, ECRelationalDataTypes>>();
          }

        return m_spatialColumnNameMap;
        }
      }

    /// <summary>
    /// Cache mapping "table.column" -> OgcSpatialReferences.
    /// </summary>
    private Bentley.Collections.IAddAndSetNamedValues<IList<IOgcSpatialReference>> WriteableColumnSRSMap
      {
      get { return OptimizedDictionary<IList<IOgcSpatialReference>>.GetToAddAndSetNamedValues(ref m_columnSRSMap); }
      }

    private IReadAndRemoveNamedValues<IList<IOgcSpatialReference>> ReadableColumnSRSMap
      {
      get { return OptimizedDictionary<IList<IOgcSpatialReference>>.GetToReadAndRemoveNamedValues(m_columnSRSMap); }
      }

    /// <summary>
    /// Get the default spatial reference of the column.
    /// </summary>
    /// <param name="column"></param>
    /// <returns></returns>
    public IOgcSpatialReference GetDefaultSpatialReference(IECColumnDefinition column)
      {
      bool isEmpty;
      IList<IOgcSpatialReference> result = GetSpatialReferences(column, out isEmpty);
      if (!isEmpty && 1 <= result.Count)
        {
        return result [0];
        }

      return null;
      }

    /// <summary>
    /// Get all the spatial references used in the column (null for geometries without an SRID).
    /// </summary>
    /// <param name="column"></param>
    /// <param name="empty"></param>
    /// <returns></returns>
    public IList<IOgcSpatialReference> GetSpatialReferences(IECColumnDefinition column, out bool empty)
      {
      empty = true;
      string colName = column.TableName + '.' + column.ColumnName;
      IList<IOgcSpatialReference> result = null;

      if ( ReadableColumnSRSMap.TryGetValueAs<IList<IOgcSpatialReference>> (colName, out result))
        {
        empty = result.Count == 0;
        return result;
        }

      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;

      // Both names are concatenated as given. The table alias s lets a qualified table name be
      // used with the column method.
      cmd.CommandText = "select distinct s." + column.ColumnName + ".STSrid from " + column.TableName + " s ";
      result = new List<IOgcSpatialReference>();
      SpatialReferenceHelper transformer = new SpatialReferenceHelper();
      this.m_commandStack.Push(cmd);
      try
        {
        using (SqlDataReader reader = ExecuteReader (cmd))
          {
          while (reader.Read())
            {
            // Any row, even one with a NULL SRID, marks the column as non-empty.
            empty = false;

            int srid = 0;
            if (!reader.IsDBNull(0))
              {
              srid = (int) reader.GetInt32 (0);
              }
            if (0 != srid)
              {
              IOgcSpatialReference sRef = transformer.GetSRS(srid.ToString());
              // known spatial references are preferred over the unspecified one (null).
              result.Insert (0, sRef );
              }
            else
              {
              result.Add (null);
              }
            }
          }
        }
      finally
        {
        m_commandStack.Pop();
        }
      
      // Add rather than set, so a concurrent fill of the same key from another path would throw.
      WriteableColumnSRSMap.Add (colName, result);

      return result;
      }

    /// <summary>
    ///  Get generator metadata; not supported, returns null.
    /// </summary>
    /// <returns></returns>
    public IECGeneratorInfo[] GetGeneratorInfo()
      {
      return null;
      }

    /// <summary>
    /// Whether the session is open and able to execute a statement.
    /// </summary>
    /// <value></value>
    public bool IsValid
      {
      get
        {
        if (null == m_conn)
          {
          return false;
          }

        try
          {
          SqlCommand cmd = m_conn.CreateCommand();
          cmd.Transaction = Transaction;
          cmd.CommandText = "select 'TEST'";

          this.m_commandStack.Push(cmd);
          try
            {
            return ! (null == ExecuteScalar (cmd));
            }
          finally
            {
            m_commandStack.Pop();
            }
          }
        catch (SqlException exc)
          {
          ThrowingPolicy.Apply(exc);
          return false;
          }
        }
      }

    /// <summary>
    /// Gets the user name for the connection.
    /// </summary>
    /// <value>The current user name for the connection.</value>
    public string Name
      {
      get
        {
        // Returns an empty string for integrated security, because no user id is set in that case.
        SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(m_conn.ConnectionString);
        return builder.UserID;
        }
      }
      
    /// <summary>
    /// Indicate whether only temporary locks are used; always true.
    /// </summary>
    public bool OnlyTemporaryLocks
      {
      get
        {
        return true;
        }
      }

    /// <summary>
    ///   Determine if the database session can support fields which contain MSurfaces or CompositeSurfaces.
    /// </summary>
    public bool SupportsCompositeSurfaces
      {
      get { return false; }
      }

    /// <summary>
    ///   Determine if the database session can support "geometric property" fields (length/ area) automatically
    ///   computed from the geometry column contents.
    /// </summary>
    public bool SupportsGeometricProperties
      {
      get { return true; }
      }
    
    public bool SupportsCircularArcs
      {
      get 
        {
        return m_supportsCircularArcs;
        }
      }

    public bool SupportsEllipticalArcs
      {
      get
        {
        return false;   
        }
      }
    
    public bool SupportsBSplineCurves
      {
      get 
        {
        return false;
        }
      }

    /// <summary>
    /// Prefix of bind variable names.
    /// </summary>
    public string SQLBindVariablePrefix
      {
      get
        {
        return "@";
        }
      }

    public string SQLInClauseFormatString
      {
      get
        {
        return m_inClauseBindFormat;
        }
      }

    /// <summary>
    ///  Replace the bind variable with a mechanism for providing multiple values for a single instance of
    /// a bind variable.
    /// </summary>
    /// <param name="bindVariableName">The variable name for the in-clause values:</param>
    /// <param name="keyColumns">The set of key columns to be "in-lined."</param>
    /// <param name="pseudoTable">output sql-based join table</param>
    /// <returns></returns>
    public string ConstructMultiKeyBindVariableWhereClause (string bindVariableName, IList<IECColumnDefinition> keyColumns, out string pseudoTable)
      {
      string formatString = SQLInClauseFormatString;
      int len = keyColumns.Count;
      if (1 == len) // standard case, since these are mostly ID tables
        {
        IECColumnDefinition col = keyColumns[0];
        // With an empty format string, as set when the table type is unavailable, the pseudo table
        // is just "() BentleyDriver".
        string unoptimizedItem = string.Format (formatString, bindVariableName);
        pseudoTable = "(" + unoptimizedItem + ") " + DRIVER_ALIAS;
        string actualColumn = col.TableName + '.' + col.ColumnName;
        return actualColumn  + " = " + DRIVER_ALIAS + ".column_value";
        }

      StringWriter sourcePseudoTableWriter = new StringWriter();
      StringWriter whereVarWriter = new StringWriter();
      sourcePseudoTableWriter.Write("(select ");
      whereVarWriter.Write("(");

      // Start position of the current key inside column_value. After each key it becomes the
      // position just past the next "::". For example, in "12::AB" key 1 is positions 1–2 and key
      // 2 starts at 5.
      string indexStr = "1"; // the index of the substring
      
      for (int i = 0; i < len; i++)
        {
        IECColumnDefinition col = keyColumns[i];
        string actualColumn = col.TableName + '.' + col.ColumnName;

        if (0 < i)
          {
          sourcePseudoTableWriter.Write(", ");
          whereVarWriter.Write(" AND ");
          }
        int cNumber = i + 1;
        string cNumberStr = cNumber.ToString();

        sourcePseudoTableWriter.Write ("SUBSTRING(column_value, ");
        sourcePseudoTableWriter.Write (indexStr);
        
        if (cNumber < len)
          {
          // Example with two keys gives "SUBSTRING(column_value, 1, CHARINDEX( '::', column_value,
          // 1) - 1) C1, SUBSTRING(column_value, (CHARINDEX( '::', column_value, 1) + 2), 4000)
          // C2". Key values must not contain "::" themselves.
          string colon2Idx = "CHARINDEX( '::', column_value, " + indexStr + ")";
          sourcePseudoTableWriter.Write(", ");
          sourcePseudoTableWriter.Write(colon2Idx);
          sourcePseudoTableWriter.Write(" - ");
          sourcePseudoTableWriter.Write(indexStr);
          indexStr = "(" + colon2Idx + " + 2)";
          }
        else
          {
          // the last item can be any length.
          sourcePseudoTableWriter.Write(", 4000");
          }

        sourcePseudoTableWriter.Write(") C");
        sourcePseudoTableWriter.Write(cNumberStr);
        whereVarWriter.Write(DRIVER_ALIAS + ".C" + cNumberStr + " = " + actualColumn);
        }
      
      whereVarWriter.Write(")");
      sourcePseudoTableWriter.Write(" FROM ");
      sourcePseudoTableWriter.Write(bindVariableName);
      sourcePseudoTableWriter.Write(") ");
      sourcePseudoTableWriter.Write(DRIVER_ALIAS);

      pseudoTable = sourcePseudoTableWriter.ToString();
      return whereVarWriter.ToString();
      }

    /// <summary>
    /// Return true if the underlying database supports the comparison operation.
    /// </summary>
    /// <param name="operation"></param>
    /// <returns></returns>
    public bool SupportsComparisonType(ECPropertyComparisonOperations operation)
      {
      switch (operation)
        {
        case ECPropertyComparisonOperations.PROPCOMP_Equal:
        case ECPropertyComparisonOperations.PROPCOMP_NotEqual:
        case ECPropertyComparisonOperations.PROPCOMP_GreaterThanEqual:
        case ECPropertyComparisonOperations.PROPCOMP_GreaterThan:
        case ECPropertyComparisonOperations.PROPCOMP_LessThanEqual:
        case ECPropertyComparisonOperations.PROPCOMP_LessThan:
        case ECPropertyComparisonOperations.PROPCOMP_Like:
        case ECPropertyComparisonOperations.PROPCOMP_NotLike:
        case ECPropertyComparisonOperations.PROPCOMP_Between:
        case ECPropertyComparisonOperations.PROPCOMP_NotBetween:  
          return true;
        }

      return false;
      }

    /// <summary>
    /// Write the rows of the specified schema collection.
    /// </summary>
    /// <param name="collection"></param>
    /// <param name="writer"></param>
    /// <param name="prefix"></param>
    private void DumpCollection(string collection, TextWriter writer, string prefix)
      {
      DataTable tables = m_conn.GetSchema(collection);
      bool boolPrintHeader = true;
      
      foreach (DataRow row in tables.Rows)
        {
        if (boolPrintHeader)
          {
          writer.Write(prefix);
          foreach (DataColumn df in row.Table.Columns)
            {
            writer.Write(df.ColumnName + ", ");
            }
          writer.WriteLine();
          writer.WriteLine("=====================================");
          boolPrintHeader = false;
          }

        writer.Write(prefix);
        foreach (object obj in row.ItemArray)
          {
          if (null == obj)
            {
            writer.Write(", ");
            }
          else
            {
            writer.Write(obj.ToString() + ", ");
            }
          }

        writer.WriteLine();
        }

      writer.WriteLine();
      }

    /// <summary>
    ///   Dump information about the session to the output writer.
    /// </summary>
    /// <param name="output">destination to be filled with dump information.</param>
    /// <param name="linePrefix">prefix on each line (sub-object) when writing to the stream.</param>
    public void Dump(TextWriter output, string linePrefix)
      {
      if (null == m_conn)
        {
        output.WriteLine("Session closed.");
        return;
        }

      output.WriteLine (linePrefix + m_conn.ConnectionString);
      
      // get the list of all the types of MetaDataCollections supported by this database
      DataTable collections = m_conn.GetSchema("MetaDataCollections");
      foreach (DataRow collection in collections.Rows)
        {
        // While a transaction is open only collection names are written, and GetSchema is not
        // called for each collection.
        if (null != Transaction)
          {
          output.WriteLine (collection.ItemArray [0].ToString());
          continue;
          }

        DumpCollection (collection.ItemArray [0].ToString(), output, linePrefix);
        }
      }

    /// <summary>
    /// Get the next identity value for this table.
    /// </summary>
    /// <remarks>caller is responsible for setting identity insert on and off for cross-session writes. </remarks>
    /// <param name="tableName">qualified table name on which we act</param>
    /// <param name="columnName">identity column for SQL Server, having integral type.</param>
    /// <param name="isIdentity">A flag indicating whether the table with the specified name has an ID column.</param>
    /// <returns>The next identity value for the table in the current session.</returns>
    internal decimal GetNextIdentityValue (string tableName, string columnName, out bool isIdentity)
      {
      decimal retVal = GetNextIdentitySpecificationValue (tableName);
      // The sentinel is decimal.MinValue, built from all-ones parts with the sign set. Any other
      // value means an identity value was found.
      isIdentity = 0 != new decimal (-1, -1, -1, true, 0).CompareTo (retVal);

      if (!isIdentity)
        {
        retVal = GetNextIntegerIdentityValue (tableName, columnName);
        }

      return retVal;
      }

    /// <summary>
    /// Get the next ID value as the maximum of the column plus one.
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="columnName"></param>
    /// <returns></returns>
    internal decimal GetNextIntegerIdentityValue (string tableName, string columnName)
      {
      SqlCommand cmd;

      if (!m_nonidCommands.TryGetValue (tableName, out cmd))
        {
        cmd = m_conn.CreateCommand();
        // The command is cached per table name. Its presence later tells
        // GetNextIdentitySpecificationValue that the table has no identity.
        cmd.CommandText = "SELECT max(" + columnName + ") + 1 from " + tableName + " WITH (READUNCOMMITTED)";
        m_nonidCommands.Add(tableName, cmd);
        }

      // The cached command is bound to whatever transaction is current at each call.
      cmd.Transaction = Transaction;

      object result = ExecuteScalar (cmd);

      if (null == result || result is DBNull)
        {
        return 0;
        }

      return GetAsDecimal (result);
      }

    /// <summary>
    /// Get the identity value for the table; a sentinel value indicates that no identity could be found.
    /// </summary>
    /// <param name="tableName">qualified table name</param>
    /// <returns></returns>
    internal decimal GetNextIdentitySpecificationValue (string tableName)
      {
      if (m_nonidCommands.ContainsKey(tableName))
        {
        return new decimal (-1, -1, -1, true, 0); // a cached record indicating that the table has no identity.
        }

      if (null == m_idCommand)
        {
        m_idCommand = m_conn.CreateCommand();
        m_idCommand.CommandText = "SELECT IDENT_CURRENT(@tableName) + 1";
        // One command is shared across tables. The parameter value is replaced on each call
        // instead of building a new command.
        m_idCommand.Parameters.Add (new SqlParameter("@tableName", tableName));
        }
      else
        {
        m_idCommand.Parameters ["@tableName"].Value = tableName;
        }
      
      m_idCommand.Transaction = Transaction;

      object result = ExecuteScalar (m_idCommand);

      if (null == result || result is DBNull)
        {
        return new decimal(-1, -1, -1, true, 0);
        }

      return GetAsDecimal (result);
      }

    /// <summary>
    /// Convert a scalar result to a decimal.
    /// </summary>
    /// <param name="result">an int, decimal, double or parsable value</param>
    /// <returns></returns>
    private static decimal GetAsDecimal (object result)
      {
      decimal retVal;
      if (result is int)
        {
        retVal = (decimal) (int) result;
        }
      else if (result is decimal)
        {
        retVal = (decimal) result;
        }
      else if (result is double) 
        {
        retVal = (decimal) (double) (double) result;
        }
      else
        {
        if (!decimal.TryParse (result.ToString(), out retVal))
          {
          retVal = new decimal (-1, -1, -1, true, 0);
          }
        }

      return retVal;
      }

    /// <summary>
    ///  present a list of spatial column names attainable for this database.
    /// </summary>
    /// <returns>A dictionary keyed by table names mapped to lists of spatial column names.</returns>
    public IDictionary<IECTableName, IList<string>> GetSpatialColumnNameMap ()
      {
      return GetSpatialColumnNameMap(false);
      }

    /// <summary>
    ///   Gets the spatial column name map of all databases.
    /// </summary>
    /// <param name="maintainCase">whether or not to maintain capitalization of table and column names</param>
    /// <returns>map of table to a list of valid spatial columns in that table.</returns>
    public IDictionary<IECTableName, IList<string>> GetSpatialColumnNameMap (bool maintainCase)
      {
      IDictionary<IECTableName, IList<string>> result = new Dictionary<IECTableName, IList<string>>();

      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;
      cmd.CommandText = "select name from sys.databases";

      this.m_commandStack.Push(cmd);
      IDictionary<IECTableName, IDictionary<string, ECRelationalDataTypes>> mapCatalogs = new Dictionary<IECTableName, IDictionary<string, ECRelationalDataTypes>>();
      try
        {
        using (SqlDataReader reader = ExecuteReader (cmd))
          {
          while (reader.Read())
            {
            string catalog = reader.GetString(0);
            // Only regular identifiers are lower-cased, so quoted-only names keep their exact case
            // and still match later lookups.
            if (!maintainCase && IsRegularIdentifier(catalog))
              {
              catalog = catalog.ToLower();
              }

            AddToSpatialColumnNameMap (mapCatalogs, catalog, maintainCase);
            }

          reader.Close();
          }
        }
      finally
        {
        m_commandStack.Pop();
        }

      foreach (KeyValuePair<IECTableName, IDictionary<string, ECRelationalDataTypes>> kvP in mapCatalogs)
        {
        result.Add (kvP.Key, new List<string> (kvP.Value.Keys));
        }

      return result;
      }

    /// <summary>
    /// Add the spatial columns of the tables of the catalog to the map.
    /// </summary>
    /// <param name="map"></param>
    /// <param name="catalog"></param>
    /// <param name="maintainCase"></param>
    private void AddToSpatialColumnNameMap (IDictionary<IECTableName, IDictionary<string, ECRelationalDataTypes>> map, string catalog, bool maintainCase)
      {
      IDictionary<string, IDictionary<string, IDictionary<string, ECRelationalDataTypes>>> schemaRes = GetSpatialColumnNameHeirarchy (catalog, maintainCase);
      foreach (string schema in schemaRes.Keys)
        {
        IDictionary<string, IDictionary<string, ECRelationalDataTypes>> res2 = schemaRes[schema];
        foreach (string table in res2.Keys)
          {
          IDictionary<string, ECRelationalDataTypes> val = res2[table];
          IECTableName key = new ECTableName(catalog, schema, table);
          // An entry already present, for example when this runs for a catalog already in the
          // map, is replaced.
          map[key] = val;
          }
        }
      }

    /// <summary>
    /// Query the spatial columns of the tables and views of a catalog.
    /// </summary>
    /// <param name="catalog"></param>
    /// <param name="maintainCase"></param>
    /// <returns>a dictionary indexed by schema, table and column, giving the geometry or geography type of the column</returns>
    private IDictionary<string, IDictionary<string, IDictionary<string, ECRelationalDataTypes>>> GetSpatialColumnNameHeirarchy (string catalog, bool maintainCase)
      {
      string quotedCatalogName = QuoteIfNecessary (catalog);

      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;

      cmd.CommandText =
        // query the geometry table info:
        "(select c.table_schema schema_name, c.table_name table_name, c.column_name column_name, c.data_type from " +
        quotedCatalogName + ".information_schema.columns c where c.data_type in ('geometry', 'geography'))" +
        " union " +
        // query the view-backed-by-geometry-column table info
        "(select c.view_schema schema_name, c.view_name table_name, c.column_name column_name, tc.data_type from " +
        quotedCatalogName + ".information_schema.view_column_usage c," + quotedCatalogName +
        ".information_schema.columns tc where (tc.table_catalog = c.table_catalog and tc.table_schema = c.table_schema and tc.table_name = c.table_name and tc.column_name = c.column_name) and tc.data_type in ('geometry', 'geography'))";

      this.m_commandStack.Push(cmd);
      IDictionary<string, IDictionary<string, IDictionary<string, ECRelationalDataTypes>>> result = new Dictionary<string, IDictionary<string, IDictionary<string, ECRelationalDataTypes>>>();
      try
        {
        using (SqlDataReader reader = ExecuteReader (cmd))
          {
          while (reader.Read())
            {
            bool isNull = reader.IsDBNull (0) || reader.IsDBNull (1) || reader.IsDBNull (2) || reader.IsDBNull (3);

            if (!isNull)
              {
              string schema = reader.GetString(0);
              string table = reader.GetString(1);
              string column = reader.GetString(2);
              if (!maintainCase)
                {
                if (IsRegularIdentifier(schema))
                  {
                  schema = schema.ToLower();
                  }
                if (IsRegularIdentifier(table))
                  {
                  table = table.ToLower();
                  }
                if (IsRegularIdentifier(column))
                  {
                  column = column.ToLower();
                  }
                }

              // The type is geometry when the name matches case-insensitively, and geography
              // otherwise, since the query only returns those two types.
              ECRelationalDataTypes type = (reader.GetString(3).Equals("geometry", StringComparison.InvariantCultureIgnoreCase)) ? ECRelationalDataTypes.RELDATATYPE_Geometry : ECRelationalDataTypes.RELDATATYPE_Geography;

              IDictionary<string, IDictionary<string, ECRelationalDataTypes>> sRef = null;
              IDictionary<string, ECRelationalDataTypes> col = null;

              if (result.ContainsKey (schema))
                {
                sRef = result [schema];
                if (sRef.ContainsKey (table))
                  {
                  col = sRef [table];
                  }
                }
              else
                {
                sRef = new Dictionary<string, IDictionary<string, ECRelationalDataTypes>>();
                result.Add (schema, sRef);
                }

              if (null == col)
                {
                col = new Dictionary<string, ECRelationalDataTypes>();
                sRef.Add (table, col);
                }

              // A column name seen twice for one table, for example when a view column has two
              // sources of different types, makes Add throw.
              col.Add (new KeyValuePair<string, ECRelationalDataTypes> (column, type));
              }
            }

          reader.Close();
          }
        }
      catch (SqlException exc)
        {
        // do not return any tables which the user doesn't have access to
        if (exc.Number != 916) // 916==database not accessible
          {
          ThrowingPolicy.Apply (exc);
          }
        }
      finally
        {
        m_commandStack.Pop();
        }

      return result;
      }

    /// <summary>
    /// Like GetSpatialColumnNameMap but keyed by quoted "catalog.schema.table" strings, with quoted
    /// column names in ArrayLists and original case kept.
    /// </summary>
    public IDictionary GetSpatialColumnNames ()
      {
      IDictionary result = new Hashtable ();

      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;
      cmd.CommandText = "select name from sys.databases";

      this.m_commandStack.Push(cmd);
      try
        {
        using (SqlDataReader reader = ExecuteReader (cmd))
          {
          while (reader.Read())
            {
            string catalog = reader.GetString (0);
            // The result is passed by reference but never replaced, and each catalog adds its
            // entries to the same table.
            GetSpatialColumnNames (catalog, ref result);
            }

          reader.Close();
          }
        }
      finally
        {
        m_commandStack.Pop();
        }


      return result;
      }

    /// <summary>
    /// Add the spatial columns of the tables and views of the catalog, keyed by qualified table name.
    /// </summary>
    /// <param name="catalogName"></param>
    /// <param name="result">the map of qualified table names to lists of spatial column names.</param>
    private void GetSpatialColumnNames (string catalogName, ref IDictionary result)
      {
      catalogName = QuoteIfNecessary(catalogName);
      SqlCommand cmd = m_conn.CreateCommand();
      cmd.Transaction = Transaction;

      cmd.CommandText = 
        // query the geometry table info:
          "(select c.table_schema schema_name, c.table_name table_name, c.column_name column_name from " + 
          catalogName + ".information_schema.columns c where c.data_type in ('geometry', 'geography'))"
        + " union " +
        // query the view-backed-by-geometry-column table info
          "(select c.view_schema schema_name, c.view_name table_name, c.column_name column_name from " + 
            catalogName + ".information_schema.view_column_usage c," + catalogName + 
          ".information_schema.columns tc where (tc.table_catalog = c.table_catalog and tc.table_schema = c.table_schema and tc.table_name = c.table_name and tc.column_name = c.column_name) and tc.data_type in ('geometry', 'geography'))";

      this.m_commandStack.Push(cmd);
      try
        {
        using (SqlDataReader reader = ExecuteReader (cmd))
          {
          while (reader.Read())
            {
            bool isNull = reader.IsDBNull (0) || reader.IsDBNull (1) || reader.IsDBNull (2);

            if (!isNull)
              {
              string schema = reader.GetString(0);
              string table = reader.GetString(1);
              string columnName   = reader.GetString(2);
              schema = QuoteIfNecessary (schema);
              table = QuoteIfNecessary (table);
              columnName = QuoteIfNecessary (columnName);

              // Every part is quoted where needed, so keys look like sales.dbo."my table".
              String qualifiedName = catalogName + '.' + schema + '.' + table;

              IList columns = null;

              if (result.Contains (qualifiedName))
                {
                columns = result [qualifiedName] as IList;
                }
              else
                {
                columns = new ArrayList();
                result.Add (qualifiedName, columns);
                }

              columns.Add (columnName);
              }
            }

          reader.Close ();
          }
        }
      catch (SqlException exc)
        {
        // do not return any tables which the user doesn't have access to
        if (exc.Number != 916) // 916==database not accessible
          {
          ThrowingPolicy.Apply (exc);
          }
        }
      finally
        {
        m_commandStack.Pop();
        }
      }

    /// <summary>
    /// Strips surrounding spaces and double quotes, then quotes the name only when it is not a
    /// regular identifier. For example, roads stays roads, "my table" becomes "\"my table\"", and
    /// order becomes "\"order\"". Blank input gives an empty string.
    /// </summary>
    internal static string QuoteIfNecessary(string identifier)
      {
      const string QUOTE = "\"";
      string trimIdentifier = identifier.Trim(' ', '\"');

      if (trimIdentifier.Length < 1)
        {
        return string.Empty;
        }

      if (IsRegularIdentifier (trimIdentifier))
        {
        return trimIdentifier;
        }

      return QUOTE + (trimIdentifier) + '"';
      }

    /// <summary>
    /// db.schema.table -> [catalog, schema, table]
    /// </summary>
    /// <param name="qualifiedName">Full table name: db.schema.entity or schema.entity or entity</param>
    /// <param name="catalog">Set to empty if no catalog/ database is present</param>
    /// <param name="schema">Set to empty if no schema is present</param>
    /// <param name="tableName">the entity/ table name</param>
    /// <returns>true, if the name contains exactly three parts.</returns>
    internal static bool DecodeQualifiedTableName (string qualifiedName, out string catalog, out string schema, out string tableName)
      {
      IList<string> result = GetIdentifiersFromQualifiedName (qualifiedName);

      int splitNames = result.Count;

      if (2 > splitNames)
        {
        catalog = schema = string.Empty;
        tableName = qualifiedName;
        return false;
        }
      
      if (2 == splitNames)
        {
        catalog = string.Empty;
        schema = result [0];
        tableName = result [1];
        return false;
        }

      catalog = result [0];
      schema = result [1];
      tableName = result [2];
      return 3 == splitNames;
      }

    /// <summary>
    ///  Transform a table name into a list of subcomponent catalogName, owner, entity name tokens.
    /// </summary>
    /// <param name="qualifiedName">name with brackets and . delimiters</param>
    /// <returns>list of string components returned in the order they were found</returns>
    private static IList<string> GetIdentifiersFromQualifiedName (string qualifiedName)
      {
      IList<string> result = new List<string>();

      string trimmed = qualifiedName.Trim();
      int len = trimmed.Length;

      bool bracketed = false;
      bool quoted = false;
      int startQuotedSection = 0;
      int sectionSize = 0;
      bool sectionClosed = false;

      for (int i = 0; i < len; i++)
        {
        switch (trimmed[i])
          {
          case '[':
            if (bracketed == true || quoted == true)
              {
              sectionSize++;
              continue;
              }

            bracketed = true;
            startQuotedSection = i + 1;
            sectionSize = 0;
            continue;
          case ']':
            if (bracketed == true)
              {
              result.Add (trimmed.Substring (startQuotedSection, sectionSize));
              bracketed = false;
              sectionClosed = true;
              sectionSize = 0;
              startQuotedSection = i + 1;
              continue;
              }
            else if (true == quoted)
              {
              sectionSize++;
              continue;
              }
            else
              {
              throw ExceptionHelper.ProgrammerException ("Closing bracket without starting bracket in identifier.");
              }
          case '"':
            if (true == bracketed)
              {
              sectionSize++;
              continue;
              }
            else if (true == quoted)
              {
              result.Add (trimmed.Substring (startQuotedSection, sectionSize));
              quoted = false;
              sectionClosed = true;
              sectionSize = 0;
              startQuotedSection = i + 1;
              continue;
              }
            else
              {
              quoted = true;
              startQuotedSection = i + 1;
              sectionSize = 0;
              continue;
              }
          case '.':
            if (true == bracketed || true == quoted)
              {
              sectionSize++;
              continue;
              }

            if (!sectionClosed || 0 < sectionSize)
              {
              result.Add (trimmed.Substring (startQuotedSection, sectionSize));
              }

            sectionClosed = false;
            sectionSize = 0;
            startQuotedSection = i + 1;
            continue;
          case '\\':
          default:
            sectionSize++;
            break;
          }
        }

      if (sectionSize > 0)
        {
        result.Add (trimmed.Substring (startQuotedSection, sectionSize));
        }

      // When nothing was collected, for example with an empty name, the trimmed input itself
      // becomes the single part.
      if (0 == result.Count)
        {
        result.Add (trimmed);
        }

      return result;
      }


    /// <summary>
    ///  Whether or not the specified identifier can be used without quoting it.
    /// </summary>
    /// <param name="trimmedIdentifier">identifier to examine; previously trimmed of whitespace</param>
    /// <returns>true, if the identifier can be used without quotation marks.</returns>
    internal static bool IsRegularIdentifier (string trimmedIdentifier)
      {
      if (0 == trimmedIdentifier.Length)
        {
        return true;
        }

      // SQL Server Identifiers consist of:
      // A leading alphabetic character (or _), @ or # followed by any number of: alphanumeric or _ or @ or # or $
      char firstChar = trimmedIdentifier[0];
      // char.IsLetter accepts any Unicode letter, not just ASCII.
      bool quotableFirst = char.IsLetter(firstChar) || firstChar == '_' || firstChar == '@' || firstChar == '#';
      
      if (!quotableFirst)
        {
        return false;
        }

      for (int i = 1, len = trimmedIdentifier.Length; i < len; i++)
        {
        char laterChar = trimmedIdentifier[i];
        quotableFirst = char.IsLetterOrDigit(laterChar) || laterChar == '_' || laterChar == '@' || laterChar == '#' || laterChar == '$';
        
        if (!quotableFirst)
          {
            return false;
          }
        }

      if (RelationalStorageSession.s_keywords.ContainsKey(trimmedIdentifier.ToUpperInvariant()))
        {
        return false;
        }

      return true;
      }

    internal IdentityManager IdentityManager
      {
      get
        {
        if (null == m_idManager)
          {
          // Created lazily on first use. Logical group end, abort and Cleanup clear its state.
          m_idManager = new IdentityManager (this);
          }

        return m_idManager;
        }
      set
        {
        m_idManager = value;
        }
      }

    /// <summary>
    /// Returns the name of the spatial column for the table qualified.
    /// </summary>
    /// <param name="table"></param>
    /// <param name="dataType">planar or geodetic</param>
    /// <returns>a column name, or empty string if the table is non-geometric</returns>
    private string GetSpatialColumnName(IECTableName table, out ECRelationalDataTypes dataType)
      {
      IDictionary<string, ECRelationalDataTypes> columns;

      if (!SpatialColumnNameMap.TryGetValue (table, out columns))
        {
        // Loaded with maintainCase false, so the table name passed in must use the same
        // lower-casing as GetSpatialColumnName(string, ...).
        AddToSpatialColumnNameMap (SpatialColumnNameMap, table.Catalog, false);
        if (!SpatialColumnNameMap.TryGetValue(table, out columns))
          {
          dataType = ECRelationalDataTypes.RELDATATYPE_Unsupported;
          return string.Empty;
          }
        }

      if (0 < columns.Count)
        {
        foreach (KeyValuePair<string, ECRelationalDataTypes> kvp in columns)
          {
          dataType = kvp.Value;
          return kvp.Key;
          }
        }

      dataType = ECRelationalDataTypes.RELDATATYPE_Unsupported;
      
      return string.Empty;
      }

    /// <summary>
    ///   Cancel the running commands of the session.
    /// </summary>
    /// <returns>false if cancelling failed.</returns>
    public bool RequestCancel()
      {
      if (null != OnCancelRequest)
        {
        OnCancelRequest(this, null);
        }

      try
        {
        // Locks this instance while walking the stack. The pushes and pops done elsewhere are not
        // under this lock.
        lock (this)
          {
          foreach (SqlCommand cmd in m_commandStack)
            {
            cmd.Cancel();
            }
          }
        }
      catch (Exception)
        {
        return false;
        }

      return true;
      }
      
    /// <summary>
    ///  Clear the caches of the session and close the connection.
    /// </summary>
    public void Cleanup()
      {
      if (null != this.m_spatialColumnNameMap)
        {
        this.m_spatialColumnNameMap.Clear();
        }

      if (null != this.m_nonidCommands)
        {
        this.m_nonidCommands.Clear();
        }

      // Clearing the cached commands means new ones are created on the next id request.
      if (null != m_idCommand)
        {
        m_idCommand = null;
        }

      if (null != m_idManager)
        {
        m_idManager.Clear();
        }

      if (null != m_commandStack)
        {
        m_commandStack.Clear();
        }
      
      if (null != m_columnSRSMap)
        {
        m_columnSRSMap.Clear();
        }

      if (null != m_conn)
        {
        m_conn.Close();
        m_conn.Dispose();
        m_conn = null;
        }
      }

    /// <summary>
    /// Lets subscribers inspect and replace the SQL text of every statement just before it runs.
    /// The replaced text is what the server receives.
    /// </summary>
    public event ExecutingSQLEventHandler ExecutingSQL;
        
    /// <summary>
    /// All reads go through here so the ExecutingSQL hook sees them. The rewritten text is stored
    /// back into the command, so reusing the command keeps the rewrite.
    /// </summary>
    private SqlDataReader ExecuteReader (SqlCommand cmd)
      {
      if (null != this.ExecutingSQL)
        {
        ExecutingSQLEventArgs e = new ExecutingSQLEventArgs (cmd.CommandText);

        ExecutingSQL (this, e);

        cmd.CommandText = e.SQL;
        }

      return cmd.ExecuteReader();
      }

    /// <summary>
    /// Scalar counterpart of ExecuteReader, with the same hook and rewrite behaviour.
    /// </summary>
    private object ExecuteScalar(SqlCommand cmd)
      {
      if (null != this.ExecutingSQL)
        {
        ExecutingSQLEventArgs e = new ExecutingSQLEventArgs(cmd.CommandText);

        ExecutingSQL(this, e);

        cmd.CommandText = e.SQL;
        }

      return cmd.ExecuteScalar();
      }

    /// <summary>
    /// Returns the affected-row count from the server.
    /// </summary>
    private int ExecuteNonQuery (SqlCommand cmd)
      {
      if (null != this.ExecutingSQL)
        {
        ExecutingSQLEventArgs e = new ExecutingSQLEventArgs (cmd.CommandText);

        ExecutingSQL (this, e);

        cmd.CommandText = e.SQL;
        }

      return cmd.ExecuteNonQuery();
      }

    /// <summary>
    ///  The connection to the database.
    /// </summary>
    private SqlConnection m_conn;

    /// <summary>
    /// Commands computing the next id of tables without an identity column, keyed by table name.
    /// </summary>
    private IDictionary<string, SqlCommand> m_nonidCommands;

    /// <summary>
    ///  Format of the in-clause pseudo table select.
    /// </summary>
    private string m_inClauseBindFormat;

    /// <summary>
    /// Whether the server supports circular arcs.
    /// </summary>
    private bool m_supportsCircularArcs;

    /// <summary>
    /// Backing field for IdentityManager. It may be null until first use.
    /// </summary>
    private IdentityManager m_idManager;

    private IDictionary<IECTableName, IDictionary<string, ECRelationalDataTypes>> m_spatialColumnNameMap;

    /// <summary>
    /// Commands currently executing, read by RequestCancel.
    /// </summary>
    private Stack<SqlCommand> m_commandStack;

    /// <summary>
    ///  Nesting depth of logical groups; the transaction is committed when it returns to 0.
    /// </summary>
    private int m_groupDepth;

    /// <summary>
    /// Backing field for Transaction. It is non-null only between the outermost StartLogicalGroup
    /// and the matching end or abort.
    /// </summary>
    private SqlTransaction m_transaction;

    /// <summary>
    ///   used to map table+column -> SRS.
    /// </summary>
    private OptimizedDictionary<IList<IOgcSpatialReference>> m_columnSRSMap;
    
    /// <summary>
    /// Shared IDENT_CURRENT command, created on first use with the table name as parameter.
    /// </summary>
    private SqlCommand m_idCommand;

    /// <summary>
    ///  The current transaction, if any.
    /// </summary>
    private SqlTransaction Transaction
      {
      get 
        { 
        return m_transaction; 
        }
      set 
        { 
        m_transaction = value; 
        }
      }
    }
  }
