/*
 * Puts one image into an XtraImageReport subreport and sizes it against the master report's page.
 * When fit-to-page is off, the image keeps its natural size. When it is on, the image spans the
 * page width. It also loses height to leave room for the header and footer when it is taller than
 * the page or when enlarging is requested. GenerateSection and RegenerateSection size the image
 * the same way; only GenerateSection sets AutoSize.
 */
using System;
using System.Drawing;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
    public class XtraReportImageSection : ReportSectionBase
    {
        #region Fields (5) 

        /// <summary>
        /// Created on first access through Subreport, and returned to callers as Section.
        /// </summary>
        private XtraImageReport m_subreport;
        private Image m_image;
        private bool m_boolFitToPage;
        private bool m_boolIncreaseImageSizeToFitPageIfApplicable;
        private XtraReport m_masterReport;
        /// <summary>
        /// Zero, so subtracting it leaves the image's pixel height unchanged.
        /// </summary>
        private const int ADJUSTMENT = 0;

        #endregion Fields 

        #region Constructors (2) 

        public XtraReportImageSection(string name, string label, IReportGenerator generator, Image image, bool fitToPage)
            : this(name, label, generator, image, fitToPage, false)
        {
        }

        public XtraReportImageSection(string name, string label, IReportGenerator generator, Image image, bool fitToPage, bool increaseImageSizeToFitPageIfApplicable)
            : base(name, label, generator)
        {
            m_image = image;
            m_boolFitToPage = fitToPage;
            m_boolIncreaseImageSizeToFitPageIfApplicable = increaseImageSizeToFitPageIfApplicable;

            SupportsRegeneration = true;
        }

        #endregion Constructors 

        #region Properties (6) 

        /// <summary>
        /// Always valid, since the image is passed in instead of loaded from a file.
        /// </summary>
        public override bool IsValid
        {
            get 
            {
                return true;
            }
        }

        public override object Section
        {
            get 
            { 
                return Subreport;
            }
        }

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

        private Image Image
        {
            get
            {
                return m_image;
            }
        }

        private bool FitToPage
        {
            get
            {
                return m_boolFitToPage;
            }
        }

        private bool IncreaseImageSizeToFitPageIfApplicable
        {
            get
            {
                return m_boolIncreaseImageSizeToFitPageIfApplicable;
            }
        }

        private XtraReport MasterReport
        {
            get
            {
                return m_masterReport;
            }
        }

        #endregion Properties 

        #region Methods (2) 

        public override bool GenerateSection(params object[] args)
        {
            // args[1] must be the master report; it supplies the page and the header and footer
            // sizes. args[0] is not read here.
            m_masterReport = (XtraReport)args[1];
            Subreport.xrImage.Image = Image;

            if (FitToPage)
            {
                float[] heights = XtraReportLibrary.GetHeaderFooterHeights(MasterReport);
                
                //---------------------------------------------------
                // Take up the full page width and adjust the height to fit the image.
                //---------------------------------------------------
                Subreport.xrImage.Width = XtraReportLibrary.GetPageWidth(MasterReport);
                Subreport.xrImage.Height = Image.Height - ADJUSTMENT;

                // Shrinks an image taller than the page, or enlarges any image when the flag is
                // set. One third of the header plus footer height is taken off. With a header of
                // 60, a footer of 30 and a page height of 1000, the height becomes 970.
                if (IncreaseImageSizeToFitPageIfApplicable || Subreport.xrImage.Height > XtraReportLibrary.GetPageHeight(MasterReport))
                {
                    int adjustment = Convert.ToInt32((heights[0] + heights[1]) / 3);
                    Subreport.xrImage.Height = (XtraReportLibrary.GetPageHeight(MasterReport) - adjustment);
                }

                Subreport.xrImage.Sizing = ImageSizeMode.ZoomImage;
            }
            else
            {
                // Without fitting, the control takes the image's own size.
                Subreport.xrImage.Sizing = ImageSizeMode.AutoSize;
            }

            return true;
        }

        public override bool RegenerateSection(params object[] args)
        {
            // Repeats the fit-to-page sizing against the master report passed in now, so a changed
            // page size is picked up.
            m_masterReport = (XtraReport)args[1];
            Subreport.xrImage.Image = Image;

            // When not fitting, Sizing keeps whatever GenerateSection set earlier.
            if (FitToPage)
            {
                float[] heights = XtraReportLibrary.GetHeaderFooterHeights(MasterReport);

                //---------------------------------------------------
                // Take up the full page width and adjust the height to fit the image.
                //---------------------------------------------------
                Subreport.xrImage.Width = XtraReportLibrary.GetPageWidth(MasterReport);
                Subreport.xrImage.Height = Image.Height - ADJUSTMENT;

                if (IncreaseImageSizeToFitPageIfApplicable || Subreport.xrImage.Height > XtraReportLibrary.GetPageHeight(MasterReport))
                {
                    int adjustment = Convert.ToInt32((heights[0] + heights[1]) / 3);
                    Subreport.xrImage.Height = (XtraReportLibrary.GetPageHeight(MasterReport) - adjustment);
                }

                Subreport.xrImage.Sizing = ImageSizeMode.ZoomImage;
            }

            return true;
        }

        #endregion Methods 
    }
}
