namespace Bentley.EngineeringContent.Utility {
    using System;
    /// <summary>
    ///  An exception class that
    ///  can be used as a base-class for providing more specific error
    ///  messages for badly-formatted EC Elements.
    /// </summary>
    public class BadElementException : Exception {
        public BadElementException() { }
        public BadElementException(string text) : base(text) { }
        public BadElementException(string text, Exception inner) : base(text, inner) { }
    }
}
