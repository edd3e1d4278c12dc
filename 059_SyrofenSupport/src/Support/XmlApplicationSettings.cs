using System;
using System.Data;
using System.IO;
using System.Globalization;
using System.Xml;


namespace Syrofen.Support.Support
{
  /// <summary>
  /// Settings held in a DataSet shaped by an XSD and mirrored to an XML file. Rows may only change
  /// between BeginEdit and EndEdit or CancelEdit, because any other row change throws.
  /// </summary>
  public sealed class XmlApplicationSettings
  {
    #region Fields

    private string m_xmlfilename;
    private DataSet m_ds;
    private bool m_editing;

    #endregion

    #region Constructors

    public XmlApplicationSettings(Stream xsdstream, string xmlfilename)
    {
      m_xmlfilename = xmlfilename;

      m_ds = new DataSet();

      // The invariant culture keeps numbers and dates in the file independent of the machine's
      // locale.
      m_ds.Locale = CultureInfo.InvariantCulture;

      // The schema supplies the tables, so it must be read before the file is loaded or created.
      m_ds.ReadXmlSchema(xsdstream);

      LoadDataSet(DataSet);

      // Handlers are attached after the first load, so that load is not rejected as an edit.
      ConfigDataSet();
    }

    #endregion

    #region Properties

    public DataSet DataSet
    {
      get { return m_ds; }
    }

    public string Filename
    {
      get { return m_xmlfilename; }
    }

    public bool IsLoaded
    {
      get { return DataSet.Tables.Count != 0; }
    }

    #endregion

    #region Methods

    public void ReloadDataSet()
    {
      DataSet copy = LoadIntoEmptyCopy();

      bool editing = IsEditing;

      SetEditing(true);

      try
      {
        CopyDataSets(copy, DataSet);
      }
      finally
      {
        SetEditing(editing);
      }
    }

    /// <summary>
    /// Load the settings file into a new DataSet, back up the file and
    /// copy the loaded values into the internal DataSet. The internal
    /// DataSet will be edited until the EndEdit or CancelEdit function is called.
    /// </summary>
    public void BeginEdit()
    {
      // A second call before EndEdit or CancelEdit keeps the open edit: its file is in the backup.
      if (IsEditing == true)
      {
        return;
      }

      // Copy keeps the schema and Clear drops the rows, so the file is loaded into an empty copy.
      DataSet copy = DataSet.Copy();

      copy.Clear();

      while (File.Exists(Filename) == false)
      {
      }

      LoadDataSet(copy);

      // The backup moves the file away. Until EndEdit writes it or CancelEdit restores it, the
      // settings file does not exist.
      BackupFile();//BackupFile must be called after the previous call

      SetEditing(true);

      // Editing is already true, so the RowChanging fired by adding rows here does not throw.
      CopyDataSets(copy, DataSet);
    }

    /// <summary>
    /// Cancel the edit and reset the internal dataset to its previous value.
    /// </summary>
    public void CancelEdit()
    {
      // The .bak is copied back only when EndEdit has not already recreated the file.
      RecoverBackupFile();//Recover must be called before the proceeding call

      // Editing is still true here, so the reload passes the row handlers. Clearing it first would
      // make the reload throw.
      CopyDataSets(LoadIntoEmptyCopy(), DataSet);

      SetEditing(false);
    }

    public void EndEdit()
    {
      string xml = DataSet.GetXml();

      // Replaces the whole file. The .bak stays until the next BeginEdit deletes it.
      using (StreamWriter tw = new StreamWriter(Filename, false))
      {
        tw.Write(xml);
      }

      SetEditing(false);
    }

    public bool IsEditing
    {
      get { return m_editing; }
    }

    /// <summary>
    /// Copy the data from the source DataSet into the target DataSet.
    /// </summary>
    /// <param name="source"></param>
    /// <param name="target"></param>
    private void CopyDataSets(DataSet source, DataSet target)
    {
      // Constraints are off while rows are added in table order. Turning them back on checks every
      // row at once and throws if any violate them.
      target.EnforceConstraints = false;

      target.Clear();

      foreach (DataTable srctable in source.Tables)
      {
        DataTable targettable = target.Tables[srctable.TableName];

        foreach (DataRow srcrow in srctable.Rows)
        {
          DataRow targetrow = targettable.NewRow();

          foreach (DataColumn col in srctable.Columns)
          {
            targetrow[col.ColumnName] = srcrow[col];
          }

          targettable.Rows.Add(targetrow);
        }
      }

      // Marks the copied rows unchanged, so they look like loaded data rather than additions.
      target.AcceptChanges();

      target.EnforceConstraints = true;
    }

    private void BackupFile()
    {
      if (File.Exists(BakFilename) == true)
      {
        File.Delete(BakFilename);
      }

      File.Move(Filename, BakFilename);
    }

    private void RecoverBackupFile()
    {
      if (File.Exists(Filename) == false)
      {
        File.Copy(BakFilename, Filename);
      }
    }

    #endregion

    #region Helper Methods

    private string BakFilename
    {
      get { return Filename + ".bak"; }
    }

    private void LoadDataSet(DataSet ds)
    {
      if (File.Exists(Filename) == true)
      {
        XmlReaderSettings settings = new XmlReaderSettings();
        // DTDs are refused and no external resources are resolved while parsing the settings file.
        settings.DtdProcessing = DtdProcessing.Prohibit;
        settings.XmlResolver = null;

        using (XmlReader reader = XmlReader.Create(Filename, settings))
        {
          ds.ReadXml(reader);
        }
      }
      else
      {
        //Create a new xml file based on the DataSet's schema.
        using (StreamWriter tw = new StreamWriter(Filename, false))
        {
          tw.Write(ds.GetXml());
        }
      }
    }

    private DataSet LoadIntoEmptyCopy()
    {
      // Copy keeps the schema and Clear drops the rows, so the file is loaded into an empty copy.
      DataSet copy = DataSet.Copy();

      copy.Clear();

      LoadDataSet(copy);

      return copy;
    }

    #endregion

    #region Helper Methods

    private void ConfigDataSet()
    {
      foreach (DataTable table in DataSet.Tables)
      {
        table.RowChanging +=
          new System.Data.DataRowChangeEventHandler(HandleRowChanging);

        table.RowDeleting +=
          new System.Data.DataRowChangeEventHandler(HandleRowChanging);
      }
    }

    private void HandleRowChanging(object sender, DataRowChangeEventArgs e)
    {
      if (IsEditing == false)
      {
        throw new Exception();
      }
    }

    private void SetEditing(bool editing)
    {
      m_editing = editing;
    }

    #endregion
  }
}
