using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// Interface for Runoff Coefficient  Infiltration Method.
  /// </summary>  
  public interface IRunoffCoefficientInfiltrationMethod : IInfiltrationMethod
  {
    /// <summary>
    /// Gets the runoff coefficient.
    /// </summary>
    /// <value>The runoff coefficient.</value>
    double RunoffCoefficient { get; }
  }
}
