namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// Interface for Storing TimeVariantHeaderOutput
  /// </summary>
  public interface ITimeVariantHeaderOutput
  {
    /// <summary>
    /// Gets the time variant header.
    /// </summary>
    /// <value>The time variant header.</value>
    ITimeVariantHeader TimeVariantHeader { get; }
  }
}
