namespace Syrofen.Calculations.HHSolver.Domain {
  /// <summary>
  /// Interface for a TR- 55 storm.
  /// </summary>
  public interface ITr55Storm {
    /// <summary>
    /// Gets a value indicating whether this storm is used.
    /// </summary>
    /// <value><c>true</c> if used; otherwise, <c>false</c>.</value>
    bool Use { get; }
    /// <summary>
    /// Gets the frequency.
    /// </summary>
    /// <value>The frequency.</value>
    double Frequency { get; }
    /// <summary>
    /// Gets the depth.
    /// </summary>
    /// <value>The depth.</value>
    double Depth { get; }
  }
}
