/*
 * Fills an XtraImageReport subreport with an image produced on demand by a
 * GenerateDynamicImageCallback and sized from the master report's page. Both GenerateSection and
 * RegenerateSection take the master report from args[1] and rerun GenerateDynamicImage. That
 * method works out the available width and height, asks the callback for an image at that size
 * divided by 100, and then sizes the image control. The subreport is created once and kept, so its
 * image control carries its height from one generation into the next.
 */
using System;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;

using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
	public class XtraReportDynamicImageSection : ReportSectionBase
	{
		private XtraImageReport m_subreport;
		private GenerateDynamicImageCallback m_getDynamicImageCallback;
		private bool m_boolFitToPage;
		private bool m_boolIncreaseImageSizeToFitPageIfApplicable;
		private XtraReport m_masterReport;
		private const int ADJUSTMENT = 0;

		
		#region Properties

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

		private GenerateDynamicImageCallback DynamicImageCallback
		{
			get { return m_getDynamicImageCallback; }
		}


		private bool FitToPage
		{
			get { return m_boolFitToPage; }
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
		#endregion  //Properties
		
		
		#region Methods

		public XtraReportDynamicImageSection(String  name, String label, IReportGenerator generator, GenerateDynamicImageCallback generateDynamicImageCallback, bool fitToPage) : this(name, label, generator, generateDynamicImageCallback, fitToPage, false)
		{
		}
		
		public XtraReportDynamicImageSection(String  name, String label, IReportGenerator generator, GenerateDynamicImageCallback generateDynamicImageCallback, bool fitToPage, bool increaseImageSizeToFitPageIfApplicable) : base(name, label, generator)
		{
			m_getDynamicImageCallback = generateDynamicImageCallback;
			m_boolFitToPage = fitToPage;
			m_boolIncreaseImageSizeToFitPageIfApplicable = increaseImageSizeToFitPageIfApplicable;
            SupportsRegeneration = true;
		}
		

		public override bool GenerateSection(params object[] args)
		{
			m_masterReport = (XtraReport)args[1];
			GenerateDynamicImage();
			return true;
		}

		public override bool RegenerateSection(params object[] args)
		{
			m_masterReport = (XtraReport)args[1];
			GenerateDynamicImage();
			return true;
		}


		public override bool IsValid
		{
			get { return true; }
		}

		public override Object Section
		{
			get
			{
				return Subreport;
			}
		}


		private void GenerateDynamicImage()
		{
			float pageWidth = XtraReportLibrary.GetPageWidth(MasterReport) - 10;  //10 = Left and Right margins of 5
			float pageHeight = XtraReportLibrary.GetPageHeight(MasterReport) - 10; //10 = Top and bottom margins of 5 each

			//Work around to factor out header/footer sizing
			float[] headerFooter = XtraReportLibrary.GetHeaderFooterHeights(MasterReport);
			
			// The picture height also loses the header and footer heights. For example, a page of
			// 1010 by 1010 with a header of 60 and a footer of 30 gives 1000 wide and 910 high,
			// passed to the callback as 10 by 9.1.
			float picturewidth = pageWidth;
			float pictureheight = pageHeight - headerFooter[0] - headerFooter[1];
            
            float width = picturewidth / 100;
			float height = pictureheight / 100;  //Graphs are sensitive about having some minimal distance between tick marks
			

			Image image;
			int adjustment;
			if (FitToPage)
			{
				// This test reads the image height left by the previous generation, or the
				// control's initial height on the first one. When it applies, the picture height
				// becomes the page height minus a third of the header and footer heights and minus
				// 10: 1010 - 30 - 10 = 970 in the example.
				if (IncreaseImageSizeToFitPageIfApplicable || Subreport.xrImage.Height > XtraReportLibrary.GetPageHeight(MasterReport))
				{
					adjustment = Convert.ToInt32((headerFooter[0] + headerFooter[1]) / 3);
					pictureheight = XtraReportLibrary.GetPageHeight(MasterReport) - adjustment - 10;
					height = pictureheight / 100;
				}
			}

			image = DynamicImageCallback(new SizeF(width, height), FitToPage, Subreport.Landscape);
			Subreport.xrImage.Image = image;

			if (FitToPage)
			{
				// With FitToPage the image fills the computed box and is zoomed into it; otherwise
				// the control sizes itself to the image.
				Subreport.xrImage.CloneImage = false;
                Subreport.xrImage.Width = Convert.ToInt32(pageWidth);
				Subreport.xrImage.Height = Convert.ToInt32(pictureheight);
				
				// Here the check sees the height just assigned, so a picture height above the page
				// height is also cut back to the same capped value.
				if (IncreaseImageSizeToFitPageIfApplicable || Subreport.xrImage.Height > XtraReportLibrary.GetPageHeight(MasterReport))
				{
					adjustment = Convert.ToInt32((headerFooter[0] + headerFooter[1]) / 3);
					Subreport.xrImage.Height = XtraReportLibrary.GetPageHeight(MasterReport) - adjustment - 10;
				}
				
				Subreport.xrImage.Sizing = ImageSizeMode.ZoomImage;
			}
			else
			{
				Subreport.xrImage.Sizing = ImageSizeMode.AutoSize;
			}
		}
		#endregion  //Methods
	}
}
