/*
 * Hands out report definitions: each GetReport call builds a new ReportDefinition from the given
 * XML file name plus the domain project, section factory and error-log flag fixed at construction,
 * with nothing cached between calls.
 */
using Syrofen.Framework.Application;

namespace Syrofen.Reporting
{
    public class ReportProvider : IReportProvider
    {
        /// <summary>
        /// Callers that omit the flag get the notepad error log enabled, since true is passed on.
        /// </summary>
        public ReportProvider(IDomainProject domainProject, IReportDefinitionSectionFactory reportDefinitionSectionFactory) : this(domainProject, reportDefinitionSectionFactory, true)
        {
        }

        public ReportProvider(IDomainProject domainProject, IReportDefinitionSectionFactory reportDefinitionSectionFactory, bool enableNotepadErrorLog)
        {
            DomainProject = domainProject;
            ReportDefinitionSectionFactory = reportDefinitionSectionFactory;
            EnableNotepadErrorLog = enableNotepadErrorLog;
        }

        public IReportDefinition GetReport(string reportDefinitionXMLFileName)
        {
            return new ReportDefinition(DomainProject, reportDefinitionXMLFileName, ReportDefinitionSectionFactory, EnableNotepadErrorLog);
        }

        private IDomainProject DomainProject { get; set; }
        private IReportDefinitionSectionFactory ReportDefinitionSectionFactory { get; set; }
        private bool EnableNotepadErrorLog { get; set; }
    }
}
