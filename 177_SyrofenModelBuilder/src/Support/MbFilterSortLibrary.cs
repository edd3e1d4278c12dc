/*
 * Filters and sorts element IDs in memory. It builds a DataTable with one row per ID and one
 * column per filter or sort field, fills each column with the field's values, and then builds a
 * DataView whose filter and sort strings come from the filter and sort contexts. The ID rows must
 * exist before any field column is loaded, because LoadDataRowFor writes into rows by position.
 * Field values are read in storage units, and unitized filter values are converted from working to
 * storage units to match. ValidateWithResultFields builds the same filter so that a malformed
 * expression raises an exception when the view is constructed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Data;

using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using DataLibrary = Syrofen.Domain.DataObjects.DataLibrary;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.ModelBuilder.Support
{
  public class MbFilterSortLibrary
  {
    public MbFilterSortLibrary()
    {
    }

    public void ValidateWithResultFields(FilterContextCollection dbFilterFields)
    {
      // A null ID list is replaced on the context itself by an empty one, because column loading
      // iterates it.
      if (dbFilterFields.IdsToFilter == null)
        dbFilterFields.IdsToFilter = new HmIDCollection();

      DataTable tbl = new DataTable();
      tbl.Locale = CultureInfo.InvariantCulture;
      tbl.Columns.Add("TableElementID", typeof(int));
      AddDataColumnsFromFields(tbl, dbFilterFields);
      string filterText = FilterText(dbFilterFields);
      // The view is discarded; constructing it parses filterText, so an invalid expression throws
      // here.
      DataView myDataView = new DataView(tbl, filterText.Trim(), String.Empty, DataViewRowState.CurrentRows);
    }


    public IHmIDDelayedCollection SelectElementIDsWithDataView(FilterContextCollection dbFilterFields, SortContextCollection dbSortFields)
    {
      DataTable tbl = new DataTable();
      tbl.Locale = CultureInfo.InvariantCulture;
      tbl.Columns.Add("TableElementID", typeof (int));

      // BeginLoadData suspends notifications, index maintenance and constraints until EndLoadData,
      // while all rows and columns are filled.
      tbl.BeginLoadData();

      // Row i holds the ID at position i, and LoadDataRowFor writes value i into row i, so these
      // rows must be added before any field column.
      for (int i = 0; i < dbFilterFields.IdsToFilter.Count; i++)
      {
        tbl.Rows.Add(new object[] { dbFilterFields.IdsToFilter[i] });
      }
      AddDataColumnsFromFields(tbl, dbFilterFields);
      // Sort columns use the filter's ID list; a field that was already added as a filter column
      // is not loaded again.
      AddDataColumnsFromFields(tbl, dbSortFields, dbFilterFields.IdsToFilter);
      tbl.EndLoadData();

      string filterText = FilterText(dbFilterFields);
      string sortText = SortText(dbSortFields);
      DataView myDataView = new DataView(tbl, filterText.Trim(), sortText.Trim(), DataViewRowState.CurrentRows);
      return new DataViewDelayedHmIDCollection(myDataView);
    }

    /// <summary>
    /// Adds one column per distinct field name, first from the filter contexts and then from the
    /// values of AdditionalFilterStringToFieldsMap, and fills each new column for all IDs. A name
    /// that is already present is skipped, so a field used twice is loaded only once.
    /// </summary>
    private void AddDataColumnsFromFields(DataTable dataTable, FilterContextCollection filterContextCollection)
    {
      if (filterContextCollection != null)
      {
        for (int i = 0; i < filterContextCollection.Count; i++)
        {
          IField field = filterContextCollection[i].Field;
          DataColumn dc = dataTable.Columns[field.Name];
          if (dc == null)
          {
            dc = dataTable.Columns.Add(field.Name, TypeLibrary.TypeFromFieldDataType(field.FieldDataType));
            LoadDataRowFor(dataTable, dc, field, filterContextCollection.IdsToFilter);
          }
        }
        if (filterContextCollection.AdditionalFilterStringToFieldsMap != null)
        {
          IDictionaryEnumerator dictEnumerator = filterContextCollection.AdditionalFilterStringToFieldsMap.GetEnumerator();
          while (dictEnumerator.MoveNext())
          {
            IField field = (IField)dictEnumerator.Value;
            DataColumn dc = dataTable.Columns[field.Name];
            if (dc == null)
            {
              dc = dataTable.Columns.Add(field.Name, TypeLibrary.TypeFromFieldDataType(field.FieldDataType));
              LoadDataRowFor(dataTable, dc, field, filterContextCollection.IdsToFilter);
            }
          }
        }
      }
    }

    /// <summary>
    /// Works like the filter overload but for sort fields. For each enumerated field it also adds a
    /// computed string column with the suffix _EnumMap, whose expression maps stored keys to the
    /// mapping's values, and AddSortText sorts on that column.
    /// </summary>
    private void AddDataColumnsFromFields(DataTable dataTable, SortContextCollection sortContextCollection, HmIDCollection ids)
    {
      if (sortContextCollection != null)
      {
        for (int i = 0; i < sortContextCollection.Count; i++)
        {
          IField field = sortContextCollection[i].Field;
          DataColumn dc = dataTable.Columns[field.Name];
          if (dc == null)
          {
            dc = dataTable.Columns.Add(field.Name, TypeLibrary.TypeFromFieldDataType(field.FieldDataType));
            LoadDataRowFor(dataTable, dc, field, ids);
          }

          if (field.FieldDataType == FieldDataType.Enumerated)
            dataTable.Columns.Add(field.Name + "_EnumMap", typeof(string), EnumDataColumnExpression((IEnumSortContext)sortContextCollection[i]));
        }
      }
    }

    /// <summary>
    /// Builds nested IIF calls by inserting each new level just before the closing parentheses. For
    /// a mapping {1:'A', 2:'B', 3:'C'} on field Type, the result is IIF(Type = 1, 'A', IIF(Type =
    /// 2, 'B', 'C')). The last entry enumerated becomes the fallback for any unmatched value, and
    /// an empty mapping gives an empty expression.
    /// </summary>
    private string EnumDataColumnExpression(IEnumSortContext context)
    {
      StringBuilder enumSB = new StringBuilder();
      string enumName = context.Field.Name;
      int count = context.EnumMapping.Count;
      IDictionaryEnumerator i = context.EnumMapping.GetEnumerator();
      int offset = 0;
      int counter = 0;
      while (i.MoveNext())
      {
        if (counter < count - 1)
        {
          string str1 = string.Format(CultureInfo.InvariantCulture, "IIF({0} = {1}, '{2}', ", new object[] { enumName, i.Key.ToString(), i.Value.ToString() });
          enumSB.Insert(offset,str1);
          offset += str1.Length;
          enumSB.Insert(offset,")");
        }
        else
          enumSB.Insert(offset,string.Format(CultureInfo.InvariantCulture, "'{0}'", new object[] { i.Value.ToString() }));
        counter++;
      }
      return enumSB.ToString();
    }

    /// <summary>
    /// Loads the data rows of a DataColumn with the values of a given IField
    /// </summary>
    /// <param name="dataTable">The table that contains the DataColumn</param>
    /// <param name="dc">The target column to load with data</param>
    /// <param name="field">The field to obtain data for</param>
    /// <param name="ids">The element IDs inside of a HmIDCollection structure</param>
    private void LoadDataRowFor(DataTable dataTable, DataColumn dc, IField field, HmIDCollection ids)
    {
      // For unitized fields the working unit is switched to the storage unit while values are
      // read, so the column holds storage values. The finally block restores the previous unit
      // even if reading throws.
      UnitConversionManager.UnitIndex ui = default(UnitConversionManager.UnitIndex);
      if (field is IUnitizedField)
      {
        IUnitizedField ufield = (IUnitizedField)field;
        ui = ufield.WorkingUnitIndex;
        ufield.WorkingUnitIndex = ufield.StorageUnitIndex;
      }
      try
      {
        // An exception from this bulk read propagates to the caller once the finally block has
        // restored the unit.
        IDictionary entities = GetValues(field, ids);
        for (int i = 0; i < ids.Count; i++)
        {
          object field_entity;
          try
          {
            // Every dictionary is keyed by element ID and is looked up with the ID itself.
            if (entities is IHmIDToObjectDictionary || entities is IHmIDToDoubleDictionary || field is IAttributeDefinition)
              field_entity = entities[ids[i]];
            else
              field_entity = entities[ids[i]];
          }
          catch (Exception ex)
          {
            // A failed lookup for one ID is traced and stored as DBNull, so one bad element does
            // not stop the column from loading.
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, typeof(MbFilterSortLibrary), "LoadDataRowFor", ex);
            field_entity = DBNull.Value;
          }

          // Handle DBNull conversion
          if (field_entity is double)
          {
            // NaN doubles and null values are both stored as DBNull, so the view treats them as
            // missing values.
            if (Double.IsNaN((double)field_entity))
              field_entity = DBNull.Value;
          }
          else if (field_entity == null)
          {
            field_entity = DBNull.Value;
          }
          // Row i belongs to ids[i] because SelectElementIDsWithDataView added the rows in that
          // order.
          dataTable.Rows[i][dc] = field_entity;
        }
      }
      finally
      {
        if ((field is IUnitizedField))
        {
          IUnitizedField ufield = (IUnitizedField)field;
          ufield.WorkingUnitIndex = ui;
        }
      }
    }

    /// <summary>
    /// Falls back to reading one value per element when the bulk read throws
    /// IndexOutOfRangeException. The fallback is a Hashtable keyed by ID, so LoadDataRowFor indexes
    /// it with ids[i].
    /// </summary>
    private IDictionary GetValues(IField field, HmIDCollection ids)
    {
      IDictionary entities = null;
      try
      {
        // Only IndexOutOfRangeException triggers the per-ID fallback; any other exception
        // propagates.
        entities = field.GetValues(ids);
      }
      catch (IndexOutOfRangeException)
      {
        entities = new Hashtable(ids.Count);
        for (int i = 0; i < ids.Count; i++)
        {
          entities[ids[i]] = field.GetValue(ids[i]);
        }
      }
      return entities;
    }

    private string FilterText(FilterContextCollection col1)
    {
      StringBuilder sb = new StringBuilder();
      AddFilterText(col1, sb);
      return sb.ToString();
    }

    /// <summary>
    /// Joins the conditions of every context with a non-null Value using AND, writes each field as
    /// a bracketed column name, and then appends AdditionalFilterSQL. When col is not null a
    /// trailing space is always added, and callers trim the result.
    /// </summary>
    private void AddFilterText(FilterContextCollection col, StringBuilder sb)
    {
      if (col != null)
      {
        for (int i = 0; i < col.Count; i++)
        {
          IFilterContext context = col[i];
          if (context.Value != null)
          {
            if (sb.Length > 0)
              sb.Append(" AND ");
            string fieldName = GetFieldName(context.Field.Name);
            object rhs = context.Value;
            if (context.Field is IUnitizedField)
            {
              IUnitizedField uField = (IUnitizedField)context.Field;
              Unit storegeUnit = Unit.FromIndex(uField.StorageUnitIndex);
              Unit workingUnit = Unit.FromIndex(uField.WorkingUnitIndex);
              rhs = storegeUnit.ConvertFrom((double)rhs, workingUnit);
            }
            if (IsUnitized(context.Field))
            {
              // Unitized values use a relative band of one part per million, so 100 gives 99.9999
              // to 100.0001. Min and Max keep the bounds ordered for negative values, so -100
              // gives -100.0001 to -99.9999; zero gives a band of exactly 0.
              double lhs25 = Math.Min(((double)rhs) * 0.999999, ((double)rhs) * 1.000001);
              double lhs50 = Math.Max(((double)rhs) * 0.999999, ((double)rhs) * 1.000001);

              switch (context.ComparisonOperator)
              {
                // EqualTo tests inside the band and NotEqualTo outside it. LessThan and
                // GreaterThanOrEqualTo use the lower bound, while GreaterThan and
                // LessThanOrEqualTo use the upper bound, so any value within the band counts as
                // equal.
                case (ComparisonOperator.EqualTo):
                  sb.Append(string.Format(CultureInfo.InvariantCulture, "({1} <= {0} AND {0} <= {2})", new object[] { fieldName, lhs25, lhs50 }));
                  break;
                case (ComparisonOperator.NotEqualTo):
                  sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} < {1} OR {0} > {2})", new object[] { fieldName, lhs25, lhs50 }));
                  break;
                case (ComparisonOperator.LessThan):
                  sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} < {1})", new object[] { fieldName, lhs25 }));
                  break;
                case (ComparisonOperator.GreaterThan):
                  sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} > {1})", new object[] { fieldName, lhs50 }));
                  break;
                case (ComparisonOperator.LessThanOrEqualTo):
                  sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} <= {1})", new object[] { fieldName, lhs50 }));
                  break;
                case (ComparisonOperator.GreaterThanOrEqualTo):
                  sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} >= {1})", new object[] { fieldName, lhs25 }));
                  break;
                default:
                  break;
              }
            }
            else if (context.Field.FieldDataType == FieldDataType.Boolean)
            {
              // IsNull substitutes 0 for a missing value, so an empty cell is compared as 0.
              sb.Append(string.Format(CultureInfo.InvariantCulture, " IsNull({0}, 0) {1} {2}"
                                                   , new object[] { fieldName
                                                                    , DataLibrary.ComparisonOperatorText(context.ComparisonOperator)
                                                                    , rhs }));
            }
            else
            {
              sb.Append(fieldName);
              if (context.Field.FieldDataType == FieldDataType.Text)
              {
                // BeginsWith is written with the Contains operator text and a trailing * wildcard,
                // so the value ab gives 'ab*'. Contains wraps the value in % on both sides.
                if (context.ComparisonOperator == ComparisonOperator.BeginsWith)
                {
                  sb.Append(DataLibrary.ComparisonOperatorText(ComparisonOperator.Contains));
                  sb.Append(string.Format(CultureInfo.InvariantCulture, "'{0}*'", EscapeStringValue(rhs)));
                }
                else
                {
                  sb.Append(DataLibrary.ComparisonOperatorText(context.ComparisonOperator));

                  if (context.ComparisonOperator == ComparisonOperator.Contains)
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "'%{0}%'", EscapeStringValue(rhs)));
                  else
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "'{0}'", EscapeStringValue(rhs)));
                }
              }
              else
              {
                sb.Append(DataLibrary.ComparisonOperatorText(context.ComparisonOperator));
                // Numbers are appended with invariant formatting, as in the unitized branch.
                sb.Append(Convert.ToString(rhs, CultureInfo.InvariantCulture));
              }
            }
          }
        }
        if (col.AdditionalFilterSQL != null && col.AdditionalFilterSQL.Length > 0)
        {
          // The AND prefix is added only when earlier conditions exist; with none, the text X = 1
          // alone gives "  (X = 1)".
          sb.Append(string.Format(CultureInfo.InvariantCulture, " {0} ({1})", new object[] { (sb.Length == 0) ? string.Empty : "AND", col.AdditionalFilterSQL }));
        }
        sb.Append(" ");
      }
    }

    /// <summary>
    /// Doubles each single quote so the value stays one string literal, so it's becomes it''s.
    /// </summary>
    private string EscapeStringValue(object value)
    {
      return Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''");
    }

    /// <summary>
    /// Brackets let names that contain spaces or operator characters act as column references in
    /// the expression.
    /// </summary>
    private string GetFieldName(string name)
    {
      return "[" + name + "]";
    }


    /// <summary>
    /// A field is unitized if it implements IUnitizedField, or if it is an attribute definition of
    /// type double with a non-empty TypeCategory. Only the first kind gets its value converted, but
    /// both use the tolerance band.
    /// </summary>
    private bool IsUnitized(IField field)
    {
      if (field is IUnitizedField)
        return true;

      if (field is IAttributeDefinition && ((IAttributeDefinition)field).Type == typeof(double) && ((IAttributeDefinition)field).TypeCategory != string.Empty)
        return true;
      return false;
    }

    private string SortText(SortContextCollection col1)
    {
      StringBuilder sb = new StringBuilder();
      AddSortText(col1, sb);
      return sb.ToString();
    }

    /// <summary>
    /// Builds a comma-separated sort list such as Diameter ASC, Material_EnumMap DESC. Enumerated
    /// fields sort by their _EnumMap column, and any order other than Ascending is written as DESC.
    /// </summary>
    private void AddSortText(SortContextCollection col, StringBuilder sb)
    {
      if (col != null)
      {
        for (int i = 0; i < col.Count; i++)
        {
          ISortContext context = col[i];
          if (sb.Length > 0)
            sb.Append(", ");

          IField field = context.Field;
          if (field.FieldDataType == FieldDataType.Enumerated)
            sb.Append(field.Name + "_EnumMap");
          else
            sb.Append(field.Name);

          if (context.SortOrder == SortOrder.Ascending)
            sb.Append(" ASC");
          else
            sb.Append(" DESC");
        }
      }
    }
  }
}
