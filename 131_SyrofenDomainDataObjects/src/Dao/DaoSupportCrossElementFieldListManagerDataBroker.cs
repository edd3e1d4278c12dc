/*
 * Builds Access-style SQL for the list of collection rows that belong to support elements of one
 * type. The collection table name comes from the support element type name and the collection
 * field name. Queries join HMIModelingElement, HMISupportElement and that table, and are limited
 * to rows in data set 1 that are neither deleted nor prototypes. Select, clear, update and
 * statistics text share the same FROM and WHERE helpers, with the caller's filter contexts added
 * to the WHERE clause. The type name is looked up once in the constructor and kept for building
 * table names.
 */
using System;
using System.Globalization;
using System.Text;

using Syrofen.Support.Support;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.User;

namespace Syrofen.Domain.DataObjects.Dao
{
	public class DaoSupportCrossElementFieldListManagerDataBroker : DaoCrossElementFieldListManagerDataBrokerBase
	{
		/// <summary>
		/// The count field type passed to the base class is the sibling field named after the
		/// collection with "Count" appended; for example, a collection named Items uses ItemsCount.
		/// </summary>
		public DaoSupportCrossElementFieldListManagerDataBroker(
			int supportElementTypeID,
			ISupportElementFieldType collFieldType,
			IDaoDataConnection dataConnection)
			: base(
				dataConnection, 
				collFieldType, 
				collFieldType.SupportElementType.FieldType(string.Format("{0}Count",collFieldType.Name)))
		{
			this.supportElementTypeID = supportElementTypeID;
			this.supportElementTypeName = DataConnection.SupportElementTypeDataBroker.GetName(supportElementTypeID);
		}

		#region DaoCrossElementFieldListManagerDataBroker Members

		protected override string EnumTableFieldIDName
		{
			get
			{
				return "SupportElementID";
			}
		}

		protected override IModelingElementManagerDataBroker ModelingElementManagerDataBroker
		{
			get
			{
				return DataConnection.SupportElementManagerDataBroker(supportElementTypeID);
			}
		}

		protected override string BulkUpdateCachedCountSQLHeader
		{
			get
			{
				return string.Format (CultureInfo.InvariantCulture,
					"PARAMETERS [@DeleteCount] Long; " + 
							"UPDATE {0} SET {0}.{1} = {0}.{1} - [@DeleteCount] WHERE {0}.SupportElementID IN (",
					DataConnection.SupportElementFieldTypeDataBroker.GetTableName(CollectionCountFieldType.Id),
					CollectionCountFieldType.Name);
			}
		}

		/// <summary>
		/// Sets DomainDataSetID to the constant 1, the same value that NewCrossElementRecordset
		/// uses.
		/// </summary>
		protected override void AssignStatisticsQueryParameters(DaoQueryDef query)
		{
			query.SetParameterValue("[@DomainDataSetID]", 1);
		}

		/// <summary>
		/// A field is a sub-enumerated field when it has a nonzero enumerated member parent ID.
		/// </summary>
		protected override bool IsSubEnumeratedField(int fieldTypeId)
		{
			return DataConnection.SupportElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(fieldTypeId) != 0;
		}

		protected override DaoRecordset NewCollectionTable()
		{
			string nameForCollTable = DaoSupportElementFieldTypeDataBrokerBase.GetCollectionAttributeTableName(supportElementTypeName, CollectionFieldType.Name);
			return OpenTable(nameForCollTable);
		}

		protected override DaoRecordset NewCrossElementRecordset()
		{
			// The query object is disposed on leaving the using block, after the recordset has
			// been opened from it.
			using (DaoQueryDef query = NewQuery(GetCrossElementFieldQueryText(CollectionFieldType.CollectionFieldTypes(), ActiveSortContexts, false, ActiveFilterContexts)))
			{
                query.SetParameterValue("[@DomainDataSetID]", 1);

                return query.OpenRecordset(RecordsetType);
			}
		}

		/// <summary>
		/// Opens the table named after the field's enumerated member parent.
		/// </summary>
		protected override DaoRecordset EnumTableForBasic(int fieldTypeId)
		{
			int subAttributeParentID = DataConnection.SupportElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(fieldTypeId);

			return OpenTable(DataConnection.SupportElementEnumeratedTypeMemberDataBroker.GetName(subAttributeParentID));
		}

		protected override string GetSelectStatisticValuesQueryTextFromAndWhereCause(int fieldTypeId, string fieldName)
		{
			string collTableName = DaoSupportElementFieldTypeDataBrokerBase.GetCollectionAttributeTableName(
				supportElementTypeName,
				CollectionFieldType.Name);
			
			// Calculate the filter statement
			StringBuilder queryBuilder = new StringBuilder();
			queryBuilder.Append(GetCrossElementFieldFromClauseQueryText(collTableName));
			queryBuilder.Append(" WHERE ");
			queryBuilder.Append(GetWhereClauseQueryText(ActiveFilterContexts));

			return queryBuilder.ToString();
		}

		protected override string ClearQueryText(FieldTypeCollection fieldTypes, SortContextCollection sortContexts, FilterContextCollection filterContexts)
		{
			string collTableName = DaoSupportElementFieldTypeDataBrokerBase.GetCollectionAttributeTableName(
				supportElementTypeName,
				CollectionFieldType.Name);

			// The FROM clause is the parenthesized join, so the delete is applied through the join
			// and filtered by the same WHERE clause as the select.
			return string.Format(CultureInfo.InvariantCulture, 
				"DELETE FROM {0} WHERE {1}", 
				GetCrossElementFieldFromClauseQueryText(collTableName), 
				GetWhereClauseQueryText(filterContexts));
		}

		protected override string GetCrossElementFieldQueryText(FieldTypeCollection fieldTypes, SortContextCollection sortContexts, bool addSortFieldsToSelectClause, FilterContextCollection filterContexts)
		{
			string collTableName = DaoSupportElementFieldTypeDataBrokerBase.GetCollectionAttributeTableName(
				supportElementTypeName,
				CollectionFieldType.Name);

			return string.Format (CultureInfo.InvariantCulture,
				"{0} FROM {1} WHERE {2} ORDER BY {3}", 
				GetCrossElementFieldSelectClauseQueryText(fieldTypes, collTableName), 
				GetCrossElementFieldFromClauseQueryText(collTableName), 
				GetWhereClauseQueryText(filterContexts), 
				GetOrderByClauseQueryText(sortContexts));
		}

		/// <summary>
		/// Extra columns are added only during a bulk insert. Binary fields, integer fields whose
		/// names end in "Count", and unshared enumerated member fields are skipped. The trailing ",
		/// " is trimmed: fields A and B on table T give ", T.A, T.B". If every field is skipped,
		/// only the leading ", " is removed. Outside a bulk insert the select returns ElementID and
		/// ItemID only.
		/// </summary>
		protected string GetCrossElementFieldSelectClauseQueryText(FieldTypeCollection fieldTypes, string collTableName)
		{
			StringBuilder fieldNameBuilder = new StringBuilder();
			if (DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState == BulkOperationType.Insert)
			{
				fieldNameBuilder.Append(", ");
				for (int i = 0; i < fieldTypes.Count; i++)
				{
					if (fieldTypes[i].FieldDataType() == FieldDataType.LongBinary)
					{
						continue;	// Can't convert field to string
					}

					if (fieldTypes[i].FieldDataType() == FieldDataType.Integer && fieldTypes[i].Name.EndsWith("Count"))
					{
						continue;
					}

					if (fieldTypes[i].IsEnumeratedMemberField && !fieldTypes[i].IsSharedEnumeratedMemberField)
					{
						continue;
					}

					fieldNameBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.{1}, ",
						collTableName, fieldTypes[i].Name));
				}

				fieldNameBuilder.Remove(fieldNameBuilder.Length - 2, 2);
			}			

			// Calculate the field statement
			return string.Format(CultureInfo.InvariantCulture,
				"PARAMETERS [@DomainDataSetID] Long; " + 
						"SELECT HMIModelingElement.ElementID AS {0}, ItemID {1}", 
				"ElementID", 
				fieldNameBuilder);
		}

		/// <summary>
		/// Always starts with the data set, not-deleted and non-prototype conditions, then adds the
		/// filter clause, any extra SQL and an ID list. For example, IdsToFilter 3 and 8 add " AND
		/// HMISupportElement.SupportElementID IN (3,8) ". The list is added only when it is not
		/// empty, because an empty IN list would not parse.
		/// </summary>
		protected string GetWhereClauseQueryText(FilterContextCollection filterContextCollection)
		{
			StringBuilder filterQueryBuilder = new StringBuilder();
			filterQueryBuilder.Append("HMIModelingElement.DomainDataSetID=[@DomainDataSetID] AND HMIModelingElement.IsDeleted = False " + 
									   "AND HMISupportElement.IsPrototype = False ");

			if (filterContextCollection != null)
			{
				filterQueryBuilder.Append(DaoDataLibrary.GetFilteredWhereClause(filterContextCollection, "SupportElementID"));

				if (filterContextCollection.AdditionalFilterSQL != null)
				{
					filterQueryBuilder.Append(" AND ");
					filterQueryBuilder.Append(filterContextCollection.AdditionalFilterSQL);
				}

			}

			if (filterContextCollection != null && filterContextCollection.IdsToFilter != null && filterContextCollection.IdsToFilter.Count > 0)
			{
                filterQueryBuilder.Append(" AND HMISupportElement.SupportElementID IN (");
                foreach (int selementID in filterContextCollection.IdsToFilter)
                {
                    filterQueryBuilder.Append(selementID.ToString());
                    filterQueryBuilder.Append(",");
                }
                filterQueryBuilder.Remove(filterQueryBuilder.Length - 1, 1);
                filterQueryBuilder.Append(") ");
			}

			return filterQueryBuilder.ToString();
		}

		/// <summary>
		/// Brackets the table name so generated names with spaces or symbols still parse.
		/// </summary>
		protected string GetCrossElementFieldFromClauseQueryText(string collTableName)
		{
			return string.Format (CultureInfo.InvariantCulture,
				"(HMIModelingElement INNER JOIN (HMISupportElement INNER JOIN [{0}] ON [{0}].SupportElementID = " + 
							"HMISupportElement.SupportElementID) ON HMIModelingElement.ElementID = " + 
							"HMISupportElement.SupportElementID)", 
				collTableName);
		}

		protected override string UpdateValuesQueryText(SetValuesOperation operation, string fieldTypeName, FilterContextCollection filterContextCollection)
		{
			string collTableName = DaoSupportElementFieldTypeDataBrokerBase.GetCollectionAttributeTableName(SupportElementTypeName, CollectionFieldType.Name);

			StringBuilder updateQueryBuilder = new StringBuilder();
			// The [@FieldValue] parameter type is derived from the data type of the collection
			// field being updated.
			updateQueryBuilder.Append (string.Format(CultureInfo.InvariantCulture, 
				"PARAMETERS [@FieldValue] {0}, [@DomainDataSetID] Long; " +
						"UPDATE {1} SET {2} WHERE {3};",
				DaoDataLibrary.ParameterTypeFromFieldDataType(CollectionFieldType.CollectionFieldType(fieldTypeName).FieldDataType()),
				GetCrossElementFieldFromClauseQueryText(collTableName),
				SetClause(operation, fieldTypeName, collTableName),
				GetWhereClauseQueryText(filterContextCollection)));
			return updateQueryBuilder.ToString();
		}

		private string SetClause(SetValuesOperation operation, string fieldName, string collTableName)
		{
			return DaoDataLibrary.SetClause(collTableName, fieldName, operation, "[@FieldValue]");
		}

		#endregion

		private string SupportElementTypeName
		{
			get 
			{
				return supportElementTypeName;
			}
		}

		private int supportElementTypeID;
		private string supportElementTypeName;
	}
}
