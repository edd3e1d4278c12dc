/*
 * Builds the Seed page's element tree as a vertical stack of a title label and the new-from-seed
 * and save-to-seed buttons, each with a name in Tag; no click handlers are attached here.
 */
using System.Windows;
using System.Windows.Controls;
using Syrofen.Drawing.UI.Integration.WPF.Controls;

namespace Syrofen.Drawing.UI.Integration.Controls
{
    /// <summary>
    /// Written by hand in place of the markup compiler's output (no .xaml is compiled here): the
    /// element tree of WPFSeedRibbonBackstageUserControl.xaml.
    /// </summary>
    public partial class WPFSeedRibbonBackstageUserControl
    {
        internal Label labelSeedLabel;
        internal ImageButton buttonFileNewFromSeed;
        internal ImageButton buttonFileSaveToSeed;

        public void InitializeComponent()
        {
            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            labelSeedLabel = new Label { Name = "labelSeedLabel", Tag = "Seed", FontSize = 16 };
            buttonFileNewFromSeed = new ImageButton { Name = "buttonFileNewFromSeed", Tag = "FileNewFromSeed", Margin = new Thickness(0, 4, 0, 4) };
            buttonFileSaveToSeed = new ImageButton { Name = "buttonFileSaveToSeed", Tag = "FileSaveToSeed", Margin = new Thickness(0, 4, 0, 4) };
            panel.Children.Add(labelSeedLabel);
            panel.Children.Add(buttonFileNewFromSeed);
            panel.Children.Add(buttonFileSaveToSeed);
            Content = panel;
        }
    }
}
