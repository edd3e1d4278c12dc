/*
 * Builds SQLite query text that selects element IDs matching a set of filter contexts, ordered by
 * a set of sort contexts. SelectFilteredElementIDsQueryText is the entry point. It turns null
 * collections into empty ones, then either emits one flat query or groups the contexts by the key
 * that FieldLibrary.GetEnumFieldParentMemberIDOrZero returns for each field. In the grouped case
 * each group's query becomes a named subquery, and the subqueries are joined on ElementID. Each
 * subquery is assembled from three builders (select and FROM text, required join conditions,
 * filter criteria), and every fragment ends in a separator that is trimmed afterwards. Protected
 * virtual members let subclasses change the select clause, the table set, the where text and the
 * group order.
 */
namespace Syrofen.Domain.DataObjects.Sqlite
{
   using Syrofen.Support.Library;
   using Syrofen.Support.Support;
   using Syrofen.Support.Units;
   using System;
   using System.Collections.Generic;
   using System.Globalization;
   using System.Text;

   /// <summary>
   /// Holds only the three names fixed at construction, so one instance can build queries
   /// repeatedly. GetMergedFields does write alternative IDs back into the contexts passed in.
   /// </summary>
   public class SqliteFilterContextSQLGenerator
   {
      /// <summary>
      /// Table whose key column yields each row's ElementID. It is written unquoted into the
      /// SELECT, FROM and join text, and AddDefaultTablesToFromClause filters its IsDeleted column.
      /// </summary>
      private string modelingElementTypeTableName;
      /// <summary>
      /// Key column name shared by the modeling element type table, the element type table and the
      /// data tables; AddFromClauseDataTableText joins on it.
      /// </summary>
      private string keyFieldName;
      /// <summary>
      /// Optional element type table. When it is null or empty, AddDefaultTablesToFromClause adds
      /// nothing for it and AddFromClauseDataTableText joins data tables directly to the modeling
      /// element type table.
      /// </summary>
      private string elementTypeTableName;

      public SqliteFilterContextSQLGenerator(string modelingElementTypeTableName, string elementTypeTableName, string keyFieldName)
      {
         this.modelingElementTypeTableName = modelingElementTypeTableName;
         this.elementTypeTableName = elementTypeTableName;
         this.keyFieldName = keyFieldName;
      }

      /// <summary>
      /// Returns SQL that selects matching element IDs in sort order. The grouped path produces
      /// 'SELECT main.ElementID FROM (sub) AS main, (sub) AS other WHERE main.ElementID =
      /// other.ElementID ...', followed by the global conditions and ORDER BY.
      /// </summary>
      public virtual string SelectFilteredElementIDsQueryText(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
      {
         StringBuilder sb = new StringBuilder();

         // Null arguments become empty collections here, so everything below can read Count and
         // UseSmartLabels without null checks.
         InitializeContextObjects(ref sortContextCollection, ref filterContextCollection);

         // With no sort and no filter contexts, the basic query is returned as it is, with only
         // the global conditions appended.
         if (this.ProcessNoCriteriaSeparately && sortContextCollection.Count == 0 && filterContextCollection.Count == 0)
         {
            sb.Append(SelectFilteredElementIDsQueryTextBasic(sortContextCollection, filterContextCollection, true));
            // Passes true for globalWhereAdded because, with the default
            // AddDefaultTablesToFromClause, the basic query always ends in a WHERE holding the
            // IsDeleted condition. The additional SQL and ID list are therefore joined with AND
            // and qualified by the modeling element type table's key column.
            AddGlobalWhereQueryText(filterContextCollection, sb, true, this.ModelingElementTypeTableName, this.KeyFieldName);
         }
         else
         {
            // Both maps use the same key, so each key yields exactly one subquery holding its
            // filter and sort contexts.
            Dictionary<int, FilterContextCollection> fieldTypeIDMap = new Dictionary<int, FilterContextCollection>();
            Dictionary<int, SortContextCollection> sortContextsByFieldTypeIDMap = new Dictionary<int, SortContextCollection>();

            InitializeMaps(fieldTypeIDMap, sortContextsByFieldTypeIDMap, sortContextCollection, filterContextCollection);

            // Opens the outer query with a {0} placeholder for the main relation, whose name is
            // known only after the loop; the Replace at the end fills it in.
            AddGlobalSelectClauseQueryText(sb, sortContextCollection, filterContextCollection);

            string mainRelationName = null;
            StringBuilder sb2 = new StringBuilder();

            // Each group becomes a parenthesised subquery aliased RHMIModelingElement plus its
            // key; key 0 gives RHMIModelingElement and key 7 gives RHMIModelingElement7. The first
            // group yielded becomes the main relation, and every later one adds 'main.ElementID =
            // other.ElementID AND ' to sb2.
            foreach (KeyValuePair<int, FilterContextCollection> pair in GetOrderedFilterContexts(fieldTypeIDMap))
            {
               string relationName = "RHMIModelingElement";
               if (pair.Key != 0)
               {
                  relationName += pair.Key.ToString(CultureInfo.InvariantCulture);
               }

               if (mainRelationName == null)
               {
                  mainRelationName = relationName;
               }
               else
               {
                  sb2.Append(string.Format(CultureInfo.InvariantCulture, "{0}.ElementID = {1}.ElementID AND ", mainRelationName, relationName));
               }

               SortContextCollection innerSortContextCollection;
               // A filter-only group has no sort entry, so it gets an empty sort collection that
               // still carries the caller's smart label flag, which AddSelectClauseQueryTextBasic
               // compares with the filter flag.
               if (!sortContextsByFieldTypeIDMap.TryGetValue(pair.Key, out innerSortContextCollection))
               {
                  innerSortContextCollection = new SortContextCollection();
                  innerSortContextCollection.UseSmartLabels = sortContextCollection.UseSmartLabels;
               }

               // Only the main relation's subquery is built with isMainRelation true; the default
               // members ignore the flag, but overrides can act on it.
               sb.Append(string.Format(CultureInfo.InvariantCulture, "({0}) AS {1}, ", SelectFilteredElementIDsQueryTextBasic(innerSortContextCollection, pair.Value, relationName == mainRelationName), relationName));
            }

            // Drops the trailing ', ' after the last subquery alias.
            if (fieldTypeIDMap.Count > 0)
            {
               sb.Remove(sb.Length - 2, 2);
            }

            sb.Append(" ");

            if (sb2.Length > 0)
            {
               // Drops the final 'AND ' so the join list ends before the global conditions.
               sb2.Remove(sb2.Length - 4, 4);
               sb.Append(string.Format(CultureInfo.InvariantCulture, "WHERE {0} ", sb2.ToString()));
            }

            // The per-group filter collections made by InitializeMaps carry only contexts and the
            // smart label flag. So the caller's AdditionalFilterSQL and IdsToFilter are applied
            // once, here, against the main relation's ElementID column.
            AddGlobalWhereQueryText(filterContextCollection, sb, sb2.Length > 0, mainRelationName, "ElementID");
            // The delegate qualifies every ORDER BY column with the main relation's alias,
            // whatever group the sort field was placed in.
            AddSortQueryText(sortContextCollection, delegate(IField field)
            {
               return mainRelationName;
            }, sb);

            // Replaces every '{0}' in the assembled text, including the one from
            // AddGlobalSelectClauseQueryText, with the main relation alias.
            sb.Replace("{0}", mainRelationName);
         }

         return sb.ToString();
      }

      /// <summary>
      /// Opens the outer grouped query. The {0} placeholder must survive until
      /// SelectFilteredElementIDsQueryText calls Replace, so an override that keeps it must not
      /// pass it through string.Format.
      /// </summary>
      protected virtual void AddGlobalSelectClauseQueryText(StringBuilder sb, SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
      {
         sb.Append("SELECT {0}.ElementID FROM ");
      }

      /// <summary>
      /// Appends AdditionalFilterSQL in parentheses, then an IN list over IdsToFilter, each
      /// prefixed with WHERE or AND depending on globalWhereAdded. The flag is updated locally so
      /// the second condition follows the first with AND; with no prior WHERE and IDs 3 and 8 only,
      /// the result is 'WHERE rel.key IN (3,8)'.
      /// </summary>
      protected virtual void AddGlobalWhereQueryText(FilterContextCollection filterContextCollection, StringBuilder sb, bool globalWhereAdded, string relationName, string keyFieldName)
      {
         if (filterContextCollection != null)
         {
            // SQL that is only whitespace is ignored.
            if (filterContextCollection.AdditionalFilterSQL != null && filterContextCollection.AdditionalFilterSQL.Trim() != string.Empty)
            {
               string sql = filterContextCollection.AdditionalFilterSQL;

               // Upper-casing makes the LIKE and ESCAPE checks case-insensitive. The space padding
               // means only LIKE or ESCAPE written as separate words is detected.
               string upperSql = sql.ToUpper();
               if (upperSql.Contains(" LIKE ") && !upperSql.Contains(" ESCAPE "))
               {
                  sql += string.Format(CultureInfo.InvariantCulture, " ESCAPE '{0}'", SqliteLibrary.EscapeChar);
               }

               sb.Append(string.Format(CultureInfo.InvariantCulture, "{0} ({1}) ", globalWhereAdded ? "AND" : "WHERE", sql));

               globalWhereAdded = true;
            }

            if (filterContextCollection.IdsToFilter != null && filterContextCollection.IdsToFilter.Count > 0)
            {
               sb.Append(string.Format(CultureInfo.InvariantCulture, "{0} {1}.{2} IN (", globalWhereAdded ? "AND" : "WHERE", relationName, keyFieldName));
               globalWhereAdded = true;
               foreach (int id in filterContextCollection.IdsToFilter)
               {
                  sb.Append(id);
                  sb.Append(',');
               }
               // Removes the comma after the last ID; the Count check guarantees at least one.
               sb.Remove(sb.Length - 1, 1);
               sb.Append(")");
            }
         }
      }

      /// <summary>
      /// Appends one ORDER BY term, then ASC or DESC and ', ', which AddSortQueryText trims after
      /// the last term. Real fields are wrapped in round() only when there is more than one sort
      /// criterion, so values equal to SqliteLibrary.DecimalDigitsToRoundTo digits tie and later
      /// criteria decide; a single Real criterion sorts on the raw column.
      /// </summary>
      protected void AddSortQueryTextBasic(StringBuilder sb, ISortContext sc, string relationName, IField field, string columnName, bool useSmartLabel, int sortCriteriaTotalCount)
      {
         if (sortCriteriaTotalCount > 1 && sc.Field.FieldDataType == FieldDataType.Real)
         {
            sb.Append(string.Format(CultureInfo.InvariantCulture, "round({0}.`{1}`, {2}) ", relationName, columnName, SqliteLibrary.DecimalDigitsToRoundTo));
         }
         else if (sc.Field.FieldDataType == FieldDataType.Enumerated)
         {
            // Enumerated fields sort by the mapped text rather than the stored code: each
            // EnumMapping key becomes a WHEN branch yielding its value as a double-quoted string,
            // and a code absent from the mapping yields NULL. The context must be an
            // IEnumSortContext, or the cast throws.
            sb.Append(string.Format(CultureInfo.InvariantCulture, "CASE {0}.`{1}` ", relationName, columnName));

            IEnumSortContext enumSortContext = (IEnumSortContext)sc;

            System.Collections.IDictionaryEnumerator enumerator = enumSortContext.EnumMapping.GetEnumerator();

            while (enumerator.MoveNext())
            {
               sb.Append(string.Format(CultureInfo.InvariantCulture, "WHEN {0} THEN \"{1}\" ", enumerator.Key.ToString(), enumerator.Value.ToString()));
            }

            sb.Append("END ");
         }
         else
         {
            // With smart labels on, a field named Label sorts on the SmartLabel column instead of
            // the name from GetColumnName.
            sb.Append(string.Format(CultureInfo.InvariantCulture, "{0}.`{1}` ", relationName, (useSmartLabel && field.Name == "Label" ? "SmartLabel" : columnName)));
         }

         sb.Append(sc.SortOrder == SortOrder.Ascending ? "ASC, " : "DESC, ");
      }

      /// <summary>
      /// Column used in ORDER BY terms; it defaults to the field name and subclasses may map fields
      /// to other columns.
      /// </summary>
      protected virtual string GetColumnName(IField field)
      {
         return field.Name;
      }

      /// <summary>
      /// Adds nothing, not even ORDER BY, when there are no sort contexts. Otherwise each term is
      /// qualified by the relation name the delegate returns for its field, and the total count is
      /// passed so Real fields know whether to round.
      /// </summary>
      protected virtual void AddSortQueryText(SortContextCollection sortContextCollection, GetRelationNameDelegate getRelationName, StringBuilder sb)
      {
         if (sortContextCollection == null || sortContextCollection.Count == 0)
         {
            return;
         }

         sb.Append("ORDER BY ");
         for (int index = 0; index < sortContextCollection.Count; index++)
         {
            ISortContext sc = sortContextCollection[index];
            IField field = sc.Field;
            string relationName = getRelationName.Invoke(field);

            this.AddSortQueryTextBasic(sb, sc, relationName, field, GetColumnName(field), sortContextCollection.UseSmartLabels, sortContextCollection.Count);
         }

         // Removes the ', ' left by the last term.
         sb.Remove(sb.Length - 2, 2);
      }

      /// <summary>
      /// Builds one complete subquery: SELECT list and FROM tables, then a WHERE of required join
      /// and deletion conditions followed by filter criteria. Both where builders end every
      /// fragment with 'AND ', so only the last non-empty one is trimmed; the required conditions
      /// keep their trailing AND whenever criteria follow.
      /// </summary>
      protected string SelectFilteredElementIDsQueryTextBasic(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection, bool isMainRelation)
      {
         StringBuilder sb = new StringBuilder();
         StringBuilder requiredWhereSB = new StringBuilder();
         StringBuilder filterCriteriaSB = new StringBuilder();

         SelectFilteredElementIDsQueryTextBasic(sortContextCollection, filterContextCollection, isMainRelation, sb, requiredWhereSB, filterCriteriaSB);

         if (requiredWhereSB.Length > 0 || filterCriteriaSB.Length > 0)
         {
            sb.Append(" WHERE ");

            if (filterCriteriaSB.Length == 0)
            {
               requiredWhereSB.Remove(requiredWhereSB.Length - 4, 4);
            }
            else
            {
               filterCriteriaSB.Remove(filterCriteriaSB.Length - 4, 4);
            }

            sb.Append(requiredWhereSB);
            sb.Append(filterCriteriaSB);
         }

         return sb.ToString();
      }

      /// <summary>
      /// The steps must run in this order because mainQuerySQL receives SELECT before FROM.
      /// GetMergedFields, reached from the FROM step, also writes default alternative IDs into
      /// contexts holding zero, so the WHERE step sees those defaults while the earlier SELECT step
      /// sees the values as passed.
      /// </summary>
      protected void SelectFilteredElementIDsQueryTextBasic(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection, bool isMainRelation, 
         StringBuilder mainQuerySQL, StringBuilder requiredWhereSQL, StringBuilder filterContextSQL)
      {
         AddSelectClauseQueryText(filterContextCollection, sortContextCollection, mainQuerySQL, isMainRelation);
         AddFromClauseQueryText(sortContextCollection, filterContextCollection, mainQuerySQL, requiredWhereSQL, isMainRelation);
         AddWhereClauseQueryText(filterContextCollection, sortContextCollection, requiredWhereSQL, filterContextSQL, isMainRelation);
      }

      /// <summary>
      /// Starts the select list with the modeling element type table's key aliased as ElementID.
      /// Its trailing ', ' gives AddSelectClauseQueryTextBasic two characters to trim even when it
      /// adds no columns.
      /// </summary>
      protected virtual void AddSelectClauseQueryText(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, StringBuilder sb, bool isMainRelation)
      {
         sb.Append(string.Format(CultureInfo.InvariantCulture, 
            "SELECT {0}.{1} AS ElementID, ", 
            ModelingElementTypeTableName, KeyFieldName));

         AddSelectClauseQueryTextBasic(filterContextCollection, sortContextCollection, sb);
      }

      /// <summary>
      /// Adds one column per distinct field name, taken from filter contexts whose value is DBNull
      /// and from sort contexts. Keying the dictionary by name removes duplicates, and a sort
      /// context overwrites the alternative ID of a filter context with the same name.
      /// </summary>
      protected void AddSelectClauseQueryTextBasic(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, StringBuilder sb)
      {
         bool useSmartLabels = filterContextCollection.UseSmartLabels || sortContextCollection.UseSmartLabels;
         // True when only one of the two collections asks for smart labels; the plain Label column
         // is then selected alongside SmartLabel.
         bool illegalSmartLabel = filterContextCollection.UseSmartLabels != sortContextCollection.UseSmartLabels;

         Dictionary<string, int> fieldNameAlternativeIDMap = new Dictionary<string, int>();

         for (int i = 0; i < filterContextCollection.Count; i++)
         {
            IFilterContext filterContext = filterContextCollection[i];
            // Only filters whose value is DBNull add columns. GetFilteredWhereCriterion emits no
            // criterion for DBNull, so these fields are selected rather than filtered.
            if (filterContext.Value == System.DBNull.Value)
            {
               fieldNameAlternativeIDMap[filterContext.Field.Name] = filterContext.AlternativeID;
            }
         }

         for (int j = 0; j < sortContextCollection.Count; j++)
         {
            ISortContext sortContext = sortContextCollection[j];
            if (sortContext.Field != null)
            {
               // Collection member fields of domain fields are not selected, matching
               // AddFromClauseQueryText, which adds no table for them. ElementID is skipped
               // because the select list already starts with it.
               if (!(sortContext.Field is IDomainField) || !((IDomainField)sortContext.Field).FieldType.IsCollectionMemberField)
               {
                  string fieldName = sortContext.Field.Name;
                  if (fieldName != "ElementID")
                  {
                     fieldNameAlternativeIDMap[fieldName] = sortContext.AlternativeID;
                  }
               }
            }
         }

         foreach (KeyValuePair<string, int> pair in fieldNameAlternativeIDMap)
         {
            string fieldName = pair.Key;

            if (useSmartLabels && fieldName == "Label")
            {
               if (illegalSmartLabel)
               {
                  sb.Append(string.Format(CultureInfo.InvariantCulture, "{0}, ", fieldName));
               }
               fieldName = "SmartLabel";
            }

            // IsLocal is computed rather than read: it compares HMIAlternative.AlternativeID with
            // the context's alternative ID, so ID 4 gives '(HMIAlternative.AlternativeID = 4) As
            // IsLocal'.
            if (fieldName == "IsLocal")
            {
               sb.Append(string.Format(CultureInfo.InvariantCulture,
                  "(HMIAlternative.AlternativeID = {0}) As IsLocal, ",
                  pair.Value));
            }
            else if (fieldName != "ElementID")
            {
               sb.Append(string.Format(CultureInfo.InvariantCulture,
                  "`{0}`, ",
                  fieldName));
            }
         }

         // Removes the last ', ', which is the one after ElementID when no column was added.
         sb.Remove(sb.Length - 2, 2);
         sb.Append(" ");
      }

      /// <summary>
      /// Reports whether any sort or filter field is one of the four columns read from
      /// HMIModelingElement, which makes AddFromClauseQueryText join that table. Sort fields may be
      /// null and are skipped, but every filter context must have a field here.
      /// </summary>
      protected bool IncludesAnyModelingElementTableField(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
      {
         for (int i = 0; i < sortContextCollection.Count; i++)
         {
            IField field = sortContextCollection[i].Field;
            if (field != null)
            {
               string fieldName = field.Name;

               if (fieldName == "ElementID" || fieldName == "Label" ||
                  fieldName == "Notes" || fieldName == "HMIModelingElementGISIDsCount")
               {
                  return true;
               }
            }
         }

         for (int i = 0; i < filterContextCollection.Count; i++)
         {
            IField field = filterContextCollection[i].Field;
            string fieldName = field.Name;

            if (fieldName == "ElementID" || fieldName == "Label" ||
               fieldName == "Notes" || fieldName == "HMIModelingElementGISIDsCount")
            {
               return true;
            }
         }

         return false;
      }

      /// <summary>
      /// Appends each needed table plus a comma to fromClause, and its join condition plus 'AND '
      /// to whereClause; tableSet records listed tables so each appears once. The order is:
      /// HMIModelingElement when needed, the modeling element type table, the defaults, one table
      /// per data field, then HMIAlternative.
      /// </summary>
      protected void AddFromClauseQueryText(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection,
         StringBuilder fromClause, StringBuilder whereClause, bool isMainRelation)
      {
         fromClause.Append("FROM ");

         Dictionary<string, bool> tableSet = new Dictionary<string, bool>();

         if (this.IncludesAnyModelingElementTableField(sortContextCollection, filterContextCollection))
         {
            fromClause.Append("HMIModelingElement,");
            // HMIModelingElement rows are tied to the modeling element type table by ElementID and
            // limited to rows not marked deleted.
            whereClause.Append(string.Format(CultureInfo.InvariantCulture,
               "HMIModelingElement.ElementID = {0}.{1} AND HMIModelingElement.IsDeleted = {2} AND ",
               this.ModelingElementTypeTableName, this.KeyFieldName, SqliteLibrary.FalseKeyword));
            tableSet.Add("HMIModelingElement", true);
         }

         // Overrides of IncludeModelingElementTableInFromClause can leave this table out; the
         // tableSet check avoids a second listing when its name is HMIModelingElement.
         if (IncludeModelingElementTableInFromClause(filterContextCollection, sortContextCollection, isMainRelation) && !tableSet.ContainsKey(ModelingElementTypeTableName))
         {
            fromClause.Append(ModelingElementTypeTableName);
            fromClause.Append(',');
            tableSet[ModelingElementTypeTableName] = true;
         }

         AddDefaultTablesToFromClause(fromClause, whereClause, tableSet, filterContextCollection, sortContextCollection, isMainRelation);

         bool hasElementType = false;
         foreach (KeyValuePair<IField, int> pair in GetMergedFields(filterContextCollection, sortContextCollection))
         {
            IField field = pair.Key;

            // Collection member fields get no table here, matching their omission from the select
            // list.
            if (field is IDomainField && ((IDomainField)field).FieldType.IsCollectionMemberField)
            {
               continue;
            }

            // All alternative fields are handled here because the data fields are used to build the alternative stuff
            hasElementType |= (field is IDomainElementField);

            // Only IDataField fields bring a table, and each table is joined once however many
            // fields it supplies.
            IDataField dataField = field as IDataField;

            if (dataField != null && !tableSet.ContainsKey(dataField.TableName))
            {
               this.AddFromClauseDataTableText(dataField, dataField.TableName, fromClause, whereClause, KeyFieldName);

               tableSet.Add(dataField.TableName, true);
            }
         }

         // HMIAlternative is listed without adding a join condition to whereClause. The IsLocal
         // expressions in the select list and the criteria read its AlternativeID.
         if (hasElementType && !tableSet.ContainsKey("HMIAlternative"))
         {
            fromClause.Append("HMIAlternative,");
            tableSet.Add("HMIAlternative", true);
         }

         // Replaces the final comma with a space; 'FROM HMIModelingElement,T,' becomes 'FROM
         // HMIModelingElement,T '.
         fromClause.Remove(fromClause.Length - 1, 1);
         fromClause.Append(' ');
      }

      /// <summary>
      /// By default the modeling element type table is in every subquery; overrides can use
      /// isMainRelation and the contexts to drop it.
      /// </summary>
      protected virtual bool IncludeModelingElementTableInFromClause(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, bool isMainRelation)
      {
         return true;
      }

      /// <summary>
      /// Adds the element type table, when one is configured, joined on the key column to the
      /// modeling element type table. It always adds the condition that the modeling element type
      /// row is not deleted, so by default the required where builder is never empty and each
      /// subquery has a WHERE.
      /// </summary>
      protected virtual void AddDefaultTablesToFromClause(StringBuilder fromClause, StringBuilder whereClause, IDictionary<string, bool> tableSet,
         FilterContextCollection filterContexts, SortContextCollection sortContexts, bool isMainRelation)
      {
         // Handling the special cases where there will not be an ElementType
         if (!string.IsNullOrEmpty(this.ElementTypeTableName))
         {
            fromClause.Append(ElementTypeTableName);
            fromClause.Append(',');

            whereClause.Append(string.Format(CultureInfo.InvariantCulture, "{0}.{1} = {2}.{1} AND ", ElementTypeTableName, this.KeyFieldName, this.ModelingElementTypeTableName));

            // Add throws ArgumentException on an existing key, so the element type table name must
            // differ from HMIModelingElement and from the modeling element type table when both
            // are listed.
            tableSet.Add(ElementTypeTableName, true);
         }

         whereClause.Append(string.Format(CultureInfo.InvariantCulture,
            "{0}.IsDeleted = {1} AND ",
            this.ModelingElementTypeTableName,
            SqliteLibrary.FalseKeyword));
      }

      /// <summary>
      /// Lists a data field's table and joins it on idFieldName: to the element type table when one
      /// is configured, otherwise directly to the modeling element type table. HMIModelingElement
      /// is keyed by ElementID, so for it the left side uses ElementID, giving
      /// 'HMIModelingElement.ElementID = E.K AND ' for element type table E and key K.
      /// </summary>
      protected virtual void AddFromClauseDataTableText(IField field, string fieldTableName, StringBuilder fromClause, StringBuilder whereClause, string idFieldName)
      {
         fromClause.Append(fieldTableName);
         fromClause.Append(',');

         if (!string.IsNullOrEmpty(ElementTypeTableName))
         {
            string joinKeyFieldName = fieldTableName == "HMIModelingElement" ? "ElementID" : idFieldName;

            whereClause.Append(string.Format(CultureInfo.InvariantCulture, "{0}.{1} = {2}.{3} AND ", fieldTableName, joinKeyFieldName, ElementTypeTableName, idFieldName));
         }
         else
         {
            whereClause.Append(string.Format(CultureInfo.InvariantCulture, "{0}.{2} = {1}.{2} AND ", fieldTableName, ModelingElementTypeTableName, idFieldName));
         }
      }

      /// <summary>
      /// Returns every non-null field from the filters, then from the sorts, each with its
      /// alternative ID, without removing duplicates. Contexts must be the concrete FilterContext
      /// and SortContext types because they are cast. An alternative field whose context holds zero
      /// takes the field's ActiveAlternativeID, and this is written back into the context itself.
      /// </summary>
      protected IList<KeyValuePair<IField, int>> GetMergedFields(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection)
      {
         List<KeyValuePair<IField, int>> fieldAltIDPairs = new List<KeyValuePair<IField, int>>(
             (filterContextCollection == null ? 0 : filterContextCollection.Count) +
             (sortContextCollection == null ? 0 : sortContextCollection.Count));

         if (filterContextCollection != null)
         {
            foreach (IFilterContext ifc in filterContextCollection)
            {
               FilterContext fc = (FilterContext)ifc;
               if (fc.Field != null)
               {
                  if (fc.Field is IAlternativeField && fc.AlternativeID == 0)
                  {
                     fc.AlternativeID = ((IAlternativeField)fc.Field).ActiveAlternativeID;
                  }

                  fieldAltIDPairs.Add(new KeyValuePair<IField, int>(fc.Field, fc.AlternativeID));
               }
            }
         }

         if (sortContextCollection != null)
         {
            foreach (ISortContext isc in sortContextCollection)
            {
               SortContext sc = (SortContext)isc;
               if (sc.Field != null)
               {
                  if (sc.Field is IAlternativeField && sc.AlternativeID == 0)
                  {
                     sc.AlternativeID = ((IAlternativeField)sc.Field).ActiveAlternativeID;
                  }

                  fieldAltIDPairs.Add(new KeyValuePair<IField, int>(sc.Field, sc.AlternativeID));
               }
            }
         }

         return fieldAltIDPairs;
      }

      /// <summary>
      /// The default names the key column ElementID for ElementID criteria and adds only filter
      /// criteria, leaving the required conditions as the FROM step wrote them.
      /// </summary>
      protected virtual void AddWhereClauseQueryText(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, StringBuilder sb, StringBuilder filterCriteriaSb, bool isMainRelation)
      {
         this.GetFilteredWhereClause(filterContextCollection, sortContextCollection, "ElementID", isMainRelation, sb, filterCriteriaSb);
      }

      /// <summary>
      /// Overrides may also add to requiredWhereSQL; the default writes only to filterCriteriaSQL.
      /// </summary>
      protected virtual void GetFilteredWhereClause(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection,
         string elementIDFieldName, bool isMainRelation, StringBuilder requiredWhereSQL, StringBuilder filterCriteriaSQL)
      {
         filterCriteriaSQL.Append(GetFilteredWhereClauseBasic(filterContextCollection, sortContextCollection, elementIDFieldName));
      }

      /// <summary>
      /// Only domain fields that are not collection members produce criteria; null contexts and
      /// other field kinds are skipped.
      /// </summary>
      protected virtual bool ShouldProcessFilterContext(IFilterContext fc)
      {
         if (fc == null)
         {
            return false;
         }

         IDomainField field = fc.Field as IDomainField;
         return (field != null && !field.FieldType.IsCollectionMemberField);
      }

      /// <summary>
      /// Builds the filter criteria, each ending in 'AND ' for the caller to trim.
      /// AdditionalFilterSQL is appended raw, without the parentheses or ESCAPE check that
      /// AddGlobalWhereQueryText applies.
      /// </summary>
      protected StringBuilder GetFilteredWhereClauseBasic(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, string elementIDFieldName)
      {
         StringBuilder sb = new StringBuilder();

         foreach (IFilterContext fc in filterContextCollection)
         {
            if (ShouldProcessFilterContext(fc))
            {
               GetFilteredWhereCriterion(fc, sb, filterContextCollection.UseSmartLabels, elementIDFieldName);
            }
         }

         if (!string.IsNullOrEmpty(filterContextCollection.AdditionalFilterSQL))
         {
            sb.Append(filterContextCollection.AdditionalFilterSQL);
            sb.Append(" AND ");
         }
         return sb;
      }

      /// <summary>
      /// Appends one criterion ending in 'AND ' for a filter context. A null value yields IS NULL,
      /// or IS NOT NULL for NotEqualTo, but only for Referenced fields; other null filters and
      /// every DBNull filter add nothing.
      /// </summary>
      protected void GetFilteredWhereCriterion(IFilterContext fc, StringBuilder sb, bool useSmartLabels, string elementIDFieldName)
      {
         object value = fc.Value;

         if (value == null)
         {
            if (fc.Field.FieldDataType == FieldDataType.Referenced)
            {
               if (fc.ComparisonOperator == ComparisonOperator.NotEqualTo)
               {
                  sb.Append(string.Format(CultureInfo.InvariantCulture, "{0} IS NOT NULL AND ", fc.Field.Name));
               }
               else
               {
                  sb.Append(string.Format(CultureInfo.InvariantCulture, "{0} IS NULL AND ", fc.Field.Name));
               }
            }
         }
         else if (value != System.DBNull.Value)
         {
            string comparisonOperatorText;
            string fcValueText;
            bool usingLikeKeyword = false;

            // Contains and BeginsWith become LIKE patterns, so value ab gives %ab% or ab%.
            // usingLikeKeyword later adds the ESCAPE clause for text fields and keeps Label from
            // switching to the smart label.
            switch (fc.ComparisonOperator)
            {
               case ComparisonOperator.Contains:
                  comparisonOperatorText = "LIKE";
                  fcValueText = string.Format(CultureInfo.InvariantCulture, "%{0}%", value.ToString());
                  usingLikeKeyword = true;
                  break;
               case ComparisonOperator.BeginsWith:
                  comparisonOperatorText = "LIKE";
                  fcValueText = string.Format(CultureInfo.InvariantCulture, "{0}%", value.ToString());
                  usingLikeKeyword = true;
                  break;
               default:
                  comparisonOperatorText = Syrofen.Domain.DataObjects.DataLibrary.ComparisonOperatorText(fc.ComparisonOperator);
                  fcValueText = value.ToString();
                  break;
            }

            string whereFieldName;

            // True means the final Append wraps the field name in backquotes; it is cleared
            // wherever whereFieldName already holds a full expression.
            bool unquotedFieldName = true;
            switch (fc.Field.Name)
            {
               case "ElementID":
                  whereFieldName = elementIDFieldName;
                  break;
               case "Label":
                  // Exact Label comparisons with smart labels use the SmartLabel column, with the
                  // value converted by StringLibrary.GetSmartLabel. LIKE patterns stay on Label
                  // because their value already carries % wildcards.
                  if (useSmartLabels && !usingLikeKeyword)
                  {
                     whereFieldName = "SmartLabel";
                     fcValueText = StringLibrary.GetSmartLabel(fcValueText.ToString());
                  }
                  else
                  {
                     whereFieldName = "Label";
                  }
                  break;
               case "IsLocal":
                  // IsLocal becomes a test of HMIAlternative.AlternativeID against the context's
                  // alternative ID, and that test's result is what the filter value is compared
                  // with.
                  whereFieldName = string.Format(CultureInfo.InvariantCulture, "(HMIAlternative.AlternativeID = {0})", fc.AlternativeID);
                  unquotedFieldName = false;
                  break;
               default:
                  whereFieldName = fc.Field.Name;
                  break;
            }

            switch (fc.Field.FieldDataType)
            {
               case FieldDataType.Real:
                  {
                     // Real fields must implement IUnitizedField. The filter value is converted
                     // using the field's storage and working units, then
                     // GetLimitsForFuzzyComparison gives low and high bounds around it.
                     IUnitizedField uField = (IUnitizedField)fc.Field;
                     Unit storageUnit = Unit.FromIndex(uField.StorageUnitIndex);
                     Unit workingUnit = Unit.FromIndex(uField.WorkingUnitIndex);
                     double wFCValue = storageUnit.ConvertFrom(System.Convert.ToDouble(fc.Value), workingUnit);
                     double low;
                     double high;
                     Syrofen.Domain.DataObjects.DataLibrary.GetLimitsForFuzzyComparison(wFCValue, out low, out high);

                     // EqualTo becomes BETWEEN low AND high. GreaterThanOrEqualTo and LessThan
                     // both use low, and GreaterThan and LessThanOrEqualTo both use high, so each
                     // pair of opposite operators splits non-null values at the same bound.
                     switch (fc.ComparisonOperator)
                     {
                        case ComparisonOperator.EqualTo:
                           comparisonOperatorText = "BETWEEN";
                           fcValueText = string.Format(CultureInfo.InvariantCulture, "{0} AND {1}", low, high);
                           break;
                        case ComparisonOperator.GreaterThanOrEqualTo:
                        case ComparisonOperator.LessThan:
                           fcValueText = string.Format(CultureInfo.InvariantCulture, "{0}", low);
                           break;
                        case ComparisonOperator.GreaterThan:
                        case ComparisonOperator.LessThanOrEqualTo:
                           fcValueText = string.Format(CultureInfo.InvariantCulture, "{0}", high);
                           break;
                        case ComparisonOperator.NotEqualTo:
                           // NotEqualTo becomes a complete outside-the-bounds expression with the
                           // backquoted name inside it, so the operator and value are emptied and
                           // the outer backquotes disabled.
                           whereFieldName = string.Format(CultureInfo.InvariantCulture, "(`{2}` {0} {1} OR `{2}` {3} {4})",
                              Syrofen.Domain.DataObjects.DataLibrary.ComparisonOperatorText(ComparisonOperator.LessThan), low, whereFieldName, Syrofen.Domain.DataObjects.DataLibrary.ComparisonOperatorText(ComparisonOperator.GreaterThan), high);
                           unquotedFieldName = false;  // To specify the parentheses surrounding the field + comparison operator clause
                           comparisonOperatorText = fcValueText = string.Empty;
                           break;
                     }
                     break;
                  }
               case FieldDataType.Text:
               case FieldDataType.LongText:
                  if (fcValueText != null)
                  {
                     // Single quotes are doubled before quoting, so O'Neil becomes 'O''Neil', or
                     // '%O''Neil%' followed by an ESCAPE clause for Contains.
                     fcValueText = fcValueText.Replace("'", "''");
                  }

                  fcValueText = string.Format(CultureInfo.InvariantCulture, "'{0}'", fcValueText);

                  if (usingLikeKeyword)
                  {
                     fcValueText += string.Format(CultureInfo.InvariantCulture, " ESCAPE '{0}'", SqliteLibrary.EscapeChar);
                  }
                  break;
               case FieldDataType.Boolean:
                  // Only a boxed bool is mapped to SqliteLibrary's keywords; other values keep
                  // their ToString text.
                  if (fc.Value is bool)
                  {
                     fcValueText = ((bool)fc.Value) ? SqliteLibrary.TrueKeyword : SqliteLibrary.FalseKeyword;
                  }
                  break;
               case FieldDataType.Referenced:
                  // Non-int values compare against 0. For NotEqualTo, an int builds '(name op
                  // value OR name IS NULL)', so elements with no reference also count as
                  // different.
                  if (!(fc.Value is int))
                  {
                     fcValueText = "0";
                  }
                  else if (fc.ComparisonOperator == ComparisonOperator.NotEqualTo)
                  {
                     whereFieldName = string.Format(CultureInfo.InvariantCulture, "({0} {1} {2} OR {0} IS NULL)", whereFieldName, comparisonOperatorText, fcValueText);
                     fcValueText = comparisonOperatorText = string.Empty;
                     unquotedFieldName = false;
                  }
                  break;
            }

            // The fourth argument is a backquote or nothing. In the expression cases the operator
            // and value are empty, so only the expression and 'AND' remain.
            sb.Append(string.Format(CultureInfo.InvariantCulture, "{3}{0}{3} {1} {2} AND ", 
               whereFieldName, comparisonOperatorText, fcValueText, unquotedFieldName ? "`" : ""));
         }
      }

      /// <summary>
      /// Replaces null collections with empty ones. A new collection copies UseSmartLabels from the
      /// other argument when that one was supplied; when both are null, both keep their default.
      /// </summary>
      protected void InitializeContextObjects(ref SortContextCollection sortContextCollection, ref FilterContextCollection filterContextCollection)
      {
         bool sortContextCollectionWasNull = false;

         if (sortContextCollection == null)
         {
            sortContextCollectionWasNull = true;
            sortContextCollection = new SortContextCollection();
            if (filterContextCollection != null)
            {
               sortContextCollection.UseSmartLabels = filterContextCollection.UseSmartLabels;
            }
         }

         if (filterContextCollection == null)
         {
            filterContextCollection = new FilterContextCollection();
            if (!sortContextCollectionWasNull)
            {
               filterContextCollection.UseSmartLabels = sortContextCollection.UseSmartLabels;
            }
         }
      }

      /// <summary>
      /// Groups contexts by FieldLibrary.GetEnumFieldParentMemberIDOrZero of each field. A sort
      /// context also creates an empty filter group for its key, because
      /// SelectFilteredElementIDsQueryText walks only the filter map and would otherwise drop that
      /// sort group. New groups copy only the source collection's smart label flag, and
      /// filterContextCollection must not be null.
      /// </summary>
      protected void InitializeMaps(Dictionary<int, FilterContextCollection> filterContextsMap, Dictionary<int, SortContextCollection> sortContextsMap,
         SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
      {
         if (sortContextCollection != null && sortContextsMap != null)
         {
            for (int i = 0; i < sortContextCollection.Count; i++)
            {
               ISortContext sortContext = sortContextCollection[i];
               int parentMemberId = FieldLibrary.GetEnumFieldParentMemberIDOrZero(sortContext.Field);

               if (!filterContextsMap.ContainsKey(parentMemberId))
               {
                  FilterContextCollection innerFCC = new FilterContextCollection();
                  innerFCC.UseSmartLabels = filterContextCollection.UseSmartLabels;
                  filterContextsMap.Add(parentMemberId, innerFCC);
               }

               if (!sortContextsMap.ContainsKey(parentMemberId))
               {
                  SortContextCollection innerSCC = new SortContextCollection();
                  innerSCC.UseSmartLabels = sortContextCollection.UseSmartLabels;
                  sortContextsMap.Add(parentMemberId, innerSCC);
               }

               sortContextsMap[parentMemberId].Add(sortContext);
            }
         }

         for (int i = 0; i < filterContextCollection.Count; i++)
         {
            IFilterContext filterContext = filterContextCollection[i];
            int parentMemberId = FieldLibrary.GetEnumFieldParentMemberIDOrZero(filterContext.Field);

            if (!filterContextsMap.ContainsKey(parentMemberId))
            {
               FilterContextCollection innerFCC = new FilterContextCollection();
               innerFCC.UseSmartLabels = filterContextCollection.UseSmartLabels;
               filterContextsMap.Add(parentMemberId, innerFCC);
            }

            filterContextsMap[parentMemberId].Add(filterContext);
         }
      }

      /// <summary>
      /// The default order is the map's enumeration order. The first pair yielded becomes the main
      /// relation that the outer SELECT, the joins, the global conditions and ORDER BY refer to.
      /// </summary>
      protected virtual IEnumerable<KeyValuePair<int, FilterContextCollection>> GetOrderedFilterContexts(IDictionary<int, FilterContextCollection> map)
      {
         foreach (KeyValuePair<int, FilterContextCollection> pair in map)
         {
            yield return pair;
         }
      }

      protected string ModelingElementTypeTableName
      {
         get { return modelingElementTypeTableName; }
      }

      protected string KeyFieldName
      {
         get { return keyFieldName; }
      }

      protected string ElementTypeTableName
      {
         get { return elementTypeTableName; }
      }

      /// <summary>
      /// When true, a request with no sort and no filter contexts produces a single flat query
      /// instead of the grouped form.
      /// </summary>
      protected virtual bool ProcessNoCriteriaSeparately
      {
         get
         {
            return true;
         }
      }

      /// <summary>
      /// Records an alternative ID per alternative type ID. A non-zero entry is kept; a zero or
      /// missing entry is replaced by hintAlternativeID, or by the field's ActiveAlternativeID when
      /// the hint is zero and the field is an IAlternativeField. An entry of 0 with hint 0 and
      /// active ID 4 becomes 4.
      /// </summary>
      private void UpdateAlternativeTypeAlternativeIDMap(IDomainElementField field, int hintAlternativeID,
         IDictionary<int, int> map)
      {
         int alternativeID = 0;
         if (map.TryGetValue(field.AlternativeType.Id, out alternativeID))
         {
            if (alternativeID != 0)
            {
               return;
            }
            else
            {
               map.Remove(field.AlternativeType.Id);
            }
         }
         alternativeID = hintAlternativeID;
         if (alternativeID == 0 && field is IAlternativeField)
         {
            alternativeID = ((IAlternativeField)field).ActiveAlternativeID;
         }
         map.Add(field.AlternativeType.Id, alternativeID);
      }

      /// <summary>
      /// Returns the relation alias that qualifies a field's ORDER BY column.
      /// </summary>
      protected delegate string GetRelationNameDelegate(IField field);
   }
}
