namespace Syrofen.Hydraulics.InletElements
{
	///<summary>
	///Enumeration containing types of grates for alternative inlet design.
	///</summary>
    public enum GratingType
    {
        P = 0,
        Q,
        R,
        S,
        T
    }
}
