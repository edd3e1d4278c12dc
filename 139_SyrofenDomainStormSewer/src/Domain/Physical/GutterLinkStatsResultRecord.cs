namespace Syrofen.Domain.StormSewer.Domain.Physical
{
    // The statistics of one gutter link over a run, gathered by the gutter engine (103).
    public class GutterLinkStatsResultRecord : IGutterLinkStatsResultRecord
    {
        public int HmiID { get; set; }
        public int StartNodeID { get; set; }
        public int StopNodeID { get; set; }
        public IGutterSectionStatsResultRecord[] GutterSectionStats { get; set; }
        public bool IsSpreadEverExceeded { get; set; }
        public bool IsDepthEverExceeded { get; set; }
        public double DesignDepthThreshold { get; set; }
        public double DesignSpreadThreshold { get; set; }
    }
}
