using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Bentley.EC.SchemaMapping;

namespace Bentley.EC.SQLAdapter
    {
    /// <summary>
    /// Supports ECPolymorphicClassMap class map specification columns operations
    /// </summary>
    internal static class OperationEvaluator
        {
        /// <summary>
        /// Evaluates the specified class specification column
        /// </summary>
        /// <param name="value">the actual value of the class specificator column</param>
        /// <param name="constColumn">the class specification column</param>
        /// <returns>true if the class specification column condition is met, false otherwise</returns>
        public static bool EvalColumn(object value, ClassSpecificationColumn constColumn)
            {
            switch (constColumn.ComparisonOperation)
                {
                case ValueComparisonOperation.EqualsValueList:
                    // Null or DBNull never matches a list of values.
                    if ((value == null) || (value == DBNull.Value))
                        return false;
                    return AnyOf(value, constColumn.Value);
                case ValueComparisonOperation.IsNull:
                    return IsNull(value);
                case ValueComparisonOperation.IsNotNull:
                    return IsNotNull(value);
                default:
                    if ((value == null) || (value == DBNull.Value))
                        return false;

                    object parsedValue;
                    string valString = constColumn.Value;
                    // A value in single quotes is compared as a string with the quotes stripped;
                    // otherwise the text is converted to the row value's runtime type, and a
                    // failed conversion means no match.
                    if (valString.StartsWith("'", StringComparison.Ordinal))
                        {
                        parsedValue = valString.Trim('\'');
                        }
                    else
                        {
                        try
                            {
                            parsedValue = Convert.ChangeType(valString, value.GetType(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                        catch
                            {
                            return false;
                            }
                        }

                    // Like, Equal and NotEqual are handled here; any other operation never
                    // matches.
                    switch (constColumn.ComparisonOperation)
                        {
                        case ValueComparisonOperation.Like:
                            return Like(value, parsedValue);
                        case ValueComparisonOperation.EqualsValue:
                            return Equal(value, parsedValue);
                        case ValueComparisonOperation.NotEqualsValue:
                            return NotEqual(value, parsedValue);
                        default:
                            return false;
                        }
                }
            }

        /// <summary>
        /// Evaluates the specified class specification column
        /// </summary>
        /// <param name="constColumn">the class specification column</param>
        /// <param name="dataSource">the data source, from which the cure value of class specification column is read</param>
        /// <returns>true if the class specification column condition is met, false otherwise</returns>
        public static bool Evaluate(ClassSpecificationColumn constColumn, IDictionary dataSource)
            {
            object value = dataSource[constColumn.ColumnName];
            return OperationEvaluator.EvalColumn(value, constColumn);
            }

        /// <summary>
        /// Evaluates the specified ClassSpecificationColumnCollection
        /// </summary>
        /// <param name="constantColumns">ClassSpecificationColumnCollection to evaluate</param>
        /// <param name="dataSource">the data source, from which the cure values of class specification columns are read</param>
        /// <returns>true if all of the ClassSpecificationColumnCollection conditions are met, false otherwise</returns>
        public static bool EvalColumns(ICollection constantColumns, IDictionary dataSource)
            {
            foreach (ClassSpecificationColumn constColumn in constantColumns)
                {
                if (!OperationEvaluator.Evaluate(constColumn, dataSource))
                    {
                    return false;
                    }
                }
            return true;
            }

        private static bool Equal(object value1, object value2)
            {
            // Object.Equals needs matching runtime types, which is why the constant is first
            // converted to the row value's type.
            return value1.Equals(value2);
            }

        private static bool NotEqual(object value1, object value2)
            {
            return !Equal(value1, value2);
            }

        private static bool Like(object value1, object value2)
            {
            System.Text.StringBuilder likePattern = new System.Text.StringBuilder(Regex.Escape(value2.ToString()));
            // SQL wildcards become regex: % to .* and _ to any single character. Other regex
            // characters are escaped, and the match is anchored to the whole value, so "ab%"
            // matches "ab1" but not "xab1".
            likePattern.Replace("%", ".*").Replace('_', '.');
            Regex likeRegex = new Regex("\\A" + likePattern.ToString() + "\\z", RegexOptions.Singleline);
            return likeRegex.IsMatch(value1.ToString());
            }

        private static bool AnyOf(object value1, object value2)
            {
            // The constant is a comma list, for example "'A', 'B'"; each item is trimmed of quotes
            // and spaces, converted to the value's type, and items that fail to convert are
            // skipped.
            string[] values = value2.ToString().Split(',');

            foreach (string str in values)
                {
                try
                    {
                    if (Equal(value1, Convert.ChangeType(str.Trim('\'', ' '), value1.GetType(), System.Globalization.CultureInfo.InvariantCulture)))
                        return true;
                    }
                catch
                    {
                    }
                }
            return false;
            }

        private static bool IsNull(object value1)
            {
            return ((value1 == null) || (value1 == DBNull.Value));
            }

        private static bool IsNotNull(object value1)
            {
            return !IsNull(value1);
            }
        }
    }
