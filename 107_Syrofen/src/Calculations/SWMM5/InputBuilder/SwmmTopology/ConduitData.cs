/*
 * Holds one conduit's end nodes, inverts, rises, offsets and polyline, and derives its effective
 * length and gradients. Setting IsUserDefinedLength makes UserDefinedLength replace ScaledLength
 * in every derived value.
 */
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology
{
    public class ConduitData : ElementData, ILinkData
    {
        public ConduitData(int id, string label): base(id, label)
        { }

        /// <summary>
        /// Ratio of the user length to the scaled length, or 1.0 when no user length is set; e.g.
        /// 120 over 100 gives 1.2.
        /// </summary>
        public double ScaleFactor
        {
            get 
            { 
                var scale = 1.0;
                if (this.IsUserDefinedLength)
                {
                    scale = this.UserDefinedLength / this.ScaledLength;
                }
                return scale;
            }
        }
        /// <summary>
        /// The length that Slope and RiseSlope divide by, so switching the flag changes both.
        /// </summary>
        public double ActiveLength
        {
            get 
            {
                var active = this.ScaledLength;
                if (this.IsUserDefinedLength)
                {
                    active = this.UserDefinedLength;
                }
                return active;
            }
        }

        /// <summary>
        /// Invert drop per unit of active length, positive when the start is higher; e.g. (10.5 -
        /// 10.0) / 50 = 0.01.
        /// </summary>
        public double Slope
        {
            get
            {
                return (this.StartInvert - this.StopInvert) / this.ActiveLength;
            }
        }

        /// <summary>
        /// Same form as Slope, applied to the rise values at each end.
        /// </summary>
        public double RiseSlope
        {
            get
            {
                return (this.StartRise - this.StopRise) / this.ActiveLength;
            }
        }

        public GeometryPoint[] Polyline { get; set; }
        public int StartNodeID { get; set; }
        public int StopNodeID { get; set; }
        
        public double StartRise { get; set; }

        public double StopRise { get; set; }

        public double StartInvert { get; set; }
        public double StartOffset { get; set; }

        public double StopInvert { get; set; }
        public double StopOffset { get; set; }

        public double ScaledLength { get; set; }

        public double UserDefinedLength { get; set; }
        public bool IsUserDefinedLength { get; set; }
    }
}
