/*
 * Reads a rational-method peak-flow worksheet block: version, element ID and time of
 * concentration, then a storm count. Fixed 56-byte records of seven doubles follow the count and
 * are gathered into a RationalMethodQPeakResultsCollection.
 */
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Worksheets;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Worksheets
{
	public class RationalMethodQPeakFileSectionReader : FileSectionReaderBase, IWorksheetRationalMethodQPeakSection
	{
		#region Constructor(s)
		/// <summary>
		/// Creates a new instance of the RationalMethodQPeakFileSectionReader class.
		/// </summary>
		/// <param name="reader">File stream which contains a RationalMethodQPeakFileSection.</param>
		public RationalMethodQPeakFileSectionReader(long sectionOffset, BinaryReader reader)
			: base(OutputSectionType.Worksheets, sectionOffset, reader)
		{
		}
		#endregion

		#region FileSectionReaderBase Overrides
		public override void InitializeSection()
		{
		}
		#endregion

		#region IWorksheetRationalMethodQPeakFileSection
		#region Offsets
		private const long VERSION_OFFSET = 0;
		private const long ELEMENTID_OFFSET = VERSION_OFFSET + 4;
		private const long TIME_OF_CONCENTRATION_OFFSET = ELEMENTID_OFFSET + 4;
		/// <summary>
		/// The storm count is at byte 16 (4 + 4 + 8), and the records start at byte 20.
		/// </summary>
		private const long STORM_COUNT_OFFSET = TIME_OF_CONCENTRATION_OFFSET + 8;
		private const long QPEAK_RESULTS_COLLECTION_OFFSET = STORM_COUNT_OFFSET + 4;
		#endregion

		public double GetTimeOfConcentration()
		{
			return ReadDouble(SectionOffset + TIME_OF_CONCENTRATION_OFFSET);
		}

		public IRationalMethodQPeakResultsCollection GetRationalMethodQPeakResults()
		{
			IRationalMethodQPeakResultsCollection collection = new RationalMethodQPeakResultsCollection();
			// After the count, the no-argument ReadDouble calls continue from the current
			// position. The seven fields of each record must therefore be read in this exact
			// order.
			Seek(SectionOffset + STORM_COUNT_OFFSET);
			int count = Reader.ReadInt32();

			for (int i = 0; i < count; i++)
			{
				double timeSeriesStartElapsed = ReadDouble();
				double timeSeriesEndElapsed = ReadDouble();
				double duration = ReadDouble();
				double cPeakResults = ReadDouble();
				double iPeakResults = ReadDouble();
				double aPeakResults = ReadDouble();
				double qPeakResults = ReadDouble();

				collection.Add(timeSeriesStartElapsed, timeSeriesEndElapsed, duration, 
					cPeakResults, iPeakResults, aPeakResults, qPeakResults);
			}
			return collection;
		}

		/// <summary>
		/// Unused.
		/// </summary>
		public override long SectionSize
		{
			get
			{
				int elementID = ReadInt32(SectionOffset + ELEMENTID_OFFSET);
				if (elementID > 0)
				{
					int count = ReadInt32(SectionOffset + STORM_COUNT_OFFSET);
					// Each record holds seven 8-byte doubles, or 56 bytes. With 3 storms the size
					// is 20 + 3 × 56 = 188.
					return QPEAK_RESULTS_COLLECTION_OFFSET + (count * 56);
				}
				// A non-positive element ID means only the version and ID are present, 8 bytes,
				// and no storm count is read.
				return ELEMENTID_OFFSET + 4;
			}
		}
		#endregion 
	}
}
