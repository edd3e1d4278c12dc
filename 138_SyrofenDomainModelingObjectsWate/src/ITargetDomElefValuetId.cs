/*
 * Defines two numbering schemes for the quantities a SCADA signal can be matched to: the obsolete
 * WaterSCADAField and its replacement TargetAttribute. Where both name the same quantity they
 * share the integer, so an int cast carries a value across; for example
 * WaterSCADAField.ObservedPressure is -54, and (TargetAttribute)(-54) is Pressure. Both enums put
 * NullAttribute at 0, which is also the default value of a field of either type.
 */
using System;

/// <summary>
/// Code that still uses WaterSCADAField compiles with an obsolete warning naming TargetAttribute;
/// the enum sits in the global namespace, so it needs no using directive.
/// </summary>
[Obsolete("Legacy enumeration. Please use TargetAttribute")]
public enum WaterSCADAField
{

    #region New Pressure Replacement Tank Result Fields 
    /// <summary>
    /// Same numbers as TargetAttribute.RelativeClosure, ConstituentConcentration and
    /// PressureNodeDemand, so casting these three between the enums keeps the meaning.
    /// </summary>
    ObservedRelativeClosure = -300,

    ObservedConstituentConcentration = -299,
    #endregion

    #region PressureNode
    PressureNodeDemand    = -297,
    #endregion

    #region Tank Initial Conditions Fields
    /// <summary>
    /// TargetAttribute has no member with -296, so a cast yields an unnamed TargetAttribute value
    /// for which Enum.IsDefined returns false.
    /// </summary>
    TankInitialRENDATIASetting = -296,
    #endregion

    #region Valve Initial Conditions Fields
    /// <summary>
    /// None of -208, -207, -201, -200, -199 or -198 appears in TargetAttribute, so a cast from
    /// these initial-condition values gives an unnamed value.
    /// </summary>
    TCValveInitialSetting     = -208,
    GPValveInitialSetting     = -207,
    ValveInitialStatus        = -201,
    #endregion

    #region Pump Initial Conditions Fields
    PumpInitialSetting        = -200,
    PumpInitialStatus         = -199,
    #endregion

    #region PressureNode
    PressurePipeInitialStatus = -198,
    #endregion

    #region New Rebalance Station Fields
    /// <summary>
    /// The VSP numbers -191 and -189 skip -190 and likewise have no TargetAttribute member.
    /// </summary>
    VSPTargetHead = -191,
    VSPControlNodeID = -189,
    #endregion

    #region Valve Result Fields
    /// <summary>
    /// From -58 to -44, each observed field matches by number the TargetAttribute member named
    /// without the Observed prefix, e.g. ObservedTankLevel (-55) casts to TankLevel.
    /// </summary>
    ObservedValveStatus       = -58,
    #endregion

    #region Pump Result Fields
    ObservedPumpStatus        = -57,
    #endregion

    #region Pressure Pipe Result Fields
    ObservedPipeStatus        = -56,
    #endregion

    #region Tank Result Fields
    ObservedTankLevel         = -55,
    #endregion

    #region Node Result Field
    ObservedPressure          = -54,
    ObservedHydraulicGrade    = -53,
    #endregion

    #region Pump Target Fields
    ObservedPumpSetting    = -52,
    #endregion

    #region Valve Target Fields
    ObservedPressureValveSetting  = -51,
    ObservedTCValveSetting        = -50,
    ObservedFCValveSetting        = -49,
    #endregion

    #region Pipe Target Fields
    ObservedPressureOut       = -48,
    ObservedPressureIn        = -47,
    ObservedHydraulicGradeOut = -46,
    ObservedHydraulicGradeIn  = -45,
    ObservedDischarge         = -44,
    #endregion

    #region Tank Initial Condition Field
    /// <summary>
    /// TankBaseElevation (-39) has no TargetAttribute member with that number.
    /// </summary>
    TankBaseElevation         = -39,
    #endregion

    #region Valve Target Fields
    /// <summary>
    /// Demand (-33) keeps a TargetAttribute namesake at the same number; InitialRENDATIASetting
    /// (-27) and FCValveInitialSetting (-26) have none.
    /// </summary>
    Demand                    = -33,
    InitialRENDATIASetting         = -27,
    FCValveInitialSetting     = -26,
    #endregion

    #region Tank Target Fields
    TankActiveVolume          = -10,
    #endregion

    #region Junction node result fields and initial condition fields
    /// <summary>
    /// Neither GroundElevation (-4) nor TankActiveVolume (-10) has a TargetAttribute member with
    /// that number.
    /// </summary>
    GroundElevation           =  -4,
    #endregion

    #region Null
    NullAttribute             =  0,
    #endregion
}

namespace Syrofen.Domain.ModelingObjects.Water
{
    /// <summary>
    /// Mixes negative numbers shared with the legacy enum with positive blocks starting at 1, 101
    /// and 21770. No two members share a number, so Enum.ToString maps each value back to exactly
    /// one name.
    /// </summary>
    public enum TargetAttribute
    {

        #region New Pressure Replacement Tank Result Fields 
        RelativeClosure = -300,

        ConstituentConcentration = -299,
        #endregion

        #region New Result Node Fields
        PressureNodeDemand = -297,
        #endregion

        #region Pump Result Fields
        ValveStatus = -58,
        #endregion

        #region Pump Result Fields
        PumpStatus = -57,
        #endregion

        #region Pump Result Fields
        PipeStatus = -56,
        #endregion

        #region Tank Result Fields
        TankLevel = -55,
        #endregion

        #region Node Result Field
        Pressure = -54,
        HydraulicGrade = -53,
        #endregion

        #region Pump Target Fields
        PumpSetting = -52,
        #endregion

        #region Valve Target Fields
        PressureValveSetting = -51,
        TCValveSetting = -50,
        FCValveSetting = -49,
        #endregion

        #region Pipe Target Fields
        PressureOut = -48,
        PressureIn = -47,
        HydraulicGradeOut = -46,
        HydraulicGradeIn = -45,
        Discharge = -44,
        #endregion

        #region Null
        NullAttribute = 0,
        #endregion

        /// <summary>
        /// The SS_ members run from 1 to 5 and then jump to -7 for SS_SurfaceElevation, so a range
        /// check over 1 to 5 misses that last one.
        /// </summary>
        SS_Depth = 1,
        SS_DepthIn = 2,
        SS_DepthOut = 3,
        SS_VelocityIn = 4,
        SS_VelocityOut = 5,
        SS_SurfaceElevation = -7,

        // The kinds that the SCADA imports (189) and the SCADA results (095) name besides the
        // above: Demand shares its legacy number, the others number on from 101.
        Demand = -33,
        /// <summary>
        /// The values 101 through 125 are contiguous, counting Valve_FixedSetting, so a range check
        /// over 101 to 125 selects exactly these kinds.
        /// </summary>
        SuctionPressure = 101,
        DischargePressure = 102,
        Level = 103,
        TankPercentFull = 104,
        TankVolume = 105,
        SuctionHydraulicGrade = 106,
        DischargeHydraulicGrade = 107,
        TankHydraulicGrade = 108,
        Velocity = 109,
        Age = 110,
        Hydrant_HydraulicGrade = 111,
        Pzone_HydraulicGrade = 112,
        Fzone_HydraulicGrade = 113,
        Tank_CurrentElevation = 114,
        Junction_CurrentPressure = 115,
        TCValve_UpstreamPressure = 116,
        FCValve_UpstreamPressure = 117,
        FixedHead_HydraulicGrade = 118,
        PressureBreaker_UpStreamRENDATIA = 119,
        FlowBreaker_UpStreamRENDATIA = 120,
        FireNode_FireFlow = 121,
        LinkNetFlow = 122,
        NodeEFH = 123,
        NodeGroundWaterHead = 124,
        // A valve's fixed setting, a target of its own that the SCADA override import (190) labels.
        Valve_FixedSetting = 125,
        // The observed-boundary targets (a boundary tank's level and hydraulic grade, a boundary pump's status and
        // setting, a boundary valve's status and setting, a boundary pipe's status) that 217's SCADA element library
        // maps to the boundary elements' fields.
        ObservedBoundary_Tank_Level = 21770, ObservedBoundary_Tank_Rendatia = 21771, ObservedBoundary_Pump_Status = 21772,
        /// <summary>
        /// The twelve observed-boundary members run without gaps from 21770 to 21781, and none
        /// overlaps the 101 to 125 block.
        /// </summary>
        ObservedBoundary_Pump_Setting = 21773, ObservedBoundary_PRV_Status = 21774, ObservedBoundary_PRV_Pressure = 21775,
        ObservedBoundary_TCV_Status = 21776, ObservedBoundary_TCV_Headloss = 21777, ObservedBoundary_FCV_Status = 21778,
        ObservedBoundary_FCV_Flow = 21779, ObservedBoundary_GPV_Status = 21780, ObservedBoundary_Pipe_Status = 21781
    }

    
}
