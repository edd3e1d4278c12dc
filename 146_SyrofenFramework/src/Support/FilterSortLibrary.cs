/*
 * Filters and sorts element IDs in memory: field values go into a DataTable, and a DataView
 * applies filter and sort expressions built from the contexts. SelectElementIDsWithDataView adds
 * one row per ID to filter. It then adds one column per distinct field name, filled by
 * LoadDataRowFor through GetValues, plus a computed _EnumMap text column for each enumerated sort
 * field. FilterText and SortText turn the contexts into DataView expression strings; unitized
 * values are converted to storage units and compared within a small relative band.
 * ValidateWithResultFields builds the same columns and filter text on a table it adds no rows to,
 * so building the view is what checks the expression.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DaoInterop;
using Syrofen.Framework.Manager;
using DataLibrary = Syrofen.Domain.DataObjects.DataLibrary;

namespace Syrofen.Framework.Support
{
	public class FilterSortLibrary
	{
		/// <summary>
		/// Picks the DataColumn type from the field's FieldDataType; it is virtual so a subclass
		/// can map types differently.
		/// </summary>
		protected virtual Type TypeFromField(IField field)
		{
			Type fieldType = TypeLibrary.TypeFromFieldDataType(field.FieldDataType);
			return fieldType;
		}

		public void ValidateWithResultFields(FilterContextCollection dbFilterFields)
		{

			// A null IdsToFilter is replaced on the passed context itself, so the empty collection
			// remains after the call.
			if (dbFilterFields.IdsToFilter == null)
			{
				dbFilterFields.IdsToFilter = new HmIDCollection();
			}

			DataTable dt = new DataTable();
			dt.Locale = CultureInfo.InvariantCulture;
			dt.Columns.Add("TableElementID", typeof(int));
			AddDataColumnsFromFields(dt, dbFilterFields);

			string filterText = FilterText(dbFilterFields);

			// Creating the DataView parses the filter text, so an expression the DataView cannot
			// parse throws here; the view itself is neither kept nor returned.
			DataView dv = new DataView(dt, filterText.Trim(), string.Empty, DataViewRowState.CurrentRows);

		}

		public IHmIDDelayedCollection SelectElementIDsWithDataView(FilterContextCollection dbFilterFields, SortContextCollection dbSortFields)
		{
			DataTable dt = new DataTable();
			dt.Locale = CultureInfo.InvariantCulture;
			dt.Columns.Add("TableElementID", typeof(int));
			// Rows are added before any field column exists, so row i stands for IdsToFilter[i].
			// LoadDataRowFor later writes the value for ids[i] into Rows[i], which keeps that
			// alignment.
			dt.BeginLoadData();
			for (int i = 0; i < dbFilterFields.IdsToFilter.Count; i++)
			{
				dt.Rows.Add(new object[] { dbFilterFields.IdsToFilter[i] });
			}
			AddDataColumnsFromFields(dt, dbFilterFields);
			// Sort columns are loaded for the filter's IDs, because those are the rows in the
			// table; a field already added as a filter column is not loaded again.
			AddDataColumnsFromFields(dt, dbSortFields, dbFilterFields.IdsToFilter);
			dt.EndLoadData();
			string filterText = FilterText(dbFilterFields);
			string sortText = SortText(dbSortFields);

			// The view shows only rows passing the filter, ordered by the sort text; both strings
			// end with a space, hence Trim, and empty strings mean no filtering or no ordering.
			DataView dv = new DataView(dt, filterText.Trim(), sortText.Trim(), DataViewRowState.CurrentRows);
			return new DataViewDelayedHmIDCollection(dv);
		}

		private void AddDataColumnsFromFields(DataTable dataTable, FilterContextCollection filterContextCollection)
		{
			if (filterContextCollection != null)
			{
				for (int i = 0; i < filterContextCollection.Count; ++i)
				{
					IField field = filterContextCollection[i].Field;
					// Columns are keyed by field name, so a second context for the same field
					// reuses the column already loaded.
					DataColumn column = dataTable.Columns[field.Name];
					if (column == null)
					{
						column = dataTable.Columns.Add(field.Name, TypeFromField(field));
						LoadDataRowFor(dataTable, column, field, filterContextCollection.IdsToFilter);
					}
				}
			}
		}

		private void AddDataColumnsFromFields(DataTable dataTable, SortContextCollection sortContextCollection, HmIDCollection ids)
		{
			if (sortContextCollection != null)
			{
				for (int i = 0; i < sortContextCollection.Count; ++i)
				{
					IField field = sortContextCollection[i].Field;
					DataColumn column = dataTable.Columns[field.Name];
					if (column == null)
					{
						column = dataTable.Columns.Add(field.Name, TypeFromField(field));
						LoadDataRowFor(dataTable, column, field, ids);
					}
					// Enumerated sort fields also get a computed column holding the mapped text,
					// and AddSortText sorts on that column instead of the raw value.
					if (field.FieldDataType == FieldDataType.Enumerated)
					{
						dataTable.Columns.Add(field.Name + "_EnumMap", typeof(string), EnumDataColumnExpression((IEnumSortContext)sortContextCollection[i]));
					}
				}
			}
		}

		/// <summary>
		/// Builds a nested IIF expression that maps each enum key to its text. For entries k1 to a,
		/// k2 to b, k3 to c on field F, it yields IIF(F = k1, 'a', IIF(F = k2, 'b', 'c')): the last
		/// entry in enumeration order gets no test and is the result for any unmatched value. One
		/// entry yields just 'a', and no entries yield an empty string.
		/// </summary>
		private string EnumDataColumnExpression(IEnumSortContext context)
		{
			StringBuilder sb = new StringBuilder();

			const string IIF_START = "IIF({0} = {1}, '{2}', ";

			string columnToCheck = context.Field.Name;
			int nItems = context.EnumMapping.Count;
			IDictionaryEnumerator enumerator = context.EnumMapping.GetEnumerator();

			int index = 0;
			int itemCount = 0;
			
			while (enumerator.MoveNext())
			{
				if (itemCount < nItems - 1)
				{
					string iifStart = String.Format(CultureInfo.InvariantCulture, IIF_START, columnToCheck, enumerator.Key.ToString(), enumerator.Value.ToString());
					// index always sits just inside the closing parentheses added so far, which is
					// where the next IIF or the final value goes.
					sb.Insert(index, iifStart);
					index += iifStart.Length;
					sb.Insert(index, ")");
				}
				else
				{
					sb.Insert(index, String.Format(CultureInfo.InvariantCulture, "'{0}'", enumerator.Value.ToString()));
				}
				++itemCount;
			}
			return sb.ToString();
		}

		/// <summary>
		/// Fills column dc so that row i receives the value stored for ids[i]. A unitized field is
		/// switched to its storage unit for the read and restored in finally, even if reading
		/// throws, so table values share the unit that AddFilterText converts filter values to.
		/// </summary>
		private void LoadDataRowFor(DataTable dataTable, DataColumn dc, IField field, HmIDCollection ids)
		{
			UnitConversionManager.UnitIndex unitIndex = UnitConversionManager.UnitIndex.None;
			if (field is IUnitizedField)
			{
				IUnitizedField unitizedField = (IUnitizedField)field;
				unitIndex = unitizedField.WorkingUnitIndex;
				unitizedField.WorkingUnitIndex = unitizedField.StorageUnitIndex;
			}
			try
			{
				IDictionary values = GetValues(field, ids);
				
				for (int i = 0; i < ids.Count; ++i)
				{
					object o;
					try
					{
						// Every dictionary is keyed by element ID and is indexed with the ID itself.
						if (values is IHmIDToObjectDictionary || values is IHmIDToDoubleDictionary || field is IAttributeDefinition)
						{
							o = values[ids[i]];
						}
						else
						{
							// we use ids for access here instead of (i + 1).  A1 SQL does not guarantee a certain order returned
							o = values[ids[i]];
						}
					}
					catch(Exception e)
					{
						// A failing lookup is traced and stored as DBNull, so one bad element does
						// not stop the rest of the column from loading.
						TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(FilterSortLibrary), "LoadDataRowFor", e);
						o = DBNull.Value;
					}
					// NaN and null both become DBNull, so the DataView sees them as missing values
					// rather than as numbers or objects.
					if (o is double)
					{
						if (Double.IsNaN((double)o))
						{
							o = DBNull.Value;
						}
					}
					else if (o == null)
					{
						o = DBNull.Value;
					}
					dataTable.Rows[i][dc] = o;
				}
			}
			finally
			{
				if (field is IUnitizedField)
				{
					IUnitizedField unitizedField = (IUnitizedField)field;
					unitizedField.WorkingUnitIndex = unitIndex;
				}
			}
		}

		/// <summary>
		/// Asks the field for all values at once; on IndexOutOfRangeException it falls back to one
		/// GetValue per ID, stored in a Hashtable keyed by ID. Other exceptions propagate. A null
		/// result is returned as is, which makes each lookup in LoadDataRowFor throw, so every row
		/// gets DBNull.
		/// </summary>
		private IDictionary GetValues(IField field, HmIDCollection ids)
		{
			IDictionary values = null;
			try
			{
				values = field.GetValues(ids);
			}
			catch(IndexOutOfRangeException)
			{
				values = new Hashtable(ids.Count);
				for (int i = 0; i < ids.Count; ++i)
				{
					values[ids[i]] = field.GetValue(ids[i]);
				}
			}
			return values;
		}

		private string FilterText(FilterContextCollection col1)
		{
			StringBuilder textBuilder = new StringBuilder();

			AddFilterText(col1, textBuilder);

			return textBuilder.ToString();
		}

		/// <summary>
		/// Method <c>AddFilterText</c>
		/// Return a SQL condition based on a Filter but prepend AND
		/// </summary>
		private void AddFilterText(FilterContextCollection col, StringBuilder sb)
		{
			if (col != null)
			{
				for (int i = 0; i < col.Count; ++i)
				{
					IFilterContext fcontext = col[i];
					// Contexts with a null Value add nothing; every other context is joined to
					// what the builder already holds with AND.
					if (fcontext.Value != null)
					{
						if (sb.Length > 0)
						{
							sb.Append(" AND ");
						}
						object objValue = fcontext.Value;
						// The filter value is entered in the working unit while the table holds
						// storage-unit values, so it is converted first; the value must be a boxed
						// double.
						if (fcontext.Field is IUnitizedField)
						{
							IUnitizedField unitizedField = (IUnitizedField)fcontext.Field;
							Unit storageUnit = Unit.FromIndex(unitizedField.StorageUnitIndex);
							Unit displayUnit = Unit.FromIndex(unitizedField.WorkingUnitIndex);
							double dbl = (double)objValue;
							dbl = storageUnit.ConvertFrom(dbl, displayUnit);
							objValue = dbl;
						}
						// IsUnitized also accepts Double attribute definitions with a non-empty
						// TypeCategory; these get the tolerance band but not the unit conversion
						// above.
						if (IsUnitized(fcontext.Field))
						{
							// Uses a relative band of one part per million. For 100 the band is
							// 99.9999 to 100.0001; for -100 the factors swap order, hence Min and
							// Max, giving -100.0001 to -99.9999; for 0 both ends are 0. Strict
							// comparisons use the far end and inclusive ones the near end, so
							// values inside the band count as equal.
							double min = Math.Min((double)objValue * .999999, (double)objValue * 1.000001);
							double max = Math.Max((double)objValue * .999999, (double)objValue * 1.000001);
							switch (fcontext.ComparisonOperator)
							{
								case ComparisonOperator.EqualTo:
									sb.Append(String.Format(CultureInfo.InvariantCulture,
										"({1} <= {0} AND {0} <= {2})",
										fcontext.Field.Name, min, max));
									break;
								case ComparisonOperator.NotEqualTo:
									sb.Append(String.Format(CultureInfo.InvariantCulture,
										"({0} < {1} OR {0} > {2})",
										fcontext.Field.Name, min, max));
									break;
								case ComparisonOperator.LessThan:
									sb.Append(String.Format(CultureInfo.InvariantCulture,
										"({0} < {1})",
										fcontext.Field.Name, min));
									break;
								case ComparisonOperator.GreaterThan:
									sb.Append(String.Format(CultureInfo.InvariantCulture,
										"({0} > {1})",
										fcontext.Field.Name, max));
									break;
								case ComparisonOperator.LessThanOrEqualTo:
									sb.Append(String.Format(CultureInfo.InvariantCulture,
										"({0} <= {1})",
										fcontext.Field.Name, max));
									break;
								case ComparisonOperator.GreaterThanOrEqualTo:
									sb.Append(String.Format(CultureInfo.InvariantCulture,
										"({0} >= {1})",
										fcontext.Field.Name, min));
									break;
							}
						}
						else if (fcontext.Field.FieldDataType == FieldDataType.Real)
						{
							// Non-unitized reals wrap the column in IsNull(..., 0), so a missing
							// value compares as zero.
							sb.Append(String.Format(CultureInfo.InvariantCulture,
								" IsNull({0}, 0) {1} {2}",
								fcontext.Field.Name, DataLibrary.ComparisonOperatorText(fcontext.ComparisonOperator), objValue));	
						}
						else
						{
							sb.Append(fcontext.Field.Name);
							sb.Append(DataLibrary.ComparisonOperatorText(fcontext.ComparisonOperator));
							if (fcontext.Field.FieldDataType == FieldDataType.Text)
							{
								// Single quotes are doubled so the value stays inside the DataView
								// string literal.
								string textValue = Convert.ToString(objValue, CultureInfo.InvariantCulture).Replace("'", "''");
								// RightLike wraps the text as '*value' and Contains as '%value%',
								// as patterns for the operator text appended above.
								if (fcontext.ComparisonOperator == ComparisonOperator.RightLike)
								{
									sb.Append(String.Format(CultureInfo.InvariantCulture, "'*{0}'", textValue));
								}
								else if (fcontext.ComparisonOperator == ComparisonOperator.Contains)
								{
									sb.Append(String.Format(CultureInfo.InvariantCulture, "'%{0}%'", textValue));
								}
								else
								{
									sb.Append(String.Format(CultureInfo.InvariantCulture, "'{0}'", textValue));
								}
							}
							else
							{
								// Other types are written unquoted with the invariant culture, so
								// numbers use '.' as the decimal separator.
								sb.Append(Convert.ToString(objValue, CultureInfo.InvariantCulture));
							}
						}
					}
				}
				// AdditionalFilterSQL is appended in parentheses and gets a leading AND only when
				// earlier conditions exist.
				if (col.AdditionalFilterSQL != null)
				{
					sb.Append(String.Format(CultureInfo.InvariantCulture, " {0} ({1})", sb.Length == 0 ? string.Empty : "AND", col.AdditionalFilterSQL));
				}
				// This trailing space is why both callers Trim the result.
				sb.Append(" ");
			}
		}

		private bool IsUnitized(IField field)
		{
			if (field is IUnitizedField)
			{
				return true;
			}
			if (field is IAttributeDefinition && ((IAttributeDefinition)field).Type == typeof(Double) && ((IAttributeDefinition)field).TypeCategory != string.Empty)
			{
				return true;
			}
			return false;
		}

		private string SortText(SortContextCollection col1)
		{
			StringBuilder sortBuilder = new StringBuilder();
			AddSortText(col1, sortBuilder);
			return sortBuilder.ToString();
		}

		/// <summary>
		/// Method <c>AddSortText</c>
		/// Return a SQL ORDER BY punctuated list based on a Sort
		/// </summary>
		private void AddSortText(SortContextCollection col, StringBuilder sb)
		{
			if (col != null)
			{
				for (int i = 0; i < col.Count; ++i)
				{
					ISortContext scontext = col[i];
					if (sb.Length > 0)
					{
						sb.Append(", ");
					}
					IField field = scontext.Field;
					// Enumerated fields sort on the _EnumMap column that AddDataColumnsFromFields
					// adds, that is by mapped text rather than by stored key.
					if( field.FieldDataType == FieldDataType.Enumerated )
					{
						sb.Append(field.Name + "_EnumMap");
					}
					else
					{
						sb.Append(field.Name);
					}
					// Any order other than Ascending gives DESC.
					if (scontext.SortOrder == SortOrder.Ascending)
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
	}

}
