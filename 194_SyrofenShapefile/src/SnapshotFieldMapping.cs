/*
 * One field pairing: the name in the shapefile, the name shown to the datasource, and the column
 * position.
 */
namespace Syrofen.Shapefile {
  public class SnapshotFieldMapping {

    public SnapshotFieldMapping(string shapefileFieldName, string datasourceFieldName, int columnIndex) {
      this.ShapefileFieldName = shapefileFieldName;
      this.DatasourceFieldName = datasourceFieldName;
      this.ColumnIndex = columnIndex;
    }

    public string ShapefileFieldName {
      get;
      set;
    }

    public string DatasourceFieldName {
      get;
      set;
    }

    public int ColumnIndex {
      get;
      set;
    }
  }
}
