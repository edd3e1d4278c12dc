/*
 * One gutter section's run summary: depth and spread exceedance flags, their maxima, and when
 * maximum spread occurred.
 */
namespace Syrofen.Domain.StormSewer.Domain.Physical
{
	public interface IGutterSectionStatsResultRecord
	{
		bool IsDepthEverExceeded { get; set; }

		bool IsSpreadEverExceeded { get; set; }

		int TimeOfMaxSpread { get; set; }

		double MaxDepth { get; set; }

		double MaxSpread { get; set; }
	}
}
