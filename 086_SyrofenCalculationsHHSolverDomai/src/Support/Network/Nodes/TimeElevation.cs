/*
 * One time and elevation pair, assigned only in the constructor and used as an item of the
 * time-elevation collection.
 */
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Network.Nodes
{
    public class TimeElevation : ITimeElevation
    {
        public TimeElevation(double time, double elevation)
        {
            Time = time;
            Elevation = elevation;
        }

        public double Time { get; private set; }

        public double Elevation { get; private set; }
    }
}
