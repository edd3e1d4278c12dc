/*
 * Window that shows a ready list of tree items, sorted by title, and hides its progress bar once
 * they arrive. Clicking a hyperlink in the tree opens the linked file in a browser window, passing
 * on the cookie supplied with the items. Only one browser window exists at a time, shared by every
 * instance of this window.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;

namespace SharePointPlugin
{
    /// <summary>
    /// Interaction logic for TreeViewWindow.xaml
    /// </summary>
    public partial class TreeViewWindow : Window
    {
        string m_cookie;
        /// <summary>
        /// Static, so opening a link from any tree window replaces the browser window opened from
        /// another.
        /// </summary>
        private static SharePointBrowserWindow browserWindow;

        public TreeViewWindow()
        {
            InitializeComponent();
            Icon = new BitmapImage(new Uri(Plugin.iconPath));
        }

        public void showTreeView(ObservableCollection<TreeItem> Items, string cookie) {
            m_cookie = cookie;
            treeVew.ItemsSource = Items;
            progressBar.Visibility = Visibility.Hidden;
            treeVew.Items.SortDescriptions.Clear();
            // The sort applies to the top-level items view; child levels keep their own order.
            treeVew.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("Title", System.ComponentModel.ListSortDirection.Ascending));
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if(browserWindow != null)
            {
                // The embedded browser is disposed before the window closes.
                browserWindow.webBrowser.Dispose();
                browserWindow.Close();
                browserWindow = null;
            }

            string title = ((Hyperlink)sender).Tag.ToString();

            browserWindow = new SharePointBrowserWindow();
            browserWindow.Owner = Plugin.parentWindow;
            browserWindow.Title = title;
            browserWindow.OpenFile(e.Uri.ToString(), m_cookie);
            browserWindow.Show();
        }
    }
}
