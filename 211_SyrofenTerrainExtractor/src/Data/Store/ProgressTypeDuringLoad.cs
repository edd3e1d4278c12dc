/*
 * Progress styles a loader can request: stepped, unbounded animation or none.
 */
namespace Syrofen.TerrainExtractor.Data.Store
{
	public enum ProgressTypeDuringLoad
	{
		ProgressStep
		, UnboundedAnimation
		, None
	}
}
