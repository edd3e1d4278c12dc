/*
 * Declares a report section that exposes its content as an ordered list of fields.
 */
using System.Collections.Generic;

namespace Syrofen.Reporting
{
    public interface IReportDetailsSection : IReportDefinitionSection
    {
        IList<IReportField> SectionItems { get; }
    }
}
