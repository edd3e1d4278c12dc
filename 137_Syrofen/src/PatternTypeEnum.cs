/*
 * The order is the reverse of PatternFormatEnum: ContinuousType is 0 and StepWiseType is 1.
 */
using Syrofen.Support.Support;
public enum PatternTypeEnum
{
	ContinuousType,
	StepWiseType
}
