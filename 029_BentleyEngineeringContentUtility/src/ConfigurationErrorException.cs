namespace Bentley.EngineeringContent.Utility {
    using System;
    /// <summary>
    ///  An exception class that
    ///  can be used as a base-class for providing more specific error
    ///  messages related to errors found in configuration files and/or sections.
    /// </summary>
    public class ConfigurationErrorException : Exception {
        public ConfigurationErrorException() { }
        public ConfigurationErrorException(string text) : base(text) { }
        /// <summary>
        /// Wrap the exception raised while reading configuration as inner, so the root cause stays
        /// in InnerException.
        /// </summary>
        public ConfigurationErrorException(string text, Exception inner) : base(text, inner) { }
    }
}
