namespace Syrofen.Calculations.HHSolver.Domain {
  /// <summary>
  /// Interface for an arch culvert.
  /// </summary>
  public interface IStructureCulvertArch : IStructureCulvert {
    /// <summary>
    /// Determines whether [is pipe arch].
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if [is pipe arch]; otherwise, <c>false</c>.
    /// </returns>
    bool IsPipeArch { get; }
    /// <summary>
    /// Gets the height of the arch.
    /// </summary>
    /// <value>The height.</value>
    double Rise { get; }
    /// <summary>
    /// Gets the width of the arch.
    /// </summary>
    /// <value>The width.</value>
    double Span { get; }
    /// <summary>
    /// Gets the full area.
    /// </summary>
    /// <value>The full area.</value>
    double FullArea { get; }
    /// <summary>
    /// Gets the bottom distance.
    /// </summary>
    /// <value>The bottom distance.</value>
    double BottomDistance { get; }
    /// <summary>
    /// Gets the bottom radius.
    /// </summary>
    /// <value>The bottom radius.</value>
    double BottomRadius { get; }
    /// <summary>
    /// Gets the corner radius.
    /// </summary>
    /// <value>The corner radius.</value>
    double CornerRadius { get; }
    /// <summary>
    /// Gets the top radius.
    /// </summary>
    /// <value>The top radius.</value>
    double TopRadius { get; }
  }
}
