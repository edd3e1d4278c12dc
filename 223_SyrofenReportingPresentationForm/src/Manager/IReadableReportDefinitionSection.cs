/*
 * Contract for report definition sections that load themselves from an XML element.
 */
using System.Xml;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    public interface IReadableReportDefinitionSection
    {
        void Read(XmlElement element);
    }
}
