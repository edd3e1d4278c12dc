namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// Interface for class that knows how to read header data from output files.
  /// </summary>
  public interface ITimeVariantHeaderFileSectionReader : IFileSectionReader
  {
    /// <summary>
    /// The time-variant header parsed from the output file.
    /// </summary>
    ITimeVariantHeader Header { get; }
  }
}
