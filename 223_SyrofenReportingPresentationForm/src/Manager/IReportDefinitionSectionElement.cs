using Syrofen.Reporting;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    /// <summary>
    /// A component of a report that has one or more attributes.
    /// </summary>
    public interface IReportDefinitionSectionElement : IReportElement, IWritableReportDefinitionSection, IReadableReportDefinitionSection, IStorageAtom, INamable
    {
        /// <summary>
        /// Name of the section, separate from the name that INamable provides.
        /// </summary>
        string SectionName { get; set; }
    }
}
