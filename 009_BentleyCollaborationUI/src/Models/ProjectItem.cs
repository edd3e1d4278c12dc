/*
 * Holds a project's display name and identifier string for data binding. Each setter raises
 * PropertyChanged only when the new string differs from the current one.
 */
using System.ComponentModel;

namespace Bentley.Collaboration.UI.Models
{
    public class ProjectItem: INotifyPropertyChanged
    {
        private string m_Name;

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                // String == compares by value, so assigning an equal string, or null when already
                // null, raises no event.
                if (m_Name == value)
                {
                    return;
                }

                m_Name = value;
                OnPropertyChanged();
            }
        }

        private string m_GUID;

        public string GUID
        {
            get
            {
                return m_GUID;
            }
            set
            {
                if (m_GUID == value)
                {
                    return;
                }

                // Stored as given, with no format check on the identifier.
                m_GUID = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The handler is copied before the null check so that a concurrent unsubscribe cannot
            // null it mid-call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
