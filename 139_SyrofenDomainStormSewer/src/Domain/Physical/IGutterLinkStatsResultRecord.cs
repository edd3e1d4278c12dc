/*
 * Summarises a gutter link's statistics: per-section stats, flags for whether spread or depth was
 * ever exceeded, and the design depth and spread thresholds.
 */
namespace Syrofen.Domain.StormSewer.Domain.Physical
{
	public interface IGutterLinkStatsResultRecord
	{
		int HmiID { get; set; }
		int StartNodeID { get; set; }
		int StopNodeID { get; set; }

		IGutterSectionStatsResultRecord[] GutterSectionStats { get; set; }

		bool IsSpreadEverExceeded { get; set; }
		bool IsDepthEverExceeded { get; set; }

		double DesignDepthThreshold { get; set; }
		double DesignSpreadThreshold { get; set; }
	}
}
