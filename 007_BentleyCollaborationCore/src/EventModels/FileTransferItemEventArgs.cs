/*
 * Adapts a Matrix XMPP file-transfer event into an object that UI bindings can observe. Most
 * properties read and write straight through to the wrapped FileTransferEventArgs. Status, and
 * fallback copies of Sid, FileSize and BytesTransmitted, are held in this object instead. Each
 * setter raises PropertyChanged with its property name. ToMatrix hands back the same wrapped
 * instance, so edits made here to Accept, Directory, FileName, Jid and Direction travel with it,
 * but the locally stored values do not.
 */
using System;
using System.ComponentModel;
using Matrix.Xmpp.Client;
using Bentley.Collaboration.Core.Models;

namespace Bentley.Collaboration.Core.EventModels
{
    public class FileTransferItemEventArgs : EventArgs, INotifyPropertyChanged
    {
        /// <summary>
        /// Wrapped library event: the pass-through properties read and write it directly, and
        /// ToMatrix returns this same instance.
        /// </summary>
        FileTransferEventArgs m_fileTransferEventArgs;

        /// <summary>
        /// Local values, read only when the wrapped event's matching value is null, empty or zero.
        /// </summary>
        string m_sid;
        long m_fileSize;
        long m_bytesTransmitted;
        FileTransferStatus m_status;

        /// <summary>
        /// Builds a fresh outgoing transfer, so Direction reads as Outgoing until it is changed.
        /// </summary>
        public FileTransferItemEventArgs()
        {
            m_fileTransferEventArgs = new FileTransferEventArgs();
            m_fileTransferEventArgs.Direction = Matrix.Xmpp.Client.Direction.Outgoing;
        }

        public FileTransferItemEventArgs(FileTransferEventArgs fileTransferEventArgs)
        {
            m_fileTransferEventArgs = fileTransferEventArgs;
        }


        public bool Accept
        {
            get { return m_fileTransferEventArgs.Accept; }
            set
            {
                m_fileTransferEventArgs.Accept = value;
                OnPropertyChanged("Accept");
            }
        }

        public long BytesTransmitted
        {
            get
            {
                // A wrapped count of zero falls back to the value set here, but once the wrapped
                // count is nonzero it wins: a wrapped 2048 with a stored 100 reads as 2048.
                if (m_fileTransferEventArgs.BytesTransmitted == 0)
                {
                    return m_bytesTransmitted;
                }
                else
                {
                    return m_fileTransferEventArgs.BytesTransmitted;
                }
            }
            set
            {
                // Stored only locally, while the wrapped event's count is left untouched.
                m_bytesTransmitted = value;
                OnPropertyChanged("BytesTransmitted");
            }
        }

        public FileTransferStatus Status
        {
            // Held only by this object, because the wrapped event carries no copy of it.
            get { return m_status; }
            set
            {
                m_status = value;
                OnPropertyChanged("Status");
            }
        }

        public string Description
        {
            get { return m_fileTransferEventArgs.Description; }
        }

        public string Directory
        {
            get { return m_fileTransferEventArgs.Directory; }
            set
            {
                m_fileTransferEventArgs.Directory = value;
                OnPropertyChanged("Directory");
            }
        }

        public string FileName
        {
            get { return m_fileTransferEventArgs.Filename; }
            set
            {
                m_fileTransferEventArgs.Filename = value;
                OnPropertyChanged("FileName");
            }
        }

        public long FileSize
        {
            get
            {
                // Same fallback as BytesTransmitted: zero in the wrapped event means the locally
                // set size is returned.
                if (m_fileTransferEventArgs.FileSize == 0)
                {
                    return m_fileSize;
                }
                else
                {
                    return m_fileTransferEventArgs.FileSize;
                }
            }
            set
            {
                m_fileSize = value;
                OnPropertyChanged("FileSize");
            }
        }

        public JidItem Jid
        {
            // Builds a new JidItem on every read, so two reads give separate objects.
            get { return new JidItem(m_fileTransferEventArgs.Jid); }
            set
            {
                m_fileTransferEventArgs.Jid = value.ToMatrix();
                OnPropertyChanged("Jid");
            }
        }

        public string Sid
        {
            get
            {
                // A null or empty wrapped Sid falls back to the locally set one.
                if (string.IsNullOrEmpty(m_fileTransferEventArgs.Sid))
                {
                    return m_sid;
                }
                else
                {
                    return m_fileTransferEventArgs.Sid;
                }
            }
            set
            {
                m_sid = value;
                OnPropertyChanged("Sid");
            }
        }

        public CoreFileDirection Direction
        {
            get
            {
                // Any wrapped direction other than Incoming reads as Outgoing.
                if (m_fileTransferEventArgs.Direction == Matrix.Xmpp.Client.Direction.Incoming)
                {
                    return CoreFileDirection.Incoming;
                }
                else
                {
                    return CoreFileDirection.Outgoing;
                }
            }
            set
            {
                if (value == CoreFileDirection.Incoming)
                {
                    m_fileTransferEventArgs.Direction = Matrix.Xmpp.Client.Direction.Incoming;
                }
                else
                {
                    m_fileTransferEventArgs.Direction = Matrix.Xmpp.Client.Direction.Outgoing;
                }
                OnPropertyChanged("Direction");
            }
        }

       
        internal FileTransferEventArgs ToMatrix()
        {
            return m_fileTransferEventArgs;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
