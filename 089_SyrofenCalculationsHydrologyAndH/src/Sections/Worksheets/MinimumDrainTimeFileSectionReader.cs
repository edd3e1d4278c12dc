/*
 * Exposes the pond ID from a fixed 44-byte worksheet block. The block is laid out as a 4-byte
 * version, four 8-byte values, then two 4-byte IDs. Only the pond ID has a getter.
 */
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Worksheets
{
	public class MinimumDrainTimeFileSectionReader : FileSectionReaderBase, IWorksheetMinimumDrainTimeFileSection
	{
		#region Constructor(s)
		/// <summary>
		/// Creates a new instance of the MinimumDrainTimeFileSectionReader class.
		/// </summary>
		/// <param name="reader">File stream which contains a MinimumDrainTimeFileSection.</param>
		public MinimumDrainTimeFileSectionReader(long sectionOffset, BinaryReader reader)
			: base(OutputSectionType.Worksheets, sectionOffset, reader)
		{
		}
		#endregion

		#region FileSectionReaderBase Overrides
		/// <summary>
		/// There is no header to parse. The getter reads directly at a fixed offset from
		/// SectionOffset.
		/// </summary>
		public override void InitializeSection()
		{
		}
		#endregion

		#region IWorksheetMinimumDrainTimeFileSection
		#region Offsets
		private const int VERSION_OFFSET = 0;
		private const int ELEVATION_OFFSET = VERSION_OFFSET + 4;
		private const int STARTTIME_OFFSET = ELEVATION_OFFSET + 8;
		private const int INCREMENT_OFFSET = STARTTIME_OFFSET + 8;
		private const int ENDTIME_OFFSET = INCREMENT_OFFSET + 8;
		/// <summary>
		/// The pond ID is at byte 36: 4 bytes of version plus four 8-byte fields.
		/// </summary>
		private const int PONDID_OFFSET = ENDTIME_OFFSET + 8;
		private const int OUTLETSTRUCTUREID_OFFSET = PONDID_OFFSET + 4;
		#endregion

		public int GetPondID()
		{
			return ReadInt32(SectionOffset + PONDID_OFFSET);
		}

		/// <summary>
		/// Unused.
		/// </summary>
		public override long SectionSize
		{
			// The size is fixed whatever the content: 40 + 4 = 44 bytes, ending after the outlet
			// structure ID.
			get { return OUTLETSTRUCTUREID_OFFSET + 4; }
		}
		#endregion
	}
}
