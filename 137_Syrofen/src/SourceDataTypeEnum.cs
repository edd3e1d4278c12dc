/*
 * Source data kinds: base load is 0 and contributing population is 1.
 */
using Syrofen.Support.Support;
public enum SourceDataTypeEnum
{
	BaseLoadType,
	ContributingPopulationType
}
