/*
 * Reads a peak-flow estimated-storage worksheet section. Its header gives its own size and, for
 * one layout type, three sub-offsets relative to the section start: a block of pond sizing
 * doubles, a list of pond estimates and a list of storage graphs. InitializeSection has to run
 * first, with the shared reader already at the section start, because it fills those offsets and
 * the size. Every getter then seeks to SectionOffset plus the relevant sub-offset and reads
 * forward. The two list getters build a new list on each call, decoding variable-length records in
 * strict stream order.
 */
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets;
using unit = Syrofen.Support.Units.Unit;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Worksheets
{
	public class PeakFlowEstimatedStorageFileSectionReader : FileSectionReaderBase
	{
	    /// <summary>
	    /// Holds the section size copied unchanged from the header's 8-byte field; SectionSize
	    /// reports it.
	    /// </summary>
	    private long m_size;

		#region Constructor(s)
		/// <summary>
		/// Creates a new instance of the PeakFlowEstimatedStorageFileSectionReader class.
		/// </summary>
		/// <param name="reader">File stream which contains a PeakFlowEstimatedStorageFileSection.</param>
		public PeakFlowEstimatedStorageFileSectionReader(long sectionOffset, BinaryReader reader)
			: base(OutputSectionType.Worksheets, sectionOffset, reader)
		{}
		#endregion

		#region FileSectionReaderBase Overrides
		/// <summary>
		/// Reads from wherever the reader currently stands, with no Seek, so the caller must place
		/// the stream at SectionOffset beforehand.
		/// </summary>
		public override void InitializeSection()
		{
			// The header order is int version, int layout type, long size. The first two ints have
			// to be read in turn to reach the size field.
			int version = Reader.ReadInt32();
			int numType = Reader.ReadInt32();
            m_size = Reader.ReadInt64();

			// Only layout type 1 carries the three sub-offsets. For any other value they keep
			// their default of 0, so getters read relative to SectionOffset itself.
			if (numType == 1) {
				FieldOffset = Reader.ReadInt64();
				PondEstimatesOffset = Reader.ReadInt64();
				GraphListOffset = Reader.ReadInt64();
			}
		}
		#endregion

		#region IWorksheetPeakFlowEstimatedStorageFileSection
		#region Add-hoc Field - MaximumComputedStorage
		#region Offsets
		private long FieldOffset { get; set; }

		/// <summary>
		/// This block holds fourteen consecutive 8-byte doubles starting at FieldOffset. For
		/// example, pond depth is the seventh, at FieldOffset + 48, and bottom surface area is the
		/// last, at FieldOffset + 104.
		/// </summary>
		private const long MAXIMUMCOMPUTEDSTORAGE_OFFSET = 0;
		private const long ESTIMATEDLENGTH_OFFSET = MAXIMUMCOMPUTEDSTORAGE_OFFSET + 8;
		private const long ESTIMATEDDIAMETER_OFFSET = ESTIMATEDLENGTH_OFFSET + 8;
		private const long VOLUMEBELOWFREEBOARD_OFFSET = ESTIMATEDDIAMETER_OFFSET + 8;
		private const long VOLUMEABOVEFREEBOARD_OFFSET = VOLUMEBELOWFREEBOARD_OFFSET + 8;
		private const long TOTALPONDVOLUME_OFFSET = VOLUMEABOVEFREEBOARD_OFFSET + 8;
		private const long PONDDEPTH_OFFSET = TOTALPONDVOLUME_OFFSET + 8;
		private const long TOTALPONDDEPTH_OFFSET = PONDDEPTH_OFFSET + 8;
		private const long TOPPONDELEVATION_OFFSET = TOTALPONDDEPTH_OFFSET + 8;
		private const long FREEBOARDELEVATION_OFFSET = TOPPONDELEVATION_OFFSET + 8;
		private const long BOTTOMELEVATION_OFFSET = FREEBOARDELEVATION_OFFSET + 8;
		private const long TOPSURFACEAREA_OFFSET = BOTTOMELEVATION_OFFSET + 8;
		private const long FREEBOARDSURFACEAREA_OFFSET = TOPSURFACEAREA_OFFSET + 8;
		private const long BOTTOMSURFACEAREA_OFFSET = FREEBOARDSURFACEAREA_OFFSET + 8;
		#endregion

		public double GetMaximumComputedStorage()
		{
			Seek(SectionOffset + FieldOffset + MAXIMUMCOMPUTEDSTORAGE_OFFSET);
			return Reader.ReadDouble();
		}

		public double GetEstimatedLength()
		{
			Seek(SectionOffset + FieldOffset + ESTIMATEDLENGTH_OFFSET);
			return Reader.ReadDouble();
		}

		public double GetEstimatedDiameter()
		{
			Seek(SectionOffset + FieldOffset + ESTIMATEDDIAMETER_OFFSET);
			return Reader.ReadDouble();
		}

		public double GetVolumeBelowFreeboard()
		{
			Seek(SectionOffset + FieldOffset + VOLUMEBELOWFREEBOARD_OFFSET);
			return Reader.ReadDouble();
		}

		public double GetVolumeAboveFreeboard()
		{
			Seek(SectionOffset + FieldOffset + VOLUMEABOVEFREEBOARD_OFFSET);
			return Reader.ReadDouble();
		}

		public double GetTotalPondVolume()
		{
			Seek(SectionOffset + FieldOffset + TOTALPONDVOLUME_OFFSET);
			return Reader.ReadDouble();
		}

		public double GetPondDepth()
		{
			// Reads the pond depth slot.
			Seek(SectionOffset + FieldOffset + PONDDEPTH_OFFSET);
			return Reader.ReadDouble();
		}

		public double GetFreeboardDepth()
		{
			// Returns NaN without touching the stream; no offset in the field block is read for
			// freeboard depth.
			return double.NaN;
		}

		public double GetTopPondElevation()
		{
			Seek(SectionOffset + FieldOffset + TOPPONDELEVATION_OFFSET);
			return Reader.ReadDouble();
		}

		public double GetTopSurfaceArea()
		{
			Seek(SectionOffset + FieldOffset + TOPSURFACEAREA_OFFSET);
			return Reader.ReadDouble();
		}

		public double GetFreeboardElevation()
		{
			Seek(SectionOffset + FieldOffset + FREEBOARDELEVATION_OFFSET);
			return Reader.ReadDouble();
		}

		public double GetFreeboardSurfaceArea()
		{
			Seek(SectionOffset + FieldOffset + FREEBOARDSURFACEAREA_OFFSET);
			return Reader.ReadDouble();
		}

		public double GetBottomElevation()
		{
			Seek(SectionOffset + FieldOffset + BOTTOMELEVATION_OFFSET);
			return Reader.ReadDouble();
		}

		public double GetBottomSurfaceArea()
		{
			Seek(SectionOffset + FieldOffset + BOTTOMSURFACEAREA_OFFSET);
			return Reader.ReadDouble();
		}
		#endregion
		
		#region Collection - PeakFlowEstimatedStorageGraphList
		#region Offsets
		private long GraphListOffset { get; set; }
		#endregion

		/// <summary>
		/// Each record is an int pond ID, then the pond label and storm strings, then an int
		/// estimate type. A serialized hydrograph follows, then an int count and that many int IDs.
		/// Nothing marks record boundaries, so fields must be read in exactly this order.
		/// </summary>
		public IList<PeakFlowEstimatedStorageGraph> GetGraphList()
		{
			IList<PeakFlowEstimatedStorageGraph> pondStorageGraphList =
				new List<PeakFlowEstimatedStorageGraph>();

			Seek(SectionOffset + GraphListOffset);
			// A count of zero yields an empty list.
			int count = Reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int pondID = Reader.ReadInt32();
				string pondLabel = Reader.ReadString();
				string storm = Reader.ReadString();
				PeakEstimateType typeFlag = (PeakEstimateType) Reader.ReadInt32();

				IHydrograph estimated = new Hydrograph(0, 0, double.NaN, double.NaN, double.NaN, string.Empty);
				// Read is called at the current stream position, and the ID count is read right
				// after it. Read therefore has to leave the stream at the end of the hydrograph's
				// bytes.
				estimated.Read(Reader, Reader.BaseStream.Position);

				int numID = Reader.ReadInt32();
				int[] ids = new int[numID];
				for (int j = 0; j < numID; j++) ids[j] = Reader.ReadInt32();

				PeakFlowEstimatedStorageGraph graph =
					new PeakFlowEstimatedStorageGraph(pondID, pondLabel, storm, typeFlag);
				graph.Hydrograph = estimated;
				graph.IDs = ids;

				pondStorageGraphList.Add(graph);
			}

			return pondStorageGraphList;
		}
		#endregion

		#region Collection - PondEstimateList
		#region Offsets
		private long PondEstimatesOffset { get; set; }
		#endregion

		/// <summary>
		/// Each estimate record is a storm string, peak inflow and peak outflow doubles, and a
		/// serialized hydrograph data header. An int count of storage records follows. Like the
		/// graph list, it is decoded strictly in sequence from PondEstimatesOffset.
		/// </summary>
		public IList<PondEstimate> GetPondEstimates()
		{
			IList<PondEstimate> pondEstimates = new List<PondEstimate>();

			Seek(SectionOffset + PondEstimatesOffset);
			int count = Reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				PondEstimate pondEstimate = new PondEstimate();
				pondEstimate.Storm = Reader.ReadString();
				pondEstimate.PeakInflow = Reader.ReadDouble();
				pondEstimate.PeakOutflow = Reader.ReadDouble();
				
				pondEstimate.HYGdata = new DataHeader(DataType.Hydrograph, 0, 0, 0, 0);
				pondEstimate.HYGdata.Read(Reader, Reader.BaseStream.Position);
				
				int numStorage = Reader.ReadInt32();
				for (int j = 0; j < numStorage; j++)
				{
					// Each storage record is an int Active, a double FirstFlow, a string Label,
					// then four doubles in order: PeakQout, TimeFrom, TimeTo and VolEst.
					PondStorageType pondStorage = new PondStorageType();
					pondStorage.Active = Reader.ReadInt32();
					pondStorage.FirstFlow = Reader.ReadDouble();
					pondStorage.Label = Reader.ReadString();
					pondStorage.PeakQout = Reader.ReadDouble();
					pondStorage.TimeFrom = Reader.ReadDouble();
					pondStorage.TimeTo = Reader.ReadDouble();
					pondStorage.VolEst = Reader.ReadDouble();
					pondEstimate.PondEst.Add(pondStorage);
				}

				pondEstimates.Add(pondEstimate);
			}

			return pondEstimates;
		}
		#endregion

		/// <summary>
		/// Returns the size read from the header, so it stays 0 until InitializeSection has run.
		/// </summary>
		public override long SectionSize { get { return m_size; } }
		#endregion
	}
}
