/*
 * Selects element IDs in memory with ADO.NET. An id list becomes one DataTable row per element,
 * each sort and filter field becomes a column filled from that field's values, and a DataView
 * built from generated filter and sort expressions yields the matching ids in order.
 * SelectElementIDsWithDataView adds rows first, then sort columns, then filter columns, because
 * the value loaders write by row position and need the rows to exist already. Filter values of
 * unit-bearing fields are converted to storage units, which are the units the loaders read in.
 * ValidateWithResultFields runs the same column and filter-text steps with no rows, so it
 * exercises only the expression parsing.
 */
using System;

using System.Collections;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Text;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain.DataObjects;
using DataLibrary = Syrofen.Domain.DataObjects.DataLibrary;

namespace Syrofen.Domain.ModelingObjects
{
	#region ISelectableManager

	/// <summary>
	/// Derived managers implement the abstract selection, validation and reader members; the public
	/// static helpers below need no instance and work only through their arguments.
	/// </summary>
	public abstract class SelectableManagerBase
		: ISelectableManager
	{
		public abstract IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection);
		public abstract IHmIDDelayedCollection SelectElementIDs(HmIDCollection idsOrPositions, SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection);
		public abstract void Validate(FilterContextCollection filterContextCollection);
		public abstract IFieldCollectionDataReader GetDataReader(string queryName, FieldTypeCollection fields, IDictionary parametersMap);

		public static void ValidateWithResultFields(FilterContextCollection dbFilterFields, IDataConnection dataConnection, int elementTypeID, int domainDataSetID)
		{
			if (dbFilterFields.IdsToFilter == null)
			{
				// A null id list is replaced on the caller's collection by an empty one, so the
				// column loaders loop zero times and fill no rows.
				dbFilterFields.IdsToFilter = new HmIDCollection();
			}

			DataTable dataTable = new DataTable();
			dataTable.Locale = CultureInfo.InvariantCulture;
			dataTable.Columns.Add("ElementID", typeof(int));

			AddDataColumnsFromFields(dataTable, dbFilterFields, dataConnection, elementTypeID, domainDataSetID);
			string filterText = FilterText(dbFilterFields);
			// Building the view makes ADO.NET parse the filter text against the table's columns,
			// so bad syntax or a column that was never added throws here.
			DataView dataView = new DataView(dataTable, filterText.Trim(), string.Empty, DataViewRowState.CurrentRows);
		}

		public static IHmIDDelayedCollection SelectElementIDsWithDataView(FilterContextCollection dbFilterFields, SortContextCollection dbSortFields, IDataConnection dataConnection, int elementTypeID, int domainDataSetID)
		{
			DataTable dataTable = new DataTable();
			dataTable.Locale = CultureInfo.InvariantCulture;
			dataTable.Columns.Add("ElementID", typeof(int));
			// BeginLoadData suspends notifications, index upkeep and constraint checks until
			// EndLoadData, while rows and column values are filled in bulk.
			dataTable.BeginLoadData();

			// Row i holds IdsToFilter[i]; LoadDataRowFor relies on this order when it writes the
			// value for ids[i] into Rows[i].
			for (int index = 0; index < dbFilterFields.IdsToFilter.Count; ++index)
			{
				dataTable.Rows.Add(new object[] { dbFilterFields.IdsToFilter[index] });
			}

			// Sort columns go in first, so an enumerated sort field gets its _EnumMap column; a
			// filter field already loaded as a sort column is then skipped by the existence check
			// in the filter overload.
			AddDataColumnsFromFields(dataTable, dbSortFields, dbFilterFields.IdsToFilter, dataConnection, elementTypeID, domainDataSetID);
			AddDataColumnsFromFields(dataTable, dbFilterFields, dataConnection, elementTypeID, domainDataSetID);
			dataTable.EndLoadData();

			string filterText = FilterText(dbFilterFields);
			string sortText = SortText(dbSortFields);
			// Trim drops the trailing space AddFilterText leaves; an empty filter keeps every row,
			// and an empty sort keeps table order, which is the id order.
			DataView dataView = new DataView(dataTable, filterText.Trim(), sortText.Trim(), DataViewRowState.CurrentRows);

			// The returned collection wraps the view; no ids are copied out in this method.
			return new DataViewDelayedHmIDCollection(dataView);
		}

		private static void AddDataColumnsFromFields(DataTable dataTable, FilterContextCollection filterContextCollection, IDataConnection dataConnection, int elementTypeID, int domainDataSetID)
		{
			if (filterContextCollection != null)
			{
				if (filterContextCollection.AdditionalFilterSQL != null)
				{
					int madeUpIdCounter;
					FilterContextCollection madeUpIdFilterContextCollection;
					FilterContextCollection filterFilterContextCollection;

					// When extra SQL is attached, this helper derives two more context
					// collections. Their contexts are appended to the caller's collection, so
					// FilterText, which runs afterwards, also turns them into conditions.
					FilterContextLibrary.InitializeFilterContextCollections(filterContextCollection, 0, null, out madeUpIdFilterContextCollection, out filterFilterContextCollection, out madeUpIdCounter);

					// remove duplicate filter fields
					Hashtable names = new Hashtable(filterContextCollection.Count);
					foreach (IFilterContext context in filterContextCollection)
					{
						if (!names.ContainsKey(context.Field.Name))
						{
							names.Add(context.Field.Name, filterContextCollection);
						}
					}
					// The name set holds only the contexts present before any appending, and the
					// column loop below also skips a column name that already exists.
					foreach (IFilterContext context in madeUpIdFilterContextCollection)
					{
						if (!names.ContainsKey(context.Field.Name))
						{
							filterContextCollection.Add(context.Field, context.ComparisonOperator, context.Value);
						}
					}
					foreach (IFilterContext context in filterFilterContextCollection)
					{
						if (!names.ContainsKey(context.Field.Name))
						{
							filterContextCollection.Add(context.Field, context.ComparisonOperator, context.Value);
						}
					}
				}
				if (filterContextCollection.Count > 0)
				{
					for (int index = 0; index < filterContextCollection.Count; ++index)
					{
						IField field = filterContextCollection[index].Field;
						// With smart labels, the Label field uses a column named SmartLabel, the
						// same name AddFilterText writes into the condition, so the filter refers
						// to a column that exists.
						string fieldName = filterContextCollection.UseSmartLabels && field.Name == "Label" ? "SmartLabel" : field.Name;
						DataColumn dataColumn = dataTable.Columns[fieldName];

						// A column is created and loaded only once per name; later contexts on the
						// same field just add more conditions on it.
						if (dataColumn == null)
						{
							dataColumn = dataTable.Columns.Add(fieldName, TypeLibrary.TypeFromFieldDataType(field.FieldDataType));

							LoadDataRowFor(dataTable, dataColumn, field, filterContextCollection.IdsToFilter, filterContextCollection.UseSmartLabels, dataConnection, elementTypeID, domainDataSetID);
						}
					}
				}
			}
		}

		private static void AddDataColumnsFromFields(DataTable dataTable, SortContextCollection sortContextCollection, HmIDCollection ids, IDataConnection dataConnection, int elementTypeID, int domainDataSetID)
		{
			if (sortContextCollection != null)
			{
				for (int index = 0; index < sortContextCollection.Count; ++index)
				{
					IField field = sortContextCollection[index].Field;
					DataColumn dataColumn = dataTable.Columns[field.Name];

					if (dataColumn == null)
					{
						dataColumn = dataTable.Columns.Add(field.Name, TypeLibrary.TypeFromFieldDataType(field.FieldDataType));
						LoadDataRowFor(dataTable, dataColumn, field, ids, sortContextCollection.UseSmartLabels, dataConnection, elementTypeID, domainDataSetID);

						if (field.FieldDataType == FieldDataType.Enumerated)
						{
							// The computed _EnumMap column holds each row's mapped string, and
							// AddSortText sorts enumerated fields on it instead of the raw value;
							// the cast requires an enumerated field's sort context to be an
							// IEnumSortContext.
							dataTable.Columns.Add(field.Name + "_EnumMap", typeof(string), EnumDataColumnExpression((IEnumSortContext)sortContextCollection[index]));
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds a nested IIF expression by inserting each new IIF just before the closing
		/// parentheses gathered so far. For mappings 1:A, 2:B, 3:C met in that order, the text is
		/// IIF(Kind = 1, 'A', ) after the first, then IIF(Kind = 1, 'A', IIF(Kind = 2, 'B', )), and
		/// the last fills the innermost slot: IIF(Kind = 1, 'A', IIF(Kind = 2, 'B', 'C')). The last
		/// entry the enumerator yields is therefore the fallback for any other value, and a single
		/// mapping yields just its quoted string.
		/// </summary>
		private static string EnumDataColumnExpression(IEnumSortContext context)
		{
			StringBuilder nestedIifs = new StringBuilder();

			string fieldName = context.Field.Name;
			int mapCount = context.EnumMapping.Count;
			IDictionaryEnumerator enumMappings = context.EnumMapping.GetEnumerator();
			int iifCounter = 0;
			int index = 0;
			while (enumMappings.MoveNext())
			{
				if (index < mapCount - 1)
				{
					string nestedIif = string.Format(CultureInfo.InvariantCulture, "IIF({0} = {1}, '{2}', ", fieldName, enumMappings.Key.ToString(), enumMappings.Value.ToString());
					nestedIifs.Insert(iifCounter, nestedIif);
					// iifCounter now points just inside every closing parenthesis added so far,
					// which nests each later IIF in the else branch of the one before.
					iifCounter += nestedIif.Length;
					nestedIifs.Insert(iifCounter, ")");
				}
				else
				{
					nestedIifs.Insert(iifCounter, string.Format(CultureInfo.InvariantCulture, "'{0}'", enumMappings.Value.ToString()));
				}
				index++;
			}

			return nestedIifs.ToString();
		}

		private static void LoadDataRowFor(DataTable dataTable, DataColumn dataColumn, IField field, HmIDCollection ids, bool useSmartLabel, IDataConnection dataConnection, int elementTypeID, int domainDataSetID)
		{
			UnitConversionManager.UnitIndex previousUnitIndex = default(UnitConversionManager.UnitIndex);

			if (field is IUnitizedField)
			{
				IUnitizedField unitizedField = (IUnitizedField)field;
				previousUnitIndex = unitizedField.WorkingUnitIndex;
				// Unit-bearing fields are switched to their storage unit while values are read, so
				// the column holds storage-unit numbers that match the converted filter bounds;
				// the finally block restores the previous working unit even if reading throws.
				unitizedField.WorkingUnitIndex = unitizedField.StorageUnitIndex;
			}

			try
			{
				// With smart labels, Label values come from the broker's SmartLabel values for the
				// whole data set and are then looked up by id; any other field reads values for
				// just the given ids.
				IDictionary values = useSmartLabel && field.Name == "Label"
					? dataConnection.DomainElementManagerDataBroker(elementTypeID).GetValues(domainDataSetID, "SmartLabel")
					: field.GetValues(ids);

				for (int index = 0; index < ids.Count; ++index)
				{
					object value;
					try
					{
						value = values[ids[index]];
					}
					catch (Exception ex)
					{
						// A lookup that throws is traced and stored as DBNull, so one bad id does
						// not stop the load.
						TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(SelectableManagerBase), MethodBase.GetCurrentMethod().Name, ex);
						value = DBNull.Value;
					}
					// NaN and null both become DBNull, so DataView expressions treat them as null
					// values.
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

					// Rows[index] must already exist: the table needs at least ids.Count rows, in
					// the same order as ids.
					dataTable.Rows[index][dataColumn] = value;
				}
			}
			finally
			{
				if (field is IUnitizedField)
				{
					IUnitizedField unitizedField = (IUnitizedField)field;
					unitizedField.WorkingUnitIndex = previousUnitIndex;
				}
			}
		}

		private static string FilterText(FilterContextCollection col1)
		{
			StringBuilder sb = new StringBuilder();

			AddFilterText(col1, sb);

			return sb.ToString();
		}

		/// <summary>
		/// Joins one condition per context with AND and skips contexts whose value is null or
		/// DBNull, so those add no condition. Any extra SQL is appended afterwards, and a non-null
		/// collection always ends with a trailing space.
		/// </summary>
		private static void AddFilterText(FilterContextCollection col, StringBuilder sb)
		{
			if (col != null)
			{
				for (int index = 0; index < col.Count; ++index)
				{
					IFilterContext filter = col[index];
					if ((filter.Value != null) && (filter.Value != DBNull.Value))
					{
						if (sb.Length > 0)
						{
							sb.Append(" AND ");
						}
						object filterValue = filter.Value;

						IUnitizedField unitizedField = filter.Field as IUnitizedField;
						if (unitizedField != null)
						{
							Unit storageUnit = Unit.FromIndex(unitizedField.StorageUnitIndex);
							Unit workingUnit = Unit.FromIndex(unitizedField.WorkingUnitIndex);
							// The value must be a double in the working unit; it is converted to
							// the storage unit the column was loaded in.
							filterValue = storageUnit.ConvertFrom((double)filterValue, workingUnit);
							// A relative band of plus or minus 1e-6 absorbs conversion rounding.
							// For example, 100 gives the range 99.9999 to 100.0001; for negative
							// values the bounds are ordered so the range is not empty.
							double filterMin = Math.Min((double)filterValue * 0.999999, (double)filterValue * 1.000001);
							double filterMax = Math.Max((double)filterValue * 0.999999, (double)filterValue * 1.000001);

							// The non-strict operators widen toward the band and the strict ones
							// narrow away from it. With 100, LessThanOrEqualTo gives Field <
							// 100.0001, GreaterThanOrEqualTo gives Field > 99.9999 and LessThan
							// gives Field < 99.9999. The invariant culture keeps the '.' decimal
							// separator that expressions need.
							switch (filter.ComparisonOperator)
							{
								case ComparisonOperator.EqualTo:
									sb.Append(string.Format(CultureInfo.InvariantCulture, "({1} <= {0} AND {0} <= {2})", filter.Field.Name, filterMin, filterMax));
									break;
								case ComparisonOperator.NotEqualTo:
									sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} < {1} OR {0} > {2})", filter.Field.Name, filterMin, filterMax));
									break;
								case ComparisonOperator.LessThan:
									sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} < {1})", filter.Field.Name, filterMin));
									break;
								case ComparisonOperator.LessThanOrEqualTo:
									sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} < {1})", filter.Field.Name, filterMax));
									break;
								case ComparisonOperator.GreaterThan:
									sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} > {1})", filter.Field.Name, filterMax));
									break;
								case ComparisonOperator.GreaterThanOrEqualTo:
									sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} > {1})", filter.Field.Name, filterMin));
									break;
								default:
									break;
							}
						}
						else if (filter.Field.FieldDataType == FieldDataType.Referenced)
						{
							// IsNull maps a missing reference to 0, so rows without a reference
							// compare as id 0.
							sb.Append(string.Format(CultureInfo.InvariantCulture, " IsNull({0}, 0) {1} {2}", filter.Field.Name, DataLibrary.ComparisonOperatorText(filter.ComparisonOperator), filterValue));
						}
						else
						{
							bool useSmartLabel = filter.Field.Name == "Label" && col.UseSmartLabels;
							sb.Append(useSmartLabel ? "SmartLabel" : filter.Field.Name);
							sb.Append(DataLibrary.ComparisonOperatorText(filter.ComparisonOperator));
							if (filter.Field.FieldDataType == FieldDataType.Text || filter.Field.FieldDataType == FieldDataType.LongText)
							{
								if ((filterValue is string) && !string.IsNullOrEmpty((string)filterValue))
								{
									// Single quotes are doubled to escape them inside the quoted
									// literal appended below.
									filterValue = ((string)filterValue).Replace("'", "''");
								}

								// Smart-label comparisons other than Contains and BeginsWith
								// compare against the value's smart-label form; those two skip the
								// conversion and reach the wildcard cases.
								if (useSmartLabel && (filter.ComparisonOperator != ComparisonOperator.Contains && filter.ComparisonOperator != ComparisonOperator.BeginsWith))
								{
									filterValue = StringLibrary.GetSmartLabel(filterValue as string);
								}
								else if (filter.ComparisonOperator == ComparisonOperator.Contains)
								{
									// Contains wraps the text in * wildcards and BeginsWith
									// appends one, so abc becomes *abc* or abc*.
									filterValue = string.Format(CultureInfo.CurrentCulture, "*{0}*", filterValue);
								}
								else if (filter.ComparisonOperator == ComparisonOperator.BeginsWith)
								{
									filterValue = string.Format(CultureInfo.CurrentCulture, "{0}*", filterValue);
								}

								sb.Append(string.Format(CultureInfo.InvariantCulture, "'{0}'", filterValue));
							}
							else if (filter.Field.FieldDataType == FieldDataType.Boolean)
							{
								sb.Append(string.Format(CultureInfo.InvariantCulture, "'{0}'", filterValue));
							}
							else
							{
								// Other data types are written unquoted, in the value's own string
								// form.
								sb.Append(filterValue);
							}
						}
					}
				}

				if (col.AdditionalFilterSQL != null)
				{
					// The extra SQL is wrapped in parentheses and gets a leading AND only when
					// conditions come before it.
					sb.Append(string.Format(CultureInfo.InvariantCulture, " {0} ({1})", sb.Length == 0 ? string.Empty : "AND", col.AdditionalFilterSQL));
				}

				sb.Append(" ");
			}
		}

		private static string SortText(SortContextCollection col1)
		{
			StringBuilder sb = new StringBuilder();

			AddSortText(col1, sb);

			return sb.ToString();
		}

		/// <summary>
		/// Produces comma-separated terms such as Name ASC; any order other than Ascending gives
		/// DESC, and enumerated fields sort on the _EnumMap column made when their sort column was
		/// loaded.
		/// </summary>
		private static void AddSortText(SortContextCollection col, StringBuilder sb)
		{
			if (col != null)
			{
				for (int index = 0; index < col.Count; ++index)
				{
					ISortContext sort = col[index];
					if (sb.Length > 0) sb.Append(", ");
					IField field = sort.Field;
					if (field.FieldDataType == FieldDataType.Enumerated)
					{
						sb.Append(field.Name + "_EnumMap");
					}
					else
					{
						sb.Append(field.Name);
					}
					if (sort.SortOrder == SortOrder.Ascending)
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

		#endregion // ISelectableManager
	}
}
