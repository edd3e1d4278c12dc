/*
 * Builds one SQLite SELECT that returns a collection table's rows joined to their owning elements,
 * with an optional element ID column, bulk-load columns and sort columns.
 * SelectFilteredCrossCollectionQueryText writes the select and FROM text into one builder, while
 * the where text collects in a second builder that starts with "WHERE " and is appended after the
 * FROM list; the ordering comes last. The returned field-name-to-column map is built alongside the
 * select list, so each index matches a column position.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite
{
	public class SqliteFilterContextCrossCollectionSQLGenerator : SqliteFilterContextSQLGenerator
	{
		#region Fields

		private bool m_returnElementID = true;

		private BulkOperationType m_bulkOperationType;
		private IFieldType m_collectionFieldType;
		private string m_collectionTableName;

		#endregion //Fields
		#region Constructors

		public SqliteFilterContextCrossCollectionSQLGenerator(
			string modelingElementTypeTableName,
			string keyFieldName,
			string collectionTableName,
			BulkOperationType bulkOperationType,
			IFieldType collectionFieldType) :
			base(modelingElementTypeTableName, null, keyFieldName)
		{
			m_bulkOperationType = bulkOperationType;
			m_collectionFieldType = collectionFieldType;
			m_collectionTableName = collectionTableName;
		}

		#endregion  //Constructors
		#region Methods

		public virtual string SelectFilteredCrossCollectionQueryText(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection, out IDictionary<string, int> fieldNameToFieldIndexMap)
		{
			StringBuilder sb = new StringBuilder();
			InitializeContextObjects(ref sortContextCollection, ref filterContextCollection);
			AddCrossCollectionSelectClauseQueryText(sortContextCollection, sb, out fieldNameToFieldIndexMap);

			// Where text is kept apart so AddFromClauseQueryText can write table names and join
			// criteria at the same time, and the two still land in the right order.
			StringBuilder headerSB = new StringBuilder();
			headerSB.Append("WHERE ");
			AddFromClauseQueryText(sortContextCollection, filterContextCollection, sb, headerSB, true); 

			AddGlobalWhereQueryText(filterContextCollection, headerSB, true, ModelingElementTypeTableName, KeyFieldName);
			sb.Append(headerSB);
			// Label is sorted through HMIModelingElement; every other sort field is qualified with
			// the collection table.
			AddSortQueryText(sortContextCollection, delegate(IField field) { return field.Name == "Label" ? "HMIModelingElement" : CollectionTableName; }, sb);

			return sb.ToString();
		}

		#endregion  //Methods
		#region Properties

		public bool ShouldReturnElementID
		{
			get
			{
				return m_returnElementID;
			}//get
			set
			{
				m_returnElementID = value;
			}//set
		}

		#endregion  //Properties

		#region Protected Methods

		protected override void AddGlobalWhereQueryText(
			FilterContextCollection filterContextCollection,
			StringBuilder sb,
			bool globalWhereAdded,
			string relationName,
			string keyFieldName)
		{
			// Filter criteria go straight into the where builder. The four characters removed next
			// are the trailing "AND ", so the text before this point must end in exactly that
			// before the base adds its global where text.
			AddWhereClauseQueryText(filterContextCollection, null, sb, sb, true);
			sb.Remove(sb.Length - 4, 4); //trim the 'and~
			
			base.AddGlobalWhereQueryText(filterContextCollection, sb, globalWhereAdded, relationName, keyFieldName);
		}

		protected void AddCrossCollectionSelectClauseQueryText(SortContextCollection sortContexts, StringBuilder sb, out IDictionary<string, int> fieldNameToFieldIndexMap)
		{
			sb.Append("SELECT ItemID,");

			if (ShouldReturnElementID)
			{
				sb.Append(
					string.Format(
					CultureInfo.InvariantCulture,
					"{0}.{1} AS {2},",
					ModelingElementTypeTableName, KeyFieldName, "ElementID"));
			}

			fieldNameToFieldIndexMap = new Dictionary<string, int>();
			fieldNameToFieldIndexMap.Add("ItemID", 0);
			// ElementID is mapped to index 1 only when it is selected, so later fields keep
			// their real column positions.
			if (ShouldReturnElementID)
				fieldNameToFieldIndexMap.Add("ElementID", 1);

			// Bulk and sort columns take map.Count as their index, which is the next column
			// position. Example: with ElementID shown, bulk fields A (text), BCount (real) and C
			// (long binary), and a sort on Label, the text is "SELECT ItemID,T.K AS
			// ElementID,A,Label " and the map is ItemID 0, ElementID 1, A 2, Label 3.
			if (IsInBulkLoadMode)
			{
				foreach (IFieldType fieldType in CollectionFieldType.CollectionFieldTypes())
				{
					// A collection inside the rows (a storm's depths) has no column: it is read on demand.
					if (fieldType.FieldDataType() != FieldDataType.LongBinary && fieldType.FieldDataType() != FieldDataType.Collection)
					{
						if (fieldType.FieldDataType() != FieldDataType.Real || !fieldType.Name.EndsWith("Count"))
						{
							// Do not include element count fields since they would be overwritten in ElementCollection.LoadData()
							if (!fieldType.IsEnumeratedMemberField || fieldType.IsSharedEnumeratedMemberField)
							{
								// Only fields that are not enumerated members, or are shared
								// enumerated members, reach this point.
								string fieldName = fieldType.Name;
								sb.Append(fieldName);
								sb.Append(',');
								fieldNameToFieldIndexMap.Add(fieldName, fieldNameToFieldIndexMap.Count);
							}
						}
					}
				}
			}

			if (sortContexts != null && sortContexts.Count > 0)
			{
				foreach (SortContext sortContext in sortContexts)
				{
					string fieldName = sortContext.Field.Name;
					// Sort fields already selected, such as ItemID or a bulk column, are not added
					// twice, which keeps every name in the map unique.
					if (!fieldNameToFieldIndexMap.ContainsKey(fieldName))
					{
						sb.Append(sortContext.Field.Name);
						sb.Append(',');
						fieldNameToFieldIndexMap.Add(fieldName, fieldNameToFieldIndexMap.Count);
					}
				}
			}

			// Drops the last comma and leaves a space before the text that follows.
			sb.Remove(sb.Length - 1, 1);
			sb.Append(' ');
		}

		protected override void AddDefaultTablesToFromClause(
			StringBuilder fromClause,
			StringBuilder whereClause,
			IDictionary<string, bool> tableSet,
			FilterContextCollection filterContexts,
			SortContextCollection sortContexts,
			bool isMainRelation)
		{
			// The collection table is added whatever isMainRelation is, and tableSet.Add throws if
			// it is already listed. The where text joins on the shared key, excludes deleted
			// elements, and ends in "AND ".
			fromClause.Append(CollectionTableName);
			fromClause.Append(',');

			whereClause.Append(string.Format(
				CultureInfo.InvariantCulture,
				"{0}.{1} = {2}.{1} AND {0}.IsDeleted = {3} AND ",
				ModelingElementTypeTableName, KeyFieldName, CollectionTableName, SqliteLibrary.FalseKeyword));

			tableSet.Add(CollectionTableName, true);
		}

		protected override bool ShouldProcessFilterContext(IFilterContext fc)
		{
			// Only filters on domain fields are processed; null contexts and other field kinds are
			// skipped.
			if (fc == null)
				return false;

			return fc.Field is IDomainField;
		}

		#endregion  //Protected Methods

		#region Protected Properties

		protected IFieldType CollectionFieldType
		{
			get { return m_collectionFieldType; }
		}

		protected bool IsInBulkLoadMode
		{
			get
			{
				return m_bulkOperationType == BulkOperationType.Load;
			}
		}

		protected string CollectionTableName
		{
			get { return m_collectionTableName; }
		}

		#endregion  //Protected Properties
	}//class
}//ns
