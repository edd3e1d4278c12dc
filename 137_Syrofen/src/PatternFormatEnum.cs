/*
 * Two pattern formats: Stepwise is 0 and Continuous is 1.
 */
using Syrofen.Support.Support;
public enum PatternFormatEnum
{
	Stepwise,
	Continuous
}
