/*
 * Wraps a chat message so its id, addresses, body, type, error and timestamp can be read and bound
 * to, with each setter writing straight into the held message and raising PropertyChanged. The To,
 * From and Error getters create a fresh wrapper on each read, so two reads yield different
 * objects, and PropertyChanged handlers on one do not hear of changes made through another.
 * ToMatrix gives internal code the same message instance.
 */
using System;
using System.ComponentModel;
using Matrix.Xmpp.Client;

namespace Bentley.Collaboration.Core.Models
{
    public class MessageItem : INotifyPropertyChanged
    {
        /// <summary>
        /// All properties read and write this message directly.
        /// </summary>
        private Message m_message;

        public MessageItem()
        {
            m_message = new Message();
        }

        internal MessageItem(Message message)
        {
            m_message = message;
        }

        /// <summary>
        /// Message ID
        /// </summary>
        public string Id
        {
            get
            {
                return m_message.Id;
            }
            set
            {
                m_message.Id = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// If the stamp represents a delayed time
        /// </summary>
        public bool IsDelayed
        {
            get
            {
                // True only when the message carries a delay element, which is also the only case
                // where Stamp reports a recorded time.
                return m_message.Delay != null;
            }
        }

        /// <summary>
        /// The timestamp of the message
        /// </summary>
        public DateTime Stamp
        {
            get
            {
                if (m_message.Delay != null)
                {
                    // Delayed messages report the time carried in their delay element.
                    return m_message.Delay.Stamp;
                }
                // Without a delay, the stamp is the moment of this read, so two reads give
                // different values; capture it once when the message arrives if an arrival time is
                // needed.
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Recepient
        /// </summary>
        public JidItem To
        {
            get
            {
                // If the message has no recipient, this wraps null, and the JidItem getters then
                // return empty strings.
                return new JidItem(m_message.To);
            }
            set
            {
                // A null value throws here.
                m_message.To = value.ToMatrix();
                OnPropertyChanged("To");
            }
        }

        /// <summary>
        /// Sender
        /// </summary>
        public JidItem From
        {
            get
            {
                return new JidItem(m_message.From);
            }
            set
            {
                m_message.From = value.ToMatrix();
                OnPropertyChanged("From");
            }
        }

        /// <summary>
        /// Message/mail text
        /// </summary>
        public string Body
        {
            get
            {
                return m_message.Body;
            }
            set
            {
                m_message.Body = value;
                OnPropertyChanged("Body");
            }
        }

        /// <summary>
        /// Message type
        /// </summary>
        public MessageItemType Type
        {
            get
            {
                // Converted by numeric value, so MessageItemType must match the library's
                // MessageType numbering.
                return (MessageItemType)m_message.Type;
            }
            set
            {
                m_message.Type = (Matrix.Xmpp.MessageType)value;
                OnPropertyChanged("Type");
            }
        }

        /// <summary>
        /// Error node
        /// </summary>
        public ErrorItem Error
        {
            get
            {
                // Unlike the iq wrapper, a missing error yields null here, so callers can test for
                // its absence.
                ErrorItem errorItem = null;
                if (m_message.Error != null)
                {
                    errorItem = new ErrorItem(m_message.Error);
                }
                return errorItem;
            }
            set
            {
                // A null assignment is ignored without notification, so this property cannot
                // remove an error that is already set.
                if (value != null)
                {
                    m_message.Error = value.ToMatrix();
                    OnPropertyChanged("Error");
                }
            }
        }

        internal Message ToMatrix()
        {
            return m_message;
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
