/*
 * A report section with no settings of its own. It writes an empty scenariosummary element through
 * either an XmlDocument or a storage stream, and both Read methods do nothing because the class
 * keeps no data.
 */
using Syrofen.Reporting;
using System.Xml;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework;


namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    public class ScenarioSummarySectionElement : ReportDefinitionSectionElementBase
    {
        public ScenarioSummarySectionElement(IReportElement parent, IDomainProject domainProject) : base(parent, domainProject) { }

        #region Overrides
        public override void Write(XmlDocument document, XmlElement parent)
        {
            XmlElement flextable = document.CreateElement("scenariosummary");
            parent.AppendChild(flextable);
        }

        /// <summary>
        /// Nothing is read: the scenario's Read recreates this section from the element name alone.
        /// </summary>
        public override void Read(XmlElement element)
        {
        }
        public override void Read(IStorageReadStream astream, int aiVersion)
        {
        }

        public override void Write(IStorageWriteStream astream)
        {
            (astream as IStorageXmlWriteStream).WriteStartElement("scenariosummary");
            (astream as IStorageXmlWriteStream).WriteEndElement();

        }
        public override SectionType SectionType
        {
            get { return SectionType.ScenarioSummary; }
        }

        /// <summary>
        /// Only the section-name field is offered for editing.
        /// </summary>
        protected override FieldCollection InitializeAttributes()
        {
            FieldCollection arReturn = new FieldCollection();
            arReturn.Add(NewSectionNameField());
            return arReturn;
        }

        /// <summary>
        /// A fresh instance with the same Parent and DomainProject is a full copy, since the class
        /// holds no fields of its own.
        /// </summary>
        protected override IReportElement NewCopy()
        {
            return new ScenarioSummarySectionElement(this.Parent, this.DomainProject);
        }

        protected override string GetSectionName()
        {
            return DefaultSectionName;
        }
        #endregion


    }
}
