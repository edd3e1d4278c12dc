using Syrofen.Support.Support;
/// <summary>
/// FixedLoadType is 0 and is what a default-initialised field holds.
/// </summary>
public enum InflowTypeEnum
{
	FixedLoadType,
	HydrographLoadType,
	InflowPatternType
}
