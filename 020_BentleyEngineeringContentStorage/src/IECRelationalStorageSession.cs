namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using System;
    using System.Collections;
    using Bentley.EngineeringContent.Schema;
    using Bentley.EngineeringContent.Geometry;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.ECObjects;
    using Bentley.Ogc.Geometry;
    using Bentley.Ogc.SpatialReferenceSystems;
    using Bentley.ECObjects.Schema;

    /// <summary>
    /// Represents a storage storage service session
    /// </summary>
    public interface IECRelationalStorageSession : IECDump
    {
        /// <summary>
        /// Name of the session
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Whether the session is valid or not.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// This determines whether Composit Surfaces are supported.  (Only the normal five types of geometry are supported
        /// if this flag is false.        
        /// </summary>
        bool SupportsCompositeSurfaces { get; }

        /// <summary>
        /// This determines whether circular arcs are supported.  If false, circular arcs will need to be converted into line strings.        
        /// </summary>
        bool SupportsCircularArcs { get; }

        /// <summary>
        /// This determines whether elliptical arcs are supported.  If false, elliptical arcs will need to be converted into line strings.        
        /// </summary>
        bool SupportsEllipticalArcs { get; }

        /// <summary>
        /// This determines whether b-spline curves are supported.  If false, b-sprine curves will need to be converted into line strings.        
        /// </summary>
        bool SupportsBSplineCurves { get; }

        /// <summary>
        /// Insert the given row.
        /// </summary>
        /// <param name="newRow">The row to be inserted.</param>
        void InsertRow(IECDataRow newRow);

        /// <summary>
        /// Insert the given row specifying whether this insert can be optimized to use a composite surface for multipolygons
        /// </summary>
        /// <param name="newRow">The row to be inserted.</param>
        /// <param name="useCompositeSurfaceForMultipolygon"> Use composite surface instead of multipolygon </param>
        void InsertRow(IECDataRow newRow, bool useCompositeSurfaceForMultipolygon);

        /// <summary>
        /// Update a range of rows satisfying the criteria of the work space with the value of the instance
        /// </summary>
        /// <param name="updatedRow">The row from which the instance values will be taken.</param>
        /// <param name="rowSelectionData">The row selection data describing the range of rows that satisfy the given criteria of the work space</param>
        /// <returns>The number of rows updated.</returns>
        int UpdateRow(IECDataRow updatedRow, IECRowSelectionData rowSelectionData);

        /// <summary>
        /// Update a range of rows satisfying the criteria of the work space with the value of the instance
        /// </summary>
        /// <param name="updatedRow">The row from which the instance values will be taken.</param>
        /// <param name="rowSelectionData">The row selection data describing the range of rows that satisfy the given criteria of the work space</param>
        /// <param name="useCompositeSurfaceForMultipolygon"> Use composite surface instead of multipolygon </param>
        /// <returns>The number of rows updated.</returns>
        int UpdateRow(IECDataRow updatedRow, IECRowSelectionData rowSelectionData, bool useCompositeSurfaceForMultipolygon);

        /// <summary>
        /// Delete a range of rows satisfying the criteria of the selection criteria
        /// </summary>
        /// <param name="rowSelectionData">The row selection data describing the range of rows that satisfy the given criteria of the delete operation</param>
        void DeleteRow(IECRowSelectionData rowSelectionData);

        /// <summary>
        /// The most versatile method of executing a data query Agent directly against a queryable workspace.
        /// </summary>
        /// <param name="queryToExecute">A IECDataRow that describes the criteria for the data query and the columns to be selected.</param>
        /// <returns>The results of the query as a cursor object <see cref="IECDataRowCursor"/>.</returns>
        IECDataRowCursor ExecuteQuery(IECQueryDefinition queryToExecute);

        /// <summary>
        /// The most versatile method of executing a data query Agent directly against a queryable workspace.
        /// </summary>
        /// <param name="queryToExecute">A IECDataRow that describes the criteria for the data query and the columns to be selected.</param> 
        /// <param name="modifiers">Flags that enable/disable SelectAllClass, or SelectForwardOnlyCursor.</param> 
        /// <returns>The results of the query as a cursor object <see cref="IECDataRowCursor"/>.</returns>
        IECDataRowCursor ExecuteQuery(IECQueryDefinition queryToExecute, ECCursorModifiers modifiers);

        /// <summary>
        /// The most versatile method of executing a data query Agent directly against a queryable workspace.
        /// </summary>
        /// <param name="queryToExecute">A IECDataRow that describes the criteria for the data query and the columns to be selected.</param>
        /// <returns>An IECDataRow which represents the first row of the query result or null if there are no rows in the query result.</returns>
        IECDataRow ExecuteScalarQuery(IECQueryDefinition queryToExecute);

        /// <summary>
        /// Return the spatial extent of a column.  The column must have an index, or the result will always be the world extent.
        /// </summary>
        /// <param name="queryToExecute">For the spatial extent query, only the columns inside of the query are considered, and the row selection criteria and order by are ignored.</param>
        /// <returns>An instance describing an axis-parallel box.</returns>
        IOgcGeometry ExecuteSpatialExtentQuery(IECQueryDefinition queryToExecute);

        /// <summary>
        /// Execute a SQL expression.
        /// </summary>
        /// <param name="nonQueryStatement">The SQL Non-Query parametric statement.</param>
        void ExecuteNonQuery(string nonQueryStatement);

        /// <summary>
        /// Retrieve the information about a given table
        /// </summary>
        /// <param name="requiredPrivileges">The privileges that will be required on the table</param>
        /// <param name="geometryColumnRequired">True if a geometry column is required for the table.</param>
        /// <returns> an array of ECTableInfo. The array length will be 0 if nothing is found.</returns>
        IECTableInfo[] GetTableInfo(ECPrivilege requiredPrivileges, bool geometryColumnRequired);

        /// <summary>
        /// Retrieve the information about a given table
        /// </summary>
        /// <param name="requiredPrivileges">The privileges that will be required on the table</param>
        /// <param name="allowedSchemaObjects">The array of IECSchemaObjectIds that restricts the tables to just these schema objects.</param>
        /// <param name="getRelatedObjects">Whether to getting related objects: joins, relationships and subclasses</param>
        /// <returns> an array of ECTableInfo. The array length will be 0 if nothing is found.</returns>
        IECTableInfo[] GetTableInfo(ECPrivilege requiredPrivileges, IECSchemaObjectId[] allowedSchemaObjects, bool getRelatedObjects);

        /// <summary>
        /// Retrieve the generator information for the stoage.
        /// </summary>
        /// <returns>An array of supported IECGeneratorInfo types.</returns>
        IECGeneratorInfo[] GetGeneratorInfo();

        /// <summary>
        /// Convert a geometry to the column's default coordinate system.
        /// </summary>
        /// <param name="sourceGeometry">The source geometry</param>
        /// <param name="tableName">The table name for the geometry column</param>
        /// <param name="columnName">The column name for the geometry column</param>
        /// <returns>Converted geometry</returns>
        IOgcGeometry ConvertGeometryToColumnSpatialReference(IOgcGeometry sourceGeometry, string tableName, string columnName);

        /// <summary>
        /// Determines if the session supports the given Query Type
        /// </summary>
        /// <param name="iECCriteriaType">The query type to test.</param>
        /// <returns>True if supported</returns>
        bool SupportsQueryType(Type iECCriteriaType);

        /// <summary>
        /// Determines if the session supports the given Comparison Operator.
        /// </summary>
        /// <param name="operation">The operator to test.</param>
        /// <returns>True if supported</returns>
        bool SupportsComparisonType(ECPropertyComparisonOperations operation);

        /// <summary>
        /// Returns the spatial reference for a column inside this data source
        /// </summary>
        /// <param name="column">The geometry column</param>
        /// <returns>The OGC Spatial Reference</returns>
        IOgcSpatialReference GetDefaultSpatialReference(IECColumnDefinition column);

        /// <summary>
        /// Returns the extents for a column
        /// </summary>
        /// <param name="column">The desired column</param>
        /// <returns>The extent</returns>
        IOgcGeometry GetColumnExtents(IECColumnDefinition column);

        /// <summary>
        /// Returns information about the schema objects of the session datasource.
        /// </summary>
        /// <param name="excludeObjectsNotOwnedByCaller"></param>
        /// <param name="excludeObjectsWithVectorGeometry"></param>
        /// <param name="excludeObjectsWithRasterGeometry"></param>
        /// <param name="excludeTopologicalObjects"></param>
        /// <param name="excludeNonSpatialObjects"></param>
        /// <returns>An array of ECSchemaObjectInfo objects.</returns>
        IECSchemaObjectInfo[] QuerySchemaObjectInfo(
            bool excludeObjectsNotOwnedByCaller,
            bool excludeObjectsWithVectorGeometry,
            bool excludeObjectsWithRasterGeometry,
            bool excludeTopologicalObjects,
            bool excludeNonSpatialObjects);

        /// <summary>
        /// The string prefix used in this storage's SQL format strings for bind variables
        /// </summary>
        string SQLBindVariablePrefix { get; }

        /// <summary>
        /// Format string for "in" clause queries
        /// </summary>
        string SQLInClauseFormatString { get; }

        /// <summary>
        /// Construct a SQL where clause to return all the key columns for a class table.
        /// Given a table and a group of key columns, return a where clause with all of the key
        /// columns joined in the where clause by '=' and joined to other key columns by 'and'. 
        /// </summary>
        /// <param name="bindVariableName">the name to use as a bind variable in the update statement.</param>
        /// <param name="keyColumns">the list of columns that participate in the key.</param>
        /// <param name="pseudoTable">The contents of a subquery that returns a single row with relevant key column output values.  Valid only for the duration of the current query.</param>
        /// <returns>the where clause to restrict by key column.</returns>
        string ConstructMultiKeyBindVariableWhereClause(string bindVariableName, System.Collections.Generic.IList<IECColumnDefinition> keyColumns, out string pseudoTable);

        /// <summary>
        /// Request cancellation of the currently running query on the session.
        /// </summary>
        /// <returns>Whether cancellation has been successfully requested.</returns>
        bool RequestCancel();

        /// <summary>
        /// Determines whether this storage supports Geometric Properties. 
        /// This has no meaning if the underlying storage does not have any notion of Geometry Columns.
        /// </summary>
        bool SupportsGeometricProperties { get; }

        /// <summary>
        /// Returns the string that is used to generate data used to control calculating the specified geometry column's area.
        /// </summary>
        string GetAreaGeometricPropertySignature(string tableName, string geometryColumnName, ECRelationalDataTypes geometryColumnType);

        /// <summary>
        /// Returns the string that is used to generate data used to control calculating the specified geometry column's length.
        /// </summary>
        string GetLengthGeometricPropertySignature(string tableName, string geometryColumnName, ECRelationalDataTypes geometryColumnType);
    }
}
