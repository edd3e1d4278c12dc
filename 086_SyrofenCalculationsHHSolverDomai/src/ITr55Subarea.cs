namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// A read-only TR-55 subarea. Tc is its time of concentration and Tt is its travel time.
  /// </summary>
  public interface ITr55Subarea
  {
    /// <summary>
    /// Gets the description.
    /// </summary>
    /// <value>The description.</value>
    string Description { get;}
    /// <summary>
    /// Gets the area.
    /// </summary>
    /// <value>The area.</value>
    double Area { get;}
    /// <summary>
    /// Gets the CN.
    /// </summary>
    /// <value>The CN.</value>
    double CN { get;}
    /// <summary>
    /// Gets the Tc.
    /// </summary>
    /// <value>The Tc.</value>
    double Tc { get;}
    /// <summary>
    /// Gets the Tt.
    /// </summary>
    /// <value>The Tt.</value>
    double Tt { get;}
  }
}
