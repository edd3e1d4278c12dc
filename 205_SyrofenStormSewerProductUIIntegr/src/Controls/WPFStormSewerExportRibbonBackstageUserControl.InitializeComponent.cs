/*
 * Builds the export backstage as one vertical stack: a heading label tagged Export, then nine
 * image buttons in display order. Each button is named as its field, tagged with a key string and
 * wired to its click handler, and the stack becomes the control's content.
 */
using System.Windows.Controls;
using Syrofen.Drawing.UI.Integration.WPF.Controls;

namespace Syrofen.StormSewerProduct.UI.Integration.Controls
{
    /// <summary>
    /// Written by hand in place of the markup compiler's output (no .xaml is compiled here): the
    /// element tree of WPFStormSewerExportRibbonBackstageUserControl.xaml.
    /// </summary>
    public partial class WPFStormSewerExportRibbonBackstageUserControl
    {
        internal Label labelExport;
        internal ImageButton buttonFileExportDXF;
        internal ImageButton buttonFileExportSubmodels;
        internal ImageButton buttonFileExportSWMMv5;
        internal ImageButton buttonFileExportLandXML;
        internal ImageButton buttonFileExportInRoads;
        internal ImageButton buttonFileExportFenleLix;
        internal ImageButton buttonFileExportPublishIModel;
        internal ImageButton buttonFileExportPublishMapMobileIModel;
        internal ImageButton buttonFileExportToExcel;

        /// <summary>
        /// The label and button fields stay null until this method has run.
        /// </summary>
        public void InitializeComponent()
        {
            StackPanel panel = new StackPanel();
            labelExport = new Label { Name = "labelExport", Tag = "Export" };
            panel.Children.Add(labelExport);
            buttonFileExportDXF = new ImageButton { Name = "buttonFileExportDXF", Tag = "FileExportDXF" };
            buttonFileExportDXF.Click += buttonFileExportDXF_Click;
            panel.Children.Add(buttonFileExportDXF);
            buttonFileExportSubmodels = new ImageButton { Name = "buttonFileExportSubmodels", Tag = "FileExportSubmodel" };
            buttonFileExportSubmodels.Click += buttonFileExportSubmodels_Click;
            panel.Children.Add(buttonFileExportSubmodels);
            buttonFileExportSWMMv5 = new ImageButton { Name = "buttonFileExportSWMMv5", Tag = "FileExportSwmm5" };
            buttonFileExportSWMMv5.Click += buttonFileExportSWMMv5_Click;
            panel.Children.Add(buttonFileExportSWMMv5);
            buttonFileExportLandXML = new ImageButton { Name = "buttonFileExportLandXML", Tag = "FileExportLandXML" };
            buttonFileExportLandXML.Click += buttonFileExportLandXML_Click;
            panel.Children.Add(buttonFileExportLandXML);
            buttonFileExportInRoads = new ImageButton { Name = "buttonFileExportInRoads", Tag = "FileExportInRoads" };
            buttonFileExportInRoads.Click += buttonFileExportInRoads_Click;
            panel.Children.Add(buttonFileExportInRoads);
            buttonFileExportFenleLix = new ImageButton { Name = "buttonFileExportFenleLix", Tag = "FileExportFenleLix" };
            buttonFileExportFenleLix.Click += buttonFileExportFenleLix_Click;
            panel.Children.Add(buttonFileExportFenleLix);
            buttonFileExportPublishIModel = new ImageButton { Name = "buttonFileExportPublishIModel", Tag = "FileExportPublishIModel" };
            buttonFileExportPublishIModel.Click += buttonFileExportPublishIModel_Click;
            panel.Children.Add(buttonFileExportPublishIModel);
            buttonFileExportPublishMapMobileIModel = new ImageButton { Name = "buttonFileExportPublishMapMobileIModel", Tag = "FileExportPublishMapMobileIModel" };
            buttonFileExportPublishMapMobileIModel.Click += buttonFileExportPublishMapIModel_Click;
            panel.Children.Add(buttonFileExportPublishMapMobileIModel);
            buttonFileExportToExcel = new ImageButton { Name = "buttonFileExportToExcel", Tag = "FileExportToExcel" };
            buttonFileExportToExcel.Click += buttonFileExportTables_Click;
            panel.Children.Add(buttonFileExportToExcel);
            Content = panel;
        }
    }
}
