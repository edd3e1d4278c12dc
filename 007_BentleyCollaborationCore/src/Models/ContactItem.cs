/*
 * Wraps a roster entry so that its JID, name, groups, approval, ask and subscription state can be
 * read and bound to, with every setter raising PropertyChanged. Roster-backed properties read and
 * write straight through to the held roster item. The JID is cached as a wrapper that is rebuilt
 * after each set. The expert, user, project, organization and presence values live only in this
 * object and are not written into the roster item that ToMatrix returns to internal callers.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Matrix.Xmpp.Roster;

namespace Bentley.Collaboration.Core.Models
{
    public class ContactItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by every roster-backed property and returned as is by ToMatrix.
        /// </summary>
        private RosterItem m_rosterItem;
        /// <summary>
        /// Cached wrapper for the roster JID; null means it is rebuilt on the next Jid read.
        /// </summary>
        private JidItem m_jid;
        /// <summary>
        /// Null means the value has not been set; these flags are stored only here, never on the
        /// roster item.
        /// </summary>
        private bool? m_isEAExpert;
        private bool? m_isEAUser;
        private bool? m_isSameProject;
        private bool? m_isSameOrganization;
        private PresenceItem m_presence;

        public ContactItem()
        {
            // A fresh roster item gives the roster-backed getters an object to read from right
            // away.
            m_rosterItem = new RosterItem();
        }

        internal ContactItem(RosterItem rosterItem)
        {
            m_rosterItem = rosterItem;
        }

        /// <summary>
        /// Contact's jid
        /// </summary>
        public JidItem Jid
        {
            get
            {
                // The wrapper is built once and reused. A roster item with no JID gets a wrapper
                // around a new empty Jid, so this getter never returns null.
                if (m_jid == null)
                {
                    if (m_rosterItem.Jid != null)
                    {
                        m_jid = new JidItem(m_rosterItem.Jid);
                    }
                    else
                    {
                        m_jid = new JidItem();
                    }
                }

                return m_jid;
            }
            set
            {
                // A null value throws here. Clearing the cache makes the next get wrap whatever
                // JID the roster item now holds instead of returning the old wrapper.
                m_rosterItem.Jid = value.ToMatrix();
                m_jid = null;
                OnPropertyChanged("Jid");
            }
        }

        /// <summary>
        /// Contact's name
        /// </summary>
        public string Name
        {
            get
            {
                return m_rosterItem.Name;
            }
            set
            {
                m_rosterItem.Name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Contact groups
        /// </summary>
        public bool HasGroups
        {
            get
            {
                return m_rosterItem.HasGroups;
            }
        }

        public List<string> Groups
        {
            get
            {
                return m_rosterItem.GetGroups();
            }
            set
            {
                // This code removes no existing groups; it only calls AddGroup for each name in
                // list order. A null list throws.
                foreach(string group in value)
                {
                    m_rosterItem.AddGroup(group);
                }
                OnPropertyChanged("Groups");
            }
        }

        /// <summary>
        /// If the contact is approved or not
        /// </summary>
        public bool Approved
        {
            get
            {
                return m_rosterItem.Approved;
            }
            set
            {
                m_rosterItem.Approved = value;
                OnPropertyChanged("Approved");
            }
        }

        /// <summary>
        /// If the contact is an viewer/expert or not
        /// </summary>
        public bool? IsEAExpert
        {
            get
            {
                return m_isEAExpert;
            }
            set
            {
                m_isEAExpert = value;
                OnPropertyChanged("IsEAExpert");
            }
        }

        /// <summary>
        /// If the contact is a Connect account or an anonymous account
        /// </summary>
        public bool? IsEAUser
        {
            get
            {
                return m_isEAUser;
            }
            set
            {
                m_isEAUser = value;
                OnPropertyChanged("IsEAUser");
            }
        }

        /// <summary>
        /// If the contact's entitelment is the same as the current user's
        /// </summary>
        public bool? IsSameProject
        {
            get
            {
                return m_isSameProject;
            }
            set
            {
                m_isSameProject = value;
                OnPropertyChanged("IsSameProject");
            }
        }

        /// <summary>
        /// If the contact's organization is the same as the current user's
        /// </summary>
        public bool? IsSameOrganization
        {
            get
            {
                return m_isSameOrganization;
            }
            set
            {
                m_isSameOrganization = value;
                OnPropertyChanged("IsSameOrganization");
            }
        }

        /// <summary>
        /// The ask type
        /// </summary>
        public AskType Ask
        {
            get
            {
                // The cast keeps the numeric value, so AskType must keep the same numbering as the
                // roster's Ask enum for each member to map correctly.
                return (AskType)m_rosterItem.Ask;
            }
            set
            {
                m_rosterItem.Ask = (Matrix.Xmpp.Roster.Ask)value;
                OnPropertyChanged("Ask");
            }
        }

        /// <summary>
        /// The subscription type
        /// </summary>
        public SubscriptionType Subscription
        {
            get
            {
                // Converted by numeric value in both directions, as with Ask.
                return (SubscriptionType)m_rosterItem.Subscription;
            }
            set
            {
                m_rosterItem.Subscription = (Matrix.Xmpp.Roster.Subscription)value;
                OnPropertyChanged("Subscription");
            }
        }

        /// <summary>
        /// The current presence for the contact
        /// </summary>
        public PresenceItem Presence
        {
            get
            {
                return m_presence;
            }
            set
            {
                // Assigning presence does not touch the roster item.
                m_presence = value;
                OnPropertyChanged("Presence");
            }
        }

        internal RosterItem ToMatrix()
        {
            // Returns the wrapped instance itself, so changes made through it show up in this
            // wrapper's getters but raise no PropertyChanged.
            return m_rosterItem;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate first means a handler removed between the check and the call
            // cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
