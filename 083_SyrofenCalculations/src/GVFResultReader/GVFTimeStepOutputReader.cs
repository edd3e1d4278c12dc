/*
 * Reads single values and conduit profiles for one time step of a GVF output file, and reports how
 * many results each element type has for each file version. Each read gets a byte position from
 * CalculateGravityNodeOffset or CalculateConduitOffset. It then seeks the shared FileStream there
 * and reads one 4-byte value through BinaryReader. Before that, result indexes from older versions
 * are shifted, so callers can use one index scheme for every version. Only time step 0 has a start
 * position; asking for any other step throws.
 */
using System;

using Syrofen.Calculations.StormSewer.OutputReader;
using System.IO;
using System.Data;
using Syrofen.Calculations.GVFResultsReader;
using Syrofen.Calculations.GVFResultReader;

namespace Syrofen.Calculations.GVFResultReader
{
    /// <summary>
    /// The gravity time step results will be an array of structures
    /// that represents each conduit and node elements results at one
    /// specific time
    /// </summary>
    public class GVFTimeStepOutputReader : GravityTimeStepOutputReaderBase
    {
        #region members
        /// <summary>
        /// Boundary node result count for versions before 204; version 204 and later report 26
        /// instead.
        /// </summary>
        private const int NUMBER_OF_OUTFALL_RESULTS = 25;
        #endregion members

        #region Constructor
        /// <summary>
        /// Constructor for GVF flood result reader
        /// </summary>
        /// <param name="fileStream">Output file results shared open in read only mode</param>
        /// <param name="outputReader">GVF flood result output reader </param>
        public GVFTimeStepOutputReader( FileStream fileStream , GVFOutputReader outputReader )
            :base( fileStream, outputReader)
        {
        }
        #endregion
        /// <summary>
        /// Return result of gravity result at index position 
        /// </summary>
        /// <param name="timeStepIndex">zero base</param>
        /// <param name="nodeIndex">zero base</param>
        /// <param name="resultIndex">zero base</param>
        /// <returns></returns>
        public override double GravityNodeDoubleResultAt( int timeStepIndex , int nodeIndex, int resultIndex, bool isExtendedResult )
        {
            // In version 100 files, node indexes above 90 move up by 15, so 95 reads slot 110. All
            // other versions use the index unchanged.
            if ( OutputReader.Header.VersionNumber == 100 )
            {
                if (resultIndex > 90)
                {
                    resultIndex += 15;
                }
            }
            // Each call seeks before reading, so calls can come in any order on the shared stream.
            // The 4-byte float is widened to double.
            FileStream.Seek(
                CalculateGravityNodeOffset( timeStepIndex ,nodeIndex , resultIndex, isExtendedResult), SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle());
        }

        /// <summary>
        /// Return result of gravity result at index position
        /// </summary>
        /// <param name="timeStepIndex">zero base</param>
        /// <param name="nodeIndex">zero base</param>
        /// <param name="resultIndex">zero base</param>
        /// <returns></returns>
        public override int GravityNodeInt32ResultAt(int timeStepIndex, int nodeIndex, int resultIndex)
        {
            // Applies the same version 100 shift as the double overload, but always reads from the
            // normal block and returns the four bytes as an Int32.
            if (OutputReader.Header.VersionNumber == 100)
            {
                if (resultIndex > 90)
                {
                    resultIndex += 15;
                }
            }
            FileStream.Seek(
               CalculateGravityNodeOffset(timeStepIndex, nodeIndex, resultIndex, false), SeekOrigin.Begin);
            return BinaryReader.ReadInt32();
        }

        /// <summary>
        /// Return result of Conduit Result at index position
        /// </summary>
        /// <param name="timeStepIndex">zero base</param>
        /// <param name="conduitIndex">zero base</param>
        /// <param name="resultIndex">zero base</param>
        /// <param name="isExtendedResult">flag indicating whether result is normal or extended</param>
        /// <returns></returns>
        public override double ConduitDoubleResultAt(int timeStepIndex, int conduitIndex, int resultIndex, bool isExtendedResult)
        {
            if (OutputReader.Header.VersionNumber == 100)
            {
                if (resultIndex > 11)
                {
                    // Version 100 moves conduit indexes above 11 down by 29, so index 41 reads
                    // slot 12.
                    resultIndex -= 29;
                }
            }
            else if (OutputReader.Header.VersionNumber >= 103 && OutputReader.Header.VersionNumber < 201)
            {
                // For versions 103 to 200, indexes above 11 move down by 10, for example 22 reads
                // slot 12.
                if (resultIndex > 11)
                {
                    resultIndex -= 10;
                }
            }
            else if (OutputReader.Header.VersionNumber >= 103 && OutputReader.Header.VersionNumber < 201)
            {
                if (resultIndex > 11)
                {
                    resultIndex -= 10;
                }
            }
            else if (OutputReader.Header.VersionNumber < 103 && resultIndex > 11)
            {
                // Reached for versions below 103 other than 100, such as 101 and 102. Here indexes
                // above 11 move down by 14, so 26 reads slot 12. Version 201 and later use indexes
                // unchanged.
                resultIndex -= 14;
            }
            FileStream.Seek(
                 CalculateConduitOffset(timeStepIndex, conduitIndex, resultIndex, isExtendedResult), SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle());
        }

        /// <summary>
        /// Return result of Conduit Result at index position
        /// </summary>
        /// <param name="timeStepIndex">zero base</param>
        /// <param name="conduitIndex">zero base</param>
        /// <param name="resultIndex">zero base</param>
        /// <returns></returns>
        public override int ConduitInt32ResultAt(int timeStepIndex, int conduitIndex, int resultIndex)
        {
            // Applies the same version shifts as ConduitDoubleResultAt, then reads an Int32 from
            // the normal, non-extended block.
            if (OutputReader.Header.VersionNumber == 100)
            {
                if (resultIndex > 11)
                {
                    resultIndex -= 29;
                }
            }
            else if (OutputReader.Header.VersionNumber >= 103 && OutputReader.Header.VersionNumber < 201)
            {
                if (resultIndex > 11)
                {
                    resultIndex -= 10;
                }
            }
            else if (OutputReader.Header.VersionNumber < 103 && resultIndex > 11)
            {
                resultIndex -= 14;
            }
            FileStream.Seek(
             CalculateConduitOffset(timeStepIndex, conduitIndex, resultIndex, false), SeekOrigin.Begin);
            return BinaryReader.ReadInt32();
        }


        /// <summary>
        /// Gets profile collection for a given conduit
        /// </summary>
        /// <param name="timeStepIndex">time step index</param>
        /// <param name="conduitId">conduitId row</param>
        /// <returns></returns>
        public override void GetConduitProfileCollection(ref DataTable profileTable, int timeStepIndex, int conduitId)
        {
            // Converts the conduit id to its zero-based position, because NumberOfPointsInConduit
            // is indexed by that position and not by id.
            int conduitIndex = (int)OutputReader.Header.ConduitIdToIndexMap[conduitId];

            long dynamicOffset = GetConduitProfileCollectionOffset(timeStepIndex, conduitId);
            // Profiles for all conduits are packed back to back, and each point takes four 4-byte
            // floats (16 bytes). The start is found by adding the sizes of all earlier conduits.
            // Example: if conduits 0 and 1 hold 3 and 5 points, conduit 2 starts 3*16 + 5*16 = 128
            // bytes past the base offset.
            for (int counter = 0; counter < conduitIndex; ++counter)
            {
                dynamicOffset += NumberOfPointsInConduit[counter] * FOURBYTES * 4L;
            }
            FileStream.Seek(dynamicOffset, SeekOrigin.Begin);
            for (int endCounter = 0; endCounter < NumberOfPointsInConduit[conduitIndex]; ++endCounter)
            {
                // For each point the file order is length, hydraulic grade line, depth, then
                // energy grade line. dynamicOffset moves 4 bytes after each value, so it stays in
                // step with the stream.
                FileStream.Seek(dynamicOffset, SeekOrigin.Begin);
                double length = Convert.ToDouble(BinaryReader.ReadSingle());
                dynamicOffset += FOURBYTES;
                FileStream.Seek(dynamicOffset, SeekOrigin.Begin);
                double hydraulicGradeLine = Convert.ToDouble(BinaryReader.ReadSingle());
                dynamicOffset += FOURBYTES;
                FileStream.Seek(dynamicOffset, SeekOrigin.Begin);
                double depth = Convert.ToDouble(BinaryReader.ReadSingle());
                dynamicOffset += FOURBYTES;
                FileStream.Seek(dynamicOffset, SeekOrigin.Begin);
                double energyGradeLine = Convert.ToDouble(BinaryReader.ReadSingle());
                dynamicOffset += FOURBYTES;
                // Rows are made from the caller's table, so that table must already define the
                // GVFConduitProfileCollection columns used here. One row is added per point, and a
                // conduit with zero points adds none.
                DataRow row = profileTable.NewRow();
                row["GVFConduitProfileCollection_Length"] = length;
                row["GVFConduitProfileCollection_HydraulicGradeLine"] = hydraulicGradeLine;
                row["GVFConduitProfileCollection_EnergyGradeLine"] = energyGradeLine;
                row["GVFConduitProfileCollection_Velocity"] = energyGradeLine;
                row["GVFConduitProfileCollection_Depth"] = depth;
                profileTable.Rows.Add(row);
            }
        }

        public override int NumberOfGravityNodeResults
        {
            get
            {
                // Node result counts by version, checked from newest down. The counts do not rise
                // steadily: 210 and 211 give 117, while 212 gives 116.
                if (OutputReader.Header.VersionNumber >= 215) return 123;
                if (OutputReader.Header.VersionNumber >= 214) return 122;
                if (OutputReader.Header.VersionNumber >= 213) return 118;
                if (OutputReader.Header.VersionNumber >= 212) return 116;
                if (OutputReader.Header.VersionNumber >= 210) return 117;
                if (OutputReader.Header.VersionNumber >= 209) return 112;
                if (OutputReader.Header.VersionNumber >= 206) return 102;
                if (OutputReader.Header.VersionNumber >= 205) return 101;
                if (OutputReader.Header.VersionNumber >= 204) return 100;
                if (OutputReader.Header.VersionNumber >= 201) return 99;
                // Covers versions up to 2 and from 101 to 200, since 201 and later returned above.
                // Version 100 gets 112, and versions 3 to 99 reach the exception.
                if (OutputReader.Header.VersionNumber <= 2 || OutputReader.Header.VersionNumber >= 101) return 97;
                if (OutputReader.Header.VersionNumber == 100) return 112; 
                throw new ApplicationException("Unknown GVF engine output file version");
            }
        }

        
        /// <summary>
        /// GVF files report no pressure node or diversion link results at any version.
        /// </summary>
        public override int NumberOfPressureNodeResults
        {
            get { return 0; }
        }

        public override int NumberOfDiversionLinkResults
        {
            get { return 0; }
        }

        public override int NumberOfGutterLinkResults
        {
            get 
            {
                // Gutter links carry 2 results from version 208; older files report none.
                if (OutputReader.Header.VersionNumber >= 208)
                {
                    return 2;
                }
                return 0;
            }
        }

        public override int NumberOfExtendedGutterLinkResults
        {
            get { return 0; }
        }

        public override int NumberOfCatchmentResults
        {
            get 
            {
                // Catchments carry 9 results from version 216, 7 from 211 to 215, and none before
                // 211.
                if (OutputReader.Header.VersionNumber >= 216) return 9; 
                if (OutputReader.Header.VersionNumber >= 211) return 7; 
                return 0;
            }
        }

        public override int NumberOfExtendedCatchmentResults
        {
            get { return 0; }
        }

        public override int NumberOfLateralLinkResults
        {
            get 
            {
                // Lateral links carry a single result from version 217 onward.
                if (OutputReader.Header.VersionNumber >= 217) return 1;
                return 0;
            }
        }

        public override int NumberOfConduitResults
        {
            get
            {
                // Conduit result counts by version, newest first. For example, 205 gives 70, 150
                // gives 58, 102 gives 44 and 100 gives 15, while any version below 100 throws.
                if (OutputReader.Header.VersionNumber >= 218) return 82;
                if (OutputReader.Header.VersionNumber >= 214) return 81;
                if (OutputReader.Header.VersionNumber >= 209) return 79;
                if (OutputReader.Header.VersionNumber >= 207) return 71;
                if (OutputReader.Header.VersionNumber >= 202) return 70;
                if (OutputReader.Header.VersionNumber >= 201) return 68;
                if (OutputReader.Header.VersionNumber >= 103) return 58;
                if (OutputReader.Header.VersionNumber <= 102 && OutputReader.Header.VersionNumber >= 101) return 44;
                if (OutputReader.Header.VersionNumber == 100) return 15;
                throw new ApplicationException("Unknown GVF engine output file version");
            }
        }

        public override int NumberOfBoundaryNodeResults
        {
            get 
            {
                if (OutputReader.Header.VersionNumber >= 204) return 26;
                return NUMBER_OF_OUTFALL_RESULTS;
            }
        }

        protected override long ResultStartPositionOfOneTimeStep(int timeStepIndex)
        {
            if (timeStepIndex == 0)
            {
                // Only the first time step has a known start, which is the footer's DynamicOffset.
                // Any other index throws ApplicationException.
                return OutputReader.Footer.DynamicOffset;
            }
            throw new ApplicationException("Calculation result for dynamic results is not implemented in STMC");
        }

    }
}
