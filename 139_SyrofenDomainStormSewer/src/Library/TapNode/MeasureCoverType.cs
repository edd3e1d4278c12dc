/*
 * Two pipe reference points from which cover can be measured.
 */
namespace Syrofen.Domain.StormSewer.Library.TapNode
{
	public enum MeasureCoverType { PipeSoffit, PipeTop }
}
