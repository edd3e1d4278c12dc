/*
 * Answers a report section's calls with no content: it reports itself invalid, generates and
 * regenerates nothing, and gives no generator or section object. The layout and bookmark
 * properties only keep what callers set, and Cancel only sets the flag that IsCancelled returns.
 */
using System;
using System.Collections;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// A report section with no content, for rows that have nothing to report: it is never
    /// valid and generates nothing.
    /// </summary>
    public class NullReportSection : IReportSection
    {
        public event ReportProgressUpdatedDelegate ReportProgressUpdated;

        private bool m_isCancelled;

        public string Name
        {
            get { return string.Empty; }
        }

        public IList FieldDefinitions
        {
            // A new empty ArrayList on each read, so entries a caller adds to it are gone on the
            // next read.
            get { return new ArrayList(); }
        }

        public IReportGenerator ReportGenerator
        {
            get { return null; }
        }

        public bool IsValid
        {
            // Always false, so a caller checking IsValid can tell this section from one with
            // content.
            get { return false; }
        }

        public bool GenerateSection(params Object[] args)
        {
            return false;
        }

        public bool SupportsRegeneration { get; set; }

        public bool RegenerateSection(params Object[] args)
        {
            return false;
        }

        public object Section
        {
            get { return null; }
        }

        public ReportSectionType ReportSectionType
        {
            // Standard for every instance; nothing in this class changes it.
            get { return ReportSectionType.Standard; }
        }

        public bool AddPageBreak { get; set; }

        public bool UsePosition { get; set; }

        public bool UseGroupHeader { get; set; }

        public void Cancel()
        {
            m_isCancelled = true;
        }

        public bool IsCancelled
        {
            get { return m_isCancelled; }
        }

        public bool UseGeneratorElementId { get; set; }

        public bool UseBookmark { get; set; }

        public bool UseCustomBookmark { get; set; }

        public string CustomBookmarkLabel { get; set; }

        public bool Indented { get; set; }

        public int Indent { get; set; }

        public void Dispose()
        {
        }
    }
}
