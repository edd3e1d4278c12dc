/*
 * A report section that holds the settings for a profile graph: the profile ID, graph type,
 * reference time (Times, stored in seconds), page-width factor, aspect ratio and alignment. Like
 * the extended node graph section, it writes and reads a "trvprofile" element through either an
 * XmlDocument or the IStorageXml streams, using matching attribute names. Alignment is stored here
 * as a plain integer, not an enum name. Border is copied by NewCopy but is neither written nor
 * read by either pair. Two private helpers use the project's time formatter to turn the stored
 * seconds into display text and to get the display unit's label.
 */
using System.Xml;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Reporting;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    /// <summary>
    /// Displays a graph to add to a report.
    /// </summary>
    public class TRVProfileSectionElement : TRVProfileSectionElementBase
    {
        public TRVProfileSectionElement(IReportElement parent, IDomainProject domainProject)
            : base(parent, domainProject)
        {
            // These defaults match the InitializeAttributes defaults and the stream Read
            // fallbacks. TRVProfileGraphType is already 1 from the base constructor.
            Alignment = 0;
            AspectRatio = "3:2";
            WidthOfPageFactor = 1.0;
        }

        public override void Write(XmlDocument document, XmlElement parent)
        {
            XmlElement element = document.CreateElement("trvprofile");

			XmlAttribute attribute = document.CreateAttribute("trvprofileid");
            attribute.Value = TRVProfileID.ToString();
            element.Attributes.Append(attribute);

            attribute = document.CreateAttribute("trvprofilegraphtype");
            attribute.Value = TRVProfileGraphType.ToString();
            element.Attributes.Append(attribute);

			attribute = document.CreateAttribute("widthofpagefactor");
            attribute.Value = WidthOfPageFactor.ToString();
            element.Attributes.Append(attribute);

			attribute = document.CreateAttribute("aspectratio");
            attribute.Value = AspectRatio;
            element.Attributes.Append(attribute);

			attribute = document.CreateAttribute("alignment");
            // The int itself is written, so Read must use int.Parse. An enum name in this
            // attribute would make Read throw.
            attribute.Value = Alignment.ToString();
            element.Attributes.Append(attribute);

	        attribute = document.CreateAttribute("times");
	        // Times is in seconds, uses current-culture formatting, and is read back with
	        // ParseDoubleAny with 0.0 as the second argument.
	        attribute.Value = Times.ToString();
	        element.Attributes.Append(attribute);

            parent.AppendChild(element);
        }

        public override void Read(XmlElement element)
        {
            // Except for Times, a missing attribute leaves the property's current value in place.
            if (element.HasAttribute("trvprofileid"))
            {
                // int.Parse throws on text that is not a whole number. There is no fallback for
                // the ID or the graph type.
                TRVProfileID = int.Parse(element.Attributes["trvprofileid"].Value);
            }

            if (element.HasAttribute("trvprofilegraphtype"))
            {
                TRVProfileGraphType = int.Parse(element.Attributes["trvprofilegraphtype"].Value);
            }

			if (element.HasAttribute("widthofpagefactor"))
			{
                WidthOfPageFactor = StringLibrary.ParseDoubleAny(element.Attributes["widthofpagefactor"].Value, 1.0);
			}

			if (element.HasAttribute("aspectratio"))
			{
					AspectRatio = element.Attributes["aspectratio"].Value;
			}

			if (element.HasAttribute("alignment"))
			{
				Alignment = int.Parse(element.Attributes["alignment"].Value);
			}

	        // Times is reset before the check, so a missing "times" attribute clears any earlier
	        // value instead of keeping it.
	        Times = 0.0;
	        if (element.HasAttribute("times"))
	        {
		        Times = StringLibrary.ParseDoubleAny(element.Attributes["times"].Value, 0.0);
	        }
        }

        public override void Write(IStorageWriteStream astream)
        {
            // The stream must be an IStorageXmlWriteStream. Otherwise the as cast gives null and
            // WriteStartElement throws.
            IStorageXmlWriteStream xmlWriteStream = astream as IStorageXmlWriteStream;

            xmlWriteStream.WriteStartElement("trvprofile");

            xmlWriteStream.WriteAttribute("trvprofileid", TRVProfileID);
            xmlWriteStream.WriteAttribute("trvprofilegraphtype", TRVProfileGraphType);
            xmlWriteStream.WriteAttribute("widthofpagefactor", WidthOfPageFactor);
            xmlWriteStream.WriteAttribute("aspectratio", AspectRatio);
            xmlWriteStream.WriteAttribute("alignment", Alignment);
	        xmlWriteStream.WriteAttribute("times", Times);

            xmlWriteStream.WriteEndElement();
        }

        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream xmlReadStream = astream as IStorageXmlReadStream;

            // Missing attributes fall back to 0. For the graph type, this overwrites the 1 set by
            // the base constructor.
            TRVProfileID = xmlReadStream.ReadIntAttribute("trvprofileid", 0);
            TRVProfileGraphType = xmlReadStream.ReadIntAttribute("trvprofilegraphtype", 0);
	        Times = xmlReadStream.ReadDoubleAttribute("times", 0);

			WidthOfPageFactor = xmlReadStream.ReadDoubleAttribute("widthofpagefactor", 1.0);
            AspectRatio = xmlReadStream.ReadStringAttribute("aspectratio", "3:2");
            // Alignment is read as an int, which matches the int written by the stream Write.
            Alignment = xmlReadStream.ReadIntAttribute("alignment", 0);
        }

        /// <summary>
        /// Gets the type of this report section.
        /// </summary>
        public override SectionType SectionType
        {
            get { return SectionType.TRVProfile; }
        }

        /// <summary>
        /// Factor used to determine what percent of the page the
        /// graph will span.
        /// </summary>
        public double WidthOfPageFactor { get; set; }

        /// <summary>
        /// The alighment of the graph.
        /// </summary>
        public int Alignment { get; set; }

        /// <summary>
        /// The aspect ratio of the graph.
        /// </summary>
        public string AspectRatio { get; set; }

        /// <summary>
        /// Indicates if the graph should draw a border.
        /// </summary>
        public bool Border { get; set; }

        /// <summary>
        /// Times uses the time formatter with Unit.Seconds, so the grid shows the stored seconds in
        /// the project's time display unit. Border has no entry here, so it is not offered as an
        /// editable field.
        /// </summary>
        protected override FieldCollection InitializeAttributes()
        {
            FieldCollection attrs = new FieldCollection();

            attrs.Add(NewField("TRVProfileID", "TRVProfileIDNotes", typeof(int), 0));
            attrs.Add(NewField("TRVProfileGraphType", "TRVProfileGraphTypeNotes", typeof(int), 0));
            attrs.Add(NewField("WidthOfPageFactor", "WidthOfPageFactorNotes", NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent), Unit.UnitlessPercent, 1.0));
            attrs.Add(NewField("AspectRatio", "AspectRatioNotes", typeof(string), "3:2"));
            attrs.Add(NewField("Alignment", "AlignmentNotes", typeof(int), 0));
	        attrs.Add( NewField("Times", "TRVProfileTimesNotes", NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time), Unit.Seconds, 0.0) );

            return attrs;
        }

        /// <summary>
        /// Border is copied along with the persisted settings. The copy keeps the same Parent and
        /// DomainProject.
        /// </summary>
        protected override IReportElement NewCopy()
        {
            return new TRVProfileSectionElement(Parent, DomainProject)
            {
                TRVProfileID = TRVProfileID,
                TRVProfileGraphType = TRVProfileGraphType,
                AspectRatio = AspectRatio,
                WidthOfPageFactor = WidthOfPageFactor,
                Alignment = Alignment,
                Border = Border,
	            Times = Times
            };
        }

        protected override string GetSectionName()
        {
            return DefaultSectionName;
        }

		/// <summary>
		/// Gets the time in its display format.
		/// </summary>
	    private string GetTimeInDisplayFormat()
	    {
				// The handler converts from the storage unit (seconds) to the time formatter that
				// the DomainProject's NumericPresentationManager returns. The view string
				// therefore follows that formatter's display unit.
				NumericConversionHandler ch = new NumericConversionHandler(Unit.Seconds, this.DomainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Time )]);
				return ch.ViewStringFromStorageDouble(Times);
		}

	    private string GetDisplayUnitLabel()
	    {
		    // This reads the label from the same time formatter used in GetTimeInDisplayFormat, so
		    // the label matches the unit of that method's text.
		    return this.DomainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)].DisplayUnit.Label;
	    }
    }
}
