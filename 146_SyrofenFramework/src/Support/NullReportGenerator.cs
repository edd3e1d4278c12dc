/*
 * Answers a report generator's calls without producing anything: both generate calls return false,
 * both ids are -1, and its section list starts empty and is never filled by this class. Only
 * Label, the two summary sections and DisplayBookmarks hold what callers set, and Cancel only sets
 * a flag that IsCancelled reads back.
 */
using System;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// A report generator for elements that have nothing to report: it holds no sections and
    /// generates nothing.
    /// </summary>
    public class NullReportGenerator : IReportGenerator
    {
        public event ReportProgressUpdatedDelegate ReportProgressUpdated;

        /// <summary>
        /// One collection per instance, returned by ReportSections, so items a caller adds stay
        /// visible on later reads.
        /// </summary>
        private ReportSectionCollection m_reportSections = new ReportSectionCollection();
        private bool m_isCancelled;

        public string Name
        {
            get { return string.Empty; }
        }

        public string Label { get; set; } = string.Empty;

        public int ScenarioId
        {
            get { return -1; }
        }

        public IReportSection ScenarioSummarySection { get; set; }

        public IReportSection ProjectSummarySection { get; set; }

        public int ElementId
        {
            get { return -1; }
        }

        public ReportSectionCollection ReportSections
        {
            get { return m_reportSections; }
        }

        public bool GenerateSections(params Object[] args)
        {
            return false;
        }

        public bool RegenerateSections(params Object[] args)
        {
            return false;
        }

        public object Subreport
        {
            get { return null; }
        }

        /// <summary>
        /// Only records the request; nothing runs here for it to stop.
        /// </summary>
        public void Cancel()
        {
            m_isCancelled = true;
        }

        public bool IsCancelled
        {
            get { return m_isCancelled; }
        }

        public bool DisplayBookmarks { get; set; }

        public void Dispose()
        {
        }
    }
}
