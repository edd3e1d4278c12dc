/*
 * Holds a generated Chicago storm as a start time, an increment, an end time and an array of
 * intensities, with no check tying the array length to the times.
 */
namespace Syrofen.Calculations.StormDerivedEngine.Support.StormEvents
{
    public class ChicagoStormEventCurve
    {
        public ChicagoStormEventCurve()
        {
        }

        public double StartTime
        {
            get;
            set;
        }

        public double Increment
        {
            get;
            set;
        }

        public double EndTime
        {
            get;
            set;
        }

        public double[] Intensities
        {
            get;
            set;
        }
    }
}
