/*
 * Builds the import backstage as one vertical stack: a heading label tagged Import, then eight
 * image buttons in display order. Each button is named as its field, tagged with a key string and
 * wired to its click handler, and the stack becomes the control's content.
 */
using System.Windows.Controls;
using Syrofen.Drawing.UI.Integration.WPF.Controls;

namespace Syrofen.StormSewerProduct.UI.Integration.Controls
{
    /// <summary>
    /// Written by hand in place of the markup compiler's output (no .xaml is compiled here): the
    /// element tree of WPFStormSewerImportRibbonBackstageUserControl.xaml.
    /// </summary>
    public partial class WPFStormSewerImportRibbonBackstageUserControl
    {
        internal Label labelImport;
        internal ImageButton buttonFileImportSWMMv5;
        internal ImageButton buttonFileImportLandXML;
        internal ImageButton buttonFileImportMXDrainage;
        internal ImageButton buttonFileImportFenleLix;
        internal ImageButton buttonFileImportSewerGEMSDatabase;
        internal ImageButton buttonFileImportSubmodels;
        internal ImageButton buttonFileImportBentleyWasteWater;
        internal ImageButton buttonFileImportInRoads;

        /// <summary>
        /// The label and button fields stay null until this method has run.
        /// </summary>
        public void InitializeComponent()
        {
            StackPanel panel = new StackPanel();
            labelImport = new Label { Name = "labelImport", Tag = "Import" };
            panel.Children.Add(labelImport);
            buttonFileImportSWMMv5 = new ImageButton { Name = "buttonFileImportSWMMv5", Tag = "FileImportSwmm5" };
            buttonFileImportSWMMv5.Click += buttonFileImportSWMMv5_Click;
            panel.Children.Add(buttonFileImportSWMMv5);
            buttonFileImportLandXML = new ImageButton { Name = "buttonFileImportLandXML", Tag = "FileImportLandXML" };
            buttonFileImportLandXML.Click += buttonFileImportLandXML_Click;
            panel.Children.Add(buttonFileImportLandXML);
            buttonFileImportMXDrainage = new ImageButton { Name = "buttonFileImportMXDrainage", Tag = "FileImportMXDrainage" };
            buttonFileImportMXDrainage.Click += buttonFileImportMXDrainage_Click;
            panel.Children.Add(buttonFileImportMXDrainage);
            buttonFileImportFenleLix = new ImageButton { Name = "buttonFileImportFenleLix", Tag = "FileImportFenleLix" };
            buttonFileImportFenleLix.Click += buttonFileImportFenleLix_Click;
            panel.Children.Add(buttonFileImportFenleLix);
            buttonFileImportSewerGEMSDatabase = new ImageButton { Name = "buttonFileImportSewerGEMSDatabase", Tag = "FileImportSGMDB" };
            buttonFileImportSewerGEMSDatabase.Click += buttonFileImportSewerGEMSDatabase_Click;
            panel.Children.Add(buttonFileImportSewerGEMSDatabase);
            buttonFileImportSubmodels = new ImageButton { Name = "buttonFileImportSubmodels", Tag = "FileImportSubmodel" };
            buttonFileImportSubmodels.Click += buttonFileImportSubmodels_Click;
            panel.Children.Add(buttonFileImportSubmodels);
            buttonFileImportBentleyWasteWater = new ImageButton { Name = "buttonFileImportBentleyWasteWater", Tag = "FileImportBentleyWasteWater" };
            buttonFileImportBentleyWasteWater.Click += buttonFileImportBentleyWasteWater_Click;
            panel.Children.Add(buttonFileImportBentleyWasteWater);
            buttonFileImportInRoads = new ImageButton { Name = "buttonFileImportInRoads", Tag = "FileImportInRoads" };
            buttonFileImportInRoads.Click += buttonFileImportInRoads_Click;
            panel.Children.Add(buttonFileImportInRoads);
            Content = panel;
        }
    }
}
