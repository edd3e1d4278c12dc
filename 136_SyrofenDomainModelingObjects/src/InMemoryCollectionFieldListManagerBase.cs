using System.Collections;
using System.Data;
using System.Globalization;
using System;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	#region InMemoryCollectionFieldListManagerBase

	/// <summary>
	/// This is the boilerplate implemention for an InMemoryCollectionFieldListManagerBase but deferring to the sub class to 
	/// implement newField(...).
	/// </summary>
	public abstract class InMemoryCollectionFieldListManagerBase : CollectionFieldListManagerBase
	{
		#region Overridden Member Methods
		/// <summary>
		/// Add a new record to the collection. 
		/// </summary>
		/// <returns>The created index</returns>
		/// <remarks>The FieldList does not need to be updated for collection 
		/// fields as it is being added in memory, not to the database.</remarks>
		public override int Add()
		{
			// AddNew appends past the end of the view, so after EndEdit the new row is normally
			// the last visible row and Count - 1 is its index.
			DataRowView row = DataView.AddNew();

			// Column 1 holds the owning item ID; a filtered view would hide a new row whose column
			// 1 did not match the filter.
			if (FilterItemID != NullFilterID)
				row[1] = FilterItemID;

			// Until EndEdit commits it, the new row is still pending in the view.
			row.EndEdit();
			return Count - 1;
		}

		/// <summary>
		/// Insert a new row into the specified index location
		/// </summary>
		/// <param name="index">The location to insert</param>
		/// <returns>The requested index</returns>
		public override int Insert(int index)
		{
			// Unlike Add, this works on the table, so the index is a table position rather than a
			// view position; the two only line up when there is no filter.
			DataRow row = DataTable.NewRow();

			if (FilterItemID != NullFilterID)
				row[1] = FilterItemID;

			DataTable.Rows.InsertAt(row, index);
			// Accepting changes keeps the table free of pending states, since the rows live only
			// in memory and are never written back.
			DataTable.AcceptChanges();
			return index;
		}

		/// <summary>
		/// Delete the specified ID.
		/// </summary>
		/// <param name="index">Index to delete.</param>
		public override void Delete(int index)
		{
			// The index is a view index, so under a filter it counts only the rows of the filtered
			// item.
			DataView.Delete(index);
			// Accepting the delete removes the row from the table outright instead of leaving it
			// in the deleted state.
			DataTable.AcceptChanges();
		}

		/// <summary>
		/// Clears the specified dataView.
		/// </summary>
		public override void Clear()
		{
			// This removes only the rows visible through the view, so other items' collections in
			// the shared data set are left untouched.
			for (int i = DataView.Count - 1; i >= 0; i--)
				DataView.Delete(i);
			DataTable.AcceptChanges();
		}
		#endregion

		#region Member Properties
		/// <summary>
		/// Gets the data table.
		/// </summary>
		/// <value>The data table.</value>
		public DataTable DataTable
		{
			get { return dataTable; }
		}

		/// <summary>
		/// Gets the data view.
		/// </summary>
		/// <value>The data view.</value>
		public DataView DataView
		{
			get { return dataView; }
		}

		/// <summary>
		/// Gets the data set.
		/// </summary>
		/// <value>The data set.</value>
		public DataSet DataSet
		{
			get
			{
				// A table with no data set gets a new one of its own, so the property never
				// returns null and later callers share the same set.
				if (DataTable.DataSet == null)
				{
					DataSet ds = new DataSet();
					ds.Tables.Add(DataTable);
				}

				return DataTable.DataSet;
			}
		}

		/// <summary>
		/// Returns the number of items in this collection.
		/// </summary> 
		public override int Count
		{
			// Counts only the rows the filter lets through, so it is the size of this item's
			// collection, not of the whole table.
			get { return DataView.Count; }
		}
		#endregion

		#region Contruction
		/// <summary>
		/// Creates an empty field list manager.
		/// </summary>
		/// <param name="domainDataSet">The domain data set.</param>
		/// <param name="collectionFieldType">Type of the collection field.</param>
		/// <param name="dataTable">The data table.</param>
		protected InMemoryCollectionFieldListManagerBase(IDomainDataSet domainDataSet,
		                                                IFieldType collectionFieldType, DataTable dataTable)
			: this(domainDataSet, collectionFieldType, dataTable, NullFilterID)
		{
		}

		/// <summary>
		/// Initializes a new field list managed by the client of this class.
		/// </summary>
		/// <param name="domainDataSet">The attached domain data set.</param>
		/// <param name="collectionFieldType">The template or attribute information for which this
		/// manager is coordinating information.</param>
		/// <param name="dataTable">The data table.</param>
		/// <param name="itemID">The item ID to be filtered.</param>
		protected InMemoryCollectionFieldListManagerBase(
			IDomainDataSet domainDataSet, IFieldType collectionFieldType, DataTable dataTable, int itemID)
			: base(domainDataSet, collectionFieldType)
		{
			this.dataTable = dataTable;
			// The invariant locale makes the row filter built below compare and parse the same way
			// on every machine.
			DataTable.Locale = CultureInfo.InvariantCulture;
			dataView = new DataView(DataTable);
			filterItemID = itemID;
			CacheFieldTypes();

			// With an item ID, the view shows only rows whose second column equals that ID; for
			// example, ID 7 gives a filter such as "ParentID=7", using whatever that column is
			// named.
			if (itemID != NullFilterID)
				DataView.RowFilter = string.Format(CultureInfo.InvariantCulture, "{0}={1}",
				                                         DataTable.Columns[1].ColumnName,
				                                         itemID.ToString(CultureInfo.InvariantCulture));
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Gets the data column associated with the field type.
		/// </summary>
		/// <param name="fieldType">Type of the attribute.</param>
		/// <remarks>
		/// This is used when accessing collections to retrieve a column.
		/// </remarks>
		protected DataColumn DataColumn(IFieldType fieldType)
		{
			// The lookup is by element name, so the field type must be one whose column was cached
			// when the manager was built; an unknown name gives null here.
			return (DataColumn) dataColumns[fieldType.Name];
		}

    private IDictionary dataColumns = new Hashtable();
    private IDictionary attributeTypes = new Hashtable();

    /// <summary>
    /// Gets the field types cached by <see cref="CacheFieldTypes"/>.
    /// </summary>
    protected IDictionary FieldTypes
    {
			get { return attributeTypes; }
    }

		private void CacheFieldTypes()
		{
			CacheFieldTypesImpl(DataTable);
		}

		private void CacheFieldTypesImpl(DataTable dt)
		{
			// Columns of this table are cached first, then tables related to it are walked so
			// nested collection fields resolve too.
			CacheDataColumnFieldTypes(dt);

			foreach (DataTable dependantTable in GetDependantTables(dt))
			{
				// A collection table is recorded under its collection field name and mapped to its
				// first column; any other related table is walked in turn for more columns.
				if (dependantTable.ExtendedProperties.Contains("HmiIsCollectionTable"))
				{
					FieldTypes[dependantTable.ExtendedProperties["HmiCollectionFieldName"]] =
						(int) dependantTable.ExtendedProperties["HmiFieldTypeID"];
					dataColumns[dependantTable.ExtendedProperties["HmiCollectionFieldName"]] =
						dependantTable.Columns[0];
				}
				else CacheFieldTypesImpl(dependantTable);
			}
		}

		private void CacheDataColumnFieldTypes(DataTable dt)
		{
			for (int i = 0; i < dt.Columns.Count; i++)
			{
				DataColumn column = dt.Columns[i];
				// Columns marked internal are left out, so they never appear as fields; every
				// other column must carry a field type ID or the cast throws.
				if (!column.ExtendedProperties.Contains("HmiInternal"))
				{
					FieldTypes[column.ColumnName] = (int) column.ExtendedProperties["HmiFieldTypeID"];
					dataColumns[column.ColumnName] = column;
				}
			}
		}

		private DataTable[] GetDependantTables(DataTable dt)
		{
			IList dependants = new ArrayList();

			DataSet ds = dt.DataSet;
			if (ds != null)
			{
				DataRelationCollection relations = ds.Relations;

				int index = ds.Tables.IndexOf(dt);
				// Only tables after this one in the data set are checked, so a child table must be
				// added after its parent to be found.
				for (int i = index + 1; i < ds.Tables.Count; i++)
				{
					// Relations are looked up by the name "Parent_Child"; a relation named any
					// other way is not seen here.
					DataRelation relation = relations[string.Format(CultureInfo.InvariantCulture, "{0}_{1}",
					                                                dt.TableName, ds.Tables[i].TableName)];
					
					if (relation != null)
					{
						dependants.Add(ds.Tables[i]);
					}
				}
			}

			DataTable[] array = new DataTable[dependants.Count];
			dependants.CopyTo(array, 0);
			return array;
		}
		#endregion

		#region MemberVariables
		private int filterItemID;
		private DataTable dataTable;
		private DataView dataView;

		#region Properties
		/// <summary>
		/// Gets the filter item ID.
		/// </summary>
		/// <value>The filter item ID.</value>
		private int FilterItemID
		{
			get { return filterItemID; }
		}
		#endregion
		#endregion

    /// <summary>
    /// A convenience reference to a "null" ICollectionFieldListManager for use when a collection
    /// manager is used but not actually going to be called upon to do much (yet).
    /// </summary>
    public static ICollectionFieldListManager NullCollectionFieldListManager =
      new NullCollectionFieldListManager();
	}
	#endregion

	#region NullCollectionFieldListManager

  /// <summary>
  /// A placeholder manager over an empty, unattached table; creating or looking up a field on it
  /// always throws.
  /// </summary>
  internal class NullCollectionFieldListManager : InMemoryCollectionFieldListManagerBase
  {
    #region Construction

    internal NullCollectionFieldListManager () 
      : base (null, null, new DataTable ())
    {
    }

    #endregion

    #region Non-Operational Implementations

    protected override IField NewField (IFieldType attributeType) { throw new NotSupportedException (); }
    protected override IFieldType FieldType (string name) { throw new NotSupportedException(); }

    #endregion
  }

	#endregion
}
