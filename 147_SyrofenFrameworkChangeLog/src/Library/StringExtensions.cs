using System;
using System.Text.RegularExpressions;

namespace Syrofen.Framework.ChangeLog.Library
{
  public static class StringExtensions
  {
    /// <summary>
    /// Converts a string into a valid sql value.
    /// <see>http://msdn.microsoft.com/en-us/library/ms345460.aspx</see>
    /// </summary>
    /// <param name="value">String value to convert.</param>
    /// <returns>Returns the SQL valid string.</returns>
    public static string MakeStringSQLValid(this string value)
    {
      if (value == null)
      {
        return value;
      }

      // Brackets, asterisks and percent signs are escaped in a single pass so the brackets added
      // by one replacement are not escaped again.
      return Regex.Replace(value, @"[\[\]*%]", m => "[" + m.Value + "]")
        .Replace("'", "''");
    }
  }
}
