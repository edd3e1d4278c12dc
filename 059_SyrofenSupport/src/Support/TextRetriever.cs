using System;
using System.Collections.Generic;

namespace Syrofen.Support.Support
{
  /// <summary>
  /// Retrieves strings from the TextManager and caches frequently used strings.
  /// </summary>
  public class TextRetriever
  {
    #region Fields

    /// <summary>
    /// Keyed by lookup key, with the parameters appended for parameterized strings. The
    /// capacity of 1000 means the dictionary does not resize until it holds more entries than that.
    /// </summary>
    private IDictionary<string, string> m_textMap = new Dictionary<string, string>(1000);

    #endregion

    #region Constructors

    /// <summary>
    /// TextRetriever class constructor.
    /// </summary>
    public TextRetriever()
    {
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Call the parameterless TextManager.GetString() method and cache the string.
    /// </summary>
    /// <param name="key">
    /// The reference key to the desired string.
    /// </param>
    /// <returns>
    /// The string which is associated with the specified key.
    /// </returns>
    public string GetTextManagerString(string key)
    {
      string strValue;

      //check text map cache
      if (TextMap.TryGetValue(key, out strValue) == true)
      {
        return strValue;
      }
      else
      {
        // Whatever comes back is cached, including a '#' not-found marker, so a key reaches
        // TextManager once per instance.
        strValue = TextManager.Current.GetStringWithoutParameterLookup(key);

        //cache text
        TextMap[key] = strValue;

        return strValue;
      }
    }

    /// <summary>
    /// Call the TextManager's indexer method (with parameterized strings) and cache the string.
    /// </summary>
    /// <param name="key">
    /// The reference key to the desired string.
    /// </param>
    /// <param name="parameters">
    /// The strings to substitute into the text.
    /// </param>
    /// <returns>
    /// The string which is associated with the specified key.
    /// </returns>
    public string GetTextManagerString(string key, params string[] parameters)
    {
      string strValue;
      string cacheKey = BuildCacheKey(key, parameters);

      //check text map cache
      if (TextMap.TryGetValue(cacheKey, out strValue) == true)
      {
        return strValue;
      }
      else
      {
        // The cache entry is keyed by the key together with the parameters, so each
        // distinct set of parameters gets its own substituted text.
        strValue = TextManager.Current[key, parameters];

        //cache text
        TextMap[cacheKey] = strValue;

        return strValue;
      }
    }

    private static string BuildCacheKey(string key, string[] parameters)
    {
      System.Text.StringBuilder builder = new System.Text.StringBuilder(key);
      builder.Append('\0').Append(parameters == null ? -1 : parameters.Length);
      if (parameters != null)
      {
        foreach (string parameter in parameters)
        {
          builder.Append('\0').Append(parameter == null ? -1 : parameter.Length).Append(':').Append(parameter);
        }
      }
      return builder.ToString();
    }

    /// <summary>
    /// Get the specified parameterless string or return 
    /// the given \key\ if the string can't be found.
    /// </summary>
    /// <param name="key">
    /// The reference key to the desired string.
    /// </param>
    /// <returns>
    /// The string which is associated with the specified key.
    /// </returns>
    public string GetFieldLabel(string key)
    {
      string strField = GetTextManagerString(key);

      // A leading '#' is treated as a not-found marker. The key itself is then shown instead.
      if (strField.StartsWith("#") == true)
      {
        strField = key;
      }

      return strField;
    }

    #endregion

    #region Properties

    private IDictionary<string, string> TextMap
    {
      get { return m_textMap; }
    }

    #endregion
  }
}
