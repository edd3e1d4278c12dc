/*
 * Reads single values and per-step series from a binary storm sewer result file. Each read turns
 * an element index, a result field index and a time step into a byte offset, seeks the shared
 * FileStream there and reads a 4-byte float or int through BinaryReader. The Calculate*Offset
 * methods add up the sizes of the blocks that come before an element type in one time step. The
 * order is gravity nodes, gutter links, boundary nodes, catchments, lateral links and conduits,
 * and each may be followed by its extended block. Pressure node and diversion link values are
 * found instead by counting back from the footer's statistics offset. Block sizes and extended
 * counts are computed or read once and cached in fields that start at -1, and every read seeks
 * first because any read moves the stream position.
 */
namespace Syrofen.Calculations.StormSewer.OutputReader
{
    #region Using Directives

    using System;
    using System.IO;
    using System.Data;
    using Syrofen.Domain;
    using Syrofen.Support.Support;

    #endregion

    /// <summary>
    /// Derived readers supply the per-element result field counts below; each count multiplies the
    /// header's element count to give a block size, so a wrong count shifts every block placed
    /// after it.
    /// </summary>
    public abstract class GravityTimeStepOutputReaderBase : GravityOutputReaderItemBase
    {
        /// <summary>
        /// Profile point count per conduit, indexed like the header's conduits; stays null until
        /// NumberOfPointsInConduit first reads it.
        /// </summary>
        private int[] m_numOfPointsInConduit;

        /// <summary>
        /// Implementations fill the caller's table with profile rows for one conduit at one time
        /// step; GetConduitProfileCollectionOffset supplies a base position inside the conduit
        /// block for that step.
        /// </summary>
        public abstract void GetConduitProfileCollection(ref DataTable profileTable, int timeStepIndex, int conduitId);

        /// <summary>
        /// Number of 4-byte fields stored per gravity node in one time step; times the header's
        /// node count this gives GravityNodeResultSizeInOneTimeStep.
        /// </summary>
        public abstract int NumberOfGravityNodeResults
        {
            get;
        }

        /// <summary>
        /// Field count per conduit; besides sizing the conduit block, its last index (count - 1) is
        /// the row GetConduitProfileCollectionOffset points at.
        /// </summary>
        public abstract int NumberOfConduitResults
        {
            get;
        }

        /// <summary>
        /// Field count per boundary node; sizes the boundary block that catchments, lateral links
        /// and conduits are placed after.
        /// </summary>
        public abstract int NumberOfBoundaryNodeResults
        {
            get;
        }

        /// <summary>
        /// Field count per pressure node; sizes the block that CalculatePressureNodeOffset counts
        /// back over from the statistics offset.
        /// </summary>
        public abstract int NumberOfPressureNodeResults
        {
            get;
        }

        /// <summary>
        /// Field count per diversion link; its block is the one directly before the statistics
        /// offset, or before the lateral block when the version check in the offset methods holds.
        /// </summary>
        public abstract int NumberOfDiversionLinkResults
        {
            get;
        }

        /// <summary>
        /// Field count per gutter link; the gutter block follows both gravity node blocks.
        /// </summary>
        public abstract int NumberOfGutterLinkResults
        {
            get;
        }

        /// <summary>
        /// Extended gutter fields per link; the size computed from this has no leading 4-byte count
        /// word, unlike the extended node, boundary and catchment sizes.
        /// </summary>
        public abstract int NumberOfExtendedGutterLinkResults
        {
            get;
        }

        /// <summary>
        /// Field count per catchment; sizes the regular catchment block before the extended
        /// catchment block.
        /// </summary>
        public abstract int NumberOfCatchmentResults
        {
            get;
        }

        /// <summary>
        /// Field count per lateral link; its block sits just before the conduit block and, for some
        /// versions, is also subtracted when counting back from the statistics offset.
        /// </summary>
        public abstract int NumberOfLateralLinkResults
        {
            get;
        }

        /// <summary>
        /// Extended catchment field count; the extended catchment size adds a 4-byte count word
        /// even when this is 0.
        /// </summary>
        public abstract int NumberOfExtendedCatchmentResults
        {
            get;
        }

        /// <summary>
        /// Cached byte sizes of each block in one time step; -1 means not yet computed, and once
        /// set a value is never recomputed.
        /// </summary>
        private long m_nodeResultSizeInOneTimeStep = -1;
        private long m_gutterLinkResultSizeInOneTimeStep = -1;
        private long m_extendedGutterLinkResultSizeInOneTimeStep = -1;
        private long m_LateralLinkResultSizeInOneTimeStep = -1;
        private long m_catchmentResultSizeInOneTimeStep = -1;
        private long m_extendedCatchmentResultSizeInOneTimeStep = -1;
        private long m_outfallResultSizeInOneTimeStep = -1;
        private long m_extendedBoundaryNodeResultSizeInOneTimeStep = -1;
        private long m_extendedConduitResultSizeInOneTimeStep = -1;
        private long m_extendedNodeResultSizeInOneTimeStep = -1;
        private long m_pressureNodeResultSizeInOneTimeStep = -1;
        private long m_diversionLinkResultSizeInOneTimeStep = -1;
        private long m_conduitResultSizeInOneTimeStep = -1;

        /// <summary>
        /// Extended field counts read lazily from the file; -1 means not yet read, and 0 is stored
        /// when the footer gives no section.
        /// </summary>
        private int m_NumberOfExtendedBoundaryNodeResults = -1;
        private int m_NumberOfExtendedConduitResults = -1;
        private int m_NumberOfExtendedGravityNodeResults = -1;

        /// <summary>
        /// Only hands the stream and owning reader to the base; nothing is read until a result or
        /// count is requested.
        /// </summary>
        public GravityTimeStepOutputReaderBase(FileStream fileStream, IGravityOutputReader outputReader)
            : base(fileStream, outputReader)
        {

        }

        /// <summary>
        /// In this base CalculationTimeOffset returns the footer's dynamic offset for any index, so
        /// every time step reads the same float unless a derived class overrides it; the
        /// single-precision value is widened to double.
        /// </summary>
        public double CalculationTime(int timeStepIndex)
        {
            FileStream.Seek(CalculationTimeOffset(timeStepIndex), SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle());
        }

        /// <summary>
        /// Builds one entry per time step by seeking to each step's slot. With the base
        /// NumberOfTimeStepsInSection of 0 the loop never runs and the array is empty; any step
        /// other than 0 reaches ResultStartPositionOfOneTimeStep, which throws in this base.
        /// </summary>
        public double[] GravityNodeDoubleResults(int nodeIndex, int resultFieldIndex, bool isExtendedResult)
        {
            double[] results = new double[NumberOfTimeStepsInSection];

            for (int indx = 0; indx < NumberOfTimeStepsInSection; indx++)
            {
                FileStream.Seek(CalculateGravityNodeOffset(indx, nodeIndex, resultFieldIndex, isExtendedResult), SeekOrigin.Begin);
                results[indx] = Convert.ToDouble(BinaryReader.ReadSingle());
            }

            return results;
        }

        /// <summary>
        /// Same walk as the double version but reads raw 4-byte integers, and only from the regular
        /// node block, never the extended one.
        /// </summary>
        public int[] GravityNodeInt32Results(int nodeIndex, int resultFieldIndex)
        {
            int[] results = new int[NumberOfTimeStepsInSection];

            for (int indx = 0; indx < NumberOfTimeStepsInSection; indx++)
            {
                FileStream.Seek(CalculateGravityNodeOffset(indx, nodeIndex, resultFieldIndex, false), SeekOrigin.Begin);
                results[indx] = BinaryReader.ReadInt32();
            }

            return results;
        }

        /// <summary>
        /// Series for one boundary node field; CalculateBoundaryNodeOffset places the boundary
        /// block after the node and gutter blocks.
        /// </summary>
        public double[] BoundaryNodeDoubleResults(int nodeIndex, int resultFieldIndex, bool isExtendedResult)
        {
            double[] results = new double[NumberOfTimeStepsInSection];
            for (int indx = 0; indx < NumberOfTimeStepsInSection; indx++)
            {
                FileStream.Seek(CalculateBoundaryNodeOffset(indx, nodeIndex, resultFieldIndex, isExtendedResult), SeekOrigin.Begin);
                results[indx] = Convert.ToDouble(BinaryReader.ReadSingle());
            }

            return results;
        }

        /// <summary>
        /// Series for one conduit field; with isExtendedResult the field index counts from the
        /// start of the block that follows the regular conduit fields.
        /// </summary>
        public double[] ConduitDoubleResults(int conduitIndex, int resultFieldIndex, bool isExtendedResult)
        {
            double[] results = new double[NumberOfTimeStepsInSection];
            for (int indx = 0; indx < NumberOfTimeStepsInSection; indx++)
            {
                FileStream.Seek(CalculateConduitOffset(indx, conduitIndex, resultFieldIndex, isExtendedResult), SeekOrigin.Begin);
                results[indx] = Convert.ToDouble(BinaryReader.ReadSingle());
            }

            return results;
        }

        /// <summary>
        /// Integer fields must be read with ReadInt32, since ReadSingle would reinterpret the same
        /// four bytes as a float.
        /// </summary>
        public int[] ConduitInt32Results(int conduitIndex, int resultFieldIndex)
        {
            int[] results = new int[NumberOfTimeStepsInSection];
            for (int indx = 0; indx < NumberOfTimeStepsInSection; indx++)
            {
                FileStream.Seek(CalculateConduitOffset(indx, conduitIndex, resultFieldIndex, false), SeekOrigin.Begin);
                results[indx] = BinaryReader.ReadInt32();
            }

            return results;
        }

        /// <summary>
        /// Diversion offsets count back from the statistics offset, so this series never calls
        /// ResultStartPositionOfOneTimeStep.
        /// </summary>
        public double[] DiversionLinkDoubleResults(int diversionLinkIndex, int resultFieldIndex)
        {
            double[] results = new double[NumberOfTimeStepsInSection];
            for (int indx = 0; indx < NumberOfTimeStepsInSection; indx++)
            {
                FileStream.Seek(CalculateDiversionLinkOffset(indx, diversionLinkIndex, resultFieldIndex), SeekOrigin.Begin);
                results[indx] = Convert.ToDouble(BinaryReader.ReadSingle());
            }

            return results;
        }

        /// <summary>
        /// Single-value counterpart of GravityNodeDoubleResults; virtual so a derived format can
        /// read from a different position.
        /// </summary>
        public virtual double GravityNodeDoubleResultAt(int timeStepIndex, int nodeIndex, int resultFieldIndex, bool isExtendedResult)
        {
            FileStream.Seek(CalculateGravityNodeOffset(timeStepIndex, nodeIndex, resultFieldIndex, isExtendedResult), SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle());
        }

        /// <summary>
        /// Reads from the regular node block only; there is no extended integer variant.
        /// </summary>
        public virtual int GravityNodeInt32ResultAt(int timeStepIndex, int nodeIndex, int resultFieldIndex)
        {
            FileStream.Seek(CalculateGravityNodeOffset(timeStepIndex, nodeIndex, resultFieldIndex, false), SeekOrigin.Begin);
            return BinaryReader.ReadInt32();
        }

        /// <summary>
        /// The outfall index is a position among the header's boundary nodes and is used as a
        /// 4-byte stride within the boundary block.
        /// </summary>
        public virtual double BoundaryNodeDoubleResultAt(int timeStepIndex, int outfallIndex, int resultFieldIndex, bool isExtendedResult)
        {
            FileStream.Seek(CalculateBoundaryNodeOffset(timeStepIndex, outfallIndex, resultFieldIndex, isExtendedResult), SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle());
        }

        public virtual int BoundaryNodeInt32ResultAt(int timeStepIndex, int outfallIndex, int resultFieldIndex)
        {
            FileStream.Seek(CalculateBoundaryNodeOffset(timeStepIndex, outfallIndex, resultFieldIndex, false), SeekOrigin.Begin);
            return BinaryReader.ReadInt32();
        }

        /// <summary>
        /// Same offset as ConduitDoubleResults for one step; ResultStartPositionOfOneTimeStep
        /// throws here for any step other than 0 in this base.
        /// </summary>
        public virtual double ConduitDoubleResultAt(int timeStepIndex, int conduitIndex, int resultFieldIndex, bool isExtendedResult)
        {
            FileStream.Seek(CalculateConduitOffset(timeStepIndex, conduitIndex, resultFieldIndex, isExtendedResult), SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle());
        }

        public virtual double LateralDoubleResultAt(int timeStepIndex, int lateralIndex, int resultFieldIndex, bool isExtendedResult)
        {
            FileStream.Seek(CalculateLateralLinkOffset(timeStepIndex, lateralIndex, resultFieldIndex, isExtendedResult), SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle());
        }

        /// <summary>
        /// Integer read from the regular conduit block at one time step.
        /// </summary>
        public virtual int ConduitInt32ResultAt(int timeStepIndex, int conduitIndex, int resultFieldIndex)
        {
            FileStream.Seek(CalculateConduitOffset(timeStepIndex, conduitIndex, resultFieldIndex, false), SeekOrigin.Begin);
            return BinaryReader.ReadInt32();
        }

        /// <summary>
        /// BinaryReader.ReadString expects a 7-bit encoded length prefix followed by the encoded
        /// characters, so the bytes at this conduit slot must have been written that way; the read
        /// can consume more than four bytes.
        /// </summary>
        public virtual string ConduitStringResultAt(int timeStepIndex, int conduitIndex, int resultFieldIndex)
        {
            FileStream.Seek(CalculateConduitOffset(timeStepIndex, conduitIndex, resultFieldIndex, false), SeekOrigin.Begin);
            return BinaryReader.ReadString();
        }

        /// <summary>
        /// Pressure node values have no extended variant and do not use the time step start
        /// position.
        /// </summary>
        public virtual double PressureNodeDoubleResultAt(int timeStepIndex, int pressureNodeIndex, int resultFieldIndex)
        {
            FileStream.Seek(CalculatePressureNodeOffset(timeStepIndex, pressureNodeIndex, resultFieldIndex), SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle());
        }

        /// <summary>
        /// Position comes from CalculateDiversionLinkOffset, which depends on the header version.
        /// </summary>
        public virtual double DiversionLinkDoubleResultAt(int timeStepIndex, int diversionLinkIndex, int resultFieldIndex)
        {
            FileStream.Seek(CalculateDiversionLinkOffset(timeStepIndex, diversionLinkIndex, resultFieldIndex), SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle());
        }

        /// <summary>
        /// Always reads the regular gutter block; extended gutter values are not reached through
        /// this method.
        /// </summary>
        public virtual double GutterLinkDoubleResultAt(int timeStepIndex, int gutterLinkIndex, int resultFieldIndex)
        {
            FileStream.Seek(CalculateGutterLinkOffset(timeStepIndex, gutterLinkIndex, resultFieldIndex, false), SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle());
        }

        /// <summary>
        /// The middle argument is passed on as the catchment index, and only the regular catchment
        /// block is read.
        /// </summary>
        public virtual double CatchmentDoubleResultAt(int timeStepIndex, int gutterLinkIndex, int resultFieldIndex)
        {
            FileStream.Seek(CalculateCatchmentOffset(timeStepIndex, gutterLinkIndex, resultFieldIndex, false), SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle());
        }

        /// <summary>
        /// Values are stored field-major: every node's value for field 0, then every node's for
        /// field 1. Example with 10 gravity nodes, field 2, node 3: start + 2*10*4 + 3*4 = start +
        /// 92. For extended fields the regular node block and the 4-byte count word at the head of
        /// the extended block are skipped, and resultIndex then counts extended fields from 0.
        /// </summary>
        protected virtual long CalculateGravityNodeOffset(int timeStepIndex, int nodeIndex, int resultIndex, bool isExtendedResult)
        {
            long result = (ResultStartPositionOfOneTimeStep(timeStepIndex))
                        + (((resultIndex) * OutputReader.Header.NumberOfGravityNodes) * FOURBYTES)
                        + ((nodeIndex) * FOURBYTES);

            if (true == isExtendedResult)
            {
                result += GravityNodeResultSizeInOneTimeStep;
                result += FOURBYTES;
            }

            return result;
        }

        /// <summary>
        /// The boundary block follows the regular and extended gravity node blocks and both gutter
        /// blocks; extended values skip the regular boundary block plus the 4-byte count word.
        /// </summary>
        protected virtual long CalculateBoundaryNodeOffset(int timeStepIndex, int outfallIndex, int resultIndex, bool isExtendedResult)
        {
            long result = (ResultStartPositionOfOneTimeStep(timeStepIndex))
                        + GravityNodeResultSizeInOneTimeStep
                        + ExtendedGravityNodeResultSizeInOneTimeStep
                        + GutterLinkResultSizeInOneTimeStep
                        + ExtendedGutterLinkResultSizeInOneTimeStep
                        + (((resultIndex) * OutputReader.Header.NumberOfBoundaryNodes) * FOURBYTES)
                        + ((outfallIndex) * FOURBYTES);

            if (true == isExtendedResult)
            {
                result += BoundaryNodeResultSizeInOneTimeStep;
                result += FOURBYTES;
            }

            return result;
        }

        /// <summary>
        /// resultIndex and pressureNodeIndex step forward from the start of the pressure block with
        /// the same field-major 4-byte layout as the other blocks. The lateral size counts only
        /// when VersionNumber % 1000 is at least 15 and VersionNumber is below 2000: 1015 gives 15
        /// and qualifies, while 2015 or 1014 give a lateral size of 0.
        /// </summary>
        protected virtual long CalculatePressureNodeOffset(int timeStepIndex, int pressureNodeIndex, int resultIndex)
        {
            // Pressure node values are located backwards from the statistics offset, since they
            // lie just before the diversion block and that block lies just before the statistics,
            // or just before the lateral link block in files that hold one there.
            // Every index other than 0 is shifted back four more bytes.
            long lateralSize = ((OutputReader.Header.VersionNumber % 1000) >= 15 && OutputReader.Header.VersionNumber < 2000) ? LateralLinkResultSizeInOneTimeStep : 0;
            if (0 == timeStepIndex)
            {
                return OutputReader.Footer.StatisticsOffset
                        - lateralSize
                        - DiversionLinkResultSizeInOneTimeStep
                        - PressureNodeResultSizeInOneTimeStep
                        + (((resultIndex) * OutputReader.Header.NumberOfPressureNodes) * FOURBYTES)
                        + ((pressureNodeIndex) * FOURBYTES);
            }
            // timeStepIndex is used only to choose between the two returns, so all non-zero steps
            // resolve to the same position.
            return OutputReader.Footer.StatisticsOffset
                        - FOURBYTES
                        - lateralSize
                        - DiversionLinkResultSizeInOneTimeStep
                        - PressureNodeResultSizeInOneTimeStep
                        + (((resultIndex) * OutputReader.Header.NumberOfPressureNodes) * FOURBYTES)
                        + ((pressureNodeIndex) * FOURBYTES);
        }

        /// <summary>
        /// Counts back from the statistics offset over the diversion block, and also over the
        /// lateral link block when the version check holds. Example: 1015 % 1000 = 15 and 1015 is
        /// below 2000, so the lateral block is subtracted; 2015 or 1014 take the else branch.
        /// </summary>
        protected virtual long CalculateDiversionLinkOffset(int timeStepIndex, int diversionLinkIndex, int resultIndex)
        {
            if ((OutputReader.Header.VersionNumber % 1000) >= 15 && OutputReader.Header.VersionNumber < 2000)
            {
                if (0 == timeStepIndex)
                {
                    return OutputReader.Footer.StatisticsOffset
                            - LateralLinkResultSizeInOneTimeStep
                            - DiversionLinkResultSizeInOneTimeStep
                            + (((resultIndex) * OutputReader.Header.NumberOfDiversionLinks) * FOURBYTES)
                            + ((diversionLinkIndex) * FOURBYTES);
                }
                // As with pressure nodes, every non-zero step shares one position four bytes
                // earlier than step 0.
                return OutputReader.Footer.StatisticsOffset
                            - FOURBYTES
                            - LateralLinkResultSizeInOneTimeStep
                            - DiversionLinkResultSizeInOneTimeStep
                            + (((resultIndex) * OutputReader.Header.NumberOfDiversionLinks) * FOURBYTES)
                            + ((diversionLinkIndex) * FOURBYTES);
            }
            else
            {
                if (0 == timeStepIndex)
                {
                    return OutputReader.Footer.StatisticsOffset
                            - DiversionLinkResultSizeInOneTimeStep
                            + (((resultIndex) * OutputReader.Header.NumberOfDiversionLinks) * FOURBYTES)
                            + ((diversionLinkIndex) * FOURBYTES);
                }
                return OutputReader.Footer.StatisticsOffset
                            - FOURBYTES
                            - DiversionLinkResultSizeInOneTimeStep
                            + (((resultIndex) * OutputReader.Header.NumberOfDiversionLinks) * FOURBYTES)
                            + ((diversionLinkIndex) * FOURBYTES);
            }
        }

        /// <summary>
        /// The gutter block follows the regular and extended gravity node blocks. For extended
        /// values only the regular gutter block is skipped, with no count word.
        /// </summary>
        protected virtual long CalculateGutterLinkOffset(int timeStepIndex, int gutterLinkIndex, int resultFieldIndex, bool isExtendedResult)
        {
            long result = (ResultStartPositionOfOneTimeStep(timeStepIndex))
                        + GravityNodeResultSizeInOneTimeStep
                        + ExtendedGravityNodeResultSizeInOneTimeStep
                        + ((resultFieldIndex) * OutputReader.Header.NumberOfGutterLinks) * FOURBYTES
                        + ((gutterLinkIndex) * FOURBYTES);

            if (true == isExtendedResult)
            {
                result += GutterLinkResultSizeInOneTimeStep;
            }

            return result;
        }

        /// <summary>
        /// Catchments follow the node, gutter and boundary blocks together with their extended
        /// parts. Extended values skip the regular catchment block and the 4-byte count word that
        /// ExtendedCatchmentResultSizeInOneTimeStep also includes.
        /// </summary>
        protected virtual long CalculateCatchmentOffset(int timeStepIndex, int catchmentIndex, int resultFieldIndex, bool isExtendedResult)
        {
            long result = (ResultStartPositionOfOneTimeStep(timeStepIndex))
                        + GravityNodeResultSizeInOneTimeStep
                        + ExtendedGravityNodeResultSizeInOneTimeStep
                        + GutterLinkResultSizeInOneTimeStep
                        + ExtendedGutterLinkResultSizeInOneTimeStep
                        + BoundaryNodeResultSizeInOneTimeStep
                        + ExtendedBoundaryNodeResultSizeInOneTimeStep
                        + ((resultFieldIndex) * OutputReader.Header.NumberOfCatchments) * FOURBYTES
                        + ((catchmentIndex) * FOURBYTES);

            if (true == isExtendedResult)
            {
                result += CatchmentResultSizeInOneTimeStep;
                result += FOURBYTES;
            }

            return result;
        }

        /// <summary>
        /// Lateral links follow the extended catchment block, so that block's count word is part of
        /// the sum even when it has no fields.
        /// </summary>
        protected virtual long CalculateLateralLinkOffset(int timeStepIndex, int lateralIndex, int resultFieldIndex, bool isExtendedResult)
        {
            long result = (ResultStartPositionOfOneTimeStep(timeStepIndex))
                        + GravityNodeResultSizeInOneTimeStep
                        + ExtendedGravityNodeResultSizeInOneTimeStep
                        + GutterLinkResultSizeInOneTimeStep
                        + ExtendedGutterLinkResultSizeInOneTimeStep
                        + BoundaryNodeResultSizeInOneTimeStep
                        + ExtendedBoundaryNodeResultSizeInOneTimeStep
                        + CatchmentResultSizeInOneTimeStep
                        + ExtendedCatchmentResultSizeInOneTimeStep
                        + ((resultFieldIndex) * OutputReader.Header.NumberOfLateralLinks) * FOURBYTES
                        + ((lateralIndex) * FOURBYTES);

            // This step skips the lateral block size to reach the extended lateral values.
            if (true == isExtendedResult)
            {
                result += LateralLinkResultSizeInOneTimeStep;
            }

            return result;
        }

        /// <summary>
        /// Conduits are the last block summed here. Example with 5 conduits, field 3, conduit 2:
        /// base + 3*5*4 + 2*4 = base + 68. Extended values begin right after the regular conduit
        /// block, with no count word skipped.
        /// </summary>
        protected virtual long CalculateConduitOffset(int timeStepIndex, int conduitIndex, int resultFieldIndex, bool isExtendedResult)
        {
            long result = (ResultStartPositionOfOneTimeStep(timeStepIndex))
                        + GravityNodeResultSizeInOneTimeStep
                        + ExtendedGravityNodeResultSizeInOneTimeStep
                        + GutterLinkResultSizeInOneTimeStep
                        + ExtendedGutterLinkResultSizeInOneTimeStep
                        + BoundaryNodeResultSizeInOneTimeStep
                        + ExtendedBoundaryNodeResultSizeInOneTimeStep
                        + CatchmentResultSizeInOneTimeStep
                        + ExtendedCatchmentResultSizeInOneTimeStep
                        + LateralLinkResultSizeInOneTimeStep
                        + ((resultFieldIndex) * OutputReader.Header.NumberOfConduits) * FOURBYTES
                        + ((conduitIndex) * FOURBYTES);

            if (true == isExtendedResult)
            {
                result += ConduitResultSizeInOneTimeStep;
            }

            return result;
        }

        /// <summary>
        /// Returns the start of the last regular conduit field row for the time step. With 4
        /// conduit fields and 5 conduits that is base + 3*5*4 = base + 60.
        /// </summary>
        protected virtual long GetConduitProfileCollectionOffset(int timeStepIndex, int conduitId)
        {
            long result = ResultStartPositionOfOneTimeStep(timeStepIndex)
                        + GravityNodeResultSizeInOneTimeStep
                        + ExtendedGravityNodeResultSizeInOneTimeStep
                        + GutterLinkResultSizeInOneTimeStep
                        + ExtendedGutterLinkResultSizeInOneTimeStep
                        + BoundaryNodeResultSizeInOneTimeStep
                        + ExtendedBoundaryNodeResultSizeInOneTimeStep
                        + CatchmentResultSizeInOneTimeStep
                        + ExtendedCatchmentResultSizeInOneTimeStep
                        + LateralLinkResultSizeInOneTimeStep
                        + ((NumberOfConduitResults - 1) * OutputReader.Header.NumberOfConduits) * FOURBYTES;

            return result;
        }

        /// <summary>
        /// Reads the extended node field count once. A footer offset of 0 or less means there is no
        /// section and gives 0; otherwise the 32-bit int at that offset is the count. The read
        /// moves the shared stream.
        /// </summary>
        public virtual int NumberOfExtendedGravityNodeResults
        {
            get
            {
                if (-1 == m_NumberOfExtendedGravityNodeResults)
                {
                    long offSet = OutputReader.Footer.ExtendedNodeDynamicOffset;
                    if (offSet <= 0)
                    {
                        m_NumberOfExtendedGravityNodeResults = 0;
                    }
                    else
                    {
                        FileStream.Seek(offSet, SeekOrigin.Begin);
                        m_NumberOfExtendedGravityNodeResults = BinaryReader.ReadInt32();
                    }
                }

                return m_NumberOfExtendedGravityNodeResults;
            }
        }

        /// <summary>
        /// Same lazy read as NumberOfExtendedGravityNodeResults, using the footer's extended
        /// boundary node offset.
        /// </summary>
        public virtual int NumberOfExtendedBoundaryNodeResults
        {
            get
            {
                if (-1 == m_NumberOfExtendedBoundaryNodeResults)
                {
                    long offSet = OutputReader.Footer.ExtendedBoundaryNodeDynamicOffset;
                    if (offSet <= 0)
                    {
                        m_NumberOfExtendedBoundaryNodeResults = 0;
                    }
                    else
                    {
                        FileStream.Seek(offSet, SeekOrigin.Begin);
                        m_NumberOfExtendedBoundaryNodeResults = BinaryReader.ReadInt32();
                    }
                }

                return m_NumberOfExtendedBoundaryNodeResults;
            }
        }

        /// <summary>
        /// Same lazy read using the footer's extended link offset; the count feeds
        /// ExtendedConduitResultSizeInOneTimeStep.
        /// </summary>
        public virtual int NumberOfExtendedConduitResults
        {
            get
            {
                if (-1 == m_NumberOfExtendedConduitResults)
                {
                    long offSet = OutputReader.Footer.ExtendedLinkDynamicOffset;
                    if (offSet <= 0)
                    {
                        m_NumberOfExtendedConduitResults = 0;
                    }
                    else
                    {
                        FileStream.Seek(offSet, SeekOrigin.Begin);
                        m_NumberOfExtendedConduitResults = BinaryReader.ReadInt32();
                    }
                }

                return m_NumberOfExtendedConduitResults;
            }
        }

        protected virtual long CalculationTimeOffset(int timeStepIndex)
        {
            return OutputReader.Footer.DynamicOffset;
        }

        /// <summary>
        /// Only time step 0 has a position in this base, at the footer's dynamic offset. Any other
        /// index throws ApplicationException, and so does every offset method that starts from
        /// here.
        /// </summary>
        protected virtual long ResultStartPositionOfOneTimeStep(int timeStepIndex)
        {
            if (0 == timeStepIndex)
            {
                return OutputReader.Footer.DynamicOffset;
            }
            else
            {
                throw new ApplicationException("Calculation result for dynamic results is not yet implemented for SWRC");
            }
        }

        /// <summary>
        /// Zero in this base, which leaves every per-step series empty unless a derived class
        /// overrides it.
        /// </summary>
        protected virtual int NumberOfTimeStepsInSection
        {
            get
            {
                return 0;
            }
        }

        #region Result Size Calculation
        /// <summary>
        /// Each size below is computed on first access and then kept, so the counts and header
        /// values it uses must already be valid when the first offset is calculated.
        /// </summary>
        protected long GravityNodeResultSizeInOneTimeStep
        {
            get
            {
                if (-1 == m_nodeResultSizeInOneTimeStep)
                {
                    m_nodeResultSizeInOneTimeStep = NumberOfGravityNodeResults * OutputReader.Header.NumberOfGravityNodes * FOURBYTES;
                }
                return m_nodeResultSizeInOneTimeStep;
            }
        }
        protected long GutterLinkResultSizeInOneTimeStep
        {
            get
            {
                if (-1 == m_gutterLinkResultSizeInOneTimeStep)
                {
                    m_gutterLinkResultSizeInOneTimeStep = NumberOfGutterLinkResults * OutputReader.Header.NumberOfGutterLinks * FOURBYTES;
                }
                return m_gutterLinkResultSizeInOneTimeStep;
            }
        }
        protected long ExtendedGutterLinkResultSizeInOneTimeStep
        {
            get
            {
                if (-1 == m_extendedGutterLinkResultSizeInOneTimeStep)
                {
                    m_extendedGutterLinkResultSizeInOneTimeStep = NumberOfExtendedGutterLinkResults * OutputReader.Header.NumberOfGutterLinks * FOURBYTES;
                }
                return m_extendedGutterLinkResultSizeInOneTimeStep;
            }
        }
        protected long LateralLinkResultSizeInOneTimeStep
        {
            get
            {
                if (-1 == m_LateralLinkResultSizeInOneTimeStep)
                {
                    m_LateralLinkResultSizeInOneTimeStep = NumberOfLateralLinkResults * OutputReader.Header.NumberOfLateralLinks * FOURBYTES;
                }
                return m_LateralLinkResultSizeInOneTimeStep;
            }
        }
        protected long CatchmentResultSizeInOneTimeStep
        {
            get
            {
                if (-1 == m_catchmentResultSizeInOneTimeStep)
                {
                    m_catchmentResultSizeInOneTimeStep = NumberOfCatchmentResults * OutputReader.Header.NumberOfCatchments * FOURBYTES;
                }
                return m_catchmentResultSizeInOneTimeStep;
            }
        }
        /// <summary>
        /// This size always includes the 4-byte count word, so it is at least 4 even with no
        /// extended catchment fields or no catchments.
        /// </summary>
        protected virtual long ExtendedCatchmentResultSizeInOneTimeStep
        {
            get
            {
                if (-1 == m_extendedCatchmentResultSizeInOneTimeStep)
                {
                    m_extendedCatchmentResultSizeInOneTimeStep = FOURBYTES; //for storing declared count for this section
                    m_extendedCatchmentResultSizeInOneTimeStep += (NumberOfExtendedCatchmentResults * OutputReader.Header.NumberOfCatchments * FOURBYTES);
                }
                return m_extendedCatchmentResultSizeInOneTimeStep;
            }
        }
        /// <summary>
        /// Extended node blocks exist only when VersionNumber % 1000 is 200 or more. For example,
        /// 1250 gives 250 and a size of 4 + fields*nodes*4, while 1199 gives 199 and a size of 0.
        /// Reading NumberOfExtendedGravityNodeResults here can move the stream.
        /// </summary>
        protected long ExtendedGravityNodeResultSizeInOneTimeStep
        {
            get
            {
                if (-1 == m_extendedNodeResultSizeInOneTimeStep)
                {
                    if ((OutputReader.Header.VersionNumber % 1000) >= 200)
                    {
                        m_extendedNodeResultSizeInOneTimeStep = FOURBYTES; //for storing declared count for this section
                        m_extendedNodeResultSizeInOneTimeStep += (NumberOfExtendedGravityNodeResults * OutputReader.Header.NumberOfGravityNodes * FOURBYTES);
                    }
                    else
                    {
                        m_extendedNodeResultSizeInOneTimeStep = 0;
                    }
                }
                return m_extendedNodeResultSizeInOneTimeStep;
            }
        }
        protected long BoundaryNodeResultSizeInOneTimeStep
        {
            get
            {
                if (-1 == m_outfallResultSizeInOneTimeStep)
                {
                    m_outfallResultSizeInOneTimeStep = NumberOfBoundaryNodeResults * OutputReader.Header.NumberOfBoundaryNodes * FOURBYTES;
                }
                return m_outfallResultSizeInOneTimeStep;
            }
        }
        /// <summary>
        /// Same version rule as the extended node block; when the version qualifies, the count word
        /// is counted even if the footer gives no section and the count is 0.
        /// </summary>
        protected long ExtendedBoundaryNodeResultSizeInOneTimeStep
        {
            get
            {
                if (-1 == m_extendedBoundaryNodeResultSizeInOneTimeStep)
                {
                    if ((OutputReader.Header.VersionNumber % 1000) >= 200)
                    {
                        m_extendedBoundaryNodeResultSizeInOneTimeStep = FOURBYTES; //for storing declared count for this section
                        m_extendedBoundaryNodeResultSizeInOneTimeStep += (NumberOfExtendedBoundaryNodeResults * OutputReader.Header.NumberOfGravityNodes * FOURBYTES);
                    }
                    else
                    {
                        m_extendedBoundaryNodeResultSizeInOneTimeStep = 0;
                    }
                }
                return m_extendedBoundaryNodeResultSizeInOneTimeStep;
            }
        }
        /// <summary>
        /// Same version rule and count word as the extended node block, with the count read from
        /// the extended link offset.
        /// </summary>
        protected long ExtendedConduitResultSizeInOneTimeStep
        {
            get
            {
                if (-1 == m_extendedConduitResultSizeInOneTimeStep)
                {
                    if ((OutputReader.Header.VersionNumber % 1000) >= 200)
                    {
                        m_extendedConduitResultSizeInOneTimeStep = FOURBYTES; //for storing declared count for this section
                        m_extendedConduitResultSizeInOneTimeStep += (NumberOfExtendedConduitResults * OutputReader.Header.NumberOfConduits * FOURBYTES);
                    }
                    else
                    {
                        m_extendedConduitResultSizeInOneTimeStep = 0;
                    }
                }
                return m_extendedConduitResultSizeInOneTimeStep;
            }
        }
        protected long PressureNodeResultSizeInOneTimeStep
        {
            get
            {
                if (-1 == m_pressureNodeResultSizeInOneTimeStep)
                {
                    m_pressureNodeResultSizeInOneTimeStep = NumberOfPressureNodeResults * OutputReader.Header.NumberOfPressureNodes * FOURBYTES;
                }
                return m_pressureNodeResultSizeInOneTimeStep;
            }
        }
        protected long DiversionLinkResultSizeInOneTimeStep
        {
            get
            {
                if (-1 == m_diversionLinkResultSizeInOneTimeStep)
                {
                    m_diversionLinkResultSizeInOneTimeStep = NumberOfDiversionLinkResults * OutputReader.Header.NumberOfDiversionLinks * FOURBYTES;
                }
                return m_diversionLinkResultSizeInOneTimeStep;
            }
        }
        /// <summary>
        /// Built once by reading, for every conduit, the integer in the conduit field named
        /// GVFConduitProfileCollection_Length at time step 0. The field index comes from the owning
        /// reader, which must be a GravityOutputReaderBase or the cast throws InvalidCastException,
        /// and each read moves the shared stream.
        /// </summary>
        protected int[] NumberOfPointsInConduit
        {
            get
            {
                if (null == m_numOfPointsInConduit)
                {
                    m_numOfPointsInConduit = new int[OutputReader.Header.NumberOfConduits];
                    for (int indx = 0; indx < OutputReader.Header.NumberOfConduits; indx++)
                    {
                        long lOffSet = CalculateConduitOffset(0, indx, ((GravityOutputReaderBase)(object)this.OutputReader).CalculateResultFieldIndex(ElementResultType.Conduit, "GVFConduitProfileCollection_Length"), false);
                        FileStream.Seek(lOffSet, SeekOrigin.Begin);
                        int nNumOfProfilePoints = BinaryReader.ReadInt32();
                        m_numOfPointsInConduit[indx] = nNumOfProfilePoints;
                    }
                }
                return m_numOfPointsInConduit;
            }
        }
        /// <summary>
        /// Regular conduit block size; CalculateConduitOffset adds it to reach extended conduit
        /// values.
        /// </summary>
        protected long ConduitResultSizeInOneTimeStep
        {
            get
            {
                if (-1 == m_conduitResultSizeInOneTimeStep)
                {
                    m_conduitResultSizeInOneTimeStep = NumberOfConduitResults * OutputReader.Header.NumberOfConduits * FOURBYTES;
                }
                return m_conduitResultSizeInOneTimeStep;
            }
        }
        #endregion
    }
}
