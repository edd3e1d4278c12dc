/*
 * Builds wrapped SCADA data sources from the settings stored on a SCADA data source support
 * element, and re-applies those settings to a wrapper that already exists.
 * NewWrappedScadaDataSource reads the source type, hands off to a per-type builder, then sets the
 * log label and the time tolerance. RefreshDatasource reloads the database settings (for database
 * sources only), the label and the tolerance on the given wrapper without replacing it. Every
 * value is read by field name from the ScadaDataSource support element manager, keyed by the
 * element ID. Database and OPC sources are always wrapped in a HistoricalScadaDataSource carrying
 * a start/end range; Citect sources get that wrapper only when flagged as historical.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.SCADA.Domain;
using Syrofen.Support.Units;

namespace Syrofen.SCADA.Domain.Application
{
  /// <summary>
  /// Class for creating instances of IWrappedDataSource.
  /// </summary>
  public static class WrappedScadaDataSourceFactory
  {
    /// <summary>
    /// Creates IWrappedDataSource instance.
    /// </summary>
    /// <param name="domainDataSet">DomainDataSet instance.</param>
    /// <param name="dataSourceId">SCADA data source modeling element ID.</param>
    /// <returns>The Wrapped SCADA data source instance.</returns>
    public static IWrappedDataSource NewWrappedScadaDataSource(IDomainDataSet domainDataSet, int dataSourceId)
    {
      // A missing dataset or an ID that does not exist in it yields null rather than an exception,
      // so callers must check the result.
      if (domainDataSet == null || !domainDataSet.Exists(dataSourceId))
      {
        return null;
      }

      // All settings for one data source live as fields on this manager; each field object is
      // shared across elements and read per ID with GetValue.
      ISupportElementManager scadaEM = domainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);

      IField ScadaDatasourceTypeField = scadaEM.SupportElementField("ScadaDatasourceType");
      // The label is read once up front because the database builder also needs it, and it is
      // assigned as the log label again after the switch.
      string sLabel = (string)scadaEM.ModelingElementField("Label").GetValue(dataSourceId);
      IWrappedDataSource scadaDatasource = null;

      switch ((ScadaDatasourceType)ScadaDatasourceTypeField.GetValue(dataSourceId))
      {
        // Citect builds either a plain WrappedDataSource or a historical wrapper, depending on the
        // SupportsHistoricalData flag.
        case ScadaDatasourceType.Citect:
          scadaDatasource = NewCitectDatasource(domainDataSet, dataSourceId);
          break;

        // The database branch always produces a historical wrapper and then fills in table,
        // column, connection and SQL settings through LoadDatabaseDatasource.
        case ScadaDatasourceType.Database:
          scadaDatasource = NewDatabaseDatasource(domainDataSet, dataSourceId, sLabel);
          break;

        // Historical and real-time OPC differ only in the factory used; both end up in a
        // HistoricalScadaDataSource with the stored date range.
        case ScadaDatasourceType.OPCHistorical:
          scadaDatasource = NewHOPCDatasource(domainDataSet, dataSourceId);
          break;

        case ScadaDatasourceType.OPCRealTime:
          scadaDatasource = NewOPCDatasource(domainDataSet, dataSourceId);
          break;

      }      
      
      scadaDatasource.DataSource.LogLabel = sLabel;

      // The working unit is set to seconds before LoadTimeTolerance runs, so the double it reads
      // is a number of seconds that can be converted straight to an int.
      IUnitizedField timeToleranceField = scadaEM.SupportElementField("ScadaDataSource_TimeTolerance") as IUnitizedField;
      timeToleranceField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

      LoadTimeTolerance(dataSourceId, scadaDatasource, timeToleranceField);

      return scadaDatasource;
    }

    /// <summary>
    /// Updates an existing wrapper in place after its stored settings have changed. It returns
    /// quietly on a null dataset, a null wrapper or an unknown ID.
    /// </summary>
    public static void RefreshDatasource(IDomainDataSet domainDataSet, int dataSourceId, IWrappedDataSource dataSource)
    {
      if (domainDataSet == null || dataSource == null || !domainDataSet.Exists(dataSourceId))
      {
        return;
      }

      ISupportElementManager scadaEM = domainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);


      IField ScadaDatasourceTypeField = scadaEM.SupportElementField("ScadaDatasourceType");
      ScadaDatasourceType datasourceType = (ScadaDatasourceType)ScadaDatasourceTypeField.GetValue(dataSourceId);

      // Only database sources have their connection details re-read here; the Citect and OPC
      // builders pass their connection values to factories at creation time, so they are not
      // reloaded by this method.
      if (datasourceType == ScadaDatasourceType.Database)
      {
        LoadDatabaseDatasource(domainDataSet, dataSourceId, dataSource);
      }

      // The label and the time tolerance are refreshed for every source type.
      IField labelField = scadaEM.ModelingElementField("Label");
      dataSource.DataSource.LogLabel = (string)labelField.GetValue(dataSourceId);


      IUnitizedField timeToleranceField = scadaEM.SupportElementField("ScadaDataSource_TimeTolerance") as IUnitizedField;
      timeToleranceField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

      LoadTimeTolerance(dataSourceId, dataSource, timeToleranceField);
    }

    /// <summary>
    /// Convert.ToInt32 rounds half to even, so 2.5 s becomes 2 and 3.5 s becomes 4. A negative
    /// result such as -30 is turned into 30, and a warning is logged.
    /// </summary>
    private static void LoadTimeTolerance(int dataSourceId, IWrappedDataSource dataSource, IUnitizedField timeToleranceField)
    {

      try
      {
        dataSource.DataSource.TimeToleranceInSeconds = Convert.ToInt32(timeToleranceField.GetDoubleValue(dataSourceId));
        if (dataSource.DataSource.TimeToleranceInSeconds < 0)
        {
          dataSource.DataSource.TimeToleranceInSeconds = Convert.ToInt32(Math.Abs(dataSource.DataSource.TimeToleranceInSeconds));
          EventLogger.Instance.LogEvent( TextManager.Current["WrappedScadaDataSourceFactory_TimeToleranceInSeconds_Negative"], false );
        }
      }
      catch (Exception exRealTime)
      {

        // Any failure, such as Convert.ToInt32 overflowing on a value beyond the int range, leaves
        // the largest possible tolerance in place and logs both a message and the exception.
        dataSource.DataSource.TimeToleranceInSeconds = Int32.MaxValue;

        EventLogger.Instance.LogEvent( TextManager.Current["WrappedScadaDataSourceFactory_TimeToleranceInSeconds_Error"], false );
        EventLogger.Instance.LogEvent( exRealTime.Message, true, true, exRealTime );
      }
    }

    /// <summary>
    /// Reads the remote-server, authentication, historical and sample-period settings and passes
    /// them to the Citect factory. The default of 60 seconds is always replaced by the stored field
    /// value.
    /// </summary>
    private static IWrappedDataSource NewCitectDatasource(IDomainDataSet domainDataSet, int dataSourceId)
    {
      string citectServer = string.Empty;
      string citectUser = string.Empty;
      string citectPassword = string.Empty;

      bool isRemote = false;
      bool isAuthenticationRequired = false;

      bool isHistorical = false;

      double samplePeriodInSeconds = 60;

      ISupportElementManager scadaEM = domainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);

      IField isRemoteField = scadaEM.SupportElementField("CitectType_IsRemoteServer");
      IField citectServerField = scadaEM.SupportElementField("CitectType_IsRemoteServer_ServerName");

      IField isAuthenticationRequiredField = scadaEM.SupportElementField("CitectType_IsAuthenticationRequired");
      IField citectUserField = scadaEM.SupportElementField("CitectType_IsAuthenticationRequired_UserName");
      IField citectPasswordField = scadaEM.SupportElementField("CitectType_IsAuthenticationRequired_Password");

      IField isHistoricalField = scadaEM.SupportElementField("ScadaDataSource_SupportsHistoricalData");
      IUnitizedField samplePeriodField = scadaEM.SupportElementField("CitectType_SamplePeriod") as IUnitizedField;
      // Setting the working unit to seconds makes GetDoubleValue return seconds; Convert.ToInt32
      // then rounds the value, so 59.6 becomes 60.
      samplePeriodField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

      isRemote = (bool)isRemoteField.GetValue(dataSourceId);
      citectServer = (string)citectServerField.GetValue(dataSourceId);

      isAuthenticationRequired = (bool)isAuthenticationRequiredField.GetValue(dataSourceId);
      citectUser = (string)citectUserField.GetValue(dataSourceId);
      citectPassword = (string)citectPasswordField.GetValue(dataSourceId);

      isHistorical = (bool)isHistoricalField.GetValue(dataSourceId);
      samplePeriodInSeconds = samplePeriodField.GetDoubleValue(dataSourceId);

      IWrappedDataSource wrappedDataSource = null;
      IDataSource citectDataSource = ScadaFactory.NewCitectDataSource(isRemote, citectServer, isAuthenticationRequired, 
                                                                       citectUser, citectPassword, Convert.ToInt32(samplePeriodInSeconds), isHistorical);

      // The same historical flag is given to the factory and also decides the wrapper type, so the
      // two always agree.
      if (isHistorical)
      {
        wrappedDataSource = NewHistoricalScadaDatasource(domainDataSet, dataSourceId, citectDataSource);
      }
      else
      {
        wrappedDataSource = new WrappedDataSource(domainDataSet, dataSourceId, citectDataSource);
      }

      return wrappedDataSource;
    }

    /// <summary>
    /// Resolves the file path first, creates the database source, wraps it with the historical date
    /// range, and only then loads the table, column and SQL settings onto the wrapped object.
    /// </summary>
    private static IWrappedDataSource NewDatabaseDatasource(IDomainDataSet domainDataSet, int dataSourceId, string dataSourceLabel)
    {
      ISupportElementManager scadaEM = domainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);
      IField dataSourceTypeField = scadaEM.SupportElementField("DatabaseDatasourceType");
      IField sourceFormatField = scadaEM.SupportElementField("SourceFormat");
      IField dataSourcePathField = scadaEM.SupportElementField("DatabaseType_DatasourcePath");
      IField pwPersistObjectField = scadaEM.SupportElementField("DatabaseType_ProjectWisePersistenceSerializeString");

      DatabaseDataSourceType dataSourceType = (DatabaseDataSourceType)dataSourceTypeField.GetValue(dataSourceId);
      DatabaseDataSourceFormat sourceFormat = (DatabaseDataSourceFormat)sourceFormatField.GetValue(dataSourceId);

      string dataSourcePath = (string)dataSourcePathField.GetValue(dataSourceId);
      string pwPersistObjectStr = (string)pwPersistObjectField.GetValue(dataSourceId);

      // When a serialized file-proxy string is stored, the path of its up-to-date local copy
      // replaces the stored path.
      dataSourcePath = EnsureModelUpTodate(dataSourcePath, pwPersistObjectStr);

      DatabaseDataSource databaseDataSource = ScadaFactory.NewDatabaseDataSource(dataSourceType, sourceFormat, dataSourcePath) as DatabaseDataSource;
      databaseDataSource.LogLabel = dataSourceLabel;

      IField isHistoricalField = scadaEM.SupportElementField("ScadaDataSource_SupportsHistoricalData");

      IWrappedDataSource wrappedDataSource = NewHistoricalScadaDatasource(domainDataSet, dataSourceId, databaseDataSource);

      LoadDatabaseDatasource(domainDataSet, dataSourceId, wrappedDataSource);

      return wrappedDataSource;
    }

    /// <summary>
    /// Returns the stored path unchanged when no serialized string exists. Otherwise it tries the
    /// proxy's local file name. If CreateProjectWiseFileProxy returns null, reading LocalFileName
    /// throws, and the catch falls back to the stored path.
    /// </summary>
    private static string EnsureModelUpTodate(string dataSourcePath, string pwSerialize)
    {
      string returnPath = dataSourcePath;

      if (string.IsNullOrEmpty(pwSerialize))
      {
        return returnPath;
      }

      try
      {
        returnPath = CreateProjectWiseFileProxy(pwSerialize, false).LocalFileName;
      }
      catch
      {
        returnPath = dataSourcePath;
      }

      return returnPath;
    }

    /// <summary>
    /// Deserializes a file proxy, sets whether it shows errors, and asks it to bring its local file
    /// up to date. Any exception is swallowed and null is returned, so the caller has to handle a
    /// null proxy.
    /// </summary>
    private static Syrofen.ProjectWiseFacade.IFileProxy CreateProjectWiseFileProxy(string projectWiseSerializeString, bool showErrors)
    {
      try
      {
        Syrofen.ProjectWiseFacade.IFileProxy fileProxy = Syrofen.ProjectWiseFacade.FileProxyFactory.CreateAndDeserialize(projectWiseSerializeString, false, true);
        if (fileProxy != null)
        {
          fileProxy.ShouldHandleAndShowErrors = showErrors;
          fileProxy.EnsureFileIsUpToDate();
        }

        return fileProxy;
      }
      catch { }

      return null;
    }

    /// <summary>
    /// Builds each boundary from two fields: year, month and day from the date field, and hour,
    /// minute and second from the time field. The other parts of each field, including
    /// milliseconds, are ignored.
    /// </summary>
    private static IWrappedDataSource NewHistoricalScadaDatasource(IDomainDataSet domainDataSet, int dataSourceId, IDataSource dataSource)
    {
      ISupportElementManager scadaEM = domainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);
      IField startDateField = scadaEM.SupportElementField("ScadaDataSource_HistoricalStartDate");
      IField endDateField = scadaEM.SupportElementField("ScadaDataSource_HistoricalEndDate");
      IField startTimeField = scadaEM.SupportElementField("ScadaDataSource_HistoricalStartTime");
      IField endTimeField = scadaEM.SupportElementField("ScadaDataSource_HistoricalEndTime");

      DateTime startDate = (DateTime)startDateField.GetValue(dataSourceId);
      DateTime endDate = (DateTime)endDateField.GetValue(dataSourceId);
      DateTime startTime = (DateTime)startTimeField.GetValue(dataSourceId);
      DateTime endTime = (DateTime)endTimeField.GetValue(dataSourceId);

      DateTime startDateTime = new DateTime(startDate.Year, startDate.Month, startDate.Day, startTime.Hour, startTime.Minute, startTime.Second);
      DateTime endsDateTime = new DateTime(endDate.Year, endDate.Month, endDate.Day, endTime.Hour, endTime.Minute, endTime.Second);

      return new HistoricalScadaDataSource(domainDataSet, dataSourceId, dataSource, startDateTime, endsDateTime);
    }

    /// <summary>
    /// Passes the stored computer name to the HOPC factory only when UseLocalMachine is true;
    /// otherwise it passes an empty string, and the result gets the historical wrapper.
    /// </summary>
    private static IWrappedDataSource NewHOPCDatasource(IDomainDataSet domainDataSet, int dataSourceId)
    {
      ISupportElementManager scadaEM = domainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);
      IField useLocalMachineField = scadaEM.SupportElementField("UseLocalMachine");
      IField computerNameField = scadaEM.SupportElementField("OPCDatasource_ComputerName");
      IField serverField = scadaEM.SupportElementField("OPCDatasource_Server");

      bool isUseLocalMachine = (bool)useLocalMachineField.GetValue(dataSourceId);
      string computerName = (string)computerNameField.GetValue(dataSourceId);
      string server = (string)serverField.GetValue(dataSourceId);

      // just in case...
      if (!isUseLocalMachine)
      {
        computerName = string.Empty;
      }

      IDataSource datasource = Syrofen.SCADA.Domain.HOPC.HOPCScadaFactory.NewHOPCDataSource(computerName, server);

      return NewHistoricalScadaDatasource(domainDataSet, dataSourceId, datasource);
    }

    /// <summary>
    /// Uses the same computer-name rule as the HOPC builder, calls the OPC factory with true as its
    /// third argument, and also wraps the result with the historical range.
    /// </summary>
    private static IWrappedDataSource NewOPCDatasource(IDomainDataSet domainDataSet, int dataSourceId)
    {
      ISupportElementManager scadaEM = domainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);
      IField useLocalMachineField = scadaEM.SupportElementField("UseLocalMachine");
      IField computerNameField = scadaEM.SupportElementField("OPCDatasource_ComputerName");
      IField serverField = scadaEM.SupportElementField("OPCDatasource_Server");

      bool isUseLocalMachine = (bool)useLocalMachineField.GetValue(dataSourceId);
      string computerName = (string)computerNameField.GetValue(dataSourceId);
      string server = (string)serverField.GetValue(dataSourceId);

      // just in case...
      if (!isUseLocalMachine)
      {
        computerName = string.Empty;
      }

      IDataSource datasource = Syrofen.SCADA.Domain.OPC.OPCScadaFactory.NewOPCDataSource(computerName, server, true);

      return NewHistoricalScadaDatasource(domainDataSet, dataSourceId, datasource);
    }


    /// <summary>
    /// Shared by creation and refresh. It requires a wrapper whose DataSource is a
    /// DatabaseDataSource; when the source is historical, the wrapper itself must also be a
    /// HistoricalScadaDataSource for the casts below to work.
    /// </summary>
    private static void LoadDatabaseDatasource(IDomainDataSet domainDataSet, int dataSourceId, IWrappedDataSource dataSource)
    {
      ISupportElementManager scadaEM = domainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);

      IField connectionStringField = scadaEM.SupportElementField("DatabaseType_ConnectionString");
      IField dateTimeSqlPrefixField = scadaEM.SupportElementField("DatabaseType_DateTimeSQLPrefix");
      IField dateTimeSqlSuffixField = scadaEM.SupportElementField("DatabaseType_DateTimeSQLSuffix");
      IField fieldNameSqlPrefixField = scadaEM.SupportElementField("DatabaseType_FieldNameSQLPrefix");
      IField fieldNameSqlSuffixField = scadaEM.SupportElementField("DatabaseType_FieldNameSQLSuffix");

      IField tableNameField = scadaEM.SupportElementField("ScadaDataSource_TableName");
      IField signalNameField = scadaEM.SupportElementField("ScadaDataSource_SignalNameField");
      IField valueField = scadaEM.SupportElementField("ScadaDataSource_ValueField");
      IField timestampField = scadaEM.SupportElementField("ScadaDataSource_TimeStampField");
      IField questionableField = scadaEM.SupportElementField("ScadaDataSource_QuestionableField");
      IField isHistoricalField = scadaEM.SupportElementField("ScadaDataSource_SupportsHistoricalData");

      string connectionString = (string)connectionStringField.GetValue(dataSourceId);
      string dateTimeSqlPrefix = (string)dateTimeSqlPrefixField.GetValue(dataSourceId);
      string dateTimeSqlSuffix = (string)dateTimeSqlSuffixField.GetValue(dataSourceId);
      string fieldNameSqlPrefix = (string)fieldNameSqlPrefixField.GetValue(dataSourceId);
      string fieldNameSqlSuffix = (string)fieldNameSqlSuffixField.GetValue(dataSourceId);

      DatabaseDataSource db = dataSource.DataSource as DatabaseDataSource;

      // The table and column names are overwritten every time, even with empty values.
      db.TableName = (string)tableNameField.GetValue(dataSourceId);
      db.SignalNameField = (string)signalNameField.GetValue(dataSourceId);
			db.SignalValueField = (string)valueField.GetValue(dataSourceId);
			db.SignalDateTimeField = (string)timestampField.GetValue(dataSourceId);
			db.SignalQuestionableField = (string)questionableField.GetValue(dataSourceId);

      // For backward compatibility need to check if NULL or Empty
			if (!String.IsNullOrEmpty(dateTimeSqlPrefix))
			{
				db.Connection.DateTimeSQLPrefix = dateTimeSqlPrefix;
			}

			if (!String.IsNullOrEmpty(dateTimeSqlSuffix))
			{
				db.Connection.DateTimeSQLSuffix = dateTimeSqlSuffix;
			}

			if (!String.IsNullOrEmpty(fieldNameSqlPrefix))
			{
				db.Connection.FieldNameSQLPrefix = fieldNameSqlPrefix;
			}

			if (!String.IsNullOrEmpty(fieldNameSqlSuffix))
			{
				db.Connection.FieldNameSQLSuffix = fieldNameSqlSuffix;
			}

      // As with the SQL prefixes and suffixes, an empty stored connection string leaves the
      // connection's current value untouched instead of clearing it.
      if (!string.IsNullOrEmpty(connectionString))
      {
        db.Connection.ConnectionString = connectionString;
      }

      bool isHistorical = (bool)isHistoricalField.GetValue(dataSourceId);

      // The date range is rebuilt the same way as in NewHistoricalScadaDatasource, so a refresh
      // picks up edited start and end dates.
      if (isHistorical)
      {
        IField startDateField = scadaEM.SupportElementField("ScadaDataSource_HistoricalStartDate");
        IField endDateField = scadaEM.SupportElementField("ScadaDataSource_HistoricalEndDate");
        IField startTimeField = scadaEM.SupportElementField("ScadaDataSource_HistoricalStartTime");
        IField endTimeField = scadaEM.SupportElementField("ScadaDataSource_HistoricalEndTime");

        DateTime startDate = (DateTime)startDateField.GetValue(dataSourceId);
        DateTime endDate = (DateTime)endDateField.GetValue(dataSourceId);
        DateTime startTime = (DateTime)startTimeField.GetValue(dataSourceId);
        DateTime endTime = (DateTime)endTimeField.GetValue(dataSourceId);

        DateTime startDateTime = new DateTime(startDate.Year, startDate.Month, startDate.Day, startTime.Hour, startTime.Minute, startTime.Second);
        DateTime endsDateTime = new DateTime(endDate.Year, endDate.Month, endDate.Day, endTime.Hour, endTime.Minute, endTime.Second);

        ((HistoricalScadaDataSource)dataSource).StartDateTime = startDateTime;
        ((HistoricalScadaDataSource)dataSource).EndDateTime = endsDateTime;
      }


      bool customSQLType = false;

      // Dataset types that lack the customize flag are treated as having no custom SQL, so the
      // stored statements are cleared below.
      IModelingElementType paramType = domainDataSet.DomainDataSetType().SupportElementType("ScadaDataSource");
      if (paramType.FieldTypeExists("Database_CustomizeSQLStatements"))
      {
        IField customSqlField = scadaEM.SupportElementField("Database_CustomizeSQLStatements");
        customSQLType = (bool)customSqlField.GetValue(dataSourceId);
      }

      if (customSQLType)
      {
        IField AvailableSignalsSqlField = scadaEM.SupportElementField("Database_AvailableSignalsSQLStatement");
        IField customSqlHistoricalOverviewField = scadaEM.SupportElementField("Database_HistoricalOVPR");
        IField customSqlHistoricalMultipleView = scadaEM.SupportElementField("Database_HistoricalMVPR");
        IField customDatetimeRangeField = scadaEM.SupportElementField("Database_DateTimeRangeSQLStatement");
        IField customSqlRealtimeOverviewField = scadaEM.SupportElementField("Database_RealtimeOVPR");
        IField customSqlRealtimeMultipleView = scadaEM.SupportElementField("Database_RealtimeMVPR");

        // A SourceFormat of 0 selects the OVPR statements; any other value selects the MVPR ones.
        bool bOVPR_Type = ((int)scadaEM.SupportElementField("SourceFormat").GetValue(dataSourceId) == 0);

        db.AvailableSignalsSelectStatement = (string)AvailableSignalsSqlField.GetValue(dataSourceId);

        if (isHistorical)
        {
          if (bOVPR_Type)
          {
            db.HistoricalSelectStatement = (string)customSqlHistoricalOverviewField.GetValue(dataSourceId);
          }
          else
          {
            db.HistoricalSelectStatement = (string)customSqlHistoricalMultipleView.GetValue(dataSourceId);
          }

          db.HistoricalDateTimeRangeSelectStatement = (string)customDatetimeRangeField.GetValue(dataSourceId);
          // CustomizedSQLStatement mirrors whichever select statement was just chosen, historical
          // here and real-time in the other branch.
          db.CustomizedSQLStatement = db.HistoricalSelectStatement;

        }
        else
        {
          if (bOVPR_Type)
          {
            db.RealtimeSelectStatement = (string)customSqlRealtimeOverviewField.GetValue(dataSourceId);
          }
          else
          {
            db.RealtimeSelectStatement = (string)customSqlRealtimeMultipleView.GetValue(dataSourceId);
          }

          db.CustomizedSQLStatement = db.RealtimeSelectStatement;

        }
      }
      else
      {
        // Clearing every statement matters because RefreshDatasource reuses the same object;
        // otherwise custom SQL from a time when customization was on would stay active.
        db.CustomizedSQLStatement = string.Empty;

        db.AvailableSignalsSelectStatement = string.Empty;
        db.HistoricalSelectStatement = string.Empty;
        db.HistoricalDateTimeRangeSelectStatement = string.Empty;
        db.RealtimeSelectStatement = string.Empty;
      }

    }
  }
}
