/*
 * Loads a saved report definition from an XML file into a new ReportDefinitionElement. Read loads
 * the file, takes the title from the "report" root and passes the root to ReadDocument.
 * ReadDocument walks the child elements in order, creates a section for each recognized tag
 * through ReportSectionLibrary, and lets that section read its own attributes before adding it.
 * Any exception during loading or section reading is traced and turns the result into null, so
 * callers get either the read report or null.
 */
using System;
using System.Xml;

using Syrofen.Support.Library;
using Syrofen.Reporting.Presentation.Forms.Manager;
using Syrofen.Reporting.Presentation.Forms.Library;
using Syrofen.Reporting;
using Syrofen.Framework.Application;
using Syrofen.Domain;

namespace Syrofen.Reporting.Presentation.Forms.Support
{
    /// <summary>
    /// Reads the domain report content from persistence.
    /// </summary>
    public class ReportDefinitionReader
    {
        #region Constructors

        /// <summary>
        /// The project is passed to every section this reader creates.
        /// </summary>
        public ReportDefinitionReader(IDomainProject domainProject)
        {
            DomainProject = domainProject;
        }

        #endregion

        #region Public properties

        #endregion

        #region Public methods

        /// <summary>
        /// Read the report content and return the report information.
        /// </summary>
        /// <param name="filename">The source file to be read.</param>
        /// <returns>Report information.</returns>
        public IReportElement Read(string filename)
        {
            IReportDefinitionElement reportDefinition = new ReportDefinitionElement(DomainProject);

            try
            {
                XmlDocument document = new XmlDocument();
                // A null XmlResolver stops Load from resolving external resources such as DTDs or
                // external entities.
                document.XmlResolver = null;
                document.Load(filename);
                if (document.HasChildNodes)
                {
                    // document["report"] is null when the root has another name. The attribute
                    // access then throws and the catch below returns null.
                    XmlElement reportElement = document["report"];
                    if (reportElement.HasAttribute("title"))
                    {
                        reportDefinition.Title = reportElement.Attributes["title"].Value;
                    }
                    this.ReadDocument(reportElement, reportDefinition);
                }
            }
            catch (XmlException ex)
            {
                // All three handlers trace the exception and discard the partly built report.
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "Read", ex);
                reportDefinition = null;
            }
            catch (System.IO.FileNotFoundException ex)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "Read", ex);
                reportDefinition = null;
            }
            catch (Exception ex)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "Read", ex);
                reportDefinition = null;
            }

            return reportDefinition;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Reads XML report element and builds an IReportDefinitionElement from it.
        /// </summary>
        /// <param name="reportElement">The XML report element.</param>
        /// <param name="report">The report definition element to be populated.</param>
        private void ReadDocument(XmlElement reportElement, IReportDefinitionElement report)
        {
            // Sections are added in document order, which becomes their order in the report.
            for (int nodeIndex = 0; nodeIndex < reportElement.ChildNodes.Count; nodeIndex++)
            {
                XmlNode node = reportElement.ChildNodes[nodeIndex];
                // Comments, whitespace and other non-element nodes are traced and skipped.
                if (node.NodeType != XmlNodeType.Element)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, "ReadDocument", "NodeType " + node.NodeType.ToString() +
                        " not supported.  Ignoring");
                    continue;
                }

                XmlElement element = node as XmlElement;

                //instantiate the IReportDefinitionSectionElement we're going to read the parameters
                //from this node.
                IReportDefinitionSectionElement sectionElement = null;
                // Tag names are matched case-sensitively. Any tag without a case here is traced
                // and skipped, and reading continues with the next node.
                switch (node.Name)
                {
                    case ("scenario"):
                        sectionElement = ReportSectionLibrary.NewSectionElement(SectionType.Scenario, report, DomainProject);
                        break;
                    case ("sectiontitle"):
                        sectionElement = ReportSectionLibrary.NewSectionElement(SectionType.SectionTitle, report, DomainProject);
                        break;
                    case ("pagebreak"):
                        sectionElement = ReportSectionLibrary.NewSectionElement(SectionType.PageBreak, report, DomainProject);
                        break;
                    case ("blankline"):
                        sectionElement = ReportSectionLibrary.NewSectionElement(SectionType.BlankLine, report, DomainProject);
                        break;
                    case ("graph"):
                        sectionElement = ReportSectionLibrary.NewSectionElement(SectionType.Graph, report, DomainProject);
                        break;
                    case ("datatable"):
                        sectionElement = ReportSectionLibrary.NewSectionElement(SectionType.DataTable, report, DomainProject);
                        break;
                    case ("projectproperties"):
                        sectionElement = ReportSectionLibrary.NewSectionElement(SectionType.ProjectProperties, report, DomainProject);
                        break;
                    default:
                        TraceLibrary.WriteLine(HmTraceLevel.Release, this, "ReadDocument", node.Name + " not recognized.  Ignored.");
                        break;
                }

                //read the parameters into the new object.
                if (sectionElement != null)
                {
                    // The section reads before it is added. If Read throws, the exception leaves
                    // this loop and Read in this class returns null for the whole report.
                    sectionElement.Read(element);

                    //now add it to the collection the return value.
                    report.Sections.Add(sectionElement);
                }
            }

        }

        #endregion

        #region Private properties

        private IDomainProject DomainProject { get; set; }

        private IDomainDataSet DomainDataSet
        {
            get { return this.DomainProject.DomainDataSet; }
        }

        #endregion

    }
}
