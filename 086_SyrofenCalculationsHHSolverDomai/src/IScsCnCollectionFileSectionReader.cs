namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// Interface for a class that is able to read SCS Curve Number data from a file.
  /// </summary>
  public interface IScsCnCollectionFileSectionReader : IFileSectionReader
  {
    /// <summary>
    /// Gets the SCS CN data collection.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <returns></returns>
    IScsCnCollection GetScsCnDataCollection(int id);
  }
}
