/*
 * Reads and writes the rows of an element's collection fields, where one collection may span
 * several related tables held in a single DataSet. GetCollectionTemplate builds an empty schema
 * once for each element type and field type, and every caller gets a clone of it.
 * GetCollectionValueImpl fills such a clone by running one SELECT per table, joined up to its top
 * parent by GetCollectionFromClause, and then renumbers the row IDs from zero.
 * SetCollectionValueImpl deletes the element's stored rows, stamps the element ID into the
 * incoming rows and appends every table's rows through AddCollectionRows. Subclasses supply the
 * table names, the template schema and the foreign key column name.
 */
using System;
using System.Globalization;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{
    /// <summary>
    /// Throughout this class, column 0 of a collection table is treated as its row ID and column 1
    /// as the owning element's ID.
    /// </summary>
    public abstract class DaoElementDataBrokerBase : DaoDataBrokerBase
    {
        #region Methods (12)


        // Protected Methods (8) 

        protected override void Dispose(bool disposing)
        {
            // Base resources are released first, and the template cache is then dropped so the
            // cached DataTables can be collected.
            base.Dispose(disposing);

            collectionTemplateDic = null;
        }

        /// <summary>
        /// Removes every stored row of one table whose foreign key column equals elementID, and
        /// subclasses may override it. The delete is skipped only when the connection's current
        /// bulk operation is Insert and oldCollectionCount is zero or below. For example, an
        /// element with a count of 0 during a bulk insert has no stored rows to remove.
        /// </summary>
        protected virtual void DeleteAllCollectionRows
            (
            int elementID, 
            string tableName,
            string foreignKeyFieldName, 
            int oldCollectionCount
            )
        {
            // if we are in the middle of a bulk delete operation, any dependent collections will be removed as
            // appropriate when all of the elements are deleted, so we want to reduce the total number of SQL
            // operations by skipping this work if there is no any work to do
            bool deleteNotRequired =
                (
                (DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState == BulkOperationType.Insert) &&
                (oldCollectionCount <= 0)
                );
            if(!deleteNotRequired)
            {

                // The table and column names go inside backquotes, and the ID is formatted with
                // the invariant culture so its text does not depend on the current culture.
                string deleteStr = string.Format(CultureInfo.InvariantCulture, "DELETE * FROM `{0}` WHERE `{1}` = {2}",
                    tableName, foreignKeyFieldName, elementID);
                
                Database.Execute(deleteStr);
            }
        }

        /// <summary>
        /// Returns a new, filled copy of the collection schema for one element and field type. The
        /// caller owns the returned table, and the other tables of its DataSet hold the related
        /// child rows.
        /// </summary>
        protected DataTable GetCollectionValueImpl(int elementID, int elementTypeID, int fieldTypeID)
        {
            // Start with an empty clone of the table we use as a template for structure.
            DataTable collectionTable = GetCollectionTemplate(elementTypeID, fieldTypeID);

            // Build a data set that reflects the relational schema for this particular collection.
            DataSet ds = collectionTable.DataSet;
            // Each table in the cloned set is loaded by its own query. A child table's query joins
            // from the top parent down to that child, and its WHERE clause always filters on the
            // collection table's foreign key column.
            int tableCount = ds.Tables.Count;
            for (int tableIndex = 0; tableIndex < tableCount; tableIndex++)
            {
                DataTable dt = ds.Tables[tableIndex];
                string fromClause = GetCollectionFromClause(ds, dt);

                // here the gis feature collection needs special handling because the gis id are contained in a separaete table
                string foreignKeyFieldName = 
                    (collectionTable.TableName == "HMIModelingElementGISIDs") ? 
                    "ElementID" : 
                    CollectionAttributeForeignKeyFieldName;

                // Example: the collection table is T, with columns ID and ElementID, no parent, a
                // foreign key named ElementID and element 7. The query is then SELECT DISTINCT
                // [T].[ID], [T].[ElementID] FROM T  WHERE [T].[ElementID] = 7.
                string ELEMENT_ID = elementID.ToString(CultureInfo.InvariantCulture);
                string query = string.Format(CultureInfo.InvariantCulture, "SELECT DISTINCT {0} FROM {1} " +
                    "WHERE [{2}].[{3}] = {4}",
                    GetCollectionFieldsSQL(dt), fromClause, collectionTable.TableName, 
                    foreignKeyFieldName, ELEMENT_ID);

                using (DaoQueryDef queryDef = Database.CreateQueryDef(query))
                {
                    using (DaoRecordset rs = queryDef.OpenRecordset(RecordsetType.OpenSnapshot))
                    {
                        // Any bool in this extended property, true or false, marks the table. Its
                        // column 1 then defaults to this element's ID for rows added later.
                        if (dt.ExtendedProperties["HmiIsCollectionTable"] is bool)
                        {
                            dt.Columns[1].DefaultValue = elementID;
                        }

                        DataColumnCollection ddc = dt.Columns;

                        // BeginLoadData suspends notifications, index maintenance and constraints
                        // while the rows are added, and EndLoadData turns them back on.
                        dt.BeginLoadData();

                        while (!rs.EOF)
                        {
                            DataRow dr = dt.NewRow();
                            for (short index = 0; index < ddc.Count; index++)
                            {
                                // Values are copied by position. The SELECT lists the table's
                                // columns in column order, so recordset field i matches DataColumn
                                // i.
                                dr[index] = rs.GetFieldValue(index);
                            }
                            dt.Rows.Add(dr);

                            rs.MoveNext();
                        }

                        dt.EndLoadData();
                    }
                }
            }

            // re-enumerate the data table by negating the elemnt IDs first
            ReEnumerateDataTable(collectionTable);

            return collectionTable;
        }

        /// <summary>
        /// Replaces an element's stored collection with the rows in dataTable's DataSet, in a fixed
        /// order: delete the old rows, set column 1 of every row of dataTable to elementID, then
        /// insert the rows of all tables. Only dataTable itself is re-stamped. Rows of the other
        /// tables in the set are written with the values they already hold.
        /// </summary>
        protected void SetCollectionValueImpl(int elementID, int elementTypeID, int attributeTypeID, int oldCollectionCount, DataTable dataTable)
        {
            // The GIS ID table keys its rows by ElementID rather than by the subclass's foreign
            // key column, the same choice GetCollectionValueImpl makes when reading.
            string foreignKeyFieldName = dataTable.TableName == "HMIModelingElementGISIDs" ?
                "ElementID" : CollectionAttributeForeignKeyFieldName;

            DeleteAllCollectionRows(elementID, GetCollectionTableName(elementTypeID, attributeTypeID), foreignKeyFieldName, oldCollectionCount);
            // Set the entrant collections' element ID field value for each row to the value currently 
            // in focus across the entire edit set. This is generally easier on clients than having them 
            // manage a collection-specific distribution of enumerations.
            SetCollectionElementID(elementID, dataTable);
            AddCollectionRows(dataTable.DataSet);
        }

        /// <summary>
        /// Adapter that turns a field type metadata row into its collection table name through the
        /// subclass's GetCollectionTableName.
        /// </summary>
        protected string CollectionDataTableNameProvider(MetaDataCache.FieldTypeRow fieldType, int elementTypeId)
        {
            return GetCollectionTableName(elementTypeId, fieldType.FieldTypeID);
        }

        /// <summary>
        /// Adapter that turns an enumerated type member row into its table name through the
        /// subclass's GetEnumeratedMemberTableName.
        /// </summary>
        protected string EnumeratedMemberDataTableNameProvider(
            MetaDataCache.EnumeratedTypeMemberRow enumeratedMember,
            int elementTypeId)
        {
            return GetEnumeratedMemberTableName(elementTypeId, enumeratedMember.EnumeratedTypeMemberID);
        }

        #endregion


        #region Fields (1) 

        /// <summary>
        /// Template DataTables keyed by a Pair of element type ID and field type ID. The cache is
        /// created on first use by GetCollectionTemplate and set to null on dispose.
        /// </summary>
        private IDictionary collectionTemplateDic;

        #endregion

        #region Constructors (1) 

        public DaoElementDataBrokerBase(IDaoDataConnection dataConnection)
            : base(dataConnection)
        {
        }
        #endregion

        #region Methods (7)


        /// <summary>
        /// Builds the schema once per key through NewDataTable and keeps it. Each call then returns
        /// the matching table of a DataSet.Clone(), which copies tables, relations and constraints
        /// but no rows, so callers never change the cached template.
        /// </summary>
        protected DataTable GetCollectionTemplate(int elementTypeID, int fieldTypeID)
        {
            if (collectionTemplateDic == null)
            {
                collectionTemplateDic = new Hashtable();
            }

            Pair pair = new Pair(elementTypeID, fieldTypeID);

            if(!collectionTemplateDic.Contains(pair))
            {
                DataTable dataTable = NewDataTable(elementTypeID, fieldTypeID);
                // If NewDataTable returns a table that belongs to no DataSet, the table is put
                // into a new invariant-culture set, because the clone below and the join building
                // both work on a DataSet.
                DataSet dataSet = dataTable.DataSet;
                if(dataSet == null)
                {
                    dataSet = new DataSet();
                    dataSet.Locale = CultureInfo.InvariantCulture;
                    dataSet.Tables.Add(dataTable);
                }
                collectionTemplateDic[pair] = dataTable;
            }

            DataTable template = (DataTable)collectionTemplateDic[pair];

            return template.DataSet.Clone().Tables[template.TableName];
        }

        /// <summary>
        /// Produces the SELECT list with each column qualified by its table and bracketed. For
        /// table T with columns A and B, the loop yields "[T].[A], [T].[B], " and the trailing
        /// comma and space are cut, leaving "[T].[A], [T].[B]". A table with no columns gives an
        /// empty string.
        /// </summary>
        private string GetCollectionFieldsSQL(DataTable table)
        {
          StringBuilder fieldList = new StringBuilder();

          for (int index = 0; index < table.Columns.Count; index++)
          {
            fieldList.Append(string.Format(CultureInfo.InvariantCulture, "[{0}].[{1}], ", table.TableName, table.Columns[index].ColumnName));
          }

          if (fieldList.Length > 0)
          {
            fieldList.Remove(fieldList.Length - 2, 2);
          }

          return fieldList.ToString();
        }

        /// <summary>
        /// The first AcceptChanges removes rows marked Deleted, so those rows are neither stamped
        /// nor inserted later. The last AcceptChanges leaves every row Unchanged. Column 1 must be
        /// able to hold an int.
        /// </summary>
        private void SetCollectionElementID(int elementID, DataTable dataTable)
        {
            dataTable.AcceptChanges();
            dataTable.BeginLoadData();

            DataRowCollection dataRows = dataTable.Rows;
            for (int rowIndex = 0; rowIndex < dataRows.Count; rowIndex++)
            {
                dataRows[rowIndex][1] = elementID;
            }

            dataTable.EndLoadData();
            dataTable.AcceptChanges();
        }

        private void ReEnumerateDataTable(DataTable dataTable)
        {
            // Negating and subtracting one first moves every ID out of the 0..n-1 range, so the
            // second pass cannot give a row an ID another row still holds. Rows with IDs 1 and 0
            // become -2 and -1, then 0 and 1. Column 0 must hold an int or the
            // cast throws.
            for (int rowIndex = 0; rowIndex < dataTable.Rows.Count; ++rowIndex)
            {
                // negate the row ID
                dataTable.Rows[rowIndex][0] = -1 * (int)dataTable.Rows[rowIndex][0] - 1;
            }

            for (int rowIndex = 0; rowIndex < dataTable.Rows.Count; ++rowIndex)
            {
                // assign ascending, zero-based IDs fopr each row
                dataTable.Rows[rowIndex][0] = rowIndex;
            }
        }

        /// <summary>
        /// Copies every column except column 0 into the pending recordset record, matched by column
        /// name, so the database table needs a field with each DataColumn's name. The ID in column
        /// 0 is handled by AddCollectionRows.
        /// </summary>
        private void UpdateCollectionRow(DaoRecordset rs, DataRow dr)
        {
            DataColumnCollection dataColumns = dr.Table.Columns;
            for (short index = 1; index < (short)dataColumns.Count; index++)
            {
                rs.SetFieldValue(dataColumns[index].ColumnName, dr[index]);
            }
        }

        /// <summary>
        /// Appends each row of each table in the set to the database table of the same name. If the
        /// new record already carries an ID, for example one the database assigned, that ID wins
        /// and the in-memory row takes it. If the ID is null, the row's own ID is written.
        /// Rows.Find needs each table to have a primary key, looked up here by the column 0 value.
        /// </summary>
        private void AddCollectionRows(DataSet ds)
        {
            object oldID;
            DataRow followingRow;
            Random rnd;

            int tableCount = ds.Tables.Count;
            for (int tableIndex = 0; tableIndex < tableCount; tableIndex++)
            {
                DataTable dt = ds.Tables[tableIndex];

                using (DaoRecordset rs = OpenTable(dt.TableName))
                {
                    for (int rowIndex = 0; rowIndex < dt.Rows.Count; rowIndex++)
                    { 
                        DataRow dr = dt.Rows[rowIndex];

                        rs.AddNew();

                        //Make sure we're using the same index in the new table as in the old.
                        oldID = rs.GetFieldValue(0);
                        if (oldID == DBNull.Value)
                        {
                            rs.SetFieldValue(0, dr[0]);
                            oldID = dr[0];
                        }
                        UpdateCollectionRow(rs, dr);

                        rs.Update();

                        // Since the ID of the new record may differ from that of the old,
                        // update the temporary tables should that happen.
                        if ((int)oldID != (int)dr[0])
                        {
                            // Before this row takes the database ID, any other row already holding
                            // that ID is moved to a random unused key between the row count and
                            // Int32.MaxValue - 1. Example: rows have IDs 0 and 1, and the database
                            // gives row 0 the ID 1. Row 1 moves to a random free key of at least
                            // 2, and then row 0 becomes 1.
                            DataRow rowForConflict = dt.Rows.Find(oldID);
                            if (rowForConflict != null && rowForConflict != dr)
                            {
                                //Move the conflicting row to Int32.Max and re-insert.
                                int newKey;
                                rnd = new Random();
                                do
                                {
                                    newKey = rnd.Next(dt.Rows.Count, Int32.MaxValue);
                                } while (dt.Rows.Find(newKey) != null);
                                rowForConflict[0] = newKey;
                            }

                            dr[0] = oldID;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a nested, parenthesised INNER JOIN clause from the top parent down to
        /// finalDataTable, finding each parent through DataLibrary.GetParentTableFor. For parent A
        /// and child B linked on A.x and B.y, the result is "(A INNER JOIN B  ON A.x=B.y ) ". A
        /// table with no parent gives just "T ". Each link needs a relation named Parent_Child in
        /// the set.
        /// </summary>
        private string GetCollectionFromClause(DataSet ds, DataTable finalDataTable)
        {
            Stack stack = new Stack();

            // Build a element-iside-out linked tables starting with the final data table,
            // ending with the toplevel parent
            DataTable dt = finalDataTable;
            // Pushing from the final table upward leaves the top parent on top of the stack, so
            // popping walks the chain downward.
            do
            {
                stack.Push(dt);
                dt = DataLibrary.GetParentTableFor(dt, ds);
            } while (dt != null);

            StringBuilder sb = new StringBuilder();
            DataTable parentDataTable;
            DataTable childDataTable = (DataTable) stack.Pop();

            DataRelationCollection relationships = ds.Relations;
            do
            {
                parentDataTable = childDataTable;
                childDataTable = (stack.Count > 0) ? (DataTable) stack.Pop() : null;

                if (sb.Length == 0)
                {
                    sb.Append(parentDataTable.TableName);
                }
              sb.Append(" ");
              if (childDataTable != null)
                {
                    // Each join wraps everything built so far in a new opening parenthesis, so
                    // three tables give "((A INNER JOIN B ON ...) INNER JOIN C ON ...) ".
                    sb.Insert(0, "(");
                    sb.Append("INNER JOIN ");
                    sb.Append(childDataTable.TableName);
                    sb.Append(" ");
                    sb.Append(" ON ");

                    string relationshipName =
                        string.Format(
                        CultureInfo.InvariantCulture, "{0}_{1}", parentDataTable.TableName, childDataTable.TableName);

                    DataRelation dataRelation = relationships[relationshipName];
                    for (int i = 0; i < dataRelation.ParentColumns.Length; i++)
                    {
                        sb.Append(parentDataTable.TableName);
                        sb.Append(".");
                        sb.Append(dataRelation.ParentColumns[i].ColumnName);
                        sb.Append("=");
                        sb.Append(childDataTable.TableName);
                        sb.Append(".");
                        sb.Append(dataRelation.ChildColumns[i].ColumnName);
                        sb.Append(" AND ");
                    }

                    // Removing four characters drops the "AND " of the last " AND ", which leaves
                    // a space before the closing parenthesis.
                    sb.Remove(sb.Length - 4, 4);
                    sb.Append(") ");
                }
            } while (stack.Count > 0);

            return sb.ToString();
        }

        /// <summary>
        /// Recursive join builder that walks ds.Tables after startIndex. It appends a join for
        /// every table that has a relation named after dt and that table, and marks each joined
        /// table in setTables. A level returns once finalDataTable has been joined.
        /// </summary>
        private void AddJoinsFor
            (
            DataSet ds, 
            DataTable dt, 
            StringBuilder sb,
            IDictionary setTables, 
            int startIndex,
            DataTable finalDataTable
            )
        {
            for (int i = startIndex + 1; i < ds.Tables.Count; i++)
            {
                DataTable dt1 = ds.Tables[i];
                string relName = dt.TableName + "_" + dt1.TableName;

                DataRelation dataRelation = ds.Relations[relName];
                if (dataRelation != null)
                {
                    setTables[dt1.TableName] = true;

                    sb.Insert(0, "(");
                    sb.Append("INNER JOIN ");
                    sb.Append(dt1.TableName);
                    sb.Append(" ");
                    sb.Append(" ON ");

                    for (int j = 0; j < dataRelation.ParentColumns.Length; j++)
                    {
                        sb.Append(dataRelation.ParentTable.TableName);
                        sb.Append(".");
                        sb.Append(dataRelation.ParentColumns[j].ColumnName);
                        sb.Append("=");
                        sb.Append(dataRelation.ChildTable.TableName);
                        sb.Append(".");
                        sb.Append(dataRelation.ChildColumns[j].ColumnName);
                        sb.Append(" AND ");
                    }

                    sb.Remove(sb.Length - 4, 4);
                    sb.Append(") ");

                    if (dt1 == finalDataTable || dataRelation.ChildTable == finalDataTable)
                    {
                        setTables[dataRelation.ChildTable.TableName] = true;
                        return;
                    }

                    AddJoinsFor(ds, dt1, sb, setTables, i, finalDataTable);
                }
            }
        }
        #endregion

    #region Methods abtract (3) 

        /// <summary>
        /// Subclasses map an element type and a field type to the stored table name. The name is
        /// used unquoted in the generated SELECTs and backquoted in the DELETE statement.
        /// </summary>
        protected abstract string GetCollectionTableName(int elementTypeID, int attributeTypeID);
        protected abstract string GetEnumeratedMemberTableName(int elementTypeID, int enumeratedTypeMemberID);
        /// <summary>
        /// Supplies the schema for one collection, possibly inside a DataSet with related child
        /// tables. GetCollectionTemplate calls it once per key.
        /// </summary>
        protected abstract DataTable NewDataTable(int elementTypeId, int parentFieldTypeId);

    #endregion Methods abtract 

    #region Properties abtract (1) 

        /// <summary>
        /// Column that links collection rows to their element. It is used in the read query's WHERE
        /// clause and in the delete, except for the GIS ID table, which uses ElementID.
        /// </summary>
        protected abstract string CollectionAttributeForeignKeyFieldName { get; }

    #endregion Properties abtract 

    }
}
