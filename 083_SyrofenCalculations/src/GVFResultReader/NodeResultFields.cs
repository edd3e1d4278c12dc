/*
 * Gives each node result quantity a fixed integer value by declaration order alone, from
 * TotalFlowToInlet at 0 to ModRationalUKC at 122. No member sets an explicit value, so inserting,
 * removing or moving a member renumbers every member after it.
 */
namespace Syrofen.Calculations.GVFResultReader
{
    public enum NodeResultFields
    {   
        TotalFlowToInlet,
        TotalInterceptedFlow,
        TotalUpstreamFlow,
        TotalLostSurfaceFlow,
        TotalFlowIn,
        TotalFlowOut,
        TotalDivertedFlowIn,
        GlobalDivertedFlowIn,
        LocalDivertedFlowIn,
        DivertedFlowOut,
        StorageVolume,

        /// <summary>
        /// The System block spans 11 to 18. Only this block and the Local block carry an areal
        /// reduction factor, so each adds one more value than the seven-member blocks below.
        /// </summary>
        SystemCA,
        SystemAdditionalFlow,
        SystemFixedFlow,
        SystemFlowTime,
        SystemIntensity,
        SystemArealReductionFactor,
        SystemKnownFlow,
        SystemRationalFlow,

        /// <summary>
        /// The Local block spans 19 to 26 and puts its areal reduction factor last, not right after
        /// intensity as the System block does.
        /// </summary>
        LocalCA,
        LocalAdditionalFlow,
        LocalFixedFlow,
        LocalFlowTime,
        LocalIntensity,
        LocalKnownFlow,
        LocalRationalFlow,
        LocalArealReductionFactor,

        /// <summary>
        /// The Carryover, Bypass, Intercepted, TotalInlet, Lost and Upstream blocks hold seven
        /// members each, so Carryover spans 27 to 33 and Upstream ends at 68.
        /// </summary>
        CarryoverCA,
        CarryoverAdditionalFlow,
        CarryoverFixedFlow,
        CarryoverFlowTime,
        CarryoverIntensity,
        CarryoverKnownFlow,
        CarryoverRationalFlow,

        BypassCA,
        BypassAdditionalFlow,
        BypassFixedFlow,
        BypassFlowTime,
        BypassIntensity,
        BypassKnownFlow,
        BypassRationalFlow,

        InterceptedCA,
        InterceptedAdditionalFlow,
        InterceptedFixedFlow,
        InterceptedFlowTime,
        InterceptedIntensity,
        InterceptedKnownFlow,
        InterceptedRationalFlow,

        TotalInletCA,
        TotalInletAdditionalFlow,
        TotalInletFixedFlow,
        TotalInletFlowTime,
        TotalInletIntensity,
        TotalInletKnownFlow,
        TotalInletRationalFlow,

        /// <summary>
        /// The Lost and Upstream blocks add Inlet to their names from the third member on, but keep
        /// the same seven-member order as the blocks above.
        /// </summary>
        LostCA,
        LostAdditionalFlow,
        LostInletFixedFlow,
        LostInletFlowTime,
        LostInletIntensity,
        LostInletKnownFlow,
        LostInletRationalFlow,

        UpstreamCA,
        UpstreamAdditionalFlow,
        UpstreamInletFixedFlow,
        UpstreamInletFlowTime,
        UpstreamInletIntensity,
        UpstreamInletKnownFlow,
        UpstreamInletRationalFlow,

        /// <summary>
        /// InletCaptureEfficiency takes 69, the first value after the six seven-member blocks.
        /// </summary>
        InletCaptureEfficiency,
        GutterSpread,
        GutterDepth,
        ContractLossCoe,

        ContractLoss,

        /// <summary>
        /// The bend loss members run from 74 to 79, while BendLossPipeFlow stands apart at 91.
        /// </summary>
        BendLossControlPipeID,
        BendLossPipeAngle,
        BendLossPipeVelocity,
        BendLossPipeVelocityHead,

        BendLossCoe,

        BendLoss,
        ExpansionLossControlPipeID,
        ExpansionLossPipeFlow,
        ExpansionLossPipeVelocity,
        ExpansionLossPipeVelocityHead,
        ExpansionLossCoe,
        ExpansionLoss,
        IsNonePipeFlowSignificant,
        NonePipeFlowCorrectionFactor,
        CorrectionFactorSharing,

        UnadjustedHeadLoss,         
        AdjustedHeadLoss,
        BendLossPipeFlow,
        OutCalculatedVelocity,
        OutCalculatedHydraulicGradeLine,
        OutCalculatedDepth,
        InCalculatedVelocity,
        InCalculatedHydraulicGradeLine,
        InCalculatedDepth,
        CalculatedHeadLoss,
        NodeDynamicStatus,
        SumOfUpstreamDrainageAreas,
        UpstreamVelocityHead,

        /// <summary>
        /// The entrance, plunging inflow and angled inflow members take 102 to 107, and each Has
        /// flag comes just before its loss in feet.
        /// </summary>
        EntranceLossControlType,
        EntranceLossInFeet,
        HasPlungingInflow,
        PlungingInflowLossInFeet,
        HasAngledInflow,
        AngledInflowLossInFeet,

        BenchingInleterpolatedCoefficient,
        BenchingLossInFeet,
        TotalHEC223rd_AdditionalStructureLosses,
        TotalHEC223rd_StructureLoss,
        
        SpreadInSagLongitudinal,
        GutterCapacity,
        InletCapacity,
        InletEfficiencyAtCapacity,
        FlowTotalLocalIn,
        FlowTotalLocalInflowCollection, 

        /// <summary>
        /// The four status flags take 118 to 121, and ModRationalUKC closes the enum at 122.
        /// </summary>
        IsOverflowing,
        IsEverOverflowing,
        IsSurcharged,
        IsEverSurcharged,
        ModRationalUKC
    }
}
