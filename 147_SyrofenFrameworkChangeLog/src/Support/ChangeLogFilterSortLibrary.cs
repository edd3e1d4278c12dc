/*
 * Turns filter and sort contexts into DataView filter and sort expressions, and returns the IDs of
 * matching change-log rows as lazy ID collections. SelectElementIDs builds both strings, opens a
 * DataView over the current rows and optionally intersects the result with an explicit ID list.
 * When custom SQL was part of the filter, it records the result in the table's FilteredIDs
 * extended property. A second overload maps a set of IDs held in column 5 to the row IDs in column
 * 0. The helpers share only the StringBuilder passed between them, and the class keeps no state.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Support.Library;

namespace Syrofen.Framework.ChangeLog.Support
{
    public class ChangeLogFilterSortLibrary
    {
        public ChangeLogFilterSortLibrary()
        { }

        /// <summary>
        /// Filters and sorts dataTable in memory and returns the elementIDColumnName values of the
        /// surviving rows, in sort order.
        /// </summary>
        public IHmIDDelayedCollection SelectElementIDs(DataTable dataTable, string elementIDColumnName, FilterContextCollection filters, SortContextCollection sorts)
        {
            string filterText = FilterText(filters);
            string sortText = SortText(sorts);

            int columnIndex = dataTable.Columns.IndexOf(elementIDColumnName);
            if (columnIndex == -1)
            {
                // A missing ID column is reported by name before any view is built.
                throw new System.IndexOutOfRangeException("Column '" + elementIDColumnName + "' not found.");
            }

            // CurrentRows leaves out deleted rows; an empty filter or sort string means no
            // filtering or no ordering.
            DataView dataView = new DataView(dataTable, filterText, sortText, DataViewRowState.CurrentRows);
            IHmIDDelayedCollection col1 = new DataViewDelayedHmIDCollection(dataView, columnIndex);

            // The explicit ID list narrows the view result but keeps the view's order: a view of
            // 7, 3, 9 with IdsToFilter {3, 9, 12} gives 3, 9. The dictionary serves as a set, so
            // duplicate IDs in the list change nothing.
            if (filters.IdsToFilter != null)
            {
                IDictionary<int, int> dic1 = Syrofen.Support.Library.DictionaryLibrary.NewDictionary<int, int>(filters.IdsToFilter.Count);
                for (int i1 = 0; i1 < filters.IdsToFilter.Count; i1++)
                {
                    dic1[filters.IdsToFilter[i1]] = filters.IdsToFilter[i1];
                }

                HmIDCollection col2 = new HmIDCollection(filters.IdsToFilter.Count);
                foreach (int id in col1)
                {
                    if (dic1.ContainsKey(id))
                    {
                        col2.Add(id);
                    }
                }

                col1 = new GenericHmIDDelayedCollection(col2);
            }

            // FilteredIDs is cleared on each call and set only when AdditionalFilterSQL was used,
            // so a list from an earlier query does not survive into this one.
            // SinglePassUniqueValuesTable reads this property to restrict unique values to the
            // filtered rows.
            dataTable.ExtendedProperties["FilteredIDs"] = null;
            if (!string.IsNullOrEmpty(filters.AdditionalFilterSQL))
            {
                dataTable.ExtendedProperties["FilteredIDs"] = col1;
            }

            return col1;
        }

        /// <summary>
        /// Collects column 0 of each row whose column 5 value is one of ids, in table row order.
        /// </summary>
        public IHmIDDelayedCollection SelectElementIDs(DataTable dataTable, string elementIDColumnName, HmIDCollection ids)
        {
            // An empty ids gives an empty collection without scanning the table.
            if (ids.Count > 0)
            {
                IDictionary<int, int> dic1 = Syrofen.Support.Library.DictionaryLibrary.NewDictionary<int, int>(ids.Count);
                for (int i1 = 0; i1 < ids.Count; i1++)
                {
                    dic1[ids[i1]] = ids[i1];
                }

                HmIDCollection col1 = new HmIDCollection(ids.Count);

                for (int i1 = 0; i1 < dataTable.Rows.Count; i1++)
                {
                    // DBNull in column 5 is skipped; any other value there must be a boxed int, as
                    // must column 0, or the casts throw.
                    object c1 = dataTable.Rows[i1][5];
                    if (c1 != System.DBNull.Value)
                    {
                        int id = (int)dataTable.Rows[i1][5];
                        if (dic1.ContainsKey(id))
                        {
                            col1.Add((int)dataTable.Rows[i1][0]);
                        }
                    }
                }

                return new GenericHmIDDelayedCollection(col1);
            }
            return new GenericHmIDDelayedCollection(new HmIDCollection());
        }

        private string FilterText(FilterContextCollection col1)
        {
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            AddFilterText(col1, sb1);
            return sb1.ToString();
        }

        /// <summary>
        /// Appends one condition per filter context with a non-null Value, joined by AND, then the
        /// custom SQL, then a trailing space. Contexts with a null Value add nothing, and a null
        /// collection leaves sb unchanged.
        /// </summary>
        private void AddFilterText(FilterContextCollection col, System.Text.StringBuilder sb)
        {
            if (col != null)
            {
                for (int i1 = 0; i1 < col.Count; i1++)
                {
                    IFilterContext fc1 = col[i1];

                    if (fc1.Value != null)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" AND ");
                        }

                        // Field names are bracketed so that names with spaces or reserved words
                        // stay valid in the DataView expression.
                        string key1 = GetFieldName(fc1.Field.Name);
                        object val2 = fc1.Value;

                        // The value is converted from the field's working unit to its storage unit
                        // before comparison, and it must be a boxed double for the cast.
                        if (fc1.Field is IUnitizedField)
                        {
                            IUnitizedField iuf1 = (IUnitizedField)fc1.Field;
                            Unit storageUnit = Unit.FromIndex(iuf1.StorageUnitIndex);
                            Unit workingUnit = Unit.FromIndex(iuf1.WorkingUnitIndex);
                            val2 = storageUnit.ConvertFrom((double)val2, workingUnit);
                        }

                        // Unitized doubles are compared with a relative tolerance of one
                        // millionth. For 2.5, l1 = 2.4999975 and u1 = 2.5000025, so Equals becomes
                        // a range test; for a negative value the factors swap so l1 stays below u1.
                        // Each strict or non-strict operator takes the bound that widens the match
                        // by that tolerance.
                        if (IsUnitized(fc1.Field))
                        {
                            double l1 = System.Math.Min((double)val2 * 0.999999, (double)val2 * 1.000001);
                            double u1 = System.Math.Max((double)val2 * 0.999999, (double)val2 * 1.000001);
                            switch (fc1.ComparisonOperator)
                            {
                                case ComparisonOperator.EqualTo:
                                    sb.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "({1} <= {0} AND {0} <= {2})", key1, l1, u1));
                                    break;
                                case ComparisonOperator.NotEqualTo:
                                    sb.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0} < {1} OR {0} > {2})", key1, l1, u1));
                                    break;
                                case ComparisonOperator.LessThan:
                                    sb.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0} < {1})", key1, l1));
                                    break;
                                case ComparisonOperator.GreaterThan:
                                    sb.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0} > {1})", key1, u1));
                                    break;
                                case ComparisonOperator.LessThanOrEqualTo:
                                    sb.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0} <= {1})", key1, u1));
                                    break;
                                case ComparisonOperator.GreaterThanOrEqualTo:
                                    sb.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0} >= {1})", key1, l1));
                                    break;
                            }
                            // The range text is already complete, so the type-specific formatting
                            // below is skipped.
                            continue;
                        }

                        // IsNull turns a DBNull cell into 0, so an unset flag compares as false;
                        // the bool value is written as True or False.
                        if (fc1.Field.FieldDataType == FieldDataType.Boolean)
                        {
                            // "(Db = ('True' OR 'False'))";  IsNull for System.DBNull.Value 
                            sb.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, " IsNull({0}, 0) {1} {2}", key1, fc1.ComparisonOperator.ComparisonOperatorText(), val2));
                        }
                        else if (fc1.Field.FieldDataType == FieldDataType.DateTime)
                        {
                            // The value goes in single quotes in invariant format, as the
                            // table's invariant locale reads it.
                            sb.Append(key1);
                            sb.Append(fc1.ComparisonOperator.ComparisonOperatorText());
                            sb.Append("'" + System.Convert.ToString(val2, System.Globalization.CultureInfo.InvariantCulture) + "'");
                        }
                        else
                        {
                            sb.Append(key1);
                            // "Db LIKE '%asdf%'"
                            if (fc1.Field.FieldDataType == FieldDataType.Text)
                            {
                                // Single quotes are doubled so the text stays one literal: O'Brien
                                // becomes 'O''Brien'.
                                string text1 = System.Convert.ToString(val2, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''");
                                // BeginsWith is written with the Contains operator text and only a
                                // trailing wildcard, so abc becomes 'abc*' and matches values that
                                // start with abc.
                                if (fc1.ComparisonOperator == ComparisonOperator.BeginsWith)
                                {
                                    // Switching to the like operator
                                    sb.Append(ComparisonOperator.Contains.ComparisonOperatorText());
                                    sb.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "'{0}*'", text1));
                                }
                                else
                                {
                                    sb.Append(fc1.ComparisonOperator.ComparisonOperatorText());
                                    // Contains wraps the text in % on both sides, so abc matches
                                    // anywhere in the value.
                                    if (fc1.ComparisonOperator == ComparisonOperator.Contains)
                                    {
                                        sb.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "'%{0}%'", text1));
                                    }
                                    else
                                    {
                                        sb.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "'{0}'", text1));
                                    }
                                }
                            }
                            else
                            {
                                // The value is written unquoted, so it must form a valid literal
                                // for the column's type.
                                sb.Append(fc1.ComparisonOperator.ComparisonOperatorText());
                                // Numbers and other types are appended with invariant
                                // formatting.
                                sb.Append(System.Convert.ToString(val2, System.Globalization.CultureInfo.InvariantCulture));
                            }
                        }
                    }
                }

                // Appending custom filtering.
                if (col.AdditionalFilterSQL != null && col.AdditionalFilterSQL.Length > 0)
                {
                    // Custom SQL is parenthesised so its own OR terms cannot bind to the preceding
                    // conditions; AND is added only when conditions come before it.
                    sb.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, " {0} ({1})", sb.Length == 0 ? string.Empty : "AND", col.AdditionalFilterSQL));
                }

                sb.Append(" ");
            }
        }

        private string GetFieldName(string name)
        {
            return "[" + name + "]";
        }

        /// <summary>
        /// A field counts as unitized if it is an IUnitizedField, or an attribute definition of
        /// type double whose TypeCategory is not the empty string (a null TypeCategory passes).
        /// Only the first kind also gets unit conversion above, but both kinds get the tolerance
        /// range.
        /// </summary>
        private bool IsUnitized(IField field)
        {
            if(field is IUnitizedField)
            {
                return true;
            }
            if(field is Syrofen.Framework.Manager.IAttributeDefinition)
            {
                if(((Syrofen.Framework.Manager.IAttributeDefinition)field).Type == typeof(double) &&
                    ((Syrofen.Framework.Manager.IAttributeDefinition)field).TypeCategory != string.Empty)
                {
                    return true;
                }
            }
            return false;
        }

        private string SortText(SortContextCollection col1)
        {
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            AddSortText(col1, sb1);
            return sb1.ToString();
        }

        /// <summary>
        /// Sort entries are comma-separated column names, unbracketed unlike the filter names.
        /// EnumMappedList fields sort by their companion Name_EnumMap column, and any order other
        /// than Ascending becomes DESC. Label ascending then Date descending gives Label ASC, Date
        /// DESC.
        /// </summary>
        private void AddSortText(SortContextCollection col, System.Text.StringBuilder sb)
        {
            if (col != null)
            {
                for (int i1 = 0; i1 < col.Count; i1++)
                {
                    ISortContext pc1 = col[i1];
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    IField field1 = pc1.Field;
                    if (field1.FieldDataType == FieldDataType.EnumMappedList)
                    {
                        sb.Append(field1.Name + "_EnumMap");
                    }
                    else
                    {
                        sb.Append(field1.Name);
                    }
                    if (pc1.SortOrder == SortOrder.Ascending)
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
