namespace Syrofen.Hydraulics.InletElements
{
	///<summary>
	///Enumeration containing options for combination computations.
	///</summary>
    public enum CombinationCalculationOption
    {
        UseBoth = 0,
		///<summary>
		///Clogging and depression data is removed from the curb section,
		///but a clogging factor of 1.0 is put in the grate section.
		///</summary>
        UseGrateOnly = 1,
		///<summary>
		///Clogging and depression data is removed from the grate section,
		///but a clogging factor of 1.0 is put in the curb section.
		///</summary>
        UseCurbOnly = 2,
        // Members that 076's input creators and validation name.
        Default = 76000,
        CurbInlet = 76001,
        GrateInlet = 76002,
        GrateIntercept = 76003,
        CurbIntercept = 76004,
        // Kinds the SWMM input builder (107) names.
        Larger = 10701, Smaller = 10702, Weighted = 10703,
        // The bypass choice for a combination inlet that 100's calculation option reader names.
        Bypass = 100101
    }
}
