/*
 * Saves a report definition as an XML file. The file holds a UTF-8 declaration, then a "report"
 * root carrying the title, then one child per section, each written by the section itself in list
 * order. Any exception is traced and reported as a false result instead of being thrown.
 */
using System;
using System.Xml;

using Syrofen.Support.Library;
using Syrofen.Reporting.Presentation.Forms.Manager;

namespace Syrofen.Reporting.Presentation.Forms.Support
{
    public class ReportDefinitionWriter
    {
        public ReportDefinitionWriter()
        {

        }

        public bool Write(string filename, IReportDefinitionElement reportDefinition)
        {
            bool bSucceeded = false;
            try
            {
                XmlDocument document = new XmlDocument();

                //add the xml declaration.
                XmlDeclaration declaration = document.CreateXmlDeclaration("1.0", "utf-8", String.Empty);
                document.AppendChild(declaration);

                //add the root element, "report"
                XmlElement report = document.CreateElement("report");
                XmlAttribute titleAttribute = document.CreateAttribute("title");
                titleAttribute.Value = reportDefinition.Title;
                report.Attributes.Append(titleAttribute);
                document.AppendChild(report);

                for (int i = 0; i < reportDefinition.Sections.Count; i++)
                {
                    // Each section appends its own element to the root, and a section whose Write
                    // adds nothing leaves no trace in the file.
                    reportDefinition.Sections[i].Write(document, report);
                }

                // Save runs only after every section has been written, so an exception from a
                // section leaves the target file as it was.
                document.Save(filename);

                bSucceeded = true;
            }
            catch (Exception ex)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "Write", ex);
                bSucceeded = false;
            }

            return bSucceeded;
        }

    }
}
