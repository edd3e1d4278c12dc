namespace Bentley.EngineeringContent.Utility {
    using System;
    /// <summary>
    ///  Meant for use when attempting to send data to the MiddleMan
    ///  unsuccessfully.
    /// </summary>
    public class NoReceiverQueueException : Exception {
        /// <summary>
        /// Catching this type never catches the other errors here, since each derives directly from
        /// Exception.
        /// </summary>
        public NoReceiverQueueException() { }
        public NoReceiverQueueException(string text) : base(text) { }
        public NoReceiverQueueException(string text, Exception inner) : base(text, inner) { }
    }
}
