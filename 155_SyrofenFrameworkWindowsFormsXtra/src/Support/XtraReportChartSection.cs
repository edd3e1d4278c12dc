/*
 * Sizes a chart, held in its own chart subreport, so that it fits a master report page. The
 * subreport and the chart inside it are created on first use of Chart or Section, so callers can
 * set chart properties before GenerateSection runs. GenerateSection reads the master report from
 * args[1]. It then either applies the explicit GraphWidth and GraphHeight, or, when scaling,
 * clamps the width to the page and derives a 4:3 height. With neither option set, the chart keeps
 * its current size. RegenerateSection repeats the same steps.
 */
using System;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using DevExpress.XtraReports.UI;
using System.IO;
using global::Steema.TeeChart;
using System.Drawing;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;


namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
    public class XtraReportChartSection : ReportSectionBase, IGraphReportSection
    {
        #region Class Member Variables

        Boolean m_boolCustomSize;
        Int32 m_intGraphHeight;
        MemoryStream m_MemoryStreamGraphSettings;
        Int32 m_intGraphWidth;
        Boolean m_boolScale;
        Boolean m_boolUseLegends;
        XtraChartSubreport m_subreport;
        /// <summary>
        /// Set from args[1] on each GenerateSection call and read only to measure the page width.
        /// </summary>
        XtraReport m_masterReport;
        #endregion

        #region Constructors

        public XtraReportChartSection(String name, String label, IReportGenerator generator)
            : base(name, label, generator)
        {
        }

        #endregion

        #region Public Methods
        public override bool GenerateSection(params Object[] args)
        {
            // The first argument must be a boxed int, or this cast throws.
            int totalRecordCount = (int)args[0];                                  

            // Set the Element ID only on those sections where the Element ID is used, not at generator level
            if (UseGeneratorElementId)
            {
                ElementId = ReportGenerator.ElementId;
            }
            MasterReport = (XtraReport)args[1];

            // CustomSize takes precedence over Scale when both are set.
            if (CustomSize)
            {
                Chart.Size = new Size(GraphWidth, GraphHeight);
            }
            else if (Scale)
            {
                // The page width less 15 is the widest the chart may be. A larger GraphWidth is
                // lowered, and the property keeps the lowered value for later calls.
                int intWidth = XtraReportLibrary.GetPageWidth(MasterReport) - 15;
                if (GraphWidth > intWidth)
                {
                    GraphWidth = intWidth;
                }
                // Height is three quarters of the width, in integer arithmetic. A page width of
                // 650 gives a limit of 635, so a GraphWidth of 800 becomes 635 and the height is
                // (3 × 635) / 4 = 476.
                int intHeight = (3 * GraphWidth) / 4;
                Chart.Size = new Size(GraphWidth, intHeight);
            }
            return true;
        }

        public override bool RegenerateSection(params Object[] args)
        {
            return GenerateSection(args);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reading Chart creates the subreport on first use, so the chart can be configured before
        /// generation.
        /// </summary>
        public TChart Chart
        {
            get
            {
                return Subreport.tChart;
            }
        }

        public Boolean CustomSize
        {
            get
            {
                return m_boolCustomSize;
            }
            set
            {
                m_boolCustomSize = value;
            }
        }

        public Int32 GraphHeight
        {
            get
            {
                return m_intGraphHeight;
            }
            set
            {
                m_intGraphHeight = value;
            }
        }

        public MemoryStream GraphSettings
        {
            get
            {
                return m_MemoryStreamGraphSettings;
            }
            set
            {
                m_MemoryStreamGraphSettings = value;
            }
        }

        public Int32 GraphWidth
        {
            get
            {
                return m_intGraphWidth;
            }
            set
            {
                m_intGraphWidth = value;
            }
        }

        public Boolean Scale
        {
            get
            {
                return m_boolScale;
            }
            set
            {
                m_boolScale = value;
            }
        }

        public Boolean UseLegends
        {
            get
            {
                return m_boolUseLegends;
            }
            set
            {
                m_boolUseLegends = value;
            }
        }

        public override Object Section
        {
            get
            {
                return Subreport;
            }
        }

        public override Boolean IsValid
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region Protected Methods


        #endregion

        #region Private Methods


        #endregion

        #region Properties

        /// <summary>
        /// Created lazily once and kept for the section's lifetime; Chart and Section share this
        /// instance.
        /// </summary>
        private XtraChartSubreport Subreport
        {
            get
            {
                if (m_subreport == null)
                {
                    m_subreport = new XtraChartSubreport();
                }
                return m_subreport;
            }
        }

        private XtraReport MasterReport
        {
            get
            {
                return m_masterReport;
            }

            set
            {
                m_masterReport = value;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised with a null argument by OnGraphRefreshed.
        /// </summary>
        public event GraphRefreshedEventHandler GraphRefreshed;

        private void OnGraphRefreshed()
        {
            if (GraphRefreshed != null)
            {
                GraphRefreshed(null);
            }
        }

        #endregion

        #region Nested Classes
        #endregion
    }
}
