namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	///<summary>Enumeration containing types of water surface profiles.</summary>
	public enum GraduallyVariedFlowProfileType
	{
        M1_TYPE1,
        M1CONJUGATE_TYPE1a,
        M1CONJUGATE_TYPE1b,
        M2_TYPE1,
        M3_TYPE1,
        M1_TYPE2,
        M1CONJUGATE_TYPE2a,
        M1CONJUGATE_TYPE2b,
        M2_TYPE2,
        M3_TYPE2,
        C1,
        C3,
        S1,
        S1CONJUGATE,
        S1SLUGCONJUGATE,
        S2,
        S3,
        H2,
        H3,
        A2,
        A3,
        PRESSURE,
        /// <summary>
        /// Combinations of pressure flow and free-surface flow are listed as explicit composite
        /// values.
        /// </summary>
        COMPOSITE_M1_TYPE1_PRESSURE,  //having this combination profile is possible...seen happen first hand w/ hand calcs
        COMPOSITE_M1CONJUGATE_TYPE1a_PRESSURE,
        COMPOSITE_M2_PRESSURE,
        COMPOSITE_M2_TYPE2_PRESSURE,
        COMPOSITE_S1CONJUGATE_PRESSURE,
        COMPOSITE_S1_PRESSURE,
        COMPOSITE_S1_S2,
        COMPOSITE_S1SLUGCONJUGATE_S2,
        COMPOSITE_A2_PRESSURE,
        COMPOSITE_H2_PRESSURE,
        COMPOSITE_PRESSURE_S1,
        COMPOSITE_PRESSURE_S1_S2,
        COMPOSITE_PRESSURE_M1,
        Excess_Capacity,
        Full_Capacity,
        EMPTY,
        // Profiles 098's conduit result broker reports as hydraulic jumps (the H1 and hydraulic jump
        // profiles).
        H1 = 98001,
        Hydraulic_Jump = 98002,
        // The overtopped natural channel profiles 101's storm numeric engine checks for.
        OvertoppedADTypeOne = 100201, OvertoppedADTypeTwo = 100202, OvertoppedAType = 100203, OvertoppedBType = 100204, OvertoppedCType = 100205, OvertoppedFType = 100206, OvertoppedMType = 100207, OvertoppedSType = 100208, OvertoppedADTypeThree = 100209, OvertoppedADTypeFour = 100210, OvertoppedSinglePointType = 100211
    }

}
