using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain {
  /// <summary>
  /// A tailwater series. TailwaterElevation gives a single elevation alongside the series values.
  /// </summary>
  public interface ITailwaterCurve : ISeries<double>, IEditLabeled {
    /// <summary>
    /// Gets the tailwater elevation.
    /// </summary>
    /// <value>The tailwater elevation.</value>
    double TailwaterElevation { get; }
  }
}
