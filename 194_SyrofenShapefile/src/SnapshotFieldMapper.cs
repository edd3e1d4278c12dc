/*
 * Loads the snp.xml field map and returns it as a dictionary in either direction: shapefile name
 * to datasource name, or datasource name to shapefile name. Both methods return null when the file
 * does not exist, and callers treat that as no renaming.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Support.Storage;

namespace Syrofen.Shapefile
{
  public class SnapshotFieldMapper {

    #region Constructors

    public SnapshotFieldMapper() {
    }

    #endregion

    public IDictionary<string, string> GetShapefileFieldMapping(string filename) {
      if (!File.Exists(filename)) {
        return null;
      }
      IList<SnapshotFieldMapping> read = ReadFieldMappings(filename);
      IDictionary<string, string> fieldMapping = new Dictionary<string, string>(read.Count);
      // If a shapefile name appears twice, the last entry wins, because a later indexer assignment
      // overwrites an earlier one.
      for (int i = 0; i < read.Count; i++) {
        fieldMapping[read[i].ShapefileFieldName] = read[i].DatasourceFieldName;
      }
      return fieldMapping;
    }

    public IDictionary<string, string> GetDatasourceFieldMapping(string filename) {
      if (!File.Exists(filename)) {
        return null;
      }
      IList<SnapshotFieldMapping> read = ReadFieldMappings(filename);
      IDictionary<string, string> datasourceFieldMapping = new Dictionary<string, string>(read.Count);
      // Keyed the other way round, so for a repeated datasource name the last entry wins.
      for (int i = 0; i < read.Count; i++) {
        datasourceFieldMapping[read[i].DatasourceFieldName] = read[i].ShapefileFieldName;
      }
      return datasourceFieldMapping;
    }

    /// <summary>
    /// Registers an empty element and reads the file, which fills the element's FieldMappings
    /// through its Read override.
    /// </summary>
    private IList<SnapshotFieldMapping> ReadFieldMappings(string filename) {
      IStorageFile storageFile = new XmlStorageFileBase("FieldMappings", filename);
      IStorageManager storageManager = new StorageManagerBase(storageFile, 1);
      SnapshotFieldMappingsStorageElement element = new SnapshotFieldMappingsStorageElement();
      storageManager.Register(element);
      storageManager.Read();
      return element.FieldMappings;
    }
  }
}
