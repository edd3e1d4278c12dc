/*
 * Writes a shapefile data source and keeps a snp.xml field-name map next to it. The public
 * CreateDataFile also writes a map, pairing each field name the created file reports with the
 * requested DBFFieldInfo name in the same position. CreateDataFileCopy copies the existing map
 * file instead of building a new one. When reading back, the map renames columns to datasource
 * names, and FindField turns datasource names back into shapefile field names.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CodeBase;
using Syrofen.Support.Storage;

namespace Syrofen.Shapefile {

	public class SnapshotDataSourceWriter : ShapefileDataSourceWriter {

    /// <summary>
    /// Creates a new snapshot data source writer.
    /// </summary>
		public SnapshotDataSourceWriter()
			: base() {
		}

    /// <summary>
    /// Creates a shapefile data source in the specified file.
    /// </summary>
    /// <param name="fileName">Name of the shapefile data source to create.</param>
    /// <param name="fieldsToCreate">Describes the names and types of the fields to initially create in the data source.</param>
    /// <param name="overwrite">Flag indicating whether to overwrite a shapefile data source of the same name.</param>
    /// <param name="shapefileShapeType">ShapeType of shapefile if this data source hold spatial data. ShapeType.Unknown if not to be spatial.</param>
    public override bool CreateDataFile(string fileName, DBFFieldInfo[] fieldsToCreate, bool overwrite, ShapeType shapefileShapeType) {
      // Passing true makes the mapping file get written once the create succeeds.
      return CreateDataFile(fileName, fieldsToCreate, overwrite, shapefileShapeType, true);
    }
    
    public override System.Data.DataTable GetDataTable(string tableName) {
      SnapshotFieldMapper snapshotFieldMapper = new SnapshotFieldMapper();
      // FieldMapping is set before the base call so that NewDataColumn finds the current map when
      // it runs; if there is no file, the map is null and names stay as they are.
      FieldMapping = snapshotFieldMapper.GetShapefileFieldMapping(Path.ChangeExtension(FileName, "snp.xml"));
      return base.GetDataTable(tableName);
    }

    /// <summary>
    /// Returns false and does nothing when no file is open. The field definitions come from the
    /// open file, and the copy is created with overwrite on and map generation off, so it keeps the
    /// source's datasource names through the copied map file.
    /// </summary>
    public bool CreateDataFileCopy(string filename) {
      if (!IsOpen) {
        return false;
      }
      string[] fieldNames;
      System.Collections.IDictionary fieldNameMap;
      GetFieldNames(out fieldNames, out fieldNameMap);
      DBFFieldInfo[] dbfFieldInfo = ConvertField4Info_To_DBFFieldInfo(fieldNames, fieldNameMap);
      // now copy XML naming scheme file
      string sourceXMLNamingMapFileName = Path.ChangeExtension(FileName, "snp.xml");
      string destinationXMLNamingMapFileName = Path.ChangeExtension(filename, "snp.xml");
      // If the source has no map file, nothing is copied and none is generated, so any map already
      // at the destination is left in place.
      if (File.Exists(sourceXMLNamingMapFileName)) {
        File.Copy(sourceXMLNamingMapFileName, destinationXMLNamingMapFileName, true);
      }
      return CreateDataFile(filename, dbfFieldInfo, true, this.ShapeType, false);
    }

    protected override DataColumn NewDataColumn(string fieldName, Type fieldTypeNET) {
      string mappedDatasourceFieldName;
      if (FieldMapping == null || !FieldMapping.TryGetValue(fieldName, out mappedDatasourceFieldName)) {
        mappedDatasourceFieldName = fieldName;
      }
      return new DataColumn(mappedDatasourceFieldName, fieldTypeNET);
    }

    /// <summary>
    /// Same lazy, cached reverse lookup as in the reader: a datasource name found in the map is
    /// swapped for its shapefile field name before the base search.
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

    /// <summary>
    /// Pairs field4Names[i] with fieldsToCreate[i].FieldName by position, so the pairs are only
    /// right if the created file lists its fields in the requested order. The loop runs over
    /// field4Names, so fieldsToCreate needs at least that many entries. The file's names become
    /// ShapefileFieldName, the requested names become DatasourceFieldName, and i becomes
    /// ColumnIndex.
    /// </summary>
    private void CreateXMLFieldMappingFile(string fileName, DBFFieldInfo[] fieldsToCreate) {
      string snapshotFieldMapFilename = Path.ChangeExtension(fileName, "snp.xml");
      // The storage file name FieldMappings and the manager argument 1 match those in
      // SnapshotFieldMapper.ReadFieldMappings, so the file written here can be read back there.
      IStorageFile storageFile = new XmlStorageFileBase("FieldMappings", snapshotFieldMapFilename);
      IStorageManager storageManager = new StorageManagerBase(storageFile, 1);
      IList<SnapshotFieldMapping> snapshotFieldMappings = new List<SnapshotFieldMapping>(fieldsToCreate.Length);
      string[] field4Names = this.GetFieldNames();
      for (int i = 0; i < field4Names.Length; i++) {
        string fieldName = fieldsToCreate[i].FieldName;
        string field4Name = field4Names[i];
        SnapshotFieldMapping snapshotFieldMapping = new SnapshotFieldMapping(field4Name, fieldName, i);
        snapshotFieldMappings.Add(snapshotFieldMapping);
      }
      SnapshotFieldMappingsStorageElement snapshotFieldMappingsElement = new SnapshotFieldMappingsStorageElement(snapshotFieldMappings);
      storageManager.Register(snapshotFieldMappingsElement);
      storageManager.Write(new StorageWriteContext(0, new Version(1,0,0,0), String.Empty));
    }

    /// <summary>
    /// The map is written only when the base create succeeds and createXMLMappingFile is true; a
    /// failed create returns false and touches no map file.
    /// </summary>
    private bool CreateDataFile(string fileName, DBFFieldInfo[] fieldsToCreate, bool overwrite, ShapeType shapefileShapeType, bool createXMLMappingFile) {
      if (base.CreateDataFile(fileName, fieldsToCreate, overwrite, shapefileShapeType)) {
        if (createXMLMappingFile) {
          CreateXMLFieldMappingFile(fileName, fieldsToCreate);
        }
        return true;
      }
      return false;
    }

    private IDictionary<string, string> FieldMapping { get; set; }

    private IDictionary<string, string> DatasourceFieldMapping { get; set; }

  }
}
