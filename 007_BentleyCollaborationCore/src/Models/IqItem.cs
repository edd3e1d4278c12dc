/*
 * Wraps an XMPP iq stanza so its id, type and error can be read and set with change notification,
 * writing straight through to the held iq that ToMatrix returns.
 */
using System;
using System.ComponentModel;
using Matrix.Xmpp.Client;

namespace Bentley.Collaboration.Core.Models
{
    public class IqItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Set only by the internal constructor; there is no public way to create an IqItem.
        /// </summary>
        private Iq m_iq;

        internal IqItem(Iq iq)
        {
            m_iq = iq;
        }

        /// <summary>
        /// Iq ID
        /// </summary>
        public string Id
        {
            get
            {
                return m_iq.Id;
            }
            set
            {
                m_iq.Id = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Iq error, optional
        /// </summary>
        public ErrorItem Error
        {
            get
            {
                // Returns a new wrapper on each read, even when the iq has no error, so this
                // getter never yields null, and handlers attached to one returned wrapper do not
                // see changes made through another.
                return new ErrorItem(m_iq.Error);
            }
            set
            {
                // A null value throws here.
                m_iq.Error = value.ToMatrix();
                OnPropertyChanged("Error");
            }
        }

        /// <summary>
        /// Iq type
        /// </summary>
        public IqItemType Type
        {
            get
            {
                // Converted by numeric value, so IqItemType must match the library's IqType
                // numbering.
                return (IqItemType)m_iq.Type;
            }
            set
            {
                m_iq.Type = (Matrix.Xmpp.IqType)value;
                OnPropertyChanged("Type");
            }
        }

        internal Iq ToMatrix()
        {
            return m_iq;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
