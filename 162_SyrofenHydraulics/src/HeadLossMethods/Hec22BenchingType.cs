namespace Syrofen.Hydraulics.HeadLossMethods
{
	///<summary>
	///Enumeration containing the benching types for the HEC22 calculations.
	///</summary>
    public enum Hec22BenchingType
    {
        DepressedFloor = 0,
        FlatFloor = 1,
        HalfBench = 2,
        FullBench = 3,
        Improved = 4,
        None = 5
    }
}
