/*
 * Builds the Open page in its constructor: a browse button docked at the top and a list of recent
 * files under it. The window fills that list only through MenuItemEditor, whose ReplaceItems pairs
 * each text with the tag at the same index. Both the button and a double click on a listed file
 * close the backstage before anything is opened.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Syrofen.Drawing.UI.Integration.WPF.Controls;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.UI.Integration.Controls
{
    /// <summary>
    /// The backstage's Open page: a browse button and the recent files, which the window keeps
    /// through MenuItemEditor (the menu item editor of its most-recently-used list); a recent file
    /// opens on a double click.
    /// </summary>
    public class WPFOpenRibbonBackstageUserControl : WPFRibbonBackstageUserControlBase
    {
        private readonly ListBox m_recentFiles = new ListBox();

        public WPFOpenRibbonBackstageUserControl(IParentForm parentForm, IRibbonServices ribbonServices)
            : base(parentForm, ribbonServices)
        {
            ImageButton browse = new ImageButton { Text = TextManager.Current["FileOpen"], Tag = "FileOpen", Margin = new Thickness(0, 4, 0, 8) };
            // The parent form must also implement IParentFormEx, or this cast throws when the
            // button is clicked.
            browse.Click += (sender, e) => { RibbonServices.IsBackstageOpen = false; ((IParentFormEx)SyrofenParentForm).OpenModel(); };
            m_recentFiles.MouseDoubleClick += RecentFiles_MouseDoubleClick;
            DockPanel panel = new DockPanel { Margin = new Thickness(10) };
            DockPanel.SetDock(browse, Dock.Top);
            panel.Children.Add(browse);
            panel.Children.Add(m_recentFiles);
            Content = panel;
            MenuItemEditor = new RecentFilesEditor(m_recentFiles);
        }

        public IMenuItemEditor MenuItemEditor { get; private set; }

        private void RecentFiles_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Null when nothing is selected, and then the double click does nothing; ReplaceItems
            // only ever adds ListBoxItem objects.
            ListBoxItem item = m_recentFiles.SelectedItem as ListBoxItem;
            if (item != null)
            {
                RibbonServices.IsBackstageOpen = false;
                // Each item's Tag must be a SyrofenDocumentSpecification, taken from the window's
                // tag list; FileOpen receives its TagLabel.
                SyrofenParentForm.FileOpen(((SyrofenDocumentSpecification)item.Tag).TagLabel());
            }
        }

        private sealed class RecentFilesEditor : IMenuItemEditor
        {
            private readonly ListBox m_list;

            public RecentFilesEditor(ListBox list)
            {
                m_list = list;
            }

            public void ReplaceItems(IList ailistText, IList ailistTag)
            {
                m_list.Items.Clear();
                // Replaces rather than appends: after Clear, each text gets the tag at its index,
                // so the tag list needs at least as many entries; texts A and B with tags s1 and
                // s2 give two items, A carrying s1.
                for (int i = 0; i < ailistText.Count; i++)
                {
                    m_list.Items.Add(new ListBoxItem { Content = ailistText[i], Tag = ailistTag[i] });
                }
            }
        }
    }
}
