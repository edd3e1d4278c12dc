/*
 * Shows one saved conversation in a window whose bindings read from a SavedConversationViewerVM.
 * It also keeps a process-wide dictionary of viewer windows keyed by conversation ID. When a
 * window closes, its own entry is removed from that dictionary.
 */
using Bentley.Collaboration.UI.Models;
using Bentley.Collaboration.UI.ViewModels;
using Bentley.Collaboration.UI.Utilities;
using Bentley.Collaboration.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
namespace Bentley.Collaboration.UI.Windows
{
    public sealed partial class SavedConversationViewerWindow : Window
    {
        public SavedConversationViewerVM ViewModel { get; set; }
        /// <summary>
        /// SavedItem is assigned before DataContext is set, so the item is already on the view
        /// model when the bindings first attach.
        /// </summary>
        public SavedConversationViewerWindow(SavedConversationItem savedConversationItem)
        {
            InitializeComponent();
            ViewModel = new SavedConversationViewerVM();
            this.ViewModel.SavedItem = savedConversationItem;
            this.DataContext = ViewModel;
        }

        private static readonly object padlock = new object();
        private static Dictionary<int, SavedConversationViewerWindow> instances = null;
        public static Dictionary<int, SavedConversationViewerWindow> Instances
        {
            get
            {
                // The lock covers only the lazy creation of the dictionary. Later Add and Remove
                // calls on the returned dictionary run outside it.
                lock (padlock)
                {
                    if (instances == null)
                    {
                        instances = new Dictionary<int, SavedConversationViewerWindow>();
                    }
                    return instances;
                }
            }
        }        

        /// <summary>
        /// Window_Closing method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // The key is the ID of the conversation this window shows. Any exception, such as
                // a null SavedItem, is logged and the close still goes ahead, because e.Cancel is
                // never set.
                if (Instances.ContainsKey(ViewModel.SavedItem.ConversationID))
                {
                    Instances.Remove(ViewModel.SavedItem.ConversationID);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute Window_Closing event in SavedConversationViewerWindow", ex);
            }
        }
    }
}
