/*
 * Builds the export page in code: a vertical stack with an Export label above eight image buttons,
 * each stored in its field so the rest of the class can reach it.
 */
using System.Windows.Controls;
using Syrofen.Drawing.UI.Integration.WPF.Controls;

namespace Syrofen.Melrevik.Starter.Controls
{
    /// <summary>
    /// Written by hand in place of the markup compiler's output (no .xaml is compiled here): the
    /// element tree of WPFStormCADExportRibbonBackstageUserControl.xaml.
    /// </summary>
    public partial class WPFStormCADExportRibbonBackstageUserControl
    {
        internal Label labelExport;
        internal ImageButton buttonFileExportDXF;
        internal ImageButton buttonFileExportSubmodels;
        internal ImageButton buttonFileExportLandXML;
        internal ImageButton buttonFileExportInRoads;
        internal ImageButton buttonFileExportFenleLix;
        internal ImageButton buttonFileExportPublishIModel;
        internal ImageButton buttonFileExportPublishMapMobileIModel;
        internal ImageButton buttonFileExportToExcel;

        /// <summary>
        /// The fields stay null until this runs; no button gets an image, text or click handler
        /// here.
        /// </summary>
        public void InitializeComponent()
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Vertical };
            labelExport = new Label { Name = "labelExport", Content = "Export" };
            panel.Children.Add(labelExport);
            buttonFileExportDXF = new ImageButton { Name = "buttonFileExportDXF" };
            panel.Children.Add(buttonFileExportDXF);
            buttonFileExportSubmodels = new ImageButton { Name = "buttonFileExportSubmodels" };
            panel.Children.Add(buttonFileExportSubmodels);
            buttonFileExportLandXML = new ImageButton { Name = "buttonFileExportLandXML" };
            panel.Children.Add(buttonFileExportLandXML);
            buttonFileExportInRoads = new ImageButton { Name = "buttonFileExportInRoads" };
            panel.Children.Add(buttonFileExportInRoads);
            buttonFileExportFenleLix = new ImageButton { Name = "buttonFileExportFenleLix" };
            panel.Children.Add(buttonFileExportFenleLix);
            buttonFileExportPublishIModel = new ImageButton { Name = "buttonFileExportPublishIModel" };
            panel.Children.Add(buttonFileExportPublishIModel);
            buttonFileExportPublishMapMobileIModel = new ImageButton { Name = "buttonFileExportPublishMapMobileIModel" };
            panel.Children.Add(buttonFileExportPublishMapMobileIModel);
            buttonFileExportToExcel = new ImageButton { Name = "buttonFileExportToExcel" };
            panel.Children.Add(buttonFileExportToExcel);
            Content = panel;
        }
    }
}
