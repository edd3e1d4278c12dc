namespace Syrofen.Hydraulics.InletElements
{
	///<summary>
	///Options for clogging factor for inlet design.
	///</summary>
    public enum GrateFlowOption
    {
		///<summary>
		///Front flow is included in calculations.
		///</summary>
        ExcludeNone = 0,
		///<summary>
		///No front flow included in grate section calculations.
		///</summary>
        ExcludeFront = 1,
		///<summary>
		///No side flow included in grate section calculations.
		///</summary>
        ExcludeSide = 2,
        // Members that 076's input creators and validation name.
        Off = 76000,
        Default = 76001,
        NeglectSideFlow = 76002,
        WeirOrificeMethod = 76003,
        // Kinds the SWMM input builder (107) names.
        ConstantFlow = 10701
    }
}
