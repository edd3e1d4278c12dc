/*
 * Defines a relative closure point that pairs a time in whole seconds with a closure value. It
 * also defines a non-generic IComparer that orders those points by ascending time, matching the
 * hydrograph point comparer.
 */
using System.Collections.Generic;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    public class RelativeClosurePatternPoint
    {
        int m_time;
        double m_relativeClosure;

        public RelativeClosurePatternPoint(int timeInSeconds, double relativeClosure)
        {
            m_time = timeInSeconds;
            m_relativeClosure = relativeClosure;
        }

        /// <summary>
        /// Unlike RelativeClosure, Time has a setter, so a point can be moved after construction; a
        /// list already sorted with the comparer is no longer guaranteed to be in order after such
        /// a change.
        /// </summary>
        public int Time { get { return m_time; } set { m_time = value; } }
        public double RelativeClosure { get { return m_relativeClosure; } }
    }

    public class RelativeClosurePatternPointComparer : System.Collections.IComparer
    {
        public virtual int Compare(object x, object y)
        {

            RelativeClosurePatternPoint point1 = null;
            RelativeClosurePatternPoint point2 = null;
            int numberToReturn;

            point1 = (RelativeClosurePatternPoint)x;
            point2 = (RelativeClosurePatternPoint)y;

            // A pair with equal times compares as 0, so the sort may leave them in either order.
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
                numberToReturn = 0;
            }

            return numberToReturn;
        }
    }
}
