namespace Syrofen.Calculations.HHSolver.Domain {
  /// <summary>
  /// An orifice defined by its opening area rather than its shape. Only Orientation values 0 and 1
  /// are documented.
  /// </summary>
  public interface IStructureOrificeArea : IStructureOrifice {
    /// <summary>
    /// Gets the orifice area.
    /// </summary>
    /// <value>The orifice area.</value>
    double OrificeArea { get; }
    /// <summary>
    /// Gets the orientation.
    /// Orifice geometry type.
    /// 0 - vertical. 1- horizontal.
    /// </summary>
    int Orientation { get; }
    /// <summary>
    /// Gets the top elevation.
    /// </summary>
    /// <value>The top elevation.</value>
    double TopElevation { get; }
    /// <summary>
    /// Gets the datum elevation.
    /// </summary>
    /// <value>The datum elevation.</value>
    double DatumElevation { get; }
  }
}
