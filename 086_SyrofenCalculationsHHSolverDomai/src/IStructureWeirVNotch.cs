namespace Syrofen.Calculations.HHSolver.Domain {
  /// <summary>
  /// A triangular weir. VNotchAngle gives the notch opening angle.
  /// </summary>
  public interface IStructureWeirVNotch : IStructureWeir {
    /// <summary>
    /// Gets the V notch angle.
    /// </summary>
    /// <value>The V notch angle.</value>
    double VNotchAngle { get; }
  }
}
