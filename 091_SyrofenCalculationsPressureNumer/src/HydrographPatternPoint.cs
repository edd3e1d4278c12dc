/*
 * Defines a hydrograph point that pairs a time in whole seconds with a flow value. It also defines
 * a non-generic IComparer that orders those points by ascending time, for use with ArrayList or
 * Array sorting.
 */
using System.Collections.Generic;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    public class HydrographPatternPoint
    {
        int m_time;
        double m_flow;

        public HydrographPatternPoint(int timeInSeconds, double flowInCFS)
        {
            m_time = timeInSeconds;
            m_flow = flowInCFS;
        }

        public int Time {get { return m_time; }}
        public double Flow { get { return m_flow; } }
    }

    public class HydrographPatternPointComparer : System.Collections.IComparer
    {
        public virtual int Compare(object x, object y)
        {
            HydrographPatternPoint point1 = null;
            HydrographPatternPoint point2 = null;
            int numberToReturn;				

            // Arguments of any other type throw InvalidCastException here, and a null argument
            // throws NullReferenceException when Time is read.
            point1 = (HydrographPatternPoint)x;
            point2 = (HydrographPatternPoint)y;

            // Points with equal times return 0, so their relative order after sorting is not
            // fixed.
            if (point1.Time > point2.Time)
            {
                numberToReturn = 1;
            }
            else if (point2.Time > point1.Time)
            {
                numberToReturn = -1;
            }
            else
            {
                numberToReturn =  0;
            }

            return numberToReturn;
        }
    }
}
