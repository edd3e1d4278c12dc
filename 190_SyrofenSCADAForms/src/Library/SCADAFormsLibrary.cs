/*
 * Static helpers that connect the SCADA data model to its forms. They mark which SCADA data source
 * kinds and database subtypes a model uses, and read scenario calculation options to get chart
 * time defaults. They apply an edited signal set as one undoable change, and pick tree node models
 * and forms by data source type. They also open file or connection dialogs that yield a file proxy
 * and a connection string. The public feature-tracking entry reaches the private helpers only
 * after reducing types to distinct values, and the culture-independent date helpers share
 * DateTime.MaxValue as the marker for a value that could not be parsed.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Support.Library;
using System.Data;
using System.Globalization;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.LicensingFacade;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Domain.Application;
using Syrofen.SCADA.Forms.Domain.Signals;
using Syrofen.SCADA.Forms.Forms.Connections;
using Syrofen.SCADA.Forms.Forms.Datasources;
using Syrofen.SCADA.Forms.EditorModel;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Microsoft.Data.ConnectionUI;
using Syrofen.Framework.Adapting;
using Syrofen.SCADA.Forms.EditorModel.Datasources;
using Syrofen.SCADA.Forms.Application.Datasources;

namespace Syrofen.SCADA.Forms.Library
{
  /// <summary>
  /// Holds no state; every member is static and works only on the managers, fields and dialogs
  /// passed in or created inside it.
  /// </summary>
  public static class SCADAFormsLibrary
  {

    #region SCADA Datasource Feature Tracking

    /// <summary>
    /// Walks from elements with an active topology, to their signal IDs, to the data sources of
    /// those signals, to the data source types and database subtypes. Each distinct type found gets
    /// one feature-tracking mark.
    /// </summary>
    public static void FeatureTrackSCADADatasource(ILicensedFeatureSet licensedFeatureSet, IDomainDataSet domainDataSet)
    {
      IDomainElementManager dataSourceManager = domainDataSet.DomainElementManager((int)DomainElementType.ScadaElementManager);
      // An empty element manager means no SCADA setup exists, so nothing is tracked and no fields
      // are looked up.
      if(dataSourceManager.Count == 0)
        return;

      IField activeTopologyField = dataSourceManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

      FilterContextCollection filterContext = new FilterContextCollection();
      filterContext.Add(activeTopologyField, ComparisonOperator.EqualTo, true);

      // The selection is disposed when the using block ends, so all later work that depends on
      // active elements happens inside it.
      using (IHmIDDelayedCollection dataSourceIds = dataSourceManager.SelectElementIDs(new SortContextCollection(), filterContext))
      {
        if (dataSourceIds.Count > 0)
        {
          IField historicalSignalIdsField = dataSourceManager.DomainElementField("Scada_SignalHistorical", "Scada");
          IField realtimeSignalIdsField = dataSourceManager.DomainElementField("Scada_SignalRealtime", "Scada");

          // GetUniqueValues works over the whole field, not over the selected IDs, so the
          // selection count only decides whether tracking happens at all.
          int[] historicalSignals = (int[])((IDomainField)historicalSignalIdsField).GetUniqueValues();
          int[] realtimeSignals = (int[])((IDomainField)realtimeSignalIdsField).GetUniqueValues();
          HmIDCollection activeSignalsIds = new HmIDCollection();
          activeSignalsIds.AddRange(historicalSignals);
          activeSignalsIds.AddRange(realtimeSignals);
          // A zero entry in the signal fields is not looked up as a signal and is taken out before
          // the existence check.
          if (activeSignalsIds.Contains(0))
            activeSignalsIds.Remove(0);

          ISupportElementManager signalManager = domainDataSet.SupportElementManager((int)SupportElementType.ScadaSignal);
          // Walks backwards so that RemoveAt does not shift elements that are still unchecked. For
          // example, with three IDs, removing index 2 leaves indexes 0 and 1 where they were.
          for (int i = activeSignalsIds.Count - 1; i >= 0; --i)
          {
            if (!signalManager.Exists(activeSignalsIds[i]))
              activeSignalsIds.RemoveAt(i);
          }

          IField signalDatasourceIdField = signalManager.SupportElementField("ScadaSignal_ScadaDatasourceID");
          // Maps each remaining signal ID to the ID of its data source; the enumerator below reads
          // only the values.
          IHmIDToObjectDictionary dictDataSources = (IHmIDToObjectDictionary)signalDatasourceIdField.GetValues(activeSignalsIds);

          IHmIDToObjectDictionaryEnumerator dictDataSourcesEnumerator = dictDataSources.GetEnumerator();
          ISupportElementManager scadaManager = domainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);
          HmIDCollection scadaIds = new HmIDCollection(dictDataSources.Count);
          while (dictDataSourcesEnumerator.MoveNext())
          {
            int datasourceId = (int)dictDataSourcesEnumerator.Value;
            // Data source IDs that no longer exist are skipped, and the Contains check keeps each
            // ID once even when several signals share a data source.
            if(scadaManager.Exists(datasourceId) && !scadaIds.Contains(datasourceId))
              scadaIds.Add(datasourceId);
          }

          if (scadaIds.Count > 0)
          {
            filterContext = new FilterContextCollection();
            // IdsToFilter limits the database-type selection below to the data sources found from
            // signals, not every data source in the model.
            filterContext.IdsToFilter = scadaIds;
            IField datasourceTypeField = scadaManager.SupportElementField("ScadaDatasourceType");
            IHmIDToObjectDictionary typeDictionary = datasourceTypeField.GetValues(scadaIds) as IHmIDToObjectDictionary;
            // Types are reduced to distinct values here, and FeatureTrackSCADADatasourceTypes
            // reduces them again before marking.
            int[] types = GetUniqueScadaDataSourceTypes(typeDictionary);
            FeatureTrackSCADADatasourceTypes(licensedFeatureSet, types);

            // Adds the type condition to the same filter, so the selection returns only the used
            // data sources whose type is Database.
            filterContext.Add(datasourceTypeField, ComparisonOperator.EqualTo, ((int)ScadaDatasourceType.Database));
            using (IHmIDDelayedCollection databaseDatasourceIds = scadaManager.SelectElementIDs(new SortContextCollection(), filterContext))
            {
              if (databaseDatasourceIds.Count > 0)
              {
                // now feature track the subtypes for the datasource.
                IField datasourceSubTypeField = scadaManager.SupportElementField("DatabaseDatasourceType");
                filterContext = new FilterContextCollection();
                // The delayed selection is cast to HmIDCollection, and a new collection built from
                // it is what GetValues receives.
                HmIDCollection idCollection = new HmIDCollection((HmIDCollection)databaseDatasourceIds);
                IHmIDToObjectDictionary dataSubTypesDict = (IHmIDToObjectDictionary)datasourceSubTypeField.GetValues(idCollection);
                dictDataSourcesEnumerator = dataSubTypesDict.GetEnumerator();
                IList<DatabaseDataSourceType> types2 = new List<DatabaseDataSourceType>();
                while (dictDataSourcesEnumerator.MoveNext())
                {
                  DatabaseDataSourceType type = (DatabaseDataSourceType)dictDataSourcesEnumerator.Value;
                  // A list keeps each database subtype once, so every subtype gets at most one
                  // mark, however many data sources share it.
                  if (!types2.Contains(type))
                    types2.Add(type);
                }

                for (int count = 0; count < types2.Count; ++count)
                  FeatureTrackDatabaseDataSourceType(licensedFeatureSet, types2[count]);
              }
            }
          }
        }
      }
    }

    #endregion

    #region SCADA Charting Functions

    /// <summary>
    /// These product IDs select the EpaNetEngine calculation option keys. All other products use
    /// the IxsalioProductEngine keys.
    /// </summary>
    public static bool GetIsWaterProduct(IApplicationDescription applicationDescription)
    {
      // Only the three listed product IDs count as water products; any other product falls through
      // to false.
      ProductId productId = applicationDescription.ProductId;
      return (productId == ProductId.Bentley_WaterCAD || productId == ProductId.Bentley_WaterGEMS || productId == ProductId.Bentley_HAMMER);
    }

    //Get date time defaults from the given scenario
    public static DateTime GetDefaultHistoricalDateTime(IDomainDataSet domainDataSet, IApplicationDescription applicationDescription, int scenarioId)
    {
      // Reads the scenario given by the caller, not the active one as
      // GetCalculationDurationInSeconds does.
      IScenario scenario = domainDataSet.ScenarioManager.Element(scenarioId) as IScenario;

      string engineName = String.Empty;
      string analysisStartTimeKey = String.Empty;
      string baseDateKey = String.Empty;
      // The engine name and both option keys must come from the same branch, because each key is
      // looked up in that engine's calculation options manager.
      if (GetIsWaterProduct(applicationDescription))
      {
        engineName = "EpaNetEngine";
        analysisStartTimeKey = "EpaNetEngine_AnalysisStartTime";
        baseDateKey = "EpaNetEngine_BaseDate";
      }
      else
      {
        engineName = "IxsalioProductEngine";
        analysisStartTimeKey = "AnalysisStartTime";
        baseDateKey = "BaseDate";
      }

      ICalculationOptionsManager manager = domainDataSet.ScenarioManager.CalculationOptionsManager(engineName);
      int calcOptionId = scenario.CalculationOptionsID(engineName);
      IField analysisStartTimeField = manager.CalculationOptionsField(analysisStartTimeKey);
      IField baseDateField = manager.CalculationOptionsField(baseDateKey);

      DateTime startTime = (DateTime)analysisStartTimeField.GetValue(calcOptionId);
      DateTime baseDate = (DateTime)baseDateField.GetValue(calcOptionId);

      // Takes year, month and day from the base date, and hour, minute and second from the
      // analysis start time. Any milliseconds and the start time's own date are dropped.
      return new DateTime(baseDate.Year, baseDate.Month, baseDate.Day, startTime.Hour, startTime.Minute, startTime.Second);
    }

    public static int GetCalculationDurationInSeconds(IDomainDataSet domainDataSet, IApplicationDescription applicationDescription)
    {
      // Always reads the active scenario; no scenario ID parameter is taken.
      IScenario scenario = domainDataSet.ScenarioManager.Element(domainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;

      string engineName = String.Empty;
      // The duration key is the same for both engines; only the engine name changes with the
      // product.
      string analysisDurationKey = "EpsType_Duration";

      if (GetIsWaterProduct(applicationDescription))
        engineName = "EpaNetEngine";
      else
        engineName = "IxsalioProductEngine";

      ICalculationOptionsManager manager = domainDataSet.ScenarioManager.CalculationOptionsManager(engineName);
      int calcOptionId = scenario.CalculationOptionsID(engineName);
      IField analysisDurationField = manager.CalculationOptionsField(analysisDurationKey);

      object duration = analysisDurationField.GetValue(calcOptionId);

      // The value is returned exactly as stored in the field, converted to int; a fractional
      // stored value is rounded by Convert.ToInt32.
      return Convert.ToInt32(duration);
    }

    #endregion

    #region SCADA Selected Signals Options Dialog

    /// <summary>
    /// Removes the saved signals of the source manager and adds the new signals of the destination manager,
    /// as one undoable action.
    /// </summary>
    public static void AddSelectedSignals(IDomainProject project, int dataSourceID, UndoManager undoManager, SignalElementManager sourceManager, SignalElementManager destinationManager, SupportElementEventChannel eventChannel)
    {
      // The label, data source and user label fields are fetched once, before any action, so the
      // add callbacks below can write through them later.
      ISupportElementManager signalManager = project.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaSignal);

      IEditField signalLabelField = signalManager.ModelingElementField("Label") as IEditField;
      IEditField dataSourceIDField = signalManager.SupportElementField("ScadaSignal_ScadaDatasourceID") as IEditField;
      IEditField userLabelField = signalManager.SupportElementField("ScadaSignal_SignalLabel") as IEditField;

      //Determines the changes we've made in the dialog.
      CompositeUndoableAction compositeAction = undoManager.NewCompositeUndoableAction(TextManager.Current["ScadaSignalAddRemove_CreateSignals"]);

      //build up list of id's to remove signals.
      HmIDCollection idsToRemove = new HmIDCollection(sourceManager.Count);
      for (int removeIndex = 0; removeIndex < sourceManager.Count; ++removeIndex)
      {
        // Elements() is called again on every loop pass, and its items are cast to SignalElement.
        SignalElement signal = (SignalElement)sourceManager.Elements()[removeIndex];
        //Kind of a clunky workaround. When SignalElements persist across multiple manager's they 
        //   can have one manager think they exist while the other doesn't. This ensures we delete
        //   the signal from the manager that thinks it's there, but isn't.
        if (signal.Id > 0 && signalManager.Exists(signal.Id))
          idsToRemove.Add(signal.Id);

      }

      // Skipping the remove action when nothing qualifies avoids recording an empty step in the
      // composite.
      if (idsToRemove.Count > 0)
      {
        //You can actually have signals with id's greater than zero and unsaved
        UndoableDomainElementRemoveAction action = new UndoableDomainElementRemoveAction((int)SupportElementType.ScadaSignal, signalManager, eventChannel, project, idsToRemove);

        // Removal runs before any add, so new signals are created only after the old stored ones
        // are gone.
        action.DoAction(compositeAction);
      }

      //add signals
      for (int index = 0; index < destinationManager.Count; ++index)
      {
        SignalElement signal = (SignalElement)destinationManager.Elements()[index];
        // Only signals with ID 0 are created; a destination signal with any other ID gets no add
        // action here.
        if (signal.Id == 0)
        {
          // The signal variable is declared inside the loop body, so each callback captures its
          // own element. UpdateId gives that element the new ID, and then the two label fields and
          // the data source field are set for it.
          UndoableDomainElementAddAction addAction = new UndoableDomainElementAddAction((int)SupportElementType.ScadaSignal, signalManager, eventChannel, project, delegate(int id)
          {
            signal.UpdateId(id); 
            signalLabelField.SetValue(id, signal.SignalLabel);
            userLabelField.SetValue(id, signal.SignalLabel);
            dataSourceIDField.SetValue(id, dataSourceID);
          });

          addAction.DoAction(compositeAction);
        }
      }

      // The composite is registered with the undo manager only after all of its removes and adds
      // are done.
      undoManager.AddAction(compositeAction);
    }
    #endregion

    #region SCADA Datasource functions
    public static bool IsSourceAvailable(IScadaSourceAdapter source)
    {
      // Reports whether the adapter's connection is valid; the adapter does the work.
      return source.IsConnectionValid();
    }

    public static DataTable NewEmptyDataTable(IScadaSourceAdapter scadaSource)
    {
      // The table's columns come from the adapter, not from this library.
      return scadaSource.NewEmptyDataTable();
    }

    public static void LoadDatabaseDatasource(ISupportElementManager dataSourceManager, IScadaSourceAdapter scadaDatabaseSource, int dataSourceID)
    {
      // nothing to do here.

    }

    /// <summary>
    /// Maps a tree node type to its node model; all four data source kinds get the same id, parent
    /// and tree model arguments.
    /// </summary>
    public static ITreeNodeModel NewDatasourceTreeNodeModel(ScadaTreeNodeType nodeType, int id, TreeNodeModelBaseEx parent, ScadaTreeModel treeModel)
    {
      switch (nodeType)
      {
        case ScadaTreeNodeType.Database:
          return new ScadaDatabaseDatasourceTreeNodeModel(id, parent, treeModel);
        case ScadaTreeNodeType.Citect:
          return new ScadaCitectDatasourceTreeNodeModel(id, parent, treeModel);
        case ScadaTreeNodeType.OPCHistorical:
          return new ScadaOpcHDADatasourceTreeNodeModel(id, parent, treeModel);
        case ScadaTreeNodeType.OPCRealtime:
          return new ScadaOpcDADatasourceTreeNodeModel(id, parent, treeModel);
      }
      // Any node type not listed gets null, so callers must handle a missing node.
      return null; // Unknown type
    }

    #endregion

    #region SCADA Database Datasource Functions
    /// <summary>
    /// True only for the file-based Access and Excel types listed; connection types such as ODBC,
    /// OLE DB, SQL and Oracle return false.
    /// </summary>
    public static bool CanDisplayFilenameOnly(DatabaseDataSourceType dataSourceType)
    {
      switch (dataSourceType)
      {
        case DatabaseDataSourceType.Access20:
        case DatabaseDataSourceType.Access30:
        case DatabaseDataSourceType.Access40:
        case DatabaseDataSourceType.Access120:
        case DatabaseDataSourceType.Excel120:
        case DatabaseDataSourceType.Excel40:
        case DatabaseDataSourceType.Excel30:
        case DatabaseDataSourceType.Excel50:
        case DatabaseDataSourceType.Excel80:
          return true;
        default:
          break;
      }
      return false;
    }

    /// <summary>
    /// File-based types open a file picker and leave connectionString empty. Connection types open
    /// the data connection dialog, which fills connectionString on OK.
    /// </summary>
    public static IFileProxy BrowseDataSource(DatabaseDataSourceType dataSourceType, out string connectionString)
    {

      connectionString = string.Empty;

      switch (dataSourceType)
      {
        case DatabaseDataSourceType.Access20:
          // Each filter string follows the OpenFileDialog format of a description, a pipe, then
          // the file pattern.
          return ShowOpenFileDialog("Access 2.0 (*.mdb) |*.mdb");
        case DatabaseDataSourceType.Access30:
          return ShowOpenFileDialog("Access 97/7.0 (3.0)|*.mdb");
        case DatabaseDataSourceType.Access40:
          return ShowOpenFileDialog("Access 2003/2002/2000 (4.0) (*.mdb)|*.mdb");
        case DatabaseDataSourceType.Access120:
          return ShowOpenFileDialog("Access 2007/2010 (12.0) (*.accdb)|*.accdb");
        case DatabaseDataSourceType.Excel120:  // XLSX – The newer format
          return ShowOpenFileDialog("Excel 2007/2010 (12.0)|*.xlsx");
        case DatabaseDataSourceType.Excel30:
          return ShowOpenFileDialog("Excel 3.0 |*.xls");
        case DatabaseDataSourceType.Excel40:
          return ShowOpenFileDialog("Excel 4.0|*.xls");
        case DatabaseDataSourceType.Excel50:
          return ShowOpenFileDialog("Excel 95 (5.0)|*.xls");
        case DatabaseDataSourceType.Excel80:
          return ShowOpenFileDialog("Excel 2003/XP/2000/97 (8.0)|*.xls");
        case DatabaseDataSourceType.OdbcConnection:
          return ShowDataConnectionDialog(DatabaseDataSourceType.OdbcConnection, out connectionString);
        case DatabaseDataSourceType.OleDbConnection:
        // Oracle shares the OLE DB case, so the dialog is configured as OLE DB for both.
        case DatabaseDataSourceType.OracleConnection:
          return ShowDataConnectionDialog(DatabaseDataSourceType.OleDbConnection, out connectionString);
        case DatabaseDataSourceType.SqlConnection:
          return ShowDataConnectionDialog(DatabaseDataSourceType.SqlConnection, out connectionString);
        default:
          // Other types get an empty LocalFileProxy rather than null.
          return new LocalFileProxy(); //V1 know we have local files.
      }
    }

    public static IFileProxy CreateProjectWiseFileProxy(string projectWiseSerializeString, bool showErrors)
    {
      IFileProxy proxy = null;
      try
      {
        // Any exception from creating, deserializing or updating the proxy is caught, and the
        // method then returns null.
        proxy = FileProxyFactory.CreateAndDeserialize(projectWiseSerializeString, false, true);
        if(proxy != null)
        {
          // The error handling flag is set before EnsureFileIsUpToDate, so that call already uses
          // the caller's choice.
          proxy.ShouldHandleAndShowErrors = showErrors;
          proxy.EnsureFileIsUpToDate();
        }
        return proxy;
      }
      catch
      {}
      return null;
    }
    #endregion

    #region Scada datasource forms
    /// <summary>
    /// Realtime and historical OPC share one form class; any type not listed returns null.
    /// </summary>
    public static ScadaDataSourceFormBase NewScadaDatasourceForm(ScadaDatasourceType datasourceType, ScadaDatasourceFormModelBase formModel)
    {
      switch (datasourceType)
      {
        case ScadaDatasourceType.Database:
          return new ScadaDatabaseDatasourceForm(formModel);
        case ScadaDatasourceType.Citect:
          return new ScadaCitectDatasourceForm(formModel);
        case ScadaDatasourceType.OPCRealTime:
        case ScadaDatasourceType.OPCHistorical:
          return new ScadaOpcDatasourceForm(formModel);
        default:
          break;
      }
      return null;
    }

    #endregion

    #region Scada connection factory functions.
    /// <summary>
    /// Two connections count as the same when both are non-null and have the same runtime type; no
    /// property of either connection is compared.
    /// </summary>
    public static bool AreSameConnections(IDatabaseDataSourceConnection connection1, IDatabaseDataSourceConnection connection2)
    {
      if (connection1 == null  || connection2 == null)
        return false;

      if (connection1.GetType() != connection2.GetType())
        return false;

      return true;
    }
    #endregion

    #region Helper functions
    /// <summary>
    /// Builds a fresh SignalElementManager that holds the stored signals of one data source. Each
    /// signal is keyed by its element ID and named by its user label.
    /// </summary>
    public static SignalElementManager LoadSelectedSignals(IDomainDataSet domainDataSet, int dataSourceID)
    {
      SignalElementManager manager = new SignalElementManager();

      ISupportElementManager signalManager = domainDataSet.SupportElementManager((int)SupportElementType.ScadaSignal);
      FilterContextCollection filterContext = new Syrofen.Support.Support.FilterContextCollection();
      IField dataSourceIDField = signalManager.SupportElementField("ScadaSignal_ScadaDatasourceID");
      IField userLabelField = signalManager.SupportElementField("ScadaSignal_SignalLabel");
      IField signalLabelField = signalManager.ModelingElementField("Label");
      // Only signals whose data source ID equals dataSourceID are selected.
      filterContext.Add(dataSourceIDField, ComparisonOperator.EqualTo, dataSourceID);

      SortContextCollection sortContext = new Syrofen.Support.Support.SortContextCollection();

      // The selection is ordered by the modeling Label field, while the names placed in the
      // manager come from the separate user label field.
      sortContext.Add(signalLabelField, Syrofen.Support.Support.SortOrder.Ascending);

      HmIDCollection idCollection = null;
      IHmIDToObjectDictionary idToValueDictionary = null;
      try
      {
        // The result is cast to HmIDCollection, and only its values reach the dictionary below.
        idCollection = (HmIDCollection)signalManager.SelectElementIDs(sortContext, filterContext);

        idToValueDictionary = (IHmIDToObjectDictionary)userLabelField.GetValues(idCollection);
      }
      finally
      {
        // The ID collection is disposed even when GetValues throws; the dictionary read from it is
        // used after disposal.
        DisposeLibrary.SafeDispose(ref idCollection);
      }

      IHmIDToObjectDictionaryEnumerator enumerator = idToValueDictionary.GetEnumerator();

      while (enumerator.MoveNext())
      {
        // Int32Key supplies the stored element ID, so each SignalElement here has a nonzero ID
        // when the stored IDs are nonzero.
        manager.Add(new SignalElement(enumerator.Int32Key, (string)enumerator.Value));
      }

      return manager;
    }


    #endregion

    #region Private file/ database helper functions
    /// <summary>
    /// Returns the chosen file's proxy on OK and null on cancel. ShowDataConnectionDialog instead
    /// returns an empty LocalFileProxy on cancel.
    /// </summary>
    private static IFileProxy ShowOpenFileDialog(string filter)
    {
      OpenFileWrapper openFileDialog = new OpenFileWrapper();
      // Both checks make the dialog reject a file or folder that does not exist before OK is
      // accepted.
      openFileDialog.CheckFileExists = true;
      openFileDialog.CheckPathExists = true;
      openFileDialog.DefaultExt = string.Empty; // We do not want to assume what type of extension the file Has.
      openFileDialog.Filter = filter;
      openFileDialog.ShowReadOnly = false;
      openFileDialog.Title = TextManager.Current["SCADAConnectOpen"];

      IFileProxy proxy = null;
      if(openFileDialog.ShowPrompt(null, false) == DialogResult.OK) // We are handling all messages to the user.
        proxy = openFileDialog.FileProxy;
      else
        proxy = null;

      return proxy;      

    }

    private static IFileProxy ShowDataConnectionDialog(DatabaseDataSourceType datasourceType, out string connectionString)
    {
      // The configuration sets up the dialog for the requested type before the dialog is shown.
      DataConnectionDialog dialog = new DataConnectionDialog();
      DataConnectionConfiguration configuration = new DataConnectionConfiguration();
      configuration.LoadConfiguration(dialog, datasourceType);
      DataConnectionDialog.Show(dialog);
      string filePath = null;
      connectionString = string.Empty;

      // On cancel, connectionString stays empty and filePath stays null, which leads to an empty
      // LocalFileProxy below.
      if (dialog.DialogResult == DialogResult.OK)
      {
        connectionString = dialog.ConnectionString;
        // Splits the connection string into key=value tokens on semicolons; filePath is
        // overwritten by every matching token, so the last match wins.
        string[] connectionStringArray = dialog.ConnectionString.Split(new char[]{';'});
        foreach (string connectionStringToken in connectionStringArray)
        {          
          if (datasourceType == DatabaseDataSourceType.OdbcConnection)
          {
            // Contains is case-sensitive, so only tokens holding "Dsn" or "filedsn" as spelled
            // match. ODBC also falls back to a "Data Source" token.
            if (connectionStringToken.Contains("Dsn") || connectionStringToken.Contains("filedsn"))
            {
              // Takes the text after the first equals sign. For example, "Data Source=pump.mdb"
              // gives "pump.mdb", and a token without '=' is used whole.
              string[] dsnStringArray = connectionStringToken.Split(new char[] { '=' });
              if (dsnStringArray != null)
                if (dsnStringArray.Length > 1)
                  filePath = dsnStringArray[1];
                else
                  filePath = dsnStringArray[0];
            }
            else if ( connectionStringToken.Contains("Data Source"))
            {
              string[] dataSourceStringArray = connectionStringToken.Split(new char[] { '=' });
              if (dataSourceStringArray != null)
                if (dataSourceStringArray.Length > 1)
                  filePath = dataSourceStringArray[1];
                else
                  filePath = dataSourceStringArray[0];
            }
          }
          else
          {
            // Non-ODBC types look only for the "Data Source" token.
            if (connectionStringToken.Contains("Data Source"))
            {
              string[] dataSourceStringArray = connectionStringToken.Split(new char[] { '=' });
              if (dataSourceStringArray != null)
                if (dataSourceStringArray.Length > 1)
                  filePath = dataSourceStringArray[1];
                else
                  filePath = dataSourceStringArray[0];
            }
          }
        }
      }
      // A path found in the connection string becomes a LocalFileProxy for that path; otherwise an
      // empty LocalFileProxy is returned.
      if(!string.IsNullOrEmpty(filePath))
        return new LocalFileProxy(filePath, true);
      else
        return new LocalFileProxy();
    }
    #endregion

    #region Common Cross platform functions
    /// <summary>
    /// Formats double, decimal, int and DateTime with the invariant culture. For example, 1.5
    /// becomes "1.5" even where the comma is the decimal separator.
    /// </summary>
    public static string GetCultureIndependentStringRepresentation(object rowItem)
    {
      Type type = rowItem.GetType();
      // Decimal is converted to double before formatting, so decimals beyond double precision are
      // rounded.
      if (type == typeof(double) || type == typeof(decimal))
        return Convert.ToDouble(rowItem).ToString(CultureInfo.InvariantCulture);
      else if (type == typeof(int))
        return ((int)rowItem).ToString(CultureInfo.InvariantCulture);
      else if (type == typeof(DateTime))
        return ((DateTime)rowItem).ToString(CultureInfo.InvariantCulture);
      // Any other type, float included, uses its own ToString with the current culture; a null
      // rowItem throws at GetType above.
      return rowItem.ToString();
    }

    /// <summary>
    /// Parses the invariant text from GetCultureIndependentStringRepresentation back into a
    /// DateTime. Any failure, a null rowItem included, returns DateTime.MaxValue.
    /// </summary>
    public static DateTime GetCultureIndependentDateTime(object rowItem)
    {
      // MaxValue is the marker CheckIfValidDate treats as invalid, so the two methods are used
      // together.
      DateTime dateTime = DateTime.MaxValue;
      try
      {
        dateTime = DateTime.Parse(GetCultureIndependentStringRepresentation(rowItem), CultureInfo.InvariantCulture);
      }
      catch
      {
      }

      return dateTime;
    }

    public static bool CheckIfValidDate(DateTime dateTime)
    {
      // Only DateTime.MaxValue counts as invalid; every earlier value, MinValue included, is
      // accepted.
      int compare = DateTime.Compare(dateTime, System.DateTime.MaxValue);
      //Compare returns 0 for equal, 1 for greater than, -1 for less than
      if (compare == 0)
        return false;
      return true;
    }

    /// <summary>
    /// Accepts "true" or "false" in any letter case. Other text is read as an invariant-culture
    /// number: zero gives false and any other value gives true.
    /// </summary>
    public static bool ConvertToBoolean(string sourceValue)
    {
      try
      {
        return bool.Parse(sourceValue);
      }
      catch (Exception)
      {
        //This indicates either string is 1/0, or can't be parsed
        //An exception would be thrown either way.
        int value = Convert.ToInt32(float.Parse(sourceValue, CultureInfo.InvariantCulture));
        if (value == 0)
          return false;
        else
          return true;
      }
    }
    #endregion
    
    #region SCADA Feature Tracking Helpers
    /// <summary>
    /// Each database subtype maps to its own tracking mark; a subtype not listed marks nothing.
    /// </summary>
    private static void FeatureTrackDatabaseDataSourceType(ILicensedFeatureSet licensedFeatureSet, DatabaseDataSourceType databaseDataSourceType)
    {
      switch (databaseDataSourceType)
      {
        case DatabaseDataSourceType.Excel30:
          licensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.SCADASignalDatabase_Excel30);
          break;

        case DatabaseDataSourceType.Excel40:
          licensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.SCADASignalDatabase_Excel40);
          break;

        case DatabaseDataSourceType.Excel50:
          licensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.SCADASignalDatabase_Excel50);
          break;

        case DatabaseDataSourceType.Excel80:
          licensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.SCADASignalDatabase_Excel80);
          break;

        case DatabaseDataSourceType.Excel120:
          licensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.SCADASignalDatabase_Excel120);
          break;

        case DatabaseDataSourceType.Access20:
          licensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.SCADASignalDatabase_Access20);
          break;

        case DatabaseDataSourceType.Access30:
          licensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.SCADASignalDatabase_Access30);
          break;

        case DatabaseDataSourceType.Access40:
          licensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.SCADASignalDatabase_Access40);
          break;

        case DatabaseDataSourceType.Access120:
          licensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.SCADASignalDatabase_Access120);
          break;

        case DatabaseDataSourceType.OdbcConnection:
          licensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.SCADASignalDatabase_ODBC);
          break;

        case DatabaseDataSourceType.OleDbConnection:
          licensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.SCADASignalDatabase_OleDB);
          break;

        case DatabaseDataSourceType.SqlConnection:
          licensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.SCADASignalDatabase_SQLServer);
          break;

        case DatabaseDataSourceType.OracleConnection:
          licensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.SCADASignalDatabase_Oracle);
          break;
      }
    }

    private static void FeatureTrackSCADADatasourceTypes(ILicensedFeatureSet licensedFeatureSet, int[] scadaDataSourceTypes)
    {
      // The dictionary serves only as a set, with each type stored as both key and value, so a
      // type repeated in the array is marked once.
      Dictionary<int, int> PresentTypes = new Dictionary<int, int>();
      for (int i = 0; i < scadaDataSourceTypes.Length; ++i)
      {
        if (!PresentTypes.ContainsKey(scadaDataSourceTypes[i]))
          PresentTypes.Add(scadaDataSourceTypes[i], scadaDataSourceTypes[i]);        
      }
      foreach ( KeyValuePair<int, int> keyValuePair in PresentTypes)
        FeatureTrackSCADADataSourceType(licensedFeatureSet, (ScadaDatasourceType) keyValuePair.Key);    //Feature track each unique type
    }
    /// <summary>
    /// Marks one of the four SCADA data source kinds; any other type marks nothing.
    /// </summary>
    private static void FeatureTrackSCADADataSourceType(ILicensedFeatureSet licensedFeatureSet, ScadaDatasourceType scadaDatasourceType)
    {
      switch (scadaDatasourceType)
      {
        case ScadaDatasourceType.Citect:
          licensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.SCADASignalDataSource_Citec);
          break;

        case ScadaDatasourceType.Database:
          licensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.SCADASignalDataSource_Database);
          break;

        case ScadaDatasourceType.OPCHistorical:
          licensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.SCADASignalDataSource_OPCHistorical);
          break;

        case ScadaDatasourceType.OPCRealTime:
          licensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.SCADASignalDataSource_OPCRealTime);
          break;
      }
    }

    /// <summary>
    /// Collects the distinct data source type values from the ID-to-type dictionary. Contains scans
    /// the collection, so each value is checked against all types kept so far.
    /// </summary>
    private static int[] GetUniqueScadaDataSourceTypes(IHmIDToObjectDictionary scadaDataSourceTypes)
    {
      HmIDCollection uniqueTypes = new HmIDCollection(scadaDataSourceTypes.Count);
      IHmIDToObjectDictionaryEnumerator enumerator = scadaDataSourceTypes.GetEnumerator();
      while (enumerator.MoveNext())
      {
        int dataSourceType = (int)enumerator.Value;
        if (!uniqueTypes.Contains(dataSourceType))
          uniqueTypes.Add(dataSourceType);
      }
      return uniqueTypes.ToArray();
    }
    #endregion
  }
}
