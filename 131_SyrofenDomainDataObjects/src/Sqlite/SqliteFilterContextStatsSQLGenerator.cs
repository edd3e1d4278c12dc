/*
 * Builds SQLite text for aggregate statistics over one column of filtered elements by reusing the
 * element-ID query of SqliteFilterContextSQLGenerator. SelectFilteredStatisticsQueryText stores
 * the statistic types and column name in fields, then runs the base builder with an empty sort
 * collection. The base calls back into the overridden hooks, which read those fields to put the
 * aggregates in the outer SELECT, carry the column through the main relation and add a prototype
 * condition.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite
{
  public class SqliteFilterContextStatsSQLGenerator : SqliteFilterContextSQLGenerator
  {
    public SqliteFilterContextStatsSQLGenerator(string modelingElementTypeTableName, string elementTypeTableName, string keyFieldName)
      : base(modelingElementTypeTableName, elementTypeTableName, keyFieldName) { }

    /// <summary>
    /// These fields are set only by SelectFilteredStatisticsQueryText and are read by the
    /// overridden hooks during that same call.
    /// </summary>
    StatisticType[] statTypes;
    string fieldName;

    public string SelectFilteredStatisticsQueryText(
      StatisticType[] statTypes,
      string fieldName,
      FilterContextCollection filterContextCollection)
    {
      this.statTypes = statTypes;
      this.fieldName = fieldName;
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
      // Drops the last comma, so two statistic types give SELECT clause1,clause2 FROM.
      sb.Remove(sb.Length - 1, 1);
      sb.Append(" FROM ");
    }

    protected override IEnumerable<KeyValuePair<int, FilterContextCollection>> GetOrderedFilterContexts(IDictionary<int, FilterContextCollection> map)
    {
      // Key 0 is always yielded first. When it is missing, an empty collection is added to the
      // caller's map. The other keys follow in the map's enumeration order.
      if (!map.ContainsKey(0)) map.Add(0, new FilterContextCollection());
      yield return new KeyValuePair<int, FilterContextCollection>(0, map[0]);

      foreach (KeyValuePair<int, FilterContextCollection> p in map)
        if (p.Key != 0) yield return p;
    }

    protected override void AddSelectClauseQueryText(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, StringBuilder sb, bool isMainRelation)
    {
      base.AddSelectClauseQueryText(filterContextCollection, sortContextCollection, sb, isMainRelation);
      // Only the main relation gets the extra column, written as ,fieldName with a trailing space,
      // so the outer aggregates can read it.
      if (!isMainRelation) return;
      sb.Append(',');
      sb.Append(this.fieldName);
      sb.Append(' ');
    }

    protected override void AddWhereClauseQueryText(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, StringBuilder sb, StringBuilder filterCriteriaSb, bool isMainRelation)
    {
      base.AddWhereClauseQueryText(filterContextCollection, sortContextCollection, sb, filterCriteriaSb, isMainRelation);
      //IsPrototypeFromAttribute does not exist for Support Elements, so we need to filter on property
      if (ModelingElementTypeTableName == "HMIDomainElement" || ModelingElementTypeTableName == "HMISupportElement")
      {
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
