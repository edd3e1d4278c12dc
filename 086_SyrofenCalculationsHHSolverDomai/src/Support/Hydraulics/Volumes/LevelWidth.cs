/*
 * Holds one point of a level to width curve, which also records an outer width. All three values
 * are assigned only in the constructor and cannot be changed from outside.
 */
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Volumes
{
    public class LevelWidth : ILevelWidth
    {
        public LevelWidth(double level, double width, double outerWidth)
        {
            Level = level;
            Width = width;
            OuterWidth = outerWidth;
        }

        public double Level { get; private set; }

        public double Width { get; private set; }

        public double OuterWidth { get; private set; }
    }
}
