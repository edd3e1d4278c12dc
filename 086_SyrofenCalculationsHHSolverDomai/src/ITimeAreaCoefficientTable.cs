using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain {
  /// <summary>
  /// A time-area table. GetTableTime, GetTableCumulativeArea and GetTableCoefficient return
  /// parallel arrays of the same length as the row count. For example, three rows give three times,
  /// three cumulative areas and three coefficients, and the first coefficient is 0.0.
  /// </summary>
  public interface ITimeAreaCoefficientTable : IList<ITimeAreaCoefficientData>
  {
    /// <summary>
    /// Adds the specified time.
    /// </summary>
    /// <param name="time">The time.</param>
    /// <param name="area">The area.</param>
    /// <param name="coefficient">The coefficient.</param>
    /// <returns></returns>
    ITimeAreaCoefficientData Add(double time, double area, double coefficient);
    /// <summary>
    /// Gets the table time.
    /// </summary>
    /// <returns></returns>
    double[] GetTableTime();
    /// <summary>
    /// Gets the table cumulative area.
    /// </summary>
    /// <returns></returns>
    double[] GetTableCumulativeArea();
    /// <summary>
    /// Gets the table coefficient.
    /// Number of coeffeicents equals number of time
    /// entries.  First coefficient is 0.0 and should not be written
    /// if outputting to a file.
    /// </summary>
    /// <returns></returns>
    double[] GetTableCoefficient();
    /// <summary>
    /// Gets the total time in seconds.
    /// </summary>
    /// <returns></returns>
    double GetTotalTimeInSeconds();
  }
}
