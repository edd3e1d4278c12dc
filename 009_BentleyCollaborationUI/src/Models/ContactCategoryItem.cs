using Bentley.Collaboration.Core.Models;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Bentley.Collaboration.UI.Models
{
    /// <summary>
    /// Represents a contact category with a name and a list of contacts.
    /// </summary>
    public class ContactCategoryItem: INotifyPropertyChanged
    {
        private string m_categoryName;
        /// <summary>
        /// The name of the contact category.
        /// </summary>
        public string CategoryName
        {
            get
            {
                return m_categoryName;
            }
            set
            {
                m_categoryName = value;
                // The string must match the property name exactly, or bound controls will not
                // refresh.
                this.OnPropertyChanged("CategoryName");
            }
        }

        private bool m_isExpanded;
        /// <summary>
        /// The bool indicating the isExpanded state of the category.
        /// If the category is expanded then the list of contacts will be displayed.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return m_isExpanded;
            }
            set
            {
                // Notifies on every assignment, even when the value is unchanged.
                m_isExpanded = value;
                this.OnPropertyChanged("IsExpanded");
            }
        }

        /// <summary>
        /// The list of contacts.
        /// </summary>
        private ObservableCollection<ContactItem> m_categoryContacts;
        public ObservableCollection<ContactItem> CategoryContacts
        {
            get
            {
                return m_categoryContacts;
            }
            set
            {
                m_categoryContacts = value;
                // Only replacing the whole collection raises this. Adding or removing contacts is
                // reported through the collection's own CollectionChanged event.
                this.OnPropertyChanged("CategoryContacts");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invoke the PropertyChanged event upon the changing of the property.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            // Copies the delegate so that a handler removed on another thread between the check
            // and the call cannot leave a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }

    }
}
