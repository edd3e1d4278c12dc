/*
 * Declares the single call that loads a report definition from an XML file name.
 */
using Syrofen.Domain;

namespace Syrofen.Reporting
{
    public interface IReportProvider
    {
        IReportDefinition GetReport(string reportDefinitionXMLFileName);
    }
}
