/*
 * Subreport whose page header holds a one-row table: an 8-wide blank cell followed by a 617-wide
 * cell showing "[Table of Contents]". An empty detail band is 25 high, and the page is A4. The
 * table and label cell are public so callers can restyle them or change their text.
 */
namespace Syrofen.Framework.Windows.Forms.XtraReports.Reports {
    /// <summary>
    /// Table of contents subreport.
    /// </summary>
    public class XtraTOCSubreport : DevExpress.XtraReports.UI.XtraReport {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        public DevExpress.XtraReports.UI.XRTable tableOfContentsHeader;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow1;
        public DevExpress.XtraReports.UI.XRTableCell xrTableCellTableOfContents;
        private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellHeaderDummy1;

        /// <summary>
        /// Constructor.
        /// </summary>
        public XtraTOCSubreport() {
            InitializeComponent();
        }

        #region Windows Designer generated code
        protected override void Dispose( bool disposing ) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// The cell widths 8 and 617 add up to 625, the width of both the row and the table, so the
        /// cells fill the row exactly.
        /// </summary>
        private void InitializeComponent() {
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.tableOfContentsHeader = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCellHeaderDummy1 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellTableOfContents = new DevExpress.XtraReports.UI.XRTableCell();
            this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            ((System.ComponentModel.ISupportInitialize)(this.tableOfContentsHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Height = 25;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo( 0, 0, 0, 0, 100F );
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // tableOfContentsHeader
            // 
            this.tableOfContentsHeader.Location = new System.Drawing.Point( 0, 0 );
            this.tableOfContentsHeader.Name = "tableOfContentsHeader";
            this.tableOfContentsHeader.Rows.AddRange( new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRow1} );
            this.tableOfContentsHeader.Size = new System.Drawing.Size( 625, 25 );
            // 
            // xrTableRow1
            // 
            this.xrTableRow1.Cells.AddRange( new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCellHeaderDummy1,
            this.xrTableCellTableOfContents} );
            this.xrTableRow1.Name = "xrTableRow1";
            this.xrTableRow1.Size = new System.Drawing.Size( 625, 25 );
            // 
            // xrTableCellHeaderDummy1
            // 
            this.xrTableCellHeaderDummy1.Location = new System.Drawing.Point( 0, 0 );
            this.xrTableCellHeaderDummy1.Name = "xrTableCellHeaderDummy1";
            this.xrTableCellHeaderDummy1.Size = new System.Drawing.Size( 8, 25 );
            // 
            // xrTableCellTableOfContents
            // 
            this.xrTableCellTableOfContents.Location = new System.Drawing.Point( 8, 0 );
            this.xrTableCellTableOfContents.Name = "xrTableCellTableOfContents";
            this.xrTableCellTableOfContents.Size = new System.Drawing.Size( 617, 25 );
            this.xrTableCellTableOfContents.StylePriority.UseTextAlignment = false;
            this.xrTableCellTableOfContents.Text = "[Table of Contents]";
            this.xrTableCellTableOfContents.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange( new DevExpress.XtraReports.UI.XRControl[] {
            this.tableOfContentsHeader} );
            this.PageHeader.Height = 25;
            this.PageHeader.Name = "PageHeader";
            // 
            // XtraTOCSubreport
            // 
            this.Bands.AddRange( new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.PageHeader} );
            this.PageHeight = 1169;
            this.PageWidth = 827;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.Version = "8.3";
            ((System.ComponentModel.ISupportInitialize)(this.tableOfContentsHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
        #endregion
    }
}
