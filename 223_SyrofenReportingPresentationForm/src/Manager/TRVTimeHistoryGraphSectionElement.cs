/*
 * Describes a time-history graph section of a report and saves it to, and loads it from, XML in
 * two ways: through an XmlDocument and through the storage stream interfaces. It adds page width
 * factor, aspect ratio and alignment to the pipe id, node id, graph type and scenario list held by
 * the base class. Both Read methods rebuild TRVTimeHistoryPath from the two ids once they are
 * read, so the pair matches the ids. Alignment is held as an int but saved as the
 * ReportingAlignment name.
 */
namespace Syrofen.Reporting.Presentation.Forms.Manager
{
	using System;
	using System.Xml;

	using Syrofen.Framework.Application;
	using Syrofen.Framework.Support;
	using Syrofen.Reporting;
	using Syrofen.Support.Library;
	using Syrofen.Support.Storage;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;
	using Syrofen.Reporting.Presentation.XtraReports;

	public class TRVTimeHistoryGraphSectionElement : TRVTimeHistorySectionElementBase
	{
		#region Constructors

		/// <summary>
		/// These defaults match the fallbacks in Read(IStorageReadStream, int): a 3:2 aspect ratio,
		/// left alignment and a width factor of 1.0.
		/// </summary>
		public TRVTimeHistoryGraphSectionElement(IReportElement parent, IDomainProject domainProject)
			: base(parent, domainProject)
		{
			AspectRatio = "3:2";
			Alignment = (int)ReportingAlignment.Left;
			WidthOfPageFactor = 1.0;
		}
		#endregion

		#region Private Methods

		#region IReportDefinitionSectionElement Members (override)

		/// <summary>
		/// Writes one trvtimehistorygraph child under parent; the attribute names must match those
		/// Read(XmlElement) looks for. TRVTimeHistoryPath itself is not written, because Read
		/// rebuilds it from the two ids.
		/// </summary>
		public override void Write(XmlDocument document, XmlElement parent)
		{
			XmlElement result = document.CreateElement("trvtimehistorygraph");
			XmlAttribute attr = null;
			attr = document.CreateAttribute("trvtimehistorypipeid");
			attr.Value = TRVTimeHistoryPipeID.ToString();
			result.Attributes.Append(attr);
			
			attr = document.CreateAttribute("trvtimehistorynodeid");
			attr.Value = TRVTimeHistoryNodeID.ToString();
			result.Attributes.Append(attr);
			
			attr = document.CreateAttribute("trvtimehistorygraphtype");
			attr.Value = TimeHistoryGraphType.ToString();
			result.Attributes.Append(attr);

			attr = document.CreateAttribute("widthofpagefactor");
			attr.Value = WidthOfPageFactor.ToString();
			result.Attributes.Append(attr);

			attr = document.CreateAttribute("aspectratio");
			attr.Value = AspectRatio;
			result.Attributes.Append(attr);

			attr = document.CreateAttribute("alignment");
			attr.Value = ((ReportingAlignment)Alignment).ToString();
			result.Attributes.Append(attr);
			
			attr = document.CreateAttribute("trvadditionalscenarios");
			// Scenario ids go out as one comma-separated string, so ids 3 and 7 become "3,7";
			// GetScenarioList drops the parent section's scenario first.
			attr.Value = GetScenarioList();
			result.Attributes.Append(attr);

			parent.AppendChild(result);
		}

		/// <summary>
		/// A missing attribute leaves the current value, so a new element keeps its constructor
		/// defaults. The id and graph type attributes go through int.Parse, which throws on text
		/// that is not a whole number.
		/// </summary>
		public override void Read(XmlElement element)
		{
			if (element.HasAttribute("trvtimehistorypipeid"))
			{
				TRVTimeHistoryPipeID = int.Parse(element.Attributes["trvtimehistorypipeid"].Value);
			}
			if (element.HasAttribute("trvtimehistorynodeid"))
			{
				TRVTimeHistoryNodeID = int.Parse(element.Attributes["trvtimehistorynodeid"].Value);
			}
			
			if (element.HasAttribute("trvtimehistorygraphtype"))
			{
				TimeHistoryGraphType = int.Parse(element.Attributes["trvtimehistorygraphtype"].Value);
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
				// An alignment name that ReportingAlignment does not define falls back to Left
				// instead of failing the whole read; case is ignored, so "left" and "Left" both
				// parse.
				try
				{
					Alignment = (int)Enum.Parse(typeof(ReportingAlignment), element.Attributes["alignment"].Value, true);
				}
				catch
				{
					Alignment = (int)ReportingAlignment.Left;
				}
			}
			TRVTimeHistoryPath = new Pair(TRVTimeHistoryPipeID, TRVTimeHistoryNodeID);
			if (element.HasAttribute("trvadditionalscenarios"))
			{
				string scenarios = element.Attributes["trvadditionalscenarios"].Value;
				// The parsed ids are added to AdditionalScenarios; the list is not cleared first.
				AdditionalScenarios.AddRange(GetScenarioList(scenarios));
			}
		}

		#endregion

		#region IStorage  Members

		/// <summary>
		/// Mirrors Write(XmlDocument, XmlElement) with the same element and attribute names. The
		/// stream is cast with as, so it must be an IStorageXmlWriteStream.
		/// </summary>
		public override void Write(IStorageWriteStream astream)
		{
			IStorageXmlWriteStream xmlStream = astream as IStorageXmlWriteStream;

			xmlStream.WriteStartElement("trvtimehistorygraph");
			(astream as IStorageXmlWriteStream).WriteAttribute("trvtimehistorypipeid", TRVTimeHistoryPipeID);
			(astream as IStorageXmlWriteStream).WriteAttribute("trvtimehistorynodeid", TRVTimeHistoryNodeID);
			(astream as IStorageXmlWriteStream).WriteAttribute("trvtimehistorygraphtype", TimeHistoryGraphType);
			(astream as IStorageXmlWriteStream).WriteAttribute("widthofpagefactor", WidthOfPageFactor);
			(astream as IStorageXmlWriteStream).WriteAttribute("aspectratio", AspectRatio);
			xmlStream.WriteAttribute("alignment", ((ReportingAlignment)Alignment).ToString());
			xmlStream.WriteAttribute("trvadditionalscenarios", GetScenarioList());

			xmlStream.WriteEndElement();
		}

		/// <summary>
		/// aiVersion is not used. Every attribute has a default, so a bare element loads with ids
		/// 0, graph type 0, width factor 1.0, aspect 3:2 and left alignment. An alignment name that
		/// does not parse makes Enum.Parse throw out of this method.
		/// </summary>
		public override void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageXmlReadStream xmlStream = astream as IStorageXmlReadStream;
			TRVTimeHistoryPipeID = xmlStream.ReadIntAttribute("trvtimehistorypipeid", 0);
			TRVTimeHistoryNodeID = xmlStream.ReadIntAttribute("trvtimehistorynodeid", 0);
			
			TimeHistoryGraphType = xmlStream.ReadIntAttribute("trvtimehistorygraphtype", 0);
			WidthOfPageFactor = xmlStream.ReadDoubleAttribute("widthofpagefactor", 1.0);
			AspectRatio = xmlStream.ReadStringAttribute("aspectratio", "3:2");
			Alignment = (int)Enum.Parse(typeof(ReportingAlignment), 
										xmlStream.ReadStringAttribute("alignment", ReportingAlignment.Left.ToString()), 
										true);
			TRVTimeHistoryPath = new Pair(TRVTimeHistoryPipeID, TRVTimeHistoryNodeID);
			string storedAdditionalScenarios = xmlStream.ReadStringAttribute("trvadditionalscenarios", String.Empty);
			AdditionalScenarios.AddRange(GetScenarioList(storedAdditionalScenarios));
		}

		#endregion

		#endregion

		#region Public Properties

		#region IReportElement Members (override)

		public override SectionType SectionType
		{
			get { return SectionType.TRVTimeHistoryGraph; }
		}

		#endregion

		public double WidthOfPageFactor { get; set; }

		public string AspectRatio { get; set; }

		/// <summary>
		/// Holds a ReportingAlignment value as an int; both Write methods turn it back into the
		/// enum name.
		/// </summary>
		public int Alignment { get; set; }

		#endregion

		#region ReportDefinitionSectionElementBase (override)

		/// <summary>
		/// Each field is named after a property of this class or its base and carries a notes key
		/// and a default value.
		/// </summary>
		protected override FieldCollection InitializeAttributes()
		{
			FieldCollection fields = new FieldCollection();
			fields.Add(NewField("AdditionalScenariosLabel", "AdditionalScenariosLabelNotes", typeof(string), string.Empty));
			fields.Add(NewField("TRVTimeHistoryPath", "TRVTimeHistoryPathNotes", typeof(Pair), new Pair(0, 0)));
			fields.Add(NewField("TimeHistoryGraphType", "TRVTimeHistoryGraphTypeNotes", typeof(int), 0));

			fields.Add(NewField("WidthOfPageFactor", "WidthOfPageFactorNotes", NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent), Unit.UnitlessPercent, 1.0));
			fields.Add(NewField("AspectRatio", "AspectRatioNotes", typeof(string), "3:2"));
			fields.Add(NewField("Alignment", "AlignmentNotes", typeof(int), 0));
			return fields;
		}

		/// <summary>
		/// Copies the settings, the two IDs, AdditionalScenarios and the path pair built from the IDs.
		/// </summary>
		protected override IReportElement NewCopy()
		{
			TRVTimeHistoryGraphSectionElement result = new TRVTimeHistoryGraphSectionElement(Parent, DomainProject);
			result.Expanded = Expanded;
			result.WidthOfPageFactor = WidthOfPageFactor;
			result.AspectRatio = AspectRatio;
			result.Alignment = Alignment;
			result.TRVTimeHistoryNodeID = TRVTimeHistoryNodeID;
			result.TRVTimeHistoryPipeID = TRVTimeHistoryPipeID;
			result.TimeHistoryGraphType = TimeHistoryGraphType;
			result.TRVTimeHistoryPath = new Pair(TRVTimeHistoryPipeID, TRVTimeHistoryNodeID);
			// The ids are added to the new element's own list, made by its constructor, so later
			// changes to one element's list do not reach the other.
			result.AdditionalScenarios.AddRange(AdditionalScenarios);
			return result;
		}
		#endregion

		#region SectionElementBase (override)

		protected override string GetSectionName()
		{
			return DefaultSectionName;
		}

		#endregion
	}
}
