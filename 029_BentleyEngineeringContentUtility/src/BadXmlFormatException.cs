namespace Bentley.EngineeringContent.Utility {
    using System;
    /// <summary>
    ///  An exception class that
    ///  can be used as a base-class for providing more specific error
    ///  messages for badly-formatted XML documents.
    /// </summary>
    public class BadXmlFormatException : Exception {
        public BadXmlFormatException() { }
        public BadXmlFormatException(string text) : base(text) { }
        /// <summary>
        /// Pass the original failure as inner so InnerException keeps its details next to this
        /// message.
        /// </summary>
        public BadXmlFormatException(string text, Exception inner) : base(text, inner) { }
    }
}
