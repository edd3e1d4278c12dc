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
        None = 5,
        // The curved and flat benchings by share of the flow that 097's manhole reader names.
        Curved30PercentOfFlow = 97001, Curved67PercentOfFlow = 97002, Curved90PercentOfFlow = 97003, Flat30PercentOfFlow = 97004, Flat67PercentOfFlow = 97005,
        // Members the storm manhole and conduit readers (100) name.
        DepthOfFlowInPipe = 100201, DepthOfFlowInStructure = 100202, DistanceToInvertChange = 100203, EliminateEnergyGrade = 100204, Fixed = 100205, HalfPipeDiameter = 100206
    }
}
