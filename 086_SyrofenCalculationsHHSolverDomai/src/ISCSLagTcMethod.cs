namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// SCS Lag time of concentration method interface.
  /// </summary>
  public interface ISCSLagTcMethod : ITcMethod
  {
    /// <summary>
    /// Gets or sets the hydraulic length.
    /// </summary>
    /// <value>The hydraulic length.</value>
    double HydraulicLength { get; set; }
    /// <summary>
    /// Gets or sets the CN.
    /// </summary>
    /// <value>The CN.</value>
    double CN { get; set; }
    /// <summary>
    /// Gets or sets the slope.
    /// </summary>
    /// <value>The slope.</value>
    double Slope { get; set; }
  }
}
