namespace Syrofen.Calculations.HHSolver.Domain {
  /// <summary>
  /// A rectangular box barrel, sized by Height and Width.
  /// </summary>
  public interface IStructureCulvertBox : IStructureCulvert {
    /// <summary>
    /// Gets the height of the box.
    /// </summary>
    /// <value>The height.</value>
    double Height { get; }
    /// <summary>
    /// Gets the width of the box.
    /// </summary>
    /// <value>The width.</value>
    double Width { get; }
  }
}
