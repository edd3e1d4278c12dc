/*
 * Reads hydraulic results of an extended-period gravity sewer run from a binary results file by
 * seeking to computed byte offsets and reading 4-byte values. Each hydraulic time step starts at
 * an offset listed by the footer reader with a 4-byte time value. Gravity node results and conduit
 * results follow it, then a row of per-conduit profile point counts, then the profile points
 * themselves. Some conduit fields and the boundary, pressure and diversion link blocks are located
 * by counting back from the end of the step. Block sizes depend on the header's version number
 * modulo 1000, so every offset method relies on those counts matching the file, and profile point
 * counts are read once for all steps and cached.
 */
using System;
using System.Collections;
using System.Data;

using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.Zendadex.OutputReader
{
    /// <summary>
    /// Uses the FileStream, BinaryReader, FOURBYTES and per-step block size members of the base
    /// reader and supplies the hydraulic section layout.
    /// </summary>
    public class SewerGravityEPSHydraulicTimeStepOutputReader : GravityTimeStepOutputReaderBase
    {
        private const int NUMBER_OF_BOUNDARY_HYDRAULIC_RESULTS = 3;
        private const int NUMBER_OF_CONDUIT_HYDRAULIC_RESULTS = 18;
        /// <summary>
        /// Base gravity node result count before the version adjustments made in
        /// NumberOfGravityNodeResults.
        /// </summary>
        private const int NUMBER_OF_GRAVITYNODE_HYDRAULIC_RESULTS = 27;
        /// <summary>
        /// Subtracted from the gravity node count when the header reports no headloss details.
        /// </summary>
        private const int NUMBER_OF_AASHTO_RESULTS = 20;
        private const int NUMBER_OF_PRESSURENODE_HYDRAULIC_RESULTS = 0;
        private const int NUMBER_OF_DIVERSIONLINK_HYDRAULIC_RESULTS = 0;

        /// <summary>
        /// Lazily filled cache mapping time step index to an IDictionary of conduit index to
        /// profile point count; it stays null until the property of the same name is first read.
        /// </summary>
        IDictionary m_NumberOfPointsByConduitIndexByTimeStepIndexMap;
        #region constructors
        public SewerGravityEPSHydraulicTimeStepOutputReader(System.IO.FileStream fileStream, 
            IGravityOutputReader outputReader)
            : base(fileStream, outputReader)
        {
        }
        #endregion

        #region Overriddens
        /// <summary>
        /// Reads the float stored at the step's footer-listed offset and multiplies it by 3600, so
        /// a stored 1.5 returns 5400.
        /// </summary>
        public double GetTimeInSecondsAtTimeStepIndex(int timeStepIndex)
        {
            long calculationTimeOffset = CalculationTimeOffset(timeStepIndex);
            FileStream.Seek(calculationTimeOffset, System.IO.SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle()) * 60 * 60;
        }

        /// <summary>
        /// Uses the same position as the float conduit results but reads it as a 32-bit integer, so
        /// the caller must ask for a field the file stores as an integer.
        /// </summary>
        public override int ConduitInt32ResultAt(int timeStepIndex, int conduitIndex, int resultIndex)
        {
            FileStream.Seek(CalculateConduitOffset(timeStepIndex, conduitIndex, resultIndex, false),
                System.IO.SeekOrigin.Begin);
            return BinaryReader.ReadInt32();
        }

        /// <summary>
        /// Appends one row per profile point of the conduit at this time step; Velocity is always
        /// NaN because the record holds length, RENDATIA, depth and EGL only.
        /// </summary>
        public override void GetConduitProfileCollection(ref DataTable profileTable, int timeStepIndex, int conduitId)
        {
            // The conduit id is turned into its position in the result arrays through the header's
            // map.
            int conduitIndex = (int)OutputReader.Header.ConduitIdToIndexMap[conduitId];

            // The profile block starts after the gravity node block and NumberOfConduitResults + 1
            // conduit rows; the extra row is the point-count row that
            // CalculateNumberOfProfilePointsOffset reads.
            long dataStartOffset = ResultStartPositionOfOneTimeStep(timeStepIndex) +
                                  NumberOfGravityNodeResults * OutputReader.Header.NumberOfGravityNodes * FOURBYTES +
                                  (NumberOfConduitResults + 1) * FOURBYTES *
                                  OutputReader.Header.NumberOfConduits;

            // Reading the cache here triggers the one-time read of point counts for every time
            // step if that has not happened yet.
            int numOfConduitProfilePoints = (int)((IDictionary)NumberOfPointsByConduitIndexByTimeStepIndexMap[timeStepIndex])[conduitIndex];
            // Each point takes four floats (16 bytes), so all earlier conduits' points are
            // skipped; with 3 and 5 points for conduits 0 and 1, conduit 2 starts 16 * 8 = 128
            // bytes in.
            for (int i = 0; i < conduitIndex; i++)
            {
                dataStartOffset += FOURBYTES * 4 *
                                   (int)((IDictionary)NumberOfPointsByConduitIndexByTimeStepIndexMap[timeStepIndex])[i];
            }

            FileStream.Seek(dataStartOffset, System.IO.SeekOrigin.Begin);
            for (int i = 0; i < numOfConduitProfilePoints; i++)
            {
                // Every value is preceded by its own seek, so each read lands at the tracked
                // offset.
                FileStream.Seek(dataStartOffset, System.IO.SeekOrigin.Begin);
                // Per point the stored order is length, rendatia, depth, then EGL.
                double length = Convert.ToDouble(BinaryReader.ReadSingle());
                dataStartOffset += FOURBYTES;

                FileStream.Seek(dataStartOffset, System.IO.SeekOrigin.Begin);
                double rendatia = Convert.ToDouble(BinaryReader.ReadSingle());
                dataStartOffset += FOURBYTES;

                FileStream.Seek(dataStartOffset, System.IO.SeekOrigin.Begin);
                double depth = Convert.ToDouble(BinaryReader.ReadSingle());
                dataStartOffset += FOURBYTES;

                FileStream.Seek(dataStartOffset, System.IO.SeekOrigin.Begin);
                double egl = Convert.ToDouble(BinaryReader.ReadSingle());
                dataStartOffset += FOURBYTES;

                DataRow profilePointRow = profileTable.NewRow();

                profilePointRow["GVFConduitProfileCollection_Length"] = length;
                // rendatia fills the hydraulic grade line column; profileTable must already define
                // every column named here, or the row assignment throws.
                profilePointRow["GVFConduitProfileCollection_HydraulicGradeLine"] = rendatia;
                profilePointRow["GVFConduitProfileCollection_EnergyGradeLine"] = egl;
                profilePointRow["GVFConduitProfileCollection_Velocity"] = double.NaN;

                profilePointRow["GVFConduitProfileCollection_Depth"] = depth;

                // Rows are appended, so any rows already in profileTable are kept.
                profileTable.Rows.Add(profilePointRow);
            }
        }

        #endregion

        #region Private Helper Method
        /// <summary>
        /// The layout is result-major: all nodes for result 0 come first, then all nodes for result
        /// 1. With 100 nodes, result 2 of node 5 sits 2*100*4 + 5*4 = 820 bytes past the step
        /// start; isExtendedResult is not used.
        /// </summary>
        protected override long CalculateGravityNodeOffset(int timeStepIndex, int nodeIndex, int resultIndex, bool isExtendedResult)
        {
            return ResultStartPositionOfOneTimeStep(timeStepIndex) + resultIndex * OutputReader.Header.NumberOfGravityNodes * FOURBYTES + nodeIndex * FOURBYTES;
        }

        /// <summary>
        /// Fields below 23, and any field in files past version 12, lie forward after the gravity
        /// node block; fields from 23 up in version 12 or earlier files are located backward from
        /// the end of the time step.
        /// </summary>
        protected override long CalculateConduitOffset(int timeStepIndex, int conduitIndex, int resultFieldIndex, bool isExtendedResult)
        {

            if (resultFieldIndex >= 23 && OutputReader.Header.VersionNumber % 1000 <= 12)
            {
                // The last step has no following step offset, so the footer's statistics offset
                // serves as its end.
                if (timeStepIndex >= NumberOfTimeStepsInSection - 1)
                {
                    // Backing off the diversion, pressure and boundary blocks, then the conduit
                    // rows after this field and the conduits from this one on, lands on the
                    // requested cell; conduit 9 of 10 is 4 bytes before its row's end.
                    return ((SewerGravityEPSOutputFooterReader)OutputReader.Footer).StatisticsOffset -
                        DiversionLinkResultSizeInOneTimeStep -
                        PressureNodeResultSizeInOneTimeStep -
                        BoundaryNodeResultSizeInOneTimeStep -
                        (NumberOfConduitResults - resultFieldIndex) * OutputReader.Header.NumberOfConduits * FOURBYTES -
                        (OutputReader.Header.NumberOfConduits - conduitIndex) * FOURBYTES;
                }

                // Inside this branch the version is at most 12, so this test holds only for
                // version 12, which counts back from 59 rows; earlier versions count back from 51.
                if (OutputReader.Header.VersionNumber % 1000 >= 12)
                {
                    // The next step's start minus FOURBYTES is the next step's time value offset,
                    // which is where this step ends; for example, field 58 of conduit 0 among 10
                    // conduits backs off one 40-byte row and then 40 more bytes.
                    return ResultStartPositionOfOneTimeStep(timeStepIndex + 1) - FOURBYTES -
                        DiversionLinkResultSizeInOneTimeStep -
                        PressureNodeResultSizeInOneTimeStep -
                        BoundaryNodeResultSizeInOneTimeStep -
                        (59 - resultFieldIndex) * OutputReader.Header.NumberOfConduits * FOURBYTES -
                        (OutputReader.Header.NumberOfConduits - conduitIndex) * FOURBYTES;
                }
                    
                else
                {
                    return ResultStartPositionOfOneTimeStep(timeStepIndex + 1) - FOURBYTES -
                        DiversionLinkResultSizeInOneTimeStep -
                        PressureNodeResultSizeInOneTimeStep -
                        BoundaryNodeResultSizeInOneTimeStep -
                        (51 - resultFieldIndex) * OutputReader.Header.NumberOfConduits * FOURBYTES -
                        (OutputReader.Header.NumberOfConduits - conduitIndex) * FOURBYTES;
                }
            }
            // Forward layout: step start, then the gravity node block, then resultFieldIndex full
            // conduit rows, then this conduit's cell.
            return ResultStartPositionOfOneTimeStep(timeStepIndex) + GravityNodeResultSizeInOneTimeStep + resultFieldIndex *
                OutputReader.Header.NumberOfConduits * FOURBYTES + 
                conduitIndex * FOURBYTES;
        }

        /// <summary>
        /// Pressure node results are counted forward past the gravity node, boundary and conduit
        /// blocks.
        /// </summary>
        protected override long CalculatePressureNodeOffset(int timeStepIndex, int pressureNodeIndex, int resultFieldIndex)
        {
            return ResultStartPositionOfOneTimeStep(timeStepIndex) + GravityNodeResultSizeInOneTimeStep +
                BoundaryNodeResultSizeInOneTimeStep +
                ConduitResultSizeInOneTimeStep +
                resultFieldIndex * OutputReader.Header.NumberOfPressureNodes * FOURBYTES +
                pressureNodeIndex * FOURBYTES;
        }

        /// <summary>
        /// Boundary results are found by backing off from the step's end past the diversion,
        /// pressure and boundary blocks, then moving forward by result row and outfall; the last
        /// step again ends at the footer's statistics offset.
        /// </summary>
        protected override long CalculateBoundaryNodeOffset(int timeStepIndex, int outfallIndex, int resultIndex, bool isExtendedResult)
        {
            if (timeStepIndex >= NumberOfTimeStepsInSection - 1)
            {
                return ((SewerGravityEPSOutputFooterReader)OutputReader.Footer).StatisticsOffset -
                    DiversionLinkResultSizeInOneTimeStep -
                    PressureNodeResultSizeInOneTimeStep -
                    BoundaryNodeResultSizeInOneTimeStep +
                    resultIndex * FOURBYTES * OutputReader.Header.NumberOfBoundaryNodes +
                    outfallIndex * FOURBYTES;
            }

            return ResultStartPositionOfOneTimeStep(timeStepIndex + 1) - FOURBYTES -
                DiversionLinkResultSizeInOneTimeStep -
                PressureNodeResultSizeInOneTimeStep -
                BoundaryNodeResultSizeInOneTimeStep +
                resultIndex * FOURBYTES * OutputReader.Header.NumberOfBoundaryNodes +
                outfallIndex * FOURBYTES;
        }

        /// <summary>
        /// Hydraulic step offsets are read from the footer's table rather than computed, so steps
        /// can differ in size as their profile point counts vary.
        /// </summary>
        protected override long CalculationTimeOffset(int timeStepIndex)
        {
            return ((SewerGravityEPSOutputFooterReader)OutputReader.Footer).DynamicOffsetsForEachHydraulicTimeStep[timeStepIndex];
        }

        /// <summary>
        /// Skips the 4-byte time value at the step's offset.
        /// </summary>
        protected override long ResultStartPositionOfOneTimeStep(int timeStepIndex)
        {
            return CalculationTimeOffset(timeStepIndex) + FOURBYTES;
        }

        #endregion

        #region private transient variables for optimization
        /// <summary>
        /// The first access reads one Int32 per conduit per time step, so T steps and C conduits
        /// cost T*C seeks; later accesses reuse the cache for the reader's lifetime.
        /// </summary>
        private IDictionary NumberOfPointsByConduitIndexByTimeStepIndexMap
        {
            get
            {
                if (m_NumberOfPointsByConduitIndexByTimeStepIndexMap == null)
                {
                    int numberOfTimeSteps = ((SewerGravityEPSOutputHeaderReader)OutputReader.Header).NumberOfHydraulicTimeSteps;
                    int numberOfConduits = OutputReader.Header.NumberOfConduits;

                    m_NumberOfPointsByConduitIndexByTimeStepIndexMap = new Hashtable(numberOfTimeSteps);
                    for (int i = 0; i < numberOfTimeSteps; i++)
                    {
                        // Create new hash table to cache all point counts for each conduit
                        IDictionary pointCountsByConduitIndexMap =
                            new Hashtable(numberOfConduits);

                        // Assign number of profile points to each conduit
                        for (int j = 0; j < numberOfConduits; j++)
                        {
                            long numberOfPointsOffset = CalculateNumberOfProfilePointsOffset(i, j);

                            FileStream.Seek(numberOfPointsOffset, System.IO.SeekOrigin.Begin);
                            int numOfPoints = BinaryReader.ReadInt32();
                            pointCountsByConduitIndexMap[j] = numOfPoints;
                        }
                        m_NumberOfPointsByConduitIndexByTimeStepIndexMap[i] = pointCountsByConduitIndexMap;
                    }
                }

                return m_NumberOfPointsByConduitIndexByTimeStepIndexMap;
            }
        }

        #endregion

        #region private helper methods

        /// <summary>
        /// The counts row follows the gravity node block and NumberOfConduitResults conduit rows
        /// and holds one Int32 per conduit.
        /// </summary>
        private long CalculateNumberOfProfilePointsOffset(int hydraulicTimeStepIndex, int conduitIndex)
        {
            return ResultStartPositionOfOneTimeStep(hydraulicTimeStepIndex) +
                                 NumberOfGravityNodeResults * OutputReader.Header.NumberOfGravityNodes * FOURBYTES +
                                 NumberOfConduitResults * FOURBYTES * OutputReader.Header.NumberOfConduits +
                                 FOURBYTES * conduitIndex;
        }

        #endregion
        #region const
        /// <summary>
        /// Version 14 gives 27+2+10+1+2 = 42, or 22 without headloss details; versions below 5 give
        /// 27, or 7 without them.
        /// </summary>
        public override int NumberOfGravityNodeResults
        {
            get
            {
                int numberOfResult = NUMBER_OF_GRAVITYNODE_HYDRAULIC_RESULTS;
                if (OutputReader.Header.VersionNumber % 1000 >= 14)
                {
                    numberOfResult += 2;
                }
                if (OutputReader.Header.VersionNumber % 1000 >= 12)
                {
                    numberOfResult += 10;
                }
                if (OutputReader.Header.VersionNumber % 1000 >= 10)
                {
                    numberOfResult++;
                }
                if (OutputReader.Header.VersionNumber % 1000 >= 5)
                {
                    numberOfResult += 2;
                }

                if (!((SewerGravityEPSOutputHeaderReader)OutputReader.Header).HasHeadlossDetails)
                {
                    numberOfResult -= NUMBER_OF_AASHTO_RESULTS;
                }

                return numberOfResult;
            }
        }

        /// <summary>
        /// Version 14 gives 18+2+37+1+3 = 61 and version 13 gives 59. Version 12 gives 22, version
        /// 8 gives 16, version 7 gives 18, and versions below 7 give 16.
        /// </summary>
        public override int NumberOfConduitResults
        {
            get
            {
                int numberOfResult = NUMBER_OF_CONDUIT_HYDRAULIC_RESULTS;
                if (OutputReader.Header.VersionNumber % 1000 >= 14)
                {
                    numberOfResult += 2;
                }
                if (OutputReader.Header.VersionNumber % 1000 >= 13)
                {
                    numberOfResult += 37;
                }
                if (OutputReader.Header.VersionNumber % 1000 >= 11)
                {                                                 
                    numberOfResult ++;
                }
                if (OutputReader.Header.VersionNumber % 1000 >= 9)
                {
                    numberOfResult += 3;
                }
                if (OutputReader.Header.VersionNumber % 1000 == 8)
                {
                    numberOfResult -= 2;
                }
                if (OutputReader.Header.VersionNumber % 1000 < 7)
                {
                    numberOfResult -= 2;
                }

                return numberOfResult;
            }
        }

        public override int NumberOfBoundaryNodeResults
        {
            get { return NUMBER_OF_BOUNDARY_HYDRAULIC_RESULTS; }
        }

        public override int NumberOfPressureNodeResults
        {
            get { return NUMBER_OF_PRESSURENODE_HYDRAULIC_RESULTS; }
        }

        public override int NumberOfDiversionLinkResults
        {
            get { return NUMBER_OF_DIVERSIONLINK_HYDRAULIC_RESULTS; }
        }

        /// <summary>
        /// The gutter, catchment and lateral link counts from here on are all zero for this
        /// section.
        /// </summary>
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

        public override int NumberOfLateralLinkResults
        {
            get { return 0; }
        }

        public override int NumberOfExtendedCatchmentResults
        {
            get { return 0; }
        }

        /// <summary>
        /// The offset methods compare against this count to detect the last time step, which has no
        /// following step to count back from.
        /// </summary>
        protected override int NumberOfTimeStepsInSection
        {
            get
            {
                return ((SewerGravityEPSOutputHeaderReader)OutputReader.Header).NumberOfHydraulicTimeSteps;
            }
        }

        #endregion
    }
}
