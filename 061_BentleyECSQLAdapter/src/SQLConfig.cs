namespace Bentley.EC.SQLAdapter
{
    using System.Configuration;

    /// <summary>
    /// Obtains configuration settings used by the EC SQL Adapter
    /// </summary>
    internal static class SQLConfig
    {
        // These are the names for section and entry key in the configuration file.
        // These names are known only at this code.
        private const string m_enablePolymorphicOptimizationKey = "EnablePolymorphicOptimization";
        /// <summary>
        /// When a key is absent or not a valid boolean, its getter returns true.
        /// </summary>
        private const string m_failOnMappingConflictKey = "FailOnMappingConflict";

        /// <summary>
        /// Gets whether polymorphic optimization is enabled or not.
        /// Defaults to true.
        /// </summary>
        /// <returns>True if polymorphic optimization should be enabled</returns>
        public static bool EnablePolymorphicOptimization
        {
            get
            {
                // The setting is read on every access, so changes to AppSettings apply without
                // caching.
                string retrievedValue = ConfigurationManager.AppSettings[m_enablePolymorphicOptimizationKey];

                bool returnValue;
                // Only "true" or "false" in any case parse. Anything else, for example "1" or
                // "yes", falls back to the default true.
                if (retrievedValue != null && bool.TryParse(retrievedValue, out returnValue))
                {
                    return returnValue;
                }
                return true;
            }
        }

        /// <summary>
        /// Gets whether mapping is strict or not
        /// Defaults to true.
        /// </summary>
        public static bool FailOnMappingConflict
        {
            get
            {
                string retrievedValue = ConfigurationManager.AppSettings[m_failOnMappingConflictKey];

                bool returnValue;
                // The same rule applies here: a missing or unparsable value yields true, the
                // strict behaviour.
                if (retrievedValue != null && bool.TryParse(retrievedValue, out returnValue))
                {
                    return returnValue;
                }

                return true;
            }
        }
    }
}
