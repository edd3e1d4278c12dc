/*
 * Builds a SQLite statistics query that aggregates one field over a collection table, joined to a
 * nested subquery on the alternative data. SelectFilteredStatisticsQueryText stores the statistic
 * types and field name, then runs the inherited element-ID query builder, which calls the
 * overridden hooks here. AddGlobalSelectClauseQueryText writes the aggregate SELECT and the FROM
 * list, and opens the DataTable subquery. AddSortQueryText closes that subquery and adds the join
 * conditions. Both methods share SubCollectionFieldFilterCriteria, so the select hook must run
 * before the sort hook.
 */
using System.Text;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite
{
	/// <summary>
	/// Generates SPECIALIZED SQLite SQL for cross-collection FilterContext queries with a given alternative ID with statistics.
	/// This only works for a set of queries that use QueryOptimization.Type.QueryNestedAlternativeRelation.
	/// </summary>
	public class SqliteFilterContextAlternativeCrossCollectionStatsSQLGenerator : SqliteFilterContextAlternativeCrossCollectionSQLGenerator
	{
		#region Fields

		// stateful fields that will be discarded after each invocation of the loader
		private string fieldName;
		/// <summary>
		/// Set on each call to SelectFilteredStatisticsQueryText and read by
		/// AddGlobalSelectClauseQueryText; values from the previous call stay until they are
		/// overwritten.
		/// </summary>
		private StatisticType[] statTypes;

		#endregion

		/// <summary>
		/// Passes BulkOperationType.None to the base.
		/// </summary>
		public SqliteFilterContextAlternativeCrossCollectionStatsSQLGenerator(string parentDataTableName, string collectionTableName, IDomainElementFieldType collectionFieldType, HmIDCollection childDomainElementTypeIds, int alternativeID, SqliteLibrary.GetAlternativeParentIDsDelegate getAlternativeParentIDsDelegate)
			: base(parentDataTableName, collectionTableName, BulkOperationType.None, collectionFieldType, childDomainElementTypeIds, alternativeID, getAlternativeParentIDsDelegate)
		{
		}

		#region Initiation

		/// <summary>
		/// Returns a query text that can be executed against the alternative data db.
		/// </summary>
		/// <param name="statTypes">The statistical summaries for the query.</param>
		/// <param name="fieldName">The name of the field that the statistical summary will be run on.</param>
		/// <param name="filterContextCollection">The collection of filter contexts.</param>
		public string SelectFilteredStatisticsQueryText(StatisticType[] statTypes, string fieldName, FilterContextCollection filterContextCollection)
		{
			// These fields must be assigned before generation starts, because the select hook
			// reads them while the base builds the text.
			this.statTypes = statTypes;
			this.fieldName = fieldName;
			// An empty sort collection means the subquery selects only ElementID and
			// AlternativeID.
			return SelectFilteredElementIDsQueryText(new SortContextCollection(), filterContextCollection);
		}

		#endregion

		#region Overridden methods from SqliteFilterContextSQLGenerator

		/*
			SELECT STDEV(HMIPhysicalPipe.Length),AVG(HMIPhysicalPipe.Length),MEDIAN(HMIPhysicalPipe.Length),MAX(HMIPhysicalPipe.Length),MIN(HMIPhysicalPipe.Length),SUM(HMIPhysicalPipe.Length),COUNT(HMIPhysicalPipe.Length) 
				 
				FROM 
				{0},HMIPhysicalPipe,(SELECT {0}.ElementID,{0}.AlternativeID,Label,Material,Diameter,Height,Width,Shape,HydraulicHGLGC,HydraulicHGLDO,HydraulicVelocity,HydraulicHeadLoss,HydraulicHeadLossPerLength,AlternateStartNode,AlternateStopNode,DiscretizationPointCount,Length,DateInstalled,HydraulicFlow,Roughness,DefaultMinorLossCoefficient,AdditionalRoughness,RatingPressure 
				FROM HMIPhysicalPipe,HMIAlternativePump WHERE HMIPhysicalPipe.IsOwned == 1 AND HMIAlternativePump.StatusTypeID <> 3 AND HMIPhysicalPipe.DomainElementID = HMIAlternativePump.DomainElementID AND HMIAlternativePump.AlternativeID = {2} AND HMIPhysicalPipe.AlternativeID = {1}) AS DataTable 

				WHERE 
				{0}.DomainElementID = DataTable.ElementID AND 
				{0}.AlternativeID = DataTable.AlternativeID
		 */
		protected override void AddGlobalSelectClauseQueryText(StringBuilder sb, SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
		{
			sb.Append("SELECT ");
			foreach (StatisticType statType in statTypes)
			{
				// Each aggregate is followed by a comma; the Remove after the loop drops the last
				// one.
				sb.Append(SqliteLibrary.GetStatisticsClause(statType, fieldName));
				sb.Append(',');
			}

			sb.Remove(sb.Length - 1, 1);
			sb.Append(" FROM ");
			// Records the tables already listed in FROM so each joined member table appears only
			// once.
			Dictionary<string, bool> tablesInFromClause = new Dictionary<string, bool>();
			sb.Append(CollectionTableName);
			sb.Append(',');
			tablesInFromClause.Add(CollectionTableName, true);
			foreach (KeyValuePair<IField, int> iFieldPair in GetMergedFields(filterContextCollection, sortContextCollection))
			{
				IDomainField domainField = iFieldPair.Key as IDomainField;
				if(domainField == null)
				{
					continue;
				}

				// Only fields that are both collection and enumerated members get their own table.
				// Each new table also adds an "ItemID = DomainElementID AND " join to
				// SubCollectionFieldFilterCriteria, which AddSortQueryText emits later.
				if(domainField.FieldType.IsCollectionMemberField && domainField.FieldType.IsEnumeratedMemberField)
				{
					IDataField dataField = domainField as IDataField;
					if (dataField != null)
					{
						string tableName = dataField.TableName;
						if (!tablesInFromClause.ContainsKey(tableName))
						{
							sb.Append(tableName);
							sb.Append(',');
							tablesInFromClause.Add(tableName, true);
							this.SubCollectionFieldFilterCriteria.Append(
								String.Format(CultureInfo.InvariantCulture, "{0}.ItemID = {1}.DomainElementID AND ", CollectionTableName, tableName));
						}
					}
				}
			}

			// "{0}" is written literally here and stays in the text as a placeholder.
			sb.Append("(SELECT {0}.ElementID,{0}.AlternativeID,");
			if (sortContextCollection != null && sortContextCollection.Count > 0)
			{
				foreach (ISortContext iSortContext in sortContextCollection)
				{
					SortContext sortContext = (SortContext)iSortContext;
					IDomainField field = sortContext.Field as IDomainField;
					// Collection-member fields are skipped because they come from the joined
					// tables, not from subquery columns.
					if (field != null && !field.FieldType.IsCollectionMemberField)
					{
						if (sortContextCollection.UseSmartLabels && field.Name == "Label")
						{
							sb.Append("SmartLabel");
						}
						else
						{
							sb.Append(field.Name);
						}

						sb.Append(',');
					}
				}
			}

			// Drops the trailing comma. With no sort fields, "{0}.AlternativeID," becomes
			// "{0}.AlternativeID".
			sb.Remove(sb.Length - 1, 1);
			sb.Append(" FROM ");
		}

		protected override IEnumerable<KeyValuePair<int, FilterContextCollection>> GetOrderedFilterContexts(IDictionary<int, FilterContextCollection> map)
		{
			// Adds an empty entry for key 0 to the caller's map if it is missing, so key 0 is
			// always yielded first. The other keys follow in dictionary order.
			if (!map.ContainsKey(0))
			{
				map.Add(0, new FilterContextCollection());
			}
			yield return new KeyValuePair<int, FilterContextCollection>(0, map[0]);
			foreach (KeyValuePair<int, FilterContextCollection> kvp in map)
			{
				if(kvp.Key == 0)
				{
					continue;
				}

				yield return kvp;
			}
		}

		protected override void AddWhereClauseQueryText(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, StringBuilder sb, StringBuilder filterCriteriaSb, bool isMainRelation)
		{
			base.AddWhereClauseQueryText(filterContextCollection, sortContextCollection, sb, filterCriteriaSb, isMainRelation);
			// Appends the non-prototype condition to sb, but only for the HMIDomainElement and
			// HMISupportElement tables.
			if (this.ModelingElementTypeTableName == "HMIDomainElement" || this.ModelingElementTypeTableName == "HMISupportElement")
			{
				sb.Append(String.Format(CultureInfo.InvariantCulture, "IsPrototype = {0} AND ", SqliteLibrary.FalseKeyword));				
			}
		}

		protected override void AddSortQueryText(SortContextCollection sortContextCollection, GetRelationNameDelegate getRelationName, StringBuilder sb)
		{
			// Closes the subquery opened by AddGlobalSelectClauseQueryText and joins it to the
			// collection table on element and alternative IDs.
			sb.Append(String.Format(CultureInfo.InvariantCulture, ") AS DataTable WHERE {0}.DomainElementID = DataTable.ElementID AND {0}.AlternativeID = DataTable.AlternativeID ", this.CollectionTableName));
			if (this.SubCollectionFieldFilterCriteria.Length > 0)
			{
				// Strips the final "AND " (four characters), so "T.ItemID = U.DomainElementID AND
				// " ends as "...DomainElementID ".
				this.SubCollectionFieldFilterCriteria.Remove(this.SubCollectionFieldFilterCriteria.Length - 4, 4);
				sb.Append("AND ");
				sb.Append(this.SubCollectionFieldFilterCriteria);
				sb.Append(' ');
			}
		}

		protected override bool OptimizeEmptySortAndFilterCollections
		{
			get
			{
				// Both overrides return false, which turns off these base options for this
				// generator.
				return false;
			}
		}
		
		protected override bool ProcessNoCriteriaSeparately
		{
			get
			{
				return false;
			}
		}

		#endregion
	}
}
