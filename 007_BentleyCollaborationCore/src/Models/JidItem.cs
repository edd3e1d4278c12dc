/*
 * Wraps a Jid so its user, server and resource parts can be read and bound to with change
 * notification. The held Jid may be null when the internal constructor is given one, for example a
 * message without a To address. Getters then return an empty string, and each setter first creates
 * an empty Jid, so setting User, Server and Resource on such an item builds a new address part by
 * part.
 */
using System.ComponentModel;

namespace Bentley.Collaboration.Core.Models
{
    public class JidItem : INotifyPropertyChanged
    {
        /// <summary>
        /// May be null; every member checks it before use except ToMatrix, which passes it on as
        /// is.
        /// </summary>
        private Matrix.Jid m_jid;

        internal JidItem(Matrix.Jid jid)
        {
            m_jid = jid;
        }

        public JidItem()
        {
            m_jid = new Matrix.Jid();
        }

        /// <summary>
        /// Returns a bare JID ( user@domain )
        /// </summary>
        public string Bare
        {
            // There is no setter, and a null Jid yields an empty string rather than null.
            get
            {
                if(m_jid != null)
                    return m_jid.Bare;
                return string.Empty;
            }
        }

        /// <summary>
        /// The resource of the JID ( user@domain/resource )
        /// </summary>
        public string Resource
        {
            get
            {
                if(m_jid != null)
                    return m_jid.Resource;
                return string.Empty;
            }
            set
            {
                // Setting any part on a null Jid creates an empty one first, so the other parts
                // start out as whatever a new Jid holds.
                if (m_jid == null)
                {
                    m_jid = new Matrix.Jid();
                }
                m_jid.Resource = value;
                OnPropertyChanged("Resource");
            }
        }

        /// <summary>
        /// The domain of the JID ( user@domain/resource )
        /// </summary>
        public string Server
        {
            get
            {
                if (m_jid != null)
                    return m_jid.Server;
                return string.Empty;
            }
            set
            {
                if (m_jid == null)
                {
                    m_jid = new Matrix.Jid();
                }
                m_jid.Server = value;
                OnPropertyChanged("Server");
            }
        }

        /// <summary>
        /// The user of the JID ( user@domain/resource )
        /// </summary>
        public string User
        {
            get
            {
                if (m_jid != null)
                    return m_jid.User;
                return string.Empty;
            }
            set
            {
                if (m_jid == null)
                {
                    m_jid = new Matrix.Jid();
                }
                m_jid.User = value;
                OnPropertyChanged("User");
            }
        }

        internal Matrix.Jid ToMatrix()
        {
            // Returns the held Jid itself, which can be null, so the message and contact setters
            // receive null for an item built around a null Jid.
            return m_jid;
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
