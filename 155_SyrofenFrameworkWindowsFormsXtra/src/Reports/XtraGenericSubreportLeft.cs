/*
 * Lays out a single-table form of the generic subreport: the Detail band holds only the left row
 * of label, value and unit-label cells, and the Category header has no right-hand label. Detail is
 * 25 high and keeps together with its detail reports rather than on its own, and the header is not
 * kept together. The constructor builds everything through InitializeComponent, with layout taken
 * from the class's resources.
 */
using System.ComponentModel;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Reports
{
	public class XtraGenericSubreportLeft : DevExpress.XtraReports.UI.XtraReport
	{
		public DevExpress.XtraReports.UI.DetailBand Detail;
		private DevExpress.XtraReports.UI.XRTableRow xrTableRow1;
		public DevExpress.XtraReports.UI.XRTableCell xrLeftTableCellLabel;
		public DevExpress.XtraReports.UI.XRTableCell xrLeftTableCellValue;
		public DevExpress.XtraReports.UI.XRTableCell xrLeftTableCellUnitLabel;
		public DevExpress.XtraReports.UI.XRTable xrLeftTable;
		public DevExpress.XtraReports.UI.GroupHeaderBand Category;
		public DevExpress.XtraReports.UI.XRLabel xrLabelCategory;
		public DevExpress.XtraReports.UI.GroupFooterBand CategoryFooter;
		public DevExpress.XtraReports.UI.XRLine xrBorder;
		public DevExpress.XtraReports.UI.XRLine xrLineCategoryBottom;
		public DevExpress.XtraReports.UI.XRLine xrLineCategoryTop;
		private System.ComponentModel.Container components = null;

		public XtraGenericSubreportLeft()
		{
			//
			// Required for Designer support
			//
			InitializeComponent();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The null check skips disposal when no container was created.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XtraGenericSubreportLeft));
			this.Detail = new DevExpress.XtraReports.UI.DetailBand();
			this.xrLeftTable = new DevExpress.XtraReports.UI.XRTable();
			this.xrTableRow1 = new DevExpress.XtraReports.UI.XRTableRow();
			this.xrLeftTableCellLabel = new DevExpress.XtraReports.UI.XRTableCell();
			this.xrLeftTableCellValue = new DevExpress.XtraReports.UI.XRTableCell();
			this.xrLeftTableCellUnitLabel = new DevExpress.XtraReports.UI.XRTableCell();
			this.Category = new DevExpress.XtraReports.UI.GroupHeaderBand();
			this.xrLineCategoryBottom = new DevExpress.XtraReports.UI.XRLine();
			this.xrLineCategoryTop = new DevExpress.XtraReports.UI.XRLine();
			this.xrLabelCategory = new DevExpress.XtraReports.UI.XRLabel();
			this.CategoryFooter = new DevExpress.XtraReports.UI.GroupFooterBand();
			this.xrBorder = new DevExpress.XtraReports.UI.XRLine();
			((System.ComponentModel.ISupportInitialize)(this.xrLeftTable)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// Detail
			// 
			this.Detail.Borders = DevExpress.XtraPrinting.BorderSide.None;
			this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
																						this.xrLeftTable});
			resources.ApplyResources(this.Detail, "Detail");
			this.Detail.Height = 25;
			this.Detail.KeepTogetherWithDetailReports = true;
			this.Detail.MultiColumn.Mode = DevExpress.XtraReports.UI.MultiColumnMode.UseColumnCount;
			this.Detail.Name = "Detail";
			this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
			this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// xrLeftTable
			// 
			resources.ApplyResources(this.xrLeftTable, "xrLeftTable");
			this.xrLeftTable.Borders = DevExpress.XtraPrinting.BorderSide.None;
			this.xrLeftTable.BorderWidth = 1;
			this.xrLeftTable.Name = "xrLeftTable";
			this.xrLeftTable.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
			this.xrLeftTable.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
																						 this.xrTableRow1});
			this.xrLeftTable.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			// 
			// xrTableRow1
			// 
			this.xrTableRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
																							 this.xrLeftTableCellLabel,
																							 this.xrLeftTableCellValue,
																							 this.xrLeftTableCellUnitLabel});
			this.xrTableRow1.Name = "xrTableRow1";
			this.xrTableRow1.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
			resources.ApplyResources(this.xrTableRow1, "xrTableRow1");
			this.xrTableRow1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// xrLeftTableCellLabel
			// 
			this.xrLeftTableCellLabel.CanShrink = true;
			resources.ApplyResources(this.xrLeftTableCellLabel, "xrLeftTableCellLabel");
			this.xrLeftTableCellLabel.Multiline = true;
			this.xrLeftTableCellLabel.Name = "xrLeftTableCellLabel";
			this.xrLeftTableCellLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrLeftTableCellLabel.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// xrLeftTableCellValue
			// 
			this.xrLeftTableCellValue.CanShrink = true;
			resources.ApplyResources(this.xrLeftTableCellValue, "xrLeftTableCellValue");
			this.xrLeftTableCellValue.Multiline = true;
			this.xrLeftTableCellValue.Name = "xrLeftTableCellValue";
			this.xrLeftTableCellValue.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrLeftTableCellValue.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			// 
			// xrLeftTableCellUnitLabel
			// 
			this.xrLeftTableCellUnitLabel.CanShrink = true;
			resources.ApplyResources(this.xrLeftTableCellUnitLabel, "xrLeftTableCellUnitLabel");
			this.xrLeftTableCellUnitLabel.Multiline = true;
			this.xrLeftTableCellUnitLabel.Name = "xrLeftTableCellUnitLabel";
			this.xrLeftTableCellUnitLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrLeftTableCellUnitLabel.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// Category
			// 
			this.Category.Borders = DevExpress.XtraPrinting.BorderSide.None;
			this.Category.BorderWidth = 1;
			this.Category.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
																						  this.xrLineCategoryBottom,
																						  this.xrLineCategoryTop,
																						  this.xrLabelCategory});
			resources.ApplyResources(this.Category, "Category");
			this.Category.Height = 40;
			this.Category.Name = "Category";
			this.Category.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
			this.Category.RepeatEveryPage = true;
			this.Category.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			// 
			// xrLineCategoryBottom
			// 
			this.xrLineCategoryBottom.Borders = DevExpress.XtraPrinting.BorderSide.None;
			resources.ApplyResources(this.xrLineCategoryBottom, "xrLineCategoryBottom");
			this.xrLineCategoryBottom.Name = "xrLineCategoryBottom";
			this.xrLineCategoryBottom.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
			// 
			// xrLineCategoryTop
			// 
			this.xrLineCategoryTop.Borders = DevExpress.XtraPrinting.BorderSide.None;
			this.xrLineCategoryTop.LineWidth = 2;
			resources.ApplyResources(this.xrLineCategoryTop, "xrLineCategoryTop");
			this.xrLineCategoryTop.Name = "xrLineCategoryTop";
			this.xrLineCategoryTop.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
			// 
			// xrLabelCategory
			// 
			this.xrLabelCategory.Borders = DevExpress.XtraPrinting.BorderSide.None;
			this.xrLabelCategory.CanShrink = true;
			resources.ApplyResources(this.xrLabelCategory, "xrLabelCategory");
			this.xrLabelCategory.Multiline = true;
			this.xrLabelCategory.Name = "xrLabelCategory";
			this.xrLabelCategory.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrLabelCategory.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			// 
			// CategoryFooter
			// 
			this.CategoryFooter.Borders = DevExpress.XtraPrinting.BorderSide.None;
			this.CategoryFooter.BorderWidth = 1;
			this.CategoryFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
																							 this.xrBorder});
			this.CategoryFooter.Height = 10;
			this.CategoryFooter.KeepTogether = true;
			this.CategoryFooter.Name = "CategoryFooter";
			this.CategoryFooter.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
			this.CategoryFooter.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// xrBorder
			// 
			this.xrBorder.Borders = DevExpress.XtraPrinting.BorderSide.None;
			this.xrBorder.LineWidth = 2;
			resources.ApplyResources(this.xrBorder, "xrBorder");
			this.xrBorder.Name = "xrBorder";
			this.xrBorder.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
			// 
			// XtraGenericSubreportLeft
			// 
			this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
																		 this.Detail,
																		 this.Category,
																		 this.CategoryFooter});
			this.Margins = new System.Drawing.Printing.Margins(100, 104, 100, 100);
			this.PageHeight = 1169;
			this.PageWidth = 827;
			this.PaperKind = System.Drawing.Printing.PaperKind.A4;
			this.Version = "8.3";
			((System.ComponentModel.ISupportInitialize)(this.xrLeftTable)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion
	}
}
