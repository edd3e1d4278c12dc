/*
 * Represents one report entry: section number, subsection, data header, storm frequency and a node
 * direction worked out from the header at construction. ToString builds an upper-case key of
 * fixed-width parts. CompareTo orders entries by that key, and ReportBuilder uses it to drop
 * duplicates. Write and Read store scenario id, section, subsection, frequency, direction and then
 * the header, in the same order. IsPond and IncludeGraph are not stored.
 */
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using System.Text;
using System.IO;
using System;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Common
{
	public class ReportBuilderSection : IReportBuilderSection, IComparable<IReportBuilderSection>, IReadable, IWriteable
	{
		private IDomainDataSet DomainDataSet
		{
			get;
			set;
		}

		public int ScenarioId
		{
			get;
			set;
		}

		public SectionNumberType Section
		{
			get;
			set;
		}

		public int Subsection
		{
			get;
			set;
		}

		public IDataHeader Header
		{
			get;
			private set;
		}

		public string StormFrequency
		{
			get;
			set;
		}

		public NodeDirection NodeDirection
		{
			get;
			private set;
		}

		public bool IsPond
		{
			get;
			private set;
		}

		public bool IncludeGraph
		{
			get;
			set;
		}

		private IField m_fieldLabel;

		private IField LabelField
		{
			get
			{
				// Looked up once on first use and reused by every later ToString call.
				if (this.m_fieldLabel == null)
                    this.m_fieldLabel = this.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0);
				return this.m_fieldLabel;
			}
		}

		public ReportBuilderSection(int scenarioID, SectionNumberType section, int subsection, IDataHeader printHeader, string stormFrequency, IDomainDataSet domainDataSet)
		{
			this.ScenarioId = scenarioID;
			this.Section = section;
			this.Subsection = subsection;
			this.StormFrequency = stormFrequency;
			this.DomainDataSet = domainDataSet;
			this.Header = printHeader;
			// Null frequency becomes empty, so later Trim calls and Write never receive null.
			if (string.IsNullOrEmpty(this.StormFrequency)) this.StormFrequency = string.Empty;
			// A direction is set only for pond-add forms, or for existing domain elements with a
			// positive id whose form name does not start with FRMVOL and which are pond-add forms
			// or pond elements. Every other case gets NONE.
			if (this.Header.FormType == DataType.FRMNODEPONDADD || (this.Header.ID > 0 && this.DomainDataSet.Exists(this.Header.ID) && this.DomainDataSet.ModelingElementType(this.Header.ID) == ModelingElementType.DomainElement))
			{
                if (!this.Header.FormType.ToString().ToUpperInvariant().StartsWith("FRMVOL"))
				{
					if (this.Header.FormType == DataType.FRMNODEPONDADD || this.DomainDataSet.DomainElementTypeID(this.Header.ID) == (int)DomainElementType.PondElementManager)
					{
						// IN, OUT and INF suffixes map directly; any other suffix counts as IN.
						if (this.Header.Suffix == SuffixType.IN)
							this.NodeDirection = NodeDirection.IN;
						else if (this.Header.Suffix == SuffixType.OUT)
							this.NodeDirection = NodeDirection.OUT;
						else if (this.Header.Suffix == SuffixType.INF)
							this.NodeDirection = NodeDirection.INF;
						else
							this.NodeDirection = NodeDirection.IN;
						// PONDEVQ forms get no direction but are still marked as ponds.
						if (this.Header.FormType == DataType.PONDEVQ)
							this.NodeDirection = NodeDirection.NONE;
						this.IsPond = true;
					}
					else
						this.NodeDirection = NodeDirection.NONE;
				}
				else
					this.NodeDirection = NodeDirection.NONE;
			}
			else
				this.NodeDirection = NodeDirection.NONE;
		}

		/// <summary>
		/// Key parts in order: section number, label padded to 255, direction or three spaces,
		/// frequency, the Label field value at the ScenarioId row, subsection, and the localized
		/// section name padded to 32. The wide label padding means keys compare by section, then
		/// label, before direction.
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(StringLibrary.GetSmartLabel(((int)this.Section).ToString()));
            stringBuilder.Append(this.Header.Label.Trim().PadRight(255));
			if (this.NodeDirection != NodeDirection.NONE)
			{
				if (this.Header.FormType == DataType.FRMNODEPONDADD)
				{
					// For pond-add forms, the last two padding characters of the label become "IN"
					// before the direction is appended. A label "P1" with OUT therefore ends in
					// "INOUT".
					stringBuilder.Remove(stringBuilder.Length - 2, 2);
					stringBuilder.Append("IN");
				}
				stringBuilder.Append(this.NodeDirection.ToString());
			}
			else
				stringBuilder.Append(new string(' ', 3));
			stringBuilder.Append(StringLibrary.GetSmartLabel(this.StormFrequency));
			stringBuilder.Append(StringLibrary.GetSmartLabel((string)this.LabelField.GetValue(this.ScenarioId)));
			stringBuilder.Append(StringLibrary.GetSmartLabel(this.Subsection.ToString()));
			stringBuilder.Append(TextManager.Current[this.Section.ToString(), new string[0]].PadRight(32));
			return stringBuilder.ToString().ToUpper();
		}

		/// <summary>
		/// Prints a readable dump of the entry and its sort key to the console. A storm event id,
		/// when present, is shown instead of the frequency.
		/// </summary>
		public void Output()
		{
               Console.WriteLine("     Section:  " + TextManager.Current[this.Section.ToString(), new string[0]]);
			Console.WriteLine("  Subsection:  " + this.Subsection.ToString());
			Console.WriteLine("   Form Type:  " + TextManager.Current[this.Header.FormType.ToString().Trim(), new string[0]] + "\t\t[" + this.Header.FormType.ToString().Trim() + "]");
			Console.Write("       Label:  " + this.Header.Label.Trim());
			if (this.NodeDirection != NodeDirection.NONE)
				Console.WriteLine("\t" + this.NodeDirection.ToString());
			else
				Console.WriteLine("");
			if (!string.IsNullOrEmpty(this.Header.Sublabel))
				Console.WriteLine("         Tag:  " + this.Header.Sublabel.Trim());
			if (this.Header.StormEventGuid != Guid.Empty)
				Console.WriteLine("Return Event:  " + this.Header.StormEventGuid.ToString());
			else
				Console.WriteLine("   Frequency:  " + this.StormFrequency);
			Console.WriteLine("\"" + this.ToString() + "\"");
			Console.WriteLine("");
		}

		public int CompareTo(IReportBuilderSection other)
		{
			// Compares the two keys with the current culture's string comparison.
			return this.ToString().CompareTo(other.ToString());
		}

		public void Write(BinaryWriter writer, long location)
		{
			writer.BaseStream.Seek(location, SeekOrigin.Begin);
			writer.Write(this.ScenarioId);
			writer.Write((int)this.Section);
			writer.Write(this.Subsection);
			writer.Write(this.StormFrequency);
			writer.Write((int)this.NodeDirection);		
            this.Header.Write(writer, writer.BaseStream.Position);
		}

		/// <summary>
		/// Reads fields in the order Write stores them. The header is read into the existing Header
		/// object, so it must not be null.
		/// </summary>
		public void Read(BinaryReader reader, long location)
		{
			reader.BaseStream.Seek(location, SeekOrigin.Begin);
			this.ScenarioId = reader.ReadInt32();
			this.Section = (SectionNumberType)reader.ReadInt32();
			this.Subsection = reader.ReadInt32();
			this.StormFrequency = reader.ReadString();
			this.NodeDirection = (NodeDirection)reader.ReadInt32();
			this.Header.Read(reader, reader.BaseStream.Position);
		}
	}
}
