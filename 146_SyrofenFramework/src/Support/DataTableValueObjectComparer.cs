/*
 * Gives a three-way comparison (negative, zero or positive) between doubles, DateTimes and
 * strings, covering every mixed pair. Mixed pairs ignore their values and order doubles before
 * DateTimes before strings. Each reversed mixed method negates its forward partner, so both
 * directions stay consistent.
 */
using System;

namespace Syrofen.Framework.Support
{
   internal static class DataTableValueObjectComparer
   {
      static public int CompareDoubleToDouble(double d1, double d2)
      {
         // NaN fails both tests, so it compares equal (0) to any double.
         if (d1 < d2)
         {
            return -1;
         }
         else if (d1 > d2)
         {
            return 1;
         }
         return 0;
      }

      static public int CompareDoubleToDateTime(double d1, DateTime dt2)
      {
         return -1;
      }

      static public int CompareDoubleToString(double d1, String s2)
      {
         return -1;
      }

      static public int CompareDateTimeToDateTime(DateTime dt1, DateTime dt2)
      {
         return DateTime.Compare(dt1, dt2);
      }

      static public int CompareDateTimeToString(DateTime dt, String s)
      {
         return -1;
      }

      static public int CompareDateTimeToDouble(DateTime dt1, Double d2)
      {
         return CompareDoubleToDateTime(d2, dt1) * -1;
      }

      static public int CompareStringToString(String s1, String s2)
      {
         // This overload is culture-sensitive, and a null string sorts before any non-null one.
         return String.Compare(s1, s2);
      }

      static public int CompareStringToDateTime(String s1, DateTime dt2)
      {
         return CompareDateTimeToString(dt2, s1) * -1;
      }

      static public int CompareStringToDouble(String s1, Double d2)
      {
         return CompareDoubleToString(d2, s1) * -1;
      }
   }
}
