/*
 * Builds SQLite query text that lists the items of one collection field for the domain elements
 * selected by the parent data table, the child type IDs and an alternative criterion.
 * SelectFilteredCrossCollectionQueryText resets the field-name-to-column map, then either builds
 * an unfiltered, unsorted query itself or hands off to the inherited
 * SelectFilteredElementIDsQueryText. AddGlobalSelectClauseQueryText opens an outer SELECT over the
 * collection table and an inner derived table, which AddSortQueryText closes as DataTable and
 * joins back on element and alternative IDs. Sub-collection criteria gather in a shared builder
 * during the select and where steps, and AddSortQueryText spends them, so it must run after those
 * steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite
{
	public class SqliteFilterContextAlternativeCrossCollectionSQLGenerator : SqliteFilterContextDomainElementSQLGenerator
	{
		#region Fields

		/// <summary>
		/// Defaults to true; while true, the outer select also returns DataTable.ElementID at
		/// column 1.
		/// </summary>
		private bool m_shouldReturnElementID = true;

		private BulkOperationType m_bulkOperationType;
		private IDomainElementFieldType m_collectionFieldType;
		private string m_collectionTableName;
		private string m_parentDataTableName;
		private int m_collectionAlternativeID;
		private StringBuilder m_subCollectionFieldFilterCriteria;
		/// <summary>
		/// Refers to the dictionary handed out by SelectFilteredCrossCollectionQueryText, so the
		/// overridden AddGlobalSelectClauseQueryText can fill it; it stays null until that method
		/// has run.
		/// </summary>
		private IDictionary<string, int> m_fieldNameToFieldIndexMap;

		#endregion //Fields

		#region Constructors

		/// <summary>
		/// Only stores its arguments; the child type IDs and the alternative-parent delegate go to
		/// the base, and no query text is built here.
		/// </summary>
		public SqliteFilterContextAlternativeCrossCollectionSQLGenerator(
			string parentDataTableName,
			string collectionTableName,
			BulkOperationType bulkOperationType,
			IDomainElementFieldType collectionFieldType,
			HmIDCollection childDomainElementTypeIDs,
			int collectionAlternativeID,
			SqliteLibrary.GetAlternativeParentIDsDelegate getAlternativeParentIDsDelegate) :
			base("HMIDomainElement", null, "DomainElementID", childDomainElementTypeIDs, getAlternativeParentIDsDelegate)
		{
			m_bulkOperationType = bulkOperationType;
			m_collectionFieldType = collectionFieldType;
			m_collectionTableName = collectionTableName;
			m_parentDataTableName = parentDataTableName;
			m_collectionAlternativeID = collectionAlternativeID;
		}

		#endregion //Constructors

		#region Methods

		/// <summary>
		/// A new map is made on every call, so the Add calls in AddGlobalSelectClauseQueryText
		/// start from an empty dictionary. The short path runs only when both sorts and filters are
		/// null or empty; a sort alone or a filter alone takes the inherited path.
		/// </summary>
		public string SelectFilteredCrossCollectionQueryText(
			SortContextCollection sortContexts,
			FilterContextCollection filterContexts,
			out IDictionary<string, int> fieldNameToFieldIndexMap)
		{
			fieldNameToFieldIndexMap = new Dictionary<string, int>();
			m_fieldNameToFieldIndexMap = fieldNameToFieldIndexMap;
			if (sortContexts == null || sortContexts.Count == 0)
			{
				if (filterContexts == null || filterContexts.IsEmpty)
				{
					return SelectCrossCollectionQueryTextNoFilterOrSort();
				}
			}

			return SelectFilteredElementIDsQueryText(sortContexts, filterContexts);
		}

		#endregion //Methods

		#region Properties

		public bool ShouldReturnElementID
		{
			get { return m_shouldReturnElementID; }
			set { m_shouldReturnElementID = value; }
		}

		#endregion  //Properties

		#region Protected Methods

		protected string SelectCrossCollectionQueryTextNoFilterOrSort()
		{
			StringBuilder sb = new StringBuilder();
			const string tableAlias = "CollectionDataTable";

			// Passing empty collections means the sort loop adds no columns, so the derived table
			// selects only ElementID and AlternativeID.
			AddGlobalSelectClauseQueryText(sb, new SortContextCollection(), new FilterContextCollection());
			sb.Append(string.Format(CultureInfo.InvariantCulture, "({0}) AS {1} ", SelectFilteredElementIDsQueryTextBasic(new SortContextCollection(), new FilterContextCollection(), true), tableAlias));
			// With a null sort collection, AddSortQueryText ends the text with "ORDER BY ItemID".
			AddSortQueryText(null, null, sb);
			// The "(SELECT {0}.ElementID,{0}.AlternativeID" text was appended literally rather
			// than formatted, so every "{0}" left in the builder becomes the CollectionDataTable
			// alias here.
			sb.Replace("{0}", tableAlias);

			return sb.ToString();
		}

		protected override void AddSelectClauseQueryText(
			FilterContextCollection filterContextCollection,
			SortContextCollection sortContextCollection,
			StringBuilder sb,
			bool isMainRelation)
		{
			// For the main relation, the element key is aliased ElementID and
			// HMIAlternative.AlternativeID is added, which are the two columns the outer derived
			// table reads as {0}.ElementID and {0}.AlternativeID.
			if (isMainRelation)
			{
				sb.Append(string.Format(
					CultureInfo.InvariantCulture,
					@"SELECT {0}.{1} AS ElementID, HMIAlternative.AlternativeID, ",
					ModelingElementTypeTableName, KeyFieldName));

				AddSelectClauseQueryTextBasic(filterContextCollection, sortContextCollection, sb);
			}
			else
			{
				base.AddSelectClauseQueryText(filterContextCollection, sortContextCollection, sb, isMainRelation);
			}
		}

		protected override void AddDefaultTablesToFromClause(
			StringBuilder fromClause,
			StringBuilder whereClause,
			IDictionary<string, bool> tableSet,
			FilterContextCollection filterContexts,
			SortContextCollection sortContexts,
			bool isMainRelation)
		{
			// HMIDomainElement and HMIAlternative are added only if they are not already listed,
			// but the parent data table is always added. Because tableSet.Add throws on an
			// existing key, the parent table must not already be in tableSet.
			if (isMainRelation)
			{
				if (!tableSet.ContainsKey("HMIDomainElement"))
				{
					fromClause.Append("HMIDomainElement");
					fromClause.Append(',');
					tableSet.Add("HMIDomainElement", true);
				}
				if (!tableSet.ContainsKey("HMIAlternative"))
				{
					fromClause.Append("HMIAlternative");
					fromClause.Append(',');
					tableSet.Add("HMIAlternative", true);
				}

				fromClause.Append(ParentDataTableName);
				fromClause.Append(',');
				tableSet.Add(ParentDataTableName, true);

				// Joins parent rows to their element and alternative, skips deleted and prototype
				// elements, and leaves the type-ID test open for the comparison that follows.
				whereClause.Append(string.Format(
					CultureInfo.InvariantCulture,
					"{0}.DomainElementID = HMIDomainElement.DomainElementID AND {0}.AlternativeID = HMIAlternative.AlternativeID AND HMIDomainElement.IsDeleted = {1} AND HMIDomainElement.IsPrototype = {1} AND HMIDomainElement.DomainElementTypeID ",
					ParentDataTableName, SqliteLibrary.FalseKeyword));
				// Exactly one type ID gives "= id"; any other count, zero included, gives "IN
				// (csv)".
				if (ChildDomainElementTypeIDs.Count == 1)
				{
					whereClause.Append('=');
					whereClause.Append(ChildDomainElementTypeIDs[0]);
				}
				else
				{
					whereClause.Append("IN (");
					whereClause.Append(StringLibrary.ToCsv(ChildDomainElementTypeIDs));
					whereClause.Append(')');
				}

				// The text ends in "AND " so that later criteria can be appended directly.
				whereClause.Append(string.Format(
					CultureInfo.InvariantCulture,
					" AND HMIAlternative.AlternativeID {0} AND ",
					SqliteLibrary.GetWhereAlternativeCriterion(GetAlternativeParentIDs, CollectionAlternativeID)));
			}
			else
			{
				base.AddDefaultTablesToFromClause(fromClause, whereClause, tableSet, filterContexts, sortContexts, isMainRelation);
			}
		}

		protected override void AddGlobalSelectClauseQueryText(
			StringBuilder sb,
			SortContextCollection sortContextCollection,
			FilterContextCollection filterContextCollection)
		{
			// fieldIndex follows the column position in the outer SELECT. For example, with
			// ElementID returned and bulk fields A (text), B (long binary) and C, the text is
			// "SELECT DISTINCT ItemID,DataTable.ElementID,A,C" and the map is ItemID 0, ElementID
			// 1, A 2, C 3.
			int fieldIndex = 0;
			sb.Append("SELECT DISTINCT ItemID,");
			m_fieldNameToFieldIndexMap.Add("ItemID", fieldIndex++);
			if (ShouldReturnElementID)
			{
				sb.Append("DataTable.ElementID,");
				m_fieldNameToFieldIndexMap.Add("ElementID", fieldIndex++);
			}

			if (IsInBulkLoadMode)
			{
				// Add collection fields here, otherwise it's easier to add them in the filtered element ids query
				foreach (IFieldType collectionFieldType in CollectionFieldType.CollectionFieldTypes())
				{
					if (collectionFieldType.FieldDataType() != FieldDataType.LongBinary)
					{
						string fieldName = collectionFieldType.Name;
						sb.Append(fieldName);
						sb.Append(',');
						m_fieldNameToFieldIndexMap.Add(fieldName, fieldIndex++);
					}
				}
			}

			// Drops the comma after the last selected column.
			sb.Remove(sb.Length - 1, 1);

			sb.Append(" FROM ");

			IDictionary<string, bool> addedTables = new Dictionary<string, bool>();
			sb.Append(m_collectionTableName);
			sb.Append(',');
			addedTables.Add(m_collectionTableName, true);
			// Each enumerated collection member field among the merged filter and sort fields that
			// lives in its own data table adds that table to FROM once. It also adds "coll.ItemID
			// = table.DomainElementID AND " to the sub-collection criteria, which AddSortQueryText
			// places after the DataTable join.
			foreach (KeyValuePair<IField, int> fieldPair in GetMergedFields(filterContextCollection, sortContextCollection))
			{
				IDomainField domainField = fieldPair.Key as IDomainField;
				if (domainField != null && domainField.FieldType.IsCollectionMemberField && domainField.FieldType.IsEnumeratedMemberField)
				{
					IDataField dataField = domainField as IDataField;
					if (dataField != null)
					{
						string tableName = dataField.TableName;
						if (!addedTables.ContainsKey(tableName))
						{
							sb.Append(tableName);
							sb.Append(',');
							addedTables.Add(tableName, true);

							//This will end up in the MainWhere.
							SubCollectionFieldFilterCriteria.Append(string.Format(
								CultureInfo.InvariantCulture,
								"{0}.ItemID = {1}.DomainElementID AND ",
								m_collectionTableName,
								tableName));
						}
					}
				}
			}

			//add inner-join
			sb.Append("(SELECT {0}.ElementID,{0}.AlternativeID,");

			// Non-collection sort fields are selected inside the derived table so the outer ORDER
			// BY can qualify them with DataTable. Label becomes SmartLabel when smart labels are
			// on, and ElementID is skipped because it is already selected.
			if (sortContextCollection != null && sortContextCollection.Count > 0)
			{
				foreach (SortContext sortContext in sortContextCollection)
				{
					IDomainField domainField = sortContext.Field as IDomainField;
					if (domainField != null)
					{
						if (!domainField.FieldType.IsCollectionMemberField)
						{
							if (sortContextCollection.UseSmartLabels && domainField.Name == "Label")
							{
								sb.Append("SmartLabel");
								sb.Append(',');
							}
							else if (domainField.Name != "ElementID")
							{
								sb.Append(domainField.Name);
								sb.Append(',');
							}
						}
					}
				}
			}

			// Removes the comma after the last column; with no sort columns, that is the comma
			// after {0}.AlternativeID.
			sb.Remove(sb.Length - 1, 1);
			sb.Append(" FROM ");
		}

		protected override bool IncludeModelingElementTableInFromClause(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, bool isMainRelation)
		{
			// For the main relation, AddDefaultTablesToFromClause already lists HMIDomainElement,
			// so the table is not added again here.
			if (isMainRelation)
			{
				return false;
			}

			return base.IncludeModelingElementTableInFromClause(filterContextCollection, sortContextCollection, isMainRelation);
		}

		protected override void GetFilteredWhereClause(
			FilterContextCollection filterContextCollection,
			SortContextCollection sortContextCollection,
			string elementIDFieldName,
			bool isMainRelation,
			StringBuilder requiredWhereSQL,
			StringBuilder filterCriteriaSQL)
		{
			// For the main relation, only the basic filter criteria are written, and
			// requiredWhereSQL is left untouched.
			if (isMainRelation)
			{
				filterCriteriaSQL.Append(GetFilteredWhereClauseBasic(filterContextCollection, sortContextCollection, elementIDFieldName));
			}
			else
			{
				base.GetFilteredWhereClause(filterContextCollection, sortContextCollection, elementIDFieldName, isMainRelation, requiredWhereSQL, filterCriteriaSQL);
			}
		}

		protected override IEnumerable<KeyValuePair<int, IDictionary<int, FilterContextCollection>>> GetOrderedFilterContexts(IDictionary<int, IDictionary<int, FilterContextCollection>> map)
		{
			// Puts the collection's alternative type first. If the map lacks it, an entry with key
			// 0 and an empty filter collection is added to the caller's map, so the first pair
			// always exists. As an iterator, the method changes the map only once enumeration
			// starts. Example: keys {5, 9} with type 9 yield 9 then 5; keys {5} gain 9, then yield
			// 9 then 5.
			int collectionAlternativeTypeID = CollectionFieldType.AlternativeType.Id;
			if (!map.ContainsKey(collectionAlternativeTypeID))
			{
				IDictionary<int, FilterContextCollection> dummy = new Dictionary<int, FilterContextCollection>(1);
				dummy.Add(0, new FilterContextCollection());
				map.Add(collectionAlternativeTypeID, dummy);
			}

			yield return new KeyValuePair<int, IDictionary<int, FilterContextCollection>>(collectionAlternativeTypeID, map[collectionAlternativeTypeID]);

			foreach (KeyValuePair<int, IDictionary<int, FilterContextCollection>> pair in map)
			{
				if (pair.Key != collectionAlternativeTypeID)
				{
					yield return pair;
				}
			}
		}

		// We have to override this to handle collection fields
		protected override KeyValuePair<int, int> GetFieldInfo(IField field)
		{
			KeyValuePair<int, int> keyValuePair = base.GetFieldInfo(field);
			// When the base reports key 0 for a domain field that is a collection member, that
			// field must belong to this generator's collection (compared by name) or
			// NotSupportedException is thrown. The key then becomes the collection alternative
			// type ID, the same ID GetOrderedFilterContexts yields first, and the base's value is
			// kept.
			if (keyValuePair.Key == 0)
			{
				if (field is IDomainField) // domain field filter
				{
					IDomainField domainField = (IDomainField)field;
					if (domainField.FieldType.IsCollectionMemberField)
					{
						if (domainField.FieldType.ParentCollectionFieldType.Name != CollectionFieldType.Name)
						{
							throw new NotSupportedException();
						}

						keyValuePair = new KeyValuePair<int, int>(CollectionFieldType.AlternativeType.Id, keyValuePair.Value);
					}
				}
			}

			return keyValuePair;
		}

		protected override void AddGlobalWhereQueryText(
			FilterContextCollection filterContextCollection,
			StringBuilder sb,
			bool globalWhereAdded,
			string relationName,
			string keyFieldName)
		{
			// Without additional filter SQL and its field map, the base writes the global where
			// text. Then each filter on a collection member field is passed to
			// GetFilteredWhereCriterion, which writes into the sub-collection builder.
			if (filterContextCollection == null ||
				string.IsNullOrEmpty(filterContextCollection.AdditionalFilterSQL) ||
				filterContextCollection.AdditionalFilterStringToFieldsMap == null ||
				filterContextCollection.AdditionalFilterStringToFieldsMap.Count == 0)
			{
				base.AddGlobalWhereQueryText(filterContextCollection, sb, globalWhereAdded, relationName, keyFieldName);

				foreach (IFilterContext fc in filterContextCollection)
				{
					IDomainField df = fc.Field as IDomainField;
					if (df != null)
					{
						if (df.FieldType.IsCollectionMemberField)
						{
							GetFilteredWhereCriterion(fc, SubCollectionFieldFilterCriteria, filterContextCollection.UseSmartLabels, KeyFieldName);
						}
					}
				}
			}
			else
			{
				// All sub-collection fields are handled the same whether or not the additionalFilter has been populated
				IDictionaryEnumerator dictEnum = filterContextCollection.AdditionalFilterStringToFieldsMap.GetEnumerator();

				// In this branch the base is not called. The first mapped collection member field
				// whose name occurs anywhere in AdditionalFilterSQL (a plain substring test)
				// causes the whole additional SQL plus " AND " to be added once; if no field
				// matches, nothing is added.
				while (dictEnum.MoveNext())
				{
					IDomainField df = dictEnum.Value as IDomainField;
					if (df != null && df.FieldType.IsCollectionMemberField && filterContextCollection.AdditionalFilterSQL.IndexOf(df.Name) != -1)
					{
						SubCollectionFieldFilterCriteria.Append(filterContextCollection.AdditionalFilterSQL);
						SubCollectionFieldFilterCriteria.Append(" AND ");

						return;
					}
				}
			}
		}

		protected override void AddSortQueryText(SortContextCollection sortContextCollection, GetRelationNameDelegate getRelationName, StringBuilder sb)
		{
			// Closes the derived table opened in AddGlobalSelectClauseQueryText and joins it back
			// to the collection table on element and alternative ID.
			sb.Append(string.Format(
				CultureInfo.InvariantCulture,
				") AS DataTable WHERE {0}.DomainElementID = DataTable.ElementID AND {0}.AlternativeID = DataTable.AlternativeID ",
				CollectionTableName));

			if (SubCollectionFieldFilterCriteria.Length > 0)
			{
				// Every piece of the sub-collection criteria ends in "AND ", so dropping four
				// characters removes only the last one; for example, "C.ItemID = T.DomainElementID
				// AND " becomes "C.ItemID = T.DomainElementID ". This trims the shared builder
				// itself.
				SubCollectionFieldFilterCriteria.Remove(SubCollectionFieldFilterCriteria.Length - 4, 4);

				sb.Append("AND ");
				sb.Append(SubCollectionFieldFilterCriteria);
				sb.Append(' ');
			}

			// Collection member sort fields are qualified with their own data table, or with the
			// collection table if they are not data fields; all other fields use DataTable, where
			// AddGlobalSelectClauseQueryText selected them.
			base.AddSortQueryText(
				sortContextCollection,
				delegate(IField field)
					{
						return field is IDomainField && ((IDomainField)field).FieldType.IsCollectionMemberField ? 
							(field is IDataField ? ((IDataField)field).TableName : m_collectionTableName) : "DataTable";
					},
				sb);

			// ItemID is the final ordering key: it starts ORDER BY when there are no sort
			// contexts, and otherwise follows a comma.
			if (sortContextCollection == null || sortContextCollection.Count == 0)
				sb.Append("ORDER BY ");
			else
				sb.Append(',');

			sb.Append("ItemID");
		}

		#endregion //Protected Methods

		#region Protected Properties

		protected IDomainElementFieldType CollectionFieldType
		{
			get { return m_collectionFieldType; }
		}

		/// <summary>
		/// Only BulkOperationType.Load counts; in that mode the outer select also returns the
		/// collection's non-long-binary columns.
		/// </summary>
		protected bool IsInBulkLoadMode
		{
			get
			{
				return m_bulkOperationType == BulkOperationType.Load;
			}
		}

		protected string ParentDataTableName
		{
			get { return m_parentDataTableName; }
		}

		protected string CollectionTableName
		{
			get { return m_collectionTableName; }
		}

		protected int CollectionAlternativeID
		{
			get { return m_collectionAlternativeID; }
		}

		/// <summary>
		/// Created on first use and kept for the life of the instance, so text added by one step is
		/// still there when AddSortQueryText reads it.
		/// </summary>
		protected StringBuilder SubCollectionFieldFilterCriteria
		{
			get
			{
				if (m_subCollectionFieldFilterCriteria == null)
				{
					m_subCollectionFieldFilterCriteria = new StringBuilder();
				}

				return m_subCollectionFieldFilterCriteria;
			}
		}

		#endregion //Protected Properties
	}
}
