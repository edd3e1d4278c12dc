/*
 * Holds one SavedConversationItem for display; setting SavedItem stores it and calls
 * RaisePropertyChanged with "SavedItem", so anything bound to that property re-reads the new item.
 */
using System.Linq.Expressions;
using System.Collections.Concurrent;
using Bentley.Collaboration.UI.Common;
using Bentley.Collaboration.UI.Models;
using Bentley.Collaboration.UI.Globals;
using System.Windows;

namespace Bentley.Collaboration.UI.ViewModels
{
    public class SavedConversationViewerVM : ViewModelBase
    {
        public SavedConversationViewerVM()
        {

        }

        private SavedConversationItem m_savedItem;
        public SavedConversationItem SavedItem
        {
            get
            {
                return m_savedItem;
            }

            set
            {
                m_savedItem = value;
                RaisePropertyChanged("SavedItem");
            }
        }
    }

  


}
