/*
 * Reads one binary output section that holds ScsCn rows. SectionSize stays 0 until
 * InitializeSection reads the 8-byte size at the section start. GetScsCnDataCollection reads the
 * element id and row count stored at fixed offsets, then the rows that follow, and builds a new
 * ScsCnCollection. Each call reads from the file again.
 */
using System.IO;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Common.Hydrology
{
	public class ScsCnCollectionFileSectionReader : FileSectionReaderBase, IScsCnCollectionFileSectionReader
	{
		#region Private Variables
		private long m_sectionSize;

		/// <summary>
		/// Offsets are relative to SectionOffset: an 8-byte size at 0, a 4-byte element id at 8,
		/// and a 4-byte row count at 12.
		/// </summary>
		private const long SECTION_SIZE_OFFSET = 0;
		private const long ELEMENTID_OFFSET = 8;
		private const long COUNT_OFFSET = 12;

		#endregion

		#region ctors

		public ScsCnCollectionFileSectionReader(long sectionOffset, BinaryReader reader)
			: base(OutputSectionType.Worksheets, sectionOffset, reader)
		{

		}

		#endregion

		#region Public Methods

		public override void InitializeSection()
		{
			m_sectionSize = ReadInt64(this.SectionOffset);
		}

		public IScsCnCollection GetScsCnDataCollection(int elementID)
		{
			int scsCnElementId = ReadInt32(this.SectionOffset + ELEMENTID_OFFSET);

			IScsCnCollection scsCnDataCollection = new ScsCnCollection(0);

			// A stored id of zero or less returns the empty collection created with id 0, without
			// reading the count or any rows.
			if (scsCnElementId > 0)
			{
				int scsCnDataCount = ReadInt32(this.SectionOffset + COUNT_OFFSET);

				scsCnDataCollection = new ScsCnCollection(scsCnElementId);

				// Rows are read in sequence after the count, each as a string followed by four
				// doubles. The fourth double is passed as the last ScsCn constructor argument, so
				// the field order must match the writer.
				for (int i = 0; i < scsCnDataCount; i++)
				{
					string description = ReadString();
					double runoffVolume = ReadDouble();
					double runoffTimeOfConcentration = ReadDouble();
					double adjustedCN = ReadDouble();
					double ignored = ReadDouble(); // area

					IScsCn scsCnData = new ScsCn(runoffVolume, runoffTimeOfConcentration, adjustedCN, ignored);
					scsCnData.Description = description;

					scsCnDataCollection.Add(scsCnData);
				}
			}

			return scsCnDataCollection;
		}

		#endregion

		#region Properties

		public override long SectionSize
		{
			get { return m_sectionSize; }
		}

		#endregion
	}
}
