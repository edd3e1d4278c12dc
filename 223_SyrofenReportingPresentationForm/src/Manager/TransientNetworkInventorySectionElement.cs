/*
 * A data-free report section. It writes an empty transientnetworkinventory element through either
 * an XmlDocument or a storage stream, and its Read methods are empty because only the element name
 * is needed to recreate it.
 */
using Syrofen.Reporting;
using System.Xml;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;


namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    public class TransientNetworkInventorySectionElement : ReportDefinitionSectionElementBase
    {
        public TransientNetworkInventorySectionElement(IReportElement parent, IDomainProject domainProject) : base(parent, domainProject) { }

        #region Overrides

        public override void Write(XmlDocument document, XmlElement parent)
        {
            XmlElement flextable = document.CreateElement("transientnetworkinventory");

            parent.AppendChild(flextable);
        }

        public override void Read(XmlElement element)
        {
        }

        /// <summary>
        /// Empty like the XmlElement Read, because the section keeps no data.
        /// </summary>
        public override void Read(IStorageReadStream astream, int aiVersion)
        {
        }

        /// <summary>
        /// A start tag followed directly by an end tag gives the same empty element as the
        /// XmlDocument Write.
        /// </summary>
        public override void Write(IStorageWriteStream astream)
        {
            (astream as IStorageXmlWriteStream).WriteStartElement("transientnetworkinventory");
            (astream as IStorageXmlWriteStream).WriteEndElement();
        }

        public override SectionType SectionType
        {
            get { return SectionType.TransientNetworkInventory; }
        }

        /// <summary>
        /// Only the section-name field is editable.
        /// </summary>
        protected override FieldCollection InitializeAttributes()
        {
            FieldCollection arReturn = new FieldCollection();
            arReturn.Add(NewSectionNameField());
            return arReturn;
        }

        /// <summary>
        /// A new instance sharing Parent and DomainProject is a complete copy, since no other state
        /// exists.
        /// </summary>
        protected override IReportElement NewCopy()
        {
            return new TransientNetworkInventorySectionElement(this.Parent, this.DomainProject);
        }

        protected override string GetSectionName()
        {
            return DefaultSectionName;
        }
        #endregion
    }
}
