namespace Syrofen.Hydraulics.InletElements
{
	///<summary>
	///Enumeration containing UK inlet types.
	///</summary>
    public enum UKInletType
    {
		///<summary>
		///Kerb inlet
		///</summary>
        KerbUK = 100,
		///<summary>
		///Grating inlet
		///</summary>
        GratingUK = 101
    }
}
