/*
 * Builds the Print page's element tree as a vertical stack: a title label, preview and print
 * buttons, a group of two radio buttons, and a group holding the page setup button. The radio
 * buttons share the group name PrintScale, so checking one clears the other.
 */
using System.Windows;
using System.Windows.Controls;
using Syrofen.Drawing.UI.Integration.WPF.Controls;

namespace Syrofen.Drawing.UI.Integration.Controls
{
    /// <summary>
    /// Written by hand in place of the markup compiler's output (no .xaml is compiled here): the
    /// element tree of WPFPrintRibbonBackstageUserControl.xaml.
    /// </summary>
    public partial class WPFPrintRibbonBackstageUserControl
    {
        internal Label labelPrint;
        internal ImageButton buttonFilePrintPreview;
        internal ImageButton buttonFilePrint;
        internal GroupBox groupHeaderUserControlSettings;
        internal RadioButton radioButtonFitToPage;
        internal RadioButton radioButtonScaled;
        internal GroupBox groupHeaderControl;
        internal ImageButton buttonFilePrintSetup;

        public void InitializeComponent()
        {
            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            labelPrint = new Label { Name = "labelPrint", Tag = "Print", FontSize = 16 };
            buttonFilePrintPreview = new ImageButton { Name = "buttonFilePrintPreview", Tag = "FilePrintPreview", Margin = new Thickness(0, 4, 0, 4) };
            buttonFilePrint = new ImageButton { Name = "buttonFilePrint", Tag = "FilePrint", Margin = new Thickness(0, 4, 0, 4) };
            radioButtonFitToPage = new RadioButton { Name = "radioButtonFitToPage", GroupName = "PrintScale", Margin = new Thickness(0, 2, 0, 2) };
            radioButtonScaled = new RadioButton { Name = "radioButtonScaled", GroupName = "PrintScale", Margin = new Thickness(0, 2, 0, 2) };
            StackPanel scale = new StackPanel { Margin = new Thickness(4) };
            scale.Children.Add(radioButtonFitToPage);
            scale.Children.Add(radioButtonScaled);
            groupHeaderUserControlSettings = new GroupBox { Name = "groupHeaderUserControlSettings", Margin = new Thickness(0, 8, 0, 0), Content = scale };
            buttonFilePrintSetup = new ImageButton { Name = "buttonFilePrintSetup", Tag = "FilePrintSetup", Margin = new Thickness(0, 4, 0, 4) };
            StackPanel setup = new StackPanel { Margin = new Thickness(4) };
            setup.Children.Add(buttonFilePrintSetup);
            groupHeaderControl = new GroupBox { Name = "groupHeaderControl", Margin = new Thickness(0, 8, 0, 0), Content = setup };
            panel.Children.Add(labelPrint);
            panel.Children.Add(buttonFilePrintPreview);
            panel.Children.Add(buttonFilePrint);
            panel.Children.Add(groupHeaderUserControlSettings);
            panel.Children.Add(groupHeaderControl);
            Content = panel;
        }
    }
}
