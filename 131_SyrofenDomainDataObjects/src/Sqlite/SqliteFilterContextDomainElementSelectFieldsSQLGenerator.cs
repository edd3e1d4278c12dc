using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite
{
	/// <summary>
	/// Generates SPECIALIZED SQLite SQL applying given filter criteria to the domain element (and support element) tables.
	/// This class only works for queries that use QueryOptimization.Type.QueryTemplateFieldSummary.
	/// </summary>
	public class SqliteFilterContextDomainElementSelectFieldsSQLGenerator : SqliteFilterContextDomainElementSQLGenerator
	{
		#region Fields

		/// <summary>
		/// Fields returned by the query. The array must be non-null, because its length sizes the
		/// table map in the constructor.
		/// </summary>
		private IFieldType[] m_fieldsInSelect;
		/// <summary>
		/// Groups the selected domain element fields by their table name. It is filled in
		/// InitializeMaps and read when the FROM clause is built.
		/// </summary>
		private Dictionary<string, FieldTypeCollection> m_tableNameToFieldsMap;

		// stateful fields that will be discarded after each invocation of the loader
		private int m_alternativeID;
		private int m_alternativeTypeID;
		private int m_domainElementTypeID;

		#endregion

		public SqliteFilterContextDomainElementSelectFieldsSQLGenerator(string elementTypeTableName, int alternativeID, int alternativeTypeID, IFieldType[] fieldsInSelect, int domainElementTypeID, HmIDCollection childDomainElementTypeIds, SqliteLibrary.GetAlternativeParentIDsDelegate getAlternativeParentIDsDelegate) 
			: base ("HMIDomainElement", elementTypeTableName, "DomainElementID", childDomainElementTypeIds, getAlternativeParentIDsDelegate)
		{
			this.m_fieldsInSelect = fieldsInSelect;
			this.m_alternativeID = alternativeID;
			this.m_alternativeTypeID = alternativeTypeID;
			this.m_domainElementTypeID = domainElementTypeID;
			this.m_tableNameToFieldsMap = new Dictionary<string, FieldTypeCollection>(this.m_fieldsInSelect.Length);
		}

		#region Overridden methods from SqliteFilterContextSQLGenerator

		protected override bool OptimizeEmptySortAndFilterCollections
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Returning false keeps queries without criteria on the same path, so the extra selected
		/// columns and table joins are still emitted.
		/// </summary>
		protected override bool ProcessNoCriteriaSeparately
		{
			get
			{
				return false;
			}
		}

		/*
			{0}.ElementID == {1}.DomainElementID AND
			{0}.AlternativeID == {1}.AlternativeID AND
			core.MetaTypeID = 3      ==> Conduit
			core.MetaTypeID = 4      ==> Orifice
			core.MetaTypeID = 6      ==> Pump
			core.MetaTypeID = 7      ==> Valve


			CurveDischargeCoeefficient8
			||
			\/

			SELECT CurveDischargeCoeefficient8 
			FROM HMIAlternativePump,HMIConduit,HMIOrifice,HMIValve,HMIPump 
			WHERE 
			HMIAlternativePump.AlternativeID = 3 AND 
			HMIAlternativePump.StatusTypeID = 1 AND 
			HMIConduit.DomainElementID = HMIAlternativePump.DomainElementID AND 
			HMIConduit.AlternativeID = HMIAlternativePump.AlternativeID AND 
			HMIOrifice.DomainElementID = HMIAlternativePump.DomainElementID AND 
			HMIOrifice.AlternativeID = HMIAlternativePump.AlternativeID AND 
			HMIValve.DomainElementID = HMIAlternativePump.DomainElementID AND 
			HMIValve.AlternativeID = HMIAlternativePump.AlternativeID AND 
			HMIPump.DomainElementID = HMIAlternativePump.DomainElementID AND 
			HMIPump.AlternativeID = HMIAlternativePump.AlternativeID AND HMIPump.CurveDischargeCoeefficient8 <> NULL  --<== This part is added by the calling code.
		 */
		protected override void AddDefaultTablesToFromClause(StringBuilder fromClause, StringBuilder whereClause, IDictionary<string, bool> tableSet, FilterContextCollection filterContexts, SortContextCollection sortContexts, bool isMainRelation)
		{
			base.AddDefaultTablesToFromClause(fromClause, whereClause, tableSet, filterContexts, sortContexts, isMainRelation);
			// Extra tables and the alternative criterion are added only for the main relation.
			// Secondary relations keep the base FROM clause.
			if (!isMainRelation)
			{
				return;
			}

			// HMIAlternative is needed to see if a given domain object column should actually be returned, by doing a join.
			if (!tableSet.ContainsKey("HMIAlternative"))
			{
				fromClause.Append("HMIAlternative");
				fromClause.Append(',');
				tableSet.Add("HMIAlternative", true);
			}

			#region And will be joined if the getter needs them

			foreach (KeyValuePair<string, FieldTypeCollection> kvp in this.m_tableNameToFieldsMap)
			{
				string tableName = kvp.Key;
				// Each field table is joined once on both the domain element and the alternative,
				// which ties its row to the alternative chosen via HMIAlternative.
				if (!tableSet.ContainsKey(tableName))
				{
					fromClause.Append(tableName);
					fromClause.Append(',');
					whereClause.Append(String.Format(CultureInfo.InvariantCulture, "HMIDomainElement.DomainElementID = {0}.DomainElementID AND HMIAlternative.AlternativeID = {0}.AlternativeID AND ", tableName));
					tableSet.Add(tableName, true);
				}
			}
			#endregion

			#region Determine if the Alternative column for core. table should be returned if the getter needs it.

			// The HMIAlternative restriction is skipped when any filter or sort field already
			// comes from one of the joined field tables.
			bool alternativeColumnForCoreTableShouldBeQueried = true;
			foreach (KeyValuePair<IField, int> iFieldPair in GetMergedFields(filterContexts, sortContexts))
			{
				if (iFieldPair.Key is IDataField)
				{
					IDataField dataField = (IDataField) iFieldPair.Key;
					foreach (KeyValuePair<string, FieldTypeCollection> kvp in this.m_tableNameToFieldsMap)
					{
						string tableName = kvp.Key;
						if (dataField.TableName == tableName)
						{
							alternativeColumnForCoreTableShouldBeQueried = false;
							break;
						}
					}
				}
			}

			if (alternativeColumnForCoreTableShouldBeQueried)
			{
				whereClause.Append("HMIAlternative.AlternativeID ");
				// The criterion text comes from the current alternative ID and its parent IDs,
				// which are resolved through the delegate.
				whereClause.Append(SqliteLibrary.GetWhereAlternativeCriterion(this.GetAlternativeParentIDs, this.m_alternativeID));
				whereClause.Append(" AND ");
			}
			#endregion
		}

		/*
			SELECT {0}.ElementID,{1}.Label 
				FROM HMIPhysicalNode,HMICalculatedValues,HMIAlternativePump,HMIConduit,HMIOrifice,HMIValve,HMIPump  WHERE  HMICalculatedValues.NumericalEngineTypeID = 1 AND HMIAlternativePump.AlternativeID = 3 AND HMIAlternativePump.StatusTypeID = 1 AND HMICalculatedValues.DomainElementID = HMIPhysicalNode.DomainElementID AND HMICalculatedValues.AlternativeID = 3 AND HMIConduit.DomainElementID = HMIAlternativePump.DomainElementID AND HMIConduit.AlternativeID = HMIAlternativePump.AlternativeID AND HMIOrifice.DomainElementID = HMIAlternativePump.DomainElementID AND HMIOrifice.AlternativeID = HMIAlternativePump.AlternativeID AND HMIValve.DomainElementID = HMIAlternativePump.DomainElementID AND HMIValve.AlternativeID = HMIAlternativePump.AlternativeID AND HMIPump.DomainElementID = HMIAlternativePump.DomainElementID AND HMIPump.AlternativeID = HMIAlternativePump.AlternativeID AND ( HMICalculatedValues.NumericalEngineTypeID = 1 AND HMICalculatedValues.PressureCalculatedResults < 50 )
		 */
		protected override void AddSelectClauseQueryText(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, StringBuilder sb, bool isMainRelation)
		{
			base.AddSelectClauseQueryText(filterContextCollection, sortContextCollection, sb, isMainRelation);
			// Secondary relations select only the base columns, so the selected fields are
			// appended only to the main relation.
			if (!isMainRelation)
			{
				return;
			}

			sb.Append(',');
			foreach(IFieldType fieldType in m_fieldsInSelect)
			{
				sb.Append(fieldType.Name);
				sb.Append(',');

			}
			// Trims the trailing comma after the last field name. With an empty field array this
			// would remove the comma appended just before the loop.
			sb.Remove(sb.Length - 1, 1);
			sb.Append(' ');
		}

		/*
			SELECT {0}.ElementID,{1}.Label 
				FROM HMIPhysicalNode,HMICalculatedValues,HMIAlternativePump,HMIConduit,HMIOrifice,HMIValve,HMIPump  WHERE  HMICalculatedValues.NumericalEngineTypeID = 1 AND HMIAlternativePump.AlternativeID = 3 AND HMIAlternativePump.StatusTypeID = 1 AND HMICalculatedValues.DomainElementID = HMIPhysicalNode.DomainElementID AND HMICalculatedValues.AlternativeID = 3 AND HMIConduit.DomainElementID = HMIAlternativePump.DomainElementID AND HMIConduit.AlternativeID = HMIAlternativePump.AlternativeID AND HMIOrifice.DomainElementID = HMIAlternativePump.DomainElementID AND HMIOrifice.AlternativeID = HMIAlternativePump.AlternativeID AND HMIValve.DomainElementID = HMIAlternativePump.DomainElementID AND HMIValve.AlternativeID = HMIAlternativePump.AlternativeID AND HMIPump.DomainElementID = HMIAlternativePump.DomainElementID AND HMIPump.AlternativeID = HMIAlternativePump.AlternativeID AND ( HMICalculatedValues.NumericalEngineTypeID = 1 AND HMICalculatedValues.PressureCalculatedResults < 50 )
		 */
		protected override void AddGlobalSelectClauseQueryText(StringBuilder sb, SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
		{
			// {0} is left as a literal placeholder for the caller to format. The trailing comma
			// after the last field is removed below.
			sb.Append("SELECT {0}.ElementID,");
			foreach(IFieldType fieldType in m_fieldsInSelect)
			{
				sb.Append(fieldType.Name);
				sb.Append(',');
			}
			sb.Remove(sb.Length - 1, 1);
			sb.Append(" FROM ");
		}

		/*
		 * This part adds the subcriteria for the FieldType.
		 */
		protected override void InitializeMaps(IDictionary<int, IDictionary<int, FilterContextCollection>> filterContextsMap, IDictionary<int, IDictionary<int, SortContextCollection>> sortContextsMap, SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
		{
			base.InitializeMaps(filterContextsMap, sortContextsMap, sortContextCollection, filterContextCollection);
			foreach(IFieldType fieldType in m_fieldsInSelect)
			{
				// The key is the alternative type ID of the field and the value is its enumerated
				// sub-type ID. Either is 0 when it does not apply.
				KeyValuePair<int, int> kvp = GetFieldTypeInfo(fieldType);
				IDictionary<int, FilterContextCollection> filterClusterMap;

				if(fieldType is IDomainElementFieldType)
				{
					string tableName = ((IDomainElementFieldType) fieldType).TableName(this.m_domainElementTypeID);

					FieldTypeCollection fieldTypeCollection;
					if(!m_tableNameToFieldsMap.TryGetValue(tableName, out fieldTypeCollection))
					{
						fieldTypeCollection = new FieldTypeCollection(1);
						m_tableNameToFieldsMap.Add(tableName, fieldTypeCollection);
					}
					// A table referenced by several selected fields gets one map entry that lists
					// all of them, so the table is joined only once.
					fieldTypeCollection.Add(fieldType);
				}
				// An empty filter collection is ensured for every type and sub-type pair, so that
				// each field's relation is generated even without filters targeting it.
				if(!filterContextsMap.TryGetValue(kvp.Key, out filterClusterMap))
				{
					filterClusterMap = new Dictionary<int, FilterContextCollection>();
					filterContextsMap.Add(kvp.Key, filterClusterMap);
				}

				if(!filterClusterMap.ContainsKey(kvp.Value))
				{
					FilterContextCollection filterContextCollection_ = new FilterContextCollection();
					// Copies the smart-label setting so that the added collections render labels
					// the same way as the caller's filters.
					filterContextCollection_.UseSmartLabels = filterContextCollection.UseSmartLabels;
					filterClusterMap.Add(kvp.Value, filterContextCollection_);
				}
			}
		}

		/// <summary>
		/// Gives the ordered collections of filter contexts by alternative type.
		/// </summary>
		protected override IEnumerable<KeyValuePair<int, IDictionary<int, FilterContextCollection>>> GetOrderedFilterContexts(IDictionary<int, IDictionary<int, FilterContextCollection>> map)
		{
			// The configured alternative type is always yielded first, with an empty sub-type 0
			// collection if it is absent, so it becomes the main relation. The map is changed as a
			// side effect.
			if(!map.ContainsKey(this.m_alternativeTypeID))
			{
				IDictionary<int, FilterContextCollection> dict = new Dictionary<int, FilterContextCollection>(1);
				dict.Add(0, new FilterContextCollection());
				map.Add(this.m_alternativeTypeID, dict);
			}

			yield return new KeyValuePair<int, IDictionary<int, FilterContextCollection>>(this.m_alternativeTypeID, map[this.m_alternativeTypeID]);
			foreach (KeyValuePair<int, IDictionary<int, FilterContextCollection>> kvp in map)
			{
				if(kvp.Key == this.m_alternativeTypeID)
				{
					continue;
				}

				yield return kvp;
			}
		}

		protected KeyValuePair<int, int> GetFieldTypeInfo(IFieldType fieldType)
		{
			int modelingElementSubTypeID = 0;
			int modelingElementTypeID = 0;
			if(fieldType is IDomainElementFieldType)
			{
				// Non-domain field types and non-enumerated fields fall back to 0 for the type and
				// sub-type.
				modelingElementTypeID = ((IDomainElementFieldType) fieldType).AlternativeType.Id;
			}
			if(fieldType.IsEnumeratedMemberField)
			{
				modelingElementSubTypeID = fieldType.ParentEnumeratedTypeMember.Id;
			}

			return new KeyValuePair<int, int>(modelingElementTypeID, modelingElementSubTypeID);
		}

		protected override void AddWhereClauseQueryText(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, StringBuilder sb, StringBuilder filterCriteriaSb, bool isMainRelation)
		{
			base.AddWhereClauseQueryText(filterContextCollection, sortContextCollection, sb, filterCriteriaSb, isMainRelation);
			// Only the HMIDomainElement table is checked here, so prototype rows are excluded only
			// for that table.
			if (this.ModelingElementTypeTableName == "HMIDomainElement")
			{
				sb.Append(String.Format(CultureInfo.InvariantCulture, "IsPrototype = {0} AND ", SqliteLibrary.FalseKeyword));				
			}
		}
		#endregion
	}
}
