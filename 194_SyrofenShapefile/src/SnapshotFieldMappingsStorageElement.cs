/*
 * Serializes a list of field mappings to and from a FieldMappings XML element. Write emits that
 * element with a Count attribute and one FieldMapping child per entry, carrying its two names and
 * its column index. Read expects the same layout and uses Count to size the list and bound the
 * loop.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Syrofen.Support.Storage;

namespace Syrofen.Shapefile {
  public class SnapshotFieldMappingsStorageElement : StorageElementBase {
    public SnapshotFieldMappingsStorageElement() {
    }

    public SnapshotFieldMappingsStorageElement(IList<SnapshotFieldMapping> fieldMappings) {
      this.FieldMappings = fieldMappings;
    }

    /// <summary>
    /// If the first content node is not FieldMappings, FieldMappings is left unchanged. At most
    /// Count children are read: missing attributes fall back to empty names and a ColumnIndex of
    /// -1, and other nodes are skipped but still use up an iteration. A closing FieldMappings tag
    /// ends the loop early.
    /// </summary>
    public override void Read(IStorageReadStream astream, int aiVersion) {
      IStorageXmlReadStream xmlStream = astream as IStorageXmlReadStream;
      if (xmlStream.NextContentNode() && xmlStream.Name == "FieldMappings") {
        int mappingCount = xmlStream.ReadIntAttribute("Count", 0);
        FieldMappings = new List<SnapshotFieldMapping>(mappingCount);
        for (int i = 0; i < mappingCount; i++) {
          if (xmlStream.NextContentNode()) {
            if (xmlStream.Name == "FieldMapping") {
              string shapefileFieldName = xmlStream.ReadStringAttribute("ShapefileFieldName", String.Empty);
              string datasourceFieldName = xmlStream.ReadStringAttribute("DatasourceFieldName", String.Empty);
              int columnIndex = xmlStream.ReadIntAttribute("ColumnIndex", -1);
              FieldMappings.Add(new SnapshotFieldMapping(shapefileFieldName, datasourceFieldName, columnIndex));
            } else if (xmlStream.Name == "FieldMappings" && xmlStream.NodeType == XmlNodeType.EndElement) {
              // expected closing tag
              break;
            }
          }
        }

      }
    }

    /// <summary>
    /// FieldMappings must already be set, for example by the list constructor, before this is
    /// called.
    /// </summary>
    public override void Write(IStorageWriteStream astream) {
      IStorageXmlWriteStream xmlStream = astream as IStorageXmlWriteStream;
      xmlStream.WriteStartElement("FieldMappings");
      xmlStream.WriteAttribute("Count", FieldMappings.Count);
      for (int i = 0; i < FieldMappings.Count; i++) {
        SnapshotFieldMapping fieldMapping = FieldMappings[i];
        xmlStream.WriteStartElement("FieldMapping");
        xmlStream.WriteAttribute("ShapefileFieldName", fieldMapping.ShapefileFieldName);
        xmlStream.WriteAttribute("DatasourceFieldName", fieldMapping.DatasourceFieldName);
        xmlStream.WriteAttribute("ColumnIndex", fieldMapping.ColumnIndex);
        xmlStream.WriteEndElement();
      }
      xmlStream.WriteEndElement();
    }

    public override int Id {
      get { return 1; }
    }

    public override string Name {
      get {
        return "SnapshotFieldMappingsStorageElement";
      }
      // Name is fixed, and the setter ignores any assigned value.
      set { }
    }

    public override int Version {
      get { return 1; }
    }

    public IList<SnapshotFieldMapping> FieldMappings {
      get;
      private set;
    }
  }
}
