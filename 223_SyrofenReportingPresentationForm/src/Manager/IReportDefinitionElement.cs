/*
 * Report element contract that adds a settable Title to IReportElement.
 */
using Syrofen.Reporting;
using Syrofen.Support.Support;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    public interface IReportDefinitionElement : IReportElement
    {
        string Title { get; set; }
    }
}
