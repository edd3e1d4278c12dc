/*
 * Turns filter and sort contexts into a DataTable-backed DataView that yields element IDs in
 * filtered and sorted order. SelectElementIDsWithDataView first loads one row per non-negative ID.
 * It then adds a column per filter and sort field and fills it through LoadDataRowFor, which reads
 * values in storage units via GetValues. FilterText and SortText then build the row filter and
 * sort strings over those columns, with filter values also converted to storage units so both
 * sides compare alike. Rows and column values are matched by position, so every column must be
 * loaded from the same ID list the rows came from.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Text;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using DataLibrary = Syrofen.Domain.DataObjects.DataLibrary;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
	public class CriticalSummaryFilterSortLibrary
	{
		public CriticalSummaryFilterSortLibrary( HmIDCollection  indices)
		{
			ElementIndices = indices;
		}
		/// <summary>
		/// Full ID list used for rows and value lookups whenever the filter context supplies no IDs
		/// of its own.
		/// </summary>
		private HmIDCollection ElementIndices { get; set; }

		/// <summary>
		/// Builds the columns and filter string on a table with no rows; constructing the DataView
		/// parses the row filter, so a malformed expression throws here, and the view is then
		/// discarded.
		/// </summary>
		public void ValidateWithResultFields(FilterContextCollection dbFilterFields)
		{
			// An empty list rather than null makes AddDataColumnsFromFields choose IdsToFilter
			// over ElementIndices for the rowless table, so no values are looked up at all.
			if (dbFilterFields.IdsToFilter == null)
			{
				dbFilterFields.IdsToFilter = new HmIDCollection();
			}

			DataTable dataTable = new DataTable();
			dataTable.Locale = CultureInfo.InvariantCulture; // Allows use of '.' in expression and sort strings
			dataTable.Columns.Add("TableElementID", typeof(int));
			AddDataColumnsFromFields(dataTable, dbFilterFields);

			string filterString = FilterText(dbFilterFields);
			DataView  dataView = new DataView(dataTable,
				filterString.Trim(),
				string.Empty,
				DataViewRowState.CurrentRows);
		}

		public IHmIDDelayedCollection SelectElementIDsWithDataView(FilterContextCollection dbFilterFields, SortContextCollection dbSortFields)
		{
			DataTable dataTable = new DataTable();
			dataTable.Locale = CultureInfo.InvariantCulture; // Allows use of '.' in expression and sort strings
			dataTable.Columns.Add("TableElementID", typeof(int));

			// Load IDs
			dataTable.BeginLoadData();
			// IdsToFilter wins over ElementIndices only when it is non-empty; negative IDs get no
			// row, so a list of 4, -1, 7 yields two rows.
			if (dbFilterFields.IdsToFilter == null || dbFilterFields.IdsToFilter.Count == 0)
			{
				for (int i = 0; i < ElementIndices.Count; i++)
				{
					if (ElementIndices[i] > -1)
					{
						dataTable.Rows.Add(new object[] { ElementIndices[i] });
					}
				}
			}
			else
			{
				for (int i = 0; i < dbFilterFields.IdsToFilter.Count; i++)
				{
					if (dbFilterFields.IdsToFilter[i] > -1)
					{
						dataTable.Rows.Add(new object[] { dbFilterFields.IdsToFilter[i] });
					}
				}
			}

			// Load actual filter and sort fields.
			AddDataColumnsFromFields(dataTable, dbFilterFields);
			// The sort values are looked up for the same ID list that the rows were loaded from.
			AddDataColumnsFromFields(dataTable, dbSortFields, dbFilterFields.IdsToFilter != null && dbFilterFields.IdsToFilter.Count > 0 ? dbFilterFields.IdsToFilter : ElementIndices);

			dataTable.EndLoadData();

			// Both strings are built only after the columns exist, since they name those columns,
			// including the _EnumMap columns that enumerated sort fields sort on.
			string filterString = FilterText(dbFilterFields);
			string sortString = SortText(dbSortFields);

			DataView dataView = new DataView(dataTable,
				filterString.Trim(),
				sortString.Trim(),
				DataViewRowState.CurrentRows);

			return new DataViewDelayedHmIDCollection(dataView);
		}

		/// <summary>
		/// Adds one column per filter field and per field in AdditionalFilterStringToFieldsMap,
		/// skipping names already in the table so a field listed twice is loaded once. Values come
		/// from IdsToFilter unless it is null, or empty while rows exist, in which case
		/// ElementIndices supplies them, matching the list SelectElementIDsWithDataView loaded rows
		/// from.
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
						// Rows were added in the same order as these IDs, so row i takes the value
						// for ID i. Negative IDs have no row and are skipped when values are loaded.
						LoadDataRowFor(dataTable, dc, field, filterContextCollection.IdsToFilter != null && (filterContextCollection.IdsToFilter.Count > 0 || dataTable.Rows.Count == 0) ? filterContextCollection.IdsToFilter : ElementIndices, false);	// It has to be not null
					}
				}

				if (filterContextCollection.AdditionalFilterStringToFieldsMap.Count > 0)
				{
					foreach (DictionaryEntry de in filterContextCollection.AdditionalFilterStringToFieldsMap)
					{
						IField field = (IField)de.Value;
						DataColumn dc = dataTable.Columns[field.Name];
						if (dc == null)
						{
							dc = dataTable.Columns.Add(field.Name, TypeLibrary.TypeFromFieldDataType(field.FieldDataType));
							// Fields reached only through the additional filter map are loaded
							// with isSorting set, so their Text and Label values pass through
							// GetSmartLabel as sort values do.
							LoadDataRowFor(dataTable, dc, field, filterContextCollection.IdsToFilter != null && (filterContextCollection.IdsToFilter.Count > 0 || dataTable.Rows.Count == 0) ? filterContextCollection.IdsToFilter : ElementIndices, true);	// It has to be not null
						}
					}
				}
			}
		}

		/// <summary>
		///	for adding sort fields columns only - a column is added for each
		///	sort field not yet in the table, and enum fields also get a mapped
		///	text column that is used for sorting
		/// </summary>
		/// <param name="dataTable"></param>
		/// <param name="sortContextCollection"></param>
		/// <param name="ids"></param>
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
						LoadDataRowFor(dataTable, dc, field, ids, true);
					}

					// The _EnumMap column is added whether the base column was created just now or
					// earlier from a filter field; either way its expression reads the values
					// already in that column.
					if (field.FieldDataType == FieldDataType.Enumerated) // EnumSortContext
					{
						dataTable.Columns.Add(field.Name  + "_EnumMap", typeof(string), EnumDataColumnExpression((IEnumSortContext)sortContextCollection[i]));
					}
				}
			}
		}

		/// <summary>
		/// Builds a nested IIF expression mapping each enumeration key to its text, the last entry
		/// being the fallback for any other value. Each non-final entry is inserted before the
		/// closing parentheses of the earlier ones: for entries 1:A, 2:B, 3:C on field F the text
		/// grows from IIF(F = 1, 'A', ) to IIF(F = 1, 'A', IIF(F = 2, 'B', )) and ends as IIF(F =
		/// 1, 'A', IIF(F = 2, 'B', 'C')). Entries are used in the mapping's enumeration order.
		/// </summary>
		private string EnumDataColumnExpression(IEnumSortContext context)
		{
			StringBuilder valueExpression = new StringBuilder();
			string fieldName = context.Field.Name;
			int count = context.EnumMapping.Count;
			IDictionaryEnumerator dictEnumer = context.EnumMapping.GetEnumerator();
			int insertPosition = 0;
			int i = 0;

			while (dictEnumer.MoveNext())
			{
				if (i < count - 1)
				{
					string expression = string.Format(CultureInfo.InvariantCulture, "IIF({0} = {1}, '{2}', ", fieldName, dictEnumer.Key.ToString(), dictEnumer.Value.ToString());
					valueExpression.Insert(insertPosition, expression);
					insertPosition += expression.Length;
					valueExpression.Insert(insertPosition, ")");
				}
				else
				{
					valueExpression.Insert(insertPosition, string.Format(CultureInfo.InvariantCulture, "'{0}'", dictEnumer.Value.ToString()));
				}
				i++;
			}

			return valueExpression.ToString();
		}

		/// <summary>
		/// Writes the field's value for each non-negative ID into column dc, in the order rows were
		/// added; negative IDs are skipped without advancing rowIndex, which keeps IDs and rows
		/// aligned. The field is read in storage units, and its working unit is restored in finally
		/// even if loading throws.
		/// </summary>
		private void LoadDataRowFor(DataTable dataTable, DataColumn dc, IField field, HmIDCollection indices, bool isSorting)
		{
			UnitConversionManager.UnitIndex workingIndex = UnitConversionManager.UnitIndex.None;

			// Set the working units index to the storage units index.
			if (field is IUnitizedField)
			{
				IUnitizedField unitizedField = (IUnitizedField)field;
				workingIndex = unitizedField.WorkingUnitIndex;
				unitizedField.WorkingUnitIndex = unitizedField.StorageUnitIndex;
			}

			try
			{
				IDictionary idsToValuesMap = GetValues(field, indices, isSorting);
				int rowIndex = 0;
				for (int i = 0; i < indices.Count; i++)
				{
					if (indices[i] < 0)
					{
						continue;
					}

					object value;

					try
					{
						// A failed lookup is logged and stored as DBNull, so one bad ID does not
						// abort the whole column.
						value = idsToValuesMap[indices[i]];
					}
					catch (Exception ex)
					{
						TraceLibrary.WriteLine(HmTraceLevel.Error, typeof(CriticalSummaryFilterSortLibrary), "LoadDataRowFor", ex);
						value = DBNull.Value;
					}

					// DataView construction fails silently in DataEngine.
					if (value is double)
					{
						if (double.IsNaN((double)value))
						{
							value = DBNull.Value;
						}
					}
					else if (value == null)
					{
						value = DBNull.Value;
					}

					dataTable.Rows[rowIndex++][dc] = value;
				}
			}
			finally
			{
				// Reset field's working units.
				if (field is IUnitizedField)
				{
					IUnitizedField unitizedField = (IUnitizedField)field;
					unitizedField.WorkingUnitIndex = workingIndex;
				}
			}
		}


		/// <summary>
		/// Returns an ID-to-value map. When sorting Text or Label fields each value goes through
		/// StringLibrary.GetSmartLabel, one GetValue call per ID; otherwise the field's bulk
		/// GetValues is used. If either path throws IndexOutOfRangeException, the map is rebuilt
		/// from plain per-ID GetValue calls without the smart-label step.
		/// </summary>
		private IDictionary GetValues(IField field, HmIDCollection indices, bool isSorting)
		{
			IDictionary idsToVauesMap = null;

			try
			{
				if ((field.FieldDataType == FieldDataType.Text || field.FieldDataType == FieldDataType.Label) && isSorting)
				{
					idsToVauesMap = new Hashtable(indices.Count);

					for (int i = 0; i < indices.Count; i++)
					{
						idsToVauesMap[indices[i]] = StringLibrary.GetSmartLabel((string)field.GetValue(indices[i]));
					}
				}
				else
				{
					idsToVauesMap = field.GetValues(indices);
				}
			}
			catch (IndexOutOfRangeException)	// It has to be an array list
			{
				idsToVauesMap = new Hashtable(indices.Count);

				for (int i = 0; i < indices.Count; i++)
				{
					idsToVauesMap[indices[i]] = field.GetValue(indices[i]);
				}
			}

			return idsToVauesMap;
		}



		private string FilterText(FilterContextCollection col1)
		{
			StringBuilder sb = new StringBuilder();
			AddFilterText(col1, sb);
			return sb.ToString();
		}

		/// <summary>
		/// Appends one clause per context with a non-null Value, joined with AND, then any
		/// AdditionalFilterSQL, then a trailing space that callers trim.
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
						{
							sb.Append(" AND ");
						}

						object saveValue = context.Value;

						// If we have a unitized object, then we need to convert
						// the value of the field to the value of the field's
						// storage units.
						if (context.Field is IUnitizedField)
						{
							// Converts the entered value from the field's working unit to its
							// storage unit, the unit LoadDataRowFor reads column values in.
							IUnitizedField unitizedField = (IUnitizedField)context.Field;

							Unit storageUnit = Unit.FromIndex(unitizedField.StorageUnitIndex);
							Unit workingUnit = Unit.FromIndex(unitizedField.WorkingUnitIndex);
							saveValue = storageUnit.ConvertFrom((double)saveValue, workingUnit);
						}

						// IsUnitized also covers double attribute definitions with a TypeCategory;
						// those get the tolerance band below but no unit conversion above.
						if (IsUnitized(context.Field))
						{
							// Unitized comparisons use a relative band of one part per million,
							// and Min and Max keep the bounds ordered for negative values. For 10
							// the band is 9.99999 to 10.00001, so EqualTo becomes (9.99999 <= F
							// AND F <= 10.00001); for -10 it is -10.00001 to -9.99999; for 0 both
							// bounds are 0 and the test is exact.
							double filterLowerValue = Math.Min((double)saveValue * 0.999999, (double)saveValue * 1.000001);
							double filterUpperValue = Math.Max((double)saveValue * 0.999999, (double)saveValue * 1.000001);

							switch (context.ComparisonOperator)
							{
								// EqualTo
								case ComparisonOperator.EqualTo:
									sb.Append(string.Format(CultureInfo.InvariantCulture, "({1} <= {0} AND {0} <= {2})", context.Field.Name, filterLowerValue, filterUpperValue));
									continue;

								// NotEqualTo
								case ComparisonOperator.NotEqualTo:
									sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} < {1} OR {0} > {2})", context.Field.Name, filterLowerValue, filterUpperValue));
									continue;

								// LessThan
								case ComparisonOperator.LessThan:
									// Strict comparisons use the far bound and inclusive ones the
									// near bound, so values inside the band count as equal:
									// LessThan 10 excludes 9.999995, while LessThanOrEqualTo 10
									// includes 10.000005.
									sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} < {1})", context.Field.Name, filterLowerValue));
									continue;

								// GreaterThan
								case ComparisonOperator.GreaterThan:
									sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} > {1})", context.Field.Name, filterUpperValue));
									continue;

								// LessThanOrEqual
								case ComparisonOperator.LessThanOrEqualTo:
									sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} <= {1})", context.Field.Name, filterUpperValue));
									continue;

								// GreaterThanOrEqual
								case ComparisonOperator.GreaterThanOrEqualTo:
									sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} >= {1})", context.Field.Name, filterLowerValue));
									continue;

								default:
									continue;
							}
						}

						// ScreeningLevelOfConcern is an enum the value of which
						// is set to the value of an int in the DataBase.
						// This is obviously incorrect, and as this field is
						// never set, this is a reasonable way for avoiding an
						// exception and getting the filter readded "correctly."
						if (context.Field.FieldDataType == FieldDataType.Enumerated)
						{
							sb.Append(string.Format(CultureInfo.InvariantCulture, " IsNull({0}, 0) {1} {2}", context.Field.Name, DataLibrary.ComparisonOperatorText(context.ComparisonOperator), saveValue));
						}
						else
						{
							sb.Append(context.Field.Name);
							sb.Append(" ");
							if (context.Field.FieldDataType == FieldDataType.Text || context.Field.FieldDataType == FieldDataType.LongText)
							{
								// EndsWith puts a leading wildcard before the quoted value, with
								// embedded quotes doubled.
								if (context.ComparisonOperator == ComparisonOperator.EndsWith)
								{
									sb.Append(DataLibrary.ComparisonOperatorText(context.ComparisonOperator));
									sb.Append(" ");
									sb.Append(string.Format(CultureInfo.InvariantCulture, "'*{0}'", saveValue.ToString().Replace("'", "''")));
								}
								else if (context.ComparisonOperator == ComparisonOperator.Contains)
								{
									// Contains builds LIKE '%...%' and brackets the characters
									// LIKE treats specially so they match literally; the text 50%*
									// becomes '%50[%][*]%'.
									string inValueText = saveValue.ToString();
									sb.Append("LIKE ");
									sb.Append(string.Format(CultureInfo.InvariantCulture, "'%{0}%'", inValueText.Replace("'", "''").Replace("[", "[[]").Replace("]", "[]]").Replace("*", "[*]").Replace("%", "[%]")));
								}
								else
								{
									sb.Append(DataLibrary.ComparisonOperatorText(context.ComparisonOperator));
									sb.Append(" ");
									sb.Append(string.Format(CultureInfo.InvariantCulture, "'{0}'", saveValue.ToString().Replace("'", "''")));
								}
							}
							else
							{
								sb.Append(DataLibrary.ComparisonOperatorText(context.ComparisonOperator));
								sb.Append(" ");
								// The non-string value is appended with the invariant culture's
								// ToString.
								sb.Append(Convert.ToString(saveValue, CultureInfo.InvariantCulture));
							}
						}
					}

				}

				// AdditionalFilterSQL goes in verbatim inside parentheses, preceded by AND only
				// when earlier clauses exist.
				if (col.AdditionalFilterSQL != null)
				{
					sb.Append(string.Format(CultureInfo.InvariantCulture, " {0} ({1})", sb.Length == 0 ? string.Empty : "AND", col.AdditionalFilterSQL));
				}

				sb.Append(" ");
			}
		}

		/// <summary>
		/// A field counts as unitized if it implements IUnitizedField, or is an
		/// IAttributeDefinition of type double whose TypeCategory is non-empty.
		/// </summary>
		private bool IsUnitized(IField field)
		{
			if (field is IUnitizedField)
			{
				return true;
			}
			else if (field is IAttributeDefinition &&
					(field as IAttributeDefinition).Type == typeof(double) &&
					(field as IAttributeDefinition).TypeCategory != string.Empty)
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
		/// Joins sort clauses with commas in collection order, so the first context is the primary
		/// key. Enumerated fields sort on their _EnumMap text column, which the sort overload of
		/// AddDataColumnsFromFields must already have added; any order other than Ascending gives
		/// DESC.
		/// </summary>
		private void AddSortText(SortContextCollection col, StringBuilder sb)
		{
			if (col != null)
			{
				for (int i = 0; i < col.Count; i++)
				{
					ISortContext context = col[i];

					if (sb.Length > 0)
					{
						sb.Append(", ");
					}

					IField field = context.Field ;
					if (field.FieldDataType == FieldDataType.Enumerated)
					{
						sb.Append(field.Name + "_EnumMap");
					}
					else
					{
						sb.Append(field.Name);
					}

					if (context.SortOrder == SortOrder.Ascending)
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
