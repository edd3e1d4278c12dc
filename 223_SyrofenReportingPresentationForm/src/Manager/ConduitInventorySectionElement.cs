/*
 * Defines a report section for conduit inventory whose only setting is a section name. It saves
 * itself as an empty conduitinventory element, through either an XmlDocument or a storage stream,
 * and both Read overloads load nothing.
 */
using System.Xml;

using Syrofen.Reporting;
using Syrofen.Support.Support;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    public class ConduitInventorySectionElement : ReportDefinitionSectionElementBase
    {
        public ConduitInventorySectionElement(IReportElement parent, Syrofen.Framework.Application.IDomainProject project)
            : base(parent, project)
        {
        }

        /// <summary>
        /// Nothing beyond the tag is stored, so the empty Read overloads lose no data.
        /// </summary>
        public override void Write(XmlDocument document, XmlElement parent)
        {
            XmlElement el = document.CreateElement("conduitinventory");
            parent.AppendChild(el);
        }

        public override void Read(XmlElement element)
        {
        }

        public override void Read(Syrofen.Support.Storage.IStorageReadStream astream, int aiVersion)
        {
        }

        /// <summary>
        /// Uses the stream as an XML write stream to write the same empty element as the
        /// XmlDocument overload.
        /// </summary>
        public override void Write(Syrofen.Support.Storage.IStorageWriteStream astream)
        {
            (astream as Syrofen.Support.Storage.IStorageXmlWriteStream).WriteStartElement("conduitinventory");
            (astream as Syrofen.Support.Storage.IStorageXmlWriteStream).WriteEndElement();
        }

        public override SectionType SectionType
        {
            get { return SectionType.ConduitInventory; }
        }

        protected override FieldCollection InitializeAttributes()
        {
            FieldCollection fieldCollection = new FieldCollection();

            // The section name field is this section's only attribute.
            fieldCollection.Add(NewSectionNameField());
            return fieldCollection;
        }

        protected override IReportElement NewCopy()
        {
            // With no section-specific state, a copy needs only the same parent and project.
            return new ConduitInventorySectionElement(Parent, DomainProject);
        }

        protected override string GetSectionName()
        {
            return DefaultSectionName;
        }
    }
}
