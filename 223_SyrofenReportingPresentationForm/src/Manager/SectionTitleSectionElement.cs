/*
 * Represents a report section that carries only a title string. It can be saved and loaded in two
 * ways, through an XmlDocument and through the storage stream, and both use a "sectiontitle"
 * element with a "title" attribute. Its single editable field is Title, and a copy keeps the same
 * parent, project and title.
 */
using System;
using System.Linq;
using Syrofen.Framework.Application;
using System.Xml;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    public class SectionTitleSectionElement : ReportDefinitionSectionElementBase
    {
        public SectionTitleSectionElement(IReportElement parent, IDomainProject domainProject) 
            : base(parent, domainProject) 
        {
            Title = String.Empty;
        }

        public override SectionType SectionType
        {
            get { return SectionType.SectionTitle; }
        }
        public String Title { get; set; }

        #region IPersist Implementation
        public override void Write(XmlDocument document, XmlElement parent)
        {
            XmlElement section = document.CreateElement("sectiontitle");
            XmlAttribute titleAttribute = document.CreateAttribute("title");
            titleAttribute.Value = Title;

            section.Attributes.Append(titleAttribute);
            parent.AppendChild(section);
        }

        public override void Read(XmlElement element)
        {

            // Reset first so a missing title attribute leaves an empty title rather than the
            // previous value.
            Title = String.Empty;

            if (element.HasAttribute("title"))
                Title = element.Attributes["title"].Value;
        }
        #endregion

    	/// <summary>
    	/// Write
    	/// </summary>
    	public override void Write(IStorageWriteStream astream)
    	{
    		var stream = astream as IStorageXmlWriteStream;
			stream.WriteStartElement("sectiontitle");
    		stream.WriteAttribute("title", Title);
    		stream.WriteEndElement();
    	}

    	/// <summary>
    	/// Read
    	/// </summary>
    	public override void Read(IStorageReadStream astream, int aiVersion)
    	{
			var stream = astream as IStorageXmlReadStream;
    		// Only the title attribute is read, defaulting to an empty string when absent.
    		Title = stream.ReadStringAttribute("title", String.Empty);
    	}

        #region ReportSectionElementBase Implementation
        protected override FieldCollection InitializeAttributes()
        {
            FieldCollection fields = new FieldCollection();
            // Uses the explicit label key "SectionTitleLabel" rather than the "TitleLabel" the
            // shorter overload would derive.
            fields.Add(NewField("Title", "SectionTitleLabel", "SectionTitleNotes", typeof(String), String.Empty));
            return fields;
        }
        protected override IReportElement NewCopy()
        {
            return new SectionTitleSectionElement(Parent, DomainProject) 
                { Title = Title };
        }

        protected override string GetSectionName()
        {
            // The name never depends on context, so it is always the localized default for the
            // SectionTitle type.
            return DefaultSectionName;
        }        
        #endregion
    }
}
