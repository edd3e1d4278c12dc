/*
 * Renders one rectangle of the drawing as a report image. The constructor only stores the
 * settings. GenerateSection takes the master report from args[1] and sizes the image from the page
 * width. It then asks the callback for the picture and loads it into a lazily created image
 * subreport. RegenerateSection repeats those steps, and Section hands that same subreport to the
 * report.
 */
using System;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;

namespace Syrofen.Drawing.Control.Reports
{
    /// <summary>
    /// A map view section of an XML defined report: the part of the drawing inside the named
    /// view's bounds, drawn through the drawing's metafile callback on one page, sized as a share
    /// of the page width and aligned on it. Its caller is DrawingReportSectionFactory.
    /// </summary>
    public class XMLMapViewReportSection : ReportSectionBase
    {
        /// <summary>
        /// Created on first use of Subreport and then kept, so every regeneration writes into the
        /// same image control.
        /// </summary>
        private XtraImageReport m_subreport;

        public XMLMapViewReportSection(string name, string label, IGraphicalProject graphicalProject, IReportGenerator generator, int scenarioID,
            double lowerLeftX, double lowerLeftY, double upperRightX, double upperRightY, double widthOfPageFactor, int timeStepIndex,
            GetMetafileFromBoundsCallback getMetafileFromBoundsCallback, ReportTextAlignment alignment, int symbologyDefinitionID, bool useBorder)
            : base(name, label, generator)
        {
            GraphicalProject = graphicalProject;
            ScenarioID = scenarioID;
            LowerLeftX = lowerLeftX;
            LowerLeftY = lowerLeftY;
            UpperRightX = upperRightX;
            UpperRightY = upperRightY;
            WidthOfPageFactor = widthOfPageFactor;
            TimeStepIndex = timeStepIndex;
            GetMetafileFromBoundsCallback = getMetafileFromBoundsCallback;
            Alignment = alignment;
            SymbologyDefinitionID = symbologyDefinitionID;
            UseBorder = useBorder;
            SupportsRegeneration = true;
        }

        public override bool GenerateSection(params object[] args)
        {
            // args[1] must be the master XtraReport; with fewer than two arguments, or another
            // type there, this line throws.
            MasterReport = (XtraReport)args[1];

            int pageWidth = XtraReportLibrary.GetPageWidth(MasterReport);
            // Truncated to whole report units: a factor of 0.5 on a 750-wide page gives 375.
            int imageWidth = (int)(WidthOfPageFactor * pageWidth);
            double boundsWidth = Math.Abs(UpperRightX - LowerLeftX);
            double boundsHeight = Math.Abs(UpperRightY - LowerLeftY);
            // The image keeps the view's aspect ratio; a view with no width is drawn square.
            double aspectRatio = boundsWidth > 0 ? boundsHeight / boundsWidth : 1.0;
            // Continuing the example, bounds 200 wide and 100 high give a ratio of 0.5 and a
            // height of 187 (187.5 truncated).
            int imageHeight = (int)(imageWidth * aspectRatio);

            // The report measures in hundredths of an inch; the callback takes the page size in
            // inches, and draws the whole view scaled to fit it, on one page.
            SizeF sizeInInches = new SizeF(imageWidth / 100f, Math.Max(imageHeight, 1) / 100f);
            NetworkImage[] images = GetMetafileFromBoundsCallback(LowerLeftX, LowerLeftY, UpperRightX, UpperRightY, null, sizeInInches, true, false);
            // Only the first returned image is used; with none, the section reports failure and
            // the image control keeps whatever it held before.
            if (images == null || images.Length == 0)
                return false;

            Subreport.xrImage.Image = images[0].Image;
            // ZoomImage fits the metafile inside the width and height set below while keeping its
            // proportions, which matters once the height is capped further down.
            Subreport.xrImage.Sizing = ImageSizeMode.ZoomImage;
            Subreport.xrImage.Width = imageWidth;
            Subreport.xrImage.Height = imageHeight;

            // Left alignment sets no position, so the image keeps the control's existing Left.
            if (Alignment == ReportTextAlignment.Center)
            {
                // Each half is truncated separately: 375 − 187 gives a left edge of 188 for a
                // 375-wide image on a 750-wide page.
                Subreport.xrImage.Left = (int)(pageWidth * 0.5) - (int)(imageWidth * 0.5);
            }
            else if (Alignment == ReportTextAlignment.Right)
            {
                // Puts the image's right edge at the page width; a factor above 1 makes the image
                // wider than the page and Left negative.
                Subreport.xrImage.Left = pageWidth - imageWidth;
            }

            if (UseBorder)
            {
                Subreport.xrImage.Borders = BorderSide.All;
                Subreport.xrImage.BorderWidth = 1;
            }

            // The image stays within the print area (the page without its header and footer).
            int maxAcceptableImageHeight = XtraReportLibrary.GetPageHeight(MasterReport);
            if (Subreport.xrImage.Height > maxAcceptableImageHeight)
            {
                // Only the height shrinks here; the width stays, so ZoomImage draws the picture
                // narrower inside the box.
                float[] headerFooter = XtraReportLibrary.GetHeaderFooterHeights(MasterReport);
                // A third of the combined header and footer heights is taken off: heights of 90
                // and 60 give 50, so the image height becomes the page height minus 50.
                int adjustment = Convert.ToInt32((headerFooter[0] + headerFooter[1]) / 3);
                Subreport.xrImage.Height = maxAcceptableImageHeight - adjustment;
            }
            return true;
        }

        public override bool RegenerateSection(params object[] args)
        {
            return GenerateSection(args);
        }

        public override bool IsValid
        {
            // GenerateSection invokes the callback without a null check, so the section can only
            // generate when this is true.
            get { return GetMetafileFromBoundsCallback != null; }
        }

        public override object Section
        {
            get { return Subreport; }
        }

        public IGraphicalProject GraphicalProject { get; private set; }
        public int ScenarioID { get; private set; }
        public double LowerLeftX { get; private set; }
        public double LowerLeftY { get; private set; }
        public double UpperRightX { get; private set; }
        public double UpperRightY { get; private set; }
        public double WidthOfPageFactor { get; private set; }
        public int TimeStepIndex { get; private set; }
        public int SymbologyDefinitionID { get; private set; }
        public ReportTextAlignment Alignment { get; private set; }
        public bool UseBorder { get; private set; }

        private GetMetafileFromBoundsCallback GetMetafileFromBoundsCallback { get; set; }

        private XtraReport MasterReport { get; set; }

        private XtraImageReport Subreport
        {
            get
            {
                if (m_subreport == null)
                {
                    m_subreport = new XtraImageReport();
                }
                return m_subreport;
            }
        }
    }
}
