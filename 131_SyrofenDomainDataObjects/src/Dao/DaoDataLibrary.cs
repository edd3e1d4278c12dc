/*
 * Static helpers that turn field types, update operations, statistics and filter lists into DAO
 * type codes and SQL text fragments. Each mapping method is a switch that throws on an enum value
 * it does not list. GetFilteredWhereClause walks a filter collection and, for each filter, picks
 * an operator and value text and resolves the column name. It then adjusts the text by field type:
 * real values are converted to storage units and compared within fuzzy limits, text is quoted, and
 * integers may add a NULL test. Each fragment starts with AND, so the result is a chain of
 * conditions to append.
 */
using System;
using System.Globalization;
using System.Text;

using Syrofen.Support.Support;
using Syrofen.Support.OOP;
using Syrofen.Support.OOP.Data;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Library;
using Syrofen.Support.Units;

namespace Syrofen.Domain.DataObjects.Dao
{
	public class DaoDataLibrary
	{
        /// <summary>
        /// Accepts names of 1 to 64 characters that do not start with a digit and contain none of
        /// the listed punctuation or a space. Letters and underscores pass, so "Depth_m" is valid,
        /// while "2nd", "Depth m" and null are not.
        /// </summary>
        public static bool IsValidColumnName(string name)
        {
            if (name == null || name.Length == 0 || name.Length > 64)
            {
                return false;
            }

            if (char.IsDigit(name, 0))
            {
                return false;
            }

            char[] invalidChars = new char[] 
            {   
                '?', 
                '@', 
                '!', 
                '[', 
                ']', 
                '=', 
                '+', 
                '/', 
                '\\', 
                '*', 
                '-', 
                '&', 
                '%',
                '$',
                '#',
                '(',
                ')',
                '~',
                '{',
                '}',
                '<',
                '>',
                '`',
                ',',
                '.',
                ';',
                ':',
                '"',
                '\'',
                ' ' 
            };

            if (name.IndexOfAny(invalidChars) > -1)
            {
                return false;
            }

            return true;
        }

		/// <summary>
		/// Maps the six storage types to DAO field type codes; any other value, such as LongBinary,
		/// throws IndexOutOfRangeException.
		/// </summary>
		public static DaoType DaoTypeFrom(FieldDataType type)
		{
			switch (type)
			{
				case FieldDataType.Boolean:
					return DaoType.dbBoolean;
				case FieldDataType.Integer:
					return DaoType.dbLong;
				case FieldDataType.Text:
					return DaoType.dbText;
				case FieldDataType.LongText:
					return DaoType.dbMemo;
				case FieldDataType.Real:
					return DaoType.dbDouble;
				case FieldDataType.DateTime:
					return DaoType.dbDate;
				default:
					throw new IndexOutOfRangeException();
			}
		}

		/// <summary>
		/// Returns the parameter type name for a field type. Unlike DaoTypeFrom, it supports
		/// LongBinary, and Text and LongText share the name Text. Unsupported values throw
		/// NotSupportedException.
		/// </summary>
		public static string ParameterTypeFromFieldDataType(FieldDataType type)
		{
			switch (type)
			{
				case FieldDataType.Boolean:
					return "Bit";
				case FieldDataType.DateTime:
					return "DateTime";
				case FieldDataType.Integer:
					return "Long";
				case FieldDataType.LongBinary:
					return "LongBinary";
				case FieldDataType.Text:
				case FieldDataType.LongText:
					return "Text";
				case FieldDataType.Real:
					return "IEEEDouble";
				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Builds one assignment with the table and field in brackets and the value inserted as
		/// given, followed by a space. For example, Add on table Pipes, field Length and value 2
		/// gives "[Pipes].[Length] = [Pipes].[Length] + 2 ". Set ignores the old value.
		/// </summary>
		public static string SetClause(string tableName, string fieldName, SetValuesOperation operation, string value)
		{
			switch (operation)
			{
				case SetValuesOperation.Add:
					return String.Format(CultureInfo.InvariantCulture, "[{0}].[{1}] = [{0}].[{1}] + {2} ", tableName, fieldName, value);
				case SetValuesOperation.Divide:
					return String.Format(CultureInfo.InvariantCulture, "[{0}].[{1}] = [{0}].[{1}] / {2} ", tableName, fieldName, value);
				case SetValuesOperation.Multiply:
					return String.Format(CultureInfo.InvariantCulture, "[{0}].[{1}] = [{0}].[{1}] * {2} ", tableName, fieldName, value);
				case SetValuesOperation.Set:
					return String.Format(CultureInfo.InvariantCulture, "[{0}].[{1}] = {2} ", tableName, fieldName, value);
				case SetValuesOperation.Subtract:
					return String.Format(CultureInfo.InvariantCulture, "[{0}].[{1}] = [{0}].[{1}] - {2} ", tableName, fieldName, value);
				default:
					throw new IndexOutOfRangeException();
			}
		}

		/// <summary>
		/// Wraps the attribute name, without brackets, in the matching aggregate function, so Sum
		/// on Length gives SUM(Length). Other statistic values throw IndexOutOfRangeException.
		/// </summary>
		public static string StatisticClause(StatisticType statType, string attributeName)
		{
			switch (statType)
			{
				case StatisticType.Count:
					return String.Format(CultureInfo.InvariantCulture, "COUNT({0})", attributeName);
				case StatisticType.Maximum:
					return String.Format(CultureInfo.InvariantCulture, "MAX({0})", attributeName);
				case StatisticType.Minimum:
					return String.Format(CultureInfo.InvariantCulture, "MIN({0})", attributeName);
				case StatisticType.Sum:
					return String.Format(CultureInfo.InvariantCulture, "SUM({0})", attributeName);
				case StatisticType.Mean:
					return String.Format(CultureInfo.InvariantCulture, "AVG({0})", attributeName);
				case StatisticType.StandardDeviation:
					return String.Format(CultureInfo.InvariantCulture, "STDEV({0})", attributeName);
				default:
					throw new IndexOutOfRangeException();
			}
		}

		/// <summary>
		/// Returns an empty string for an empty collection. Otherwise each filter that yields a
		/// condition contributes "AND field operator value " in collection order.
		/// </summary>
		public static string GetFilteredWhereClause(FilterContextCollection filterContextCollection, string elementIDFieldName)
		{
			StringBuilder whereClauseBuilder = new StringBuilder();

			for (int i = 0; i < filterContextCollection.Count; i++)
			{
				IFilterContext filterContext = filterContextCollection[i];
				object value = filterContext.Value;

                // A null value on an integer field becomes a NULL test: NotEqualTo gives IS NOT
                // NULL and every other operator gives IS NULL. Null values on other field types,
                // and DBNull on any type, add no condition.
                if( value == null && filterContext.Field.FieldDataType == FieldDataType.Integer )
                {
                    ComparisonOperator comparisonOperator = filterContext.ComparisonOperator;
                    if( comparisonOperator == ComparisonOperator.NotEqualTo )
                    {
                        whereClauseBuilder.Append( String.Format( CultureInfo.InvariantCulture, "AND {0} IS NOT NULL ", filterContext.Field.Name ) );
                    }
                    else
                    {
                        whereClauseBuilder.Append( String.Format( CultureInfo.InvariantCulture, "AND {0} IS NULL ", filterContext.Field.Name ) );
                    }
                }
				else if (value != null && value != DBNull.Value )
				{
                    string oper;
                    string filterValue;
                    bool isString = false;
					switch (filterContext.ComparisonOperator)
					{
						// The asterisks act as the wildcard in DAO's LIKE, so Contains on "abc"
						// gives "*abc*" and BeginsWith gives "abc*". isString marks these cases so
						// the Label case below keeps the plain Label column.
						case ComparisonOperator.Contains:
                            oper = "LIKE";
							filterValue = String.Format(CultureInfo.InvariantCulture, "*{0}*", value.ToString());
                            isString = true;
							break;
						case ComparisonOperator.BeginsWith:
                            oper = "LIKE";
							filterValue = String.Format(CultureInfo.InvariantCulture, "{0}*", value.ToString());
                            isString = true;
							break;
						default:
                            oper = DataLibrary.ComparisonOperatorText(filterContext.ComparisonOperator);
							filterValue = value.ToString();
							break;
					}
                    
                    string fieldName;
                    // The logical ElementID column is renamed to the caller's column name. For
                    // Label, when smart labels are on and the operator is not a LIKE, the
                    // comparison moves to the SmartLabel column and the value is passed through
                    // GetSmartLabel first.
                    switch (filterContext.Field.Name)
                    {
                        case "ElementID":
                            fieldName = elementIDFieldName;
                            break;
                        case "Label":
                            if (filterContextCollection.UseSmartLabels && !isString)
                            {
                                fieldName = "SmartLabel";
                                filterValue = StringLibrary.GetSmartLabel(filterValue.ToString());

                            }
                            else
                            {
                                fieldName = "Label";
                            }
                            break;
                        default:
                            fieldName = filterContext.Field.Name;
                            break;
                    }

                    FieldDataType type = filterContext.Field.FieldDataType;
                    switch (type)
                    {
                        case FieldDataType.Real:
                            {
                                // Real fields must implement IUnitizedField or the cast throws.
                                // The filter value is in working units and is converted to storage
                                // units before the fuzzy limits are taken, so the SQL compares
                                // against stored numbers.
                                IUnitizedField unitizedField = (IUnitizedField)filterContext.Field;
                                Unit storageUnit = Unit.FromIndex(unitizedField.StorageUnitIndex);
                                Unit workingUnit = Unit.FromIndex(unitizedField.WorkingUnitIndex);

                                double storageValue = storageUnit.ConvertFrom(Convert.ToDouble(filterContext.Value), workingUnit);

                                double smallerValue, greaterValue;

                                DataLibrary.GetLimitsForFuzzyComparison(storageValue, out smallerValue, out greaterValue);

                                // EqualTo becomes a BETWEEN over both limits. Less-than operators
                                // compare with the smaller limit and greater-than operators with
                                // the greater one, so values within the tolerance count as equal.
                                // Operators not listed here keep the text set above.
                                switch (filterContext.ComparisonOperator)
                                {
                                    case ComparisonOperator.EqualTo:
                                        oper = "BETWEEN";
                                        filterValue = String.Format(CultureInfo.InvariantCulture, 
                                            "{0} AND {1}", 
                                            smallerValue, 
                                            greaterValue);
                                        break;
                                    case ComparisonOperator.LessThan:
                                    case ComparisonOperator.LessThanOrEqualTo:
                                        filterValue = String.Format(CultureInfo.InvariantCulture, "{0}", smallerValue);
                                        break;
                                    case ComparisonOperator.GreaterThan:
                                    case ComparisonOperator.GreaterThanOrEqualTo:
                                        filterValue = String.Format(CultureInfo.InvariantCulture, "{0}", greaterValue);
                                        break;
                                    case ComparisonOperator.NotEqualTo:
                                        // NotEqualTo puts the whole condition, such as "(Depth <
                                        // lo OR Depth > hi)", in fieldName and blanks the operator
                                        // and value. This lets the shared Append below still emit
                                        // it after AND.
                                        fieldName = String.Format(CultureInfo.InvariantCulture, "({2} {0} {1} OR {2} {3} {4})",
                                            DataLibrary.ComparisonOperatorText(ComparisonOperator.LessThan), smallerValue,
                                            fieldName,
                                            DataLibrary.ComparisonOperatorText(ComparisonOperator.GreaterThan), greaterValue);
                                        filterValue = oper = String.Empty;
                                        break;
                                }
                            }
                            break;
                        case FieldDataType.Text:
                        case FieldDataType.LongText:
                            // Single quotes are doubled before quoting, so O'Brien is written as
                            // 'O''Brien'.
                            if( filterValue != null )
                            {
                                filterValue = filterValue.Replace( "'", "''" );
                            }
                            filterValue = String.Format( CultureInfo.InvariantCulture, "'{0}'", filterValue );
                            break;
                        case FieldDataType.Integer:
                            // A value not boxed as int is compared as 0. For an int with
                            // NotEqualTo, the condition becomes "(field op value OR field IS
                            // NULL)" so rows with no value also match. The emptied operator and
                            // value keep the Append below correct.
                            if (!(filterContext.Value is int))
                            {
                                filterValue = "0";
                            }
                            else if (filterContext.ComparisonOperator == ComparisonOperator.NotEqualTo)
                            {
                                fieldName = String.Format(CultureInfo.InvariantCulture, "({0} {1} {2} OR {0} IS NULL)", fieldName, oper, filterValue);
                                filterValue = oper = String.Empty;
                            }
                            break;
                    }

                    // When the operator and value are blank, only extra spaces follow the
                    // condition, and SQL ignores them.
                    whereClauseBuilder.Append(String.Format(CultureInfo.InvariantCulture, "AND {0} {1} {2} ", fieldName, oper, filterValue));
				}
			}

			return whereClauseBuilder.ToString();
		}

	}
}	
