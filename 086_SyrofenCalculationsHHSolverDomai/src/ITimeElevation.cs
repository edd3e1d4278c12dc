namespace Syrofen.Calculations.HHSolver.Domain {
  /// <summary>
  /// A read-only time and elevation pair.
  /// </summary>
  public interface ITimeElevation {
    /// <summary>
    /// Gets the time.
    /// </summary>
    /// <value>The time.</value>
    double Time { get; }
    /// <summary>
    /// Gets the elevation.
    /// </summary>
    /// <value>The elevation.</value>
    double Elevation { get; }
  }
}
