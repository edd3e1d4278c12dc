namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// Interface for Segments
  /// </summary>
	public interface ISegment
	{
    /// <summary>
    /// Gets the segment area.
    /// </summary>
    /// <param name="previousTimeInSeconds">The previous time in seconds.</param>
    /// <param name="timeInSeconds">The time in seconds.</param>
    /// <returns></returns>
    double GetSegmentArea(double previousTimeInSeconds, double timeInSeconds);
    /// <summary>
    /// Gets the runoff coefficient.
    /// </summary>
    /// <param name="timeInSeconds">The time in seconds.</param>
    /// <returns></returns>
    double GetRunoffCoefficient(double timeInSeconds);
  }
}
