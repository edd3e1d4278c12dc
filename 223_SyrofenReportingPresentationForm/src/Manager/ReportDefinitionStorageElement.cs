/*
 * Loads and saves a report definition as a "report" XML element in the storage framework. Read
 * fills the supplied definition's title and appends one section per recognised child element, and
 * each new section reads its own markup from the same stream. Write emits the title and then asks
 * each section, in list order, to write itself. The identifier, name and version are fixed
 * constants, and WasRead records that Read has run.
 */
using System;
using Syrofen.Reporting.Presentation.Forms.Library;
using Syrofen.Support.Storage;
using Syrofen.Reporting.Presentation.Forms.Manager;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using System.Xml;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    public class ReportDefinitionStorageElement : StorageElementBase
    {
        public ReportDefinitionStorageElement(IReportDefinitionElement reportDefinition, IDomainProject project)
        {
            ReportDefinition = reportDefinition;
            DomainProject = project;
        }

        public IReportDefinitionElement ReportDefinition { get; set; }
        /// <summary>
        /// Set at the end of every Read call, even when the current node was not a report element
        /// and nothing was loaded.
        /// </summary>
        public bool WasRead { get; private set; }

        private IDomainProject DomainProject { get; set; }

        public override int Id
        {
            get { return 1; }
        }
        public override String Name
        {
            get { return "report"; }
            // Assignments are ignored so the name stays "report", which both Read and Write rely
            // on to match and emit the element.
            set { }
        }
        public override int Version
        {
            get { return 1; }
        }

        #region Read and Write
        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            var stream = astream as IStorageXmlReadStream;
            
            // Only a node named "report" is parsed; any other node leaves the definition
            // untouched.
            if (stream.Name == Name) // <report>
            {
                ReportDefinition.Title = stream.ReadStringAttribute("title", String.Empty);

                // A self-closing report element has no children, so the loop is skipped and no
                // sections are added.
                if (stream.IsEmptyElement == false)
                {
                    while (stream.NextContentNode())
                    {
                        // The loop ends at a self-closing report node or at the report end tag;
                        // other non-element nodes such as text or whitespace are skipped.
                        if (stream.IsEmptyElement && stream.Name == Name)  
                            break; 

                        if (stream.NodeType != XmlNodeType.Element)
                        {
                            if (stream.Name == Name)    // </report>
                                break;
                            else 
                                continue; 
                        }

                        IReportDefinitionSectionElement sectionElement = null;

                        switch (stream.Name)
                        {
                            case "scenario":
                                sectionElement = ReportSectionLibrary.NewSectionElement(Syrofen.Reporting.SectionType.Scenario, ReportDefinition, DomainProject);
                                break;
                            case "sectiontitle":
                                sectionElement = ReportSectionLibrary.NewSectionElement(Syrofen.Reporting.SectionType.SectionTitle, ReportDefinition, DomainProject);
                                break;
                            case "pagebreak":
                                sectionElement = ReportSectionLibrary.NewSectionElement(Syrofen.Reporting.SectionType.PageBreak, ReportDefinition, DomainProject);
                                break;
                            case "blankline":
                                sectionElement = ReportSectionLibrary.NewSectionElement(Syrofen.Reporting.SectionType.BlankLine, ReportDefinition, DomainProject);
                                break;
                            case "graph":
                                sectionElement = ReportSectionLibrary.NewSectionElement(Syrofen.Reporting.SectionType.Graph, ReportDefinition, DomainProject);
                                break;
                            case "datatable":
                                sectionElement = ReportSectionLibrary.NewSectionElement(Syrofen.Reporting.SectionType.DataTable, ReportDefinition, DomainProject);
                                break;
                            case "projectproperties":
                                sectionElement = ReportSectionLibrary.NewSectionElement(Syrofen.Reporting.SectionType.ProjectProperties, ReportDefinition, DomainProject);
                                break;
                            // A nested report element creates no section, so the loop moves on
                            // past it.
                            case "report":
                                break;
                            // Unknown element names are traced at Debug2 level and skipped without
                            // stopping the load.
                            default:
                                TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "ReadDocument", stream.Name + " not recognized.  Ignored.");
                                break;
                        }
                        if (sectionElement != null)
                        {
                            // The section reads its own attributes and children from the shared
                            // stream before it is appended; the Sections list is not cleared
                            // first, so new sections follow any already there.
                            sectionElement.Read(stream, aiVersion);
                            ReportDefinition.Sections.Add(sectionElement);
                        }
                    }
                }
            }

            WasRead = true;
        }
        public override void Write(IStorageWriteStream astream)
        {
            var stream = astream as IStorageXmlWriteStream;

            stream.WriteStartElement(Name);
            stream.WriteAttribute("title", ReportDefinition.Title);

            for (int i = 0; i < ReportDefinition.Sections.Count; i++)
            {
                // Each section gets the original stream and writes its own element inside the
                // report element, so the saved order matches the Sections list order that Read
                // rebuilds.
                ReportDefinition.Sections[i].Write(astream);                
            }

            stream.WriteEndElement();
        }
        #endregion
    }
}
