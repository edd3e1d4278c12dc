using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// Interface for generic time-flow collection.
  /// </summary>
  public interface ITimeSeries : IUnitizedXYSeries<TimeFlowPoint>, ICloneable<ITimeSeries>
  {
    /// <summary>
    /// Creates a copy of the contents of this collection as a pair of arrays.
    /// </summary>
    /// <param name="times">The times as an array.</param>
    /// <param name="flows">The flows as an array.</param>
    void ToArray(out double[] times, out double[] flows);
  }
}
