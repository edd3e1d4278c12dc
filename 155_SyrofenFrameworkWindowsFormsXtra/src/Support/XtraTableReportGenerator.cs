/*
 * Stacks the subreports of its report sections one below another in the detail band of a target
 * report, and relays each section's progress as its own. GenerateSections reads the master report
 * from args[0] and the target report from args[1]. Optional args[2] and args[3] give the starting
 * page and the page width, which defaults to the master page width minus 5. It clears the detail
 * band, generates each section and wraps it in an XRSubreport. RegenerateSections only calls
 * RegenerateSection on sections that support regeneration.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using Syrofen.Support.Library;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
    public class XtraTableReportGenerator : ReportGeneratorBase
    {
        #region Public Constructors
        /// <summary>
        ///  Initializes a new instance of <see cref="XtraTableReportGenerator"/>.
        /// </summary> 
        /// <param name="name">The name of this generator.</param>
        /// <param name="boundDataSet">The data source whose data tables drive the creation of the report sections this generator is composed of.</param>
        public XtraTableReportGenerator(string name, DataSet boundDataSet)
            : base(name, string.Empty, 0, 0)
        {
            m_dataSet = boundDataSet;
        }

        #endregion
        #region Private Member Variables
        private XtraReport m_masterReport;

        private XtraReport m_subreport;
        private DataSet m_dataSet;

        #endregion

        #region Public Methods
        public override bool GenerateSections(params object[] args)
        {
            this.MasterReport = (XtraReport)args[0];
            m_subreport = (XtraReport)args[1];

            // Without args[2], the starting page is 0.
            int startingPage = args.Length > 2 ? (int)args[2] : 0;
            int pageWidth = args.Length > 3 ? (int)args[3] : XtraReportLibrary.GetPageWidth(this.MasterReport) - 5;

            ((DetailBand)this.Report.Bands[BandKind.Detail]).Controls.Clear();

            // Any exception while generating is swallowed and reported as a false result.
            bool isSuccessful = true;

            try
            {
                int controlLocationY = 0;
                for (int i = 0; i < this.ReportSections.Count; i++)
                {
                    if (this.IsCancelled)
                    {
                        isSuccessful = false;
                        break;
                    }

                    //Routes the status updates for the section through the routine that handles incrementing the status updates for the entire collection of sections to get an accurate Percentage complete.
                    this.ReportSections[i].ReportProgressUpdated += ReportSection_ReportProgressUpdated;

                    // Each section receives the target report, starting page, page width and bound
                    // DataSet in that order.
                    this.ReportSections[i].GenerateSection(this.Report, startingPage, pageWidth, this.BoundDataSet);

                    XRSubreport xrSubreport = new XRSubreport();

                    xrSubreport.Name = this.ReportSections[i].Name;
                    xrSubreport.ReportSource = (XtraReport)this.ReportSections[i].Section;
                    // Subreports are placed at a running Y offset that grows by each height plus
                    // 1. For example, heights of 100 and 80 give offsets of 0 and 101, and the
                    // next one starts at 182.
                    xrSubreport.Location = new Point(0, controlLocationY);

                    controlLocationY += xrSubreport.Height + 1; // 1 point to prevent rendering weirdness.

                    ((DetailBand)this.Report.Bands[BandKind.Detail]).Controls.Add(xrSubreport);

                    // The percentage is computed from the index of the section just generated and
                    // the total section count.
                    this.OnReportProgressUpdated(MathLibrary.ComputePercentage(i, this.ReportSections.Count));

                    if (this.IsCancelled)
                    {
                        isSuccessful = false;
                        break;
                    }

                    // Lets the UI process pending messages between sections, such as a cancel
                    // request.
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            catch
            {
                isSuccessful = false;
            }

            return isSuccessful;
        }

        /// <summary>
        /// Stops and returns false as soon as cancellation is seen after a section, which leaves
        /// later sections unregenerated.
        /// </summary>
        public override bool RegenerateSections(params object[] args)
        {
            this.MasterReport = (XtraReport)args[0];
            m_subreport = (XtraReport)args[1];

            int startingPage = args.Length > 2 ? (int)args[2] : 0;
            int pageWidth = args.Length > 3 ? (int)args[3] : XtraReportLibrary.GetPageWidth(this.MasterReport) - 5;

            for (int i = 0; i < this.ReportSections.Count; i++)
            {
                if (this.ReportSections[i].SupportsRegeneration)
                {
                    this.ReportSections[i].RegenerateSection(this.MasterReport, startingPage, pageWidth);
                }

                if (this.IsCancelled)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region Private Properties

        private XtraReport MasterReport
        {
            get { return m_masterReport; }
            set { m_masterReport = value; }
        }

        private XtraReport Report
        {
            get
            {
                return m_subreport;
            }
        }
        #endregion

        #region Public Properties

        private DataSet BoundDataSet
        {
            get { return m_dataSet; }
        }

        /// <summary>
        /// Throws on every access, so callers must not read it.
        /// </summary>
        public override object Subreport
        {
            get
            {
                throw new NotSupportedException("No need to use this property in this use case.");
            }
        }
        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Forwards a section's progress event unchanged through this generator's own progress
        /// notification.
        /// </summary>
        private void ReportSection_ReportProgressUpdated(ReportProgressEventArgs e)
        {
            this.OnReportProgressUpdated(e);
        }
        #endregion
    }
}
