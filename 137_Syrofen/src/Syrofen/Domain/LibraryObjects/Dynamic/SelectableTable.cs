/*
 * Filters and sorts a set of element IDs in memory by loading field values into a temporary
 * ADO.NET DataTable and letting a DataView evaluate generated expressions. In the selection path
 * each row holds one ID from the filter collection, in order. Each filter or sort field becomes a
 * column filled in that same row order, with values read in the field's storage unit. Filter
 * comparison values are converted into storage units to match. Validation builds only the filter
 * columns and expression, so that the DataView can reject a bad expression.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Text;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain;


namespace Syrofen.Domain.LibraryObjects.Dynamic
{
	public class SelectableTable
	{
		#region constructors
		public SelectableTable()
		{
		}

		#endregion

		#region methods
		/// <summary>
		/// Failure is reported by the DataView constructor throwing when the filter does not parse
		/// or names an unknown column. A null IdsToFilter is replaced on the caller's object with
		/// an empty collection, so that change outlives the call.
		/// </summary>
		public void ValidateWithResultFields(FilterContextCollection dbFilterFields)
		{
			if(dbFilterFields.IdsToFilter == null)
			{
				dbFilterFields.IdsToFilter = new HmIDCollection();
			}

			DataTable tempTable = new DataTable();
			// Invariant culture makes string comparisons in the filter and sort independent of the
			// user's locale.
			tempTable.Locale = System.Globalization.CultureInfo.InvariantCulture;
			tempTable.Columns.Add("ElementID",typeof(int));
			AddDataColumnsFromFields(tempTable,dbFilterFields);

			string filterText = FilterText(dbFilterFields);

			// Created only so that the trimmed filter gets parsed; the view itself is discarded.
			new DataView(tempTable,filterText.Trim(),string.Empty,DataViewRowState.CurrentRows);
		}

		/// <summary>
		/// Rows are added before any value column, so LoadDataRowFor can write the value for
		/// IdsToFilter[i] into row i. Filter columns are added first, and a sort field that is
		/// already a filter column is not loaded again. IdsToFilter must not be null here.
		/// </summary>
		public IHmIDDelayedCollection SelectElementIDsWithDataView(FilterContextCollection dbFilterFields, SortContextCollection dbSortFields)
		{

			DataTable tempTable = new DataTable();
			tempTable.Locale = System.Globalization.CultureInfo.InvariantCulture;
			tempTable.Columns.Add("ElementID",typeof(int));
			tempTable.BeginLoadData();

			for(int i = 0; i < dbFilterFields.IdsToFilter.Count; ++i)
			{
				tempTable.Rows.Add(new object[]{dbFilterFields.IdsToFilter[i]});
			}

			AddDataColumnsFromFields(tempTable,dbFilterFields);

			// Sort columns are filled for the same ID list, so every column lines up with the same
			// rows.
			AddDataColumnsFromFields(tempTable,dbSortFields,dbFilterFields.IdsToFilter);
			tempTable.EndLoadData();


			string filterText = FilterText(dbFilterFields);
			string sortClause = SortText(dbSortFields);

			// Both clauses are trimmed because the builders leave a trailing space.
			DataView tempDataView = new DataView(tempTable,filterText.Trim(),sortClause.Trim(),DataViewRowState.CurrentRows);
			return new DataViewDelayedHmIDCollection(tempDataView);
		}

		/// <summary>
		/// Adds one column per distinct field name, typed from the field's data type, and fills it
		/// for the collection's IDs. A repeated field reuses its column, and a null collection adds
		/// nothing.
		/// </summary>
		private void AddDataColumnsFromFields(DataTable dataTable, FilterContextCollection filterContextCollection)
		{
            if (filterContextCollection == null)
                return;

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
        }

		/// <summary>
		/// Each enumerated field also gets a computed string column named Field_EnumMap that maps
		/// stored values to the context's mapped text. AddSortText sorts by that text rather than
		/// by the raw value.
		/// </summary>
		private void AddDataColumnsFromFields(DataTable dataTable, SortContextCollection sortContextCollection, HmIDCollection ids)
		{
            if (sortContextCollection == null)
                return;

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
                {             
                    dataTable.Columns.Add(field.Name + "_EnumMap", typeof(string), EnumDataColumnExpression((IEnumSortContext)sortContextCollection[i]));
                }
            }
        }

		/// <summary>
		/// Each new IIF clause is inserted at a moving cursor so that it lands inside the previous
		/// clause's closing parenthesis. For mapping {1:A, 2:B, 3:C} on field F the text goes IIF(F
		/// = 1, 'A', ), then IIF(F = 1, 'A', IIF(F = 2, 'B', )), and the last entry fills the
		/// innermost slot. The result is IIF(F = 1, 'A', IIF(F = 2, 'B', 'C')). A single entry
		/// yields just 'A'.
		/// </summary>
		private string EnumDataColumnExpression(IEnumSortContext context)
		{
            System.Text.StringBuilder text = new System.Text.StringBuilder();

            string fieldName = context.Field.Name;
            int count = context.EnumMapping.Count;
            int textInsertLoc = 0;
            int i = 0;
            IDictionaryEnumerator enumerator = context.EnumMapping.GetEnumerator();

            while (enumerator.MoveNext())
            {
                if (i < (count - 1))
                {
                    string iifClause = 
                        string.Format(System.Globalization.CultureInfo.InvariantCulture
                            , "IIF({0} = {1}, '{2}', "
                            , fieldName
                            , enumerator.Key.ToString()
                            , enumerator.Value.ToString() );

                    text.Insert(textInsertLoc, iifClause);
                    textInsertLoc += iifClause.Length;
                    // The parenthesis sits after the cursor, so the next clause or final value is
                    // inserted before it.
                    text.Insert(textInsertLoc, ")");
                }
                else
                {
                    // The last entry is the innermost fallback, so any value not matched by an
                    // earlier key maps to its text.
                    text.Insert(textInsertLoc, string.Format(System.Globalization.CultureInfo.InvariantCulture, "'{0}'", enumerator.Value.ToString()) );
                }
                ++i;
            }

            return text.ToString();
		}

		/// <summary>
		/// Writes the value for ids[i] into row i, so the table must already hold at least
		/// ids.Count rows. Unitized fields are read in their storage unit, matching the converted
		/// numbers from AddFilterText. The finally block restores the caller's working unit even if
		/// reading throws.
		/// </summary>
		private void LoadDataRowFor(DataTable dataTable, DataColumn dc, IField field, HmIDCollection ids)
		{
			UnitConversionManager.UnitIndex index = default(UnitConversionManager.UnitIndex);
			if (field is IUnitizedField)
			{
				IUnitizedField unitizedField = (IUnitizedField)field;
				index = unitizedField.WorkingUnitIndex;
				unitizedField.WorkingUnitIndex = unitizedField.StorageUnitIndex;
			}

			try
			{
				IDictionary dictionary = GetValues(field, ids);

				for (int i = 0; i < ids.Count; ++i)
				{
					object val;
					// Any exception while reading one ID stores DBNull for that row instead of
					// aborting the column.
					try
					{
						if (dictionary is IHmIDToObjectDictionary || dictionary is IHmIDToDoubleDictionary)
						{
							val = dictionary[ids[i]];
						}
						else
						{
							// Dictionaries other than these two are read with the ID as the key.
							val = dictionary[ids[i]];
						}
					}
					catch
					{
						val = DBNull.Value;
					}
					// NaN and null both become DBNull, which the filter expressions treat as null.
					if (val is double)
					{
						if (double.IsNaN((double)val))
						{
							val = DBNull.Value;
						}
					}
					else if (val == null)
					{
						val = DBNull.Value;
					}
					dataTable.Rows[i][dc] = val;
				}
			}
			finally
			{
				if (field is IUnitizedField)
				{
					IUnitizedField unitizedField = (IUnitizedField)field;
					unitizedField.WorkingUnitIndex = index;
				}
			}
		}

		/// <summary>
		/// Tries the field's bulk read first. If that throws IndexOutOfRangeException, each ID is
		/// read separately into a Hashtable keyed by ID; other exceptions propagate.
		/// </summary>
		private IDictionary GetValues(IField field, HmIDCollection ids)
		{
			IDictionary dictionary = null;
			try
			{
				dictionary = field.GetValues(ids);
			}
			catch (IndexOutOfRangeException)
			{
				//Note - if we throw an index out of range exception. iterate over it and do it manually.
				dictionary = new Hashtable(ids.Count);
				for (int i = 0; i < ids.Count; ++i)
				{
					dictionary[ids[i]] = field.GetValue(ids[i]);
				}
			}
			return dictionary;
		}

		/// <summary>
		/// A null collection yields an empty string; otherwise the text ends with a space.
		/// </summary>
		private string FilterText(FilterContextCollection col1) 
		{
			StringBuilder sb = new StringBuilder();
			AddFilterText(col1, sb);
			return sb.ToString();
		}

		/// <summary>
		/// Contexts with a null Value are skipped; the rest are joined by AND.
		/// </summary>
		private void AddFilterText(FilterContextCollection col, StringBuilder sb)
		{
            if (col == null)
                return;

            //
            // Processes all context collections
            //
            for (int i = 0; i < col.Count; i++)
            {
                IFilterContext filterContext = col[i];
                if (filterContext.Value != null)
                {
                    if (sb.Length > 0) { sb.Append(" AND "); }

                    object compareValue = filterContext.Value;

                    #region process units
                    if (filterContext.Field is IUnitizedField)
                    {
                        IUnitizedField unitizedField = ((IUnitizedField)filterContext.Field);
                        Unit storageUnit = Unit.FromIndex(unitizedField.StorageUnitIndex);
                        Unit workingUnit = Unit.FromIndex(unitizedField.WorkingUnitIndex);
                        compareValue = storageUnit.ConvertFrom((double)compareValue, workingUnit);
                    }
                    #endregion

                    // Unitized values match within a relative band of one part per million instead
                    // of exactly. Min and Max keep the band ordered for negatives: about 99.9999
                    // to 100.0001 for 100, and about -100.0001 to -99.9999 for -100. Strict
                    // comparisons exclude the band and inclusive ones include it, so LessThan 100
                    // gives F < 99.9999 and LessThanOrEqualTo 100 gives F <= 100.0001.
                    if (IsUnitized(filterContext.Field))
                    {
                        //FEET-806: UnitConversionManager.cs(ln:290) rounding issue.
                        double minValue = Math.Min(((double)compareValue) * 0.999999, ((double)compareValue) * 1.000001);
                        double maxValue = Math.Max(((double)compareValue) * 0.999999, ((double)compareValue) * 1.000001);

                        switch (filterContext.ComparisonOperator)
                        {
                            case ComparisonOperator.EqualTo:
                                sb.Append(
                                    string.Format(System.Globalization.CultureInfo.InvariantCulture
                                        , "({1} <= {0} AND {0} <= {2})"
                                        , filterContext.Field.Name, minValue, maxValue)
                                        );
                                break;
                            case ComparisonOperator.NotEqualTo:
                                sb.Append(
                                    string.Format(System.Globalization.CultureInfo.InvariantCulture
                                        , "({0} < {1} OR {0} > {2})"
                                        , filterContext.Field.Name, minValue, maxValue)
                                        );
                                break;

                            case ComparisonOperator.LessThan:
                                sb.Append(
                                    string.Format(System.Globalization.CultureInfo.InvariantCulture
                                        , "({0} < {1})"
                                        , filterContext.Field.Name, minValue)
                                        );
                                break;

                            case ComparisonOperator.GreaterThan:
                                sb.Append(
                                    string.Format(System.Globalization.CultureInfo.InvariantCulture
                                        , "({0} > {1})"
                                        , filterContext.Field.Name, maxValue)
                                        );
                                break;

                            case ComparisonOperator.LessThanOrEqualTo:
                                sb.Append(
                                    string.Format(System.Globalization.CultureInfo.InvariantCulture
                                        , "({0} <= {1})"
                                        , filterContext.Field.Name, maxValue)
                                        );
                                break;

                            case ComparisonOperator.GreaterThanOrEqualTo:
                                sb.Append(
                                    string.Format(System.Globalization.CultureInfo.InvariantCulture
                                        , "({0} >= {1})"
                                        , filterContext.Field.Name, minValue)
                                        );
                                break;
                            default:	// strictly for compiler warning
                                break;
                        }
                    }
                    else if (filterContext.Field.FieldDataType == FieldDataType.Boolean)
                    {
                        // IsNull(..., 0) makes a null boolean compare as 0.
                        sb.Append(
                            string.Format(System.Globalization.CultureInfo.InvariantCulture
                                , " IsNull({0}, 0) {1} {2}", filterContext.Field.Name, Syrofen.Domain.DataObjects.DataLibrary.ComparisonOperatorText(filterContext.ComparisonOperator), compareValue)
                                );
                    }
                    else
                    {
                        sb.Append(filterContext.Field.Name);
                        sb.Append(Syrofen.Domain.DataObjects.DataLibrary.ComparisonOperatorText(filterContext.ComparisonOperator));

                        if (filterContext.Field.FieldDataType == FieldDataType.Text)
                        {
                            // Embedded single quotes are doubled, so it's becomes 'it''s'.
                            sb.Append(
                                string.Format(System.Globalization.CultureInfo.InvariantCulture
                                    , "'{0}'", compareValue.ToString().Replace("'", "''"))
                                    );
                        }
                        else
                        {
                            sb.Append(compareValue);
                        }
                    }
                }
            }

            // Extra filter text is wrapped in parentheses and preceded by AND only when earlier
            // conditions were written.
            if (col.AdditionalFilterSQL != null)
            {
                sb.Append(
                    string.Format(System.Globalization.CultureInfo.InvariantCulture
                        , " {0} ({1})"
                        , sb.Length == 0 ? string.Empty : "AND", col.AdditionalFilterSQL)
                        );
            }
            sb.Append(" ");
        }

		private bool IsUnitized(IField field)
		{
			if (field is IUnitizedField)
			{
				return true;
			}
			return false;
		}


		private string SortText(SortContextCollection col1)
		{
			StringBuilder sb = new StringBuilder();
			AddSortText(col1, sb);
			return sb.ToString();
		}


		/// <summary>
		/// Builds a comma-separated clause in collection order, such as F_EnumMap ASC, G DESC. Any
		/// order other than Ascending yields DESC, and a null collection adds nothing.
		/// </summary>
		private void AddSortText(SortContextCollection col, StringBuilder sb)
		{
            if (col == null)
                return;

            for (int i = 0; i < col.Count; ++i)
            {
                ISortContext sortContext = col[i];

                if (sb.Length > 0) { sb.Append(", "); }

                IField field = sortContext.Field;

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
		#endregion
	}
}
