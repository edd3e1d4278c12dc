using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// TR55 Sheet Flow Method interface
  /// </summary>
  public interface ITR55SheetFlowTcMethod : ITcMethod
  {
    /// <summary>
    /// Gets or sets the manning's N.
    /// </summary>
    /// <value>The N.</value>
    double ManningsN { get; set; }
    /// <summary>
    /// Gets or sets the length.
    /// </summary>
    /// <value>The length.</value>
    double HydraulicLength { get; set; }
    /// <summary>
    /// Gets or sets the rainfall depth.
    /// </summary>
    /// <value>The P.</value>
    double RainfallDepth { get; set; }
    /// <summary>
    /// Gets or sets the slope.
    /// </summary>
    /// <value>The slope.</value>
    double Slope { get; set; }

  }
}
