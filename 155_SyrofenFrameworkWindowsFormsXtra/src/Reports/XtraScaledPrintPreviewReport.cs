/*
 * Builds a preview report whose detail band shows one centered picture between fixed header and
 * footer bands. When built with the flag set, it also adds a group footer that repeats on every
 * page and holds a two-cell table with a small logo image and a localized notice. The flag must be
 * stored before InitializeComponent runs, because that method calls AddImageFooter, which reads
 * it.
 */
#region Using Directives

using System.Drawing;
using System.ComponentModel;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using Syrofen.Support.Support;

using Syrofen.Framework.Windows.Forms.XtraReports;

#endregion

namespace Syrofen.Framework.Windows.Forms.XtraReports.Reports
{
	/// <summary>
	/// Summary description for XtraScaledPrintPreviewReport.
	/// </summary>
	public class XtraScaledPrintPreviewReport : DevExpress.XtraReports.UI.XtraReport
	{
		public DevExpress.XtraReports.UI.DetailBand Detail;
		public DevExpress.XtraReports.UI.PageHeaderBand Header;
		public DevExpress.XtraReports.UI.PageFooterBand Footer;
		public DevExpress.XtraReports.UI.XRPictureBox xrScaledPreview;
		public DevExpress.XtraReports.UI.XRTable bingLogoTable;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private bool m_bingmapsVisible;

		public XtraScaledPrintPreviewReport()
		{
			InitializeComponent();
		}

		public XtraScaledPrintPreviewReport(bool bingmapsVisible)
		{
			m_bingmapsVisible = bingmapsVisible;
			//
			// Required for Windows Form designer support
			//
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.xrScaledPreview = new DevExpress.XtraReports.UI.XRPictureBox();
            this.Header = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.Footer = new DevExpress.XtraReports.UI.PageFooterBand();
            this.bingLogoTable = new DevExpress.XtraReports.UI.XRTable();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrScaledPreview});
            this.Detail.KeepTogether = true;
            this.Detail.Name = "Detail";
            this.Detail.ParentStyleUsing.UseBorders = false;
            // 
            // xrScaledPreview
            // 
            this.xrScaledPreview.Location = new System.Drawing.Point(0, 0);
            this.xrScaledPreview.Name = "xrScaledPreview";
            this.xrScaledPreview.Size = new System.Drawing.Size(650, 100);
            this.xrScaledPreview.Sizing = DevExpress.XtraPrinting.ImageSizeMode.CenterImage;
            // 
            // Header
            // 
            this.Header.Height = 30;
            this.Header.Name = "Header";
            // 
            // Footer
            // 
            this.Footer.Height = 30;
            this.Footer.Name = "Footer";
            
            AddImageFooter();
            
            // 
            // XtraScaledPrintPreviewReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.Header,
            this.Footer});
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion

		private void AddImageFooter()
		{
			if(!m_bingmapsVisible)
			{
				return;
			}

			// Reads the 650-unit designer width, so xrScaledPreview must already be sized;
			// InitializeComponent calls this method only after doing so.
			int pageWidth = xrScaledPreview.Width;
			int rowHeight = 21;

			System.Drawing.Rectangle r = new System.Drawing.Rectangle(0, 0, pageWidth, rowHeight);
			int rowCount = 1;
			int columnCount = 2;

			bingLogoTable = XRTable.CreateTable(r, rowCount, columnCount);

			bingLogoTable.StylePriority.UseBorders = false;
			bingLogoTable.StylePriority.UseBorderWidth = false;
			bingLogoTable.StylePriority.UseFont = false;
			
			bingLogoTable.AnchorVertical = DevExpress.XtraReports.UI.VerticalAnchorStyles.None;
			
			XRTableRow row = bingLogoTable.Rows.FirstRow;
			
			XRTableCell cell = row.Cells[0];
			XRPictureBox box = new XRPictureBox();
			
			Image resource = (Bitmap)GraphicResourceManager.Current["bingsmallgraypng"];
			box.Image = resource;
			box.Sizing = ImageSizeMode.ZoomImage;
			// The box is the image plus the cell's padding on each side. For example, an 80×16
			// image with padding 2 all round gives an 84×20 box, and the cell width and table
			// height follow that size.
			box.Size = new System.Drawing.Size(resource.Width + cell.Padding.Left + cell.Padding.Right, resource.Height + cell.Padding.Top + cell.Padding.Bottom);
			cell.Width = box.Width;
			bingLogoTable.Height = box.Height;
			box.Location = new System.Drawing.Point(0,0);
			cell.Controls.Add(box);
			cell.StylePriority.UseFont = false;

			cell = row.Cells[1];
			cell.TextAlignment = TextAlignment.TopRight;
			cell.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			cell.Text = TextManager.Current["BingMapsCopyrightNotice"];
			cell.StylePriority.UseFont = false;

			// An existing group footer is reused and emptied; otherwise a new one is created. It
			// is added to Bands here, ahead of the Detail, Header and Footer bands that
			// InitializeComponent adds afterwards.
			GroupFooterBand footer = Bands[BandKind.GroupFooter] as GroupFooterBand;
			if (footer == null)
			{
				footer = new GroupFooterBand();
				this.Bands.Add(footer);
			}
			footer.Controls.Clear();
			
			footer.RepeatEveryPage = true;
			bingLogoTable.Width = xrScaledPreview.Width;
			footer.KeepTogether = true;
			// Leaves five units below the table, so a 20-high table gives a 25-high footer.
			footer.Height = bingLogoTable.Height + 5;
			footer.Controls.Add(bingLogoTable);
		}
	}
}
