/*
 * Builds the window content in code: each TreeItem shows its Title as a hyperlink to its Url,
 * recurses through Items, and shares one grid cell with the progress panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace SharePointPlugin
{
    /// <summary>
    /// The element tree that TreeViewWindow.xaml describes, built by hand (the .xaml is not compiled
    /// here): a tree of hyperlinked titles over an indeterminate progress bar.
    /// </summary>
    public partial class TreeViewWindow
    {
        private TreeView treeVew;
        private StackPanel progressBar;

        private void InitializeComponent()
        {
            FrameworkElementFactory run = new FrameworkElementFactory(typeof(Run));
            run.SetBinding(Run.TextProperty, new Binding("Title") { Mode = BindingMode.OneWay });
            FrameworkElementFactory link = new FrameworkElementFactory(typeof(Hyperlink));
            link.SetBinding(Hyperlink.NavigateUriProperty, new Binding("Url"));
            link.SetBinding(Hyperlink.TagProperty, new Binding("Title"));
            link.AddHandler(Hyperlink.RequestNavigateEvent, new System.Windows.Navigation.RequestNavigateEventHandler(Hyperlink_RequestNavigate));
            link.AppendChild(run);
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            text.AppendChild(link);

            treeVew = new TreeView();
            treeVew.ItemTemplate = new HierarchicalDataTemplate(typeof(TreeItem)) { ItemsSource = new Binding("Items"), VisualTree = text };

            progressBar = new StackPanel { VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
            progressBar.Children.Add(new ProgressBar { IsIndeterminate = true, Width = 200, Height = 20 });

            Grid grid = new Grid();
            grid.Children.Add(treeVew);
            grid.Children.Add(progressBar);
            Content = grid;
        }
    }
}
