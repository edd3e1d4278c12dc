/*
 * Saves, loads and clones a report section that shows a time-history table for one pipe and node,
 * together with a list of additional scenarios. There are two matching paths: an XmlDocument-based
 * Write/Read pair and a storage-stream pair, both using the element name trvtimehistorytable and
 * the same four attributes. Both readers rebuild TRVTimeHistoryPath from the pipe and node IDs
 * only after loading those IDs, so the pair matches what was read. InitializeAttributes defines
 * the editable fields, and NewCopy duplicates the section's state.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Syrofen.Support.Support;

using Syrofen.Reporting.Presentation.XtraReports;
using Syrofen.Support.Support;
using ST = Syrofen.Framework.Application;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    public class TRVTimeHistoryTableSectionElement : TRVTimeHistorySectionElementBase
    {
        public TRVTimeHistoryTableSectionElement(IReportElement parent, Framework.Application.IDomainProject domainProject)
            : base(parent, domainProject)
        {
        }

        /// <summary>
        /// The attribute names written here must match those checked in both Read overloads, or
        /// saved sections will not round-trip.
        /// </summary>
        public override void Write(XmlDocument document, XmlElement parent)
        {
            XmlElement XmlSectionElement = document.CreateElement("trvtimehistorytable");
            XmlAttribute attribute = null;

            attribute = document.CreateAttribute("trvtimehistorypipeid");
            attribute.Value = this.TRVTimeHistoryPipeID.ToString();
            XmlSectionElement.Attributes.Append(attribute);

            attribute = document.CreateAttribute("trvtimehistorynodeid");
            attribute.Value = this.TRVTimeHistoryNodeID.ToString();
            XmlSectionElement.Attributes.Append(attribute);

            attribute = document.CreateAttribute("trvtimehistorygraphtype");
            attribute.Value = this.TimeHistoryGraphType.ToString();
            XmlSectionElement.Attributes.Append(attribute);

            attribute = document.CreateAttribute( "trvadditionalscenarios" );
            // The scenarios are stored as a single string produced by GetScenarioList; the readers
            // turn that string back into entries with the string-taking overload.
            attribute.Value = GetScenarioList();
            XmlSectionElement.Attributes.Append(attribute);

            parent.AppendChild(XmlSectionElement);
        }

        public override void Read(System.Xml.XmlElement element)
        {
            // An absent attribute leaves the current value in place, while text that is not an
            // integer makes Int32.Parse throw a FormatException.
            if (element.HasAttribute("trvtimehistorypipeid"))
            {
                TRVTimeHistoryPipeID = Int32.Parse(element.Attributes["trvtimehistorypipeid"].Value);
            }

            if (element.HasAttribute("trvtimehistorynodeid"))
            {
                TRVTimeHistoryNodeID = Int32.Parse(element.Attributes["trvtimehistorynodeid"].Value);
            }

            if( element.HasAttribute( "trvtimehistorygraphtype" ) )
            {
                TimeHistoryGraphType = Int32.Parse( element.Attributes[ "trvtimehistorygraphtype" ].Value );
            }

            // This must run after both IDs are read, so that the path pair reflects the loaded
            // values rather than earlier ones.
            TRVTimeHistoryPath = new Syrofen.Support.Support.Pair( TRVTimeHistoryPipeID, TRVTimeHistoryNodeID );

            if (element.HasAttribute("trvadditionalscenarios"))
            {
                string scenarioIDString = element.Attributes["trvadditionalscenarios"].Value;
                // The parsed scenarios are appended to whatever AdditionalScenarios already holds,
                // not swapped in for it.
                AdditionalScenarios.AddRange( GetScenarioList(scenarioIDString) );
            }
        }

        /// <summary>
        /// The start and end calls require the stream to be an IStorageXmlWriteStream; with any
        /// other stream the as-cast yields null and the call throws.
        /// </summary>
        public override void Write(Syrofen.Support.Storage.IStorageWriteStream astream)
        {
            (astream as Syrofen.Support.Storage.IStorageXmlWriteStream).WriteStartElement("trvtimehistorytable");
            astream.WriteAttribute("trvtimehistorypipeid", this.TRVTimeHistoryPipeID);
            astream.WriteAttribute("trvtimehistorynodeid", this.TRVTimeHistoryNodeID);
            astream.WriteAttribute("trvtimehistorygraphtype", this.TimeHistoryGraphType);
            astream.WriteAttribute("trvadditionalscenarios", this.GetScenarioList());
            (astream as Syrofen.Support.Storage.IStorageXmlWriteStream).WriteEndElement();
        }

        public override void Read(Syrofen.Support.Storage.IStorageReadStream astream, int aiVersion)
        {
            Syrofen.Support.Storage.IStorageXmlReadStream readStream = (astream as Syrofen.Support.Storage.IStorageXmlReadStream);
            // Unlike the XmlElement reader, a missing attribute here resets the value to 0 instead
            // of keeping the current one.
            TRVTimeHistoryPipeID = readStream.ReadIntAttribute("trvtimehistorypipeid", 0);
            TRVTimeHistoryNodeID = readStream.ReadIntAttribute("trvtimehistorynodeid", 0);
            TimeHistoryGraphType = readStream.ReadIntAttribute("trvtimehistorygraphtype", 0);
            TRVTimeHistoryPath = new Syrofen.Support.Support.Pair(TRVTimeHistoryPipeID, TRVTimeHistoryNodeID);
            // When the attribute is missing, an empty string is passed on to GetScenarioList.
            var scenarioList = readStream.ReadStringAttribute("trvadditionalscenarios", string.Empty);
            AdditionalScenarios.AddRange(GetScenarioList(scenarioList));
        }

        public override SectionType SectionType
        {
            get { return SectionType.TRVTimeHistoryTable; }
        }

        protected override FieldCollection InitializeAttributes()
        {
            FieldCollection attributes = new FieldCollection();

            // The null check short-circuits before the chained property access, so a section
            // without a domain project gets no section-name field.
            if ((DomainProject != null) && (DomainProject.ProjectManager.ApplicationModel.Description.HmiProduct != HmiProduct.Hammer))
            {
                attributes.Add(NewSectionNameField());
            }

            // These three fields are always present, whichever product is running.
            attributes.Add(NewField("AdditionalScenariosLabel", "AdditionalScenariosLabelNotes", typeof(string), string.Empty));
            attributes.Add(NewField("TRVTimeHistoryPath", "TRVTimeHistoryPathNotes", typeof(int), 0 ) );
            attributes.Add(NewField("TimeHistoryGraphType", "TRVTimeHistoryGraphTypeNotes", typeof(int), 0 ) );

            return attributes;
        }

        protected override global::Syrofen.Reporting.Presentation.Forms.Manager.IReportElement NewCopy()
        {
            // The initializer copies only scalar values and the path; scenarios are added
            // afterwards because AdditionalScenarios is filled through the copy's own list.
            TRVTimeHistoryTableSectionElement copy = new TRVTimeHistoryTableSectionElement(Parent, DomainProject)
            {
                Expanded = Expanded,
                TRVTimeHistoryNodeID = this.TRVTimeHistoryNodeID,
                TRVTimeHistoryPipeID = this.TRVTimeHistoryPipeID,
                TimeHistoryGraphType = this.TimeHistoryGraphType,
                TRVTimeHistoryPath = this.TRVTimeHistoryPath
            };
            copy.AdditionalScenarios.AddRange(this.AdditionalScenarios);
            return copy;
        }

        protected override string GetSectionName()
        {
            // The section name is not derived from the pipe, node or graph type; it is the default
            // name.
            return DefaultSectionName;
        }
    }
}
