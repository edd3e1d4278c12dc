/*
 * Per-section values of a dynamic run: distance from the link start, invert, slope, flow, and
 * computed outgoing spread, depth and velocity.
 */
namespace Syrofen.Domain.StormSewer.Domain.Physical
{
	public interface IGutterSectionDynamicResultRecord
	{
		double DistanceFromStart { get; set; }

		double InvertElevation { get; set; }

		double LongitudinalSlope { get; set; }

		double Flow { get; set; }

		double SpreadOut_Computed { get; set; }

		double DepthOut_Computed { get; set; }

		double VelocityOut_Computed { get; set; }
	}
}
