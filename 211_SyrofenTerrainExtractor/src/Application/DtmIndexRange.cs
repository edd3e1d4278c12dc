/*
 * Names the two ends, low and high, of a DTM index range.
 */
namespace Syrofen.TerrainExtractor.Application
{
	public enum DtmIndexRange
	{
		Low,
		High
	}
}
