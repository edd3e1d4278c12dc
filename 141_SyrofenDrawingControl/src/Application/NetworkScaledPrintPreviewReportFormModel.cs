/*
 * Prints a scaled image of the current project's drawing as a report. PrintReport records the
 * target device's DPI, installs an inch-to-pixel conversion callback, builds a report model that
 * pulls metafiles from the drawing through GetNetworkImages, runs it behind a progress form, and
 * then prints either through a dialog or directly. The DPI fields are shared state: ConvertInToPix
 * reads them when called, so they must be set before the report runs. FitToPage is passed in when
 * the report model is created, so it must be set before PrintReport or ReportFor is called.
 */
using System;
using System.Drawing;

using Syrofen.Drawing.Control.Adapting;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Support.Library;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Control.Application
{
    public class NetworkScaledPrintPreviewReportFormModel : ReportFormModelBase
    {
        private string m_helpKeyword;
        private float m_dpiX;
        private float m_dpiY;
        private bool m_fitToPage;

        public NetworkScaledPrintPreviewReportFormModel (string aname, IApplicationModel applicationmodel, string astringTitle, string helpKeyword)
            : base(aname, applicationmodel, -1, -1, astringTitle)
        {
            m_helpKeyword = helpKeyword;
        }

        /// <summary>
        /// Shows the print dialog by default.
        /// </summary>
        public void PrintReport(Graphics agraphics)
        {
            bool showPrintDialog = true;
            PrintReport(agraphics, showPrintDialog);
        }

        public void PrintReport(Graphics agraphics, bool showPrintDialog)
        {
            // Must come before RunReport, since the conversion callback reads these values while
            // the report lays out images.
            DpiX = agraphics.DpiX;
            DpiY = agraphics.DpiY;

            // Installed only when no callback is set yet, so a callback assigned earlier stays in
            // use.
            if (ConvertInchesToPixels == null)
                ConvertInchesToPixels = new ConvertInchesToPixelsCallback(ConvertInToPix);

            using (IReportModel printModel = NewNetworkPrintPreviewReportModel())
            {
                printModel.ApplicationDescription = ApplicationDescription;
                ((ReportModelBase)printModel).MeasureStringDelegate = new MeasureStringDelegate(agraphics.MeasureString);
                ((ReportModelBase)printModel).PageSettings = Syrofen.Framework.Windows.Forms.XtraReports.Library.XtraReportsPageSetupLibrary.Current.PageSettings;
                EyeCandyProgressForm _form = new EyeCandyProgressForm(
                    printModel,
                    ApplicationModel.UserInterface.OwnerWindow);
                try
                {
                    // Prints only when RunReport returns true; on false, the forms are closed
                    // without printing.
                    if (printModel.RunReport())
                    {
                        try
                        {
                            if (showPrintDialog)
                                ((XtraReportModelBase)printModel).XtraReport.PrintDialog();
                            else
                                ((XtraReportModelBase)printModel).XtraReport.Print();
                        }
                        catch (System.ComponentModel.Win32Exception we)
                        {
                            //It is sufficient to catch the win32 exception because the way that there error is returned is printer (not document) specific so
                            // it should be caught at this level. See also issue NFS TFS 9203
                            // We are still writing the message to the trace file here.
                            TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Debug1, we.Message);
                        }
                    }
                }
                finally
                {
                    // Runs whether or not printing happened or threw, and before the using block
                    // disposes the report model.
                    FormManager.Current.CloseAll();
                }
            }
        }

        public override string HelpKeyword
        {
            get { return m_helpKeyword; }
        }

        public bool FitToPage
        {
            get { return m_fitToPage; }
            set { m_fitToPage = value; }
        }

        protected IReportModel NewNetworkPrintPreviewReportModel()
        {
            return new NetworkScaledPrintPreviewReportModel(
                DomainApplicationModel.ProjectManager.CurrentProject, 
                new GetNetworkImagesCallback(GetNetworkImages),
                FitToPage);
        }

        protected override IReportEditorModelEx ReportEditorModelFor(int elementTypeId, int elementId)
        {
            return null;
        }

        /// <summary>
        /// Ignores elementTypeId and builds a new network report on every call.
        /// </summary>
        protected override Syrofen.Framework.Application.IReportModel ReportFor(int elementTypeId)
        {
            return NewNetworkPrintPreviewReportModel();
        }

        /// <summary>
        /// Returns null rather than an empty array when there is no drawing or the drawing yields
        /// no images, so callers need only a null check.
        /// </summary>
        protected NetworkImage[] GetNetworkImages(SizeF sizeInInches, bool scaleToFit, bool keepImagesOpen, Syrofen.Support.User.IProcessInProgressEx progress)
        {
            IDrawing drawing = Drawing;

            if (drawing == null)
                return null;

            NetworkImage[] networkImages = drawing.GetMetafiles(sizeInInches, scaleToFit, keepImagesOpen, progress);
            if (networkImages != null && networkImages.Length > 0)
                return networkImages;

            return null;
        }

        /// <summary>
        /// Multiplies each dimension by the stored DPI and rounds; for example, 8.5 x 11 inches at
        /// 96 DPI gives 816 x 1056 pixels. Math.Round rounds halves to even, so 2.5 pixels becomes
        /// 2 and 3.5 becomes 4.
        /// </summary>
        protected Size ConvertInToPix(SizeF sizeInInches)
        {
            Size sizeInPixels = new Size((int)Math.Round((double)(sizeInInches.Width * DpiX)), (int)Math.Round((double)(sizeInInches.Height * DpiY)));
            return sizeInPixels;
        }

        protected float DpiX
        {
            get { return m_dpiX; }
            set { m_dpiX = value; }
        }

        protected float DpiY
        {
            get { return m_dpiY; }
            set { m_dpiY = value; }
        }

        private Syrofen.Framework.Application.IProject Project
        {
            get { return ProjectApplicationModel.ProjectManager.CurrentProject; }
        }

        private IDrawing Drawing
        {
            get 
            {
                // A direct cast: a null project gives a null drawing, but a project that is not an
                // IGraphicalProject throws InvalidCastException.
                IGraphicalProject graphicalProject = (IGraphicalProject)Project;
                if (graphicalProject != null)
                    return graphicalProject.Drawing;
                else
                    return null;
            }
        }
    }
}
