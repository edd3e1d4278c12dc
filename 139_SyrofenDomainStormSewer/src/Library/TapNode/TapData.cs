/*
 * Mutable record of one tap's connection data.
 */
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Domain.StormSewer.Library.TapNode
{
    public class TapData : ITapNodeData
    {
        public TapData(int id)
        {
            ID = id;
        }


        /// <summary>
        /// Carries a known elevation; the single-ID form leaves Elevation at 0.
        /// </summary>
        public TapData(int id, double elevation) : this(id)
        {
            Elevation = elevation;
        }

        public string Label {get; set;}
        public int ID { get; private set; }
        public ILinkData ReferenceLinkData { get; set; }
        public TapConnectionTypeEnum TapConnectionType { get; set; }
        public double ConnectionDelta { get; set; }
        public double LengthFromStartNode { get; set; }
        public double Elevation { get; set; }



        /// <summary>
        /// ReferenceLinkData, LengthFromStartNode, TapConnectionType and ConnectionDelta must be
        /// set first; with no reference link the elevation becomes NaN.
        /// </summary>
        public void ComputeElevation()
        {
            Elevation = TapNodeElevationComputater.ComputeElevationFromTap(this);
        }

    }
    
}
