/*
 * Reads an SCS curve number volume worksheet section. An 8-byte header (version, element ID) is
 * followed, when the element ID is positive, by three nested sections laid end to end: the curve
 * number collection, cumulative runoff volumes and weighted runoff volumes. InitializeSection
 * finds each nested reader by adding the earlier sizes to a running total, so it must run before
 * any getter. Getters decode on first use and cache the result. Both runoff collections are
 * decoded alongside the curve number collection, which is itself fetched once and reused.
 */
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Common.Hydrology;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Worksheets
{
	public class SCSCNVolumeFileSectionReader : FileSectionReaderBase, IWorksheetScsCnVolumeSectionReader, IScsCnCollectionFileSectionReader
	{
		/// <summary>
		/// These caches are filled on first request. Once set they are returned unchanged, so later
		/// calls never reread the stream.
		/// </summary>
		private IScsCnCollection m_scs;
		private IScsCnRunoffVolumeCollection m_weightedCnResults;
		private IScsCnRunoffVolumeCollection m_cumulativeResults;
		private long m_sectionSize;

		#region Constructor(s)
		/// <summary>
		/// Creates a new instance of the SCSCNVolumeFileSectionReader class.
		/// </summary>
		/// <param name="reader">File stream which contains a SCSCNVolumeFileSection.</param>
		public SCSCNVolumeFileSectionReader(long sectionOffset, BinaryReader reader)
			: base(OutputSectionType.Worksheets, sectionOffset, reader)
		{
		}
		#endregion

		#region FileSectionReaderBase Overrides
		public override void InitializeSection()
		{
			// Reads the element ID at its absolute offset before deciding whether the nested
			// sections exist.
			int elementID = ReadInt32(SectionOffset + ELEMENTID_OFFSET);
			Seek(SectionOffset + DATA_OFFSET);
			if (elementID > 0)
			{
				// The running size starts at 8, the header length, which is also where the first
				// nested section begins.
				m_sectionSize = 8;
				ScsCnCollectionFileSection = new ScsCnCollectionFileSectionReader(SectionOffset + m_sectionSize, Reader);
				ScsCnCollectionFileSection.InitializeSection();
				// Each nested section is initialized before its size is added, so the next one's
				// start is known. For example, a 100-byte curve number block and a 60-byte
				// cumulative block put the weighted block at SectionOffset + 168.
				m_sectionSize += ScsCnCollectionFileSection.SectionSize;

				CumulativeScsCnRunoffFileSection = new ScsCnRunoffVolumeFileSectionReader(SectionOffset + m_sectionSize, Reader);
				CumulativeScsCnRunoffFileSection.InitializeSection();
				m_sectionSize += CumulativeScsCnRunoffFileSection.SectionSize;

				WeightedScsCnRunoffFileSection = new ScsCnRunoffVolumeFileSectionReader(SectionOffset + m_sectionSize, Reader);
				WeightedScsCnRunoffFileSection.InitializeSection();
				m_sectionSize += WeightedScsCnRunoffFileSection.SectionSize;
			}
			else
			{
				// Without a positive element ID the nested readers stay null, so the getters
				// cannot be used.
				m_sectionSize = 8;
			}
		}
		#endregion

		#region IScsCnCollectionFileSectionReader Members

		/// <summary>
		/// Only the first call's elementID reaches the nested reader. After that the cached
		/// collection is returned for any argument.
		/// </summary>
		public IScsCnCollection GetScsCnDataCollection(int elementID)
		{
			if (m_scs == null)
			{
				m_scs = ScsCnCollectionFileSection.GetScsCnDataCollection(elementID);
			}
			return m_scs;
		}

		#endregion 

		#region IWorksheetScsCnVolumeSectionReader Members

		public IScsCnRunoffVolumeCollection GetWeightedScsCnRunoffVolumeCollection()
		{
			if (m_weightedCnResults == null)
			{
				m_weightedCnResults = 
					WeightedScsCnRunoffFileSection.GetScsCnRunoffVolumeCollection(GetScsCnDataCollection(0));
			}
			return m_weightedCnResults;
		}

		public IScsCnRunoffVolumeCollection GetCumulativeScsCnRunoffVolumeCollection()
		{
			if (m_cumulativeResults == null)
			{
				m_cumulativeResults =
					CumulativeScsCnRunoffFileSection.GetScsCnRunoffVolumeCollection(GetScsCnDataCollection(0));
			}
			return m_cumulativeResults;
		}

		#endregion
		
		#region Offsets
		private const long VERSION_OFFSET = 0;
		private const long ELEMENTID_OFFSET = VERSION_OFFSET + 4;
		private const long DATA_OFFSET = ELEMENTID_OFFSET + 4;
		#endregion

		#region IWorksheetScsCnVolumeFileSection Reader
		#region Offsets
		private ScsCnCollectionFileSectionReader ScsCnCollectionFileSection { get; set; }
		private ScsCnRunoffVolumeFileSectionReader CumulativeScsCnRunoffFileSection { get; set; }
		private ScsCnRunoffVolumeFileSectionReader WeightedScsCnRunoffFileSection { get; set; }
		#endregion

		/// <summary>
		/// Unused.
		/// </summary>
		public override long SectionSize
		{
			get { return m_sectionSize; }
		}
		#endregion

		#region Inner Class - ScsCnRunoffVolumeFileSectionReader
		/// <summary>
		/// A nested block starting with its own 8-byte size, then an int count of periods. Each
		/// period holds three doubles and a counted group of four-double rows.
		/// </summary>
		private class ScsCnRunoffVolumeFileSectionReader : FileSectionReaderBase
		{
			private long m_sectionSize;

			/// <summary>
			/// Creates a new instance of the ScsCnRunoffVolumeFileSectionReader class.
			/// </summary>
			/// <param name="reader">File stream which contains a ScsCnRunoffVolumeFileSection.</param>
			public ScsCnRunoffVolumeFileSectionReader(long sectionOffset, BinaryReader reader)
				: base(OutputSectionType.Worksheets, sectionOffset, reader)
			{
			}
			
			#region FileSectionReaderBase Overrides
			public override void InitializeSection()
			{
				// The first 8 bytes give this block's total size, which the outer reader adds to
				// its running offset to find the next block.
				m_sectionSize = ReadInt64(SectionOffset);
			}
			#endregion
			
			#region IScsCnRunoffVolumeFileSection Reader
			#region Offsets
			private const long SECTIONSIZE_OFFSET = 0;
			private const long COUNT_OFFSET = SECTIONSIZE_OFFSET + 8;
			#endregion

			public IScsCnRunoffVolumeCollection GetScsCnRunoffVolumeCollection(IScsCnCollection scs)
			{
				// Seeks to the count just after the size field, then reads every period and its
				// rows in sequence, so field order must match the stored layout exactly.
				Seek(SectionOffset + COUNT_OFFSET);
				int count = ReadInt32();
				IScsCnRunoffVolumeCollection volumeCollection =
					new Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Worksheets.ScsCnRunoffVolumeCollection();
				for (int i = 0; i < count; i++)
				{
					double timeSeriesStartElapsed = ReadDouble();
					double timeSeriesEndElapsed = ReadDouble();
					double precipitationTotal = ReadDouble();
					IScsCnRunoffVolume volume = volumeCollection.Add(timeSeriesStartElapsed, timeSeriesEndElapsed);
					// The third double of each period becomes ScsCnRunoffResults.TotalVolume on
					// the volume object that Add returned.
					volume.ScsCnRunoffResults.TotalVolume = precipitationTotal;
					
					int groupCount = ReadInt32();
					for (int j = 0; j < groupCount; j++)
					{
						double timeElapsed = ReadDouble();
						double iaElapsed = ReadDouble();
						double precipitation = ReadDouble();
						double pElapsed = ReadDouble();
						volume.ScsCnRunoffResults.Add(timeElapsed, iaElapsed, precipitation, pElapsed);
					}
				}
				return volumeCollection;
			}

			/// <summary>
			/// Unused.
			/// </summary>
			public override long SectionSize
			{
				get { return m_sectionSize; }
			}
			#endregion
		}
		#endregion
	}
}
