using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Syrofen.Shapefile;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder
{
  /// <summary>
  /// Encapsulates the details of loading a snapshot and knowing how to
  /// encode the datafile for the snapshot (this is the reason module
  /// is so small...)...
  /// </summary>
  public class HmSnapshotDiffConfig : ISnapshotDiffConfig
  {
    #region Fields

    public readonly string KeyField;
    public readonly string BeforeSnapshot;
    public readonly string AfterSnapshot;

    private ShapeTypeBasic m_shapeType;
    private bool m_isShapeTypeCached;

    /// <summary>
    /// Is the shapefile 3D?
    /// </summary>
    private bool m_3D;

    #endregion


    #region Construction

    /// <summary>
    /// Establishes a new instance of this class which is able
    /// to open the indicated source snapshots...
    /// </summary>
    public HmSnapshotDiffConfig(string keyfield, string beforeSnapshot, string afterSnapshot)
    {
      KeyField = keyfield;
      BeforeSnapshot = beforeSnapshot;
      AfterSnapshot = afterSnapshot;
    }

    #endregion


    /// <inheritdoc/>
		public IEnumerable<string> LoadSnapshots(
        out IDictionary beforeGeometry, out DataTable beforeFieldData,
        out IDictionary afterGeometry, out DataTable afterFieldData)
    {
      IEnumerable<string> result = null;

      // Both loads share the cached shape type, so an after snapshot with a different basic type
      // than the before one throws.
      LoadSnapshot(BeforeSnapshot, out beforeGeometry, out beforeFieldData);
      LoadSnapshot(AfterSnapshot, out afterGeometry, out afterFieldData);

      // Make sure we got everything we need...
      if (beforeGeometry == null || afterGeometry == null ||
          beforeFieldData == null || afterFieldData == null)
      {
        throw new ArgumentException(TextManager.Current["MBSnapshotMissingDataError"]);
      }

      // Discover all column names that begin taking part in the comparison routines by
      // virtue of being in the *after* table, but not the set of fields which they are mapped to...
      result = GetCompareFields(afterFieldData);
      foreach (var colname in result)
      {
        // Columns present only in the after table are added to the before table so both have the
        // same set of compared columns.
        if (!beforeFieldData.Columns.Contains(colname))
        {
          beforeFieldData.Columns.Add(colname, afterFieldData.Columns[colname].DataType);
        }
      }

      // Make sure a column exists in the *beforeFieldData* (merged) table for the accept
      // operator...
      if (!beforeFieldData.Columns.Contains("<ACCEPT>"))
      {
        beforeFieldData.Columns.Add(new DataColumn("<ACCEPT>", typeof(bool)) { DefaultValue = true });
      }

      return result;
    }

    /// <inheritdoc/>
		public string GetIdColumnName(IEnumerable<string> columnNames)
    {
      if (!HmExternalDatabaseLibrary.IsLabelField(KeyField))
      {
        return KeyField;
      }

      // When the key is the label field, the id column is its upper-case form.
      return KeyField.ToUpper();
    }

    /// <inheritdoc/>
    public IEnumerable<string> GetCompareFields(DataTable afterTable)
    {
      var colnames = GetColumnNames(afterTable);
      var fieldsToRemove = new List<string>(3);

      fieldsToRemove.Add("<STATE>");
      fieldsToRemove.Add("<CHANGES>");
      fieldsToRemove.Add("<ACCEPT>");

      // then remove the columns that are added back for the benefit of
      // the usercontrol we're about to show...
      fieldsToRemove.Add("<ACCEPT>");

      // Then remove the label column *if* it's there simply because we're
      // not showing the users the id of the column, or even letting
      // them compare it, since it's meaningless to the user and not
      // appropriate to be showing them...
      if (!HmExternalDatabaseLibrary.IsLabelField(KeyField))
      {
        fieldsToRemove.Add(HmExternalDatabaseLibrary.LabelField);
      }

      // The removal is case-sensitive, so the marker columns must match these exact names.
      colnames = colnames.Except(fieldsToRemove, StringComparer.CurrentCulture);
      return colnames;
    }

    /// <summary>
    /// Opens the before and after snapshots, determines their <see cref="ShapeTypeBasic"/>
    /// and ensures they match...
    /// </summary>
    public ShapeTypeBasic GetGeometryType()
    {
      if (m_isShapeTypeCached)
      {
        return m_shapeType;
      }

      ShapefileDataSourceReader reader = null;
      try
      {
        reader = new ShapefileDataSourceReader();
        reader.OpenDataFile(BeforeSnapshot);

        ShapeTypeBasic beforeType = reader.ShapeTypeBasic;
        Set3D(reader);
        // The before reader is disposed before the variable is reused; the finally block only
        // covers the last reader.
        reader.Dispose();

        reader = new ShapefileDataSourceReader();
        reader.OpenDataFile(AfterSnapshot);
        ShapeTypeBasic afterType = reader.ShapeTypeBasic;
        // The cache is set only after both snapshots agree, so a mismatch leaves it unset.
        if (beforeType != afterType)
        {
          throw new ArgumentException(TextManager.Current["MBSnapshotGeometryMismatchError"]);
        }

        m_shapeType = beforeType;
        m_isShapeTypeCached = true;
        // The second Set3D call runs after the cache flag is set, so a 2D/3D difference between
        // the snapshots throws here.
        Set3D(reader);
        return m_shapeType;
      }
      finally
      {
        if (reader != null)
        {
          reader.Dispose();
        }
      }
    }


    /// <summary>
    /// Indicates whether the datasource represents a 3D shapefile (i.e a shapefile with z-values):
    /// </summary>
    public bool Use3D()
    {
      return m_3D;
    }


    /// <summary>
    /// Based on the given path, creates the appropriate <see cref="SnapshotDataSourceReader"/>,
    /// and returns the geometry and field values as out params.
    /// </summary>
    private SnapshotDataSourceReader OpenLocalShapefile(
      string localPath, string keyFieldName, out IDictionary geometryDictionary, out DataTable fieldData)
    {
      SnapshotDataSourceReader reader = new SnapshotDataSourceReader();
      reader.OpenDataFile(localPath);
      fieldData = reader.GetDataTable(reader.Name);

      if (HmExternalDatabaseLibrary.IsLabelField(keyFieldName))
      {
        keyFieldName = null;
      }

      Set3D(reader);
      // The 3D flag decides which geometry map is read, so Set3D must run before this.
      if (m_3D)
      {
        geometryDictionary = reader.Get3DGeometryMap(keyFieldName);
      } else
      {
        geometryDictionary = reader.GetGeometryMap(keyFieldName);
      }

      return reader;
    }

    private static IEnumerable<string> GetColumnNames(DataTable table)
    {
      return from DataColumn col in table.Columns
             select col.ColumnName;
    }

    private void LoadSnapshot(string path, out IDictionary geometry, out DataTable fieldData)
    {
      SnapshotDataSourceReader source = null;
      try
      {
        source = OpenLocalShapefile(path, KeyField, out geometry, out fieldData);
        // The state, changes and accept marker columns are added only if missing, so reloading a
        // snapshot that already has them is harmless.
        if (!fieldData.Columns.Contains("<STATE>"))
        {
          fieldData.Columns.Add("<STATE>", typeof(string));
        }

        if (!fieldData.Columns.Contains("<CHANGES>"))
        {
          fieldData.Columns.Add("<CHANGES>", typeof(string));
        }

        if (!fieldData.Columns.Contains("<ACCEPT>"))
        {
          fieldData.Columns.Add(new DataColumn("<ACCEPT>", typeof(bool)) { DefaultValue = true });
        }

        if (m_isShapeTypeCached && m_shapeType != source.ShapeTypeBasic)
        {
          throw new ArgumentException(TextManager.Current["MBSnapshotGeometryMismatchError"]);
        }

        m_shapeType = source.ShapeTypeBasic;
        m_isShapeTypeCached = true;
      }
      finally
      {
        if (source != null)
        {
          // The reader is disposed after loading; the returned table and geometry map are used
          // after it is closed.
          source.Dispose();
        }
      }
    }

    private void Set3D(ShapefileDataSourceReader shapeReader)
    {
      // Only PolylineZ counts as 3D here; PointZ snapshots are treated as 2D.
      bool is3D = shapeReader.ShapeType.Equals(ShapeType.PolylineZ);
      // Once the shape type is cached, the 3D flag must stay the same across snapshots.
      if (m_isShapeTypeCached && m_3D != is3D)
      {
        throw new ArgumentException(TextManager.Current["MBSnapshotGeometryMismatchError"]);
      }

      m_3D = is3D;
    }
  }
}
