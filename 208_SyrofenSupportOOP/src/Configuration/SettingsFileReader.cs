using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Syrofen.Support.Library;
using Syrofen.Support.OOP.FileSystem;
using Syrofen.Support.OOP.Logging;
using Syrofen.Support.OOP.Support;
using Syrofen.Support.OOP.Library;
using Syrofen.Support.Support;

namespace Syrofen.Support.OOP.Configuration
  {
  /// <summary>
  /// Class used to read setting files.
  /// </summary>
  public class SettingsFileReader : IConfigurationReader
    {
    /// <summary>
    /// The logger may be null; every log call in this class checks for that, so a reader without
    /// logging still falls back to defaults.
    /// </summary>
    public SettingsFileReader(ActionLogger logger, FilePath settingsFile)
      {
      Logger = logger;
      // The settings are read once here, so later edits to the file are not seen by this instance.
      ReadSettings(settingsFile);
      }

    /// <summary>
    /// Read a 32-bit integer value from the current settings.
    /// </summary>
    /// <param name="keyName">Key name to read.</param>
    /// <param name="defaultValue">Value to return if the key name is not found.</param>
    /// <returns>A 32-bit integer value based on the string value in the settings file.</returns>
    public int ReadInt32(string keyName, int defaultValue)
      {
      // This initial value is never returned, because TryParse overwrites it and the failure path
      // returns the default.
      int returnValue = Int32.MinValue;
      // The default is formatted with the invariant culture so the warning text does not depend on
      // the machine's locale.
      if (ValidateSettingsKey(keyName, defaultValue.ToString(CultureInfo.InvariantCulture)) == false)
        {
        return defaultValue;
        }

      // Lookups use the lower-cased key because ReadSettings stores every key lower-cased, so key
      // matching ignores case.
      if (Int32.TryParse(Settings[keyName.ToLowerInvariant()], out returnValue) == false)
        {
        if (Logger != null)
          {
          Logger.WriteMessage(OutputLevel.Warnings, TextManager.Current["hso_LogMessage_UnableToParseKey", keyName, ToStringLibrary.IntegerToString(defaultValue, false, true)]);
          }
        return defaultValue;
        }
      return returnValue;
      }

    /// <summary>
    /// Read a real number value from the current settings.
    /// </summary>
    /// <param name="keyName">Key name to read.</param>
    /// <param name="defaultValue">Value to return if the key name is not found.</param>
    /// <returns>A real number value based on the string value in the settings file.</returns>
    public double ReadRealNumber(string keyName, double defaultValue)
      {
      double returnValue = Double.NaN;

      if (ValidateSettingsKey(keyName, defaultValue.ToString(CultureInfo.InvariantCulture)) == false)
        {
        return defaultValue;
        }

      // The value is parsed with the invariant culture, so "1.5" reads the same whatever the
      // machine's decimal separator is.
      if (Double.TryParse(Settings[keyName.ToLowerInvariant()], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out returnValue) == false)
        {
        if (Logger != null)
          {
          Logger.WriteMessage(OutputLevel.Warnings, TextManager.Current["hso_LogMessage_UnableToParseKey", keyName, ToStringLibrary.DoubleToSignificantDigitsDecimal(defaultValue, 6, false)]);
          }
        return defaultValue;
        }
      return returnValue;
      }

    /// <summary>
    /// Read a boolean value from the current settings.
    /// </summary>
    /// <param name="keyName">Key name to read.</param>
    /// <param name="defaultValue">Value to return if the key name is not found.</param>
    /// <returns>A boolean value based on the string value in the settings file.</returns>
    public bool ReadBoolean(string keyName, bool defaultValue)
      {
      bool returnValue = false;
      if (ValidateSettingsKey(keyName, defaultValue.ToString(CultureInfo.InvariantCulture)) == false)
        {
        return defaultValue;
        }

      // Boolean.TryParse accepts only "true" or "false", ignoring case and surrounding spaces; "1"
      // or "yes" falls back to the default.
      if (Boolean.TryParse(Settings[keyName.ToLowerInvariant()], out returnValue) == false)
        {
        if (Logger != null)
          {
          Logger.WriteMessage(OutputLevel.Warnings, TextManager.Current["hso_LogMessage_UnableToParseKey", keyName, defaultValue.ToString()]);
          }
        return defaultValue;
        }
      return returnValue;
      }

    /// <summary>
    /// Read a string value from the current settings.
    /// </summary>
    /// <param name="keyName">Key name to read.</param>
    /// <param name="defaultValue">Value to return if the key name is not found.</param>
    /// <returns>A string value from the settings file.</returns>
    public string ReadString(string keyName, string defaultValue)
      {
      // A null default is logged as an empty string, but the null itself is still what gets
      // returned.
      if (ValidateSettingsKey(keyName, defaultValue == null ? string.Empty : defaultValue) == false)
        {
        return defaultValue;
        }

      // A key name exists with the given name, return the value.
      string returnValue = Settings[keyName.ToLowerInvariant()];
      // A key that is present but has no value counts as unset, so an empty setting cannot
      // override a non-empty default.
      return returnValue == string.Empty ? defaultValue : returnValue;
      }

    /// <summary>
    /// Validate the keys in the settings file.
    /// </summary>
    /// <param name="keyName">Key name to read from the settings file.</param>
    /// <param name="defaultValue">Value to return if the key name is invalid or not found.</param>
    /// <returns>True if the keyname is valid.</returns>
    private bool ValidateSettingsKey(string keyName, string defaultValue)
      {
      // Invalid-key and missing-key cases both log a warning and tell the caller to use the
      // default.
      string keyNameLower = keyName.ToLowerInvariant();
      if (CheckKeyName(keyNameLower) == false)
        {
        if (Logger != null)
          {
          Logger.WriteMessage(OutputLevel.Warnings, TextManager.Current["hso_LogMessage_SettingsFileReaderKeyInvalid", keyName, defaultValue]);
          }
        return false;
        }

      if (Settings.ContainsKey(keyNameLower) == false)
        {
        if (Logger != null)
          {
          Logger.WriteMessage(OutputLevel.Warnings, TextManager.Current["hso_LogMessage_SettingsFileReaderKeyNotFound", keyName, defaultValue]);
          }
        return false;
        }
      return true;
      }

    /// <summary>
    /// Check whether the setting is valid or not.
    /// </summary>
    /// <param name="keyName">Key name to validate.</param>
    /// <returns>True if the setting is valid as a key name.</returns>
    private bool CheckKeyName(string keyName)
      {
      // A key is valid only if it splits into exactly one argument, so a name with spaces in it is
      // rejected.
      return StringLibrary.GetCommandLineArguments(keyName).Length == 1;
      }

    /// <summary>
    /// Read settings from the file.
    /// </summary>
    /// <param name="settingsFile">A file path to the settings file.</param>
    private void ReadSettings(FilePath settingsFile)
      {
      // The dictionary is created before any early return, so lookups after a failed load report
      // missing keys instead of failing on null.
      Settings = new Dictionary<string, string>();

      // Check for file path validity at this point.
      if (settingsFile.GetIsValid() == false)
        {
        if (Logger != null)
          {
          Logger.WriteMessage(OutputLevel.Errors, TextManager.Current["hso_LogMessage_SettingsFileInvalid", settingsFile.Path]);
          }
        return;
        }

      // Check for file existance at this point.
      if (settingsFile.GetExists() == false)
        {
        if (Logger != null)
          {
          Logger.WriteMessage(OutputLevel.Errors, TextManager.Current["hso_LogMessage_SettingsFileDoesNotExist", settingsFile.Path]);
          }
        return;
        }

      // Read all lines and build a dictionary of key name - value pairs.
      String[] lines = null;
      try
        {
        // Any read failure is logged and leaves lines null, so a bad file gives an empty setting
        // set rather than an exception.
        lines = File.ReadAllLines(settingsFile.GetFullPath());
        }
      catch (UnauthorizedAccessException)
        {
        if (Logger != null)
          {
          Logger.WriteMessage(OutputLevel.Errors, TextManager.Current["hso_LogMessage_SettingsFileUnauthorizedAccess", settingsFile.Path]);
          }
        }
      catch (System.Security.SecurityException)
        {
        if (Logger != null)
          {
          Logger.WriteMessage(OutputLevel.Errors, TextManager.Current["hso_LogMessage_SettingsFileUnauthorizedAccess", settingsFile.Path]);
          }
        }
      catch (Exception)
        {
        if (Logger != null)
          {
          Logger.WriteMessage(OutputLevel.Errors, TextManager.Current["hso_LogMessage_SettingsFileUnknownError", settingsFile.Path]);
          }
        }

      if (lines == null)
        {
        return;
        }

      for (int i = 0; i < lines.Length; i++)
        {
        string line = lines[i];
        // Everything from the first semicolon onward is a comment, even inside a quoted value, so
        // values cannot contain ';'.
        int semiColon = line.IndexOf(";");
        if (semiColon > -1)
          {
          line = line.Substring(0, semiColon);
          }
        if (StringLibrary.IsBlank(line) == false)
          {
          // The first token is the key and the rest make up the value; for Key = "1.8, 2.3" the
          // stored value would be "1.8,2.3" if the '=' is dropped as its own token.
          String[] keyAndValue = StringLibrary.GetCommandLineArguments(line);
          StringBuilder value = new StringBuilder();
          int length = keyAndValue.Length;

          // Loop through the KeyAndValue to create the string value
          // Strip out the additional quotes ""
          // Add a , between the fields unless a field already ends with one.
          // This is to support multi-value fields with a comma in between each value. 
          // Example: MyMultiValueSetting = "1.8, 2.3"
          for (int j = 1; j < length; j++)
            {
            value.Append(keyAndValue[j].Replace("\"", string.Empty));
            // End of list, so don't worry about trying to add it.
            if (j == length - 1)
              {
              continue;
              }
            // No need to add a comma in the unlikely case there already is one. 
            if (keyAndValue[j].EndsWith(",") == false)
              {
              value.Append(",");
              }
            }
          // A key repeated in the file, ignoring case, keeps the last value given.
          Settings[keyAndValue[0].ToLowerInvariant()] = value.ToString();
          }
        }
      }

    private ActionLogger Logger { get; set; }

    private IDictionary<string, string> Settings { get; set; }
    }
  }
