namespace Bentley.EngineeringContent.Utility {
    using System;
    /// <summary>
    ///  An exception class that
    ///  can be used as a base-class for providing more specific error
    ///  messages for attempting a write-operation on a read-only
    ///  object (e.g., ISchemaContext).
    /// </summary>
    public class ReadOnlyException : Exception {
        /// <summary>
        /// With no text, Message falls back to the default text that Exception supplies for this
        /// type.
        /// </summary>
        public ReadOnlyException() { }
        public ReadOnlyException(string text) : base(text) { }
        public ReadOnlyException(string text, Exception inner) : base(text, inner) { }
    }
}
