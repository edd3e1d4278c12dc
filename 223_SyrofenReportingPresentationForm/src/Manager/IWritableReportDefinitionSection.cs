/*
 * Contract for sections that write themselves into an XML document under a given parent element.
 */
using System.Xml;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    public interface IWritableReportDefinitionSection
    {
        void Write(XmlDocument document, XmlElement parent);
    }
}
