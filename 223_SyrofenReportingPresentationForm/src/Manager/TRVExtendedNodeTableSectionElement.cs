/*
 * Stores and restores a report section that shows an extended-node data table: a node ID, a graph
 * type and a list of additional scenarios. Two serialization paths write the same element name and
 * attribute names, one through an XmlDocument and one through a storage XML stream, and each has a
 * matching Read. InitializeAttributes supplies the editable fields for the same three settings,
 * and NewCopy duplicates all of them.
 */
using System.Collections.Generic;
using System.Xml;

using Syrofen.Framework.Application;
using Syrofen.Reporting;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    public class TRVExtendedNodeTableSectionElement : TRVExtendedNodeSectionElementBase
    {
        #region Constructors

        public TRVExtendedNodeTableSectionElement(IReportElement parent, IDomainProject domainProject)
            : base(parent, domainProject)
        {
        }

        #endregion

        /// <summary>
        /// Builds one child element under parent whose three attributes mirror the ones read by
        /// both Read overloads; the scenario attribute is the text form produced by
        /// GetScenarioList().
        /// </summary>
        public override void Write(XmlDocument document, XmlElement parent)
        {
            XmlElement xmlElement = document.CreateElement("trvextendednodedatatable");
            // One attribute variable is reused for all three attributes; each is appended before
            // the variable is reassigned, so each one lands on the element.
            XmlAttribute xmlNodeID = null;

            xmlNodeID = document.CreateAttribute("trvextendednodenodeid");
            xmlNodeID.Value = this.ExtendedNodeDataNodeID.ToString();
            xmlElement.Attributes.Append(xmlNodeID);

            xmlNodeID = document.CreateAttribute("trvextendednodedatagraphtype");
            xmlNodeID.Value = this.ExtendedNodeDataGraphType.ToString();
            xmlElement.Attributes.Append(xmlNodeID);

            xmlNodeID = document.CreateAttribute("trvadditionalscenarios");
            xmlNodeID.Value = GetScenarioList();
            xmlElement.Attributes.Append(xmlNodeID);

            parent.AppendChild(xmlElement);
        }

        public override void Read(XmlElement element)
        {
            // A missing attribute leaves the current value untouched, while present but
            // non-numeric text makes int.Parse throw.
            if (element.HasAttribute("trvextendednodenodeid"))
            {
                ExtendedNodeDataNodeID = int.Parse(element.Attributes["trvextendednodenodeid"].Value);
            }

            if (element.HasAttribute("trvextendednodedatagraphtype"))
            {
                ExtendedNodeDataGraphType = int.Parse(element.Attributes["trvextendednodedatagraphtype"].Value);
            }

            if (element.HasAttribute("trvadditionalscenarios"))
            {
                string scenarioList = element.Attributes["trvadditionalscenarios"].Value;
                // AddRange appends the parsed scenarios to whatever AdditionalScenarios already
                // holds rather than replacing it.
                AdditionalScenarios.AddRange(GetScenarioList(scenarioList));
            }
        }

        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            // The stream is expected to be an XML stream; any other kind makes the as cast yield
            // null and the next call fail.
            IStorageXmlReadStream xmlReadStream = astream as IStorageXmlReadStream;

            // Unlike the XmlElement overload, missing attributes here set defaults: 0 for both
            // integers and an empty string for the scenario list.
            this.ExtendedNodeDataNodeID = xmlReadStream.ReadIntAttribute("trvextendednodenodeid", 0);
            this.ExtendedNodeDataGraphType = xmlReadStream.ReadIntAttribute("trvextendednodedatagraphtype", 0);

            string scenarioList = xmlReadStream.ReadStringAttribute("trvadditionalscenarios", string.Empty);
            AdditionalScenarios.AddRange(GetScenarioList(scenarioList));
        }

        public override void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xmlWriteStream = astream as IStorageXmlWriteStream;
            // Element and attribute names must match the ones read back by the stream Read
            // overload above.
            xmlWriteStream.WriteStartElement("trvextendednodedatatable");

            xmlWriteStream.WriteAttribute("trvextendednodenodeid", ExtendedNodeDataNodeID);
            xmlWriteStream.WriteAttribute("trvextendednodedatagraphtype", ExtendedNodeDataGraphType);
            xmlWriteStream.WriteAttribute("trvadditionalscenarios", GetScenarioList());

            xmlWriteStream.WriteEndElement();
        }

        #region IReportElement Members

        public override SectionType SectionType
        {
            get
            {
                return SectionType.TRVExtendedNodeDataTable;
            }
        }

        #endregion

        protected override FieldCollection InitializeAttributes()
        {
            FieldCollection fields = new FieldCollection();

            // The section-name field is offered only when a project is attached and its product is
            // not FlowMaster; with no project, the field list starts with the scenarios label.
            if ((DomainProject != null) && (DomainProject.ProjectManager.ApplicationModel.Description.HmiProduct != HmiProduct.FlowMaster))
            {
                fields.Add(NewSectionNameField());
            }

            fields.Add(NewField("AdditionalScenariosLabel", "AdditionalScenariosLabelNotes", typeof(string), string.Empty));
            fields.Add(NewField("ExtendedNodeDataNodeID", "ExtendedNodeDataNodeIDNotes", typeof(int), 0));
            fields.Add(NewField("ExtendedNodeDataGraphType", "TRVExtendedNodeDataGraphTypeNotes", typeof(int), 0));

            return fields;
        }

        /// <summary>
        /// Node ID and graph type are set through the initializer, and the scenarios are then added
        /// into the copy's own AdditionalScenarios.
        /// </summary>
        protected override IReportElement NewCopy()
        {
            TRVExtendedNodeTableSectionElement copy = new TRVExtendedNodeTableSectionElement(Parent, DomainProject)
            {
                ExtendedNodeDataNodeID = this.ExtendedNodeDataNodeID,
                ExtendedNodeDataGraphType = this.ExtendedNodeDataGraphType
            };
            copy.AdditionalScenarios.AddRange(AdditionalScenarios);
            return copy;
        }

        /// <summary>
        /// The name does not depend on the node or graph type; it is always DefaultSectionName.
        /// </summary>
        protected override string GetSectionName()
        {
            return DefaultSectionName;
        }
    }
}
