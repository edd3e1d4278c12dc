/*
 * Holds on/off flags for collaboration features such as text conversation, file sharing, voice
 * calls and whiteboarding, for data binding. Each flag is a bool property backed by a private
 * field, and it raises PropertyChanged only when the assigned value differs from the stored one.
 * Every setter calls OnPropertyChanged without arguments, so the property name comes from
 * CallerMemberName.
 */
using System.ComponentModel;

namespace Bentley.Collaboration.UI.Models
{
    public class Permission : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as false, the default for bool, so the feature reads as off until a caller sets
        /// it.
        /// </summary>
        private bool m_IsTextConversationEnabled;

        public bool IsTextConversationEnabled
        {
            get
            {
                return m_IsTextConversationEnabled;
            }
            set
            {
                // Repeating an assignment is a no-op: setting true twice raises PropertyChanged
                // once, which keeps bound views from refreshing needlessly.
                if (m_IsTextConversationEnabled == value)
                {
                    return;
                }

                m_IsTextConversationEnabled = value;
                // Raised after the field is written, so a handler that reads the property sees the
                // new value.
                OnPropertyChanged();
            }
        }

        private bool m_IsScreenshotSharingEnabled;

        public bool IsScreenshotSharingEnabled
        {
            get
            {
                return m_IsScreenshotSharingEnabled;
            }
            set
            {
                if (m_IsScreenshotSharingEnabled == value)
                {
                    return;
                }

                m_IsScreenshotSharingEnabled = value;
                // With no argument passed, CallerMemberName supplies "IsScreenshotSharingEnabled"
                // as the property name.
                OnPropertyChanged();
            }
        }

        private bool m_IsFileSharingEnabled;

        public bool IsFileSharingEnabled
        {
            get
            {
                return m_IsFileSharingEnabled;
            }
            set
            {
                if (m_IsFileSharingEnabled == value)
                {
                    return;
                }

                // The same guard-then-notify order applies to every flag here.
                m_IsFileSharingEnabled = value;
                OnPropertyChanged();
            }
        }

        private bool m_IsVoiceCallEnabled;

        public bool IsVoiceCallEnabled
        {
            get
            {
                return m_IsVoiceCallEnabled;
            }
            set
            {
                if (m_IsVoiceCallEnabled == value)
                {
                    return;
                }

                // Listeners get the event synchronously, on the thread that called the setter.
                m_IsVoiceCallEnabled = value;
                OnPropertyChanged();
            }
        }

        private bool m_IsScreenSharingEnabled;

        public bool IsScreenSharingEnabled
        {
            get
            {
                return m_IsScreenSharingEnabled;
            }
            set
            {
                if (m_IsScreenSharingEnabled == value)
                {
                    return;
                }

                m_IsScreenSharingEnabled = value;
                OnPropertyChanged();
            }
        }

        private bool m_IsWhiteboardingEnabled;

        public bool IsWhiteboardingEnabled
        {
            get
            {
                return m_IsWhiteboardingEnabled;
            }
            set
            {
                if (m_IsWhiteboardingEnabled == value)
                {
                    return;
                }

                m_IsWhiteboardingEnabled = value;
                OnPropertyChanged();
            }
        }

        private bool m_IsScreenboardingEnabled;

        public bool IsScreenboardingEnabled
        {
            get
            {
                return true;
            }
            set
            {
                if (m_IsScreenboardingEnabled == value)
                {
                    return;
                }

                m_IsScreenboardingEnabled = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Stays null until a listener subscribes, and OnPropertyChanged checks for that.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setters call this with no argument, and the compiler fills in the calling property's
        /// name.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null dereference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
