/*
 * Stores and restores a report section that shows a profile table, defined by a profile ID, a
 * graph type and a time value. The section is written and read both through an XmlDocument and
 * through a storage XML stream, using the same element name "trvprofiletable" and the same three
 * attribute names on each path. InitializeAttributes exposes the same settings as editable fields,
 * with Times formatted as a time in seconds, and NewCopy duplicates all three values.
 */
using System.Xml;

using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Reporting;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    public class TRVProfileTableSectionElement : TRVProfileSectionElementBase
    {
        #region Constructors

        public TRVProfileTableSectionElement(IReportElement parent, IDomainProject domainProject)
            : base(parent, domainProject)
        {
        }

        #endregion

        /// <summary>
        /// Each value goes into its own attribute, and the element is appended under parent only
        /// after all three are set.
        /// </summary>
        public override void Write(XmlDocument document, XmlElement parent)
        {
            XmlElement xmlElement = document.CreateElement("trvprofiletable");

            XmlAttribute xmlTrvProfileID = document.CreateAttribute("trvprofileid");
            xmlTrvProfileID.Value = TRVProfileID.ToString();
            xmlElement.Attributes.Append(xmlTrvProfileID);

            XmlAttribute xmlSeries = document.CreateAttribute("trvprofilegraphtype");
            xmlSeries.Value = TRVProfileGraphType.ToString();
            xmlElement.Attributes.Append(xmlSeries);

            XmlAttribute xmlTimes = document.CreateAttribute("times");
            xmlTimes.Value = Times.ToString();
            xmlElement.Attributes.Append(xmlTimes);

            parent.AppendChild(xmlElement);
        }

        public override void Read(XmlElement element)
        {
            // ID and graph type keep their previous values when their attributes are absent, and
            // int.Parse throws on non-numeric text.
            if (element.HasAttribute("trvprofileid"))
            {
                TRVProfileID = int.Parse(element.Attributes["trvprofileid"].Value);
            }

            if (element.HasAttribute("trvprofilegraphtype"))
            {
                TRVProfileGraphType = int.Parse(element.Attributes["trvprofilegraphtype"].Value);
            }

            // Times is reset first so that a missing attribute yields 0.0 rather than a value left
            // over from earlier state; ParseDoubleAny also falls back to 0.0.
            Times = 0.0;
            if (element.HasAttribute("times"))
            {
                Times = StringLibrary.ParseDoubleAny(element.Attributes["times"].Value, 0.0);
            }
        }

        public override void Write(IStorageWriteStream astream)
        {
            // The stream must be an XML stream, because the as cast gives null for any other kind.
            IStorageXmlWriteStream xmlWriteStream = astream as IStorageXmlWriteStream;

            xmlWriteStream.WriteStartElement("trvprofiletable");
            xmlWriteStream.WriteAttribute("trvprofileid", TRVProfileID);
            xmlWriteStream.WriteAttribute("trvprofilegraphtype", TRVProfileGraphType);

            xmlWriteStream.WriteAttribute("times", Times);
            xmlWriteStream.WriteEndElement();
        }

        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            //Changes must be kept consistent with Write
            IStorageXmlReadStream xmlReadStream = astream as IStorageXmlReadStream;

            // Missing attributes read as 0 for the integers and 0.0 for Times, so every field is
            // overwritten here.
            this.TRVProfileID = xmlReadStream.ReadIntAttribute("trvprofileid", 0);
            this.TRVProfileGraphType = xmlReadStream.ReadIntAttribute("trvprofilegraphtype", 0);

            Times = xmlReadStream.ReadDoubleAttribute("times", 0.0);
        }

        #region IReportElement Members

        public override SectionType SectionType
        {
            get { return SectionType.TRVProfileTable; }
        }

        #endregion

        protected override FieldCollection InitializeAttributes()
        {
            FieldCollection fields = new FieldCollection();
            // The section-name field is added only when a project exists and its product is not
            // FlowMaster.
            if ((DomainProject != null) && (DomainProject.ProjectManager.ApplicationModel.Description.HmiProduct != HmiProduct.FlowMaster))
            {
                fields.Add(NewSectionNameField());
            }
            fields.Add(NewField("TRVProfileID", "TRVProfileIDNotes", typeof(int), 0));
            fields.Add(NewField("TRVProfileGraphType", "TRVProfileGraphTypeNotes", typeof(int), 0));
            // Times is stored in seconds and shown through the standard time formatter, with a
            // default of 0.0.
            fields.Add(NewField("Times", "TRVProfileTimesNotes", NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time), Unit.Seconds, 0.0));

            return fields;
        }

        protected override IReportElement NewCopy()
        {
            // Parent and DomainProject are passed on, so the copy builds the same field set as the
            // original.
            return new TRVProfileTableSectionElement(Parent, DomainProject)
            {
                TRVProfileID = this.TRVProfileID,
                TRVProfileGraphType = this.TRVProfileGraphType,
                Times = this.Times
            };
        }

        protected override string GetSectionName()
        {
            return DefaultSectionName;
        }
    }
}
