/*
 * IComparer implementations for single field values, used to test whether two values are equal.
 * Each returns -1 when only one argument has the expected type, and 0 when neither does, so two
 * nulls count as equal. Otherwise it compares the values. Because a type mismatch gives -1 in
 * either argument order, the result is reliable only as a zero or non-zero equality test.
 */
using System;


namespace Syrofen.ScenarioComparison.Domain.Engine
{
    public class IntegerFieldComparer: System.Collections.IComparer
    {
        public int Compare(Object x, Object y)
        {
            bool type1IsInt = (x is Int32);
            bool type2IsInt = (y is Int32);

            if (type1IsInt != type2IsInt)
            {
                return -1;
            }
            if (!type1IsInt)
            {
                return 0;
            }

            Int32 xx = (Int32)x;
            Int32 yy = (Int32)y;

            return xx.CompareTo(yy);
        }
    }


    public class BooleanFieldComparer : System.Collections.IComparer
    {
        public int Compare(Object x, Object y)
        {
            bool type1IsBool = (x is Boolean);
            bool type2IsBool = (y is Boolean);

            if (type1IsBool != type2IsBool)
            {
                return -1;
            }
            if (!type1IsBool)
            {
                return 0;
            }

            Boolean xx = (Boolean)x;
            Boolean yy = (Boolean)y;

            // Boolean.CompareTo orders false before true.
            return xx.CompareTo(yy);
        }
    }


    public class RealFieldComparer: System.Collections.IComparer
    {
        /// <summary>
        /// An absolute tolerance, applied the same way whatever the size of the values.
        /// </summary>
        public const double FuzzyComparisonVal = .0000001;

        public int Compare(Object x, Object y)
        {
            bool type1IsReal = (x is Double);
            bool type2IsReal = (y is Double);

            if (type1IsReal != type2IsReal)
            {
                return -1;
            }
            if (!type1IsReal)
            {
                return 0;
            }

            Double xx = (Double)x;
            Double yy = (Double)y;

            // For example, 1.0 and 1.00000005 differ by 5e-8 and count as equal, while 1.0 and
            // 1.0000002 differ by 2e-7 and go on to CompareTo, which returns -1.
            if (Math.Abs(xx - yy) < FuzzyComparisonVal)
            {
                return 0;
            }
            else
            {
                return xx.CompareTo(yy);
            }
        }
    }

    public class TextFieldComparer: System.Collections.IComparer
    {
        public int Compare(Object x, Object y)
        {
            bool type1IsString = (x is String);
            bool type2IsString = (y is String);

            if (type1IsString != type2IsString)
            {
                return -1;
            }
            if (!type1IsString)
            {
                return 0;
            }

            String xx = (String)x;
            String yy = (String)y;

            // String.CompareTo uses a culture-sensitive comparison, so strings that differ only in
            // ways that culture treats as equal give zero.
            return xx.CompareTo(yy);
        }
    }

    public class DateTimeComparer: System.Collections.IComparer
    {
        public int Compare(Object x, Object y)
        {
            bool type1IsDateTime = (x is System.DateTime);
            bool type2IsDateTime = (y is System.DateTime);

            if (type1IsDateTime != type2IsDateTime)
            {
                return -1;
            }
            if (!type1IsDateTime)
            {
                return 0;
            }

            System.DateTime xx = (System.DateTime)x;
            System.DateTime yy = (System.DateTime)y;

            return xx.CompareTo(yy);
        }
    }

}
