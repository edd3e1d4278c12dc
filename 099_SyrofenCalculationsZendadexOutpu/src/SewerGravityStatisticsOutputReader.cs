/*
 * Reads single statistics values for one element by asking the base class for the file offset of a
 * numbered field at a given element index, then reading a float or an int there. Field numbers 0
 * to 3 hold node peaks and their times, 4 to 10 hold conduit values, and 11 and 12 hold boundary
 * node peaks. The two count overrides, 2 boundary fields and 7 link fields, match those ranges: 11
 * to 12 is two fields, and 4 to 10 is seven.
 */
using System.IO;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.Zendadex.OutputReader
{
	public class SewerGravityStatisticsOutputReader :
		GravityOutputStatisticsReaderBase
	{
		/// <summary>
		/// Holds no state of its own; the stream and the owning reader go to the base class.
		/// </summary>
		public SewerGravityStatisticsOutputReader(FileStream fileStream, IGravityOutputReader outputReader)
			: base(fileStream, outputReader)
		{}

		/// <summary>
		/// Field numbers here match CalculateResultFieldIndex: 0 and 1 for node RENDATIA peak and time,
		/// 11 and 12 for boundary nodes.
		/// </summary>
		public double GetMaximumNodeElevation(int nodeIndex)
		{
			long baseOffset = GetStatsSectionOffset(nodeIndex, 0);
			return ReadSingle(baseOffset);
		}
		public double GetTimeAtMaxNodeElevation(int nodeIndex)
		{
			long baseOffset = GetStatsSectionOffset(nodeIndex, 1);
			return ReadSingle(baseOffset);
		}
		public double GetMaximumBoundaryNodeElevation(int nodeIndex)
		{
			long baseOffset = GetStatsSectionOffset(nodeIndex, 11);
			return ReadSingle(baseOffset);
		}
		public double GetTimeAtMaxBoundaryNodeElevation(int nodeIndex)
		{
			long baseOffset = GetStatsSectionOffset(nodeIndex, 12);
			return ReadSingle(baseOffset);
		}
		public double GetMaximumNodeHeadLoss(int nodeIndex)
		{
			long baseOffset = GetStatsSectionOffset(nodeIndex, 2);
			return ReadSingle(baseOffset);
		}
		public double GetTimeAtMaxNodeHeadLoss(int nodeIndex)
		{
			long baseOffset = GetStatsSectionOffset(nodeIndex, 3);
			return ReadSingle(baseOffset);
		}

		/// <summary>
		/// The conduit getters take a conduit index and read fields 4 to 10.
		/// </summary>
		public double GetMaximumConduitAverageVelocity(int conduitIndex)
		{
			long baseOffset = GetStatsSectionOffset(conduitIndex, 4);
			return ReadSingle(baseOffset);
		}
		public double GetTimeAtMaxAverageVelocity(int conduitIndex)
		{
			long baseOffset = GetStatsSectionOffset(conduitIndex, 5);
			return ReadSingle(baseOffset);
		}
		public double GetConduitMaxFlow(int conduitIndex)
		{
			long baseOffset = GetStatsSectionOffset(conduitIndex, 6);
			return ReadSingle(baseOffset);
		}
		public double GetConduitMaxAvgDepthOverRise(int conduitIndex)
		{
			long baseOffset = GetStatsSectionOffset(conduitIndex, 8);
			return ReadSingle(baseOffset);
		}
		/// <summary>
		/// Field 7 comes before field 8 in the record, even though this getter is written after the
		/// ratio getter.
		/// </summary>
		public double GetTimeAtMaxConduitFlow(int conduitIndex)
		{
			long baseOffset = GetStatsSectionOffset(conduitIndex, 7);
			return ReadSingle(baseOffset);
		}
		/// <summary>
		/// These two read field 9 or 10 as an int rather than a single, and return it without
		/// conversion.
		/// </summary>
		public int GetIsMaxTractiveStressEverExceeded(int conduitIndex)
		{
			long baseOffset = GetStatsSectionOffset(conduitIndex, 9);
			return ReadInt(baseOffset);
		}
		public int GetIsControlEverSubmerged(int conduitIndex)
		{
			long baseOffset = GetStatsSectionOffset(conduitIndex, 10) ;
			return ReadInt(baseOffset); 
		}
		protected override int NUMBER_OF_BOUNDARYNODE_STAT_FIELDS
		{
			get { return 2; }
		}

		protected override int NUMBER_OF_LINK_STAT_FIELDS
		{
			get { return 7; }
		}
	}
}
