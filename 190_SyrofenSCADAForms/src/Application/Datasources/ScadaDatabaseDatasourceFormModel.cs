/*
 * Backs the editing form for a database SCADA datasource: it snapshots the datasource's stored
 * settings, checks the connection, table and column settings against what the source reports, and
 * warns the user about problems. Begin calls CreateMementos first, which opens the source and,
 * only when custom SQL statements are on, records the current values of the format, table, column
 * and support fields. Validate runs a chain of checks in which each failure appends a localized
 * line to one message and sets a flag that skips most later checks. It then calls CheckForChanges,
 * which compares the snapshot with the current values. The public Validate...Field methods each
 * repeat one check alone and return a message or null.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Syrofen.Calculations.Scada.ScadaReader;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.Application.Signals;
using Syrofen.SCADA.Forms.EditorModel;
using Syrofen.SCADA.Forms.EditorModel.Datasources;
using Syrofen.SCADA.Forms.Library;
using Syrofen.SCADA.Forms.Support;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using System.Diagnostics.CodeAnalysis;

namespace Syrofen.SCADA.Forms.Application.Datasources
{
  /// <summary>
  /// Every cast to SingleScadaDatabaseDatasourceEditorModel in this class throws
  /// InvalidCastException if the base editor model is of another type.
  /// NewSingleDatasourceEditorModel below builds that type.
  /// </summary>
  public class ScadaDatabaseDatasourceFormModel : ScadaDatasourceFormModelBase
  {
    #region Constructors

    /// <summary>
    /// Passes every argument through unchanged and adds "DatasourceDatasource"-style identifier
    /// "DatabaseDatasource" as the first base argument.
    /// </summary>
    public ScadaDatabaseDatasourceFormModel(IApplicationModel applicationModel,
                                            IMessageHandler messageHandler,
                                            bool isNew,
                                            int dataSourceID,
                                            IScadaSourceAdapter scadaSource,
                                            UndoManager undoManager,
                                            UndoActionCountDelegate undoActionCountDelegate)
      : base("DatabaseDatasource", 
             applicationModel, 
             messageHandler, 
             isNew, 
             dataSourceID, 
             scadaSource, 
             undoManager, 
             undoActionCountDelegate)
    {
    }

    #endregion

    #region Overrides

    /// <summary>
    /// The snapshot is taken before base.Begin runs, so it records the stored values as they are
    /// when editing starts. Columns are not reloaded here.
    /// </summary>
    public override void Begin()
    {
      CreateMementos(false);

      base.Begin();
    }

    /// <summary>
    /// Delegates only to the base. Mementos are left as they are and are replaced at the next Begin
    /// or CreateMementos call.
    /// </summary>
    public override void Cancel()
    {
      base.Cancel();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Create the mementos so it may be detected if the connection has been modified.
    /// </summary>
    public void CreateMementos(bool refreshColumns)
    {
      // Opens the source if needed before any column reload or field read that follows.
      if (!ScadaSource.IsOpen())
      {
        ScadaSource.Open();
      }

      // A true argument makes the editor model reload its column list, which the column checks in
      // the Validate methods search.
      if (refreshColumns)
      {
        ((SingleScadaDatabaseDatasourceEditorModel)ScadaDatasourceEditorModel).ReloadColumns();
      }

      // A snapshot exists only while custom SQL is on. When it is off, Mementos becomes null, and
      // CheckForChanges then never compares or asks.
      if (HasCustomSQLStatements)
      {
        // Each call builds a fresh dictionary, so any earlier snapshot is discarded rather than
        // merged.
        Mementos = new Dictionary<string, IMemento>();

        // Every field below is fetched from the ScadaDataSource support-element manager and read
        // with this model's DataSourceID.
        ISupportElementManager supportElementManager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);

        IField sourceFormatField = supportElementManager.SupportElementField(DatabaseSourceConstants.SourceFormatFieldName);
        IField tableNameField = supportElementManager.SupportElementField(DatabaseSourceConstants.ScadaDataSource_TableNameFieldName);
        IField signalNameField = supportElementManager.SupportElementField(DatabaseSourceConstants.ScadaDataSource_SignalNameFieldFieldName);
        IField signalValueField = supportElementManager.SupportElementField(DatabaseSourceConstants.ScadaDataSource_ValueFieldFieldName);
        IField signalTimeStampField = supportElementManager.SupportElementField(DatabaseSourceConstants.ScadaDataSource_TimeStampFieldFieldName);
        IField signalQuestionableField = supportElementManager.SupportElementField(DatabaseSourceConstants.ScadaDataSource_QuestionableFieldFieldName);
        IField scadaDataSourceSupportsHistoricalDataField = supportElementManager.SupportElementField(ModelScadaDataSourceConstants.ScadaDataSource_SupportsHistoricalDataFieldName);
        IField scadaDataSourceSupportsRealtimeDataField = supportElementManager.SupportElementField(ModelScadaDataSourceConstants.ScadaDataSource_SupportsRealtimeDataFieldName);

        // Keys are the field names. HaveValuesChanged uses them to look each field up again
        // through the FieldManager.
        Mementos.Add(sourceFormatField.Name, NewMemento(sourceFormatField, DataSourceID));
        Mementos.Add(tableNameField.Name, NewMemento(tableNameField, DataSourceID));
        Mementos.Add(signalNameField.Name, NewMemento(signalNameField, DataSourceID));
        Mementos.Add(signalValueField.Name, NewMemento(signalValueField, DataSourceID));

        // Unboxing to bool throws if the stored value is null or not a bool.
        bool supportsHistoricalData = (bool)scadaDataSourceSupportsHistoricalDataField.GetValue(DataSourceID);

        // The timestamp column is recorded only if historical data is supported when the snapshot
        // is taken. If historical support is turned on later, the change still shows through the
        // snapshotted historical flag.
        if (supportsHistoricalData)
        {
          Mementos.Add(signalTimeStampField.Name, NewMemento(signalTimeStampField, DataSourceID));
        }

        Mementos.Add(signalQuestionableField.Name, NewMemento(signalQuestionableField, DataSourceID));
        Mementos.Add(scadaDataSourceSupportsHistoricalDataField.Name, NewMemento(scadaDataSourceSupportsHistoricalDataField, DataSourceID));
        Mementos.Add(scadaDataSourceSupportsRealtimeDataField.Name, NewMemento(scadaDataSourceSupportsRealtimeDataField, DataSourceID));
      }
      else
      {
        // The mementos are no longer valid as the connection has been modified by the user.
        Mementos = null;
      }
    }

    /// <summary>
    /// Runs every check, including the prompt about changed settings, but skips the column-name
    /// checks while custom SQL statements are on.
    /// </summary>
    public override bool Validate(IMessageHandler messageHandler)
    {
      return Validate(messageHandler, /*validateSignals*/true, /*checkForChanges*/true, /*validateFieldNames*/!HasCustomSQLStatements);
    }

    /// <summary>
    /// Returns the localized "table not available" text, or null if the stored table name is found.
    /// Matching ignores case and skips entries marked invalid, so a stored "Signals" matches an
    /// entry "SIGNALS". A null table list also counts as not found.
    /// </summary>
    public string ValidateTableNameField()
    {
      ISupportElementManager supportElementManager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);

      IField tableNameField = supportElementManager.SupportElementField(DatabaseSourceConstants.ScadaDataSource_TableNameFieldName);
      int datasourceID = ScadaDatasourceEditorModel.ElementId;
      string storedTableName = (string)tableNameField.GetValue(datasourceID);
      IList tableNames = ((SingleScadaDatabaseDatasourceEditorModel)ScadaDatasourceEditorModel).TableNames;

      // The list is untyped and each entry is cast to DictionaryEntryEx2, so an entry of another
      // type throws InvalidCastException.
      bool foundTableName = tableNames != null &&
                            tableNames.Cast<DictionaryEntryEx2>().FirstOrDefault(d => d.IsValid && AreNamesMatching(storedTableName, (string)d.Value)) != null;

      if (!foundTableName)
      {
        return TextManager.Current[TextConstants.DatabaseDatasourceValidation_TableNameNotAvailable];
      }

      return null;
    }

    /// <summary>
    /// The stored timestamp column is judged against the historical flag. If historical data is off
    /// and the column is empty, it returns null. If the column is empty but historical data is on,
    /// it reports the column as not specified. A non-empty column must match a loaded column,
    /// ignoring case, whether or not historical data is on.
    /// </summary>
    public string ValidateTimeStampField()
    {
      int datasourceID = ScadaDatasourceEditorModel.ElementId;

      ISupportElementManager supportElementManager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);

      IField supportsHistoricalDataField = supportElementManager.SupportElementField(ModelScadaDataSourceConstants.ScadaDataSource_SupportsHistoricalDataFieldName);
      IField timeStampField = supportElementManager.SupportElementField(DatabaseSourceConstants.ScadaDataSource_TimeStampFieldFieldName);
      bool supportsHistoricalData = (bool)supportsHistoricalDataField.GetValue(datasourceID);
      string storedTimeStampColumn = (string)timeStampField.GetValue(datasourceID);

      if (!supportsHistoricalData &&
          string.IsNullOrEmpty(storedTimeStampColumn))
      {
        return null;
      }

      // Reaching here with an empty column means historical data is on.
      if (string.IsNullOrEmpty(storedTimeStampColumn))
      {
        if (supportsHistoricalData)
        {
          return TextManager.Current[TextConstants.DatabaseDatasourceValidation_TimeStampFieldNotSpecified];
        }

        return null;
      }

      // A null column list counts as no match, so the "not found" text is returned.
      var columns = ((SingleScadaDatabaseDatasourceEditorModel)ScadaDatasourceEditorModel).Columns;
      var matchingColumn = columns != null &&
                           columns.FirstOrDefault(c => AreNamesMatching(c.ColumnName, storedTimeStampColumn)) != null;


      if (!matchingColumn)
      {
        return TextManager.Current[TextConstants.DatabaseDatasourceValidation_TimeStampFieldNotFound];
      }

      return null;
    }

    /// <summary>
    /// Only the Single source format stores a signal-name column. Every other format returns null
    /// at once. For Single, the column is required and must match a loaded column, ignoring case.
    /// </summary>
    public string ValidateSignalNameField()
    {
      int datasourceID = ScadaDatasourceEditorModel.ElementId;

      ISupportElementManager supportElementManager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);

      IField sourceFormatField = supportElementManager.SupportElementField(DatabaseSourceConstants.SourceFormatFieldName);
      var sourceFormat = (ScadaSourceFormatType)sourceFormatField.GetValue(datasourceID);

      if (sourceFormat != ScadaSourceFormatType.Single)
      {
        return null;
      }

      IField signalNameField = supportElementManager.SupportElementField(DatabaseSourceConstants.ScadaDataSource_SignalNameFieldFieldName);
      string storedColumn = (string)signalNameField.GetValue(datasourceID);

      if (string.IsNullOrEmpty(storedColumn))
      {
        return TextManager.Current[TextConstants.DatabaseDatasourceValidation_SignalNameFieldNotSpecified];
      }

      var columns = ((SingleScadaDatabaseDatasourceEditorModel)ScadaDatasourceEditorModel).Columns;
      var matchingColumn = columns != null &&
                           columns.FirstOrDefault(c => AreNamesMatching(c.ColumnName, storedColumn)) != null;


      if (!matchingColumn)
      {
        return TextManager.Current[TextConstants.DatabaseDatasourceValidation_SignalNameNotFound];
      }

      return null;
    }

    /// <summary>
    /// Follows the same pattern as ValidateSignalNameField for the value column. For the Single
    /// format it is required and must exist, and other formats return null.
    /// </summary>
    public string ValidateSignalValueField()
    {
      int datasourceID = ScadaDatasourceEditorModel.ElementId;

      ISupportElementManager supportElementManager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);

      IField sourceFormatField = supportElementManager.SupportElementField(DatabaseSourceConstants.SourceFormatFieldName);
      var sourceFormat = (ScadaSourceFormatType)sourceFormatField.GetValue(datasourceID);

      if (sourceFormat != ScadaSourceFormatType.Single)
      {
        return null;
      }

      IField signalValueField = supportElementManager.SupportElementField(DatabaseSourceConstants.ScadaDataSource_ValueFieldFieldName);
      string storedColumn = (string)signalValueField.GetValue(datasourceID);

      if (string.IsNullOrEmpty(storedColumn))
      {
        return TextManager.Current[TextConstants.DatabaseDatasourceValidation_ValueNameFieldNotSpecified];
      }

      var columns = ((SingleScadaDatabaseDatasourceEditorModel)ScadaDatasourceEditorModel).Columns;
      var matchingColumn = columns != null &&
                           columns.FirstOrDefault(c => AreNamesMatching(c.ColumnName, storedColumn)) != null;


      if (!matchingColumn)
      {
        return TextManager.Current[TextConstants.DatabaseDatasourceValidation_ValueNameNotFound];

      }

      return null;
    }

    /// <summary>
    /// The questionable column is optional. An empty value returns null, and only a non-empty value
    /// under the Single format must match a loaded column.
    /// </summary>
    public string ValidateQuestionableField()
    {
      int datasourceID = ScadaDatasourceEditorModel.ElementId;

      ISupportElementManager supportElementManager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);

      IField sourceFormatField = supportElementManager.SupportElementField(DatabaseSourceConstants.SourceFormatFieldName);
      var sourceFormat = (ScadaSourceFormatType)sourceFormatField.GetValue(datasourceID);

      if (sourceFormat != ScadaSourceFormatType.Single)
      {
        return null;
      }

      IField questionableField = supportElementManager.SupportElementField(DatabaseSourceConstants.ScadaDataSource_QuestionableFieldFieldName);
      string storedColumn = (string)questionableField.GetValue(datasourceID);

      if (string.IsNullOrEmpty(storedColumn))
      {
        return null;
      }

      var columns = ((SingleScadaDatabaseDatasourceEditorModel)ScadaDatasourceEditorModel).Columns;
      var matchingColumn = columns != null &&
                           columns.FirstOrDefault(c => AreNamesMatching(c.ColumnName, storedColumn)) != null;


      if (!matchingColumn)
      {
        return TextManager.Current[TextConstants.DatabaseDatasourceValidation_QuestionableFieldNotFound];
      }

      return null;
    }

    /// <summary>
    /// Returns true when at least one problem was found and false when everything passed. The local
    /// flag is set to true as each failing check appends its line. Checks run in this order:
    /// database type, datasource file, table name, column names (if requested), the prompt about
    /// changed settings, and signals (if requested). Usually only the first failure in the chain
    /// reports.
    /// </summary>
    public bool Validate(IMessageHandler messageHandler, bool validateSignals, bool checkForChanges, bool validateFieldNames)
    {
      // False means no problem has been recorded yet. Most later blocks test !valid, so they are
      // skipped once any check has failed.
      bool valid = false;
      int datasourceID = ScadaDatasourceEditorModel.ElementId;

      ISupportElementManager supportElementManager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);

      IField databaseTypeField = supportElementManager.SupportElementField(DatabaseSourceConstants.DatabaseType_DatasourceFieldName);
      IField datasourcePathField = supportElementManager.SupportElementField(DatabaseSourceConstants.DatabaseType_DatasourcePathFieldName);
      IField serializeStringField = supportElementManager.SupportElementField(DatabaseSourceConstants.DatabaseType_ProjectWisePersistenceSerializeStringFieldName);
      IField tableNameField = supportElementManager.SupportElementField(DatabaseSourceConstants.ScadaDataSource_TableNameFieldName);
      IField signalNameField = supportElementManager.SupportElementField(DatabaseSourceConstants.ScadaDataSource_SignalNameFieldFieldName);
      IField signalValueField = supportElementManager.SupportElementField(DatabaseSourceConstants.ScadaDataSource_ValueFieldFieldName);
      IField timeStampField = supportElementManager.SupportElementField(DatabaseSourceConstants.ScadaDataSource_TimeStampFieldFieldName);
      IField questionableField = supportElementManager.SupportElementField(DatabaseSourceConstants.ScadaDataSource_QuestionableFieldFieldName);
      IField supportsHistoricalDataField = supportElementManager.SupportElementField(ModelScadaDataSourceConstants.ScadaDataSource_SupportsHistoricalDataFieldName);
      IField supportsRealtimeDataField = supportElementManager.SupportElementField(ModelScadaDataSourceConstants.ScadaDataSource_SupportsRealtimeDataFieldName);
      IField sourceFormatField = supportElementManager.SupportElementField(DatabaseSourceConstants.SourceFormatFieldName);
      IField useCustomConnectionStringField = supportElementManager.SupportElementField(DatabaseSourceConstants.DatabaseType_UseCustomConnectionStringFieldName);
      IField customizeSQLStatementsField = supportElementManager.SupportElementField("Database_CustomizeSQLStatements");

      bool supportsHistoricalData = (bool)supportsHistoricalDataField.GetValue(datasourceID);
      bool supportsRealtimeData = (bool)supportsRealtimeDataField.GetValue(datasourceID);
      StringBuilder message = new StringBuilder();

      /* Validate Database Type */
      string databaseType = (string)databaseTypeField.GetValue(datasourceID);

      // A database type counts as missing when it is empty or still equals the localized "select"
      // prompt text. This is reported only when no custom connection string is in use.
      if (string.IsNullOrEmpty(databaseType) ||
          databaseType == TextManager.Current[TextConstants.ScadaDatasource_SelectEditMessage])
      {
        if (!(bool)useCustomConnectionStringField.GetValue(datasourceID))
        {
          message.AppendLine(TextManager.Current[TextConstants.DatabaseDatasourceValidation_DatasourceNotSpecified]);

          valid = true;
        }
      }

      if (!valid)
      {
        /* Validate Datasource */
        string datasourcePath = (string)datasourcePathField.GetValue(datasourceID);

        // The file checks run only for a path that FileLibrary accepts. Any other path skips
        // straight to the table check.
        if (FileLibrary.IsValidPathAndFileName(datasourcePath))
        {
          string serializeString = (string)serializeStringField.GetValue(datasourceID);
          IFileProxy projectWiseFileProxy = null;

          if (!string.IsNullOrEmpty(serializeString))
          {
            // A non-empty serialized string is turned into a ProjectWise file proxy. When that
            // succeeds, the proxy's local copy is checked instead of the stored path.
            projectWiseFileProxy = SCADAFormsLibrary.CreateProjectWiseFileProxy(serializeString, false);
          }

          if (projectWiseFileProxy != null)
          {
            // Quote characters are removed from the local file name before File.Exists, which
            // would otherwise fail to find a quoted path.
            if (!File.Exists(projectWiseFileProxy.LocalFileName.Replace("\"", "")))
            {
              message.AppendLine(TextManager.Current[TextConstants.DatabaseDatasourceValidation_DatasourceNotAvailable]);

              valid = true;
            }
          }
          else if (string.IsNullOrEmpty(datasourcePath) || (!string.IsNullOrEmpty(datasourcePath) && !File.Exists(datasourcePath)))
          {
            message.AppendLine(TextManager.Current[TextConstants.DatabaseDatasourceValidation_DatasourceNotAvailable]);

            valid = true;
          }
        }
      }

      // Validate the data source table name matches a table name in the source.
      if (!valid)
      {
        // Adds the table-name message if the stored table is not in the source's table list.
        string tableNameFieldValidationMessage = ValidateTableNameField();
        if (tableNameFieldValidationMessage != null)
        {
          message.AppendLine(tableNameFieldValidationMessage);
          valid = true;
        }
      }

      if (validateFieldNames)
      {
        /* Validate Signal Name and Value Fields */
        var columns = ((SingleScadaDatabaseDatasourceEditorModel)ScadaDatasourceEditorModel).Columns;
        // This holds the columns already assigned, so the same column cannot be given two roles.
        // Hashtable compares string keys by case, so duplicates are caught only on an exact-case
        // match, while existence checks use AreNamesMatching and ignore case.
        IDictionary usedColumns = new Hashtable();
        ScadaSourceFormatType sourceFormat = (ScadaSourceFormatType)sourceFormatField.GetValue(datasourceID);

        string signalName = (string)signalNameField.GetValue(datasourceID);
        string signalValue = (string)signalValueField.GetValue(datasourceID);
        string timeStampFieldName = (string)timeStampField.GetValue(datasourceID);

        // For the Single format, the name and value columns are always required, and the timestamp
        // column is required only with historical data. Each must differ from the columns before
        // it and must exist among the loaded columns.
        if (sourceFormat == ScadaSourceFormatType.Single)
        {
          if (!valid)
          {
            if (string.IsNullOrEmpty(signalName))
            {
              message.AppendLine(TextManager.Current[TextConstants.DatabaseDatasourceValidation_SignalNameFieldNotSpecified]);

              valid = true;
            }
            else
            {
              // This is the first add, so Hashtable.Add cannot throw on a duplicate key here.
              usedColumns.Add(signalName, signalName);
            }

            if (!valid)
            {
              if (string.IsNullOrEmpty(signalValue))
              {
                message.AppendLine(TextManager.Current[TextConstants.DatabaseDatasourceValidation_ValueNameFieldNotSpecified]);

                valid = true;
              }
              else if (usedColumns.Contains(signalValue))
              {
                // The column name is passed to the localized text, which places it into the
                // "already in use" message.
                message.AppendLine(TextManager.Current[TextConstants.DatabaseDatasourceValidation_FieldAlreadyInUse, signalValue]);

                valid = true;
              }
              else
              {
                usedColumns.Add(signalValue, signalValue);
              }

              if (!valid)
              {
                if (supportsHistoricalData)
                {
                  if (string.IsNullOrEmpty(timeStampFieldName))
                  {
                    message.AppendLine(TextManager.Current[TextConstants.DatabaseDatasourceValidation_TimeStampFieldNotSpecified]);

                    valid = true;
                  }
                  else if (usedColumns.Contains(timeStampFieldName))
                  {
                    message.AppendLine(TextManager.Current[TextConstants.DatabaseDatasourceValidation_FieldAlreadyInUse, timeStampFieldName]);

                    valid = true;
                  }
                  else
                  {
                    usedColumns.Add(timeStampFieldName, timeStampFieldName);
                  }
                }

                if (!valid)
                {
                  // One pass over the columns sets three found flags and stops early once all
                  // three are found. Without historical data the timestamp name may be empty and
                  // never match, so the loop then runs to the end.
                  bool signalNameExists = false, valueNameExists = false, timestampExists = false;

                  for (int index = 0; index < columns.Length; index++)
                  {
                    if (!signalNameExists && AreNamesMatching(columns[index].ColumnName, signalName))
                    {
                      signalNameExists = true;
                    }

                    if (!valueNameExists && AreNamesMatching(columns[index].ColumnName, signalValue))
                    {
                      valueNameExists = true;
                    }

                    if (!timestampExists && AreNamesMatching(columns[index].ColumnName, timeStampFieldName))
                    {
                      timestampExists = true;
                    }

                    if (signalNameExists && valueNameExists && timestampExists)
                    {
                      break;
                    }
                  }

                  // Only the first missing column is reported, in the order name, value, then
                  // timestamp. A missing timestamp counts only when historical data is on.
                  if (!signalNameExists)
                  {
                    message.AppendLine(TextManager.Current[TextConstants.DatabaseDatasourceValidation_SignalNameNotFound]);

                    valid = true;
                  }
                  else if (!valueNameExists)
                  {
                    message.AppendLine(TextManager.Current[TextConstants.DatabaseDatasourceValidation_ValueNameNotFound]);

                    valid = true;
                  }
                  else if (!timestampExists && supportsHistoricalData)
                  {
                    message.AppendLine(TextManager.Current[TextConstants.DatabaseDatasourceValidation_TimeStampFieldNotFound]);

                    valid = true;
                  }
                }
              }
            }
          }
        }
        else
        {
          // Other source formats check only the timestamp column. This branch does not test the
          // earlier flag, so it runs even after a datasource or table failure.
          if (supportsHistoricalData)
          {
            if (string.IsNullOrEmpty(timeStampFieldName))
            {
              message.AppendLine(TextManager.Current[TextConstants.DatabaseDatasourceValidation_TimeStampFieldNotSpecified]);
              
              valid = true;
            }
            else if (usedColumns.Contains(timeStampFieldName))
            {
              message.AppendLine(TextManager.Current[TextConstants.DatabaseDatasourceValidation_FieldAlreadyInUse, timeStampFieldName]);

              valid = true;
            }
            else
            {
              usedColumns.Add(timeStampFieldName, timeStampFieldName);
            }
          }

          if (!valid)
          {
            // A match ignores case. The result matters only when historical data is on.
            bool timestampExists = columns.FirstOrDefault(ci => AreNamesMatching(ci.ColumnName, timeStampFieldName)) != null;

            if (!timestampExists && supportsHistoricalData)
            {
              message.AppendLine(TextManager.Current[TextConstants.DatabaseDatasourceValidation_TimeStampFieldNotFound]);
              
              valid = true;
            }
          }
        }

        // The questionable column applies to the Single format and is optional. A non-empty value
        // must exist among the columns and must not repeat a column already assigned, and
        // existence is checked first.
        if (sourceFormat == ScadaSourceFormatType.Single && !valid)
        {
          /* Validate Questionable Column */
          string questionableColumn = (string)questionableField.GetValue(datasourceID);

          if (!string.IsNullOrEmpty(questionableColumn))
          {
            bool questionableNameExists = false;

            for (int index = 0; index < columns.Length; index++)
            {
              if (AreNamesMatching(columns[index].ColumnName, questionableColumn))
              {
                questionableNameExists = true;
                break;
              }
            }

            if (!questionableNameExists)
            {
              message.AppendLine(TextManager.Current[TextConstants.DatabaseDatasourceValidation_QuestionableFieldNotFound]);
              
              valid = true;
            }
            else if (usedColumns.Contains(questionableColumn))
            {
              message.AppendLine(TextManager.Current[TextConstants.DatabaseDatasourceValidation_FieldAlreadyInUse, questionableColumn]);

              valid = true;
            }
            else
            {
              usedColumns.Add(questionableColumn, questionableColumn);
            }
          }
        }

        /* Validate Supports Historical Data and Supports Realtime Data */
        if (!valid && !supportsHistoricalData && !supportsRealtimeData)
        {
          // Reached when historical and realtime support are both off, since a datasource must
          // support at least one of them.
          message.AppendLine(TextManager.Current[TextConstants.DatabaseDatasourceValidation_SupportsSettingRequired]);

          valid = true;
        }
      }

      if (!valid)
      {
        // A missing customize field is treated as "not customized". The value is read with
        // DataSourceID rather than the editor model's ElementId used above.
        bool areSQLStatementsCustomized = customizeSQLStatementsField != null && (bool)customizeSQLStatementsField.GetValue(DataSourceID);
        // This runs only while no problem has been recorded, so the flag is simply replaced by
        // whether the user declined to reset the custom SQL setting.
        valid = CheckForChanges(messageHandler, checkForChanges, areSQLStatementsCustomized);
      }

      // The signal check runs whatever the outcome of the earlier checks, so its message can be
      // added after another failure.
      if (validateSignals)
      {
        string signalValidationMessage = ValidateSignals();

        if (!string.IsNullOrEmpty(signalValidationMessage))
        {
          // SignalName, SignalValue errors saved when trying to edit signal, need to Commit() to return to last good state
          Commit();
          message.AppendLine(signalValidationMessage);

          valid = true;
        }
      }

      // All collected lines are shown in one warning. With a null handler nothing is shown, but
      // the result is still returned.
      if (valid && messageHandler != null)
      {
        string displayMessage = message.ToString();
        messageHandler.ShowWarning(displayMessage);
      }

      return valid;
    }

    /// <summary>
    /// The signal form shares this model's source, undo manager, message handler and current signal
    /// selection.
    /// </summary>
    public override AddRemoveSignalFormModelBase NewAddRemoveSignalFormModel()
    {
      return new AddRemoveDatabaseSignalFormModel(ScadaSource, UndoManager, MessageHandler, UndoActionCountDelegate, SelectedSignals, DataSourceID);
    }

    /// <summary>
    /// Returns false when the source is not a database adapter or has no connection. Otherwise it
    /// runs a live connection test with a null argument and returns true only when the result is
    /// ConnectionOK.
    /// </summary>
    public override bool IsDatasourceValid()
    {
      if (ScadaDatabaseSource == null)
        return false;

      if (ScadaDatabaseSource.Connection == null)
        return false;

      return ScadaDatabaseSource.Connection.ValidateConnection(null) == TestConnectionResult.ConnectionOK;
    }

    /// <summary>
    /// The SQL queries form works on the same datasource id, source and undo manager, so its edits
    /// join this form's undo history.
    /// </summary>
    public DatabaseSQLQueriesFormModel NewDatabaseSQLQueriesFormModel()
    {
      return new DatabaseSQLQueriesFormModel(DomainApplicationModel, MessageHandler, DataSourceID, ScadaSource, UndoManager, UndoActionCountDelegate);
    }

    #endregion

    #region Properties

    /// <summary>
    /// A fixed help-topic identifier for this form.
    /// </summary>
    public override string HelpId
    {
      get { return "80011"; }
    }

    /// <summary>
    /// The stored flag is read again on every access, so it reflects edits made since Begin. A null
    /// stored value throws when unboxed to bool.
    /// </summary>
    public bool HasCustomSQLStatements
    {
      get
      {
        ISupportElementManager supportElementManager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);
        IField customizeSQLStatementsField = supportElementManager.SupportElementField("Database_CustomizeSQLStatements");

        return (bool)customizeSQLStatementsField.GetValue(DataSourceID);
      }
    }

    /// <summary>
    /// This is the editor model type that the casts in this class rely on. IsNew is passed through
    /// so it can tell a new datasource from an existing one.
    /// </summary>
    protected override ScadaDatasourceEditorModel NewSingleDatasourceEditorModel()
    {
      ISupportElementManager supportElementManager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);

      return new SingleScadaDatabaseDatasourceEditorModel(DataSourceID,
                                                          ScadaSource,
                                                          supportElementManager,
                                                          CurrentNumericPresentationManager,
                                                          DomainApplicationModel.SupportElementEventChannel,
                                                          UndoManager,
                                                          CurrentProject,
                                                          UndoActionCountDelegate,
                                                          IsNew);
    }

    /// <summary>
    /// Passes the reset choice straight to the source adapter's refresh.
    /// </summary>
    protected override void UpdateDatasource(bool resetConnection)
    {
      ScadaSource.RefreshDatasource(resetConnection);
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Acts only when the check is requested, custom SQL is on, a snapshot exists, a snapshotted
    /// value has changed and a handler is present. In every other case it returns false. The
    /// handler must also implement IMessageQuestionHandler, or the cast throws.
    /// </summary>
    bool CheckForChanges(IMessageHandler messageHandler, bool checkForChanges, bool areSQLStatementsCustomized)
    {
      bool valid = false;

      if (checkForChanges && areSQLStatementsCustomized && Mementos != null && HaveValuesChanged(Mementos) && messageHandler != null)
      {
        ISupportElementManager supportElementManager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);
        IField customizeSQLStatementsField = supportElementManager.SupportElementField("Database_CustomizeSQLStatements");

        if (((IMessageQuestionHandler)messageHandler).ShowQuestion(TextManager.Current[TextConstants.CustomizeSQLStatementsResetToFalse], 
                                        ApplicationModel.Description.Label, false) == MessageHandlerResult.Yes)
        {
          // The action records setting the customize flag to false on the current datasource, as
          // an undoable step.
          var action = new UndoableDomainFieldModifiedAction((int)SupportElementType.ScadaDataSource,
                                                             DataSourceID,
                                                             customizeSQLStatementsField as IEditField,
                                                             false,
                                                             DomainApplicationModel.SupportElementEventChannel,
                                                             CurrentProject);

          // This needs to be excuted, so that the undo action is added and the model is updated.
          action.DoAction(UndoManager);
          // With custom SQL now off, nothing blocks, so Validate sees no problem from this step.
          valid = false;
        }
        else
        {
          // The user kept the custom SQL, so an information warning is shown and a problem is
          // reported.
          messageHandler.ShowWarning(TextManager.Current[TextConstants.CustomizeSQLStatementsInfoMessage]);
          valid = true;
          // The snapshot is retaken from the current values. Custom SQL is still on, so the
          // dictionary is filled again, and the next validation asks only if values change once
          // more.
          CreateMementos(false);
        }
      }

      return valid;
    }

    /// <summary>
    /// The memento holds the object returned by GetValue at this moment as its State.
    /// </summary>
    IMemento NewMemento(IField field, int id)
    {
      DefaultMemento memento = new DefaultMemento();
      memento.State = field.GetValue(id);

      return memento;
    }

    /// <summary>
    /// Returns true at the first snapshotted field whose current value differs, and false if none
    /// differ. For example, if the table name changed from "A" to "B", the loop stops at that
    /// entry.
    /// </summary>
    bool HaveValuesChanged(IDictionary<string, IMemento> mementos)
    {
      bool valuesChanged = false;

      foreach (var kvp in mementos)
      {
        string fieldName = kvp.Key;
        // Each field is found again by its stored name within the "ScadaDataSource" support
        // element.
        IField field = CurrentProject.DomainDataSet.FieldManager.SupportElementField(fieldName, "ScadaDataSource");

        if (fieldName == DatabaseSourceConstants.ScadaDataSource_TimeStampFieldFieldName)
        {
          IField supportsHistoricalDataField = CurrentProject.DomainDataSet.FieldManager.SupportElementField(ModelScadaDataSourceConstants.ScadaDataSource_SupportsHistoricalDataFieldName, "ScadaDataSource");
          bool supportsHistoricalData = (bool)supportsHistoricalDataField.GetValue(DataSourceID);

          // A timestamp entry is ignored while historical data is currently off, so an unused
          // timestamp column never triggers the prompt.
          if (!supportsHistoricalData)
          {
            continue;
          }

          if (IsDifferent(field.FieldDataType, kvp.Value.State, field.GetValue(DataSourceID)))
          {
            valuesChanged = true;
          }
        }
        else
        {
          if (IsDifferent(field.FieldDataType, kvp.Value.State, field.GetValue(DataSourceID)))
          {
            valuesChanged = true;
          }
        }

        if (valuesChanged)
        {
          break;
        }
      }

      return valuesChanged;
    }

    /// <summary>
    /// Tests whether the before value and the after value of custom data type.
    /// </summary>
    bool IsDifferent(FieldDataType fieldDataType, object beforeValue, object afterValue)
    {
      switch (fieldDataType)
      {
        case FieldDataType.Text:
        case FieldDataType.FilePath:
          return (string)beforeValue != (string)afterValue;

        case FieldDataType.Boolean:
          return (bool)beforeValue != (bool)afterValue;
      }

      return false;
    }

    /// <summary>
    /// Uses a culture-sensitive comparison that ignores case, so "TimeStamp" matches "TIMESTAMP".
    /// Two nulls match, but null never matches an empty string.
    /// </summary>
    bool AreNamesMatching(string name1, string name2)
    {
      return (string.Compare(name1, name2, /*ignoreCase*/true) == 0);
    }

    #endregion

    #region Private Properties

    /// <summary>
    /// Null when the source adapter is not a database adapter, which IsDatasourceValid treats as
    /// invalid.
    /// </summary>
    IScadaDatabaseSourceAdapter ScadaDatabaseSource
    {
      get { return ScadaSource as IScadaDatabaseSourceAdapter; }
    }

    /// <summary>
    /// Field name to snapshot. It is null before Begin and whenever custom SQL statements are off.
    /// </summary>
    IDictionary<string, IMemento> Mementos { get; set; }

    #endregion
  }
}
