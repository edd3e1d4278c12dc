/*
 * Supplies the list of saved conversations and the actions on them. The list comes from the shared
 * ExpertAdvisorInformation.SavedConversations unless a search has replaced it with database
 * results. Clearing a search sets the list back to null, so the getter falls back to the shared
 * list. Opening a conversation reuses the viewer window stored for its ConversationID in the
 * static Instances dictionary, or creates and registers one. Each action catches and logs its
 * exceptions instead of passing them on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Bentley.Collaboration.UI.Common;
using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.UI.Models;


namespace Bentley.Collaboration.UI.ViewModels
{
    public class SavedConversationsVM : ViewModelBase
    {
        private ObservableCollection<SavedConversationItem> m_savedConversations;
        public ObservableCollection<SavedConversationItem> SavedConversations
        {
            get
            {
                // A null field means no search is active; Search relies on this by assigning null
                // to restore the shared list.
                if (m_savedConversations == null)
                {
                    m_savedConversations = ExpertAdvisorInformation.SavedConversations;
                }

                return m_savedConversations;
            }

            set
            {
                m_savedConversations = value;
                RaisePropertyChanged("SavedConversations");
            }
        }

        private bool m_isSearch;
        public bool IsSearch
        {
            get
            {
                return m_isSearch;
            }

            set
            {
                m_isSearch = value;
                RaisePropertyChanged("IsSearch");
            }
        }

        public SavedConversationsVM()
        {
        }

        public ICommand SavedConversationClickedCommand
        {
            get
            {
                // Each read builds a new RelayCommand, which passes the command parameter on to
                // SavedConversationClicked.
                return new RelayCommand<SavedConversationItem>((SavedConversationItem savedConversationItem) => SavedConversationClicked(savedConversationItem));
            }
        }

        public void Search(string searchString)
        {
            try
            {
                // Whitespace-only input such as "   " trims to empty and clears the search; a null
                // searchString makes Trim throw, and the catch below logs it.
                if(string.IsNullOrEmpty(searchString.Trim()))
                {
                    // The setter raises the change notification, and the next read of the property
                    // then returns the shared list.
                    SavedConversations = null;
                    IsSearch = false;
                }
                else
                {
                    SavedConversations = Database.SavedConversationsDatabase.GetSavedConversations(ExpertAdvisorInformation.UserName, searchString);
                    IsSearch = true;
                }
            }
            catch(Exception e)
            {
                Logging.OperationError("excute Search() in SavedConversationsVM." ,e);
            }
           
           
        }


        public void SavedConversationClicked(SavedConversationItem savedConversationItem)
        {
            try
            {
                // Instances maps a ConversationID to its viewer window, so at most one window is
                // opened per conversation.
                if(Windows.SavedConversationViewerWindow.Instances.ContainsKey(savedConversationItem.ConversationID))
                {
                    var window = Windows.SavedConversationViewerWindow.Instances[savedConversationItem.ConversationID];
                    if (!window.IsVisible)
                    {
                        window.Show();
                    }

                    if (window.WindowState == System.Windows.WindowState.Minimized)
                    {
                        window.WindowState = System.Windows.WindowState.Normal;
                    }

                    window.Activate();
                    // Setting Topmost to true and then back to false brings the window to the
                    // front without leaving it pinned above other windows; this is only done when
                    // the owner window is not itself topmost.
                    if (ExpertAdvisorInformation.OwnerWindow != null && !ExpertAdvisorInformation.OwnerWindow.Topmost)
                    {
                        window.Topmost = true;
                        window.Topmost = false;
                    }

                    window.Focus();
                }
                else
                {
                    var window = new Windows.SavedConversationViewerWindow(savedConversationItem);

                    // Registering the window under its conversation ID lets a later click take the
                    // branch above and reuse it.
                    Windows.SavedConversationViewerWindow.Instances.Add(savedConversationItem.ConversationID, window);
                    window.Owner = ExpertAdvisorInformation.OwnerWindow;
                    window.Show();
                }
            }
            catch(Exception e)
            {
                Logging.OperationError("execute SavedConversationClicked () in SavedConversationsVM" ,e);
            }
        }

        public void DeleteItemClicked(SavedConversationItem savedConversationItem)
        {
            try
            {
                int result = Database.SavedConversationsDatabase.DeleteSavedConversations(savedConversationItem);
                // The item is removed from the shared list only when the delete call returns 1;
                // any other value leaves the list as it is.
                if(result == 1)
                {
                    //Remove in the list
                    ExpertAdvisorInformation.SavedConversations.Remove(savedConversationItem);
                }
            }
            catch(Exception e)
            {
                Logging.OperationError("execute DeleteItemClicked () in SavedConversationsVM" , e);
            }
        }


    }
}
