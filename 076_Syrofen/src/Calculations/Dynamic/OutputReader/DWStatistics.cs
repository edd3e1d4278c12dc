/*
 * Finds, for each section, node and gutter, the time step at which a statistic reached its maximum
 * or minimum, in result files of version 101. The statistics block starts at an offset read from
 * the footer and holds all section records, then all node records, then all gutter records. Each
 * record is a fixed run of Int32 time steps. GetFileOffset turns an area, an element index and a
 * field into an absolute file position, and ReadAndCorrectTimeIndex reads the value there and
 * makes it zero-based. This layout has no velocity fields, so those queries return -1.
 */
using System;
using System.IO;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
	/// <summary>
	/// This class contains the statistics
	/// </summary>
	public class DWStatistics : DWOutputReaderItemBase
	{
        /// <summary>
        /// GetFileOffset treats any area that is neither Section nor Node as Gutter.
        /// </summary>
        protected enum StatisticsArea
        {
            Section,
            Node,
            Gutter
        }
        /// <summary>
        /// The member order is the index into the offsets arrays in GetFileOffset. New members must
        /// therefore go at the end, each matched by an array entry.
        /// </summary>
        protected enum StatisticsField
        {
            SectionMaxFlow,SectionMinFlow,SectionMaxElevation,SectionMinElevation,
            NodeMaxFlow,NodeMinFlow,NodeMaxInletFlow,NodeMinInletFlow,NodeMaxCaptureFlow,NodeMinCaptureFlow,NodeMaxOverflowFlow,NodeMinOverflowFlow,
            GutterMaxFlow,GutterMinFlow,GutterMaxElevation,GutterMinElevation,
            SectionMaxVelocity,SectionMinVelocity
        }

		#region Private variables
		private long statisticsSectionOffset;
        /// <summary>
        /// Record sizes in bytes: four Int32 fields per section and per gutter, eight per node.
        /// They are private, so DWStatisticsV102 keeps its own copies.
        /// </summary>
        private const int SIZEOFSECTIONSTATISTICSRESULTS = 16;
        private const int SIZEOFNODESTATISTICSRESULTS = 32;
        private const int SIZEOFGUTTERSTATISTICSRESULTS = 16;
		#endregion
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="DWStatistics"/> class.
		/// </summary>
		public DWStatistics(FileStream fileStream, DWOutputReader reader) : base(fileStream, reader)
		{
			// Building the statistics makes the footer get read from the stream if it has not been
			// read yet.
			StatisticsSectionOffset = OutputReader.Footer.StatisticsSectionOffset;
		}
		#endregion

		#region Public Methods
		//This methods computes the TimeStep is seconds of the max flow for the 
		//	given section - the time is zero-based so timestep 1 is at time 0
		//	timestep 2 is at 1 second etc
		public int GetTimeIndexOfSectionMaxFlow(int sectionIndex)
		{
			long offset = GetFileOffset(StatisticsArea.Section, sectionIndex, StatisticsField.SectionMaxFlow);
			return ReadAndCorrectTimeIndex(offset);
		}
		public int GetTimeIndexOfSectionMinFlow(int sectionIndex)
		{
			long offset = GetFileOffset(StatisticsArea.Section, sectionIndex, StatisticsField.SectionMinFlow);
			return ReadAndCorrectTimeIndex(offset);
		}
		public int GetTimeIndexOfSectionMaxElevation(int sectionIndex)
		{
			long offset = GetFileOffset(StatisticsArea.Section, sectionIndex, StatisticsField.SectionMaxElevation);
			return ReadAndCorrectTimeIndex(offset);
		}
		public int GetTimeIndexOfSectionMinElevation(int sectionIndex)
		{
			long offset = GetFileOffset(StatisticsArea.Section, sectionIndex, StatisticsField.SectionMinElevation);
			return ReadAndCorrectTimeIndex(offset);
		}
		public int GetTimeIndexOfNodeMaxTotalFlow(int nodeIndex)
		{
			long offset = GetFileOffset(StatisticsArea.Node, nodeIndex, StatisticsField.NodeMaxFlow);
			return ReadAndCorrectTimeIndex(offset);
		}
		public int GetTimeIndexOfNodeMinTotalFlow(int nodeIndex)
		{
			long offset = GetFileOffset(StatisticsArea.Node, nodeIndex, StatisticsField.NodeMinFlow);
			return ReadAndCorrectTimeIndex(offset);
		}
        public int GetTimeIndexOfNodeMaxInletFlow(int nodeIndex)
        {
            long offset = GetFileOffset(StatisticsArea.Node, nodeIndex, StatisticsField.NodeMaxInletFlow);
            return ReadAndCorrectTimeIndex(offset);
        }
        public int GetTimeIndexOfNodeMinInletFlow(int nodeIndex)
        {
            long offset = GetFileOffset(StatisticsArea.Node, nodeIndex, StatisticsField.NodeMinInletFlow);
            return ReadAndCorrectTimeIndex(offset);
        }
		public int GetTimeIndexOfNodeMaxCapturedFlow(int nodeIndex)
		{
            long offset = GetFileOffset(StatisticsArea.Node, nodeIndex, StatisticsField.NodeMaxCaptureFlow);
			return ReadAndCorrectTimeIndex(offset);
		}
		public int GetTimeIndexOfNodeMinCapturedFlow(int nodeIndex)
		{
			long offset = GetFileOffset(StatisticsArea.Node, nodeIndex, StatisticsField.NodeMinCaptureFlow);
			return ReadAndCorrectTimeIndex(offset);
		}
		public int GetTimeIndexOfNodeMaxOverflow(int nodeIndex)
		{
			long offset = GetFileOffset(StatisticsArea.Node, nodeIndex, StatisticsField.NodeMaxOverflowFlow);
			return ReadAndCorrectTimeIndex(offset);
		}
		public int GetTimeIndexOfNodeMinOverflow( int nodeIndex )
		{
			long offset = GetFileOffset(StatisticsArea.Node, nodeIndex, StatisticsField.NodeMinOverflowFlow);
			return ReadAndCorrectTimeIndex(offset);
		}
		public int GetTimeIndexOfGutterMaxFlow(int gutterIndex)
		{
			long offset = GetFileOffset(StatisticsArea.Gutter, gutterIndex, StatisticsField.GutterMaxFlow);
			return ReadAndCorrectTimeIndex(offset);
		}
		public int GetTimeIndexOfGutterMinFlow(int gutterIndex)
		{
			long offset = GetFileOffset(StatisticsArea.Gutter, gutterIndex, StatisticsField.GutterMinFlow);
			return ReadAndCorrectTimeIndex(offset);
		}
		public int GetTimeIndexOfGutterMaxElevation(int gutterIndex)
		{
			long offset = GetFileOffset(StatisticsArea.Gutter, gutterIndex, StatisticsField.GutterMaxElevation);
			return ReadAndCorrectTimeIndex(offset);
		}
		public int GetTimeIndexOfGutterMinElevation(int gutterIndex)
		{
			long offset = GetFileOffset(StatisticsArea.Gutter, gutterIndex, StatisticsField.GutterMinElevation);
			return ReadAndCorrectTimeIndex(offset);
		}
        /// <summary>
        /// The version 101 layout has no velocity fields, so -1 comes back without reading the
        /// file. SupportsSectionVelocities tells callers whether to ask.
        /// </summary>
        public virtual int GetTimeIndexOfSectionMaxVelocity(int sectionIndex)
        {
            return -1;
        }
        public virtual int GetTimeIndexOfSectionMinVelocity(int sectionIndex)
        {
            return -1;
        }
        public virtual bool SupportsSectionVelocities()
        {
            return false;
        }
		#endregion

		#region Protected Methods
		/// <summary>
		/// A stored value of 1 gives index 0, and 5 gives 4. A stored 0 or a negative value is
		/// clamped to 0.
		/// </summary>
		protected int ReadAndCorrectTimeIndex(long offset)
		{
			int timeIndex = ReadInt32(offset) - 1;
			if (timeIndex < 0) 
				timeIndex = 0;
			return timeIndex;
		}
        protected virtual long GetFileOffset(StatisticsArea area, int index, StatisticsField field)
        {
            // PLEASE UPDATE COMMENTS IF YOU UPDATE THIS ARRAY
            //  SectionMaxFlow = 0,
            //  SectionMinFlow = 4,
            //  SectionMaxElevation = 8,
            //  SectionMinElevation = 12,
            //  NodeMaxFlow = 0,
            //  NodeMinFlow = 4,
            //  NodeMaxInletFlow = 8,
            //  NodeMinInletFlow = 12,
            //  NodeMaxCaptureFlow = 16,
            //  NodeMinCaptureFlow = 20,
            //  NodeMaxOverflowFlow = 24,
            //  NodeMinOverflowFlow = 28,
            //  GutterMaxFlow = 0,
            //  GutterMinFlow = 4,
            //  GutterMaxElevation = 8,
            //  GutterMinElevation = 12
            int[] offsets = new int[] { 0, 4, 8, 12, 0, 4, 8, 12, 16, 20, 24, 28, 0, 4, 8, 12 };
            // The array covers only the first sixteen StatisticsField members, so the velocity
            // fields are looked up only through the V102 override. For example, with statistics at
            // 1000, 10 sections and 5 nodes, GutterMinElevation of gutter 2 works out as follows:
            // node base 1000 + 16*10 = 1160, gutter base 1160 + 32*5 = 1320, record 1320 + 16*2 =
            // 1352, field 1352 + 12 = 1364.
            long areaBaseOffset;
            if (area == StatisticsArea.Section)
                areaBaseOffset = SectionBaseFileOffset + SIZEOFSECTIONSTATISTICSRESULTS * index;
            else if (area == StatisticsArea.Node)
                areaBaseOffset = NodeBaseFileOffset + SIZEOFNODESTATISTICSRESULTS * index;
            else
                areaBaseOffset = GutterBaseFileOffset + SIZEOFGUTTERSTATISTICSRESULTS * index;

            return areaBaseOffset + offsets[(int)field];
        }
		#endregion

		#region Protected Properties
		/// <summary>
		/// This is protected so that the subclass can compute its own base offsets from the same
		/// start.
		/// </summary>
		protected long StatisticsSectionOffset { get { return statisticsSectionOffset;} set { statisticsSectionOffset = value; } }
		#endregion	

		#region Private Methods
		/// <summary>
		/// Every read seeks first, so it never depends on where an earlier read left the shared
		/// stream.
		/// </summary>
		private Int32 ReadInt32(long offset)
		{
			FileStream.Seek(offset,SeekOrigin.Begin);
			return BinaryReader.ReadInt32();
		}
		#endregion

        #region Private Properties
        /// <summary>
        /// The base offsets are recomputed from the header counts on each call. Nodes follow all
        /// sections, and gutters follow all nodes.
        /// </summary>
        private long SectionBaseFileOffset { get { return StatisticsSectionOffset; } }
        private long NodeBaseFileOffset { get { return SectionBaseFileOffset + SIZEOFSECTIONSTATISTICSRESULTS * OutputReader.Header.NumberOfSections; } }
        private long GutterBaseFileOffset { get { return NodeBaseFileOffset + SIZEOFNODESTATISTICSRESULTS * OutputReader.Header.NumberOfNodes; } }
        #endregion
	}
}
