/*
 * Reads a fixed-layout overlay hydrograph worksheet block: a version int, three doubles for
 * estimated storage and a from/to time window, then inflow and outflow hydrograph IDs. Each getter
 * seeks to its own fixed offset before reading, so they can be called in any order.
 */
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using unit = Syrofen.Support.Units.Unit;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Worksheets
{
	public class OverlayHydrographFileSectionReader : FileSectionReaderBase
	{
		#region Constructor(s)
		/// <summary>
		/// Creates a new instance of the OverlayHydrographFileSectionReader class.
		/// </summary>
		/// <param name="reader">File stream which contains a OverlayHydrographFileSection.</param>
		public OverlayHydrographFileSectionReader(long sectionOffset, BinaryReader reader)
			: base(OutputSectionType.Worksheets, sectionOffset, reader)
		{
		}
		#endregion

		#region FileSectionReaderBase Overrides
		public override void InitializeSection()
		{
		}
		#endregion

		#region IWorksheetOverlayHydrographFileSection
		#region Offsets
		private const int VERSION_OFFSET = 0;
		private const int ESTIMATEDSTORAGE_OFFSET = VERSION_OFFSET + 4;
		private const int FROMTIME_OFFSET = ESTIMATEDSTORAGE_OFFSET + 8;
		private const int TOTIME_OFFSET = FROMTIME_OFFSET + 8;
		/// <summary>
		/// The inflow ID is at byte 28 (4 + 3 × 8) and the outflow ID at byte 32.
		/// </summary>
		private const int INFLOWHYDROGRAPHID_OFFSET = TOTIME_OFFSET + 8;
		private const int OUTFLOWHYDROGRAPHID_OFFSET = INFLOWHYDROGRAPHID_OFFSET + 4;
		#endregion

		public double GetEstimatedStorage(int id)
		{
			// Seek comes first because the shared reader may have been moved by another section's
			// reads.
			Seek(SectionOffset + ESTIMATEDSTORAGE_OFFSET);
			return Reader.ReadDouble();
		}

		public double GetFromTime(int id)
		{
			Seek(SectionOffset + FROMTIME_OFFSET);
			// The stored double is passed through unit.Hours.ConvertFrom with unit.Seconds as the
			// source unit, so callers get the value in the Hours unit rather than as stored.
			// GetToTime does the same.
			return unit.Hours.ConvertFrom(Reader.ReadDouble(), unit.Seconds);
		}

		public double GetToTime(int id)
		{
			Seek(SectionOffset + TOTIME_OFFSET);
			return unit.Hours.ConvertFrom(Reader.ReadDouble(), unit.Seconds);
		}

		public int GetInflowHydrographID(int id)
		{
			Seek(SectionOffset + INFLOWHYDROGRAPHID_OFFSET);
			return Reader.ReadInt32();
		}

		public int GetOutflowHydrographID(int id)
		{
			Seek(SectionOffset + OUTFLOWHYDROGRAPHID_OFFSET);
			return Reader.ReadInt32();
		}

		/// <summary>
		/// Unused.
		/// </summary>
		public override long SectionSize
		{
			// The size is fixed at 32 + 4 = 36 bytes.
			get { return OUTFLOWHYDROGRAPHID_OFFSET + 4; }
		}
		#endregion
	}
}
