using System;

namespace Bentley.Collaboration.RealTime.EventModels
{
    /// <summary>
    /// A file sent or received over a peer-to-peer file connection, and how far its transfer has
    /// got (the members are those the providers use).
    /// </summary>
    public class RtpFileItemEventArgs : EventArgs
    {
        /// <summary>Id of the transfer; also the id of its file connection.</summary>
        public string Sid { get; set; }

        public RtpFileDirection Direction { get; set; }

        public RtpFileTransferStatus Status { get; set; }

        /// <summary>Whether the receiving user accepted the file.</summary>
        public bool Accept { get; set; }

        public string Directory { get; set; }

        public string FileName { get; set; }

        public long FileSize { get; set; }

        public long BytesTransmitted { get; set; }
    }
}
