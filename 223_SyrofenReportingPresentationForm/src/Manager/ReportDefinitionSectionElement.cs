/*
 * Six report section types are defined here, each tied to one SectionType value and one fixed XML
 * tag. Each section writes itself as an empty element, either by appending a node under a given
 * parent in an XmlDocument or through a storage stream that is also an IStorageXmlWriteStream.
 * Each section's attribute list holds a single section-name field. NewCopy builds a fresh instance
 * with the same parent and project. The abstract base adds no state to ReportElementBase and only
 * declares the read and write members for the DOM and stream formats.
 */
using System.Xml;

using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Mapping.Forms;
using Syrofen.Reporting;
using Syrofen.Framework.Application;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
	#region HydraulicSummarySectionElement

	/// <summary>
	/// Hydraulic summary section; it has no fields of its own, so its written form is only the
	/// "hydraulicsummary" tag.
	/// </summary>
	public class HydraulicSummarySectionElement : ReportDefinitionSectionElementBase
	{
		#region Constructors

		public HydraulicSummarySectionElement(IReportElement parent, IDomainProject domainProject)
			: base(parent, domainProject)
		{ }

		#endregion
		#region Overridden members

		public override void Write(XmlDocument document, XmlElement parent)
		{
			// The tag name is the only thing that sets this section apart in the written XML; the
			// stream Write below uses the same name, so both formats produce the same element.
			XmlElement node = document.CreateElement("hydraulicsummary");
			parent.AppendChild(node);
		}

		public override void Read(XmlElement element)
		{ }
 
		public override void Read(IStorageReadStream astream, int aiVersion)
		{
		}
		/// <summary>
		/// The start and end calls are paired with nothing between them, giving an empty element;
		/// this depends on the stream also being an IStorageXmlWriteStream.
		/// </summary>
		public override void Write(IStorageWriteStream astream)
		{
			(astream as IStorageXmlWriteStream).WriteStartElement("hydraulicsummary");
			(astream as IStorageXmlWriteStream).WriteEndElement();
		}
		public override SectionType SectionType
		{
			get { return SectionType.HydraulicSummary; }
		}

		/// <summary>
		/// A new collection is built on each call, holding just the section-name field made by the
		/// base helper.
		/// </summary>
		protected override FieldCollection InitializeAttributes()
		{
			FieldCollection attributes = new FieldCollection();
			attributes.Add(NewSectionNameField());
			return attributes;
		}

		/// <summary>
		/// The class has no fields, so a copy needs only the parent and project passed to the
		/// constructor.
		/// </summary>
		protected override IReportElement NewCopy()
		{
			return new HydraulicSummarySectionElement(Parent, DomainProject);
		}

		/// <summary>
		/// No per-instance name is computed; the base default is returned as it is.
		/// </summary>
		protected override string GetSectionName()
		{
			return DefaultSectionName;
		}

		#endregion
	}
	#endregion

	#region LateralInventorySectionElement

	/// <summary>
	/// Lateral inventory section, written as "lateralinventory" and reported as
	/// SectionType.LateralInventory.
	/// </summary>
	public class LateralInventorySectionElement : ReportDefinitionSectionElementBase
	{
		#region Constructors

		public LateralInventorySectionElement(IReportElement parent, IDomainProject domainProject)
			: base(parent, domainProject)
		{ }

		#endregion
		#region Overridden members

		public override void Write(XmlDocument document, XmlElement parent)
		{
			XmlElement node = document.CreateElement("lateralinventory");
			parent.AppendChild(node);
		}

		public override void Read(XmlElement element)
		{ }
 
		public override void Read(IStorageReadStream astream, int aiVersion)
		{
		}
		/// <summary>
		/// The stream form mirrors the DOM Write above: one empty element with the same tag.
		/// </summary>
		public override void Write(IStorageWriteStream astream)
		{
			(astream as IStorageXmlWriteStream).WriteStartElement("lateralinventory");
			(astream as IStorageXmlWriteStream).WriteEndElement();
		}
		public override SectionType SectionType
		{
			get { return SectionType.LateralInventory; }
		}

		protected override FieldCollection InitializeAttributes()
		{
			FieldCollection attributes = new FieldCollection();
			attributes.Add(NewSectionNameField());
			return attributes;
		}

		/// <summary>
		/// The copy keeps the original's Parent, so it stays attached to the same report element.
		/// </summary>
		protected override IReportElement NewCopy()
		{
			return new LateralInventorySectionElement(Parent, DomainProject);
		}

		protected override string GetSectionName()
		{
			return DefaultSectionName;
		}

		#endregion
	}
	#endregion

	#region NetworkInventorySectionElement

	/// <summary>
	/// Network inventory section, written as "networkinventory" and reported as
	/// SectionType.NetworkInventory.
	/// </summary>
	public class NetworkInventorySectionElement : ReportDefinitionSectionElementBase
	{
		#region Constructors

		public NetworkInventorySectionElement(IReportElement parent, IDomainProject domainProject)
			: base(parent, domainProject)
		{ }

		#endregion
		#region Overridden members

		public override void Write(XmlDocument document, XmlElement parent)
		{
			// CreateElement only makes the node, and AppendChild attaches it; if the append step
			// were dropped, nothing would appear in the output.
			XmlElement node = document.CreateElement("networkinventory");
			parent.AppendChild(node);
		}

		public override void Read(XmlElement element)
		{ }
 
		public override void Read(IStorageReadStream astream, int aiVersion)
		{
		}
		public override void Write(IStorageWriteStream astream)
		{
			(astream as IStorageXmlWriteStream).WriteStartElement("networkinventory");
			(astream as IStorageXmlWriteStream).WriteEndElement();
		}
		public override SectionType SectionType
		{
			get { return SectionType.NetworkInventory; }
		}

		protected override FieldCollection InitializeAttributes()
		{
			FieldCollection attributes = new FieldCollection();
			attributes.Add(NewSectionNameField());
			return attributes;
		}

		/// <summary>
		/// The copy shares DomainProject with the original, so both refer to the same project.
		/// </summary>
		protected override IReportElement NewCopy()
		{
			return new NetworkInventorySectionElement(Parent, DomainProject);
		}

		protected override string GetSectionName()
		{
			return DefaultSectionName;
		}

		#endregion
	}
	#endregion

	#region PageBreakSectionElement

	/// <summary>
	/// Page break section. It is stored like the other sections, as an empty "pagebreak" element,
	/// with its type given by SectionType.PageBreak.
	/// </summary>
	public class PageBreakSectionElement : ReportDefinitionSectionElementBase
	{
		#region Constructors

		public PageBreakSectionElement(IReportElement parent, IDomainProject domainProject)
			: base(parent, domainProject)
		{ }

		#endregion
		#region Overridden members

		public override void Write(XmlDocument document, XmlElement parent)
		{
			XmlElement node = document.CreateElement("pagebreak");
			parent.AppendChild(node);
		}

		public override void Read(XmlElement element)
		{ }
 
		public override void Read(IStorageReadStream astream, int aiVersion)
		{
		}
		/// <summary>
		/// The stream form of a page break carries no content, only the element name.
		/// </summary>
		public override void Write(IStorageWriteStream astream)
		{
			(astream as IStorageXmlWriteStream).WriteStartElement("pagebreak");
			(astream as IStorageXmlWriteStream).WriteEndElement();
		}
		public override SectionType SectionType
		{
			get { return SectionType.PageBreak; }
		}

		/// <summary>
		/// A page break still gets a section-name field, so it is handled the same way as the other
		/// sections.
		/// </summary>
		protected override FieldCollection InitializeAttributes()
		{
			FieldCollection attributes = new FieldCollection();
			attributes.Add(NewSectionNameField());
			return attributes;
		}

		protected override IReportElement NewCopy()
		{
			return new PageBreakSectionElement(Parent, DomainProject);
		}

		protected override string GetSectionName()
		{
			return DefaultSectionName;
		}

		#endregion
	}
	#endregion

	#region PressurePipeInventorySectionElement

	/// <summary>
	/// Pressure pipe inventory section, written as "pressurepipeinventory" and reported as
	/// SectionType.PressurePipeInventory.
	/// </summary>
	public class PressurePipeInventorySectionElement : ReportDefinitionSectionElementBase
	{
		#region Constructors

		public PressurePipeInventorySectionElement(IReportElement parent, IDomainProject domainProject)
			: base(parent, domainProject)
		{ }

		#endregion
		#region Overridden members

		public override void Write(XmlDocument document, XmlElement parent)
		{
			XmlElement node = document.CreateElement("pressurepipeinventory");
			parent.AppendChild(node);
		}

		public override void Read(XmlElement element)
		{ }
 
		public override void Read(IStorageReadStream astream, int aiVersion)
		{
		}
		/// <summary>
		/// Both write paths use the same tag string, so changing one without the other makes the
		/// two formats disagree.
		/// </summary>
		public override void Write(IStorageWriteStream astream)
		{
			(astream as IStorageXmlWriteStream).WriteStartElement("pressurepipeinventory");
			(astream as IStorageXmlWriteStream).WriteEndElement();
		}
		public override SectionType SectionType
		{
			get { return SectionType.PressurePipeInventory; }
		}

		protected override FieldCollection InitializeAttributes()
		{
			FieldCollection attributes = new FieldCollection();
			attributes.Add(NewSectionNameField());
			return attributes;
		}

		/// <summary>
		/// The copy has the same concrete type as the original.
		/// </summary>
		protected override IReportElement NewCopy()
		{
			return new PressurePipeInventorySectionElement(Parent, DomainProject);
		}

		protected override string GetSectionName()
		{
			return DefaultSectionName;
		}

		#endregion
	}
	#endregion

	#region ProjectPropertiesSectionElement
	/// <summary>
	/// Project properties section, written as "projectproperties" and reported as
	/// SectionType.ProjectProperties.
	/// </summary>
	public class ProjectPropertiesSectionElement : ReportDefinitionSectionElementBase
	{
		#region Constructors

		public ProjectPropertiesSectionElement(IReportElement parent, IDomainProject domainProject)
			: base(parent, domainProject)
		{ }

		#endregion
		#region Overridden members

		public override void Write(XmlDocument document, XmlElement parent)
		{
			XmlElement node = document.CreateElement("projectproperties");		
			parent.AppendChild(node);
		}

		public override void Read(XmlElement element)
		{ }
 
		public override void Read(IStorageReadStream astream, int aiVersion)
		{
		}
		/// <summary>
		/// As in the other sections, the stream write adds no attributes, so the section name does
		/// not appear in this element.
		/// </summary>
		public override void Write(IStorageWriteStream astream)
		{
			(astream as IStorageXmlWriteStream).WriteStartElement("projectproperties");
			(astream as IStorageXmlWriteStream).WriteEndElement();
		}
		public override SectionType SectionType
		{
			get { return SectionType.ProjectProperties; }
		}

		protected override FieldCollection InitializeAttributes()
		{
			FieldCollection attributes = new FieldCollection();
			attributes.Add(NewSectionNameField());
			return attributes;
		}

		/// <summary>
		/// NewCopy passes the original's Parent and DomainProject on to the new instance.
		/// </summary>
		protected override IReportElement NewCopy()
		{
			return new ProjectPropertiesSectionElement(Parent, DomainProject);
		}

		protected override string GetSectionName()
		{
			return DefaultSectionName;
		}

		#endregion
	}
	#endregion

	#region ReportDefinitionSectionElementBase

	/// <summary>
	/// Shared base for every section type above. It declares the DOM and stream read and write
	/// members as abstract, so each section chooses its own tag, and it keeps no fields beyond
	/// ReportElementBase.
	/// </summary>
	public abstract class ReportDefinitionSectionElementBase : ReportElementBase, IReportDefinitionSectionElement
	{
		#region IReportDefinitionSectionElement

		/// <summary>
		/// The writer appends its node to the given parent instead of returning it, so the order of
		/// the caller's Write calls sets the order of the sections in the document.
		/// </summary>
		public abstract void Write(XmlDocument document, XmlElement parent);

		public abstract void Read(XmlElement element);
		#endregion

		#region Constructors

		/// <summary>
		/// The parent and project are passed straight to ReportElementBase; this class adds no
		/// setup of its own.
		/// </summary>
		public ReportDefinitionSectionElementBase(IReportElement parent, IDomainProject domainProject)
			: base(parent, domainProject)
		{}

		#endregion
		#region IStorageAtom

		/// <summary>
		/// aiVersion gives the stored format version to readers; none of the sections in this file
		/// use it.
		/// </summary>
		public abstract void Read(IStorageReadStream astream, int aiVersion);
		public abstract void Write(IStorageWriteStream astream);

		#endregion
	}
	#endregion
}
