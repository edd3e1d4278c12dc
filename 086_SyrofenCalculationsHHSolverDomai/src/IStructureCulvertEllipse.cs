namespace Syrofen.Calculations.HHSolver.Domain {
  /// <summary>
  /// An elliptical barrel sized by Rise and Span.
  /// </summary>
  public interface IStructureCulvertEllipse : IStructureCulvert {
    /// <summary>
    /// Gets the rise.
    /// </summary>
    /// <value>The rise.</value>
    double Rise { get; }
    /// <summary>
    /// Gets the span.
    /// </summary>
    /// <value>The span.</value>
    double Span { get; }
  }
}
