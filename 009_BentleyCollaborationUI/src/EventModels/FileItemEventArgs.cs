/*
 * Holds one file transfer's details for a bound view. Directory, Accept, Status and
 * BytesTransmitted raise PropertyChanged on every set, even one that leaves the value unchanged,
 * so the view refreshes. Sid, FileName, FileSize and Direction raise nothing, so bindings do not
 * see later changes to them.
 */
using System;
using System.ComponentModel;
using Bentley.Collaboration.RealTime.EventModels;

namespace Bentley.Collaboration.UI.EventModels
{
    /// <summary>
    /// A file transfer as the panel shows it: name, place, size, progress and state (the
    /// converters bound to it read the members).
    /// </summary>
    public class FileItemEventArgs : EventArgs, INotifyPropertyChanged
    {
        private FileUITransferStatus m_status;
        private long m_bytesTransmitted;
        private string m_directory;
        private bool m_accept;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Leaves every member at its default, for callers that fill it in property by property.
        /// </summary>
        public FileItemEventArgs()
        {
        }

        /// <summary>Takes the values of a peer-to-peer file item.</summary>
        public FileItemEventArgs(RtpFileItemEventArgs rtpFileItem)
        {
            // A null item leaves every member at its default, the same as the empty constructor.
            if (rtpFileItem == null)
                return;
            Sid = rtpFileItem.Sid;
            FileName = rtpFileItem.FileName;
            FileSize = rtpFileItem.FileSize;
            // Backing fields are written directly, so construction raises no PropertyChanged.
            // Status is not taken from the item and keeps its default value.
            m_directory = rtpFileItem.Directory;
            m_accept = rtpFileItem.Accept;
            m_bytesTransmitted = rtpFileItem.BytesTransmitted;
            // Every direction other than Outgoing maps to Incoming.
            Direction = rtpFileItem.Direction == RtpFileDirection.Outgoing ? FileUIDirection.Outgoing : FileUIDirection.Incoming;
        }

        public string Sid { get; set; }

        public string FileName { get; set; }

        public long FileSize { get; set; }

        public FileUIDirection Direction { get; set; }

        public string Directory
        {
            get { return m_directory; }
            set { m_directory = value; RaisePropertyChanged("Directory"); }
        }

        public bool Accept
        {
            get { return m_accept; }
            set { m_accept = value; RaisePropertyChanged("Accept"); }
        }

        public FileUITransferStatus Status
        {
            get { return m_status; }
            set { m_status = value; RaisePropertyChanged("Status"); }
        }

        public long BytesTransmitted
        {
            get { return m_bytesTransmitted; }
            set { m_bytesTransmitted = value; RaisePropertyChanged("BytesTransmitted"); }
        }

        private void RaisePropertyChanged(string propertyName)
        {
            // The null-conditional call reads the handler once, so a handler removed in the
            // meantime cannot lead to a call on null.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
