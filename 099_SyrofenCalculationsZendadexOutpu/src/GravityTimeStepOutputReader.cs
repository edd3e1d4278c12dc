/*
 * Reads single-time-step sewer results from a binary output file by computing byte offsets and
 * reading four-byte values at them. The enumerations give zero-based field positions for each
 * element kind, in steady-state (SS) and extended-period (EPS) variants. The reader class
 * overrides the base reader's layout hooks. Every value takes four bytes, and a block stores
 * fields in field-major order: field 0 for every element, then field 1, and so on. Results begin
 * four bytes past the footer's DynamicOffset, and only time step 0 is supported. Field counts for
 * gravity nodes and conduits depend on the header's VersionNumber modulo 1000, so offsets shift
 * with the file's version.
 */
using System;
using System.Data;
using System.IO;

using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.Zendadex.OutputReader
{
    #region Enumeration

    #region Boundary node results
    /// <summary>
    /// Zero-based positions of extended-period hydrologic boundary node fields.
    /// </summary>
    public enum BoundaryNodeResultFields_EPS_Hydrologic
    {
        TotalHydrographVolume = 0,
        TotalFlow = 1,
        LocalInflows = 2
    }

    /// <summary>
    /// Zero-based positions of extended-period hydraulic boundary node fields; the numbering
    /// restarts at 0 and is separate from the hydrologic set.
    /// </summary>
    public enum BoundaryNodeResultFields_EPS_Hydraulic
    {
        Depth = 0,
        HydraulicGradeLine = 1,
        EnergyGradeLine = 2
    }

    /// <summary>
    /// Steady-state boundary node fields numbered 0 through 29, which is the 30 that
    /// NUMBER_OF_BOUNDARY_RESULTS reports, so any value here addresses a slot inside the boundary
    /// block.
    /// </summary>
    public enum BoundaryResultFields_SS
    {
        Depth = 0,
        HydraulicGradeLine = 1,
        EnergyGradeLine = 2,
        TotalFlow = 3,
        LocalInflow = 4,
        LocalDivertedFlowIn = 5,
        NonDivertedFlowOut = 6,
        PercentDivertedFlowOut = 7,
        DivertedFlowOut = 8,
        DivertedFromOutsideSubnetwork = 9,
        SystemWetWeatherFlow = 10,
        GlobalDivertedFlowIn = 11,
        InvertElevation1 = 12,
        InvertElevation2 = 13,
        InvertElevation3 = 14,
        InvertElevation4 = 15,
        InvertElevation5 = 16,
        PumpedFlow = 17,
        TotalHydrographVolume = 18,
        SystemAdditionalInfiltration = 19,
        SystemAdjustedPopulation = 20,
        SystemInfiltration = 21,
        SystemInflow = 22,
        SystemKnownFlow = 23,
        SystemPopulation = 24,
        SystemServiceArea = 25,
        SystemTotalInfiltration = 26,
        SystemPumpedFlow = 27,
        TotalSanitaryFlow = 28,
        TotalWetWeatherFlow = 29
    }
    #endregion

    #region Conduit results
    /// <summary>
    /// Zero-based positions of extended-period hydrologic conduit fields.
    /// </summary>
    public enum ConduitResultFields_EPS_Hydrologic
    {
        ExitFlowVolume = 0,
        TotalFlow = 1
    }

    /// <summary>
    /// Extended-period hydraulic conduit fields, ending with the profile data at position 62.
    /// </summary>
    public enum ConduitResultFields_EPS_Hydraulic
    {
        CalculatedAverageVelocity = 0,
        PipeDepthIn = 1,
        PipeDepthOut = 2,
        PipeHydraulicGradeLineIn = 3,
        PipeHydraulicGradeLineOut = 4,
        PipeVelocityIn = 5,
        PipeVelocityOut = 6,
        NormalDepth = 7,
        CriticalDepth = 8,
        FroudeNumber = 9,
        PipeHeadloss = 10,
        TractiveSheerStress = 11,
        IsMaxTractiveStressExceeded = 12,
        TractiveHydraulicRadius = 13,
        IsControlSubmerged = 14,
        DepthMiddle = 15,
        VelocityMiddle = 16,
        RENDATIAMiddle = 17,
        EGLMiddle = 18,
        FroudeMiddle = 19,
        IsInletControl = 20,
        IsSurcharged = 21,
        IsEverSurcharged = 22,
        DownstreamStructureID = 23,
        DownstreamStructureEquivalentDiameter = 24,
        DownstreamStructureBenchingType = 25,
        DownstreamStructurePlungingDepth = 26,
        DownstreamStructureDownstreamRENDATIA = 27,
        DownstreamStructureDownstreamEGL = 28,
        DownstreamStructureUpstreamRENDATIA = 29,
        DownstreamStructureUpstreamEGL = 30,
        DownstreamPipeID = 31,
        DownstreamPipeFlowType = 32,
        DownstreamPipeRise = 33,
        DownstreamPipeFlow = 34,
        DownstreamPipeVelocity = 35,
        DownstreamPipeVelocityHead = 36,
        PipeEquivalentDiameter = 37,
        InitialHeadlossCoefficient = 38,
        UsesDiameterCorrection = 39,
        DiameterCorrectionFactor = 40,
        UsesFlowDepthCorrection = 41,
        FlowDepthCorrectionFactor = 42,
        UsesRelativeFlowCorrection = 43,
        RelativeFlowCorrectionFactor = 44,
        UsesPlungingCorrection = 45,
        BenchingCorrectionFactor = 46,
        AdjustedHeadlossCoefficient = 47,
        PipeSpecificHeadloss = 48,
        DownConduitDepth = 49,
        DownConduitEquivalentDiameter = 50,
        PlungingFlowCorrectionFactor = 51,
        HasAngledInflow = 52,
        AngledInflowCoefficient = 53,
        AngledInflowLossInFeet = 54,
        HasPlungingInflow = 55,
        PlungingInflowCoefficient = 56,
        PlungingLossInFeet = 57,
        ExitLossCoefficient = 58,
        ExitLossCalculatedInFeet = 59,
        ProfileType = 60,
        NumOfPointsInProfile = 61,
        /// <summary>
        /// The profile points come after every scalar conduit field, so this is the last position
        /// in the list.
        /// </summary>
        ProfileDataXY = 62
    }

    /// <summary>
    /// Steady-state conduit fields numbered 0 through 88, which is the 89 that
    /// NumberOfConduitResults returns for version 14 and later; older files hold fewer fields.
    /// </summary>
    public enum ConduitResultFields_SS
    {
        CalculatedAverageVelocity = 0,
        PipeDepthIn = 1,
        PipeDepthOut = 2,
        PipeHydraulicGradeLineIn = 3,
        PipeHydraulicGradeLineOut = 4,
        PipeVelocityIn = 5,
        PipeVelocityOut = 6,
        EnergySlope = 7,
        PipeExitFlowVolume = 8,
        HasHydraulicJump = 9,
        HydraulicSlope = 10,
        LocalAdditionalInfiltration = 11,
        LocalInfiltration = 12,
        LocalTotalInfiltration = 13,
        NormalDepth = 14,
        CriticalDepth = 15,
        FroudeNumber = 16,
        TravelTime = 17,
        PipeFlowTime = 18,
        ProfileDescription = 19,
        PumpedFlow = 20,
        SystemPumpedFlow = 21,
        SpecificEnergyIn = 22,
        SpecificEnergyOut = 23,
        SystemAdditionalInfiltration = 24,
        SystemAdjustedPopulation = 25,
        SystemInfiltration = 26,
        SystemInflow = 27,
        SystemKnownFlow = 28,
        SystemPopulation = 29,
        SystemServiceArea = 30,
        SystemTotalInfiltration = 31,
        TotalHydrographVolume = 32,
        TotalSanitaryFlow = 33,
        TotalWetWeatherFlow = 34,
        TotalDivertedVolume = 35,
        TotalFlow = 36,
        TractiveSheerStress = 37,
        IsMaxTractiveStressExceeded = 38,
        TractiveHydraulicRadius = 39,
        IsControlSubmerged = 40,
        DepthMiddle = 41,
        VelocityMiddle = 42,
        RENDATIAMiddle = 43,
        EGLMiddle = 44,
        FroudeMiddle = 45,
        IsInletControl = 46,
        IsSurcharged = 47,
        IsEverSurcharged = 48,
        DownstreamStructureID = 49,
        DownstreamStructureEquivalentDiameter = 50,
        DownstreamStructureBenchingType = 51,
        DownstreamStructurePlungingDepth = 52,
        DownstreamStructureDownstreamRENDATIA = 53,
        DownstreamStructureDownstreamEGL = 54,
        DownstreamStructureUpstreamRENDATIA = 55,
        DownstreamStructureUpstreamEGL = 56,
        DownstreamPipeID = 57,
        DownstreamPipeFlowType = 58,
        DownstreamPipeRise = 59,
        DownstreamPipeFlow = 60,
        DownstreamPipeVelocity = 61,
        DownstreamPipeVelocityHead = 62,
        PipeEquivalentDiameter = 63,
        InitialHeadlossCoefficient = 64,
        UsesDiameterCorrection = 65,
        DiameterCorrectionFactor = 66,
        UsesFlowDepthCorrection = 67,
        FlowDepthCorrectionFactor = 68,
        UsesRelativeFlowCorrection = 69,
        RelativeFlowCorrectionFactor = 70,
        UsesPlungingCorrection = 71,
        BenchingCorrectionFactor = 72,
        AdjustedHeadlossCoefficient = 73,
        PipeSpecificHeadloss = 74,
        DownConduitDepth = 75,
        DownConduitEquivalentDiameter = 76,
        PlungingFlowCorrectionFactor = 77,
        HasAngledInflow = 78,
        AngledInflowCoefficient = 79,
        AngledInflowLossInFeet = 80,
        HasPlungingInflow = 81,
        PlungingInflowCoefficient = 82,
        PlungingLossInFeet = 83,
        ExitLossCoefficient = 84,
        ExitLossCalculatedInFeet = 85,
        ProfileType = 86,
        NumOfPointsInProfile = 87,
        /// <summary>
        /// Last steady-state conduit field; GetConduitProfileCollection and
        /// GetConduitProfileCollectionOffset find the profile area as NumberOfConduitResults - 1
        /// fields into the conduit block, which is position 88 when the count is 89.
        /// </summary>
        ProfileDataXY = 88
    }
    #endregion

    #region Divsersion results
    /// <summary>
    /// A single field, so TotalFlow is the only valid position for extended-period hydrologic
    /// diversion links.
    /// </summary>
    public enum DiversionLinkResultFields_EPS_Hydrologic
    {
        TotalFlow = 0
    }

    /// <summary>
    /// A single steady-state diversion link field, which matches NUMBER_OF_DIVERSIONLINK_RESULTS.
    /// </summary>
    public enum DiversionLinkResultFields_SS
    {
        TotalFlow = 0
    }
    #endregion

    #region Gravity node results
    /// <summary>
    /// Zero-based positions of extended-period hydrologic gravity node fields.
    /// </summary>
    public enum GravityNodeResultFields_EPS_Hydrologic
    {
        DivertedFlowOut = 0,
        DivertedFlowVolume = 1,
        InflowHydrographVolume = 2,
        TotalFlow = 3,
        TotalFlowIn = 4,
        TotalHydrographVolume = 5,
        TotalSurfaceInflow = 6
    }

    /// <summary>
    /// Zero-based positions of extended-period hydraulic gravity node fields.
    /// </summary>
    public enum GravityNodeResultFields_EPS_Hydraulic
    {
        InCalculatedDepth = 0,
        OutCalculatedDepth = 1,
        InCalculatedHydraulicGradeLine = 2,
        OutCalculatedHydraulicGradeLine = 3,
        InCalculatedVelocity = 4,
        OutCalculatedVelocity = 5,
        Headloss = 6,
        IsFlooded = 7,
        IsFloodedEver = 8,
        StorageVolume = 9,
        IsSurcharged = 10,
        IsEverSurcharged = 11,
        EntranceLossControlType = 12,
        EntranceLossInFeet = 13,
        HasPlungingInflow = 14,
        PlungingInflowLossInFeet = 15,
        HasAngledInflow = 16,
        AngledInflowLossInFeet = 17,
        BenchingInleterpolatedCoefficient = 18,
        BenchingLossInFeet = 19,
        TotalHEC223rd_AdditionalStructureLosses = 20,
        TotalHEC223rd_StructureLoss = 21,
        ContractLossCoe = 22,
        ContractLoss = 23,
        BendLossControlPipeID = 24,
        BendLossPipeAngle = 25,
        BendLossPipeVelocity = 26,
        BendLossPipeVelocityHead = 27,
        BendLossCoe = 28,
        BendLoss = 29,
        ExpansionLossControlPipeID = 30,
        ExpansionLossPipeFlow = 31,
        ExpansionLossPipeVelocity = 32,
        ExpansionLossPipeVelocityHead = 33,
        ExpansionLossCoe = 34,
        ExpansionLoss = 35,
        IsNonePipeFlowSignificant = 36,
        NonePipeFlowCorrectionFactor = 37,
        CorrectionFactorSharing = 38,
        UnadjustedHeadLoss = 39,
        AdjustedHeadLoss = 40,
        BendLossPipeFlow = 41
    }

    /// <summary>
    /// Steady-state gravity node fields numbered 0 through 78, which is the 79 that
    /// NumberOfGravityNodeResults gives for version 14 and later (64 + 2 + 10 + 1 + 2).
    /// </summary>
    public enum GravityNodeResultFields_SS
    {
        InCalculatedDepth = 0,
        OutCalculatedDepth = 1,
        InCalculatedHydraulicGradeLine = 2,
        OutCalculatedHydraulicGradeLine = 3,
        InCalculatedVelocity = 4,
        OutCalculatedVelocity = 5,
        Headloss = 6,
        DivertedFlowOut = 7,
        DivertedFlowVolume = 8,
        ExitFlowVolume = 9,
        GlobalDivertedFlowIn = 10,
        InflowHydrographVolume = 11,
        LocalDivertedFlowIn = 12,
        NonDivertedFlowOut = 13,
        PercentDivertedFlowOut = 14,
        PumpedFlow = 15,
        SpecificEnergyIn = 16,
        SpecificEnergyOut = 17,
        Population = 18,
        AdjustedPopulation = 19,
        ServiceArea = 20,
        BaseLoad = 21,
        SystemAdditionalInfiltration = 22,
        SystemAdjustedPopulation = 23,
        SystemInfiltration = 24,
        SystemInflow = 25,
        SystemKnownFlow = 26,
        SystemPopulation = 27,
        SystemServiceArea = 28,
        SystemTotalInfiltration = 29,
        SystemPumpedFlow = 30,
        TotalDivertedFlowIn = 31,
        TotalFlowOut = 32,
        TotalFlowIn = 33,
        TotalHydrographVolume = 34,
        TotalSanitaryFlow = 35,
        TotalWetWeatherFlow = 36,
        CalculatedStation = 37,
        InvertElevation1 = 38,
        InvertElevation2 = 39,
        InvertElevation3 = 40,
        InvertElevation4 = 41,
        InvertElevation5 = 42,
        InvertElevationOut = 43,
        IsFlooded = 44,
        IsFloodedEver = 45,
        StorageVolume = 46,
        IsSurcharged = 47,
        IsEverSurcharged = 48,
        EntranceLossControlType = 49,
        EntranceLossInFeet = 50,
        HasPlungingInflow = 51,
        PlungingInflowLossInFeet = 52,
        HasAngledInflow = 53,
        AngledInflowLossInFeet = 54,
        BenchingInleterpolatedCoefficient = 55,
        BenchingLossInFeet = 56,
        TotalHEC223rd_AdditionalStructureLosses = 57,
        TotalHEC223rd_StructureLoss = 58,
        ContractLossCoe = 59,
        ContractLoss = 60,
        BendLossControlPipeID = 61,
        BendLossPipeAngle = 62,
        BendLossPipeVelocity = 63,
        BendLossPipeVelocityHead = 64,
        BendLossCoe = 65,
        BendLoss = 66,
        ExpansionLossControlPipeID = 67,
        ExpansionLossPipeFlow = 68,
        ExpansionLossPipeVelocity = 69,
        ExpansionLossPipeVelocityHead = 70,
        ExpansionLossCoe = 71,
        ExpansionLoss = 72,
        IsNonePipeFlowSignificant = 73,
        NonePipeFlowCorrectionFactor = 74,
        CorrectionFactorSharing = 75,
        UnadjustedHeadLoss = 76,
        AdjustedHeadLoss = 77,
        BendLossPipeFlow = 78
    }
    #endregion

    #region Lateral link results
    /// <summary>
    /// A single lateral link field, which matches NumberOfLateralLinkResults returning 1.
    /// </summary>
    public enum LateralLinkResultFields_SS
    {
        TotalFlow = 0
    }
    #endregion

    #region Pressure node results
    /// <summary>
    /// Four pressure node fields, which matches NUMBER_OF_PRESSURENODE_RESULTS.
    /// </summary>
    public enum PressureNodeResultFields_SS
    {
        Population = 0,
        ServiceArea = 1,
        BaseLoad = 2,
        AdjustedPopulation = 3
    }
    #endregion

    #region Statstics
    /// <summary>
    /// Zero-based positions of the statistics fields; the entries pair a maximum with the time it
    /// occurred, plus flags for whether a condition was ever reached.
    /// </summary>
    public enum SewerStatisticsFields
    {
        MaxNodeElevation = 0,
        TimeAtMaxNodeElevation = 1,
        MaxNodeHeadloss = 2,
        TimeAtMaxNodeHeadloss = 3,
        MaxConduitAvgVelocity = 4,
        TimeAtMaxConduitAvgVelocity = 5,
        MaxConduitFlow = 6,
        TimeAtMaxConduitFlow = 7,
        MaxConduitAvgDepthOverRise = 8,
        IsMaxTractiveStressEverExceeded = 9,
        IsControlEverSubmerged = 10,
        MaxBoundaryNodeElevation = 11,
        TimeAtMaxBoundaryNodeElevation = 12
    }
    #endregion

    #endregion

    // This class is used to interpret the binary results outputted by AHSEWMR.dll (Zendadex OutputReader), and provide as results.
    public class SewerGravityTimeStepOutputReader : GravityTimeStepOutputReaderBase
    {
        #region Constants

        /// <summary>
        /// The boundary node field count does not depend on the file version.
        /// </summary>
        private const int NUMBER_OF_BOUNDARY_RESULTS = 30;
        /// <summary>
        /// Base conduit field count. NumberOfConduitResults uses it only for versions below 8: 73
        /// (75 - 2) below version 7 and 75 at version 7.
        /// </summary>
        private const int NUMBER_OF_CONDUIT_RESULTS = 75;
		/// <summary>
		/// Gravity node field count before any version additions; NumberOfGravityNodeResults adds
		/// to it for versions 5 and later.
		/// </summary>
		private const int NUMBER_OF_GRAVITYNODE_RESULTS = 64;
        private const int NUMBER_OF_PRESSURENODE_RESULTS = 4;
        private const int NUMBER_OF_DIVERSIONLINK_RESULTS = 1;
        #endregion

        #region Constructor

        /// <summary>
        /// Passes the open stream and the header/footer source to the base class, which supplies
        /// FileStream, BinaryReader, OutputReader and the block sizes used below.
        /// </summary>
        public SewerGravityTimeStepOutputReader(System.IO.FileStream fileStream,
            IGravityOutputReader outputReader)
            : base(fileStream, outputReader)
        {
        }

        #endregion

        #region Overrides of "GravityTimeStepOutputReaderBase"

        /// <summary>
        /// Reads a conduit field as a 32-bit integer rather than a float; the slot is the same four
        /// bytes a float field uses, so the caller must choose a field stored as an integer.
        /// </summary>
        public override int ConduitInt32ResultAt(int timeStepIndex, int conduitIndex, int resultIndex)
        {
            // Passes false so that the common conduit block is addressed, never the extended
            // block; the seek is absolute from the start of the stream.
            FileStream.Seek(CalculateConduitOffset(timeStepIndex, conduitIndex, resultIndex, false), SeekOrigin.Begin);
            return BinaryReader.ReadInt32();
        }

        /// <summary>
        /// Appends one row per profile point of a conduit to profileTable. It locates the shared
        /// profile area, skips the points of every conduit with a lower index, then reads four
        /// floats per point.
        /// </summary>
        public override void GetConduitProfileCollection(ref DataTable profileTable, int timeStepIndex, int conduitId)
        {
            // Turns the external conduit id into the zero-based position that indexes
            // NumberOfPointsInConduit and orders the profile area.
            int conduitIndex = (int)OutputReader.Header.ConduitIdToIndexMap[conduitId];
            // Adds up the full gravity node and boundary node blocks (field count × element count
            // × 4 bytes) plus every conduit field except the last. For example, 10 gravity nodes
            // at 79 fields add 3160 bytes. No gutter, catchment or extended sizes are added here.
            long offset = ResultStartPositionOfOneTimeStep(timeStepIndex) +
                          NumberOfGravityNodeResults * OutputReader.Header.NumberOfGravityNodes * FOURBYTES +
                          NumberOfBoundaryNodeResults * OutputReader.Header.NumberOfBoundaryNodes * FOURBYTES +
                          (NumberOfConduitResults - 1) * OutputReader.Header.NumberOfConduits * FOURBYTES;

            // Each earlier conduit takes points × 16 bytes. With point counts 3 and 5 before
            // conduitIndex 2, the skip is (3 + 5) × 16 = 128 bytes.
            for (int i = 0; i < conduitIndex; i++)
            {
                // The 4L makes the product a long, so the running offset does not overflow int for
                // large profiles.
                offset += NumberOfPointsInConduit[i] * FOURBYTES * 4L;
            }
            FileStream.Seek(offset, SeekOrigin.Begin);

            // A conduit with zero points runs no iterations and adds no rows, leaving the table as
            // it was.
            for (int i = 0; i < NumberOfPointsInConduit[conduitIndex]; i++)
            {
                // Each read seeks to the tracked offset first, so the stream position always
                // equals offset, even if the BinaryReader buffers data.
                FileStream.Seek(offset, SeekOrigin.Begin);
                // The file stores each point as length, hydraulic grade line, depth, then energy
                // grade line; that read order must not change even though the row columns are set
                // in another order.
                double length = Convert.ToDouble(BinaryReader.ReadSingle());
                offset += FOURBYTES;

                FileStream.Seek(offset, SeekOrigin.Begin);
                double hydraulicGradeLine = Convert.ToDouble(BinaryReader.ReadSingle());
                offset += FOURBYTES;

                FileStream.Seek(offset, SeekOrigin.Begin);
                double depth = Convert.ToDouble(BinaryReader.ReadSingle());
                offset += FOURBYTES;

                FileStream.Seek(offset, SeekOrigin.Begin);
                double energyGradeLine = Convert.ToDouble(BinaryReader.ReadSingle());
                offset += FOURBYTES;

                // profileTable must already have the five GVFConduitProfileCollection columns,
                // because the DataRow indexer throws on an unknown column name. Rows are appended,
                // so existing rows stay in place.
                DataRow dataRow = profileTable.NewRow();
                dataRow["GVFConduitProfileCollection_Length"] = length;
                dataRow["GVFConduitProfileCollection_HydraulicGradeLine"] = hydraulicGradeLine;
                dataRow["GVFConduitProfileCollection_EnergyGradeLine"] = energyGradeLine;
                // The file stores no velocity per point, so NaN marks the value as unavailable.
                dataRow["GVFConduitProfileCollection_Velocity"] = double.NaN;
                dataRow["GVFConduitProfileCollection_Depth"] = depth;
                profileTable.Rows.Add(dataRow);
            }
        }

        /// <summary>
        /// Places the lateral link block so that it ends at the footer's StatisticsOffset, working
        /// backward from there rather than forward from the time-step start. isExtendedResult is
        /// ignored.
        /// </summary>
        protected override long CalculateLateralLinkOffset(int timeStepIndex, int lateralIndex, int resultFieldIndex, bool isExtendedResult)
        {
            if (timeStepIndex == 0)
            {
                // Field-major inside the block. With 3 lateral links and field 0, index 2 lies at
                // StatisticsOffset - LateralLinkResultSizeInOneTimeStep + 8.
                return OutputReader.Footer.StatisticsOffset - LateralLinkResultSizeInOneTimeStep +
                                resultFieldIndex * OutputReader.Header.NumberOfLateralLinks * FOURBYTES + lateralIndex * FOURBYTES;
            }
            else
            {
                // For any other step index, the block is taken to end four bytes before
                // StatisticsOffset. This path does not call ResultStartPositionOfOneTimeStep, so
                // it does not throw for nonzero indexes.
                return OutputReader.Footer.StatisticsOffset - FOURBYTES - LateralLinkResultSizeInOneTimeStep +
                                resultFieldIndex * OutputReader.Header.NumberOfLateralLinks * FOURBYTES + lateralIndex * FOURBYTES;
            }
        }

        /// <summary>
        /// Skips every block that comes before the conduits in a time step, then indexes
        /// field-major. With 10 conduits, field 3 and conduit 4 sit 3 × 10 × 4 + 4 × 4 = 136 bytes
        /// into the conduit block. The gutter and catchment field counts this class reports are
        /// zero.
        /// </summary>
        protected override long CalculateConduitOffset(int timeStepIndex, int conduitIndex, int resultFieldIndex, bool isExtendedResult)
        {
            long offset = ResultStartPositionOfOneTimeStep(timeStepIndex) +
                          GravityNodeResultSizeInOneTimeStep +
                          ExtendedGravityNodeResultSizeInOneTimeStep +
                          GutterLinkResultSizeInOneTimeStep +
                          ExtendedGutterLinkResultSizeInOneTimeStep +
                          BoundaryNodeResultSizeInOneTimeStep +
                          ExtendedBoundaryNodeResultSizeInOneTimeStep +
                          CatchmentResultSizeInOneTimeStep +
                          ExtendedCatchmentResultSizeInOneTimeStep +
                          resultFieldIndex * OutputReader.Header.NumberOfConduits * FOURBYTES + conduitIndex * FOURBYTES;
            // Extended conduit fields follow the whole common conduit block, so the same field and
            // conduit indexes are reused after skipping that block.
            if (isExtendedResult)
            {
                offset += ConduitResultSizeInOneTimeStep;
            }
            return offset;
        }

        /// <summary>
        /// Returns the start of the profile area shared by all conduits; conduitId is not used, so
        /// a caller must still skip the points of earlier conduits.
        /// </summary>
        protected override long GetConduitProfileCollectionOffset(int timeStepIndex, int conduitId)
        {
            // Unlike GetConduitProfileCollection, this sum includes the gutter, catchment and
            // extended block sizes as well as the gravity and boundary sizes.
            long offset = ResultStartPositionOfOneTimeStep(timeStepIndex) +
                          GravityNodeResultSizeInOneTimeStep +
                          ExtendedGravityNodeResultSizeInOneTimeStep +
                          GutterLinkResultSizeInOneTimeStep +
                          ExtendedGutterLinkResultSizeInOneTimeStep +
                          BoundaryNodeResultSizeInOneTimeStep +
                          ExtendedBoundaryNodeResultSizeInOneTimeStep +
                          CatchmentResultSizeInOneTimeStep +
                          ExtendedCatchmentResultSizeInOneTimeStep +
                          (NumberOfConduitResults - 1) * OutputReader.Header.NumberOfConduits * FOURBYTES;
            return offset;
        }

        /// <summary>
        /// Returns the same position for every index: the four bytes at DynamicOffset that
        /// ResultStartPositionOfOneTimeStep steps over.
        /// </summary>
        protected override long CalculationTimeOffset(int timeStepIndex)
        {
            return OutputReader.Footer.DynamicOffset;
        }

        /// <summary>
        /// Every offset built from this method inherits its limit to step 0, so a nonzero index
        /// makes conduit reads, profile reads and profile offsets throw.
        /// </summary>
        protected override long ResultStartPositionOfOneTimeStep(int timeStepIndex)
        {
            if (timeStepIndex == 0)
            {
                // Results begin right after the four-byte value at DynamicOffset.
                return OutputReader.Footer.DynamicOffset + FOURBYTES;
            }
            else
            {
                //  This class is adapted from an EPA result class.  timeStepIndex always equals 0, as the result class in this context returns
                //  only one step results.
                throw new ApplicationException("Calculation result for EPS results is not yet implemented for SWRC");
            }
        }

        /// <summary>
        /// Gets the number gravity node common results.
        /// </summary>
        /// <value>The number gravity node common results.</value>
        public override int NumberOfGravityNodeResults
        {
            // The version checks are separate ifs, not an else chain, so each threshold reached
            // adds its fields. Version 4 gives 64, 5 gives 66, 10 gives 67, 12 gives 77 and 14
            // gives 79. Only VersionNumber modulo 1000 counts, so 2012 is treated like 12.
            get
            {
                int numGravityNodeResults = NUMBER_OF_GRAVITYNODE_RESULTS;
                if (OutputReader.Header.VersionNumber % 1000 >= 14)
                {
                    numGravityNodeResults = numGravityNodeResults + 2; //2 result fields added
                }
                if (OutputReader.Header.VersionNumber % 1000 >= 12)
                {
                    numGravityNodeResults = numGravityNodeResults + 10; //10 result fields added
                }
                if (OutputReader.Header.VersionNumber % 1000 >= 10)
                {
                    numGravityNodeResults = numGravityNodeResults + 1;
                }
                if (OutputReader.Header.VersionNumber%1000 >= 5)
                {
                    numGravityNodeResults = numGravityNodeResults + 2;
                }
                return numGravityNodeResults;
            }
        }

        /// <summary>
        /// Gets the number of conduit results._ SS
        /// </summary>
        /// <value>The number of conduit results.</value>
        public override int NumberOfConduitResults
        {
            // An else chain where the first match wins. The results are 89 for 14 and later, 87
            // for 12–13, 79 for 11, 78 for 9–10, 73 for 8, 73 below 7 and 75 for exactly 7.
            // Version 8 therefore reports fewer fields than 7. Any change here moves every offset
            // after the conduit block and the profile area.
            get
            {
                if (OutputReader.Header.VersionNumber%1000 >= 14)
                {
                    return 89;
                }
                else if (OutputReader.Header.VersionNumber % 1000 >= 12)
                {
                    return 87;
                }
                else if (OutputReader.Header.VersionNumber%1000 >= 11)
                {
                    return 79;
                }
                else if (OutputReader.Header.VersionNumber%1000 >= 9)
                {
                    return 78;
                }
                else if (OutputReader.Header.VersionNumber%1000 >= 8)
                {
                    return 73;
                }
                else if (OutputReader.Header.VersionNumber%1000 < 7)
                {
                    return NUMBER_OF_CONDUIT_RESULTS - 2;
                }
                else
                {
                    return NUMBER_OF_CONDUIT_RESULTS;
                }
            }
        }

        /// <summary>
        /// Gets the number boundary node results.
        /// </summary>
        /// <value>The number of boundary node results.</value>
        public override int NumberOfBoundaryNodeResults
        {
            // A fixed 30 regardless of version; it is used in GetConduitProfileCollection's offset
            // sum.
            get
            {
                return NUMBER_OF_BOUNDARY_RESULTS;
            }
        }

        /// <summary>
        /// Gets the number pressure node common results.
        /// </summary>
        /// <value>The number pressure node common results.</value>
        public override int NumberOfPressureNodeResults
        {
            get
            {
                return NUMBER_OF_PRESSURENODE_RESULTS;
            }
        }

        /// <summary>
        /// Gets the number diversion link results.
        /// </summary>
        /// <value>The number diversion link results.</value>
        public override int NumberOfDiversionLinkResults
        {
            // Fixed at one field, TotalFlow.
            get { return NUMBER_OF_DIVERSIONLINK_RESULTS; }
        }

        /// <summary>
        /// Gets the number gutter link results.
        /// </summary>
        /// <value>The number gutter link results.</value>
        public override int NumberOfGutterLinkResults
        {
            // A zero count leaves no gutter link fields in this layout.
            get { return 0; }
        }

        /// <summary>
        /// Gets the number extended gutter link results.
        /// </summary>
        /// <value>The number extended gutter link results.</value>
        public override int NumberOfExtendedGutterLinkResults
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets the number catchment results.
        /// </summary>
        /// <value>The number catchment results.</value>
        public override int NumberOfCatchmentResults
        {
            // A zero count leaves no catchment fields in this layout.
            get { return 0; }
        }

        /// <summary>
        /// Gets the number of extended catchment results.
        /// </summary>
        /// <value>The number extended catchment results.</value>
        public override int NumberOfExtendedCatchmentResults
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets the number lateral link results.
        /// </summary>
        /// <value>The number lateral link results.</value>
        public override int NumberOfLateralLinkResults
        {
            // Fixed at one field; CalculateLateralLinkOffset scales resultFieldIndex by the
            // lateral link count, so only index 0 stays inside the block.
            get { return 1; }
        }

        /// <summary>
        /// Gets the extended catchment result size in one time step.
        /// </summary>
        /// <value>The extended catchment result size in one time step.</value>
        /// <remarks>Calculated by (NumberOfExtendedCatchmentResults * NumberOfCatchments * 4)</remarks>
        protected override long ExtendedCatchmentResultSizeInOneTimeStep
        {
            // Returns zero directly instead of computing it as the remark describes; with
            // NumberOfExtendedCatchmentResults at 0, that product would be zero as well.
            get
            {
                return 0L;
            }
        }
        #endregion
    }
}
