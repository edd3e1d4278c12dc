using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// TR55 Shallow Concentration Method interface.
  /// </summary>
  public interface ITR55ShallowConcTcMethod : ITcMethod
  {
    /// <summary>
    /// Gets or sets the hydraulic length.
    /// </summary>
    /// <value>The hydraulic length.</value>
    double HydraulicLength { get; set; }
    /// <summary>
    /// Gets or sets the slope.
    /// </summary>
    /// <value>The slope.</value>
    double Slope { get; set; }
    /// <summary>
    /// Gets or sets the type of the flow.
    /// </summary>
    /// <value>The type of the flow.</value>
    ShallowConcFlowType FlowType { get; set; }
    /// <summary>
    /// Gets or sets the C.
    /// </summary>
    /// <value>The C.</value>
    double KCoeff { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="ITR55ShallowConcTcMethod"/> is paved.
    /// </summary>
    /// <value><c>true</c> if paved; otherwise, <c>false</c>.</value>
    bool Paved { get; set; }
  }
}
