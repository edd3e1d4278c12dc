/*
 * Reads a shapefile data source and renames fields through an optional map file stored beside it,
 * with the extension swapped, for example roads.shp to roads.snp.xml. GetDataTable loads the
 * shapefile-to-datasource map, and NewDataColumn uses it to name each column. FindField goes the
 * other way, turning a datasource name back into the shapefile field name before the base lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using CodeBase;

namespace Syrofen.Shapefile {

	public class SnapshotDataSourceReader : ShapefileDataSourceReader {
	  public SnapshotDataSourceReader()
      : base() {
    }

		public SnapshotDataSourceReader(bool openExclusively)
			: base(openExclusively) {
		}

		/// <summary>
		/// The map is reloaded on every call; when the file is missing it is null, and column names
		/// pass through unchanged.
		/// </summary>
		public override DataTable GetDataTable(string tableName) {
      SnapshotFieldMapper snapshotFieldMapper = new SnapshotFieldMapper();
      FieldMapping = snapshotFieldMapper.GetShapefileFieldMapping(Path.ChangeExtension(FileName, "snp.xml"));
      return base.GetDataTable(tableName);
    }

    protected override DataColumn NewDataColumn(string fieldName, Type fieldTypeNET) {
      string mappedDatasourceFieldName;
      if (FieldMapping == null || !FieldMapping.TryGetValue(fieldName, out mappedDatasourceFieldName)) {
        mappedDatasourceFieldName = fieldName;
      }
      return new DataColumn(mappedDatasourceFieldName, fieldTypeNET);
    }

    /// <summary>
    /// The reverse map is loaded on first use and then kept. When no map file exists the loader
    /// returns null, so the load is tried again on each call.
    /// </summary>
    protected override Field4 FindField(string fieldName, IDictionary fieldNameMap) {
      if (DatasourceFieldMapping == null) {
        SnapshotFieldMapper snapshotFieldMapper = new SnapshotFieldMapper();
        DatasourceFieldMapping = snapshotFieldMapper.GetDatasourceFieldMapping(Path.ChangeExtension(FileName, "snp.xml"));
      }
      string shapefileFieldName = fieldName;
      string mappedDatasourceFieldName;
      if (DatasourceFieldMapping != null && DatasourceFieldMapping.TryGetValue(shapefileFieldName, out mappedDatasourceFieldName)) {
        shapefileFieldName = mappedDatasourceFieldName;
      }
      return base.FindField(shapefileFieldName, fieldNameMap);
    }

    private IDictionary<string,string> FieldMapping { get; set; }

    private IDictionary<string, string> DatasourceFieldMapping { get; set; }

	}
}
