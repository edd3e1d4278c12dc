/*
 * Extends the file-based database type contract with removing a table link and deriving a table
 * name from a file name.
 */
namespace Syrofen.ModelBuilder
{
  public interface IMultiFileExternalDatabaseType : IFileBasedExternalDatabaseType
  {
    void RemoveTableLink(IExternalDatabaseLink exdblink, string tableLink);
    string GetTableNameFromFilename(string filename);
  }
}
