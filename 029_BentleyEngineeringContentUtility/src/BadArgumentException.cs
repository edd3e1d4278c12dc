namespace Bentley.EngineeringContent.Utility {
    using System;
    /// <summary>
    ///  An exception class that
    ///  can be used as a base-class for providing more specific error
    ///  messages for improperly passed arguments.
    /// </summary>
    public class BadArgumentException : Exception {
        public BadArgumentException() { }
        /// <summary>
        /// The text becomes Message as given; a null text gives Exception's default message
        /// instead.
        /// </summary>
        public BadArgumentException(string text) : base(text) { }
        /// <summary>
        /// Keeps the underlying failure reachable through InnerException while the text describes
        /// the bad argument.
        /// </summary>
        public BadArgumentException(string text, Exception inner) : base(text, inner) { }
    }
}
