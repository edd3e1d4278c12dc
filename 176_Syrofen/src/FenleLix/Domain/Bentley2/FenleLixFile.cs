/*
 * Defines the pipe field codes and the contracts for pipes, pipe files, branch managers and field
 * values. Pipes expose their values through an untyped field key. Files and branch managers both
 * gather pipes, and a branch manager hands them back as a sorted list.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework;
using Syrofen.FenleLix.Domain.MDX;
using Syrofen.Support.Support;

namespace Syrofen.FenleLix.Domain.Bentley2
{
    /// <summary>
    /// Members without an explicit value take the previous value plus one, starting from PipeLabel
    /// = 0. The explicit 57 and 87 equal the counts already reached at those points, so every
    /// member's code equals its zero-based position in the list: ManholeSumpDepth is 54 and
    /// ProportionalVelocity_1_3 is 101.
    /// </summary>
    public enum FenleLixPipeFieldType : int
    {
        PipeLabel = 0,
        kRoughnes,
        Pipe_Number,
        Length,
        Slope,
        Area,
        Diameter,
        Fall,
        Total_Area,
        Rainfall,
        TimeOfConcentration,
        Velocity,
        Capacity,
        Flow,
        TimeOfEntry,
        FlagDiameter,
        BaseFlow,
        TotalBaseFlow,
        UpstreamInvertLevel,
        FlagUSIL,
        FlagTE,
        InverttoSoffitDistance,
        UpstreamCoverLevel,
        HighestUpstreamInvertLevel,
        LowestUpstreamInvertLevel,
        DownstreamInvertLevel,
        DownstreamCoverLevel,
        UpstreamManholeNumber,
        DownstreamManholeNumber,
        UpstreamDepth,
        DownstreamDepth,
        UpstreamManholeDiameter,
        DownstreamManholeDiameter,
        UpstreamManholeWidth,
        DownstreamManholeWidth,
        HousesDischargeUnit,
        TotalHousesUnit,
        ProportionalVelocity,
        ProportionalDepth,
        GroundLevel_1_3L,
        GroundLevel_2_3L,
        Constant,
        UpstreamEasting,
        UpstreamNorthing,
        DownstreamEasting,
        DownstreamNorthing,
        PavedAreaFactor,
        FlagUSMH,
        FlagNormalFlow,
        FlagLocalCV,
        TotalImpermeableArea,
        CatchmentType,
        ManholeCoverType,
        ManholeBenchSump,
        ManholeSumpDepth,
        FrequencyFactor,
        strDummy56,
        strDummy57 = 57,
        UpstreamStructureType,
        strDummy59,
        strDummy60,
        FlagFrequencyFactor,
        PipeConstruction,
        PipeShape,
        JointType,
        BeddingType,
        Surroundtype,
        PipeClas,
        FlagPipeClas,
        ManholeClas,
        FlagManholeClas,
        PreBuildGroundLevel70,
        PreBuildGroundLevel71,
        PreBuildGroundLevel72,
        PreBuildGroundLevel73,
        PreBuildGroundLevel74,
        PreBuildGroundLevel75,
        PreBuildGroundLevel76,
        PreBuildGroundLevel77,
        PreBuildGroundLevel78,
        PreBuildGroundLevel79,
        PreBuildGroundLevel80,
        PipeInclusion,
        Unit,
        TotalUnit,
        MinimumUpstreamDepth,
        FlagMinUSDepth,
        ManningsN = 87,
        MinimumUpstreamInvertLevel,
        FloodedVolume,
        FlagUSCL,
        FlagDSCL,
        Flag1_3CL,
        Flag2_3CL,
        AreaFlag,
        DesignFlow,
        ConnectionHeightFlag,
        SectionType,
        ConnectionType,
        EastingPipeCurve,
        NorthingPipeCurve,
        ProportionalVelocity_1_3
    }
}

namespace Syrofen.FenleLix.Domain
{
    /// <summary>
    /// BranchID is read-only, while PipeNumber and PipeIndexOnBranch can be set, so a pipe's number
    /// and place within its branch can change after creation.
    /// </summary>
    public interface IPipe
    {
        Int32 BranchID { get; }

        String PipeNumber { get; set; }

        Int32 PipeIndexOnBranch { get; set; }

        /// <summary>
        /// The field key is typed as object, so the interface itself puts no limit on which key
        /// types an implementation accepts.
        /// </summary>
        Object GetValueForField(object fieldKey);

        void SetValue(object fieldKey, Object value);

        String StartNode { get; }

        String StopNode { get; }
    }

    public interface IFenleLixFile
    {
        void AddPipe(IPipe pipe);

        void AddPipes(IEnumerable<IPipe> pipes);

        IList<IPipe> Pipes { get; }
    }

    public interface IBranchManager
    {
        void AddPipe(IPipe pipe);
        IList<IPipe> GetSortedPipeList();
    }

    /// <summary>
    /// SetText takes the raw text of a field, while SetValue and GetValue work with the typed
    /// object.
    /// </summary>
    public interface IFenleLixField
    {
        void SetText(String text);

        Object GetValue();

        void SetValue(Object value);
    }
}
