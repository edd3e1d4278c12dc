/*
 * Builds and previews an XtraReports document from a collection of report generators. Each
 * generator that produces sections gets its own subreport, and these are stacked vertically in the
 * detail band by a running top offset. RegenerateReport rebuilds the generators, removes any group
 * header band, fills the detail band and creates the document, waiting while pages are built when
 * printing. It can also outline every band and control. OpenReport decides which print, export and
 * send commands the preview shows from project licensing and PDF support, then shows a modal
 * preview. Errors during regeneration go to the shared ErrorLogger instead of propagating to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;

using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Reporting;

namespace Syrofen.Reporting.Presentation.XtraReports.Reports
{
    public class XRReportModel : XtraGenericReportModel
    {
        /// <summary>
        /// When true, RegenerateReport outlines every band and control after a successful build; it
        /// is false by default.
        /// </summary>
        private bool m_bBorderAllControls = false;

        #region Constructors

        public XRReportModel(IProject project, ReportGeneratorCollection generatorCollection)
            : base(project, generatorCollection)
        {
            // Both constructors switch UsePageBreak off after the base has been set up.
            this.UsePageBreak = false;
        }
        public XRReportModel(IProject project, ReportGeneratorCollection generatorCollection, ReportSectionDefinitionBase headerSectionDefinition, ReportSectionDefinitionBase footerSectionDefinition)
            : base(project, generatorCollection, headerSectionDefinition, footerSectionDefinition)
        {
            this.UsePageBreak = false;
        }

        #endregion

        #region Properties

        public bool BorderAllControls
        {
            get { return m_bBorderAllControls; }
            set { m_bBorderAllControls = value; }
        }
        #endregion

        /// <summary>
        /// Returns the total number of sections across all generators, not the number of subreports
        /// added. The detail band is cleared first, so repeated runs do not stack subreports from
        /// earlier runs.
        /// </summary>
        protected override int GenerateReport()
        {
            int top = 0;
            XtraReport.Bands[BandKind.Detail].Controls.Clear();
            ResetProgress();

            int nSectionCounter = 0;
            for (int i = 0; i < ReportGenerators.Count; i++)
            {   
                // Removing the handler before adding it keeps one subscription per generator,
                // however many times this method runs.
                ReportGenerators[i].ReportProgressUpdated -= new ReportProgressUpdatedDelegate(ReportGenerator_ReportProgressUpdated);
                ReportGenerators[i].ReportProgressUpdated += new ReportProgressUpdatedDelegate(ReportGenerator_ReportProgressUpdated);

                // Only generators that report produced sections get a subreport; top then moves
                // down by that subreport's height plus 1.
                if (ReportGenerators[i].GenerateSections(this.XtraReport, MeasureStringDelegate, top))
                {                    
                    // AddSubreport updates top both through ref and through its return value, and
                    // the two are the same number.
                    top = AddSubreport(ref top, i);
                }

                // Progress is reported after each generator, and 100 is sent once the loop ends.
                UpdateProgress(MathLibrary.ComputePercentage(i, ReportGenerators.Count));
                nSectionCounter += ReportGenerators[i].ReportSections.Count;
            }
            
            UpdateProgress(100);

            // An empty result is recorded as a "no report sections" error only when nothing has
            // been logged yet, so an earlier error is not followed by this one.
            if (nSectionCounter == 0 && ErrorLogger.Instance.Errors.Count == 0)
            {
                ErrorLogger.Instance.LogError(
                    new Exception(
                    TextManager.Current["hrp.xr.noreportsections"]), DateTime.Now);
            }

            return nSectionCounter;
        }

        /// <summary>
        /// Names the subreport from the generator's name and its element id, formatted with the
        /// invariant culture: generator "Pipes" with id 12 gives "ElementSubreport_Pipes_12". The
        /// element id is also kept in Tag. The subreport is placed at top, and top then advances by
        /// height plus 1, so with top 0 and height 100 the next subreport starts at 101.
        /// </summary>
        protected override int AddSubreport(ref int top, int i)
        {
            XRSubreport subReport = new XRSubreport();
            subReport.Name =
                "ElementSubreport_" +
                ReportGenerators[i].Name + "_" +
                ReportGenerators[i].ElementId.ToString(System.Globalization.CultureInfo.InvariantCulture);
            subReport.ReportSource = CreateElementReport(ReportGenerators[i]);
            subReport.Tag = ReportGenerators[i].ElementId;

            subReport.Location = new System.Drawing.Point(0, top);
            top += subReport.Height + 1;
            XtraReport.Bands[BandKind.Detail].Controls.Add(subReport);
            subReport.BringToFront();

            return top;
        }

        /// <summary>
        /// Rebuilds the generators and subreports from scratch, then creates the document; an
        /// exception during the build is logged, and the method then returns false.
        /// </summary>
        public override bool RegenerateReport()
        {
            // The old generators are disposed and the detail band is cleared before
            // BuildReportGenerators refills the collection. The cast requires the collection to be
            // an XRReportGeneratorCollection.
            this.ReportGenerators.Dispose();
            this.XtraReport.Bands[BandKind.Detail].Controls.Clear();

            (this.ReportGenerators as XRReportGeneratorCollection).BuildReportGenerators();

            // This is the running vertical offset passed by ref to AddSubreport, not a count of
            // sections; it grows by each subreport's height plus 1.
            int extentionSectionCounter = 0;
            try
            {
                // Static events are set up here and released in the outer finally, so they are
                // disposed whether the build succeeds, fails or returns early.
                InitializeStaticEvents();
                StartProgress(TextManager.Current["generatingReport"]);
                // The inner finally stops the progress display even when generation throws, before
                // the outer catch logs the exception.
                try
                {
                    // Any group header band is removed before regeneration, and this loop uses the
                    // GenerateSections overload that takes no top offset.
                    Band bandHeader = XtraReport.Bands[BandKind.GroupHeader];
                    
                    if (bandHeader != null)
                    {
                        XtraReport.Bands.Remove(bandHeader);
                    }

                    for (int i = 0; i < ReportGenerators.Count; i++)
                    {
                        if (ReportGenerators[i].GenerateSections(this.XtraReport, MeasureStringDelegate))
                        {
                            AddSubreport(ref extentionSectionCounter, i);
                        }

                        UpdateProgress(MathLibrary.ComputePercentage(i, ReportGenerators.Count));
                    }
                    UpdateProgress(100);
                }
                finally
                {
                    StopProgress();
                }

                // When printing, the loop below pumps idle and Windows messages until document
                // creation finishes, showing a wait animation that the finally always stops.
                this.XtraReport.CreateDocument(RegenerateInBackground);

                if (this.IsPrinting)
                {
                    try
                    {
                        this.StartAnimation(TextManager.Current["buildingPagesWait"]);
                        while (this.XtraReport.PrintingSystem.Document.IsCreating)
                        {
                            Application.RaiseIdle(new EventArgs());
                            Application.DoEvents();
                        }
                    }
                    finally
                    {
                        this.StopAnimation();
                    }
                }
                // The printed document takes the report's name once creation is done.
                this.XtraReport.PrintingSystem.Document.Name = this.XtraReport.Name;
            }
            catch (Exception ex)
            {
                // After logging, the method returns false, so borders are not applied to a failed
                // build.
                ErrorLogger.Instance.LogError(ex, DateTime.Now);
                return false;
            }
            finally
            {
                DisposeStaticEvents();
            }

            // Borders are applied only after the document was created without an exception.
            if (this.BorderAllControls == true)
            {
                BorderControls(this.XtraReport);
            }

            return true;
        }

        /// <summary>
        /// Recursively gives every band a 1-unit border on all sides and does the same to its
        /// controls. Subreports get a border and their ReportSource is processed the same way.
        /// Tables get a border on the table and on every cell. Any other control also has its text
        /// replaced by its name and location, and a console message is written when it is wider
        /// than the page width from XtraReportLibrary.
        /// </summary>
        private void BorderControls(XtraReport xtraReport)
        {
            int pageWidth = XtraReportLibrary.GetPageWidth(xtraReport);

            for (int band = 0 ; band < xtraReport.Bands.Count ; band++)
            {
                Band theBand = xtraReport.Bands[band];
                theBand.BorderWidth = 1;
                theBand.Borders = BorderSide.All;
                theBand.StylePriority.UseBorders = true;

                for (int control = 0 ; control < theBand.Controls.Count ; control++)
                {
                    XRControl theControl = theBand.Controls[control];
                    if (theControl is XRSubreport)
                    {
                        ((XRSubreport)(theControl)).Borders = BorderSide.All;
                        ((XRSubreport)(theControl)).BorderWidth = 1;

                        BorderControls(((XRSubreport)(theControl)).ReportSource);
                    }
                    else if (theControl is XRTable)
                    {
                        XRTable theTable = theControl as XRTable;
                        theTable.Borders = BorderSide.All;
                        theTable.BorderWidth = 1;
                        theTable.StylePriority.UseBorders = true;

                        for (int row = 0 ; row < theTable.Rows.Count ; row++)
                        {
                            XRTableRow theRow = theTable.Rows[row];
                            for (int cell = 0 ; cell < theRow.Cells.Count ; cell++)
                            {
                                XRTableCell theCell = theRow.Cells[cell] ;
                                theCell.StylePriority.UseBorders = true;
                                theCell.Borders = BorderSide.All;
                                theCell.BorderWidth = 1;
                            }
                        }
                    }
                    else
                    {
                        theControl.StylePriority.UseBorders = true;
                        theControl.Borders = BorderSide.All;
                        theControl.BorderWidth = 1;
                        // Overwriting Text makes bordered output show each control's name and
                        // position in place of its content.
                        theControl.Text = theControl.Name + " (Location:  " + theControl.Location.ToString() + ")";
                        if (theControl.Width > pageWidth)
                        {
                            System.Console.WriteLine("Control '" + theControl.Name + "' width " + theControl.Width.ToString() + " exceeds page width " + pageWidth.ToString() + ".");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When there is no project, command visibility is left as it is. Without a printing
        /// licence, all seventeen listed commands are hidden. With one, they are all shown first,
        /// and the PDF check below then adjusts them. ExportGraphic and SendGraphic are not in the
        /// list, so they are set only by that check: hidden without PDF support and shown with it.
        /// </summary>
        public override void OpenReport(params object[] args)
        {
            this.XtraReport.PrintingSystem.PreviewFormEx.PrintControl.IsMetric = DevExpress.Utils.RegionalSettings.IsMetric;
            this.XtraReport.PrintingSystem.PreviewFormEx.LookAndFeel.SetWindowsXPStyle();
            PrintingSystemCommand[] disabledCommands = new PrintingSystemCommand[] {
                PrintingSystemCommand.Print, 
                PrintingSystemCommand.PrintDirect,
                PrintingSystemCommand.ExportXlsx,
                PrintingSystemCommand.ExportPdf,
                PrintingSystemCommand.ExportMht,
                PrintingSystemCommand.SendPdf,
                PrintingSystemCommand.ExportCsv,
                PrintingSystemCommand.ExportRtf,
                PrintingSystemCommand.ExportXls,
                PrintingSystemCommand.ExportTxt,
                PrintingSystemCommand.SendXlsx,
                PrintingSystemCommand.ExportHtm,
                PrintingSystemCommand.SendMht,
                PrintingSystemCommand.SendCsv,
                PrintingSystemCommand.SendRtf,
                PrintingSystemCommand.SendXls,
                PrintingSystemCommand.SendTxt
            };

            if (this.Project != null)
            {
                if (this.Project.ProjectManager.ApplicationModel.LicensedFeatureSet.IsPrintingEnabled(this) == false)
                {
                    XtraReport.PrintingSystem.SetCommandVisibility(
                        disabledCommands, CommandVisibility.None);
                }
                else
                {
                    XtraReport.PrintingSystem.SetCommandVisibility(
                        disabledCommands, CommandVisibility.All);
                    // Without PDF export support, some export and send commands are hidden again
                    // after the licensed set was made visible, ExportPdf among them.
                    if (this.SupportsPDFExport == false)
                    {
                        this.XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.ExportPdf, CommandVisibility.None);
                        this.XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.ExportRtf, CommandVisibility.None);
                        this.XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.ExportXls, CommandVisibility.None);
                        this.XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.SendPdf, CommandVisibility.None);
                        this.XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.SendXls, CommandVisibility.None);
                        this.XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.SendRtf, CommandVisibility.None);
                        this.XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.ExportGraphic, CommandVisibility.None);
                        this.XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.SendGraphic, CommandVisibility.None);
                    }
                    else
                    {
                        this.XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.ExportGraphic, CommandVisibility.All);
                        this.XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.SendGraphic, CommandVisibility.All);
                    }
                }
            }

            SetDocumentMapVisibility();

            try
            {
                // The Load handler is attached only for this modal preview and detached in
                // finally, so repeated calls do not accumulate handlers on the shared preview
                // form.
                this.XtraReport.PrintingSystem.PreviewFormEx.Load += new EventHandler(PreviewFormEx_Load);
                // The preview has an owner window only when a project exists; otherwise null is
                // passed.
                var ownerWindow = null == this.Project
                    ? null
                    : ApplicationModel.UserInterface.OwnerWindow as System.Windows.Forms.IWin32Window;
                this.XtraReport.ShowPreviewDialog(ownerWindow, null, true);
            }
            finally
            {
                this.XtraReport.PrintingSystem.PreviewFormEx.Load -= new EventHandler(PreviewFormEx_Load);
            }
        }

        /// <summary>
        /// Forwards the bar's position to the progress display; a sender that is not a
        /// ProgressBarControl is ignored.
        /// </summary>
        private void progressBar_EditValueChanged(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.ProgressBarControl progBar = sender as DevExpress.XtraEditors.ProgressBarControl;
            if (progBar != null)
            {
                UpdateProgress(progBar.Position);
            }
        }

        /// <summary>
        /// The new flag is carried in sender rather than in the event args, so a sender that is not
        /// a bool leaves ShouldGenerateReport unchanged.
        /// </summary>
        private void XtraPageSettings_PageSettingsChanged(object sender, EventArgs e)
        {
            if (sender is bool)
            {
                this.ShouldGenerateReport = (bool)sender;
            }
        }

        /// <summary>
        /// When the preview form loads, the error log is opened in Notepad if any errors have been
        /// recorded, including those from generation.
        /// </summary>
        private void PreviewFormEx_Load(object sender, EventArgs e)
        {
            if (ErrorLogger.Instance.Errors.Count > 0)
            {
                ErrorLogger.Instance.OpenLogInNotePad();
            }
        }
    }
}
