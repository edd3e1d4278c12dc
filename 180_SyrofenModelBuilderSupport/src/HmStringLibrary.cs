namespace Syrofen.ModelBuilder.Support
{
  #region References

  using System;
  using System.Collections;
  using System.Text;

  #endregion

  /// <summary>
  /// Utility functions for working with strings.
  /// </summary>
  public class HmStringLibrary
  {
    /// <summary>
    /// Return a string array given a delimited string.
    /// </summary>
    /// <param name="astring">the string to be parsed</param>
    /// <param name="adelimiter">delimiter separating strings in the string</param>
    /// <returns>a string array</returns>
    public static string[] FromDelimitedString(string astring, char adelimiter) 
    {
      char [] delimiter = {adelimiter};
      // Adjacent delimiters give empty entries and an empty input gives one empty string. This is
      // the inverse of ToDelimitedString only when no element contains the delimiter.
      return astring.Split(delimiter);
    }

    /// <summary>
    /// Return a delimited string of all the objects given the delimiter
    /// </summary>
    /// <param name="ailist">contains objects</param>
    /// <param name="adelimiter">delimeter to be used</param>
    public static string ToDelimitedString(IList ailist, char adelimiter) 
    {
      StringBuilder sb = new StringBuilder();
      bool firstTime = true;
      foreach (object o in ailist) 
      {
        if (firstTime) 
        {
          firstTime = false;
        } 
        else 
        {
          sb.Append(adelimiter);
        }
        // A null element throws NullReferenceException. An empty list gives an empty string.
        sb.Append(o.ToString());
      }

      return sb.ToString();
    }

    /// <summary>
    /// Return a delimited string of all the objects given the delimiter
    /// </summary>
    /// <param name="ailist">contains objects</param>
    /// <param name="adelimiters">delimeter to be used</param>
    public static string ToDelimitedString(IList ailist, string adelimiters)
    {
      StringBuilder sb = new StringBuilder();
      bool firstTime = true;
      foreach (object o in ailist)
      {
        if (firstTime)
        {
          firstTime = false;
        }
        else
        {
          sb.Append(adelimiters);
        }
        // The delimiter string is inserted only between elements, so a list of "a" and "b" joined
        // with ", " gives "a, b".
        sb.Append(o.ToString());
      }

      return sb.ToString();
    }
  }
}
