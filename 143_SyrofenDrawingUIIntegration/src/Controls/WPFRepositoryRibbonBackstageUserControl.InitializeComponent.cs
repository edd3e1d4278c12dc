/*
 * Builds the Repository page's element tree as a vertical stack of a title label over the create
 * and update buttons. Each button's Click is wired here to a handler defined in the class's other
 * part.
 */
using System.Windows;
using System.Windows.Controls;
using Syrofen.Drawing.UI.Integration.WPF.Controls;

namespace Syrofen.Drawing.UI.Integration.Controls
{
    /// <summary>
    /// Written by hand in place of the markup compiler's output (no .xaml is compiled here): the
    /// element tree of WPFRepositoryRibbonBackstageUserControl.xaml.
    /// </summary>
    public partial class WPFRepositoryRibbonBackstageUserControl
    {
        internal Label labelRepositoryManagementLabel;
        internal ImageButton buttonFileCreateRepository;
        internal ImageButton buttonFileUpdateRepository;

        public void InitializeComponent()
        {
            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            labelRepositoryManagementLabel = new Label { Name = "labelRepositoryManagementLabel", Tag = "RepositoryManagement", FontSize = 16 };
            buttonFileCreateRepository = new ImageButton { Name = "buttonFileCreateRepository", Tag = "FileCreateRepository", Margin = new Thickness(0, 4, 0, 4) };
            buttonFileCreateRepository.Click += buttonFileCreateRepository_Click;
            buttonFileUpdateRepository = new ImageButton { Name = "buttonFileUpdateRepository", Tag = "FileUpdateRepositoryProperties", Margin = new Thickness(0, 4, 0, 4) };
            buttonFileUpdateRepository.Click += buttonFileUpdateRepository_Click;
            panel.Children.Add(labelRepositoryManagementLabel);
            panel.Children.Add(buttonFileCreateRepository);
            panel.Children.Add(buttonFileUpdateRepository);
            Content = panel;
        }
    }
}
