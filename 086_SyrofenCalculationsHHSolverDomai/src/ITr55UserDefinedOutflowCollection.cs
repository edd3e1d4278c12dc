using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain {
  /// <summary>
  /// User outflows, each added as a frequency and flow pair.
  /// </summary>
  public interface ITr55UserDefinedOutflowCollection : IList<ITr55UserDefinedOutflow> {
    /// <summary>
    /// Adds the specified frequency.
    /// </summary>
    /// <param name="frequency">The frequency.</param>
    /// <param name="flow">The flow.</param>
    void Add(double frequency, double flow);
  }
}
