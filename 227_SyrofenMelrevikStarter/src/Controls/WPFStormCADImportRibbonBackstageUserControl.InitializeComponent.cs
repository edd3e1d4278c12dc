/*
 * Builds the import page in code: a vertical stack with an Import label above six image buttons,
 * each kept in its field for the rest of the class.
 */
using System.Windows.Controls;
using Syrofen.Drawing.UI.Integration.WPF.Controls;

namespace Syrofen.Melrevik.Starter.Controls
{
    /// <summary>
    /// Written by hand in place of the markup compiler's output (no .xaml is compiled here): the
    /// element tree of WPFStormCADImportRibbonBackstageUserControl.xaml.
    /// </summary>
    public partial class WPFStormCADImportRibbonBackstageUserControl
    {
        internal Label labelImport;
        internal ImageButton buttonFileImportDatabase;
        internal ImageButton buttonFileImportSubmodels;
        internal ImageButton buttonFileImportLandXML;
        internal ImageButton buttonFileImportMXDrainage;
        internal ImageButton buttonFileImportInRoads;
        internal ImageButton buttonFileImportFenleLix;

        /// <summary>
        /// The fields stay null until this runs; the buttons get no image, text or handler here.
        /// </summary>
        public void InitializeComponent()
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Vertical };
            labelImport = new Label { Name = "labelImport", Content = "Import" };
            panel.Children.Add(labelImport);
            buttonFileImportDatabase = new ImageButton { Name = "buttonFileImportDatabase" };
            panel.Children.Add(buttonFileImportDatabase);
            buttonFileImportSubmodels = new ImageButton { Name = "buttonFileImportSubmodels" };
            panel.Children.Add(buttonFileImportSubmodels);
            buttonFileImportLandXML = new ImageButton { Name = "buttonFileImportLandXML" };
            panel.Children.Add(buttonFileImportLandXML);
            buttonFileImportMXDrainage = new ImageButton { Name = "buttonFileImportMXDrainage" };
            panel.Children.Add(buttonFileImportMXDrainage);
            buttonFileImportInRoads = new ImageButton { Name = "buttonFileImportInRoads" };
            panel.Children.Add(buttonFileImportInRoads);
            buttonFileImportFenleLix = new ImageButton { Name = "buttonFileImportFenleLix" };
            panel.Children.Add(buttonFileImportFenleLix);
            Content = panel;
        }
    }
}
