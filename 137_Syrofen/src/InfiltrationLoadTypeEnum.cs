/*
 * Ways to set infiltration load, from InfNoneType at 0 to InfPatternLoadType at 6.
 */
using Syrofen.Support.Support;
public enum InfiltrationLoadTypeEnum
{
	InfNoneType,
	LinkLengthType,
	ConduitRiseLengthType,
	ConduitSurfaceAreaType,
	InfCountBasedType,
	InfHydrographType,
	InfPatternLoadType
}
