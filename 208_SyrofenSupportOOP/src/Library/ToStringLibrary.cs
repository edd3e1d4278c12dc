/*
 * Formats values as strings: lists joined with commas, and integers and doubles through .NET
 * numeric format strings under either the current or the invariant culture.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.OOP.FileSystem;

namespace Syrofen.Support.OOP.Library
{
    public class ToStringLibrary
    {

        private ToStringLibrary() {}

        /// <summary>
        /// Picks the typed overload by testing the runtime type against a fixed set of list types;
        /// a null argument or any other type throws ArgumentException.
        /// </summary>
        public static string GenericListToString(object genericList)
        {
            if (genericList is IList<string>)
            {
                return GenericListToString<string>((IList<string>)genericList);
            }
            if (genericList is IList<int>)
            {
                return GenericListToString<int>((IList<int>)genericList);
            }
            if (genericList is IList<bool>)
            {
                return GenericListToString<bool>((IList<bool>)genericList);
            }
            if (genericList is IList<FilePath>)
            {
                return GenericListToString<FilePath>((IList<FilePath>)genericList);
            }
            if (genericList is IList<DirectoryPath>)
            {
                return GenericListToString<DirectoryPath>((IList<DirectoryPath>)genericList);
            }
            throw new ArgumentException("The passed genericList type is not supported by this method.");
        }
        /// <summary>
        /// Each item is appended as its string form plus a comma and a space, then the last two
        /// characters are cut. The items 1, 2, 3 give "1, 2, 3", an empty list gives an empty
        /// string, and path items appear as their full paths.
        /// </summary>
        public static string GenericListToString<T>(IList<T> list)
        {
            string s = String.Empty;

            foreach (T item in list)
            {
                s += item + ", ";
            }

            if (s.Length == 0)
            {
                return s;
            }

            return s.Substring(0, s.Length - 2);
        }

        public static string IntegerToString(int value, bool useSeparators, bool invariant)
        {
            return IntegerToString(Convert.ToInt64(value), useSeparators, invariant);
        }
        /// <summary>
        /// N0 inserts group separators without decimals, so 1234567 becomes 1,234,567 under the
        /// invariant culture, whereas D gives 1234567.
        /// </summary>
        public static string IntegerToString(long value, bool useSeparators, bool invariant)
        {
            System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
            
            if (invariant)
            {
                cultureInfo = System.Globalization.CultureInfo.InvariantCulture;
            }
            if (useSeparators)
            {
                return value.ToString("N0", cultureInfo);
            }
            else
            {
                return value.ToString("D", cultureInfo);
            }
        }

        public static string DoubleToFixedPointDecimal(double value, int numberOfDecimalPlaces, bool invariant)
        {
            System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.CurrentCulture;

            if (invariant)
            {
                cultureInfo = System.Globalization.CultureInfo.InvariantCulture;
            }
            // The digit count is formatted invariantly, so the format string, such as F2, is built
            // the same way in every culture.
            string s = "F" + IntegerToString(numberOfDecimalPlaces, false, true);
            return value.ToString(s, cultureInfo);
        }

        public static string DoubleToSignificantDigitsDecimal(double value, int numberOfSignificantDigits, bool invariant)
        {
            System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.CurrentCulture;

            if (invariant)
            {
                cultureInfo = System.Globalization.CultureInfo.InvariantCulture;
            }
            // G limits significant digits and may switch to exponent form: with 6 digits, 1234567
            // becomes 1.23457E+06 while 100 stays 100.
            string s = "G" + IntegerToString(numberOfSignificantDigits, false, true);
            return value.ToString(s, cultureInfo);
        }
    }
}
