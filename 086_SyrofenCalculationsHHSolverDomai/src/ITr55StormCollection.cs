using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain {
  /// <summary>
  /// Interface for a collection of TR- 55 storms.
  /// </summary>
  public interface ITr55StormCollection : IList<ITr55Storm> {
    /// <summary>
    /// Add a storm by specifying components of the object.
    /// </summary>
    void Add(bool use, double freq, double depth);
    /// <summary>
    /// Finds the TR- 55 storm with a specified frequency.
    /// </summary>
    /// <returns> </returns>
    ITr55Storm FindStorm(double frequency);
  }
}
