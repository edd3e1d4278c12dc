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
        UseCurbOnly = 2
    }
}
