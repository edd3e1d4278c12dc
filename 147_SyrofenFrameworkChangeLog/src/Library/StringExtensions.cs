using System;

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

      // Brackets are escaped first so the brackets added by later replacements are not escaped
      // again.
      return value.Replace("[", "[[]")
        .Replace("]", "[]]")
        .Replace("*", "[*]")
        .Replace("%", "[%]")
        .Replace("'", "''");
    }
  }
}
