/*
 * Opens a project file as a writable SQLite data source, exposes its data set and caches named
 * fields for reading values by label. OpenDataSet must come before DataSet, the field initializers
 * and the lookups. GetVersion opens and closes the source on its own. Close closes the connection,
 * and CloseAndClear also deletes the file last passed to OpenDataSet.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
  /// <summary>
  /// Access point for opening / closing dataSources through a facade.
  /// </summary>
  public class DomainFacade
  {
    private GenericDataSource m_dataSource;
    private IDomainDataSet m_dataSet;
    private Dictionary<string, Syrofen.Support.Support.IField> _fields =
      new Dictionary<string, Syrofen.Support.Support.IField>();
    private string _FileName;

    public DomainFacade()
    {
    }

    /// <summary>
    /// Reads the schema version of the first supported data set type; the finally block closes the
    /// source even when opening or reading throws.
    /// </summary>
    public Version GetVersion(string fileName)
    {
      try
      {
        OpenDataSource(fileName);
        return m_dataSource.SupportedDataSetTypes()[0].GetSchemaVersion();
      }
      finally
      {
        Close();
      }
    }

    // hack for changing to function solver subschema
    public int GetActiveDataSetID()
    {
      return m_dataSource.ActiveDataSetTypeID;
    }

    protected void OpenDataSource(string fileName)
    {
      m_dataSource = null;
      m_dataSource = GetNewDatasource();

      // Every property is set before Open; CreateOnFailedLoad is on and FixDataAsNeeded is off.
      IDataSourceConnection connection = m_dataSource;
      connection.SetConnectionProperty(ConnectionProperty.FileName, fileName);
      connection.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
      connection.SetConnectionProperty(ConnectionProperty.ReadOnlyFlag, false);
      connection.SetConnectionProperty(ConnectionProperty.CreateOnFailedLoad, true);
      connection.SetConnectionProperty(ConnectionProperty.FixDataAsNeeded, false);
      connection.Open();
    }

    // hack for changing to function solver subschema
    public bool ContainsSubschema(string subschemaName)
    {
      // The first supported data set type is taken as the primary one here and in
      // ResetActiveDataSetType.
      IDomainDataSetType primaryType = m_dataSource.SupportedDataSetTypes()[0];
      return m_dataSource.SubDomainDataSetTypeExists(primaryType.Id, subschemaName);
    }

    // hack for changing to function solver subschema
    public void ResetActiveDataSetType()
    {
      IDomainDataSetType primaryType = m_dataSource.SupportedDataSetTypes()[0];
      m_dataSource.ActiveDataSetTypeID = primaryType.Id;
    }

    public virtual void OpenDataSet(string fileName)
    {
      try
      {
        _FileName = fileName;
        OpenDataSource(fileName);
        // Takes the data set with ID 1.
        m_dataSet = m_dataSource.DomainDataSetManager.DomainDataSet(1);
      }
      catch (Exception ex)
      {
        // On failure the connection is closed if it was created, and the error is rethrown wrapped
        // with the same message and the original as inner exception.
        if (m_dataSource != null)
        {
          ((IDataSourceConnection)m_dataSource).Close();
        }
        throw new Exception(ex.Message, ex);
      }
    }

    /// <summary>
    /// Gets the data source object that provides the connection to the current project.
    /// </summary>
    public GenericDataSource DataSource
    {
      get
      {
        return m_dataSource;
      }
    }

    /// <summary>
    /// Gets the data set opened from the data source.
    /// </summary>
    public IDomainDataSet DataSet
    {
      get
      {
        return m_dataSet;
      }
    }

    protected GenericDataSource GetNewDatasource()
    {
      return new GenericDataSource();
    }

    public void Close()
    {
      if (m_dataSource != null)
      {
        ((IDataSourceConnection)(m_dataSource)).Close();
      }
    }

    public void CloseAndClear()
    {
      Close();
      // _FileName is set only by OpenDataSet; if that was never called, File.Exists gets null and
      // returns false, so nothing is deleted.
      if (System.IO.File.Exists(_FileName))
      {
        System.IO.File.Delete(_FileName);
      }
    }

    #region Field Manager

    public void InitializeAlternativeField(string fieldLabel, DomainElementType domType, AlternativeType altType)
    {
      // Fields are cached by label, so Dictionary.Add throws if a label is initialized twice, even
      // across the three initializers.
      _fields.Add(fieldLabel, DataSet.FieldManager.DomainElementField(fieldLabel,
            (int)altType, (int)domType));
    }

    public void InitializeSupportElementField(string fieldLabel, SupportElementType supportType)
    {
      var field = DataSet.FieldManager.SupportElementField(fieldLabel, (int)supportType);
      _fields.Add(fieldLabel, field);
    }

    public void InitializeCalcOptionsField(string fieldLabel, string engine)
    {
      var field = DataSet.ScenarioManager.CalculationOptionsManager(engine).CalculationOptionsField(fieldLabel);
      _fields.Add(fieldLabel, field);
    }

    public int GetIDForElementLabel(string elementLabel)
    {
      IDomainDataSetSearch searchDataSet = (IDomainDataSetSearch)DataSet;

      // Only the first element ID found for the label is returned.
      return searchDataSet.GetDomainElementIDsForLabel(elementLabel, false)[0];

    }


    public Syrofen.Support.Support.IField GetField(string label)
    {
      // Throws KeyNotFoundException for a label that was not initialized.
      return _fields[label];
    }

    public object GetValue(string label, int id)
    {
      return _fields[label].GetValue(id);
    }
    #endregion
  }
}
