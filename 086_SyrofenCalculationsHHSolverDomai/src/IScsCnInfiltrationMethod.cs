using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// A Infiltration Method interface that defines SCS CN methodology.
  /// </summary>  
  public interface IScsCnInfiltrationMethod : IInfiltrationMethod
  {
    /// <summary>
    /// Gets or sets the pervious CN.
    /// </summary>
    /// <value>The CNp.</value>
    double CNp { get; set; }
    /// <summary>
    /// Gets or sets the impervious CN
    /// </summary>
    /// <value>The CNi.</value>
    double CNi { get; set; }
    /// <summary>
    /// Gets the Sp for a pervious CN.
    /// </summary>
    /// <value>The Sp.</value>
    double Sp { get; }
    /// <summary>
    /// Gets the Si for an impervious CN.
    /// </summary>
    /// <value>The Si.</value>
    double Si { get; }
    /// <summary>
    /// Computes the max S.
    /// </summary>
    void ComputeMaxS();
    /// <summary>
    /// Gets or sets the SCS collection.
    /// </summary>
    /// <value>The SCS collection.</value>
    IScsCnCollection ScsCollection { get; set; }
  }
}
