namespace Syrofen.Calculations.HHSolver.Domain {
  /// <summary>
  /// A user-supplied outflow for one storm frequency.
  /// </summary>
  public interface ITr55UserDefinedOutflow {
    /// <summary>
    /// Gets the frequency.
    /// </summary>
    /// <value>The frequency.</value>
    double Frequency { get; }
    /// <summary>
    /// Gets the flow.
    /// </summary>
    /// <value>The flow.</value>
    double Flow { get; }
  }
}
