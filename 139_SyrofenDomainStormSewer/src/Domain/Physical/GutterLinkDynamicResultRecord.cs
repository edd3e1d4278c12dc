namespace Syrofen.Domain.StormSewer.Domain.Physical
{
    // The results of one gutter link at one time step, made by the gutter solver (103).
    public class GutterLinkDynamicResultRecord : IGutterLinkDynamicResultRecord
    {
        public int HmiID { get; set; }
        public int StartNodeID { get; set; }
        public int StopNodeID { get; set; }
        public IGutterSectionDynamicResultRecord[] GutterSections { get; set; }
        public double TotalLength { get; set; }
        public double DepthIn { get; set; }
        public double SpreadIn { get; set; }
        public double FlowIn { get; set; }
        public double VelocityIn { get; set; }
    }
}
