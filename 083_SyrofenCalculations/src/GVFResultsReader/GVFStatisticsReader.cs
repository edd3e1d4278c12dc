using System;

using System.IO;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Support.Support;
using Syrofen.Calculations.GVFResultReader;

namespace Syrofen.Calculations.GVFResultsReader
{
    ///<summary>
    ///This class is to read statistics for the gravity Flood Risk engines
    ///</summary>
    ///<remarks>
    /// -The following stats are getttable 
    /// a. Time at the maximum value of a variable
    /// b. Maximum values for various variables
    /// 
    /// Indexes have to be passed. This is generally the index of the node or conduit whose 
    /// stats we are trying to get.
    /// </remarks>
    public class GVFStatisticsReader : GravityOutputStatisticsReaderBase
    {
        /// <summary>
        /// constrcuctor
        /// </summary>
        /// <param name="fileStream">Filestream of the output srr file</param>
        /// <param name="outputReader">outputreader whose parent is this stats reader</param>
        public GVFStatisticsReader(FileStream fileStream, IGravityOutputReader outputReader)
            : base(fileStream, outputReader)
        {
        }

        /// <summary>
        /// Get the maximum nodeelevation for nodes with the given index.
        /// </summary>
        /// <remarks>
        /// Index always zero based
        /// index like 6th node in a index of 5</remarks>
        /// <param name="nodeIndex">zero based index for the node (not id)</param>
        /// <returns>max node elevation</returns>
        public double GetMaximumNodeElevation(int nodeIndex)
        {
            // Statistic slot 0 of this node's record holds the maximum elevation. The slot numbers
            // 0 to 8 used in this class choose the column inside the element's stats record.
            long statsOffset = GetStatsSectionOffset(nodeIndex, 0);
            // The value is stored as a 4-byte single and widened to double, so it keeps only
            // single precision.
            return ReadSingle(statsOffset);
        }
        /// <summary>
        /// Get the time at maximum nodeelevation for nodes with the given index.
        /// </summary>
        /// <remarks>
        /// Index always zero based
        /// index like 6th node in a index of 5</remarks>
        /// <param name="nodeIndex">zero based index for the node (not id)</param>
        public double GetTimeAtMaxNodeElevation(int nodeIndex)
        {
            // Slot 1 holds the time at which the maximum elevation occurred, in the engine's time
            // units.
            long statsOffset = GetStatsSectionOffset(nodeIndex, 1);
            return ReadSingle(statsOffset);
        }
        /// <summary>
        /// Get the maximum nodeheadloss for nodes with the given index.
        /// </summary>
        /// <remarks>
        /// Index always zero based
        /// index like 6th node in a index of 5</remarks>
        /// <param name="nodeIndex">zero based index for the node (not id)</param>
        /// <returns>max node head loss</returns>
        public double GetMaximumNodeHeadLoss(int nodeIndex)
        {
            // Slots 2 and 3 hold the head loss peak and its time, following the elevation pair.
            long statsOffset = GetStatsSectionOffset(nodeIndex, 2);
            return ReadSingle(statsOffset);
        }
        /// <summary>
        /// Get the time at maximum nodeheadloss for nodes with the given index.
        /// </summary>
        /// <remarks>
        /// Index always zero based
        /// index like 6th node in a index of 5</remarks>
        /// <param name="nodeIndex">zero based index for the node (not id)</param>
        public double GetTimeAtMaxNodeHeadLoss(int nodeIndex)
        {
            long statsOffset = GetStatsSectionOffset(nodeIndex, 3);
            return ReadSingle(statsOffset);
        }
        /// <summary>
        /// Get maximum average velocity for a conduit
        /// </summary>
        /// <param name="conduitIndex">index of the conduit</param>
        /// <returns>max AVF</returns>
        public double GetMaximumConduitAverageVelocity(int conduitIndex)
        {
            // Conduit statistics reuse the same stats section, starting at slot 4. The index
            // passed here is a conduit index, not a node index.
            long statsOffset = GetStatsSectionOffset(conduitIndex, 4);
            return ReadSingle(statsOffset);
        }
        /// <summary>
        /// Get maximum depth rise ratio for a conduit
        /// </summary>
        /// <param name="conduitIndex">index of the conduit</param>
        /// <returns>max depth rise ratio</returns>
        public double GetMaximumConduitDepthRiseRatio(int conduitIndex)
        {
            long statsOffset = GetStatsSectionOffset(conduitIndex, 8);
            return ReadSingle(statsOffset);
        }
        /// <summary>
        /// Get time at maximum average velocity for a conduit
        /// </summary>
        /// <param name="conduitIndex">index of the conduit</param>
        public double GetTimeAtMaxAverageVelocity(int conduitIndex)
        {
            // Slot 5 holds the time paired with the slot 4 value.
            long statsOffset = GetStatsSectionOffset(conduitIndex, 5);
            return ReadSingle(statsOffset);
        }
        /// <summary>
        /// Get maximum conduit flow for a conduit
        /// </summary>
        /// <param name="conduitIndex">index of the conduit</param>
        /// <returns>max conduit flow</returns>
        public double GetConduitMaxFlow(int conduitIndex)
        {
            // Slots 6 and 7 hold the peak conduit flow and the time at which it occurred.
            long statsOffset = GetStatsSectionOffset(conduitIndex, 6);
            return ReadSingle(statsOffset);
        }
        /// <summary>
        /// Get time at maximum conduit flow for a conduit
        /// </summary>
        /// <param name="conduitIndex">index of the conduit</param>
        public double GetTimeAtMaxConduitFlow(int conduitIndex)
        {
            long statsOffset = GetStatsSectionOffset(conduitIndex, 7);
            return ReadSingle(statsOffset);
        }
    }
}
