/*
 * Builds SQLite query text that selects the ids of filtered and sorted domain elements. The main
 * query method groups sort and filter contexts by the pair returned from GetFieldInfo, which is an
 * alternative type id and a domain element type id. It emits one aliased subquery per group and
 * joins the groups on ElementID, then appends global conditions and the ORDER BY. The WHERE text
 * inside each subquery comes from GetFilteredWhereClause, which excludes prototypes and adds the
 * alternative and child domain element type restrictions. AddFromClauseDataTableText ties domain
 * element data tables to HMIAlternative, and virtual members let subclasses change grouping,
 * relation order and the shortcut for empty input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Syrofen.Support.Support;
using System.Globalization;
using System.Data;
using Syrofen.Support.OOP.Data;

namespace Syrofen.Domain.DataObjects.Sqlite
{
    public class SqliteFilterContextDomainElementSQLGenerator : SqliteFilterContextSQLGenerator
    {
        /// <summary>
        /// Domain element type ids that the generated WHERE text restricts to.
        /// GetFilteredWhereClause reads element 0 when there is not more than one, so this must
        /// hold at least one id.
        /// </summary>
        private HmIDCollection childDomainElementTypeIds;
        /// <summary>
        /// Turns an alternative id into the ids used in the HMIAlternative.AlternativeID condition.
        /// A result with more than one id can also cause grouping by domain element on the highest
        /// Level.
        /// </summary>
        private SqliteLibrary.GetAlternativeParentIDsDelegate getAlternativeParentIDsDelegate;

        public SqliteFilterContextDomainElementSQLGenerator(string modelingElementTypeTableName, string elementTypeTableName, string keyFieldName, HmIDCollection childDomainElementTypeIds, SqliteLibrary.GetAlternativeParentIDsDelegate getAlternativeParentIDsDelegate)
            : base(modelingElementTypeTableName, elementTypeTableName, keyFieldName)
        {
            this.childDomainElementTypeIds = childDomainElementTypeIds;
            this.getAlternativeParentIDsDelegate = getAlternativeParentIDsDelegate;
        }

        public override string SelectFilteredElementIDsQueryText(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
        {
            StringBuilder queryText = new StringBuilder();

            InitializeContextObjects(ref sortContextCollection, ref filterContextCollection);

            // With no sorting and no filters, one basic query on the modeling element table is
            // enough and no relations are built. Subclasses can turn this shortcut off through
            // OptimizeEmptySortAndFilterCollections.
            if (OptimizeEmptySortAndFilterCollections && sortContextCollection.Count == 0 && filterContextCollection.IsEmpty)
            { 
                queryText.Append(SelectFilteredElementIDsQueryTextBasic(sortContextCollection, filterContextCollection, true));
                AddGlobalWhereQueryText(filterContextCollection, queryText, true, ModelingElementTypeTableName, KeyFieldName);
            }
            else
            {
                // The outer key is the alternative type id and the inner key is the domain element
                // type id, as produced by GetFieldInfo. Each inner entry becomes one subquery
                // relation in the FROM list.
                IDictionary<int, IDictionary<int, FilterContextCollection>> filterContextsMap = new Dictionary<int, IDictionary<int, FilterContextCollection>>();
                IDictionary<int, IDictionary<int, SortContextCollection>> sortContextsMap = new Dictionary<int, IDictionary<int, SortContextCollection>>();

                InitializeMaps(filterContextsMap, sortContextsMap, sortContextCollection, filterContextCollection);

                // Add the global select clause.
                AddGlobalSelectClauseQueryText(queryText, sortContextCollection, filterContextCollection);

                string mainRelationName = null;
                Dictionary<string, string> fieldNameToRelationNameMap = new Dictionary<string, string>();

                StringBuilder sbRelations = new StringBuilder();

                // The first relation yielded becomes the main relation. Every later one is joined
                // to it by an ElementID equality collected in sbRelations.
                foreach (var pair in GetOrderedFilterContexts(filterContextsMap))
                {
                    int alternativeTypeId = pair.Key;
                    IDictionary<int, SortContextCollection> srtCtxDict;
                    if (!sortContextsMap.TryGetValue(alternativeTypeId, out srtCtxDict))
                    {
                        srtCtxDict = new Dictionary<int, SortContextCollection>();
                        sortContextsMap.Add(alternativeTypeId, srtCtxDict);                        
                    }

                    foreach (var pair1 in pair.Value)
                    {
                        int typeId = pair1.Key;

                        string relationName;
                        // Fields without an alternative type use the relation RHMIModelingElement.
                        // Otherwise the name encodes both keys, so alternative type 5 and domain
                        // element type 12 give R5_12.
                        if (alternativeTypeId == 0)
                            relationName = "RHMIModelingElement";
                        else
                            relationName = string.Format(CultureInfo.InvariantCulture, "R{0}_{1}", alternativeTypeId, typeId);

                        if (mainRelationName == null) 
                            mainRelationName = relationName;
                        else
                            sbRelations.Append(string.Format(CultureInfo.InvariantCulture, "{0}.ElementID = {1}.ElementID AND ", mainRelationName, relationName));

                        SortContextCollection sortCollection;
                        // Groups that have filters but no sort contexts get an empty sort
                        // collection that carries the caller's UseSmartLabels setting.
                        if (!srtCtxDict.TryGetValue(typeId, out sortCollection))
                        {
                            sortCollection = new SortContextCollection();
                            sortCollection.UseSmartLabels = sortContextCollection.UseSmartLabels;
                        }

                        // Records which relation supplies each sort field, so the ORDER BY lambda
                        // below can qualify it with the right alias. A later relation overwrites
                        // an earlier one for the same field name.
                        foreach (var sc in sortCollection)
                        {
                            SortContext sortContext = (SortContext)sc;
                            if (sortContext.Field != null) 
                                fieldNameToRelationNameMap[sortContext.Field.Name] = relationName;
                        }

                        // Each group is appended as "(subquery) AS R5_12, ". Only the main
                        // relation's subquery is built with the main-relation flag set.
                        queryText.Append(string.Format(CultureInfo.InvariantCulture, "({0}) AS {1}, ", SelectFilteredElementIDsQueryTextBasic(sortCollection, pair1.Value, mainRelationName == relationName), relationName));

                        OnRelationAdded(queryText, sbRelations, relationName, mainRelationName == relationName);
                    }
                }

                // Strips the trailing ", " after the last subquery. When the map is empty nothing
                // was appended, so nothing is removed.
                if (filterContextsMap.Count > 0) 
                     queryText.Remove(queryText.Length - 2, 2);
                queryText.Append(" ");

                // No relation was built because there were no sort or filter contexts to group, so
                // the query reads the HMIModelingElement table directly.
                if (string.IsNullOrEmpty(mainRelationName)) 
                {
                    // Only domain element filter fields are an issue
                    if (!string.IsNullOrEmpty(filterContextCollection.AdditionalFilterSQL) && filterContextCollection.AdditionalFilterSQL.ToLowerInvariant().Contains("domainelementtypeid"))
                    {
                        // Adds HMIDomainElement to the FROM list, joined by DomainElementID, so
                        // the DomainElementTypeID column that AdditionalFilterSQL refers to is
                        // available. The check is a case-insensitive substring match.
                        queryText.Append("HMIDomainElement,");
                        sbRelations.Append("HMIModelingElement.ElementID = HMIDomainElement.DomainElementID AND ");
                    }

                    mainRelationName = "HMIModelingElement";
                    queryText.Append(mainRelationName);
                    queryText.Append(" ");
                }

                if (sbRelations.Length > 0)
                {
                    // Removes the final "AND " of the last join condition and keeps its leading
                    // space before the text that follows.
                    sbRelations.Remove(sbRelations.Length - 4, 4);
                    queryText.Append(string.Format(CultureInfo.InvariantCulture, "WHERE {0} ", sbRelations.ToString()));
                }
                
                // The flag tells the global WHERE text whether a WHERE clause already exists. The
                // key field becomes ElementID on whichever relation is the main one.
                AddGlobalWhereQueryText(filterContextCollection, queryText, sbRelations.Length > 0, mainRelationName, "ElementID");

                // Sort fields that have no recorded relation fall back to the main relation.
                AddSortQueryText(sortContextCollection, field => {
                    string relationName;
                    return fieldNameToRelationNameMap.TryGetValue(field.Name, out relationName) ? relationName : mainRelationName;
                }, queryText);
                // Every literal "{0}" in the accumulated text is replaced by the main relation
                // name, such as RHMIModelingElement or HMIModelingElement.
                queryText.Replace("{0}", mainRelationName);
            }

            return queryText.ToString();
        }

        /// <summary>
        /// Called after each subquery is appended, with the query text and the pending join
        /// conditions, so subclasses can add text for each relation. It does nothing here.
        /// </summary>
        protected virtual void OnRelationAdded(StringBuilder sb, StringBuilder sbWHERE, string relationName, bool isMainRelationName)
        { }

        protected override void GetFilteredWhereClause(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, string elementIDFieldName, bool isMainRelation, StringBuilder requiredWhereSQL, StringBuilder filterCriteriaSQL)
        {
            base.GetFilteredWhereClause(filterContextCollection, sortContextCollection, elementIDFieldName, isMainRelation, requiredWhereSQL, filterCriteriaSQL);
            // Every subquery excludes prototype elements. The trailing AND lets the following
            // conditions be chained on.
            requiredWhereSQL.Append(string.Format(CultureInfo.InvariantCulture, "IsPrototype = {0} AND ", SqliteLibrary.FalseKeyword));

            // Keyed by alternative type id, so each alternative type adds its AlternativeID
            // condition only once. The value keeps the alternative id and how many ids its chain
            // had, which decides the grouping below.
            Dictionary<int, KeyValuePair<int,int>> added = new Dictionary<int, KeyValuePair<int, int>>();

            foreach (var pair in GetMergedFields(filterContextCollection, sortContextCollection))
            {
                IField field = pair.Key;
                if (field is IDomainElementField)
                {
                    int modelingElementTypeId = ((IDomainElementField)field).AlternativeType.Id;
                    if (!added.ContainsKey(modelingElementTypeId))
                    {
                        int alternativeID = pair.Value;
                        // An alternative id of 0 skips the delegate. Otherwise the delegate
                        // supplies the ids: ids 7, 3 and 1 give "IN (7,3,1)", a single id 7 gives
                        // "= 7", and no ids give "= 0".
                        HmIDCollection alternativeIDs = alternativeID == 0 ? new HmIDCollection(0) : GetAlternativeParentIDs(alternativeID);

                        requiredWhereSQL.Append("HMIAlternative.AlternativeID ");
                        if (alternativeIDs.Count > 1)
                        {
                            requiredWhereSQL.Append("IN (");
                            foreach (int aid in alternativeIDs)
                            {
                                requiredWhereSQL.Append(aid);
                                requiredWhereSQL.Append(',');
                            }
                            // Drops the comma after the last id before closing the list.
                            requiredWhereSQL.Remove(requiredWhereSQL.Length - 1, 1);
                            requiredWhereSQL.Append(')');
                        }
                        else
                        {
                            requiredWhereSQL.Append(" = ");
                            requiredWhereSQL.Append(alternativeIDs.Count == 1 ? alternativeIDs[0] : 0);
                        }

                        requiredWhereSQL.Append(" AND ");

                        added.Add(modelingElementTypeId, new KeyValuePair<int, int>(alternativeID, alternativeIDs.Count));                         
                    }
                }
            }     

            // DomainElementTypeID condition
            if (ChildDomainElementTypeIDs.Count > 1)
            {
                // Several child types, for example ids 4 and 9, produce
                // "HMIDomainElement.DomainElementTypeID IN (4,9)".
                requiredWhereSQL.Append("HMIDomainElement.DomainElementTypeID IN (");
                foreach (int domainElementTypeId in ChildDomainElementTypeIDs)
                {
                    requiredWhereSQL.Append(domainElementTypeId);
                    requiredWhereSQL.Append(",");
                }
                requiredWhereSQL.Remove(requiredWhereSQL.Length - 1, 1);
                requiredWhereSQL.Append(')');
            }
            else
            {
                // A single child type gives an equality test. Element 0 is read here, so an empty
                // collection fails.
                requiredWhereSQL.Append("HMIDomainElement.DomainElementTypeID = ");
                requiredWhereSQL.Append(ChildDomainElementTypeIDs[0]);
            }

            if (added.Count > 0)
            {
                // Only the first entry in the dictionary's enumeration order is checked. If its
                // alternative chain held more than one id, rows are grouped per domain element and
                // the HAVING clause keeps those whose Level equals the group's maximum.
                var enumerator = added.GetEnumerator();
                enumerator.MoveNext();
                if (enumerator.Current.Value.Value > 1)
                {
                    requiredWhereSQL.Append(" GROUP BY HMIDomainElement.DomainElementID ");
                    requiredWhereSQL.Append("HAVING Max(HMIAlternative.Level) = HMIAlternative.Level");
                }
            }

            // This closing AND continues whichever clause was written last, either the WHERE
            // conditions or the HAVING condition, so the caller's appended text joins it.
            requiredWhereSQL.Append(" AND ");
        }

        protected override void AddFromClauseDataTableText(IField field, string fieldTableName, StringBuilder fromClause, StringBuilder whereClause, string idFieldName)
        {
            base.AddFromClauseDataTableText(field, fieldTableName, fromClause, whereClause, idFieldName);

            // For domain element fields, and for domain fields whose type is a domain element
            // field type, the data table is matched to HMIAlternative on AlternativeID. This makes
            // those values follow the alternative restrictions added in GetFilteredWhereClause.
            if (field is IDomainElementField || field is IDomainField && ((IDomainField)field).FieldType is IDomainElementFieldType)
                whereClause.Append(string.Format(CultureInfo.InvariantCulture, "{0}.AlternativeID = HMIAlternative.AlternativeID AND ", fieldTableName));
        }

        /// <summary>
        /// Sorts the contexts into two-level maps keyed by GetFieldInfo's pair. A sort context also
        /// creates an empty filter collection for its key, so a group that is only sorted still
        /// gets a relation. filterContextCollection must not be null, because its UseSmartLabels
        /// and Count are read.
        /// </summary>
        protected virtual void InitializeMaps(IDictionary<int, IDictionary<int, FilterContextCollection>> filterContextsMap, IDictionary<int, IDictionary<int, SortContextCollection>> sortContextsMap, SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
        {
            
            if (sortContextsMap != null && sortContextCollection != null)
            {
                for (int i = 0; i < sortContextCollection.Count; ++i)
                {
                    ISortContext sortContext = sortContextCollection[i];

                    KeyValuePair<int, int> fieldInfo = GetFieldInfo(sortContext.Field);

                    IDictionary<int, FilterContextCollection> filterContexts;
                    if (!filterContextsMap.TryGetValue(fieldInfo.Key, out filterContexts))
                    {
                        filterContexts = new Dictionary<int, FilterContextCollection>();
                        filterContextsMap.Add(fieldInfo.Key, filterContexts); 
                    }

                    IDictionary<int, SortContextCollection> sortContextColl;
                    SortContextCollection scc;
                    if (!filterContexts.ContainsKey(fieldInfo.Value))
                    {
                        FilterContextCollection fcc = new FilterContextCollection();
                        fcc.UseSmartLabels = filterContextCollection.UseSmartLabels;
                        filterContexts.Add(fieldInfo.Value, fcc);
                    }
                    if (!sortContextsMap.TryGetValue(fieldInfo.Key, out sortContextColl))
                    {
                        sortContextColl = new Dictionary<int, SortContextCollection>();
                        sortContextsMap.Add(fieldInfo.Key, sortContextColl);
                    }
                    if (!sortContextColl.TryGetValue(fieldInfo.Value, out scc))
                    {
                        scc = new SortContextCollection();
                        scc.UseSmartLabels = sortContextCollection.UseSmartLabels;
                        sortContextColl.Add(fieldInfo.Value, scc);
                    }
                    scc.Add(sortContext);
                }
            }

            // Filter contexts with the same key share one collection: two filters on fields of
            // alternative type 5 and domain element type 0 both go to map[5][0].
            for (int i = 0; i < filterContextCollection.Count; ++i)
            {
                IFilterContext filterContext = filterContextCollection[i];  
                KeyValuePair<int, int> fieldInfo = GetFieldInfo(filterContext.Field);

                IDictionary<int, FilterContextCollection> fccd;
                if (!filterContextsMap.TryGetValue(fieldInfo.Key, out fccd))
                {
                    fccd = new Dictionary<int, FilterContextCollection>();
                    filterContextsMap.Add(fieldInfo.Key, fccd);
                }
                FilterContextCollection fcc;
                if (!fccd.TryGetValue(fieldInfo.Value, out fcc))
                {
                    fcc = new FilterContextCollection();
                    fcc.UseSmartLabels = filterContextCollection.UseSmartLabels;
                    fccd.Add(fieldInfo.Value, fcc);
                }

                fcc.Add(filterContext); 
            }
        }

        /// <summary>
        /// Yields the groups in the dictionary's own enumeration order. The first one becomes the
        /// main relation, so an override can reorder the groups to choose it.
        /// </summary>
        protected virtual IEnumerable<KeyValuePair<int, IDictionary<int, FilterContextCollection>>> GetOrderedFilterContexts(IDictionary<int, IDictionary<int, FilterContextCollection>> map)
        { 
            foreach (var pair in map)
                yield return pair;  
        }

        /// <summary>
        /// Returns the pair (alternative type id, domain element type id), each 0 when it does not
        /// apply. A domain element field is checked before an alternative field, and the second id
        /// is set only for enumerated member field types. A plain field gives (0,0) and lands in
        /// RHMIModelingElement.
        /// </summary>
        protected virtual KeyValuePair<int,int> GetFieldInfo(IField field)
        {
            int domainElementTypeId = 0;
            int alternativeTypeId = 0;
            if (field is IDomainElementField)
                alternativeTypeId = ((IDomainElementField)field).AlternativeType.Id;
            else if (field is IAlternativeField)
                alternativeTypeId = ((IAlternativeField)field).AlternativeType.Id;

            if (field is IDomainField)
            {
                IFieldType ft = ((IDomainField)field).FieldType;
                if (ft.IsEnumeratedMemberField)
                    domainElementTypeId = ft.ParentEnumeratedTypeMember.Id;
            }

            return new KeyValuePair<int, int>(alternativeTypeId, domainElementTypeId);
        }

        /// <summary>
        /// Returning false forces the relation-building path even when there is nothing to sort or
        /// filter.
        /// </summary>
        protected virtual bool OptimizeEmptySortAndFilterCollections
        {
            get { return true; }
        }

        protected SqliteLibrary.GetAlternativeParentIDsDelegate GetAlternativeParentIDs
        {
            get { return getAlternativeParentIDsDelegate; }
        }

        protected HmIDCollection ChildDomainElementTypeIDs
        {
            get { return this.childDomainElementTypeIds; }
        }
    }
}
