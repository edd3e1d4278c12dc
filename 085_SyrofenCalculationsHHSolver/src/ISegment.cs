/*
 * Describes a segment that gives an area between two times in seconds and a runoff coefficient at
 * one time in seconds.
 */
namespace Syrofen.Calculations.HHSolver
{
    public interface ISegment
    {
        double GetSegmentArea(double previousTimeInSeconds, double timeInSeconds);
        double GetRunoffCoefficient(double timeInSeconds);
    }
}
