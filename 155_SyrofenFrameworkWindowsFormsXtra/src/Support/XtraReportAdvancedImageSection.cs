/*
 * Builds a report section that shows a fixed image in an XtraImageReport subreport, sized as a
 * fraction of the master report's page width with a given aspect ratio. The constructor only
 * stores the settings. GenerateSection reads the master report from args[1], then sizes, aligns
 * and borders the image control and caps its height against the page. The subreport is created
 * once and reused, so regeneration reruns the same layout on the same control.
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
	public class XtraReportAdvancedImageSection : ReportSectionBase
	{
		private XtraImageReport m_subreport;
		
		
		#region Properties

		private Image Image
		{
			get;
			set;
		}
		
		private double WidthOfPageFactor
		{
			get;
			set;
		}
		
		private ReportTextAlignment Alignment
		{
			get;
			set;
		}

		private int AspectRatioWidth { get; set; }
		private int AspectRatioHeight
		{
			get;
			set;
		}

		private bool UseBorder { get; set; }
		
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
		
		private XtraReport MasterReport { get; set; }
		
		#endregion  //Properties

		
		#region Methods
		
		public XtraReportAdvancedImageSection(String  name, String label, IReportGenerator generator, Image image, bool useBorder, double widthOfPageFactor, int aspectRatioWidth, int aspectRatioHeight, ReportTextAlignment alignment) : base(name, label, generator)
		{
			Image = image;
			UseBorder = useBorder;
			WidthOfPageFactor = widthOfPageFactor;
			AspectRatioWidth = aspectRatioWidth;
			AspectRatioHeight = aspectRatioHeight;
			Alignment = alignment;
		}
		

		public override bool GenerateSection(params object[] args)
		{
			MasterReport = (XtraReport)args[1];
			
			Subreport.xrImage.Image = Image;
			Subreport.xrImage.Sizing = ImageSizeMode.ZoomImage;
			
			int pageWidth = XtraReportLibrary.GetPageWidth(MasterReport);
			// Height follows width: with a page width of 750, a factor of 0.5, an aspect ratio
			// width of 4 and an aspect ratio height of 3, the image is 375 wide and 375 * 0.75 =
			// 281 high.
			double aspectRatio = (double)AspectRatioHeight/AspectRatioWidth;
			Subreport.xrImage.Width = (int)(WidthOfPageFactor * pageWidth);
			Subreport.xrImage.Height = (int)(Subreport.xrImage.Width * aspectRatio);
			
			// Center sets Left to half the page width minus half the image width (375 - 187 = 188
			// in the example above). Right puts the image's right edge at the page edge (750 - 375
			// = 375). Any other alignment leaves Left as it is.
			if (Alignment == ReportTextAlignment.Center)
			{
				int pageCenterPoint = (int)(pageWidth * 0.5);
				int xrImageCenterPoint = (int)(Subreport.xrImage.Width * 0.5);
				int imageLeftPosition = pageCenterPoint - xrImageCenterPoint;
				Subreport.xrImage.Left = imageLeftPosition;
			}
			else if (Alignment == ReportTextAlignment.Right)
			{
				Subreport.xrImage.Left = pageWidth - Subreport.xrImage.Width;
			}

			if (UseBorder)
			{
				Subreport.xrImage.Borders = BorderSide.All;
				Subreport.xrImage.BorderWidth = 1;
			}
			
			// Keep the image within the print area (page that doesn't include header or footer).  Calculate the max acceptable image height.
			int maxAcceptableImageHeight = XtraReportLibrary.GetPageHeight(MasterReport);
			// The capped height is not the full page height: a third of the combined header and
			// footer heights is subtracted. With a page height of 1000 and heights of 60 and 30,
			// the image becomes 970 high.
			if (Subreport.xrImage.Height > maxAcceptableImageHeight)
			{
				float[] headerFooter = XtraReportLibrary.GetHeaderFooterHeights(MasterReport);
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
			get { return true; }
		}

		public override Object Section
		{
			get
			{
				return Subreport;
			}
		}
		#endregion  //Methods
	}
}
