using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.OOP.Logging;
using Syrofen.Support.OOP.Library;

namespace Syrofen.Support.OOP.CommandLine
  {
  /// <summary>
  /// Generic class for parsing/validating the commandline arguments to build a Command line Key Value pair.
  /// 1. It parses and validates the commandline arguments, e.g. checks whether a value is an integer.
  /// 2. Validates the commandline arguments checks for the presence of all essential keys in the Command line
  /// Key Value pair.
  /// It also builds a message string in case the validation fails.
  /// </summary>
  public class CommandLineLibrary
    {
    #region Private Constructor

    /// <summary>
    /// Prevent Default Constructor from being called.
    /// </summary>
    private CommandLineLibrary()
      {
      }

    #endregion

    #region Public Api

    /// <summary>
    /// Returns the integer value of the commandline argument, 
    /// given a particular key name e.g. -a.  returns Int.MinValue 
    /// if the key does not exist or the value cannot be parsed into 
    /// an integer. 
    /// </summary>
    /// <param name="helper">helper object of type <see cref="CommandLineArgumentsHelper"/>.</param>
    /// <param name="keyName">the key name to lookup in the Helper object</param>
    /// <param name="logger">to write the commandline to.</param>
    /// <returns>returns an int if the object can be converted to an int otherwise Int.MinValue.</returns>
    public static int GetIntegerValueFromCommandLine(CommandLineArgumentsHelper helper, string keyName, ActionLogger logger)
      {
      // int.MinValue is the failure sentinel, so an argument that really is int.MinValue is
      // treated as invalid.
      int returnValue = int.MinValue;
      if (helper.IsCommandLineKeyPresent(TextManager.Current[keyName]))
        {
        if (int.TryParse(helper.GetCommandLineValue(TextManager.Current[keyName]), out returnValue) == false)
          {
          // A value that does not parse returns early without the debug log.
          return int.MinValue;
          }
        }

      if (logger != null)
        {
        logger.WriteMessage(OutputLevel.Debug, TextManager.Current["hso_LogMessage_ReadCommandLineValue", TextManager.Current[keyName], ToStringLibrary.IntegerToString(returnValue, false, true)]);
        }

      return returnValue;
      }

    /// <summary>
    /// Returns the string value of the commandline argument, if the key exists.  Property writes the
    /// value of the command line argument to the given logger.
    /// </summary>
    /// <param name="helper">Commandline arguments helper object.</param>
    /// <param name="keyName">the key name to lookup in the Helper object.</param>
    /// <param name="logger">Logger to write the commandline to.</param>
    /// <returns>string value of an particular command line argument.</returns>
    /// eg. if keyname is StringKeys.CommandLineArguments.SoftwareMode returns Server if the command line argument is /SoftwareMode:Server.
    /// returns an empty string if the key does not exist.
    public static string GetStringValueFromCommandLine(CommandLineArgumentsHelper helper, string keyName, ActionLogger logger)
      {
      string returnValue = string.Empty;

      if (helper.IsCommandLineKeyPresent(TextManager.Current[keyName]))
        {
        returnValue = helper.GetCommandLineValue(TextManager.Current[keyName]);
        }

      if (logger != null)
        {
        logger.WriteMessage(OutputLevel.Debug, TextManager.Current["hso_LogMessage_ReadCommandLineValue", TextManager.Current[keyName], returnValue]);
        }

      return returnValue;
      }

    /// <summary>
    /// Validate if the commandline argument is an integer.  Writes message if it is not an integer
    /// and returns false.
    /// </summary>
    /// <param name="helper">Commandline arguments helper.</param>
    /// <param name="keyName">the key name to lookup in the Helper object</param>
    /// <param name="message">optional message returned when the Command line arugment is invalid.</param>
    /// <returns>returns true if the commandline argument is an integer.</returns>
    public static bool ValidateCommandLineValueIsInteger(CommandLineArgumentsHelper helper, string keyName, out string message)
      {
      message = string.Empty;
      // An absent key also returns int.MinValue, so it fails this check the same way as a value
      // that does not parse.
      if (GetIntegerValueFromCommandLine(helper, keyName, null) == int.MinValue)
        {
        message = TextManager.Current["hso_ArgumentsContainsInvalidParameterValues", helper.CommandLineHelpArgument];
        return false;
        }

      return true;
      }

    /// <summary>
    /// Checks run in a fixed order: help, no arguments, missing essentials, duplicates; only the
    /// first failure's message is returned.
    /// </summary>
    public static bool ValidateArguments(CommandLineArgumentsHelper helper, string[] arguments, string[] essentialCommandLineKeys, bool[] requiresValues, out string message, out bool shouldDisplayHelp)
      {
      shouldDisplayHelp = false;
      message = string.Empty;

      ////check if help is requested
      if (helper.ShouldDisplayHelp)
        {
        shouldDisplayHelp = true;
        return false;
        }
      ////check for arguments passed
      if (ArrayLibrary.IsNullOrEmpty(arguments) || (arguments.Length == 1 && StringLibrary.IsBlank(arguments[0])))
        {
        message = TextManager.Current["hso_NoParametersSpecified", helper.CommandLineHelpArgument];
        return false;
        }

      ////check if all essential keys are passed
      if (helper.AreAllEssentialKeysPresent(essentialCommandLineKeys, requiresValues) == false)
        {
        message = TextManager.Current["hso_NotAllMandtoryParametersSpecified", helper.CommandLineHelpArgument];
        return false;
        }

      ////check if duplicate arguments are passed
      if (helper.ContainsDuplicateArguments)
        {
        message = TextManager.Current["hso_DuplicateParametersSpecified", helper.CommandLineHelpArgument];
        return false;
        }

      return true;
      }

    #endregion
    }
  }
