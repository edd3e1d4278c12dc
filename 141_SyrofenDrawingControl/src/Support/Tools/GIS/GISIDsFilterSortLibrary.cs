/*
 * Filters and sorts a set of element IDs by building an in-memory DataTable with one row per
 * positive ID and one column per filter or sort field. A DataView then applies a filter expression
 * and a sort string built from the contexts. SelectElementIDsWithDataView adds the ID rows first,
 * then the filter columns, then the sort columns. Each new column is filled from the field's
 * values, and the resulting view is returned wrapped as an ID collection. ValidateWithResultFields
 * builds the same columns and filter without adding ID rows, so a bad expression shows up when the
 * view is created. The IDs given to the constructor are used whenever the filter contexts carry no
 * IDs of their own.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Data;
using System.Collections;
using System.Globalization;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Framework.Manager;
using DataLibrary = Syrofen.Domain.DataObjects.DataLibrary;

namespace Syrofen.Drawing.Control.Support.Tools.GIS
{
   public class GISIDsFilterSortLibrary
   {
      public GISIDsFilterSortLibrary(HmIDCollection ids)
      {
         ElementIds = ids;
      }

      public void ValidateWithResultFields(FilterContextCollection dbFilterFields)
      {
         // This changes the caller's collection. It also makes the ID choice in
         // AddDataColumnsFromFields pick IdsToFilter over the empty table.
         if (dbFilterFields.IdsToFilter == null)
            dbFilterFields.IdsToFilter = new HmIDCollection();

         // Build the table
         DataTable dataTable = new DataTable();
         // The invariant locale makes string comparisons in the filter and sort independent of the
         // user's culture.
         dataTable.Locale = CultureInfo.InvariantCulture;
         // Holds the element ID of each row. Value columns added later are filled in the same row
         // order.
         dataTable.Columns.Add("TableElementID", typeof(int));

         AddDataColumnsFromFields(dataTable, dbFilterFields);

         // Get the filter and sort settings
         string filterText = FilterText(dbFilterFields);

         // The view is created only for its side effect. Building it parses the filter text
         // against the typed columns, so a malformed expression or an unknown column name throws
         // here.
         DataView dataView = new DataView(dataTable, filterText.Trim(), string.Empty, DataViewRowState.CurrentRows);
      }

      public IHmIDDelayedCollection SelectElementIDsWithDataView(FilterContextCollection dbFilterFields, SortContextCollection dbSortFields)
      {
         // Build the table
         DataTable dataTable = new DataTable();
         dataTable.Locale = CultureInfo.InvariantCulture;
         dataTable.Columns.Add("TableElementID", typeof(int));
         // Suspends notifications, index upkeep and constraints while rows and columns are filled;
         // EndLoadData restores them.
         dataTable.BeginLoadData();

         // add empty data rows to the table
         if (dbFilterFields.IdsToFilter == null || dbFilterFields.IdsToFilter.Count == 0)
         {
            // With no IDs to filter, each positive constructor ID gets a row. IDs of zero or less
            // are skipped, as LoadDataRowFor does, so the two stay aligned row for row.
            for (int i = 0; i < ElementIds.Count; i++)
            {
               if (ElementIds[i] > 0)
                  dataTable.Rows.Add(new object[] { ElementIds[i] });
            }
         }
         else
         {
            // Otherwise rows come only from the positive IDs in IdsToFilter.
            for (int i = 0; i < dbFilterFields.IdsToFilter.Count; i++)
            {
               if (dbFilterFields.IdsToFilter[i] > 0)
                  dataTable.Rows.Add(new object[] { dbFilterFields.IdsToFilter[i] });
            }
         }

         // load all filter fields
         AddDataColumnsFromFields(dataTable, dbFilterFields);

         // load sort fields
         AddDataColumnsFromFields(dataTable, dbSortFields, dbFilterFields.IdsToFilter != null && dbFilterFields.IdsToFilter.Count > 0 ? dbFilterFields.IdsToFilter : ElementIds);

         // By this point every filter and sort column is filled.
         dataTable.EndLoadData();

         // Get the filter and sort settings
         string filterText = FilterText(dbFilterFields);
         // The trailing space that AddFilterText appends is removed by the Trim calls below.
         string sortText = SortText(dbSortFields);

         DataView dataView = new DataView(dataTable, filterText.Trim(), sortText.Trim(), DataViewRowState.CurrentRows);

         // The filtered and sorted view is handed over as it is; no IDs are copied out here.
         return new DataViewDelayedHmIDCollection(dataView);
      }

      #region Data Filtering

      /// <summary>
      /// Adds one column per distinct field name, across both the filter contexts and the
      /// additional filter fields. Values are loaded only when a column is new, so a field used
      /// twice is fetched once.
      /// </summary>
      private void AddDataColumnsFromFields(DataTable dataTable, FilterContextCollection filterContextCollection)
      {
         if (filterContextCollection != null)
         {
            // Uses the filter's own IDs when it has some, or when the table has no rows; otherwise
            // it uses the constructor IDs. This matches the list the rows were built from.
            // Example: IdsToFilter is empty and the table has 5 rows, so ElementIds is used.
            HmIDCollection ids = filterContextCollection.IdsToFilter != null && (filterContextCollection.IdsToFilter.Count > 0 || dataTable.Rows.Count == 0) ? filterContextCollection.IdsToFilter : ElementIds;

            // add data columns corresponding to the filter
            for (int i = 0; i < filterContextCollection.Count; i++)
            {
               IField field = filterContextCollection[i].Field;
               DataColumn dataColumn = dataTable.Columns[field.Name];

               if (dataColumn == null)
               {
                  // The column type follows the field's data type, so filter comparisons in the
                  // expression are typed rather than textual.
                  dataColumn = dataTable.Columns.Add(field.Name, TypeLibrary.TypeFromFieldDataType(field.FieldDataType));
                  LoadDataRowFor(dataTable, dataColumn, field, ids);
               }
            }

            // Each map value is a field that also needs its own column so the filter can refer to
            // it by name. The keys are not used here.
            if (filterContextCollection.AdditionalFilterStringToFieldsMap.Count > 0)
            {
               // add data columns for for any additional filter fields such as calculated filter result fields
               foreach (DictionaryEntry entry in filterContextCollection.AdditionalFilterStringToFieldsMap)
               {
                  IField field = (IField)entry.Value;
                  DataColumn dataColumn = dataTable.Columns[field.Name];

                  if (dataColumn == null)
                  {
                     dataColumn = dataTable.Columns.Add(field.Name, TypeLibrary.TypeFromFieldDataType(field.FieldDataType));
                     LoadDataRowFor(dataTable, dataColumn, field, ids);
                  }
               }
            }
         }
      }


      /// <summary>
      /// Loads sort columns from the given ID list, which the caller picks to match the rows
      /// already in the table.
      /// </summary>
      private void AddDataColumnsFromFields(DataTable dataTable, SortContextCollection sortContextCollection, HmIDCollection ids)
      {
         if (sortContextCollection != null)
         {

            // add data columns corresponding to the sort context
            for (int i = 0; i < sortContextCollection.Count; i++)
            {
               IField field = sortContextCollection[i].Field;
               DataColumn dataColumn = dataTable.Columns[field.Name];

               if (dataColumn == null)
               {
                  dataColumn = dataTable.Columns.Add(field.Name, TypeLibrary.TypeFromFieldDataType(field.FieldDataType));
                  LoadDataRowFor(dataTable, dataColumn, field, ids);
               }

               // add a special data column for the mapped enum fields
               if (field.FieldDataType == FieldDataType.Enumerated)
               {
                  // Every enumerated sort context also gets a computed string column, named with
                  // the _EnumMap suffix, that maps each raw value to its mapped text. AddSortText
                  // sorts on that column instead of the raw one.
                  dataTable.Columns.Add(field.Name + "_EnumMap", typeof(string), EnumDataColumnExpression((IEnumSortContext)sortContextCollection[i]));
               }
            }
         }
      }

      /// <summary>
      /// Builds a nested IIF expression from the mapping. With mapping 1→A, 2→B, 3→C and field F,
      /// the steps give IIF(F = 1, 'A', ), then IIF(F = 1, 'A', IIF(F = 2, 'B', )), then IIF(F = 1,
      /// 'A', IIF(F = 2, 'B', 'C')). The last entry in enumeration order is therefore the fallback
      /// for any other value. A single entry yields just its quoted text, and an empty mapping
      /// yields an empty string.
      /// </summary>
      private string EnumDataColumnExpression(IEnumSortContext context)
      {
         StringBuilder dataColumnExpression = new StringBuilder();

         string originalEnumFieldName = context.Field.Name;
         int numOfEnumValues = context.EnumMapping.Count;
         IDictionaryEnumerator enumMappingEnumerator = context.EnumMapping.GetEnumerator();

         // insertIndex always sits just before the closing parentheses added so far, so each new
         // IIF nests in the previous one's else branch.
         int insertIndex = 0;
         int j = 0;
         while (enumMappingEnumerator.MoveNext())
         {
            if (j < numOfEnumValues - 1)
            {
               string valueString = string.Format(CultureInfo.InvariantCulture, "IIF({0} = {1}, '{2}', ", originalEnumFieldName, enumMappingEnumerator.Key.ToString(), enumMappingEnumerator.Value.ToString());
               dataColumnExpression.Insert(insertIndex, valueString);
               insertIndex += valueString.Length;

               dataColumnExpression.Insert(insertIndex, ")");
            }
            else
            {
               dataColumnExpression.Insert(insertIndex, string.Format(CultureInfo.InvariantCulture, "'{0}'", enumMappingEnumerator.Value.ToString()));
            }

            j++;
         }

         return dataColumnExpression.ToString();
      }

      /// <summary>
      /// Fills column dc in ID order, skipping IDs of zero or less as the row builder does, so the
      /// nth positive ID lands in row n. A unitized field is switched to its storage unit while
      /// values are read, and the finally block restores its working unit even if reading throws.
      /// </summary>
      private void LoadDataRowFor(DataTable dataTable, DataColumn dc, IField field, HmIDCollection ids)
      {   // maintains old unit conversion behavior
         UnitConversionManager.UnitIndex originalWorkingIndex = UnitConversionManager.UnitIndex.None;
         bool fieldIsUnitized = field is IUnitizedField;

         if (fieldIsUnitized)
         {
            IUnitizedField unitizedField = (IUnitizedField)field;
            originalWorkingIndex = unitizedField.WorkingUnitIndex;
            unitizedField.WorkingUnitIndex = unitizedField.StorageUnitIndex;
         }

         try
         {
            IDictionary dictionary = GetValues(field, ids);
            int rowIndex = 0;
            for (int i = 0; i < ids.Count; i++)
            {
               // Ids of zero or less have no row.
               if (ids[i] <= 0)
                  continue;

               object value;
               try
               {
                  // A failing lookup is traced and stored as DBNull instead of aborting the whole
                  // column.
                  value = dictionary[ids[i]];
               }
               catch (Exception ex)
               {
                  TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(GISIDsFilterSortLibrary), "LoadDataRowFor", ex);
                  value = DBNull.Value;
               }

               // NaN doubles and nulls both become DBNull, so the filter and sort treat them as
               // missing values.
               if (value is double)
               {
                  if (Double.IsNaN((double)value))
                  {
                     value = DBNull.Value;
                  }
               }
               else if (value == null)
               {
                  value = DBNull.Value;          // generic numbers don't have values
               }

               // rowIndex advances only for IDs that got a row, which keeps the values aligned
               // with the rows.
               dataTable.Rows[rowIndex++][dc] = value;
            }
         }
         finally
         {
            if (fieldIsUnitized)
            {
               IUnitizedField unitizedField = (IUnitizedField)field;
               unitizedField.WorkingUnitIndex = originalWorkingIndex;
            }
         }

      }

      /// <summary>
      /// Tries the field's bulk GetValues first. Only an IndexOutOfRangeException triggers the
      /// per-ID fallback into a Hashtable; other exceptions propagate.
      /// </summary>
      private IDictionary GetValues(IField field, HmIDCollection ids)
      {
         IDictionary values = null;

         try
         {
            values = field.GetValues(ids);
         }
         catch (IndexOutOfRangeException)
         {
            values = new Hashtable(ids.Count);
            for (int i = 0; i < ids.Count; i++)
            {
               values[ids[i]] = field.GetValue(ids[i]);
            }
         }

         return values;
      }

      private string FilterText(FilterContextCollection col1)
      {
         StringBuilder sb = new StringBuilder();

         AddFilterText(col1, sb);

         return sb.ToString();
      }

      /// <summary>
      /// Joins the contexts that have a non-null value with AND; a context with a null value adds
      /// nothing.
      /// </summary>
      private void AddFilterText(FilterContextCollection col, StringBuilder sb)
      {
         if (col != null)
         {
            for (int i = 0; i < col.Count; i++)
            {
               IFilterContext filterContext = col[i];
               if (filterContext.Value != null)
               {
                  if (sb.Length > 0)
                     sb.Append(" AND ");
                  object value = filterContext.Value;

                  // The value is treated as being in the field's working unit and converted to its
                  // storage unit, to match the column, which was loaded in storage units. This
                  // cast requires the value to be a double.
                  if (filterContext.Field is IUnitizedField)
                  {
                     IUnitizedField unitizedField = (IUnitizedField)filterContext.Field;
                     Unit storageUnit = Unit.FromIndex(unitizedField.StorageUnitIndex);
                     Unit workingUnit = Unit.FromIndex(unitizedField.WorkingUnitIndex);                 

                     value = storageUnit.ConvertFrom((double)value, workingUnit);
                  }

                  // This also covers double attribute definitions with a nonempty TypeCategory;
                  // those get the tolerance below but no unit conversion.
                  if (IsUnitized(filterContext.Field))
                  {
                     // fudge the unit conversion to get the desired results
                     double adjustmentFactor = 0.000001;
                     // Widens the value by a millionth of itself. For 100 the band is 99.9999 to
                     // 100.0001, and for -100, Min and Max keep it ordered as -100.0001 to
                     // -99.9999. Strict operators use the far bound and inclusive ones the near
                     // bound, so values inside the band count as equal. Between and NotBetween use
                     // that band around the single value.
                     double fudgedLowerValue = Math.Min((double)value * (1.0 - adjustmentFactor), (double)value * (1.0 + adjustmentFactor));
                     double fudgedHigherValue = Math.Max((double)value * (1.0 - adjustmentFactor), (double)value * (1.0 + adjustmentFactor));

                     switch (filterContext.ComparisonOperator)
                     {
                        case ComparisonOperator.Between:
                           sb.Append(string.Format(CultureInfo.InvariantCulture, "({1} <= {0} AND {0} <= {2})",
                               filterContext.Field.Name, fudgedLowerValue, fudgedHigherValue));
                           break;
                        case ComparisonOperator.NotBetween:
                           sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} < {1} OR {0} > {2})",
                               filterContext.Field.Name, fudgedLowerValue, fudgedHigherValue));
                           break;
                        case ComparisonOperator.LessThan:
                           sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} < {1})",
                               filterContext.Field.Name, fudgedLowerValue));
                           break;
                        case ComparisonOperator.GreaterThan:
                           sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} > {1})",
                               filterContext.Field.Name, fudgedHigherValue));
                           break;
                        case ComparisonOperator.LessThanOrEqualTo:
                           sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} <= {1})",
                               filterContext.Field.Name, fudgedHigherValue));
                           break;
                        case ComparisonOperator.GreaterThanOrEqualTo:
                           sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} >= {1})",
                               filterContext.Field.Name, fudgedLowerValue));
                           break;
                     }
                  }
                  else if (filterContext.Field.FieldDataType == FieldDataType.ElementID)
                  {
                     // IsNull turns an empty reference into 0 before the comparison.
                     sb.Append(string.Format(CultureInfo.InvariantCulture, " IsNull({0}, 0) {1} {2}",
                        filterContext.Field.Name, DataLibrary.ComparisonOperatorText(filterContext.ComparisonOperator), value));
                  }
                  else
                  {
                     sb.Append(filterContext.Field.Name);
                     sb.Append(" ");
                     sb.Append(DataLibrary.ComparisonOperatorText(filterContext.ComparisonOperator));
                     sb.Append(" ");

                     if (filterContext.Field.FieldDataType == FieldDataType.Text || filterContext.Field.FieldDataType == FieldDataType.LongText)
                     {
                        // Single quotes are doubled so the text stays one literal. EndsWith adds a
                        // leading * wildcard and Contains wraps the text in % wildcards.
                        string textValue = string.Format(CultureInfo.InvariantCulture, "{0}", value).Replace("'", "''");
                        if (filterContext.ComparisonOperator == ComparisonOperator.EndsWith)
                           sb.Append(string.Format(CultureInfo.InvariantCulture, "'*{0}'", textValue));
                        else if (filterContext.ComparisonOperator == ComparisonOperator.Contains)
                            sb.Append(string.Format(CultureInfo.InvariantCulture, "'%{0}%'", textValue));
                        else
                           sb.Append(string.Format(CultureInfo.InvariantCulture, "'{0}'", textValue));
                     }
                     else
                     {
                        // Writing the value with the invariant culture keeps the decimal point as
                        // '.', which the expression parser expects.
                        sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
                     }
                  }
               }
            }

            // AdditionalFilterSQL is added in parentheses and joined with AND only when earlier
            // filter text exists.
            if (col.AdditionalFilterSQL != null)
               sb.Append(string.Format(CultureInfo.InvariantCulture, " {0} ({1})", sb.Length == 0 ? string.Empty : "AND", col.AdditionalFilterSQL));
            sb.Append(" ");
         }
      }

      /// <summary>
      /// True for IUnitizedField, or for a double attribute definition whose TypeCategory is not
      /// empty.
      /// </summary>
      private bool IsUnitized(IField field)
      {
         if (field is IUnitizedField)
            return true;

         if (field is IAttributeDefinition && ((IAttributeDefinition)field).Type == typeof(double))
         {
            if (((IAttributeDefinition)field).TypeCategory != string.Empty)
               return true;
         }
         return false;
      }

      #endregion

      #region Data Sorting

      private string SortText(SortContextCollection col1)
      {
         StringBuilder sb = new StringBuilder();

         AddSortText(col1, sb);

         return sb.ToString();
      }

      /// <summary>
      /// Builds a comma-separated list such as "Length ASC, Kind_EnumMap DESC". Enumerated fields
      /// sort on their mapped column, and any order other than Ascending becomes DESC.
      /// </summary>
      private void AddSortText(SortContextCollection col, StringBuilder sb)
      {
         if (col != null)
         {
            for (int i = 0; i < col.Count; i++)
            {
               ISortContext sortContext = col[i];
               if (sb.Length > 0)
                  sb.Append(", ");

               IField field = sortContext.Field;

               // handle enum types differently.  
               // the values have already been mapped into the data table, so we key off one of those columns to effect the desired sort order
               if (field.FieldDataType == FieldDataType.Enumerated)
               {
                  sb.Append(field.Name + "_EnumMap");
               }
               else
               {
                  sb.Append(field.Name);
               }

               if (sortContext.SortOrder == SortOrder.Ascending)
               {
                  sb.Append(" ASC");
               }
               else
               {
                  sb.Append(" DESC");
               }

            }
         }
      }

      #endregion

      #region Private Properties

      /// <summary>
      /// Fallback IDs from the constructor, used for rows and values when the filter contexts carry
      /// no IDs.
      /// </summary>
      private HmIDCollection ElementIds { get; set; }

      #endregion
   }
}
