/*
 * Defines a DevExpress report layout in which each detail row shows a bold, underlined
 * control-type line above a multiline description, placed between 30-unit page header and footer
 * bands.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Syrofen.Water.Forms.UserControls.Components.LogicalControls
{
    [SuppressMessage("Microsoft.Design", "CA1014:MarkAssembliesWithClsCompliant")]
    public class LogicalControlsXtraReport : XtraReport
    {

        /// <summary>
        /// Detail and the two labels are public so callers can fill or bind them. KeepTogether
        /// holds each 45-unit row on one page, and CanShrink lets a label collapse when its text is
        /// short.
        /// </summary>
        public DetailBand Detail;
        private PageHeaderBand Header;
        private PageFooterBand Footer;
        public XRLabel ControlTypeLabel;
        public XRLabel ControlDescriptionLabel;

        private Container components = null;

        public LogicalControlsXtraReport()
        {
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

        private void InitializeComponent()
        {
            Detail = new DetailBand();
            ControlDescriptionLabel = new XRLabel();
            ControlTypeLabel = new XRLabel();
            Header = new PageHeaderBand();
            Footer = new PageFooterBand();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            //
            // Detail
            //
            Detail.Controls.AddRange(new XRControl[] {
                                                          ControlDescriptionLabel,
                                                          ControlTypeLabel});
            Detail.Height = 45;
            Detail.KeepTogether = true;
            Detail.Name = "Detail";
            Detail.Padding = new PaddingInfo(5, 0, 0, 0, 100F);
            //
            // ControlDescriptionLabel
            //
            ControlDescriptionLabel.CanShrink = true;
            ControlDescriptionLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ControlDescriptionLabel.KeepTogether = true;
            ControlDescriptionLabel.Location = new Point(0, 17);
            ControlDescriptionLabel.Multiline = true;
            ControlDescriptionLabel.Name = "ControlDescriptionLabel";
            ControlDescriptionLabel.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            ControlDescriptionLabel.ParentStyleUsing.UseFont = false;
            ControlDescriptionLabel.Size = new Size(650, 18);
            ControlDescriptionLabel.Text = "{\"P-10 Status = Open}";
            ControlDescriptionLabel.TextAlignment = TextAlignment.MiddleLeft;
            //
            // ControlTypeLabel
            //
            ControlTypeLabel.CanShrink = true;
            ControlTypeLabel.Font = new Font("Tahoma", 9F, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
            ControlTypeLabel.KeepTogether = true;
            ControlTypeLabel.Location = new Point(0, 0);
            ControlTypeLabel.Multiline = true;
            ControlTypeLabel.Name = "ControlTypeLabel";
            ControlTypeLabel.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            ControlTypeLabel.ParentStyleUsing.UseFont = false;
            ControlTypeLabel.Size = new Size(256, 17);
            ControlTypeLabel.Text = "[Logical/Simple] Control:  LC01";
            ControlTypeLabel.TextAlignment = TextAlignment.MiddleLeft;
            //
            // Header
            //
            Header.Height = 30;
            Header.Name = "Header";
            //
            // Footer
            //
            Footer.Height = 30;
            Footer.Name = "Footer";
            //
            // LogicalControlsXtraReport
            //
            Bands.AddRange(new Band[] {
                                          Detail,
                                          Header,
                                          Footer});
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
    }
}
