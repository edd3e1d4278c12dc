/*
 * Builds a print preview report that shows network images, one image per repetition of the detail
 * band. RegenerateReport disposes the old images, clears ImagesSet and has the report create its
 * document; GenerateReport hooks Detail_BeforePrint and the report's AfterPrint. On the first
 * BeforePrint, SetupDrawing sizes the picture control to the printable area, fetches the images
 * through the callback and makes the detail band repeat once per image. Every later BeforePrint
 * shows the next image and reports progress, and AfterPrint reports 100. Margin changes are
 * written to the report, the shared page setup and the printer defaults.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraReports.UI;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using DevExpress.XtraPrinting.Native;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Domain;
using DevExpress.XtraReports;

namespace Syrofen.Drawing.Control.Adapting
{
  public class NetworkScaledPrintPreviewReportModel : XtraReportModelBase, IProcessInProgressEx, IProcessInProgress
  {
      #region Construction

      /// <summary>
      /// The report is titled with the label of the active scenario in the project's domain data
      /// set, so project must be an IDomainProject or the cast throws. project is kept so that
      /// NewXtraReport can check the map background.
      /// </summary>
      public NetworkScaledPrintPreviewReportModel(IProject project, GetNetworkImagesCallback agetNetworkImagesCallback, bool fitToPage)
          : base(project)
      {
          ReportName = TextManager.Current["NetworkPrintPreviewReportTitle", ((IScenario)(((IDomainProject)project).DomainDataSet.ScenarioManager.Element(((IDomainProject)project).DomainDataSet.ScenarioManager.ActiveScenarioID))).Label];//Currently Active Scenario label
          m_getNetworkImagesCallback = agetNetworkImagesCallback;
          m_fitToPage = fitToPage;
          SupportsPDFExport = false;

          m_project = project;
      }

      /// <summary>
      /// This constructor leaves m_project null, so NewXtraReport hides the BingMaps logo
      /// when the report is built from this constructor.
      /// </summary>
      public NetworkScaledPrintPreviewReportModel(GetNetworkImagesCallback agetNetworkImagesCallback, bool fitToPage)
      {
          // With no project, the report name is empty and m_project stays null.
          ReportName = String.Empty;
          m_getNetworkImagesCallback = agetNetworkImagesCallback;
          m_fitToPage = fitToPage;
          SupportsPDFExport = false;
      }

      /// <summary>
      /// The images are disposed after the base teardown. ReleaseNetworkImages does nothing when
      /// the array is already null, so this also works when no images were ever fetched.
      /// </summary>
      public override void Dispose()
      {
          base.Dispose();
          ReleaseNetworkImages();
      }

      #endregion


      #region IReportModel Members

      public override bool RegenerateReport()
      {
          // Disposing the old images and clearing ImagesSet makes the first BeforePrint of the new
          // document call SetupDrawing again, which fetches fresh images for the current page
          // size.
          ReleaseNetworkImages();
          ImagesSet = false;

          // Any exception thrown while creating the document is swallowed, and true is returned
          // either way.
          try
          {
              // The base RegenerateInBackground flag is passed to CreateDocument and chooses
              // whether pages are built in the background.
              XtraReport.CreateDocument(RegenerateInBackground);
              XtraReport.PrintingSystem.Document.Name = "Network Preview";
          }
          catch 
          { }

          return true;

      }
      #endregion


        /// <summary>
        /// SetupDrawing hands this model to the image callback, which can post a description and a
        /// percentage through this method.
        /// </summary>
        public void UpdateProcess(string description, int progress)
        {
            ProgressDescription = description;
            base.UpdateProgress(progress);
        }

        #region IProcessInProgress Members

        /// <summary>
        /// Reflects the base IsCanceled state under the IProcessInProgress name.
        /// </summary>
        public bool IsAborted
        {
            get { return IsCanceled; }
        }

        #endregion

        #region Virtual Members

        public override bool AllowCancel
        {
            get { return true; }
        }

        protected override void LayoutPageHeader()
        {
            base.LayoutPageHeader();
        }

        /// <summary>
        /// No content is built here. Content is supplied band by band during printing:
        /// Detail_BeforePrint sets each image, and AfterPrint ends the progress.
        /// </summary>
        protected override int GenerateReport()
        {
            ((XRControl)XtraScaledPrintPreviewReport.Detail).BeforePrint += Detail_BeforePrint;

            ((XRControl)XtraScaledPrintPreviewReport).AfterPrint += XtraScaledPrintPreviewReport_AfterPrint;

            return 0;
        }

        protected override XtraReport NewXtraReport()
        {
            //Hide the BingMaps logo depending on whether or not BingMapsBackground is visible
            IGraphicalProject graphicalProject = m_project as IGraphicalProject;
            // The map logo shows only for a graphical project whose map background definition
            // exists and is visible; with the second constructor it is always hidden.
            bool showLogo = graphicalProject != null && graphicalProject.BingMapsBackgroundDefinition != null && graphicalProject.BingMapsBackgroundDefinition.Visible;
            XtraScaledPrintPreviewReport scaledPrintPreviewReport = new XtraScaledPrintPreviewReport(showLogo);

            //Need to replace some characters for TempFile
            string reportName = ReportName;

            // Characters that are invalid in paths or file names are replaced by '_' so the name
            // can be used for a temporary file. For example, "a/b" becomes "a_b".
            List<char> badCharacter = new List<char>();
            badCharacter.AddRange(Path.GetInvalidPathChars());
            badCharacter.AddRange(Path.GetInvalidFileNameChars());

            for (int i = 0; i < badCharacter.Count; i++)
            {
                if (reportName.IndexOf(badCharacter[i]) > 0)
                {
                    reportName = reportName.Replace(badCharacter[i], '_');
                }
            }

            // Any colon still left is turned into a space.
            reportName = reportName.Replace(":", " ");

            scaledPrintPreviewReport.Name = reportName;
            return scaledPrintPreviewReport;
        }

        protected override bool DetermineHeaderFooterHeight
        {
            get { return true; }
        }

        #endregion

        #region Events


        /// <summary>
        /// Disposes each fetched image and drops the array, so the next SetupDrawing starts from
        /// nothing.
        /// </summary>
        private void ReleaseNetworkImages()
        {
            if (NetworkImages != null)
            {
                for (int i = 0; i < NetworkImages.Length; i++)
                {
                    NetworkImages[i].Dispose();
                }
                NetworkImages = null;
            }
        }

        private void SetupDrawing()
        {
            // The drawing area is the effective page height minus the header and footer, across
            // the full effective width, truncated to whole report units. For example, a page 1000
            // high and 750 wide with an 80 header and a 60 footer gives an area 860 high and 750
            // wide.
            int drawingHeight = (int)(EffectivePageHeight - HeaderHeight - FooterHeight);
            int drawingWidth = (int)(EffectivePageWidth);

            // Anchoring, growing and shrinking are turned off so the picture control keeps exactly
            // the size set on the next lines.
            XtraScaledPrintPreviewReport.xrScaledPreview.AnchorVertical = VerticalAnchorStyles.None;
            XtraScaledPrintPreviewReport.xrScaledPreview.CanGrow = false;
            XtraScaledPrintPreviewReport.xrScaledPreview.CanShrink = false;

            XtraScaledPrintPreviewReport.Detail.Height = drawingHeight;
            XtraScaledPrintPreviewReport.xrScaledPreview.Width = drawingWidth;
            XtraScaledPrintPreviewReport.xrScaledPreview.Height = drawingHeight;

            XtraScaledPrintPreviewReport.Detail.Borders = BorderSide.None;

            XtraScaledPrintPreviewReport.bingLogoTable.Width = drawingWidth;

            // Dividing by 100 gives inches when the report unit is hundredths of an inch; the 750
            // by 860 area becomes 7.5 by 8.6.
            SizeF printSize = new SizeF(drawingWidth / 100f, drawingHeight / 100f);

            // The progress text shows the image-generation message only while the callback runs,
            // and is then restored.
            string oldDescription = ProgressDescription;
            ProgressDescription = TextManager.Current["GeneratingNetworkImages"];

            NetworkImages = GetNetworkImagesCallback(printSize, FitToPage, true, this);

            ProgressDescription = oldDescription;

            // With images, the detail band repeats once per image over an empty data source and
            // each image is zoomed into the control. Without images, the band repeats zero times,
            // and an empty array replaces null so later code sees Length 0.
            if (NetworkImages != null)
            {
                XtraScaledPrintPreviewReport.Detail.RepeatCountOnEmptyDataSource =
                    NetworkImages.Length;

                XtraScaledPrintPreviewReport.xrScaledPreview.Sizing =
                    ImageSizeMode.ZoomImage;
                // Restarting at 0 makes the first band show the first image.
                ImageIndex = 0;
            }
            else
            {
                XtraScaledPrintPreviewReport.Detail.RepeatCountOnEmptyDataSource = 0;
                NetworkImages = new NetworkImage[] { };
                ImageIndex = 0;
            }
        }

        #endregion

        #region Private/internal Properties

        /// <summary>
        /// This cast holds as long as XtraReport was created by NewXtraReport.
        /// </summary>
        private XtraScaledPrintPreviewReport XtraScaledPrintPreviewReport
        {
            get { return (XtraScaledPrintPreviewReport)XtraReport; }
        }

        private GetNetworkImagesCallback GetNetworkImagesCallback
        {
            get { return m_getNetworkImagesCallback; }
        }

        private NetworkImage[] NetworkImages
        {
            get { return m_networkImages; }
            set { m_networkImages = value; }
        }

        private int ImageIndex
        {
            get { return m_intImageIndex; }
            set { m_intImageIndex = value; }
        }

        private bool ImagesSet
        {
            get { return m_boolImagesSet; }
            set { m_boolImagesSet = value; }
        }

        private bool FitToPage
        {
            get { return m_fitToPage; }
        }

        #endregion

        #region Private/internal Fields

        private GetNetworkImagesCallback m_getNetworkImagesCallback;
        private NetworkImage[] m_networkImages;
        private int m_intImageIndex;
        private bool m_boolImagesSet;
        private IProject m_project; // bing maps project
        /// <summary>
        /// Both constructors overwrite this default.
        /// </summary>
        private bool m_fitToPage = true;

        #endregion

          #region Event Handling Methods

      /// <summary>
      /// IsAdjustingControls stays true for the whole update and is cleared in finally, even if an
      /// assignment throws.
      /// </summary>
      protected override void OnMarginsChanged(object sender, MarginsChangeEventArgs e)
      {
          IsAdjustingControls = true;

          try
          {
              base.OnMarginsChanged(sender, e);

              System.Drawing.Printing.PageSettings ps = XtraReportsPageSetupLibrary.Current.PageSettings;

              // e.Value is in hundredths of an inch, the unit PageSettings margins use. The report
              // unit is either 100 or 254 per inch, so a margin of 50 stays 50 in an inch-based
              // report and becomes 127 in a metric one.
              float ru = (XtraReport.ReportUnit == ReportUnit.HundredthsOfAnInch) ? 100f : 254f;
              int intMargins = Convert.ToInt32(GraphicsUnitConverter.Convert(e.Value, 100f, ru));
              int intMarginsInch = Convert.ToInt32(e.Value);

              // Each changed side is written to three places at once: the report in its own unit,
              // and the shared page setup and printer defaults in hundredths of an inch.
              switch (e.Side)
              {
                  case MarginSide.Bottom:
                      XtraReport.Margins.Bottom = intMargins;
                      ps.Margins.Bottom = intMarginsInch;

                      PrintingSystem.CurrentPrinterSettings.DefaultPageSettings.Margins.Bottom = intMarginsInch;
                      break;

                  case MarginSide.Left:
                      XtraReport.Margins.Left = intMargins;
                      ps.Margins.Left = intMarginsInch;

                      PrintingSystem.CurrentPrinterSettings.DefaultPageSettings.Margins.Left = intMarginsInch;
                      break;

                  case MarginSide.Right:
                      XtraReport.Margins.Right = intMargins;
                      ps.Margins.Right = intMarginsInch;

                      PrintingSystem.CurrentPrinterSettings.DefaultPageSettings.Margins.Right = intMarginsInch;
                      break;

                  case MarginSide.Top:
                      XtraReport.Margins.Top = intMargins;
                      ps.Margins.Top = intMarginsInch;

                      PrintingSystem.CurrentPrinterSettings.DefaultPageSettings.Margins.Top = intMarginsInch;
                      break;

                  // The combined flag for all four sides sets every margin at once. Any other
                  // combination of sides falls to default and changes nothing.
                  case (MarginSide.Left | MarginSide.Top | MarginSide.Right | MarginSide.Bottom):
                      XtraReport.Margins.Bottom = intMargins;
                      XtraReport.Margins.Left = intMargins;
                      XtraReport.Margins.Right = intMargins;
                      XtraReport.Margins.Top = intMargins;
                      
                      ps.Margins.Bottom = intMarginsInch;
                      ps.Margins.Left = intMarginsInch;
                      ps.Margins.Right = intMarginsInch;
                      ps.Margins.Top = intMarginsInch;

                      PrintingSystem.CurrentPrinterSettings.DefaultPageSettings.Margins.Bottom = intMarginsInch;
                      PrintingSystem.CurrentPrinterSettings.DefaultPageSettings.Margins.Left = intMarginsInch;
                      PrintingSystem.CurrentPrinterSettings.DefaultPageSettings.Margins.Right = intMarginsInch;
                      PrintingSystem.CurrentPrinterSettings.DefaultPageSettings.Margins.Top = intMarginsInch;
                      break;

                  default:
                      break;
              }
          }
          finally
          {
              IsAdjustingControls = false;
          }
      }

          

          /// <summary>
          /// Once the run is cancelled, every band that follows is cancelled. Otherwise the first
          /// band of each document runs SetupDrawing, because ImagesSet stays true until
          /// RegenerateReport clears it.
          /// </summary>
          private void Detail_BeforePrint(object sender, PrintEventArgs e)
          {
              
              if (IsCanceled)
              {
                  e.Cancel = true;
              }
              else
              {
                  if (!ImagesSet)
                  {
                      SetupDrawing();
                      ImagesSet = true;
                  }

                  // The bounds check keeps an empty or used-up array from being indexed. Each band
                  // takes the next image and advances ImageIndex, and progress is computed from
                  // the index of the image shown and the image count; the second of four images
                  // passes 1 and 4.
                  if (NetworkImages != null && NetworkImages.Length > 0 && ImageIndex > -1 && ImageIndex < NetworkImages.Length)
                  {
                      UpdateProgress(MathLibrary.ComputePercentage(ImageIndex, NetworkImages.Length));

                      XtraScaledPrintPreviewReport.xrScaledPreview.CloneImage = false;

                      XtraScaledPrintPreviewReport.xrScaledPreview.Image = NetworkImages[ImageIndex].Image;
                      ImageIndex = ImageIndex + 1;
                  }
              }
          }
          /// <summary>
          /// Marks the run complete once printing ends.
          /// </summary>
          private void XtraScaledPrintPreviewReport_AfterPrint(object sender, EventArgs e)
          {
              UpdateProgress(100);
          }
      #endregion
  }
}
