#region Using Directives

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

#endregion

namespace Syrofen.Framework.Windows.Forms.XtraReports.Reports
{
	public class XtraMasterSubsectionReport : XtraReport
	{


        #region Constructors (1) 

		public XtraMasterSubsectionReport()
		{
            InitializeComponent();
            Height = (int)xrLabelSubsection.Top;
		}

        #endregion Constructors 

        #region Fields (13) 

		private System.ComponentModel.IContainer components = null;

		private DetailBand Detail;

		private GroupHeaderBand SubsectionHeader;
		public XRTable xrTableSubsectionHeader;
		public XRTableCell xrLabelSubsection;
		public XRTableCell xrLabelLabel;
		public XRTableRow xrTableRowSubsection;
		public XRTableRow xrTableRowLabel;
          public XRTableRow xrTableRowScenario;
		public XRLabel xrLabelDummy;
        public XRTableCell xrLabelReturnEvent;
        public XRTableCell xrLabelStormEvent;
        public XRTableCell xrLabelScenario;
        #endregion Fields 

		
		#region Methods (2) 

		// Protected Methods (1) 

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// Private Methods (1) 

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Detail = new DevExpress.XtraReports.UI.DetailBand();
			this.SubsectionHeader = new DevExpress.XtraReports.UI.GroupHeaderBand();
			this.xrLabelDummy = new DevExpress.XtraReports.UI.XRLabel();
			this.xrTableSubsectionHeader = new DevExpress.XtraReports.UI.XRTable();
			this.xrTableRowSubsection = new DevExpress.XtraReports.UI.XRTableRow();
			this.xrLabelSubsection = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrLabelReturnEvent = new DevExpress.XtraReports.UI.XRTableCell();
			this.xrTableRowLabel = new DevExpress.XtraReports.UI.XRTableRow();
                this.xrTableRowScenario = new DevExpress.XtraReports.UI.XRTableRow();
			this.xrLabelLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrLabelStormEvent = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrLabelScenario = new DevExpress.XtraReports.UI.XRTableCell();
			((System.ComponentModel.ISupportInitialize)(this.xrTableSubsectionHeader)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// Detail
			// 
			this.Detail.Height = 7;
			this.Detail.Name = "Detail";
			this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// SubsectionHeader
			// 
			this.SubsectionHeader.Controls.Add(this.xrLabelDummy);
			this.SubsectionHeader.Controls.Add(this.xrTableSubsectionHeader);
			this.SubsectionHeader.Height = 43;
			this.SubsectionHeader.KeepTogether = true;
			this.SubsectionHeader.Name = "SubsectionHeader";
			this.SubsectionHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100);
			this.SubsectionHeader.RepeatEveryPage = true;
			this.SubsectionHeader.StylePriority.UsePadding = false;
			// 
			// xrLabelDummy
			// 
			this.xrLabelDummy.Location = new System.Drawing.Point(8, 0);
			this.xrLabelDummy.Name = "xrLabelDummy";
			this.xrLabelDummy.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 2, 0, 0, 100);
			this.xrLabelDummy.Size = new System.Drawing.Size(125, 19);
			this.xrLabelDummy.StylePriority.UsePadding = false;
			this.xrLabelDummy.Visible = false;
			// 
			// xrTableSubsectionHeader
			// 
			this.xrTableSubsectionHeader.Font = new System.Drawing.Font("Tahoma", 9.75F);
			this.xrTableSubsectionHeader.KeepTogether = true;
			this.xrTableSubsectionHeader.Location = new System.Drawing.Point(8, 0);
			this.xrTableSubsectionHeader.Name = "xrTableSubsectionHeader";
			this.xrTableSubsectionHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 0, 0, 0, 100);
			this.xrTableSubsectionHeader.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRowSubsection,
            this.xrTableRowLabel,
            this.xrTableRowScenario});
			this.xrTableSubsectionHeader.Size = new System.Drawing.Size(625, 38);
			this.xrTableSubsectionHeader.StylePriority.UseFont = false;
			this.xrTableSubsectionHeader.StylePriority.UsePadding = false;
			this.xrTableSubsectionHeader.StylePriority.UseTextAlignment = false;
			this.xrTableSubsectionHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			// 
			// xrTableRowSubsection
			// 
			this.xrTableRowSubsection.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrLabelSubsection, this.xrLabelReturnEvent});
			this.xrTableRowSubsection.Name = "xrTableRowSubsection";
			this.xrTableRowSubsection.Weight = 0.25333333333333335;
			// 
			// xrLabelSubsection
			// 
			this.xrLabelSubsection.CanShrink = true;
			this.xrLabelSubsection.Multiline = true;
			this.xrLabelSubsection.Name = "xrLabelSubsection";
			this.xrLabelSubsection.Text = "[Subsection]";
			this.xrLabelSubsection.Weight = 0.54767014218009477D;
            // 
            // xrLabelReturnEvent
            // 
            this.xrLabelReturnEvent.Name = "xrLabelReturnEvent";
            this.xrLabelReturnEvent.Text = "[Return Event]";
            this.xrLabelReturnEvent.Weight = 0.4523298578199051D;
			// 
			// xrTableRowLabel
			// 
			this.xrTableRowLabel.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrLabelLabel, this.xrLabelStormEvent});
			this.xrTableRowLabel.Name = "xrTableRowLabel";
			this.xrTableRowLabel.Weight = 0.25333333333333335;
                        // 
                        // xrTableRowScenario
                        // 
                        this.xrTableRowScenario.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrLabelScenario});
                        this.xrTableRowScenario.Name = "xrTableRowScenario";
                        this.xrTableRowScenario.Weight = 0.25333333333333335;

			// 
			// xrLabelLabel
			// 
			this.xrLabelLabel.CanShrink = true;
			this.xrLabelLabel.Multiline = true;
			this.xrLabelLabel.Name = "xrLabelLabel";
			this.xrLabelLabel.Text = "[Label]";
			this.xrLabelLabel.Weight = 0.54767014218009477D;
            // 
            // xrLabelStormEvent
            // 
            this.xrLabelStormEvent.Name = "xrLabelStormEvent";
            this.xrLabelStormEvent.Text = "[Storm Event]";
            this.xrLabelStormEvent.Weight = 0.45232985781990521D;
            // 
            // xrLabelScenario
            // 
            this.xrLabelScenario.Name = "xrLabelScenario";
            this.xrLabelScenario.Text = "[Scenario Label]";
            this.xrLabelScenario.Weight = 0.45232985781990521D;
			// 
			// XtraMasterSubsectionReport
			// 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.SubsectionHeader});
			this.Version = "8.3";
			((System.ComponentModel.ISupportInitialize)(this.xrTableSubsectionHeader)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}

		#endregion

        #endregion Methods 
	}
}
