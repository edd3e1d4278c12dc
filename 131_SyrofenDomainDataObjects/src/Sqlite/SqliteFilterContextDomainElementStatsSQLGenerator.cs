/*
 * Builds a SQLite query that computes aggregate statistics over one field for the domain elements
 * that pass a set of filter contexts. SelectFilteredStatisticsQueryText stores its arguments in
 * fields and then drives the base generator, which calls back into the overrides here; those
 * overrides read the stored fields, so one object should build only one query at a time. Each
 * filter group becomes a subquery relation joined on ElementID. The relation for this generator's
 * alternative type is always placed first and becomes the main one, and only the main relation
 * exposes the field value and joins the field's table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite
{
  public class SqliteFilterContextDomainElementStatsSQLGenerator : SqliteFilterContextDomainElementSQLGenerator
  {
    /// <summary>
    /// Set on each call by SelectFilteredStatisticsQueryText and read by the overrides below while
    /// the query is built.
    /// </summary>
    private StatisticType[] statTypes;
    private string fieldName;
    private int alternativeID;
    private int alternativeTypeID;
    private string fieldTableName;

    public SqliteFilterContextDomainElementStatsSQLGenerator( string elementTypeTableName,
                                                              int alternativeTypeID,
                                                              HmIDCollection childDomainElementTypeIds,
                                                              SqliteLibrary.GetAlternativeParentIDsDelegate getAlternativeParentIDsDelegate )
      : base( "HMIDomainElement",
              elementTypeTableName,
              "DomainElementID",
              childDomainElementTypeIds,
              getAlternativeParentIDsDelegate )
    {
      // The map entry for this alternative type is always ordered first, so its relation becomes
      // the main one.
      this.alternativeTypeID = alternativeTypeID;
    }

    public string SelectFilteredStatisticsQueryText( StatisticType[] statTypes,
                                                     string fieldName,
                                                     string fieldTableName,
                                                     int alternativeID,
                                                     FilterContextCollection filterContextCollection )
    {
      this.statTypes = statTypes;
      this.fieldName = fieldName;
      this.fieldTableName = fieldTableName;
      this.alternativeID = alternativeID;

      SortContextCollection sortContextCollection = new SortContextCollection();
      StringBuilder sb = new StringBuilder();

      InitializeContextObjects( ref sortContextCollection, ref filterContextCollection );

      // map of alt type id => fltr prop id => filter contexts
      // The fltr prop id is 0 for the base (no filter prop) filter contexts
      IDictionary<int, IDictionary<int, FilterContextCollection>> map = new Dictionary<int, IDictionary<int, FilterContextCollection>>();
      InitializeMaps( map, null, null, filterContextCollection );

      AddGlobalSelectClauseQueryText( sb, null, filterContextCollection );
      string mainRelation = null;

      StringBuilder where = new StringBuilder();

      // Example: with alternativeTypeID 5 and a map of {5: {0, 7}}, this yields relations R5_0
      // then R5_7, so where gets "R5_0.ElementID = R5_7.ElementID AND " and R5_0 is the main
      // relation; an outer key of 0 uses the name RHMIModelingElement instead.
      foreach( KeyValuePair<int, IDictionary<int, FilterContextCollection>> outerContextKvp in GetOrderedFilterContexts( map ) )
      {
        int outerAlternativeTypeID = outerContextKvp.Key;

        foreach( KeyValuePair<int, FilterContextCollection> innerContextKvp in outerContextKvp.Value )
        {
          int innerFilterPropId = innerContextKvp.Key;

          string relationName = ( outerAlternativeTypeID == 0 ) ?
                                  "RHMIModelingElement" :
                                  string.Format( CultureInfo.InvariantCulture, "R{0}_{1}", outerAlternativeTypeID, innerFilterPropId );

          if( mainRelation == null )
          {
            mainRelation = relationName;
          }
          else
          {
            where.Append( string.Format( CultureInfo.InvariantCulture, "{0}.ElementID = {1}.ElementID AND ", mainRelation, relationName ) );
          }

          // Each relation is a parenthesised subquery, aliased by its name and followed by ", ";
          // the last flag tells the overrides whether they are building the main relation.
          sb.Append( string.Format( CultureInfo.InvariantCulture, "({0}) AS {1}, ", SelectFilteredElementIDsQueryTextBasic( sortContextCollection, innerContextKvp.Value, ( mainRelation == relationName ) ), relationName ) );

          OnRelationAdded( sb, where, relationName, ( mainRelation == relationName ) );
        }
      }

      // Drops the final ", ". GetOrderedFilterContexts adds an entry for this alternative type
      // when it is missing, so the map always has an entry by this point.
      if( map.Count > 0 )
      {
        sb.Remove( sb.Length - 2, 2 );
      }

      sb.Append( " " ); // This appropriately puts space between the select clause and from clause.

      if( where.Length > 0 )
      {
        where.Remove( where.Length - 4, 4 ); // We remove the last 4 characters--the "AND ".
        sb.Append( string.Format( CultureInfo.InvariantCulture, "WHERE {0} ", where.ToString() ) );
      }

      AddGlobalWhereQueryText( filterContextCollection, sb, ( where.Length > 0 ), mainRelation, "ElementID" );

      // The string.Format calls above have already consumed their own placeholders, so any literal
      // {0} still in the text is bound to the main relation name.
      sb.Replace( "{0}", mainRelation );

      return sb.ToString();
    }

    /// <summary>
    /// Both collection arguments are ignored, because the clause is built from the stored statistic
    /// types. Example: two types give "SELECT &lt;clause1&gt;,&lt;clause2&gt; FROM " once the
    /// trailing comma is dropped.
    /// </summary>
    protected override void AddGlobalSelectClauseQueryText( StringBuilder sb,
                                                            SortContextCollection sortContextCollection,
                                                            FilterContextCollection filterContextCollection )
    {
      sb.Append( "SELECT " );

      foreach( StatisticType st in statTypes )
      {
        sb.Append( SqliteLibrary.GetStatisticsClause( st, fieldName ) );
        sb.Append( ',' );
      }
      // If statTypes is empty, the character removed here is the space after SELECT.
      sb.Remove( sb.Length - 1, 1 ); // Remove the trailing character.

      sb.Append( " FROM " );
    }

    protected override void AddSelectClauseQueryText( FilterContextCollection filterContextCollection,
                                                      SortContextCollection sortContextCollection,
                                                      StringBuilder sb,
                                                      bool isMainRelation )
    {
      base.AddSelectClauseQueryText( filterContextCollection, sortContextCollection, sb, isMainRelation );

      // Only the main relation's subquery also selects the field value, for the outer statistics
      // to read; other relations get just the base columns.
      if( !isMainRelation )
      {
        return;
      }

      sb.Append( ',' );
      sb.Append( fieldName );
      sb.Append( ' ' );
    }

    protected override void AddDefaultTablesToFromClause( StringBuilder fromClause,
                                                          StringBuilder whereClause,
                                                          IDictionary<string, bool> tableSet,
                                                          FilterContextCollection filterContexts,
                                                          SortContextCollection sortContexts,
                                                          bool isMainRelation )
    {
      base.AddDefaultTablesToFromClause( fromClause, whereClause, tableSet, filterContexts, sortContexts, isMainRelation );

      // Main relation needs to have the tables added, as the filtering mechanism uses the where clause values.
      if( !isMainRelation || tableSet.ContainsKey( fieldTableName ) )
      {
        return;
      }

      // tableSet records the tables already in the FROM list so none is added twice; the
      // fieldTableName check above does the same for the field table.
      if( !tableSet.ContainsKey( "HMIAlternative" ) )
      {
        fromClause.Append( "HMIAlternative" );
        fromClause.Append( ',' );
        tableSet.Add( "HMIAlternative", true );
      }

      fromClause.Append( fieldTableName );
      fromClause.Append( ',' );

      // Ties the field table to the element and alternative tables; the trailing AND matches the
      // separator style of the other where fragments.
      whereClause.Append( string.Format( CultureInfo.InvariantCulture,
                                         "HMIDomainElement.DomainElementID = {0}.DomainElementID AND HMIAlternative.AlternativeID = {0}.AlternativeID AND ",
                                         fieldTableName ) );

      tableSet.Add( fieldTableName, true );

      bool includeAlternative = true;
      // If any filter or sort field is a data field stored in the same table, the alternative
      // criterion below is left out.
      foreach( KeyValuePair<IField, int> fieldKvp in GetMergedFields( filterContexts, sortContexts ) )
      {
        IDataField df = fieldKvp.Key as IDataField;
        if( df != null )
        {
          if( df.TableName == fieldTableName )
          {
            includeAlternative = false;
            break;
          }
        }
      }

      if( includeAlternative )
      {
        whereClause.Append( "HMIAlternative.AlternativeID " );
        // The criterion text comes from SqliteLibrary, built from the parent-ID delegate and the
        // stored alternativeID.
        whereClause.Append( SqliteLibrary.GetWhereAlternativeCriterion( GetAlternativeParentIDs, alternativeID ) );
        whereClause.Append( " AND " );
      }
    }

    protected override IEnumerable<KeyValuePair<int, IDictionary<int, FilterContextCollection>>> GetOrderedFilterContexts( IDictionary<int, IDictionary<int, FilterContextCollection>> map )
    {
      // Guarantees an entry for this generator's alternative type, with an empty base collection
      // under filter property ID 0, so a main relation exists even when no filter targets that
      // type. Because this is an iterator, the insert runs on the first MoveNext, before the map
      // is enumerated below.
      if( !map.ContainsKey( alternativeTypeID ) )
      {
        IDictionary<int, FilterContextCollection> baseContexts = new Dictionary<int, FilterContextCollection>( 1 );
        baseContexts.Add( 0, new FilterContextCollection() );
        map.Add( alternativeTypeID, baseContexts );
      }

      yield return new KeyValuePair<int, IDictionary<int, FilterContextCollection>>( alternativeTypeID, map[alternativeTypeID] );

      foreach( KeyValuePair<int, IDictionary<int, FilterContextCollection>> kvp in map )
      {
        // This entry was already yielded first, so it is skipped here to avoid emitting it twice.
        if( kvp.Key == alternativeTypeID )
        {
          continue;
        }

        yield return kvp;
      }
    }
  }
}
