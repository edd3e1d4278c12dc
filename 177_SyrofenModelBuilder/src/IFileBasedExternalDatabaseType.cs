namespace Syrofen.ModelBuilder
{
  /// <summary>
  /// A data source kept in files, whose local copies ProjectWiseLibrary prepares before the source is
  /// read.
  /// </summary>
  public interface IFileBasedExternalDatabaseType
  {
  }
}
