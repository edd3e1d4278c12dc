/*
 * Backs a preview of snapshot differences: it loads one data table per diff, exposes them to list
 * and table views, and writes the user's accept choices back into the snapshot's shapefiles. Begin
 * must run first, because it fills the element manager and the name-to-element map that the list
 * view, GetDataTableAt and Save all read. Table models are created lazily per position and cached,
 * and HasATableChanged only inspects those cached models. Save walks every .shp file in the
 * selected snapshot folder. It copies each accept flag onto rows already present, rewrites the
 * table, and then appends placeholder records for new keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.ModelBuilder.Domain;
using Syrofen.ModelBuilder.Support;
using Syrofen.Shapefile;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework;


namespace Syrofen.ModelBuilder
{
  public class SnapshotDiffPreviewFormModel : SyrofenFormModel
  {
    private SnapshotDiffPreviewListViewModel m_listViewModel;
    /// <summary>
    /// Cache of table models keyed by position in the element manager, filled on demand by
    /// GetDataTableAt.
    /// </summary>
    private IDictionary<int, SnapshotDiffPreviewDataTableModel> m_tableModelMap;
    /// <summary>
    /// Maps a diff data table's TableName to its preview element; Save looks entries up by the
    /// shapefile writer's Name, so the two names must match.
    /// </summary>
    private IDictionary<string, SnapshotDiffPreviewElement> m_snapshotDatatableMap;

    public SnapshotDiffPreviewFormModel(string astringName, IApplicationModel amodel, IList<SnapshotDiffPreviewElement> diffs, SnapshotDiffPreviewOptionsElement snapshotOptions, IExternalDatabaseLink externalDatabaseLink, string selectedSnapshot, ModelBuilderFormModel modelBuilderFormModel)
      : base(astringName, amodel)
    {
      SnapshotDiffFilterOptions = new SnapshotDiffFilterOptionsElement();
      Diffs = diffs;
      ModelBuilderFormModel = modelBuilderFormModel;
      ExternalDatabaseLink = externalDatabaseLink;
      SnapshotDiffPreviewOptions = snapshotOptions;
      SelectedSnapshot = selectedSnapshot;
    }

    public override void Begin()
    {
      base.Begin();

      //load the datatable diffs
      SnapshotDiffPreviewManager = new SnapshotDiffPreviewElementManager();

      foreach (SnapshotDiffPreviewElement element in Diffs)
      {
        DataTable dataTableDiff;
        // A deleted table has no diff file to read, so it gets an empty table carrying only the
        // element's table name.
        if (element.DiffState == SnapshotLibrary.SnapshotDiffState.Deleted)
        {
          dataTableDiff = new DataTable(element.TableName);
        }
        else
        {
          dataTableDiff = HmSnapshotCompareManager.SnapshotDiffDataFromFile(element.Filename);
        }
        // A diff that yields a null table is skipped entirely, so it appears neither in the list
        // nor in the map.
        if (dataTableDiff != null)
        {
          SnapshotDiffPreviewManager.Add(new object[] { dataTableDiff, element });
          // The map stores the element the manager itself holds as its last entry after Add, and
          // Save later reads its Table. Two diffs with the same table name make Dictionary.Add
          // throw.
          SnapshotDataTableMap.Add(dataTableDiff.TableName, (SnapshotDiffPreviewElement)SnapshotDiffPreviewManager.Elements()[SnapshotDiffPreviewManager.Count - 1]);
        }
      }
    }

    /// <summary>
    /// Only table models already opened through GetDataTableAt are checked, so a table the user
    /// never viewed counts as unchanged.
    /// </summary>
    public bool HasATableChanged()
    {
      foreach (KeyValuePair<int, SnapshotDiffPreviewDataTableModel> kvp in TableModelMap)
      {
        if (kvp.Value.HasChanged())
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// For each shapefile, the &lt;ACCEPT&gt; field is ensured first so the flag can be written.
    /// Then existing rows get their flags updated and the table is rewritten. Finally, new keys are
    /// appended as extra records. Files with no external table link, or with no matching diff, only
    /// gain the field.
    /// </summary>
    public void Save()
    {
      if (Directory.Exists(SelectedSnapshot))
      {
        string[] dataFiles = Directory.GetFiles(SelectedSnapshot, "*.shp");
        foreach (string fileName in dataFiles)
        {
          SnapshotDataSourceWriter writer = new SnapshotDataSourceWriter();

          try
          {
            writer.OpenDataFile(fileName);
            // The field must exist before GetDataTable and WriteDataTable run, because
            // UpdateSnapshot assigns into the <ACCEPT> column of the loaded table.
            if (!writer.CheckIfFieldExists("<ACCEPT>"))
            {
              writer.AddField(new DBFFieldInfo("<ACCEPT>", DBFFieldType.Boolean));
            }
            IExternalTableLink tableLink = ExternalDatabaseLink.GetTableLink(writer.Name);
            if (tableLink != null && SnapshotDataTableMap.ContainsKey(writer.Name))
            {
              DataTable currentSnapshotData = writer.GetDataTable(writer.Name);
              DataTable diffTable = SnapshotDataTableMap[writer.Name].Table;
              UpdateSnapshot(tableLink, currentSnapshotData, diffTable);

              if (SnapshotDataTableMap.ContainsKey(writer.Name))
              {
                // Row states are reset after the flags have been copied, before the whole table is
                // written back out keyed on the link's key field.
                currentSnapshotData.AcceptChanges();
                writer.WriteDataTable(tableLink.KeyField, GetColumnNames(currentSnapshotData).ToArray(), currentSnapshotData);
                // Runs after the rewrite, so the appended records follow the rewritten rows in the
                // file.
                AddElementsToSnapshot(writer, tableLink, currentSnapshotData, diffTable);
              }
            }
          }
          finally
          {
            // The writer is closed only if OpenDataFile succeeded, and it is disposed in every
            // case, even when a step above throws.
            if (writer != null && writer.IsOpen)
            {
              writer.Close();
            }
            if (writer != null)
            {
              writer.Dispose();
            }
          }
        }
      }
    }

    public override void Ok()
    {
      base.Ok();
    }

    public override void Dispose()
    {
      if (m_listViewModel != null)
      {
        m_listViewModel.Dispose();
      }
      m_listViewModel = null;
      base.Dispose();
    }

    /// <summary>
    /// Builds a table model on first request for a position and returns the cached one afterwards,
    /// so edits kept in a model survive repeated calls.
    /// </summary>
    public ITableEditorModel GetDataTableAt(int position)
    {
      //look up the datatable by type
      if (TableModelMap.ContainsKey(position) == false)
      {
        SnapshotDiffPreviewElement element = SnapshotDiffPreviewManager.Elements()[position] as SnapshotDiffPreviewElement;

        // The element's table is wrapped in its own manager, and every model shares the same
        // filter options object.
        TableModelMap.Add(position, new SnapshotDiffPreviewDataTableModel(new SnapshotDiffPreviewDataTableManager(element.Table), DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject, CurrentNumericPresentationManager, SnapshotDiffFilterOptions));
      }

      return TableModelMap[position];
    }

    public SnapshotDiffPreviewOptionsFormModel NewSnapshotDiffPreviewOptionsFormModel()
    {
      return new SnapshotDiffPreviewOptionsFormModel(ApplicationModel, SnapshotDiffPreviewOptions);
    }

    public void MakeDirty()
    {
      // Only flags the owning model-builder form as changed; nothing is saved here.
      ModelBuilderFormModel.ConnectionsChanged = true;
    }

    public string GetPreviewTitle()
    {
      // The tooltip formatting is applied to the folder name only, not the full path.
      string snapshotDir = SnapshotLibrary.FormatSnapshotNameForToolTip(new DirectoryInfo(SelectedSnapshot).Name);
      return TextManager.Current["MBSnapshotDiffPreviewTitle", snapshotDir];
    }

    public override string HelpId
    {
      get
      {
        return "81520";
      }
    }

    public SnapshotDiffPreviewListViewModel SnapshotDiffPreviewListViewModel
    {
      get
      {
        // Created on first access over the manager filled in Begin, so reading this before Begin
        // has no elements to show.
        if(m_listViewModel == null)
        {
          m_listViewModel = new SnapshotDiffPreviewListViewModel(SnapshotDiffPreviewManager, CurrentNumericPresentationManager);
        }
        return m_listViewModel;
      }
    }

    public SnapshotDiffPreviewOptionsElement SnapshotDiffPreviewOptions { get; private set; }

    public SnapshotDiffFilterOptionsElement SnapshotDiffFilterOptions { get; private set; }

    private IExternalDatabaseLink ExternalDatabaseLink { get; set; }

    private IList<SnapshotDiffPreviewElement> Diffs { get; set; }

    private IObjectListManager SnapshotDiffPreviewManager { get; set; }

    private string SelectedSnapshot { get; set; }

    private IDictionary<int, SnapshotDiffPreviewDataTableModel> TableModelMap
    {
      get
      {
        if (m_tableModelMap == null)
        {
          m_tableModelMap = new Dictionary<int, SnapshotDiffPreviewDataTableModel>();
        }
        return m_tableModelMap;
      }
    }

    private IDictionary<string, SnapshotDiffPreviewElement> SnapshotDataTableMap
    {
      get
      {
        if (m_snapshotDatatableMap == null)
        {
          m_snapshotDatatableMap = new Dictionary<string, SnapshotDiffPreviewElement>();
        }
        return m_snapshotDatatableMap;
      }
    }

    private ModelBuilderFormModel ModelBuilderFormModel { get; set; }

    private void UpdateSnapshot(IExternalTableLink tableLink, DataTable snapshot, DataTable diffTable)
    {
      // Does nothing unless both tables contain the link's key column.
      if (diffTable.Columns[tableLink.KeyField] != null && snapshot.Columns[tableLink.KeyField] != null)
      {
        // Resets the diff table's row states before the loop reads its values.
        diffTable.AcceptChanges();

        // Index from key value to snapshot row number, so each diff row is matched without
        // scanning. Example: snapshot keys 7 and 9 map to rows 0 and 1.
        IDictionary<object, int> snapshotKeyIndex = DictionaryLibrary.NewDictionary<object, int>(snapshot.Rows.Count);
        for (int i = 0; i < snapshot.Rows.Count; i++)
        {
          snapshotKeyIndex.Add(snapshot.Rows[i][tableLink.KeyField], i);
        }

        // Suspends notifications, index maintenance and constraints while many cells are set, and
        // EndLoadData in finally restores them even on failure.
        snapshot.BeginLoadData();
        try
        {
          for (int i = 0; i < diffTable.Rows.Count; i++)
          {
            object key = diffTable.Rows[i][tableLink.KeyField];
            string state = (string)diffTable.Rows[i]["<STATE>"];
            // Rows marked UNMODIFIED keep their current flag; changed rows whose key already
            // exists take the diff's <ACCEPT> value. Example: diff key 9 MODIFIED with accept true
            // sets row 1's flag to true.
            if (state != "UNMODIFIED" && snapshotKeyIndex.ContainsKey(key))
            {
              //Item is already in snapshot update attribute
              int snapShotRowNum = snapshotKeyIndex[key];
              bool accept = (bool)diffTable.Rows[i]["<ACCEPT>"];
              snapshot.Rows[snapShotRowNum]["<ACCEPT>"] = accept;
            }
          }
        }
        finally
        {
          snapshot.EndLoadData();
        }
      }
    }

    /// <summary>
    /// Handles the diff rows that UpdateSnapshot skipped: rows not marked UNMODIFIED whose key is
    /// absent from the snapshot. Example: with snapshot keys 7 and 9, a diff row with key 12
    /// reaches AddElementToSnapshot.
    /// </summary>
    private void AddElementsToSnapshot(SnapshotDataSourceWriter writer, IExternalTableLink tableLink, DataTable snapshot, DataTable diffTable)
    {
      // Rebuilt from the table after the flag update; the row count and keys are unchanged, so it
      // matches the index UpdateSnapshot built.
      IDictionary<object, int> snapshotKeyIndex = DictionaryLibrary.NewDictionary<object, int>(snapshot.Rows.Count);
      for (int i = 0; i < snapshot.Rows.Count; i++)
      {
        snapshotKeyIndex.Add(snapshot.Rows[i][tableLink.KeyField], i);
      }

      for (int i = 0; i < diffTable.Rows.Count; i++)
      {
        object key = diffTable.Rows[i][tableLink.KeyField];
        string state = (string)diffTable.Rows[i]["<STATE>"];
        if (state != "UNMODIFIED" && !snapshotKeyIndex.ContainsKey(key))
        {
          //Item is new, add to the snapshot
          AddElementToSnapshot(writer, tableLink, snapshot, diffTable, i, key, tableLink.KeyField);
        }
      }
    }

    private void AddElementToSnapshot(SnapshotDataSourceWriter writer, IExternalTableLink tableLink, DataTable snapshot, DataTable diffTable, int rowIndex, object key, string keyField)
    {
      // A record is appended only when the diff row's accept flag is false; an accepted new key
      // writes nothing.
      bool accept = (bool)diffTable.Rows[rowIndex]["<ACCEPT>"];
      if (accept == false)
      {
        // AddRecordEnd sits in finally, so a record that was begun is always ended, even when the
        // shape type is unknown and an exception is thrown.
        writer.AddRecordBegin();
        try
        {
          // The geometry matches the file's basic shape type. A point gets one coordinate pair, a
          // polyline two and a polygon a single five-point ring, each point being
          // (double.MinValue, double.MaxValue).
          if (writer.ShapeTypeBasic == ShapeTypeBasic.Point)
          {
            writer.WritePointGeometry(new GeometryPoint(double.MinValue, double.MaxValue));
          }
          else if (writer.ShapeTypeBasic == ShapeTypeBasic.Polyline)
          {
            GeometryPoint[] points = new GeometryPoint[] { new GeometryPoint(double.MinValue, double.MaxValue), new GeometryPoint(double.MinValue, double.MaxValue) };
            writer.WritePolylineGeometry(points);
          }
          else if (writer.ShapeTypeBasic == ShapeTypeBasic.Polygon)
          {
            GeometryPoint[] points = new GeometryPoint[] { new GeometryPoint(double.MinValue, double.MaxValue), new GeometryPoint(double.MinValue, double.MaxValue), new GeometryPoint(double.MinValue, double.MaxValue), new GeometryPoint(double.MinValue, double.MaxValue), new GeometryPoint(double.MinValue, double.MaxValue) };
            GeometryPoint[][] geomPoints = new GeometryPoint[][] { points };
            writer.WritePolygonGeometry(geomPoints);
          }
          else
          {
            throw new InvalidOperationException("Unknown shape type:  " + writer.ShapeTypeBasic.ToString());
          }

          // Only the key and the accept flag are written; other fields of the new record are left
          // as the writer supplies them.
          writer.WriteFieldData(key, keyField);
          writer.WriteFieldData(accept, "<ACCEPT>");
        }
        finally
        {
          writer.AddRecordEnd();
        }
      }
    }

    private object GetValidDefaultValue(Type type)
    {
      if (type == typeof(string))
      {
        return string.Empty;
      }
      if (type == typeof(double))
      {
        return 0.0;
      }
      if (type == typeof(bool))
      {
        return false;
      }
      if (type == typeof(int))
      {
        return 0;
      }
      return null;
    }

    private IEnumerable<string> GetColumnNames(DataTable table)
    {
      // Column names come out in the table's column order and are passed to WriteDataTable as the
      // fields to write.
      return from col in table.Columns.Cast<DataColumn>() select col.ColumnName;
    }
  }
}
