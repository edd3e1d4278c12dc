/*
 * Declares what a snapshot comparison needs: before and after geometry and field data, the ID
 * column, the fields to compare, the geometry type and whether to use 3D.
 */
namespace Syrofen.ModelBuilder
{
  using System.Collections;
  using System.Collections.Generic;
  using System.Data;
  using Syrofen.Support.Support;
  using Syrofen.Shapefile;

  public interface ISnapshotDiffConfig
  {
    /// <summary>
    /// Alongside the returned strings, every out parameter must be assigned by an implementation
    /// before it returns normally.
    /// </summary>
    IEnumerable<string> LoadSnapshots(out IDictionary beforeGeometry, out DataTable beforeFieldData, out IDictionary afterGeometry, out DataTable afterFieldData);
    string GetIdColumnName(IEnumerable<string> columnNames);
    IEnumerable<string> GetCompareFields(DataTable afterTable);

    ShapeTypeBasic GetGeometryType();

    bool Use3D();
  }
}
