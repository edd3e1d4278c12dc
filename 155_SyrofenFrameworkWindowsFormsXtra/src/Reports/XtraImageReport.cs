using DevExpress.XtraReports.UI;
using System.Drawing;
using DevExpress.XtraPrinting;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Reports
{
    /// <summary>
    /// Basic report containing a XRPictureBox.
    /// </summary>
    public class XtraImageReport : DevExpress.XtraReports.UI.XtraReport
    {
        private DevExpress.XtraReports.UI.DetailBand Detail;

        /// <summary>
        /// Image inside of the report.
        /// </summary>
        public DevExpress.XtraReports.UI.XRPictureBox xrImage;

        private System.ComponentModel.Container components;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public XtraImageReport()
        {
            // The caller supplies the picture through xrImage; ZoomImage fits it into the 650x100
            // box keeping its aspect ratio, so a tall image leaves blank space at the sides.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Runs even when disposing is false, so the base report always releases its own
            // resources.
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.xrImage = new DevExpress.XtraReports.UI.XRPictureBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
																																								this.xrImage});
            this.Detail.Name = "Detail";
            // 
            // xrImage
            //
            this.xrImage.CloneImage = true;
            this.xrImage.Location = new System.Drawing.Point(0, 0);
            this.xrImage.Name = "xrImage";
            this.xrImage.Size = new System.Drawing.Size(650, 100);
            this.xrImage.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            // 
            // XtraImageReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
																																 this.Detail});
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
        #endregion
    }
}
