/*
 * Collects report sections as they are requested, groups them by section number, then sorts and
 * merges them into one ordered list that is written to and read from a binary stream.
 * AddReportSection builds a section, may replace the storm frequency with a catchment's local
 * storm return event, and drops some form types. It then picks an add method by comparing against
 * the last accepted section's number, subsection, id and tag, which the Last* properties carry
 * between calls. PrepareForWrite must run after all adds and before Write. Read fills
 * SortedSections straight from the stream without grouping.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using System.IO;
using System;
using System.Collections.Generic;
namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Common
{
	public class ReportBuilder : IReportBuilder, IReadable, IWriteable
	{
		private IDomainDataSet DomainDataSet
		{
			get;
			set;
		}

		/// <summary>
		/// Section numbers in first-seen order; they drive the iteration in PrepareForWrite. The
		/// map lists have at least one entry each, because every list is created together with an
		/// add.
		/// </summary>
		private IList<SectionNumberType> Sections
		{
			get;
			set;
		}

		private IDictionary<SectionNumberType, IList<IReportBuilderSection>> ReportBuilderSectionMap
		{
			get;
			set;
		}

		/// <summary>
		/// LastSectionNumber through LastReportBuilderSection describe the previous accepted add;
		/// AddReportSection compares the next header against them.
		/// </summary>
		private SectionNumberType LastSectionNumber
		{
			get;
			set;
		}

		private int LastSubsectionNumber
		{
			get;
			set;
		}

		private int LastID
		{
			get;
			set;
		}

		private string LastTag
		{
			get;
			set;
		}

		private string LastLabel
		{
			get;
			set;
		}

		private NodeDirection LastNodeDirection
		{
			get;
			set;
		}

		private IReportBuilderSection LastReportBuilderSection
		{
			get;
			set;
		}

        /// <summary>
        /// Final output order, filled by PrepareForWrite or Read. Neither clears it first, so each
        /// call appends.
        /// </summary>
        public IList<IReportBuilderSection> SortedSections
		{
			get;
			private set;
		}

		public ReportBuilder(IDomainDataSet domainDataSet)
		{
			this.DomainDataSet = domainDataSet;
			this.SortedSections = new List<IReportBuilderSection>();
			this.Sections = new List<SectionNumberType>();
			this.ReportBuilderSectionMap = new Dictionary<SectionNumberType, IList<IReportBuilderSection>>();
		}

		public void PrepareForWrite()
		{
			for (int i = 0; i < this.Sections.Count; i++)
			{
				// Sorting by the ToString key puts equal entries next to each other, which
				// RemoveDuplicates needs.
				IList<IReportBuilderSection> list = this.ReportBuilderSectionMap[this.Sections[i]];
				((List<IReportBuilderSection>)list).Sort();
				// These four section types are only deduplicated when they hold more than one
				// entry. RainfallData is always deduplicated, which works because its list is
				// never empty.
				if (this.Sections[i] == SectionNumberType.OutletStructures && list.Count > 1)
				{
					list = this.RemoveDuplicates(list);
				}
				else
				{
					if (this.Sections[i] == SectionNumberType.Hydrographs && list.Count > 1)
					{
						list = this.RemoveDuplicates(list);
					}
					else
					{
						if (this.Sections[i] == SectionNumberType.RunoffHydrographs && list.Count > 1)
						{
							list = this.RemoveDuplicates(list);
						}
						else
						{
							if (this.Sections[i] == SectionNumberType.TimeVsElevation && list.Count > 1)
							{
								list = this.RemoveDuplicates(list);
							}
							else
							{
								if (this.Sections[i] == SectionNumberType.RainfallData)
								{
									list = this.RemoveDuplicates(list);
								}
							}
						}
					}
				}
				for (int j = 0; j < list.Count; j++)
				{
					this.SortedSections.Add(list[j]);
				}
			}
			((List<IReportBuilderSection>)this.SortedSections).Sort();
            // Each section is stamped with the current active scenario id after sorting. The cast
            // requires the concrete ReportBuilderSection type.
            for (int i = 0; i < this.SortedSections.Count; i++) ((ReportBuilderSection)this.SortedSections[i]).ScenarioId = this.DomainDataSet.ScenarioManager.ActiveScenarioID;
		}

		/// <summary>
		/// Keeps the first entry and then each entry whose key differs from its predecessor in the
		/// input. For example, keys A, A, B, B, A give A, B, A, so only sorted input yields unique
		/// keys.
		/// </summary>
		private IList<IReportBuilderSection> RemoveDuplicates(IList<IReportBuilderSection> subsections)
		{
			IList<IReportBuilderSection> list = new List<IReportBuilderSection>();
			list.Add(subsections[0]);
			for (int i = 1; i < subsections.Count; i++)
			{
				IReportBuilderSection reportBuilderSection = subsections[i - 1];
				IReportBuilderSection reportBuilderSection2 = subsections[i];
				string text = reportBuilderSection.ToString();
				string text2 = reportBuilderSection2.ToString();
				if (text != text2)
				{
					list.Add(reportBuilderSection2);
				}
			}
			return list;
		}

		private bool IsRationalMethod(int id)
		{
			// Returns false only when the catchment's runoff method value equals the enum's
			// default (zero) value; any other value returns true.
			IField field = this.DomainDataSet.FieldManager.DomainElementField("RunoffMethodType", "Hydrologic", "Catchment");
			RunoffMethodTypeEnum aRunoffMethodTypeEnum = (RunoffMethodTypeEnum)field.GetValue(id);
			if (aRunoffMethodTypeEnum == default(RunoffMethodTypeEnum))
			{
				return false;
			}
			return true;
		}

		private Guid LocalStormEventGuid(int id)
		{
			// Returns the catchment's storm event id only when local rainfall is switched on and
			// the stored id text is not null or empty. Otherwise it returns Guid.Empty. Text that
			// is not a valid Guid makes the constructor throw.
			IField field = this.DomainDataSet.FieldManager.DomainElementField("RainfallRunoff_UseLocalRainfall", "RainfallRunoff", "Catchment");
			if ((bool)field.GetValue(id))
			{
				IField field2 = this.DomainDataSet.FieldManager.DomainElementField("RainfallRunoff_StormEventID", "RainfallRunoff", "Catchment");
				string text = (string)field2.GetValue(id);
				if (text != null && text != string.Empty)
				{
					return new Guid(text);
				}
			}
			return Guid.Empty;
		}

		private string GetLocalStormFrequency(Guid localStormEventGuid)
		{
			ISupportElementManager supportElementManager = this.DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
			// Reloads the storm event list filtered on a storm identifier equal to the guid text.
			// Row 0 is then the match, if there is one.
			ICrossElementFieldListManager crossElementFieldListManager = supportElementManager.CrossElementFieldListManager("StormEventsCollection", new SortContextCollection(), new FilterContextCollection());
			IField field = crossElementFieldListManager.Field("StormEventsCollection_StormIdentifier");
			FilterContextCollection fccStormIdentifier = new FilterContextCollection();
			fccStormIdentifier.Add(field, ComparisonOperator.EqualTo, localStormEventGuid.ToString());
			crossElementFieldListManager.Reload(new SortContextCollection(), fccStormIdentifier);
			IField field2 = crossElementFieldListManager.Field("ElementID");
			string result = string.Empty;
			// When row 0 has an element id, the return event is read unitless and formatted as
			// text, for example 25 becomes "25". Otherwise the result stays empty.
			if (field2.GetValue(0) != DBNull.Value)
			{
				IUnitizedField unitizedField = crossElementFieldListManager.Field("StormEventsCollection_ReturnEvent") as IUnitizedField;
				unitizedField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.UnitlessUnit;
				result = unitizedField.GetDoubleValue(0).ToString();
			}
			return result;
		}

		/// <summary>
		/// Accepts every hydrograph regardless of the previous state. It records the new state but
		/// leaves LastTag unchanged.
		/// </summary>
		private void AddHydrographSection(SectionNumberType section, int subsection, IDataHeader printHeader, NodeDirection nodeDirection, IReportBuilderSection reportSection)
		{
			if (!this.ReportBuilderSectionMap.ContainsKey(section))
			{
				this.Sections.Add(section);
				this.ReportBuilderSectionMap.Add(section, new List<IReportBuilderSection>());
			}
			this.ReportBuilderSectionMap[section].Add(reportSection);
			this.LastSectionNumber = section;
			this.LastSubsectionNumber = subsection;
			this.LastID = printHeader.ID;
			this.LastLabel = printHeader.Label.ToUpper();
			this.LastNodeDirection = nodeDirection;
			this.LastReportBuilderSection = reportSection;
		}

		private void AddDifferentSection(SectionNumberType section, int subsection, IDataHeader printHeader, NodeDirection nodeDirection, IReportBuilderSection reportSection)
		{
			if (!this.ReportBuilderSectionMap.ContainsKey(section))
			{
				this.Sections.Add(section);
				this.ReportBuilderSectionMap.Add(section, new List<IReportBuilderSection>());
			}
			this.ReportBuilderSectionMap[section].Add(reportSection);
			this.LastSectionNumber = section;
			this.LastSubsectionNumber = subsection;
			this.LastID = printHeader.ID;
			this.LastLabel = printHeader.Label.ToUpper();
			this.LastNodeDirection = nodeDirection;
			this.LastReportBuilderSection = reportSection;
			// For PRE or POST tags, the tag is remembered and the frequency is trimmed and padded
			// to six characters, so "10" becomes "10" followed by four spaces.
			if (printHeader.Sublabel.Trim().ToUpper() == "PRE" || printHeader.Sublabel.Trim().ToUpper() == "POST")
			{
				this.LastTag = printHeader.Sublabel.Trim().ToUpper();
				((ReportBuilderSection)reportSection).StormFrequency = reportSection.StormFrequency.Trim().PadRight(6);
			}
			else
			{
				this.LastTag = null;
			}
		}

		/// <summary>
		/// Adds to an existing group. It assumes an earlier add for this section already created
		/// the map entry.
		/// </summary>
		private void AddNewSubsection(SectionNumberType section, int subsection, IDataHeader printHeader, NodeDirection nodeDirection, IReportBuilderSection reportSection)
		{
			this.ReportBuilderSectionMap[section].Add(reportSection);
			this.LastSectionNumber = section;
			this.LastSubsectionNumber = subsection;
			this.LastID = printHeader.ID;
			this.LastLabel = printHeader.Label.ToUpper();
			this.LastNodeDirection = nodeDirection;
			this.LastReportBuilderSection = reportSection;
			if (printHeader.Sublabel.Trim().ToUpper() == "PRE" || printHeader.Sublabel.Trim().ToUpper() == "POST")
			{
				this.LastTag = printHeader.Sublabel.Trim().ToUpper();
				((ReportBuilderSection)reportSection).StormFrequency = reportSection.StormFrequency.Trim().PadRight(6);
			}
			else
			{
				this.LastTag = null;
			}
		}

		/// <summary>
		/// Does not add to Sections. It relies on an earlier add having listed this section.
		/// </summary>
		private void AddNewSectionForNewID(SectionNumberType section, int subsection, IDataHeader printHeader, NodeDirection nodeDirection, IReportBuilderSection reportSection)
		{
			if (!this.ReportBuilderSectionMap.ContainsKey(section))
			{
				this.ReportBuilderSectionMap.Add(section, new List<IReportBuilderSection>());
			}
			this.ReportBuilderSectionMap[section].Add(reportSection);
			this.LastSectionNumber = section;
			this.LastSubsectionNumber = subsection;
			this.LastID = printHeader.ID;
			this.LastLabel = printHeader.Label.ToUpper();
			this.LastNodeDirection = nodeDirection;
			this.LastReportBuilderSection = reportSection;
			if (printHeader.Sublabel.Trim().ToUpper() == "PRE" || printHeader.Sublabel.Trim().ToUpper() == "POST")
			{
				this.LastTag = printHeader.Sublabel.Trim().ToUpper();
				((ReportBuilderSection)reportSection).StormFrequency = reportSection.StormFrequency.Trim().PadRight(6);
			}
			else
			{
				this.LastTag = null;
			}
		}

		/// <summary>
		/// For the same section, subsection and id, an entry is added only when the previous one
		/// had a tag and this tag differs; PRE after POST is added, and any repeat with no previous
		/// tag is dropped. The frequency is not padded here.
		/// </summary>
		private void AddSectionForNewTag(SectionNumberType section, int subsection, IDataHeader printHeader, NodeDirection nodeDirection, IReportBuilderSection reportSection)
		{
			if (this.LastTag != null && this.LastTag != printHeader.Sublabel.Trim().ToUpper())
			{
				if (!this.ReportBuilderSectionMap.ContainsKey(section))
				{
					this.ReportBuilderSectionMap.Add(section, new List<IReportBuilderSection>());
				}
				this.ReportBuilderSectionMap[section].Add(reportSection);
				this.LastSectionNumber = section;
				this.LastSubsectionNumber = subsection;
				this.LastID = printHeader.ID;
				this.LastLabel = printHeader.Label.ToUpper();
				this.LastNodeDirection = nodeDirection;
				this.LastTag = printHeader.Sublabel.Trim().ToUpper();
				this.LastReportBuilderSection = reportSection;
			}
		}

		public void AddReportSection(SectionNumberType section, int subsection, IDataHeader printHeader, string stormFrequency, NodeDirection nodeDirection)
		{
			// For a positive-id catchment whose runoff method is not the default value, the header
			// gets the catchment's local storm id. A non-empty id also replaces stormFrequency
			// with that storm's return event.
			if (printHeader.ID > 0 && (this.DomainDataSet.ModelingElementType(printHeader.ID) == ModelingElementType.DomainElement && this.DomainDataSet.DomainElementTypeID(printHeader.ID) == (int)DomainElementType.CatchmentElementManager && !this.IsRationalMethod(printHeader.ID)))
			{
				printHeader.StormEventGuid = this.LocalStormEventGuid(printHeader.ID);
				if (printHeader.StormEventGuid != Guid.Empty)
				{
					stormFrequency = this.GetLocalStormFrequency(printHeader.StormEventGuid);
				}
			}
			IReportBuilderSection reportBuilderSection = new ReportBuilderSection(this.DomainDataSet.ScenarioManager.ActiveScenarioID, section, subsection, printHeader, stormFrequency, this.DomainDataSet);
			switch (reportBuilderSection.Section)
			{
			// A section of None is rejected, and the form types listed below in detailed network
			// summaries and design storm summaries are dropped without being added.
			case SectionNumberType.None:
				throw new InvalidOperationException();
			case SectionNumberType.MasterNetworkSummary:
				break;
			case SectionNumberType.DetailedNetworkSummaries:
                DataType dataType = reportBuilderSection.Header.FormType;
                switch (dataType)
				{
				case DataType.FRMDIVERTRATING:
				case DataType.FRMPONDEVQCURVE:
				case DataType.FRMPUMPSTATION:
					return;
				}
				break;
			case SectionNumberType.DesignStormsSummary:
                dataType = printHeader.FormType;
                switch (dataType)
				{
				case DataType.FRMPULSEHYET:
				case DataType.FRMSCS_TYPE2STEP:
				case DataType.FRM_DESIGNSTORMSUMMARY_IDF:
				case DataType.FRM_SEPARATOR:
					return;
				}
				break;
			case SectionNumberType.RunoffHydrographs:
			{
                DataType aDataval = reportBuilderSection.Header.FormType;
				switch (aDataval)
				{
				case DataType.FRMRUNOFFHYG:
				case DataType.FRMSURRGHYGRUROFF:
					((DataHeader)printHeader).SetOwnerId(0);
					((DataHeader)printHeader).SetId(0);
					reportBuilderSection = new ReportBuilderSection(this.DomainDataSet.ScenarioManager.ActiveScenarioID, section, subsection, printHeader, string.Empty, this.DomainDataSet);
					break;
				}
				break;
			}
			}
			// Hydrographs skip the state comparison. Other sections are routed by whether the
			// section, subsection or id changed since the last accepted add, checked in that
			// order.
			if (section == SectionNumberType.Hydrographs)
			{
				this.AddHydrographSection(section, subsection, printHeader, nodeDirection, reportBuilderSection);
			}
			else
			{
				if (this.LastSectionNumber != section)
				{
					this.AddDifferentSection(section, subsection, printHeader, nodeDirection, reportBuilderSection);
				}
				else
				{
					if (this.LastSectionNumber == section && this.LastSubsectionNumber != subsection)
					{
						this.AddNewSubsection(section, subsection, printHeader, nodeDirection, reportBuilderSection);
					}
					else
					{
						if (this.LastSectionNumber == section && this.LastSubsectionNumber == subsection && this.LastID != printHeader.ID)
						{
							this.AddNewSectionForNewID(section, subsection, printHeader, nodeDirection, reportBuilderSection);
						}
						else
						{
							if (this.LastSectionNumber == section && this.LastSubsectionNumber == subsection && this.LastID == printHeader.ID)
							{
								this.AddSectionForNewTag(section, subsection, printHeader, nodeDirection, reportBuilderSection);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes the count and then each section right after the previous one. PrepareForWrite
		/// must have filled SortedSections first.
		/// </summary>
		public void Write(BinaryWriter writer, long location)
		{
			writer.BaseStream.Seek(location, SeekOrigin.Begin);
			writer.Write(this.SortedSections.Count);
			for (int i = 0; i < this.SortedSections.Count; i++)
			{
				this.SortedSections[i].Write(writer, writer.BaseStream.Position);
			}
		}

		public void Read(BinaryReader reader, long location)
		{
			reader.BaseStream.Seek(location, SeekOrigin.Begin);
			int num = reader.ReadInt32();
			for (int i = 0; i < num; i++)
			{
				// Each section is built with empty values and ids of 0, which skips the domain
				// lookups in its constructor, and then Read overwrites the stored fields. IsPond
				// is not part of the stream and stays false.
				IReportBuilderSection reportBuilderSection = new ReportBuilderSection(0, SectionNumberType.None, 0, new DataHeader(DataType.FRMNONE, 0, 0, 0, 0), string.Empty, this.DomainDataSet);
				reportBuilderSection.Read(reader, reader.BaseStream.Position);
				this.SortedSections.Add(reportBuilderSection);
			}
		}
	}
}
