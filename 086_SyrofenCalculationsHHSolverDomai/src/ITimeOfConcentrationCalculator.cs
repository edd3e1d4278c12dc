namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// Interface defining the time of concentration calculator.
  /// </summary>
  public interface ITimeOfConcentrationCalculator
  {
    /// <summary>
    /// Computes the specified time of concentration collection.
    /// </summary>
    /// <param name="timeOfConcentrationCollection">The time of concentration collection.</param>
		/// <param name="minimum">The minimum.</param>
    void Compute(ITimeOfConcentrationCollection timeOfConcentrationCollection, double minimum);
    /// <summary>
    /// Gets the composite Tc.
    /// </summary>
    /// <value>The composite Tc.</value>
    double CompositeTc { get; }
  }
}
