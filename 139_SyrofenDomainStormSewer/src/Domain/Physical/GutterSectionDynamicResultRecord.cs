/*
 * Holds one computed result for a gutter section at a position along it: distance from start,
 * invert elevation, longitudinal slope, and the computed spread, depth, flow and velocity. Every
 * member is a plain auto-property with no checks.
 */
namespace Syrofen.Domain.StormSewer.Domain.Physical
{
    public class GutterSectionDynamicResultRecord : IGutterSectionDynamicResultRecord
    {
        /// <summary>
        /// Nothing is set here, so each value reads 0 until assigned, and an unset value looks the
        /// same as a real zero result.
        /// </summary>
        public GutterSectionDynamicResultRecord()
        {

        }

        #region IGutterSectionDynamicResultRecord Members

        public double DistanceFromStart
        {
            get;
            set;
        }

        public double InvertElevation
        {
            get;
            set;
        }

        public double LongitudinalSlope
        {
            get;
            set;
        }

        public double SpreadOut_Computed
        {
            get;
            set;
        }

        public double DepthOut_Computed
        {
            get;
            set;
        }

        public double Flow
        {
            get;
            set;
        }
        
        public double VelocityOut_Computed
        {
            get;
            set;
        }
        #endregion
    }
}
