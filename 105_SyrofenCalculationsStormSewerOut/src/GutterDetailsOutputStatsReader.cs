/*
 * Locates and reads per-link and per-section statistics in the stats section of a gutter details
 * result file, whose start comes from slot 3 of the footer's offset table. For each link in file
 * order, the section holds that link's 4-byte link stats values followed by the 4-byte values of
 * its sections. A link's position therefore depends on the section counts of all links before it,
 * taken from the header maps. Values are 4-byte floats widened to double, or 4-byte ints, and
 * flags are true only when the stored int is 1.
 */
using System;
using System.IO;

namespace Syrofen.Calculations.StormSewer.OutputReader
{
	/// <summary>
	/// Summary description for GutterDetailsOutputStatsReader.
	/// </summary>
	public class GutterDetailsOutputStatsReader
	{
		#region Data Members

		private FileStream m_FileStream;
		private GutterDetailsOutputReader m_OutputReader;
		private const int FOURBYTES = 4; // sizeof(int)

		#endregion // Data Members

		#region Initialization API

		public GutterDetailsOutputStatsReader(FileStream fileStream, GutterDetailsOutputReader outputReader)
		{
			m_FileStream = fileStream;
			m_OutputReader = outputReader;
		}

		#endregion // Initialization API

		#region Public Interface

		public double ReadLinkStatsDoubleResult(int gutterLinkIndex, int linkStatsResultIndex)
		{
			Int64 result_Location = GetOffsetOfStatsLinkResult(gutterLinkIndex, linkStatsResultIndex);
			BinaryReader.BaseStream.Seek(result_Location, SeekOrigin.Begin);
			return Convert.ToDouble(BinaryReader.ReadSingle());
		}

		public bool ReadLinkStatsBoolResult(int gutterLinkIndex, int linkStatsResultIndex)
		{
			Int64 result_Location = GetOffsetOfStatsLinkResult(gutterLinkIndex, linkStatsResultIndex);
			BinaryReader.BaseStream.Seek(result_Location, SeekOrigin.Begin);
			return BinaryReader.ReadInt32() == 1;
		}

		public double ReadSectionStatsDoubleResult(int gutterLinkIndex, int gutterSectionIndex, int sectionStatsResultIndex)
		{
			Int64 result_Location = GetOffsetOfStatsSectionResult(gutterLinkIndex, gutterSectionIndex, sectionStatsResultIndex);
			BinaryReader.BaseStream.Seek(result_Location, SeekOrigin.Begin);
			return Convert.ToDouble(BinaryReader.ReadSingle());
		}

		public Int32 ReadSectionStatsIntResult(int gutterLinkIndex, int gutterSectionIndex, int sectionStatsResultIndex)
		{
			Int64 result_Location = GetOffsetOfStatsSectionResult(gutterLinkIndex, gutterSectionIndex, sectionStatsResultIndex);
			BinaryReader.BaseStream.Seek(result_Location, SeekOrigin.Begin);
			return BinaryReader.ReadInt32();
		}

		public bool ReadSectionStatsBoolResult(int gutterLinkIndex, int gutterSectionIndex, int sectionStatsResultIndex)
		{
			return ReadSectionStatsIntResult(gutterLinkIndex, gutterSectionIndex, sectionStatsResultIndex) == 1;
		}

		#endregion // Public Interface

		#region Non-Public Interface

		protected System.IO.BinaryReader BinaryReader
		{
			get
			{
				return OutputReader.BinaryReader;
			}
		}

		protected System.IO.FileStream FileStream
		{
			get
			{
				return m_FileStream;
			}
		}

		public GutterDetailsOutputReader OutputReader
		{
			get
			{
				return m_OutputReader;
			}
		}


		protected Int64 GetOffsetForStartOfStatsResults()
		{
			return OutputReader.FooterSection.GetOffsetForStatsSection();
		}
		
		protected int CountOfSectionsForThisLink(int gutterLinkIndex)
		{
			// Turns the file-order index into the ID that keys the section count map.
			int gutterID = OutputReader.HeaderSection.GutterIndexToIDMap[gutterLinkIndex];
			return OutputReader.HeaderSection.GutterIDToSectionsMap[gutterID];
		}

		protected Int64 GetOffsetOfStatsLinkResult(int gutterLinkIndex, int gutterLinkStatsResultIndex)
		{
			Int64 outputFileStartBytePosition = GetOffsetForStartOfStatsResults();

			return outputFileStartBytePosition + 
				GetSizeOfStatsResultsPreceedingThisGutterLink(gutterLinkIndex) +
				 gutterLinkStatsResultIndex * FOURBYTES;
		}

		protected Int64 GetOffsetOfStatsSectionResult(int gutterLinkIndex, int gutterSectionIndex, int gutterSectionResultIndex)
		{
			Int64 result = 0;
			{
				// Worked example: for link 2, where link 0 has 3 sections and link 1 has 1, the
				// preceding size is (16 + 3 * 20) + (16 + 1 * 20) = 112. Section 1, result 2
				// (MaxSpread) then lands at start + 112 + 16 + 20 + 8 = start + 156.
				result += GetOffsetForStartOfStatsResults() + GetSizeOfStatsResultsPreceedingThisGutterLink(gutterLinkIndex);
				result += NumberOfGutterLinkStatsResults * FOURBYTES;
				result += gutterSectionIndex * (NumberOfGutterSectionStatsResults * FOURBYTES);
				result += gutterSectionResultIndex * FOURBYTES;
			}
			return result;
		}


		protected Int64 GetSizeOfStatsResultsPreceedingThisGutterLink(int gutterLinkIndex)
		{
			Int64 sizeTotal = 0;
			// Walks every earlier link, so the cost grows with the link index, and each step looks
			// up two header maps.
			for (int linkIndex = 0; linkIndex < gutterLinkIndex; linkIndex++)
			{
				Int64 thisLinkStatsSectionSize = NumberOfGutterLinkStatsResults * FOURBYTES;
				thisLinkStatsSectionSize += NumberOfGutterSectionStatsResults * FOURBYTES * CountOfSectionsForThisLink(linkIndex);
				sizeTotal += thisLinkStatsSectionSize;
			}
			return sizeTotal;
		}

		protected int NumberOfGutterLinkStatsResults
		{
			get
			{
				// Files before version 3 count as having no stats values, so every link and
				// section size here is zero.
				if (OutputReader.HeaderSection.VersionNumber < 3)
					return 0;
				return 4;
			}
		}

		protected int NumberOfGutterSectionStatsResults 
		{
			get
			{
				if (OutputReader.HeaderSection.VersionNumber < 3)
					return 0;
				return 5;
			}
		}


		#endregion // Non-Public Interface

	}
}
