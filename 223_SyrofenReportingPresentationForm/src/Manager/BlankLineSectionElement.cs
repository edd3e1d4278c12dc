/*
 * Models a report section that stands for a run of blank lines, and its only setting is a count.
 * The count is kept as the "numberofblanklines" attribute of a "blankline" element, either in a
 * plain XmlDocument or through the XML storage streams, and a missing attribute gives one line in
 * both cases. Copies carry the count over, and the section name is a localized text with the count
 * filled in.
 */
using System;
using System.Linq;
using System.Xml;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;


namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    /// <summary>
    /// BlankLineSectionElement model class.
    /// </summary>
    [Serializable]
    public class BlankLineSectionElement : ReportDefinitionSectionElementBase
    {
        public BlankLineSectionElement(IReportElement parent, IDomainProject domainProject)  : base(parent, domainProject)
        {
            // A new element starts at one line. The XmlElement Read keeps this value when the
            // attribute is missing, which matches the default the stream Read passes.
            this.nBlankLines = 1;
        }

        #region IWritableReportDefinitionSectionElement members

        public override void Write(XmlDocument document, XmlElement parent)
        {
            XmlElement element = document.CreateElement("blankline");
            XmlAttribute numberOfBlankLinesAttribute = document.CreateAttribute("numberofblanklines");
            numberOfBlankLinesAttribute.Value = this.nBlankLines.ToString();
            element.Attributes.Append(numberOfBlankLinesAttribute);
            parent.AppendChild(element);
        }

        #endregion

        #region IReadableReportDefinitionSectionElement members

        public override void Read(XmlElement element)
        {
            if (element.HasAttribute("numberofblanklines"))
            {
                // int.Parse throws on a non-numeric value. ReportDefinitionReader catches that and
                // returns null for the whole report.
                this.nBlankLines = int.Parse(element.Attributes["numberofblanklines"].Value);
            }
        }

        #endregion

        #region IStorable overrides
        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            // The stream is cast with as, so a stream that is not an XML read stream gives null
            // and the next call throws NullReferenceException.
            IStorageXmlReadStream sxrs = astream as IStorageXmlReadStream;
            this.nBlankLines = sxrs.ReadIntAttribute("numberofblanklines", 1);
        }

        public override void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream sxws = astream as IStorageXmlWriteStream;

            sxws.WriteStartElement("blankline");
            sxws.WriteAttribute("numberofblanklines", this.nBlankLines);
            sxws.WriteEndElement();
        }
        #endregion

        #region Properties

        public override SectionType SectionType
        {
            get { return SectionType.BlankLine; }
        }

        public int nBlankLines
        {
            get;
            set;
        }

        #endregion

        #region Overrides

        protected override FieldCollection InitializeAttributes()
        {
            FieldCollection localFieldCollection = new FieldCollection();
            // The editable field defaults to 1, the same as the constructor and the stream Read.
            localFieldCollection.Add(this.NewField("nBlankLines", "nBlankLinesNotes", typeof(int), 1));
            return localFieldCollection;
        }

        protected override IReportElement NewCopy()
        {
            return new BlankLineSectionElement(this.Parent, this.DomainProject) { nBlankLines = this.nBlankLines };
        }

        protected override string GetSectionName()
        {
            // The count is passed as the format argument of the localized plural label.
            return TextManager.Current["BlankSectionSectionLabelPlural", this.nBlankLines.ToString()];
        }

        #endregion
    }
}
