/*
 * Exposes shapefile layers as external tables for model building, keeping one open reader per
 * layer in the inherited m_LayerCollection and finding layers by name for every geometry,
 * data-table and field-link request. The collection is filled lazily by GetTableLinks through the
 * inherited InitializeMapLayers, or by IsSpatialFileValid. Geometry maps are read by the table's
 * key field, with the generated label field swapped for null, and multi-part polylines are joined
 * and flagged as fragmented. Writing closes the layer's reader, rewrites the DBF and geometry
 * through a ShapefileDataSourceWriter, and always reopens the reader afterwards. Subclasses can
 * change the reader type and the field names through two virtual hooks.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Data;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.ModelBuilder.Support;
using Syrofen.Shapefile;

namespace Syrofen.ModelBuilder
{
  /// <seealso cref="HmExternalDatabaseType"/>
  public class HmShapefileExternalDatabaseType2 : HmSpatialMultiFileDatabaseType
  {
    /// <seealso cref="HmExternalDatabaseType.HmExternalDatabaseType"/>
    public HmShapefileExternalDatabaseType2(HmEnumExternalDatabaseTypes aenumid, string alabel, string aextension) :
        base(aenumid, alabel, aextension, null)
    {
    }

    /// <seealso cref="HmExternalDatabaseType.Dispose"/>
    public override void Dispose()
    {
      // Each layer is disposed before the list is cleared, so readers still held elsewhere must
      // not be used after this.
      foreach (ShapefileDataSource dataSource in m_LayerCollection)
      {
        dataSource.Dispose();
      }
      m_LayerCollection.Clear();
    }

    /// <seealso cref="HmExternalDatabaseType.RemoveTableLink"/>
    public override void RemoveTableLink(IExternalDatabaseLink exdblink, string tableLink)
    {
      // We need to remove the DBF/SHP file (and any other linked files), and remove the external table
      // corresponding to those file(s)...
      for (int i = 0; i < m_LayerCollection.Count; i++)
      {
        // Only the first layer whose name is exactly equal to the link is removed, and the loop
        // breaks because RemoveAt shifts the later indexes down.
        var source = (ShapefileDataSourceReader) m_LayerCollection[i];
        if (source.Name == tableLink)
        {
          m_LayerCollection.RemoveAt(i);
          break;
        }
      }

      // The base class drops the table link itself once the layer behind it is gone.
      base.RemoveTableLink(exdblink, tableLink);  
    }

    /// <seealso cref="HmExternalDatabaseType.IsTableWritable"/>
    public override bool IsTableWritable(string tableName, IExternalDatabaseLink exdblink)
    {
      // Need to figure out which fields (of the DataTable) can be sent to the
      // underlying table... the key field can't be writable (by definition!)...
      if (HmExternalDatabaseLibrary.IsLabelField(exdblink.GetTableLink(tableName).KeyField))
      {
        // A table keyed on the label field cannot be written, because GetDataTable computes labels
        // from row positions rather than storing them in the DBF.
        return false;
      }

      return true;
    }

    /// <seealso cref="HmExternalDatabaseType.TestConnection"/>
    public override bool TestConnection(IExternalDatabaseLink aexdblink)
    {
      // Adds no shapefile-specific checks.
      return base.TestConnection(aexdblink);
    }


    #region Overridden Code - HmFileExternalDatabaseType

    /// <seealso cref="HmExternalDatabaseType.GetTableLinks"/>
    public override ArrayList GetTableLinks(IExternalDatabaseLink exdblink)
    {
      var linkCollection = new ArrayList();

      // Layers load on first use, and later calls reuse the open readers. An empty result makes
      // the next call try loading again.
      if (m_LayerCollection.Count <= 0)
      {
        InitializeMapLayers(exdblink);
      }

      foreach (ShapefileDataSource source in m_LayerCollection)
      {
        // Gives one table link per layer, in collection order.
        linkCollection.Add(GetTableLink(source));
      }

      return linkCollection;
    }

    /// <seealso cref="HmExternalDatabaseType.GetNodeGeometryMap"/>
    public override GeometryPointDictionary GetNodeGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IExternalDatabaseLink aexdblink)
    {
      // Null when no layer has this name or the layer is not a ShapefileDataSourceReader.
      ShapefileDataSourceReader reader = GetReader(atablelink.Label);

      // A missing layer or the wrong shape family gives an empty dictionary rather than null, so
      // callers can enumerate the result directly.
      if (reader == null || reader.ShapeTypeBasic != ShapeTypeBasic.Point)
      {
        return new GeometryPointDictionary();
      }

      string keyField = atablelink.KeyField;
      // The label field is not a DBF column, so null is passed to the reader instead of its name.
      if (HmExternalDatabaseLibrary.IsLabelField(keyField))
      {
        keyField = null;
      }

      // PointZ layers keep their z values through the 3D adapter, and a null map from the reader
      // becomes an empty Hashtable.
      if (reader.ShapeType == ShapeType.PointZ)
      {
        IDictionary zDict = reader.Get3DGeometryMap(keyField) ?? new Hashtable();
        return new GeometryPoint3DDictionaryAdapter(zDict);
      }
      IDictionary dict = reader.GetGeometryMap(keyField) ?? new Hashtable();
      return new GeometryPointDictionaryAdapter(dict);
    }

    /// <seealso cref="HmExternalDatabaseType.GetPipeGeometryMap"/>
    public override GeometryPolylineDictionary GetPipeGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IExternalDatabaseLink aexdblink)
    {
      ShapefileDataSourceReader reader = GetReader(atablelink.Label);

      if (reader == null || reader.ShapeTypeBasic != ShapeTypeBasic.Polyline)
      {
        return new GeometryPolylineDictionary();
      }

      string keyField = atablelink.KeyField;
      if (HmExternalDatabaseLibrary.IsLabelField(keyField))
      {
        keyField = null;
      }

      // Only PolylineZ takes the 3D path; any other polyline type is read as 2D.
      if (reader.ShapeType == ShapeType.PolylineZ)
      {
        return Get3DPolylineMap(reader, keyField);
      }
      return Get2DPolylineMap(reader, keyField);
    }

    /// <summary>
    /// Each feature's value is an array of parts. One part is adapted directly; several parts are
    /// fed to a MultiPartLineCombiner, whose return value becomes the fragmented flag. For example,
    /// a feature with three parts gives a combiner sized 3, three AddLine calls and one combined
    /// list.
    /// </summary>
    private GeometryPolylineDictionary Get2DPolylineMap(ShapefileDataSourceReader reader, string keyField)
    {
      IDictionary dict = reader.GetGeometryMap(keyField);
      if (dict == null)
      {
        return new GeometryPolylineDictionary();
      }

      // The keys are copied so the loop can index them by position.
      ArrayList keys = new ArrayList(dict.Keys);
      GeometryPolylineDictionary result = new GeometryPolylineDictionary();

      for (int i = 0; i < keys.Count; i++)
      {
        GeometryPoint[][] points = (GeometryPoint[][])dict[keys[i]];
        bool isFragmented = false;
        ModelBuilderCoordinatesList coordinateList;
        if (points.Length == 1)
        {
          coordinateList = new GeometryPointArrayModelBuilderCoordinateListAdapter(points[0]);
        }
        else
        {
          MultiPartLineCombiner partLineCombiner = new MultiPartLineCombiner(points.Length);
          for (int j = 0; j < points.Length; j++)
          {
            GeometryPoint[] partLine = points[j];
            partLineCombiner.AddLine(new GeometryPointArrayModelBuilderCoordinateListAdapter(partLine));
          }
          isFragmented = partLineCombiner.GetCombinedLine(out coordinateList);
        }

        result.Add(keys[i], coordinateList);
        // The flag is stored per key in the inherited state, and single-part features always
        // record false.
        SetPipeGeometryIsFragmented(keys[i], isFragmented);
      }

      return result;
    }

    /// <summary>
    /// Mirrors Get2DPolylineMap for PolylineZ layers, using 3D points and the 3D coordinate
    /// adapter.
    /// </summary>
    private GeometryPolylineDictionary Get3DPolylineMap(ShapefileDataSourceReader reader, string keyField)
    {
      IDictionary dict = reader.Get3DGeometryMap(keyField);
      GeometryPolylineDictionary result = new GeometryPolylineDictionary();
      // A null map returns a fresh empty dictionary, not the result allocated above.
      if (dict == null)
      {
        return new GeometryPolylineDictionary();
      }

      ArrayList keys = new ArrayList(dict.Keys);
      for (int i = 0; i < keys.Count; i++)
      {
        GeometryPoint3D[][] points = (GeometryPoint3D[][])dict[keys[i]];
        bool isFragmented = false;
        ModelBuilderCoordinatesList coordinateList;
        if (points.Length == 1)
        {
          coordinateList = new GeometryPoint3DArrayModelBuilderCoordinateListAdapter(points[0]);
        }
        else
        {
          MultiPartLineCombiner partLineCombiner = new MultiPartLineCombiner(points.Length);
          for (int j = 0; j < points.Length; j++)
          {
            GeometryPoint3D[] partLine = points[j];
            partLineCombiner.AddLine(new GeometryPoint3DArrayModelBuilderCoordinateListAdapter(partLine));
          }
          isFragmented = partLineCombiner.GetCombinedLine(out coordinateList);
        }

        result.Add(keys[i], coordinateList);
        SetPipeGeometryIsFragmented(keys[i], isFragmented);
      }

      return result;
    }

    /// <seealso cref="HmExternalDatabaseType.GetPolygonGeometryMap"/>
    public override System.Collections.IDictionary GetPolygonGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IExternalDatabaseLink aexdblink)
    {
      ShapefileDataSourceReader reader = GetReader(atablelink.Label);

      // Polygons come back as a plain Hashtable instead of a typed geometry dictionary.
      if (reader == null || reader.ShapeTypeBasic != ShapeTypeBasic.Polygon)
      {
        return new Hashtable();
      }

      string keyField = atablelink.KeyField;
      if (HmExternalDatabaseLibrary.IsLabelField(keyField))
      {
        keyField = null;
      }

      IDictionary dict = reader.GetGeometryMap(keyField) ?? new Hashtable();
      // Each feature's point array is replaced by an ArrayList in the same dictionary.
      return ConvertPointsToArrayList(dict);
    }

    /// <seealso cref="HmExternalDatabaseType.GetDataTable"/>
    public override DataTable GetDataTable(IExternalTableLink atablelink, IExternalDatabaseLink aexdblink, bool getAllColumns)
    {
      // A table already held by the base class is returned as is, without re-reading the DBF or
      // re-adding the label column.
      if (IsTableCached(atablelink))
      {
        return m_CachedTable;
      }

      ShapefileDataSource source = GetShapefileSource(atablelink.Label);

      DataTable result = source.GetDataTable(atablelink.Label);

      // Add an extra column, aside from all the others, that contains
      // a unique id (sort of a key) for this table... it'll hold the 
      // label for the BasicFeatureInformation...
      result.Columns.Add(new DataColumn(HmExternalDatabaseLibrary.LabelField, typeof(string)));
      // The label column is the last one, since it was just appended.
      int labelCol = result.Columns.Count - 1;

      // Add the labels for the features...
      string tablename = atablelink.Label;
      for (int i = 0; i < result.Rows.Count; i++)
      {
        // Labels come from the 1-based row number. For example, row index 0 of table "Pipes" asks
        // GetLabelForFeature for ("Pipes", "1").
        result.Rows[i][labelCol] = GetLabelForFeature(tablename, (i + 1).ToString(CultureInfo.CurrentCulture));
      }

      return result;
    }

    /// <summary>
    /// Determines whether the <see cref="IExternalDatabaseLink"/> in question
    /// begins looking like a file or files from which
    /// <see cref="ShapefileDataSourceReader"/>s (or other appropriate sources)
    /// can be synchronized.
    /// </summary>
    /// <remarks>
    /// These plugins should override this behavior, and return true only
    /// if the external database will be synchronized against the model.
    /// </remarks>
    /// <param name="aexdblink"/>
    /// <returns></returns>
    /// <param name="astatusmgr"></param>
    public override bool CanSynchronizeOut(IExternalDatabaseLink aexdblink, StatusManager astatusmgr)
    {
      // First check whether each table link we've got is capable of being
      // written out to a shapefile... if not, report an error!
      foreach (IExternalTableLink tablelink in GetTableLinks(aexdblink))
      {
        // GetTableLinks may load the layers first, so every link checked here has a layer in the
        // collection.
        ShapefileDataSourceReader reader = GetReader(tablelink.Label);

        // Only these five shape types can be written back.
        switch (reader.ShapeType)
        {
          case ShapeType.Point:
          case ShapeType.Polyline:
          case ShapeType.Polygon:
          case ShapeType.PointZ:
          case ShapeType.PolylineZ:
            break;

          // Any other type, such as MultiPoint, reports an error naming the table's description
          // and stops at the first unsupported table.
          default:
            astatusmgr.AddErrorMessage(0, TextManager.Current[
                "mb.UnsupportedGeometryForSyncOut", tablelink.Description]);
            return false;
        }
      }

      return true;
    }


    /// <seealso cref="HmExternalDatabaseType.WriteDataTable"/>
    public override void WriteDataTable(IExternalTableLink tableLink, IExternalDatabaseLink aexdblink, DataTable newTable, IStatusResultTracker statusManager, IProgressIndicator progress)
    {
      string tablename = tableLink.Label;
      ShapefileDataSourceReader dataSource = GetReader(tablename);
      if (dataSource == null)
      {
        // With no reader for this table, nothing is written and no status is reported.
        return;
      }

      string filename = dataSource.FileName;
      // The original geometry is read before the reader closes. It is keyed by the key field and
      // supplies the shapes for rows with no updated geometry.
      IDictionary originalGeometry = (dataSource.ShapeType == ShapeType.PointZ || dataSource.ShapeType == ShapeType.PolylineZ)
          ? dataSource.Get3DGeometryMap(tableLink.KeyField)
          : dataSource.GetGeometryMap(tableLink.KeyField);

      // We can't write to the DBF file with the reader still open...
      dataSource.Close();

      // The finally block closes the writer and reopens the reader on every path, including the
      // early return and thrown errors. This keeps the layer usable for later reads.
      ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
      try
      {
        if (!writer.OpenDataFile(filename))
        {
          // Failing to open the file for writing is treated as the file being in use, and it
          // aborts through an exception.
          throw new Exception(TextManager.Current["errorFileMayBeInUse", filename]);
        }

        if (!writer.CheckIfFieldExists((tableLink).KeyField))
        {
          // If the DBF lacks the key field, nothing is written. The reader is still reopened by
          // the finally block.
          return;
        }

        // The link maps the DBF field names the writer reports to the table's columns.
        writer.WriteDataTable((tableLink).KeyField,
                              tableLink.GetMappedFields(GetFieldNames(writer)),
                              newTable);

        // Geometry is written after the attributes, from the same rows of newTable.
        WriteOutGeometryData(tableLink.KeyField, newTable, originalGeometry, writer);
      }
      finally
      {
        writer.Close();
        dataSource.OpenDataFile(filename);
      }
    }

    public override bool ShouldCompareFieldnamesInsensitively
    {
      // Field names of this type are matched without regard to case; the snapshot subclass turns
      // this off.
      get { return true; }
    }

    public override bool IsTypeWritable
    {
      get { return true; }
    }
    #endregion


    #region Overridden Code - HmExternalDatabaseType

    /// <seealso cref="HmExternalDatabaseType.ReleaseLayers(ArrayList)"/>
    protected override void ReleaseLayers(ArrayList layers)
    {
      // Closes each reader without removing it from the list, so ReviveLayers can reopen it from
      // its stored FileName.
      foreach (ShapefileDataSourceReader reader in layers)
      {
        reader.Close();
      }
    }

    /// <seealso cref="HmExternalDatabaseType.ReviveLayers(ArrayList)"/>
    protected override void ReviveLayers(ArrayList layers)
    {
      foreach (ShapefileDataSourceReader reader in layers)
      {
        // Reopens from the reader's own FileName, which stays set after Close.
        reader.OpenDataFile(reader.FileName);
      }
    }

    protected override ArrayList GetFieldLinks(IExternalDatabaseLink exdblink, string atablename)
    {
      ShapefileDataSource source = GetShapefileSource(atablename);
      if (source != null)
      {
        return GetFieldLinks(source);
      }

      return new ArrayList();
    }

    /// <seealso cref="HmExternalDatabaseType.InitializeMapLayer"/>
    protected override bool InitializeMapLayer(String filename)
    {
      // The virtual hook picks the reader class. The file-existence check short-circuits, so no
      // open is tried on a missing path.
      ShapefileDataSourceReader shape = NewShapefileDataSourceReader();
      bool result = System.IO.File.Exists(filename) && shape.OpenDataFile(filename);

      if (result)
      {
        // Only readers that opened successfully join the collection.
        m_LayerCollection.Add(shape);
      }

      return result;
    }
    /// <summary>
    /// Establishes the type of reader that is opened for each dataset.
    /// Provides the extensibility the <see cref="HmSnapshotExternalDatabaseType"/>
    /// needs.
    /// </summary>
    protected virtual ShapefileDataSourceReader NewShapefileDataSourceReader()
    {
      return new ShapefileDataSourceReader();
    }

    protected override bool IsSpatialFileValid(String filename, bool supportsPolygonTypes)
    {
      // A plain reader is used here instead of the hook. A valid file is added to the layer
      // collection as a side effect of this check.
      ShapefileDataSource testSource = new ShapefileDataSourceReader();
      bool result = false;

      if (testSource.OpenDataFile(filename) && IsValidShapeType(testSource, supportsPolygonTypes))
      {
        m_LayerCollection.Add(testSource);
        result = true;
      }
      else
      {
        // A file that failed to open or has an unsupported shape is closed and not kept.
        testSource.Close();
      }

      return result;
    }

    #endregion


    #region Private other stuff

    private ArrayList GetFieldLinks(ShapefileDataSource source)
    {
      // The virtual hook lets the snapshot subclass rename fields before links are built.
      string[] fieldnames = GetFieldNames(source);

      int count = fieldnames.Length;

      // A source with no DBF fields gets no links at all, not even the label link.
      if (count <= 0)
      {
        return new ArrayList();
      }

      ArrayList fieldlinkcollection = new ArrayList(count);

      // The link order is an optional Z link for PointZ, then one link per DBF field, then the
      // label field last. For example, PointZ with fields A and B gives Z, A, B and label, four
      // entries.
      if (source.ShapeType == ShapeType.PointZ)
      {
        fieldlinkcollection.Add(new HmExternalFieldLinkZ());
      }

      for (int index = 0; index < count; index++)
      {
        HmExternalFieldLink fieldLink = new HmExternalFieldLink();
        fieldLink.Field = fieldnames[index];
        fieldlinkcollection.Add(fieldLink);
      }

      HmExternalFieldLink labelfieldLink = new HmExternalFieldLink();
      labelfieldLink.Field = HmExternalDatabaseLibrary.LabelField;
      fieldlinkcollection.Add(labelfieldLink);

      return fieldlinkcollection;
    }

    protected virtual string[] GetFieldNames(ShapefileDataSource source)
    {
      return source.GetFieldNames();
    }

    private bool IsValidShapeType(ShapefileDataSource source, bool hasPolygonsElementTypes)
    {
      bool isValid = false;
      // A closed source is invalid whatever its type.
      if (source.IsOpen)
      {
        switch (source.ShapeTypeBasic)
        {
          case ShapeTypeBasic.Point:
          case ShapeTypeBasic.Polyline:
            isValid = true;
            break;
          case ShapeTypeBasic.Polygon:
            // Polygons are accepted only when the caller supports polygon element types;
            // MultiPoint and any other type stay invalid.
            isValid = hasPolygonsElementTypes;
            break;
        }
      }

      return isValid;
    }

    private HmExternalTableLink GetTableLink(ShapefileDataSource source)
    {
      string subtypestring = string.Empty;
      HmEnumExternalTableLinkTypes tabletype = GetExternalTableLinkTypeData(source, out subtypestring);
      // The link carries the layer name, the localized shape-type text and the link type as an
      // int.
      HmExternalTableLink tableLink = new HmGeodatabaseExternalTableLink(source.Name, subtypestring, (int) tabletype);

      tableLink.ExternalFieldLinks = GetFieldLinks(source);
      // X and Y are set to AutoField because coordinates come from the shape geometry, not from
      // DBF columns.
      tableLink.ElementTypeDefinition.XField = HmExternalDatabaseLibrary.AutoField;
      tableLink.ElementTypeDefinition.YField = HmExternalDatabaseLibrary.AutoField;
      tableLink.TableLinkType = tabletype;

      return tableLink;
    }

    private HmEnumExternalTableLinkTypes GetExternalTableLinkTypeData(ShapefileDataSource source, out string subtypestring)
    {
      // Each basic shape type maps to a link type and a localized subtype label; unknown types
      // become Other.
      HmEnumExternalTableLinkTypes linkType = HmEnumExternalTableLinkTypes.Table;
      switch (source.ShapeTypeBasic)
      {
        case ShapeTypeBasic.Point:
          linkType = HmEnumExternalTableLinkTypes.Point;
          subtypestring = TextManager.Current["MBPointShapeType"];
          break;
        case ShapeTypeBasic.Polyline:
          linkType = HmEnumExternalTableLinkTypes.Polyline;
          subtypestring = TextManager.Current["MBPolylineShapeType"];
          break;
        case ShapeTypeBasic.Polygon:
          linkType = HmEnumExternalTableLinkTypes.Polygon;
          subtypestring = TextManager.Current["MBPolygonShapeType"];
          break;
        case ShapeTypeBasic.MultiPoint:
          linkType = HmEnumExternalTableLinkTypes.Multipoint;
          subtypestring = TextManager.Current["MBMultipointShapeType"];
          break;
        default:
          linkType = HmEnumExternalTableLinkTypes.Other;
          subtypestring = TextManager.Current["MBOtherShapeType"];
          break;
      }

      return linkType;
    }

    /// <summary>
    /// Gives DBF sources an empty field-link list.
    /// </summary>
    private ArrayList GetFieldLinks(DBFExternalDataSource source)
    {
      ArrayList fieldlinkcollection = new ArrayList();
      return fieldlinkcollection;
    }

    private ShapefileDataSourceReader GetReader(string name)
    {
      ShapefileDataSource source = GetShapefileSource(name);
      // The as-cast gives null for a layer that is not a ShapefileDataSourceReader.
      return source as ShapefileDataSourceReader;
    }

    private ShapefileDataSource GetShapefileSource(string name)
    {
      ShapefileDataSource dataSource = null;
      foreach (ShapefileDataSource source in m_LayerCollection)
      {
        // The first layer whose name compares equal under a case-sensitive invariant-culture
        // comparison wins.
        if (string.Compare(source.Name, name, false, CultureInfo.InvariantCulture) == 0)
        {
          dataSource = source;
          break;
        }
      }

      return dataSource;
    }

    /// <summary>
    /// Writes the geometry of the remaining rows, using the updated geometry where
    /// there is any and the original geometry otherwise.
    /// </summary>
    /// <param name="keyFieldName"></param>
    /// <param name="newTable"></param>
    /// <param name="originalGeometry"></param>
    /// <param name="writer"></param>
    private void WriteOutGeometryData(string keyFieldName, DataTable newTable, IDictionary originalGeometry, ShapefileDataSourceWriter writer)
    {
      // Deleted rows are skipped before their values are read, so the geometry list holds one
      // entry per surviving row, in row order.
      ArrayList newgeometry = new ArrayList(newTable.Rows.Count);
      for (int index = 0; index < newTable.Rows.Count; index++)
      {
        DataRow row = newTable.Rows[index];
        if (row.RowState != DataRowState.Deleted)
        {
          object key = newTable.Rows[index][keyFieldName];
          // Updated geometry is looked up by the key's string form, while original geometry is
          // looked up by the raw key object.
          string id = key.ToString();
          object point;
          if (UpdatedGeometry.Contains(id))
          {
            object updatedGeom = UpdatedGeometry[id];
            // The writer's shape type decides how model coordinates become points: an array for
            // polylines, a single point for points, 2D or 3D to match.
            switch (writer.ShapeType)
            {
              case ShapeType.Polyline:
                point = ((ModelBuilderCoordinatesList) updatedGeom).ToGeometryPoint2DArray();
                break;
              case ShapeType.PolylineZ:
                point = ((ModelBuilderCoordinatesList)updatedGeom).ToGeometryPoint3DArray();
                break;
              case ShapeType.Point:
                point = ((ModelBuilderCoordinates) updatedGeom).ToPoint2D();
                break;
              case ShapeType.PointZ:
                point = ((ModelBuilderCoordinates) updatedGeom).ToPoint3D();
                break;
              default:
              // Other shape types pass the updated value through unconverted.
              point = UpdatedGeometry[id];
                break;
            }
          }
          else
          {
            // Rows without an update keep the geometry read before the reader closed.
            point = originalGeometry[key];
          }

          newgeometry.Add(point);
        }
      }

      // All geometry goes to the writer in a single call.
      writer.WriteGeometry(newgeometry);
    }

    /// <summary>
    /// The arrays in the ModelBuilderCoordinatesList collections must be instances of ArrayList, rather
    /// than <see cref="GeometryPoint2D[]"/> for ShapefileDataSourceWriter.WriteGeometry() to work.
    /// </summary>
    private IDictionary ConvertPointsToArrayList(IDictionary geomap)
    {
      // The keys are copied first so the loop never enumerates the dictionary it is changing.
      ArrayList keys = new ArrayList(geomap.Keys);
      for (int i = 0; i < keys.Count; i++)
      {
        GeometryPoint[][] points = (GeometryPoint[][])geomap[keys[i]];
        // Only the first part of each feature is kept, and values are replaced in place in the
        // dictionary passed in.
        ArrayList coordinates = new ArrayList(points[0]);
        geomap[keys[i]] = coordinates;
      }

      return geomap;
    }


    #endregion
  }
}
