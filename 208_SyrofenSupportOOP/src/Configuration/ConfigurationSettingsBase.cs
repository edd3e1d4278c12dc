/*
 * Serves as the base for settings classes: subclasses call the protected helpers, which fetch
 * values through the injected configuration reader and either wrap strings into path objects or
 * check integers against bounds. A rejected integer is replaced by the caller's default, after an
 * optional warning through the logger. Both dependencies are set once in the constructor and are
 * only read afterwards.
 */
using Syrofen.Support.OOP.FileSystem;
using Syrofen.Support.OOP.Logging;
using Syrofen.Support.OOP.Library;
using Syrofen.Support.Support;

namespace Syrofen.Support.OOP.Configuration
{
    /// <summary>
    /// Defines configuration settings readable offered by each application.
    /// </summary>
    public abstract class ConfigurationSettingsBase
    {
        /// <summary>
        /// The logger may be null; every helper tests it before writing a warning, so settings can
        /// be read without logging.
        /// </summary>
        public ConfigurationSettingsBase(ActionLogger logger, IConfigurationReader configurationReader)
        {
            Logger = logger;
            ConfigurationReader = configurationReader;
        }

        /// <summary>
        /// Reads a value and returns a FilePath constructed from the value read.
        /// </summary>
        protected FilePath ReadFilePath(string keyName, string defaultValue)
        {
            return new FilePath(ConfigurationReader.ReadString(keyName, defaultValue));
        }

        /// <summary>
        /// Reads a value and returns a DirectoryPath constructed from the value read.
        /// </summary>
        protected DirectoryPath ReadDirectoryPath(string keyName, string defaultValue)
        {
            return new DirectoryPath(ConfigurationReader.ReadString(keyName, defaultValue));
        }

        /// <summary>
        /// Only negative values are rejected, so 0 passes through: a stored -3 with default 10 logs
        /// a warning and yields 10, while a stored 0 yields 0. The default itself is returned
        /// without any check.
        /// </summary>
        protected int ReadValueGreaterThanZero(string keyName, int defaultValue)
        {
            int value = ConfigurationReader.ReadInt32(keyName, defaultValue);

            if (value < 0)
            {
                if (Logger != null)
                {
                    Logger.WriteMessage(OutputLevel.Warnings, TextManager.Current["hso_LogMessage_ValueCannotBeNegative", keyName, ToStringLibrary.IntegerToString(defaultValue, false, true)]);
                }
                return defaultValue;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// The bound is inclusive and the default is not checked against it. The warning formats
        /// numbers with six significant digits in the current culture, so a minimum or default
        /// above 999999 appears in exponent form.
        /// </summary>
        protected int ReadIntegerGreaterThanOrEqualToMinimum(string keyName, int defaultValue, int minimumValue)
        {
            int value = ConfigurationReader.ReadInt32(keyName, defaultValue);

            if (value < minimumValue)
            {
                if (Logger != null)
                {
                    Logger.WriteMessage(OutputLevel.Warnings, TextManager.Current["hso_LogMessage_ValueSmallerThanAllowedMinimum", keyName, ToStringLibrary.DoubleToSignificantDigitsDecimal(minimumValue, 6, false), ToStringLibrary.DoubleToSignificantDigitsDecimal(defaultValue, 6, false)]);
                }
                return defaultValue;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Both ends are inclusive: with minimum 1 and maximum 10, a stored 0 or 11 falls back to
        /// the default, while 1 and 10 are kept.
        /// </summary>
        protected int ReadIntegerWithinRange(string keyName, int defaultValue, int minimumValue, int maximumValue)
        {
            int value = ConfigurationReader.ReadInt32(keyName, defaultValue);

            if (value < minimumValue || value > maximumValue)
            {
                if (Logger != null)
                {
                    Logger.WriteMessage(OutputLevel.Warnings, TextManager.Current["hso_LogMessage_ValueOutsideExpectedRange", keyName, ToStringLibrary.DoubleToSignificantDigitsDecimal(minimumValue, 6, false), ToStringLibrary.DoubleToSignificantDigitsDecimal(maximumValue, 6, false), ToStringLibrary.DoubleToSignificantDigitsDecimal(defaultValue, 6, false)]);
                }
                return defaultValue;
            }
            else
            {
                return value;
            }
        }

        protected ActionLogger Logger { get; private set; }
        protected IConfigurationReader ConfigurationReader { get; private set; }
    }
}
