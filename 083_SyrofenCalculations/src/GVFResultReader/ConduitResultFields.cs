namespace Syrofen.Calculations.GVFResultReader
{
    /// <summary>
    /// Members take implicit values from zero in declaration order, matching the field positions of
    /// a conduit result record; adding one mid-list renumbers everything after it.
    /// </summary>
    public enum ConduitResultFields
    {
        CalculatedTotalGravityFlow,
        SystemFlowTime,
        CalculatedHydraulicSlope,
        CalculatedAverageVelocity,
        CalculatedEnergySlope,
        DepthIn,
        DepthOut,
        HydraulicGradeIn,
        HydraulicGradeOut,
        EnergyGradeLineIn,
        EnergyGradeLineOut,
        DynamicConduitStatus,
        FlowArea,
        WettedPerimeter,
        FroudeNumber,
        CriticalDepth,
        NormalDepth,
        FrictionSlope,
        SpecificEnergyIn,
        SpecificEnergyOut,
        /// <summary>
        /// Value 20, as the existing note says; members before it keep their positions.
        /// </summary>
        HasHydraulicJump,       //20 => NEW in 10.2
        PipeFlowTime,
        VelocityIn,
        VelocityOut,
        NormalDepthOverRise,
        AverageEndDepthOverRise,
        SumOfAllUpstreamDrainageAreas,
        InletTime,
        TotalRationalFlowToInlet,
        /// <summary>
        /// Value 29; the new members at 20 and 29 push every later member down by one each.
        /// </summary>
        FlowNotCapturedByInlet, //29 => NEW in 10.2
        DesignPointRENDATIA,
        UpstreamVelocity,
        UpstreamVelocityHead,
        DownstreamVelocityHead,
        MinorLossCoefficientK, // Renamed K from ExitLoss in 10.2
        TotalMinorLoss,
        UpstreamStructureEnergyGradeLineIn,
        UpstreamStructureLabel,
        IsInletControl,
        IsSurcharged,
        IsEverSurcharged,
        SystemIntensity,        //41 => NEW in 10.2

        //In TC 10.2 the Downstream Structure ');' are grouped together above that of Pipe C CD (Downstream Structure is no longer at the end)
        DownstreamStructureID,  
        DownstreamStructureEquivalentDiameter,
        DownstreamStructureBenchingType,
        DownstreamStructurePlungingDepth,
        DownstreamStructureDownstreamRENDATIA,
        DownstreamStructureDownstreamEGL,
        DownstreamStructureUpstreamRENDATIA,
        DownstreamStructureUpstreamEGL,

        //The Pipe C CD.(s) ');' are now at end (After entire Basic section in 10.2)
        DownstreamPipeID,
        DownstreamPipeFlowType,
        DownstreamPipeRise,
        DownstreamPipeFlow,
        DownstreamPipeVelocity,
        DownstreamPipeVelocityHead,
        PipeEquivalentDiameter,
        InitialHeadlossCoefficient,
        UsesDiameterCorrection,
        DiameterCorrectionFactor,
        UsesFlowDepthCorrection,
        FlowDepthCorrectionFactor,
        UsesRelativeFlowCorrection,
        RelativeFlowCorrectionFactor,
        UsesPlungingCorrection,
        BenchingCorrectionFactor,
        AdjustedHeadlossCoefficient,
        PipeSpecificHeadloss,
        DownConduitDepth,
        DownConduitEquivalentDiameter,
        PlungingFlowCorrectionFactor,

        //New in TC 10.2:
        HasAngledInflow,
        AngledInflowCoefficient,
        AngledInflowLossInFeet,
        HasPlungingInflow,
        PlungingInflowCoefficient,
        PlungingLossInFeet,
        ExitLossCoefficient,            //NEW in GVF 10.2
        ExitLossCalculatedInFeet,      //NEW in GVF 10.2
        ProfileType,
        NumOfPointsInProfile,   //NEW in GVF 10.2
        /// <summary>
        /// Last member, so a variable number of profile points after it does not disturb the fixed
        /// positions above.
        /// </summary>
        ProfileDataXY    
    }
}
