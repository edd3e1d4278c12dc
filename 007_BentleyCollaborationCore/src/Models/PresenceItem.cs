/*
 * Wraps an XMPP presence stanza from the Matrix library in a bindable model: each property reads
 * or writes straight through to the one wrapped Presence and, after a write, raises
 * PropertyChanged with the property's name. Enums are converted by plain casts, so ShowType and
 * PresenceItemType must line up numerically with the library's Show and PresenceType. The Type and
 * Show pair can be turned into a display label or an index string, and a label can be parsed back
 * into that pair. ToMatrix returns the wrapped stanza itself.
 */
using Matrix.Xmpp.Client;
using System;
using System.ComponentModel;
using System.Linq;

namespace Bentley.Collaboration.Core.Models
{
    public class PresenceItem : INotifyPropertyChanged
    {
        /// <summary>
        /// The single wrapped stanza; ToMatrix returns this same object, so edits made to it
        /// elsewhere show up through these properties.
        /// </summary>
        private Presence m_presence;

        public PresenceItem()
        {
            // Failures are logged rather than rethrown, so construction never throws from here.
            try
            {
                m_presence = new Presence();
            }
            catch (Exception ex)
            {
                Bentley.Collaboration.Logging.Logging.OperationError("Exception in constructor of presence item.", ex);
            }
        }

        public PresenceItem(PresenceItemType type)
        {
            try
            {
                m_presence = new Presence();
                // Goes through the Type setter, so the value is cast to the library's PresenceType
                // and a change is announced.
                Type = type;
            }
            catch (Exception ex)
            {
                Bentley.Collaboration.Logging.Logging.OperationError("Exception in constructor of presence item.", ex);
            }
        }

        internal PresenceItem(Presence presence)
        {
            // Keeps the given stanza rather than copying it, so changes through this item alter
            // that stanza.
            m_presence = presence;
        }

        public string Id
        {
            get
            {
                return m_presence.Id;
            }
            set
            {
                m_presence.Id = value;
                OnPropertyChanged("Id");
            }
        }

        public JidItem From
        {
            get
            {
                // A new JidItem is built on every read, so two reads give two separate wrapper
                // objects.
                return new JidItem(m_presence.From);
            }
            set
            {
                m_presence.From = value.ToMatrix();
                OnPropertyChanged("From");
            }
        }

        public JidItem To
        {
            get
            {
                return new JidItem(m_presence.To);
            }
            set
            {
                m_presence.To = value.ToMatrix();
                OnPropertyChanged("To");
            }
        }

        public int Priority
        {
            get
            {
                return m_presence.Priority;
            }
            set
            {
                m_presence.Priority = value;
                OnPropertyChanged("Priority");
            }
        }

        public ShowType Show
        {
            get
            {
                // Plain numeric cast with no range check; an unmatched library value passes
                // through as an unnamed ShowType.
                return (ShowType)m_presence.Show;
            }
            set
            {
                m_presence.Show = (Matrix.Xmpp.Show)value;
                OnPropertyChanged("Show");
            }
        }

        public string Status
        {
            get
            {
                return m_presence.Status;
            }
            set
            {
                m_presence.Status = value;
                OnPropertyChanged("Status");
            }
        }

        public PresenceItemType Type
        {
            get
            {
                return (PresenceItemType)m_presence.Type;
            }
            set
            {
                m_presence.Type = (Matrix.Xmpp.PresenceType)value;
                OnPropertyChanged("Type");
            }
        }

        public ErrorItem Error
        {
            get
            {
                // Null when the stanza carries no error, otherwise a new ErrorItem around it on
                // each read.
                ErrorItem error = null;

                if (m_presence.Error != null)
                {
                    error = new ErrorItem(m_presence.Error);
                }

                return error;
            }
            set
            {
                // A null value is ignored: the existing error stays and no change is raised, so
                // Error cannot be cleared through this setter.
                if (value != null)
                {
                    m_presence.Error = value.ToMatrix();
                    OnPropertyChanged("Error");
                }
            }
        }

        internal Presence ToMatrix()
        {
            return m_presence;
        }

        public string ToStringFormatted()
        {
            // Anything other than Available gives "Unavailable", as does an exception while
            // reading Type or Show.
            string ret = "Unavailable";

            try
            {
                if (Type == PresenceItemType.Available)
                {
                    ret = "Available";

                    // At most one of these Show checks matches; any other Show, such as None,
                    // leaves "Available". Example: Type Available with Show Chat gives "Chat".
                    if (Show == ShowType.Away)
                    {
                        ret = "Away";
                    }

                    if (Show == ShowType.Chat)
                    {
                        ret = "Chat";
                    }

                    if (Show == ShowType.DoNotDisturb)
                    {
                        ret = "Do Not Disturb";
                    }
                }
            }

            catch(Exception ex)
            {
                Bentley.Collaboration.Logging.Logging.OperationError("Exception in presence to string formatted method.", ex);
            }

            return ret;
        }

        public string ToStringIndex()
        {
            // Same decision as ToStringFormatted, coded as 0 Available, 1 Away, 2 Chat, 3 Do Not
            // Disturb, 4 Unavailable.
            string ret = "4";

            try
            {
                if (Type == PresenceItemType.Available)
                {
                    ret = "0";

                    if (Show == ShowType.Away)
                    {
                        ret = "1";
                    }

                    if (Show == ShowType.Chat)
                    {
                        ret = "2";
                    }

                    if (Show == ShowType.DoNotDisturb)
                    {
                        ret = "3";
                    }
                }
            }
            catch (Exception ex)
            {
                Bentley.Collaboration.Logging.Logging.OperationError("Exception in presence to string index method.", ex);
            }

            return ret;
        }

        public void UpdatePresenceFromString(string presence)
        {
            try
            {
                // Matches exactly the labels ToStringFormatted produces, using an ordinal
                // case-sensitive compare, so "away" or null falls to the final branch.
                if (String.Equals(presence, "Available"))
                {
                    Type = PresenceItemType.Available;
                    // Show is reset so a plain Available does not keep an earlier Away, Chat or Do
                    // Not Disturb.
                    Show = ShowType.None;
                }
                else if (String.Equals(presence, "Away"))
                {
                    Type = PresenceItemType.Available;
                    Show = ShowType.Away;
                }
                else if (String.Equals(presence, "Chat"))
                {
                    Type = PresenceItemType.Available;
                    Show = ShowType.Chat;
                }
                else if (String.Equals(presence, "Do Not Disturb"))
                {
                    Type = PresenceItemType.Available;
                    Show = ShowType.DoNotDisturb;
                }
                else
                {
                    // Only Type changes here; Show keeps its previous value.
                    Type = PresenceItemType.Unavailable;
                }
            }
            catch(Exception ex)
            {
                Bentley.Collaboration.Logging.Logging.OperationError("Exception in update presence item from string method.", ex);
                // After a failure the item is forced to Unavailable so it does not stay
                // half-updated.
                Type = PresenceItemType.Unavailable;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate first means a handler detached between the null check and the
            // call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
