using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.OOP.Logging;
using Syrofen.Support.OOP.Support;

namespace Syrofen.Support.OOP.CommandLine
  {
  /// <summary>
  /// Re-usable and extensible helper class to process command line arguments that are keyvalue pairs.
  /// </summary>
  public class CommandLineArgumentsHelper
    {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Syrofen.Support.OOP.CommandLine.CommandLineArgumentsHelper"/> class.
    /// </summary>
    /// <param name="args">Arguments that are to be processed.</param>
    /// <param name="possibleKeys">Values the may present in an argument as part of the key value pair.</param>
    public CommandLineArgumentsHelper(String[] args, String[] possibleKeys)
      {
      ShouldDisplayHelp = false;
      ContainsDuplicateArguments = false;

      // Arguments are processed before possibleKeys is checked for duplicates, so that check comes
      // after parsing.
      ProcessCommandLine(args, possibleKeys);
      if (ContainsDuplicateKeys(possibleKeys))
        {
        // Duplicates are compared ignoring case, so "/A" and "/a" count as the same key.
        throw new ArgumentException("Cannot contain duplicate keys.", "possibleKeys");
        }
      }

    #endregion

    #region Public Methods

    /// <summary>
    /// Determines whether this instance contains a specified value as part of the commandline argument.
    /// </summary>
    /// <param name="key">Key that is to be checked.</param>
    /// <returns></returns>
    public bool IsCommandLineKeyPresent(String key)
      {
      // Stored keys are lower-cased, so the lookup ignores case.
      string lowerKey = key.ToLowerInvariant();
      return CommandLineKeys.ContainsKey(lowerKey);
      }

    /// <summary>
    /// Determines whether this instance contains the specified essential key values.
    /// </summary>
    /// <param name="essentialKeys">Essential key values.</param>
    /// <param name="requiresValues">Set true for keys with value true if they need values else false.</param>
    /// <returns>
    /// 	<c>true</c> if this instance contains the specified essential key values; otherwise, <c>false</c>.
    /// </returns>
    public bool AreAllEssentialKeysPresent(string[] essentialKeys, bool[] requiresValues)
      {
      if (ContainsDuplicateKeys(essentialKeys))
        {
        throw new ArgumentException("Cannot contain duplicate keys.", "essentialKeys");
        }

      for (int i = 0; i < essentialKeys.Length; i++)
        {
        if (IsCommandLineKeyPresent(essentialKeys[i]) == false)
          {
          return false;
          }
        }

      // Presence is checked for every key first; requiresValues is indexed in step with
      // essentialKeys and must be at least as long.
      for (int i = 0; i < essentialKeys.Length; i++)
        {
        if (requiresValues[i])
          {
          // A key given without a value, such as "/Key" or "/Key:", stores an empty string and
          // fails this check.
          if (GetCommandLineValue(essentialKeys[i]) == string.Empty)
            {
            return false;
            }
          }
        }
      return true;
      }

    /// <summary>
    /// Gets the command line value for a given key value that was passed by the user as the command line argument.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <returns></returns>
    public String GetCommandLineValue(String key)
      {
      string lowerKey = key.ToLowerInvariant();
      if (IsCommandLineKeyPresent(lowerKey) == false)
        {
        // A missing key returns the sentinel "key_not_present" rather than null or empty, so
        // callers should check presence first.
        return KEY_NOT_PRESENT;
        }
      // Quotes are removed before environment variables are expanded, so "%TEMP%" in a value is
      // replaced with its expansion.
      return Environment.ExpandEnvironmentVariables(StringLibrary.RemoveQuotes(CommandLineKeys[lowerKey]));
      }

    /// <summary>
    /// Gets an array of the unused arguments.
    /// </summary>
    /// <returns></returns>
    public string[] GetUnusedArguments()
      {
      return UnusedArguments.ToArray();
      }

    /// <summary>
    /// Logs the command line arguments to a specified logger object.
    /// </summary>
    /// <param name="logger">Action logger object.</param>
    /// <param name="outputLevel">Output level for writing to the logger.</param>
    public void LogCommandLineArguments(ActionLogger logger, OutputLevel outputLevel)
      {
      logger.WriteMessage(outputLevel, TextManager.Current["hso_CommandLineArguments"]);

      IEnumerator<KeyValuePair<string, string>> enumerator = CommandLineKeys.GetEnumerator();
      while(enumerator.MoveNext())
        {
        logger.WriteMessage(outputLevel, TextManager.Current["hso_CommandLineArgument", enumerator.Current.Key, enumerator.Current.Value]);
        }

      if (UnusedArguments.Count > 0)
        {
        logger.WriteMessage(outputLevel, TextManager.Current["hso_CommandLineUnusedArguments"]);
        foreach (string argument in UnusedArguments)
          {
          logger.WriteMessage(outputLevel, TextManager.Current["hso_CommandLineUnusedArgument", argument]);
          }
        }
      }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the number of command line keys.
    /// </summary>
    public int CommandLineKeyCount
      {
      get { return CommandLineKeys.Count; }
      }

    /// <summary>
    /// Whether command line arguments contain duplicate arguments.
    /// </summary>
    public bool ContainsDuplicateArguments { get; private set; }

    /// <summary>
    /// Gets a value indicating whether help should be displayed.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if the help should be displayed; otherwise, <c>false</c>.
    /// </value>
    public bool ShouldDisplayHelp { get; private set; }

    /// <summary>
    /// Command line argument for displaying help.
    /// </summary>
    public string CommandLineHelpArgument
      {
      get { return TextManager.Current["hso_CommandLineHelpKey"]; }
      }
    #endregion

    #region Private Methods

    /// <summary>
    /// Processes the command line.
    /// </summary>
    /// <param name="args">The command line arguments.</param>
    /// <param name="possibleKeys">Check if any valid arguments are present.</param>
    private void ProcessCommandLine(String[] args, String[] possibleKeys)
      {
      if (args != null)
        {
        CaseInsensitiveStringEqualityComparer equalityComparer = new CaseInsensitiveStringEqualityComparer();
        foreach (String argument in args)
          {
          string value = string.Empty;
          string lowerKey = GetLowerCaseKeyFromArgument(argument, out value);

          // Only slash-prefixed arguments whose key is in possibleKeys, ignoring case, are kept;
          // everything else goes to UnusedArguments.
          if (lowerKey != string.Empty && possibleKeys.Contains(lowerKey, equalityComparer))
            {
            if (CommandLineKeys.ContainsKey(lowerKey) == false)
              {
              CommandLineKeys.Add(lowerKey, value);
              }
            else
              {
              // The first occurrence wins; later repeats are dropped and only set this flag.
              ContainsDuplicateArguments = true;
              }
            }
          else
            {
            UnusedArguments.Add(argument);
            }
          }
        }

      // Help is requested only when the help key is the sole argument, matched exactly, case
      // included, as an unused argument.
      if (CommandLineKeys.Count == 0 
        && UnusedArguments.Count == 1 
        && UnusedArguments[0] == TextManager.Current["hso_CommandLineHelpKey"])
        {
        ShouldDisplayHelp = true;
        }
      }

    /// <summary>
    /// Gets the lower case key from the Argument string, likely the key if present.
    /// Also returns the value string after it has been stripped of the Slash in the first position and the Lower Case key values.
    /// </summary>
    /// <param name="argument">The argument string.</param>
    /// <param name="value">The value.</param>
    /// <returns>the LowerCase key  .</returns>
    private string GetLowerCaseKeyFromArgument(string argument, out string value)
      {
      value = string.Empty;
      string trimmedArgument = argument.Trim();
      if (trimmedArgument.StartsWith(FORWARD_SLASH) == false)
        {
        return string.Empty;
        }

      if (trimmedArgument.Contains(COLON) == false)
        {
        // A bare switch such as "/Verbose" gives key "verbose" with an empty value.
        return trimmedArgument.Substring(1).ToLowerInvariant();
        }

      int indexOfColon = trimmedArgument.IndexOf(COLON);
      // Only the first colon splits the argument, so "/Path:C:\x" gives key "path" and value
      // "C:\x".
      string key = trimmedArgument.Substring(1, indexOfColon - 1);
      if (trimmedArgument.Length > indexOfColon + 1)
        {
        value = trimmedArgument.Substring(indexOfColon + 1);
        }

      return key.ToLowerInvariant();
      }

    /// <summary>
    /// Determines whether keys will contain any duplicates.
    /// </summary>
    /// <param name="possibleKeys">Array of possible keys.</param>
    /// <returns>True if keys contain duplicates.</returns>
    private bool ContainsDuplicateKeys(String[] possibleKeys)
      {
      IDictionary<string, int> keyNames = new Dictionary<string, int>(possibleKeys.Length);
      foreach (string key in possibleKeys)
        {
        string lowerKey = key.ToLowerInvariant();
        if (keyNames.ContainsKey(lowerKey))
          {
          return true;
          }
        keyNames.Add(lowerKey, 0);
        }
      return false;
      }

    #endregion

    #region Private Properties

    /// <summary>
    /// Gets the dictionary of command line key name/value pairs.  Key names are
    /// stored in lower case for hashing and lookup speed.
    /// </summary>
    private IDictionary<string, string> CommandLineKeys
      {
      get
        {
        if (m_commandLineKeys == null)
          {
          // Created on first use; the size is only the starting capacity, not a limit.
          m_commandLineKeys = new Dictionary<string, string>(DEFAULT_KEY_SIZE);
          }
        return m_commandLineKeys;
        }
      }

    /// <summary>
    /// Gets the list of unused arguments in the command line.
    /// </summary>
    private IList<string> UnusedArguments
      {
      get
        {
        if (m_unusedArguments == null)
          {
          m_unusedArguments = new List<String>(DEFAULT_KEY_SIZE);
          }
        return m_unusedArguments;
        }
      }

    #endregion

    #region Private Fields

    /// <summary>
    /// Internal Dictionary for storing the command line key value pair as a part of the commandline arguments.
    /// </summary>
    private IDictionary<String, String> m_commandLineKeys;
    /// <summary>
    /// Internal List for storing the Unused Arguments.
    /// </summary>
    private IList<String> m_unusedArguments;
    private const int DEFAULT_KEY_SIZE = 10;
    private const string FORWARD_SLASH = "/";
    private const string COLON = ":";
    private const string KEY_NOT_PRESENT = "key_not_present";
    #endregion
    }
  }
