/*
 * Reads a single first-flush volume from a fixed-layout worksheet block: a 4-byte version, a
 * 4-byte element ID, then an 8-byte double read at an absolute offset.
 */
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Worksheets
{
	public class FirstFlushFileSectionReader : FileSectionReaderBase, IWorksheetFirstFlushFileSection
	{
		#region Constructor(s)
		/// <summary>
		/// Creates a new instance of the FirstFlushFileSectionReader class.
		/// </summary>
		/// <param name="reader">File stream which contains a FirstFlushFileSection.</param>
		public FirstFlushFileSectionReader(long sectionOffset, BinaryReader reader)
			: base(OutputSectionType.Worksheets, sectionOffset, reader)
		{
		}
		#endregion

		#region FileSectionReaderBase Overrides
		public override void InitializeSection()
		{
		}
		#endregion

		#region IWorksheetFirstFlushFileSection
		#region Offsets
		private const long VERSION_OFFSET = 0;
		private const long ELEMENTID_OFFSET = VERSION_OFFSET + 4;
		/// <summary>
		/// The volume sits at byte 8 from the section start and is only present when the element ID
		/// is positive.
		/// </summary>
		private const long FIRSTFLUSHVOLUME_OFFSET = ELEMENTID_OFFSET + 4;
		#endregion

		public double GetFirstFlushVolume()
		{
			return ReadDouble(SectionOffset + FIRSTFLUSHVOLUME_OFFSET);
		}

		/// <summary>
		/// Unused.
		/// </summary>
		public override long SectionSize
		{
			get {
				int elementID = ReadInt32(SectionOffset + ELEMENTID_OFFSET);
				// A positive element ID means the volume follows, giving 8 + 8 = 16 bytes.
				// Otherwise the block ends after the ID, at 8 bytes.
				return elementID > 0? FIRSTFLUSHVOLUME_OFFSET + 8 : ELEMENTID_OFFSET + 4; }
        }
		#endregion
	}
}
