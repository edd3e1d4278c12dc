/*
 * Reads hydrologic results of an extended-period gravity sewer run. Each time step holds a 4-byte
 * time value followed by gravity node, extended gravity node, conduit, extended conduit, boundary,
 * extended boundary, pressure node and diversion link blocks, each result-major with 4 bytes per
 * element. Step offsets come from the footer reader, which computes them from this class's result
 * counts, so changing a count here shifts every later step. Conduit profiles are read through the
 * hydraulic reader, and lateral link lookups throw.
 */
using System;
using System.Data;

using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.Zendadex.OutputReader
{
    public class SewerGravityEPSHydrologicTimeStepOutputReader : GravityTimeStepOutputReaderBase
    {
        private const int NUMBER_OF_BOUNDARY_HYDROLOGIC_RESULTS = 3;
        private const int NUMBER_OF_CONDUIT_HYDROLOGIC_RESULTS = 2;
        /// <summary>
        /// Raised by one for version 16 and later in NumberOfGravityNodeResults.
        /// </summary>
        private const int ORIGINALNUMBER_OF_GRAVITYNODE_HYDROLOGIC_RESULTS = 6;
        private const int NUMBER_OF_PRESSURENODE_HYDROLOGIC_RESULTS = 0;
        /// <summary>
        /// One diversion link result per step, where the hydraulic section reports zero.
        /// </summary>
        private const int NUMBER_OF_DIVERSIONLINK_HYDROLOGIC_RESULTS = 1;

        #region constructors
        public SewerGravityEPSHydrologicTimeStepOutputReader(System.IO.FileStream fileStream, IGravityOutputReader outputReader)
            : base(fileStream, outputReader)
        {
        }
        #endregion

        #region Overriddens
        /// <summary>
        /// Same conversion as in the hydraulic reader but through the hydrologic step offsets: the
        /// stored float times 3600.
        /// </summary>
        public double GetTimeInSecondsAtTimeStepIndex(int timeStepIndex)
        {
            long calculationTimeOffset = CalculationTimeOffset(timeStepIndex);
            FileStream.Seek(calculationTimeOffset, System.IO.SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle()) * 60 * 60;
        }

        /// <summary>
        /// Reads an Int32 from the position that the float conduit results use.
        /// </summary>
        public override int ConduitInt32ResultAt(int timeStepIndex, int conduitIndex, int resultIndex)
        {
            FileStream.Seek(CalculateConduitOffset(timeStepIndex, conduitIndex, resultIndex, false),
                System.IO.SeekOrigin.Begin);
            return BinaryReader.ReadInt32();
        }

        /// <summary>
        /// Delegates to the hydraulic reader of the owning EPS output reader, so timeStepIndex is
        /// used as a hydraulic step index; OutputReader must be a SewerGravityEPSOutputReader or
        /// the cast throws.
        /// </summary>
        public override void GetConduitProfileCollection(ref DataTable profileTable, int timeStepIndex, int conduitId)
        {
            ((SewerGravityEPSOutputReader)OutputReader).DynamicHydraulic.GetConduitProfileCollection(ref profileTable,
                timeStepIndex, conduitId);
        }
        #endregion

        #region Private Helper Method
        /// <summary>
        /// Gravity node rows start right after the time value; with 20 nodes, result 3 of node 4
        /// sits 3*20*4 + 4*4 = 256 bytes past the step start.
        /// </summary>
        protected override long CalculateGravityNodeOffset(int timeStepIndex, int nodeIndex, int resultIndex, bool isExtendedResult)
        {
            return ResultStartPositionOfOneTimeStep(timeStepIndex) + resultIndex * OutputReader.Header.NumberOfGravityNodes * FOURBYTES + nodeIndex * FOURBYTES;
        }

        /// <summary>
        /// Conduit rows follow both gravity node blocks, then the layout is result-major by
        /// conduit.
        /// </summary>
        protected override long CalculateConduitOffset(int timeStepIndex, int conduitIndex, int resultFieldIndex, bool isExtendedResult)
        {
            return ResultStartPositionOfOneTimeStep(timeStepIndex) + GravityNodeResultSizeInOneTimeStep + ExtendedGravityNodeResultSizeInOneTimeStep + resultFieldIndex *
                       OutputReader.Header.NumberOfConduits * FOURBYTES + 
                       conduitIndex * FOURBYTES;
        }

        /// <summary>
        /// The boundary block follows the regular and extended gravity node and conduit blocks.
        /// </summary>
        protected override long CalculateBoundaryNodeOffset(int timeStepIndex, int outfallIndex, int resultIndex, bool isExtendedResult)
        {
            return ResultStartPositionOfOneTimeStep(timeStepIndex) + ConduitResultSizeInOneTimeStep +
                        ExtendedConduitResultSizeInOneTimeStep +
                       GravityNodeResultSizeInOneTimeStep + ExtendedGravityNodeResultSizeInOneTimeStep +
                       resultIndex * OutputReader.Header.NumberOfBoundaryNodes * FOURBYTES + 
                       outfallIndex * FOURBYTES;
        }

        /// <summary>
        /// Throws on every call, so any lateral link lookup on this section fails.
        /// </summary>
        protected override long CalculateLateralLinkOffset(int timeStepIndex, int lateralLinkIndex, int resultFieldIndex, bool isExtendedResult)
        {
            // Shouldn't call to this base function.
            throw new NotImplementedException("Pat: we should not expect lateral link result in hydrologic EPS results section.");
        }

        /// <summary>
        /// The pressure block follows both boundary blocks.
        /// </summary>
        protected override long CalculatePressureNodeOffset(int timeStepIndex, int pressureNodeIndex, int resultIndex)
        {
            return ResultStartPositionOfOneTimeStep(timeStepIndex) + ConduitResultSizeInOneTimeStep +
                        ExtendedConduitResultSizeInOneTimeStep +
                       GravityNodeResultSizeInOneTimeStep + ExtendedGravityNodeResultSizeInOneTimeStep +
                       BoundaryNodeResultSizeInOneTimeStep +
                       ExtendedBoundaryNodeResultSizeInOneTimeStep +
                       resultIndex * OutputReader.Header.NumberOfPressureNodes * FOURBYTES +
                       pressureNodeIndex * FOURBYTES;
        }

        /// <summary>
        /// Diversion links are the last block and are placed after the pressure block.
        /// </summary>
        protected override long CalculateDiversionLinkOffset(int timeStepIndex, int diversionLinkIndex, int resultIndex)
        {
            return ResultStartPositionOfOneTimeStep(timeStepIndex) + ConduitResultSizeInOneTimeStep +
                        ExtendedConduitResultSizeInOneTimeStep +
                       GravityNodeResultSizeInOneTimeStep + ExtendedGravityNodeResultSizeInOneTimeStep +
                       BoundaryNodeResultSizeInOneTimeStep + ExtendedBoundaryNodeResultSizeInOneTimeStep +
                       PressureNodeResultSizeInOneTimeStep +
                       resultIndex * OutputReader.Header.NumberOfDiversionLinks * FOURBYTES +
                       diversionLinkIndex * FOURBYTES;
        }

        /// <summary>
        /// These offsets are computed by the footer from result counts rather than read from a
        /// table in the file.
        /// </summary>
        protected override long CalculationTimeOffset(int hydrologicTimeStepIndex)
        {
            return ((SewerGravityEPSOutputFooterReader)OutputReader.Footer).DynamicOffsetsForEachHydrologlicTimeStep[hydrologicTimeStepIndex];
        }

        protected override long ResultStartPositionOfOneTimeStep(int timeStepIndex)
        {
            return CalculationTimeOffset(timeStepIndex) + FOURBYTES;
        }

        #endregion

        #region Overriddens

        /// <summary>
        /// The hydrologic step count from the header; it bounds the valid indices into the footer's
        /// offset array.
        /// </summary>
        protected override int NumberOfTimeStepsInSection
        {
            get
            {
                return ((SewerGravityEPSOutputHeaderReader)OutputReader.Header).NumberOfHydrologicTimeSteps;
            }
        }
        /// <summary>
        /// Version 16 and later give 7 results; earlier versions give 6.
        /// </summary>
        public override int NumberOfGravityNodeResults
        {
            get
            {
                int numberOfResult = ORIGINALNUMBER_OF_GRAVITYNODE_HYDROLOGIC_RESULTS;
                if (OutputReader.Header.VersionNumber % 1000 >= 16)
                {
                    numberOfResult++;
                }
                return numberOfResult;
            }
        }

        public override int NumberOfPressureNodeResults
        {
            get { return NUMBER_OF_PRESSURENODE_HYDROLOGIC_RESULTS; }
        }

        public override int NumberOfDiversionLinkResults
        {
            get { return NUMBER_OF_DIVERSIONLINK_HYDROLOGIC_RESULTS; }
        }

        public override int NumberOfGutterLinkResults
        {
            get { return 0; }
        }

        public override int NumberOfExtendedGutterLinkResults
        {
            get { return 0; }
        }

        public override int NumberOfCatchmentResults
        {
            get { return 0; }
        }

        public override int NumberOfExtendedCatchmentResults
        {
            get { return 0; }
        }

        public override int NumberOfLateralLinkResults
        {
            get { return 0; }
        }

        public override int NumberOfConduitResults
        {
            get { return NUMBER_OF_CONDUIT_HYDROLOGIC_RESULTS; }
        }

        public override int NumberOfBoundaryNodeResults
        {
            get { return NUMBER_OF_BOUNDARY_HYDROLOGIC_RESULTS; }
        }
        #endregion
    }
}
