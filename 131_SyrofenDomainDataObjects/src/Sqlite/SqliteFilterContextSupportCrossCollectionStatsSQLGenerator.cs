/*
 * Does the same work as the statistics generator built on SqliteFilterContextSQLGenerator, but on
 * the support-element cross-collection generator with no bulk operation.
 * SelectFilteredStatisticsQueryText saves the statistic types and column name, then runs the base
 * element-ID query with an empty sort collection. The overridden hooks read the saved values to
 * emit aggregate clauses in the outer SELECT, add the column to the main relation's select list
 * and append a prototype condition to the WHERE text.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.DataObjects.Sqlite
{
  public class SqliteFilterContextSupportCrossCollectionStatsSQLGenerator : SqliteFilterContextSupportCrossCollectionSQLGenerator
  {
    public SqliteFilterContextSupportCrossCollectionStatsSQLGenerator(string collectionTableName, ISupportElementFieldType collectionFieldType)
      : base(collectionTableName, BulkOperationType.None, collectionFieldType) { }

    StatisticType[] statTypes;
    string fieldName;

    public string SelectFilteredStatisticsQueryText(
      StatisticType[] statTypes,
      string fieldName,
      FilterContextCollection filterContextCollection)
    {
      this.statTypes = statTypes;
      this.fieldName = fieldName;
      // The statistic settings must be stored before this call, because the base builder invokes
      // the hooks that read them.
      return this.SelectFilteredElementIDsQueryText(new SortContextCollection(), filterContextCollection);
    }

    protected override void AddGlobalSelectClauseQueryText(StringBuilder sb, SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
    {
      sb.Append("SELECT ");
      foreach (StatisticType s in this.statTypes)
      {
        sb.Append(SqliteLibrary.GetStatisticsClause(s, this.fieldName));
        sb.Append(',');
      }
      // With three statistic types, the loop writes three clauses, each followed by a comma.
      // Removing one character leaves them comma-joined before FROM.
      sb.Remove(sb.Length - 1, 1);
      sb.Append(" FROM ");
    }

    protected override IEnumerable<KeyValuePair<int, FilterContextCollection>> GetOrderedFilterContexts(IDictionary<int, FilterContextCollection> map)
    {
      // This mutates the passed map when key 0 is missing, so the caller sees the added empty
      // entry afterwards.
      if(!map.ContainsKey(0)) map.Add(0, new FilterContextCollection());
      yield return new KeyValuePair<int, FilterContextCollection>(0, map[0]);

      foreach(KeyValuePair<int, FilterContextCollection> p in map)
        if(p.Key != 0) yield return p;
    }

    protected override void AddSelectClauseQueryText(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, StringBuilder sb, bool isMainRelation)
    {
      base.AddSelectClauseQueryText(filterContextCollection, sortContextCollection, sb, isMainRelation);
      if(!isMainRelation) return;
      sb.Append(',');
      sb.Append(this.fieldName);
      sb.Append(' ');
    }

    protected override void AddWhereClauseQueryText(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, StringBuilder sb, StringBuilder filterCriteriaSb, bool isMainRelation)
    {
      base.AddWhereClauseQueryText(filterContextCollection, sortContextCollection, sb, filterCriteriaSb, isMainRelation);
      //IsPrototypeFromAttribute does not exist for Support Elements, so we need to filter on property
      if(ModelingElementTypeTableName == "HMIDomainElement" || ModelingElementTypeTableName == "HMISupportElement")
      {
        // The condition is added after the base criteria. Its trailing AND expects another
        // condition to follow it in the text.
        sb.Append(string.Format(CultureInfo.InvariantCulture, "IsPrototype = {0} AND ",
          SqliteLibrary.FalseKeyword));
      }
    }

    protected override bool ProcessNoCriteriaSeparately
    {
      get { return false; }
    }
  }
}
