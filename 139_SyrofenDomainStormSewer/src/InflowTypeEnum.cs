using Syrofen.Support.Support;
/// <summary>
/// FixedLoadType is 0 and is what a default-initialised field holds.
/// </summary>
public enum InflowTypeEnum
{
	FixedLoadType,
	HydrographLoadType,
	InflowPatternType,
        // Members that 076's input creators and validation name.
        FIXED = 76000,
        HYDROGRAPH = 76001,
        Hydrograph = 76002
}
