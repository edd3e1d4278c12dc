/*
 * Plain data holder for a link's ends and geometry, with slopes derived from the inverts and rises
 * over the active length.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
    public class LinkData : ILinkData, IElementData
    {
        public int ID { get; set; }

        public string Label { get; set; }

        public double Rise { get; set; }

        public double StartRise { get; set; }

        public double StopRise { get; set; }

        public double StartInvert { get; set; }

        public double StopInvert { get; set; }

        public double ScaledLength { get; set; }

        public double UserDefinedLength { get; set; }

        public bool IsUserDefinedLength { get; set; }

        public GeometryPoint[] Polyline { get; set; }

        /// <summary>
        /// Returns the user-defined length when IsUserDefinedLength is set, and the scaled length
        /// otherwise.
        /// </summary>
        private double ActiveLength
        {
            get
            {
                if (IsUserDefinedLength == false)
                {
                    return ScaledLength;
                }
                else
                {
                    return UserDefinedLength;
                }
            }
        }

        /// <summary>
        /// Positive when the start invert is higher. For example, inverts 10.0 and 9.5 over a
        /// length of 50 give 0.01. A zero active length yields infinity or NaN under double
        /// division.
        /// </summary>
        public double Slope
        {
            get
            {
                return (StartInvert - StopInvert) / ActiveLength;
            }
        }

        /// <summary>
        /// Applies the same formula to the end rises instead of the inverts.
        /// </summary>
        public double RiseSlope
        {
            get
            {
                return (StartRise - StopRise) / ActiveLength;
            }
        }
    }
}
