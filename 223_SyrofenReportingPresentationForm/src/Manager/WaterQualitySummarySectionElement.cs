/*
 * Saves, loads and clones a water-quality summary report section that carries no settings of its
 * own. Writing emits an empty waterqualitysummary element through either the XmlDocument or the
 * storage-stream path. Both Read overloads do nothing, because there is no state to restore.
 */
using System.Xml;
using Syrofen.Support.Support;

using Syrofen.Reporting.Presentation.XtraReports;
using Syrofen.Support.Support;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    public class WaterQualitySummarySectionElement : ReportDefinitionSectionElementBase
    {
        public WaterQualitySummarySectionElement(IReportElement parent, Framework.Application.IDomainProject domainProject)
            : base(parent, domainProject)
        {
        }

        public override void Write(XmlDocument document, XmlElement parent)
        {
            XmlElement XmlSectionElement = document.CreateElement("waterqualitysummary");
            parent.AppendChild(XmlSectionElement);
        }

        /// <summary>
        /// Nothing is read because Write stores no attributes; the element's presence alone marks
        /// the section.
        /// </summary>
        public override void Read(System.Xml.XmlElement element)
        {
        }

        public override void Read(Syrofen.Support.Storage.IStorageReadStream astream, int aiVersion)
        {
        }

        /// <summary>
        /// The stream must be an IStorageXmlWriteStream; otherwise the as-cast gives null and the
        /// call throws.
        /// </summary>
        public override void Write(Syrofen.Support.Storage.IStorageWriteStream astream)
        {
            (astream as Syrofen.Support.Storage.IStorageXmlWriteStream).WriteStartElement("waterqualitysummary");
            (astream as Syrofen.Support.Storage.IStorageXmlWriteStream).WriteEndElement();
        }

        public override SectionType SectionType
        {
            get { return SectionType.WaterQualitySummary; }
        }

        protected override FieldCollection InitializeAttributes()
        {
            FieldCollection attributes = new FieldCollection();
            // Unlike the time-history table section, the name field is added unconditionally.
            attributes.Add(NewSectionNameField());

            return attributes;
        }

        protected override global::Syrofen.Reporting.Presentation.Forms.Manager.IReportElement NewCopy()
        {
            // Only parent and project are passed on, since there are no other fields to copy.
            return new WaterQualitySummarySectionElement(Parent, DomainProject);
        }

        protected override string GetSectionName()
        {
            return DefaultSectionName;
        }
    }
}
