using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.SCADA.Domain.Application.Resources;
using Syrofen.Support.User;


namespace Syrofen.SCADA.Domain.Application
{
  /// <summary>
  /// Class that caches SCADA data and makes it available across models.
  /// </summary>
  /// <remarks>
  /// Relies on a static license context object being set by an implementor.  The
  /// implementing application must construct an ISCADALicensingContext object,
  /// instantiate it with all supported SCADA features and then set this static property.
  /// </remarks>
  public class ScadaAdapter : IScadaAdapter, IDisposable
  {
    /// <summary>
    /// Create a Scada adapter.
    /// </summary>
    /// <param name="domainDataSet"></param>
    public ScadaAdapter(IDomainDataSet domainDataSet)
    {
      // The adapter keeps a reference to the data set and reads signal and data source elements
      // from it on demand. No data source is opened until a signal or data source is first
      // requested.
      m_domainDataSet = domainDataSet;
    }

    #region IDisposable Members

    /// <summary>
    /// Call this explicitly. The finalizer reports when any cached data source is still present, so
    /// closing here and then suppressing finalization is what avoids that report.
    /// </summary>
    public void Dispose()
    {
      // Disposes every cached data source and sets the dictionary to null. AvailableDataSources
      // then creates a new empty one if it is used again.
      CloseDataSources();
      System.GC.SuppressFinalize(this);
    }

    #endregion

    /// <summary>
    /// Destructor.
    /// </summary>
    ~ScadaAdapter()
    {
      // An adapter that never opened a source, or whose sources were all closed, finalizes
      // quietly.
      if (null == m_dataSources || 0 == m_dataSources.Count)
        return;

      System.Diagnostics.Debug.WriteLine(@"DataSources were not explicitly closed.");
    }

    #region Class Properties

    /// <summary>
    /// Sets a static license context of the implementing application.  This must be 
    /// performed by an implementor before any calls are made to SCADA data.  If not set, 
    /// an Exception will be thrown when accessing SCADA data.
    /// </summary>
    /// <remarks>
    /// Early SCADA read operations prepopulate the cache with extra data so that it is
    /// calculation-ready.  This mechanism will likely be replaced at some point, but in 
    /// an attempt to control where SCADA gets invoked now, we should all this object to 
    /// enforce this.
    /// </remarks>
    public static ISCADALicensingContext SCADALicensingContext
    {
      get { return m_scadaLicensingContext; }
      set
      {
        // Only the first non-null context is kept. Later assignments are ignored, so the context
        // stays fixed for the app domain once set.
        if (m_scadaLicensingContext == null)
        {
          m_scadaLicensingContext = value;
          // log that license context has been set, before SCADA calls can be made
          EventLogger.Instance.LogEvent(TextManager.Current["scadaLicenseContextSet", new string[] { SCADALicensingContext.ContextSourceLabel }], false);
        }
      }
    }

    #endregion

    public void CloseScadaDataSources()
    {
      // Closes every data source element defined in the data set. Ids that were never opened are
      // skipped by CloseScadaDataSource.
      HmIDCollection ids = DomainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource).ElementIDs();

      for (int i = 0; i < ids.Count; i++)
      {
        CloseScadaDataSource(ids[i]);
      }
    }

    /// <summary>
    /// Returns the Wrapped SCADA Data Source which associated with the specified ID.
    /// The data source is opened if it has not been previously opened.
    /// </summary>
    /// <param name="scadaDataSourceId">Database ID of a SCADA data source element.</param>
    /// <param name="messageHandler">A <see cref="IMessageHandler"/> that can handle user messages. May be Null.</param>
    /// <returns>Opened WrappedDataSource.  
    /// If the data source has a bad connection (when connection cannot be opened) the returned wrapped data source will not have an active connection.
    /// If the data source is null, the returned value was null.</returns>
    public IWrappedDataSource GetOrCreateAndOpenScadaDataSource(int scadaDataSourceId, IMessageHandler messageHandler)
    {
      // The wrapped source is cached even when its connection later fails to open. Callers must
      // check Connection.IsOpen rather than rely on a non-null result.
      IWrappedDataSource wrappedScadaDataSource = GetScadaDataSource(scadaDataSourceId);
      if (wrappedScadaDataSource == null)
      {
        return null;
      }

      var dataSource = wrappedScadaDataSource.DataSource;
      var testResult = dataSource.Connection.ValidateConnection(messageHandler);
      switch (testResult)
      {
        case TestConnectionResult.ConnectionOK:
          // Open is called on every request that validates. A cached source therefore goes through
          // validation again each time it is fetched.
          dataSource.Connection.Open();
          return wrappedScadaDataSource;

        // A credential mismatch gives the application one chance to supply a new source file path.
        // The wrapper is returned whether or not that succeeds.
        case TestConnectionResult.ConnectionSourceFileInvalid:
          if (TryResolveMissingConnectionSourceFile((IDatabaseDataSourceConnection)dataSource.Connection))
          {
            dataSource.Connection.Open();
          }
          return wrappedScadaDataSource;
      }

      // Other test results return the wrapper with its connection left closed.
      return wrappedScadaDataSource;
    }

    public void CloseScadaDataSource(int scadaDataSourceId)
    {
      IWrappedDataSource currentScadaDataSource;
      // Ids that were never opened are ignored, so closing twice does nothing.
      if (!AvailableDataSources.TryGetValue(scadaDataSourceId, out currentScadaDataSource))
      {
        return;
      }

      // remove mapped signals using ScadaDataSource
      IWrappedDataSource scadaDataSource = currentScadaDataSource;

      // Mapped signals that point at this source are removed first, so later lookups rebuild them
      // against a freshly opened source instead of a disposed one. ToList copies the keys because
      // the dictionary cannot be changed while it is being enumerated.
      List<int> keysToDelete = MappedSignals
        .Where(pair => pair.Value.WrappedScadaDataSource == scadaDataSource)
        .Select(pair => pair.Key)
        .ToList();

      foreach (int key in keysToDelete)
      {
        MappedSignals.Remove(key);
      }

      AvailableDataSources.Remove(scadaDataSourceId);

      // close connection to the data source
      if (currentScadaDataSource != null && currentScadaDataSource.DataSource != null)
      {
        currentScadaDataSource.DataSource.Dispose();
      }
    }

    /// <summary>
    /// Gets the time stamp of a signal value for a specific time.
    /// </summary>
    public DateTime GetSignalTimeStamp(int signalId, DateTime referenceDateTime)
    {
      return GetOrCreateMappedSignal(signalId).GetValue(referenceDateTime).TimeStamp;
    }

    /// <summary>
    /// Gets the quality property of a signal value for a specific time.
    /// </summary>
    public bool GetSignalIsGoodQuality(int signalId, DateTime referenceDateTime)
    {
      return GetOrCreateMappedSignal(signalId).GetValue(referenceDateTime).GetIsGoodQuality();
    }

    /// <summary>
    /// Gets the value property of a signal value for a specific time.
    /// </summary>
    public double GetSignalValue(int signalId, DateTime referenceDateTime)
    {
      return GetOrCreateMappedSignal(signalId).GetValue(referenceDateTime).Value;
    }

    /// <summary>
    /// Read a value from SCADA and transform it if needed.
    /// </summary>
    public double GetSignalValue(int signalId, ScadaValueType scadaValueType, DateTime referenceDateTime)
    {
      // Creating the mapped signal also runs the license check and may give an unavailable or
      // unlicensed placeholder signal.
      var mappedSignal = GetOrCreateMappedSignal(signalId);

      var signalValue = mappedSignal.GetValue(referenceDateTime);

      // With no data source, or with no transformer for this value type (Normal always has none),
      // the raw value is returned unchanged.
      if (mappedSignal.WrappedScadaDataSource == null)
      {
        return signalValue.Value;
      }

      var transformer = mappedSignal.WrappedScadaDataSource.GetSignalValueTransformer(scadaValueType);
      if (transformer == null)
      {
        return signalValue.Value;
      }

      var transformedSignalValue = transformer.GetValue(signalValue);
      // A transformation error is logged, but the transformer's output is still returned.
      if (transformer.IsTransformationError)
      {
        mappedSignal.WrappedScadaDataSource.LogSignalTransformationError(mappedSignal.SignalName, signalValue);
      }
      return transformedSignalValue;
    }

    /// <summary>
    /// Gets the values for all dates. DateTimes must be ordered ascending.
    /// </summary>
    public double[] GetSignalValues(int signalId, DateTime[] orderedDateTimes)
    {
      int n = orderedDateTimes.Length;

      var values = new double[n];

      // An empty input gives an empty array without touching the signal or the license.
      if (n == 0)
      {
        return values;
      }

      // The whole range is read in one call, from the first to the last time. The iterator then
      // steps forward through it, which is why the times must be in ascending order.
      DateTime fromDate = orderedDateTimes[0];
      DateTime toDate = orderedDateTimes[n - 1];

      var signalValues = new SignalValueIterator(GetOrCreateMappedSignal(signalId).GetValues(fromDate, toDate));
      for (int i = 0; i < n; i++)
      {
        signalValues.MoveNext(orderedDateTimes[i]);
        values[i] = signalValues.Current.Value;
      }

      return values;
    }

    /// <summary>
    /// Gets the values for all dates. DateTimes must be ordered ascending.
    /// </summary>
    public double[] GetSignalValues(int signalId, ScadaValueType scadaValueType, DateTime[] orderedDateTimes)
    {
      int n = orderedDateTimes.Length;
      var values = new double[n];
      if (n == 0) { return values; }
      DateTime fromDate = orderedDateTimes[0];
      DateTime toDate = orderedDateTimes[n - 1];

      var mappedSignal = GetOrCreateMappedSignal(signalId);

      IEnumerable<ISignalValue> signalValues = mappedSignal.GetValues(fromDate, toDate);

      ISignalValueTransformer transformer = null;
      if (mappedSignal.WrappedScadaDataSource != null)
      {
        transformer = mappedSignal.WrappedScadaDataSource.GetSignalValueTransformer(scadaValueType);
      }

      // The raw value is written first and then replaced by the transformed value when a
      // transformer exists.
      var iterator = new SignalValueIterator(signalValues);
      for (int i = 0; i < n; i++)
      {
        iterator.MoveNext(orderedDateTimes[i]);
        values[i] = iterator.Current.Value;
        if (transformer != null)
        {
          values[i] = transformer.GetValue(iterator.Current);
          if (transformer.IsTransformationError)
          {
            mappedSignal.WrappedScadaDataSource.LogSignalTransformationError(mappedSignal.SignalName, iterator.Current);
          }
        }
      }

      return values;
    }

    /// <summary>
    /// Reads multiple signal quantities of a specific time stamp to allow for more efficient batch reading from SCADA.
    /// </summary>
    public double[] GetSignalValues(int[] signalIds, ScadaValueType[] scadaValueTypes, DateTime referenceDateTime)
    {
      // Signals are gathered first and read together at one time. signalIds and scadaValueTypes
      // must be the same length, matched by index.
      var batchReader = new MappedSignalBatchReader();

      var length = signalIds.Length;
      for (int i = 0; i < length; i++)
      {
        var signalId = signalIds[i];
        var valueType = scadaValueTypes[i];

        var mappedSignal = GetOrCreateMappedSignal(signalId);

        batchReader.Add(mappedSignal, valueType);
      }

      return batchReader.GetSignalValues(referenceDateTime);
    }

    /// <summary>
    /// Returns ordered SignalValue objects between the start and end times.
    /// </summary>
    /// <remarks>
    /// Gets the from date and to date for a specified signal.
    /// </remarks>
    public IEnumerable<ISignalValue> GetSignalValues(int signalId, DateTime startDateTime, DateTime endDateTime)
    {
      return GetOrCreateMappedSignal(signalId).GetValues(startDateTime, endDateTime);
    }

    public List<ITransformedSignalValue> GetSignalValues(int signalId, ScadaValueType scadaValueType, DateTime startDateTime, DateTime endDateTime)
    {
      var mappedSignal = GetOrCreateMappedSignal(signalId);
      // Unavailable signals give an empty list. Unlicensed signals still go through the read
      // below.
      if (mappedSignal is UnavailableMappedSignal)
      {
        return new List<ITransformedSignalValue>(0);
      }

      var mappedSignalValues = mappedSignal.GetValues(startDateTime, endDateTime);

      // An initial capacity of 20 only sizes the list ahead of time; the list grows as needed.
      var result = new List<ITransformedSignalValue>(20);

      ISignalValueTransformer transformer = null;
      if (mappedSignal.WrappedScadaDataSource != null)
      {
        transformer = mappedSignal.WrappedScadaDataSource.GetSignalValueTransformer(scadaValueType);
      }

      // A missing transformer is logged once per call, and the raw values are passed through as
      // transformed values.
      if (transformer == null)
      {
        mappedSignal.WrappedScadaDataSource.LogMissingTransformatorWarning(mappedSignal.SignalName, scadaValueType);
      }

      foreach (var mappedSignalValue in mappedSignalValues)
      {
        if (transformer != null)
        {
          var transformedValue = transformer.GetValue(mappedSignalValue);

          if (transformer.IsTransformationError)
          {
            mappedSignal.WrappedScadaDataSource.LogSignalTransformationError(mappedSignal.SignalName, mappedSignalValue);
          }

          var transformedSignalValue = new TransformedSignalValue(mappedSignalValue, transformedValue);
          result.Add(transformedSignalValue);
        }
        else
        {
          result.Add(new TransformedSignalValue(mappedSignalValue, mappedSignalValue.Value));
        }
      }
      return result;
    }


    /// <summary>
    /// Returns the value quality of a SCADA signal at a specific time.
    /// </summary>
    public SignalValueQuality GetSignalValueQuality(int signalId, DateTime referenceDateTime)
    {
      return GetOrCreateMappedSignal(signalId).GetValue(referenceDateTime).Quality;
    }

    /// <summary>
    /// Gets the value quality of a SCADA signal at a specific time for all times in the collection.
    /// </summary>
    public SignalValueQuality[] GetSignalValueQualities(int signalId, DateTime[] orderedDateTimes)
    {
      // Same ascending-range read as GetSignalValues, but the qualities are collected instead of
      // the values.
      int n = orderedDateTimes.Length;

      var qualities = new SignalValueQuality[n];

      if (n == 0)
      {
        return qualities;
      }

      DateTime fromDate = orderedDateTimes[0];
      DateTime toDate = orderedDateTimes[n - 1];

      var signalValues = new SignalValueIterator(GetOrCreateMappedSignal(signalId).GetValues(fromDate, toDate));
      for (int i = 0; i < n; i++)
      {
        signalValues.MoveNext(orderedDateTimes[i]);
        qualities[i] = signalValues.Current.Quality;
      }

      return qualities;
    }

    /// <summary>
    /// Reads multiple signal quantities of a specific time stamp to allow for more efficient batch reading from SCADA.
    /// </summary>
    /// <param name="signalIds">Database IDs of sensor signals.</param>
    /// <param name="referenceDateTime">Date and time window for reading SCADA data.</param>
    /// <remarks>
    /// This method will fail when multiple signal ids are for the same sensor.  Right now it's assuming that there will be unique sensor id's.
    /// </remarks>
    public SignalValueQuality[] GetSignalValueQualities(int[] signalIds, DateTime referenceDateTime)
    {
      var batchReader = new MappedSignalBatchReader();

      foreach (var signalId in signalIds)
      {
        var mappedSignal = GetOrCreateMappedSignal(signalId);
        // Quality is read with the Normal value type, so no transformation is involved.
        batchReader.Add(mappedSignal, ScadaValueType.Normal);
      }

      return batchReader.GetSignalValueQualities(referenceDateTime);
    }

    /// <summary>
    /// Determines whether or not the SCADA data source exposes Questionable data.
    /// </summary>
    public bool IsQuestionableAvailable(int signalId)
    {
      // Unavailable signals built with a null source have no data source, and report false.
      var wrappedScadaDataSource = GetOrCreateMappedSignal(signalId).WrappedScadaDataSource;
      if (wrappedScadaDataSource == null)
      {
        return false;
      }
      return wrappedScadaDataSource.DataSource.IsQuestionableAvailable;
    }

    #region internal and private methods

    internal void UpdateHistoricalDateTimeRangeForDataSources()
    {
      if (m_dataSources == null)
      {
        return;
      }
      foreach (var dataSource in m_dataSources.Values)
      {
        // Only sources derived from DataSourceBase refresh their historical range; other
        // implementations are skipped.
        if (dataSource != null && dataSource.DataSource.Connection != null)
        {
          if (dataSource.DataSource is DataSourceBase)
          {
            ((DataSourceBase)dataSource.DataSource).UpdateHistoricalDateTimeRange();
          }
        }
      }
    }

    /// <summary>
    /// Cleans cache out of SCADA data sources objects that need to be disposed.
    /// </summary>
    private void CloseDataSources()
    {
      if (m_dataSources == null)
      {
        return;
      }
      foreach (var dataSource in m_dataSources.Values)
      {
        if (dataSource != null && dataSource.DataSource != null)
        {
          dataSource.DataSource.Dispose();
        }
      }
      m_dataSources = null;
    }

    /// <summary>
    /// Read a SCADA data source just once, and store it in a cached data structure.
    /// </summary>
    /// <param name="dataSourceId"></param>
    /// <remarks>
    /// This create a SCADA DataSource object that is not connected to an active data source.
    /// Upon its return its connection is not yet open.
    /// </remarks>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="")]
    private IWrappedDataSource NewWrappedScadaDataSource(int dataSourceId)
    {
      return WrappedScadaDataSourceFactory.NewWrappedScadaDataSource(DomainDataSet, dataSourceId);
    }

    private IMappedSignal NewMappedSignal(int signalId)
    {
      ISupportElementManager ssEm = DomainDataSet.SupportElementManager((int)SupportElementType.ScadaSignal);

      // DataSource of each SCADA Signal.
      IField f_scadaDataSourceId = ssEm.SupportElementField("ScadaSignal_ScadaDatasourceID");

      // A signal with no data source id becomes an unavailable placeholder that holds no source.
      // That placeholder is what triggers the invalid-signal log entry in GetOrCreateMappedSignal.
      object value = f_scadaDataSourceId.GetValue(signalId);
      if (value == null)
      {
        return new UnavailableMappedSignal(null);
      }

      int dataSourceId = (int)value;
      // Opening the source here means the first read of any signal connects its data source.
      WrappedDataSource wrappedScadaDataSource = (WrappedDataSource)GetOrCreateAndOpenScadaDataSource(dataSourceId, null);
      if (wrappedScadaDataSource == null || !wrappedScadaDataSource.DataSource.Connection.IsOpen)
      {
        return new UnavailableMappedSignal(wrappedScadaDataSource);
      }

      // The count is taken before this signal is added. With a limit of 10 and 10 real signals
      // already mapped, the 11th becomes unlicensed.
      if (!IsSignalCountWithinLicense(GetCountForAvailableMappedSignals()))
      {
        return new UnlicensedMappedSignal(wrappedScadaDataSource);
      }

      // SCADA Signal Label in a particular data source (the signal name).
      IField f_scadaSignalLabel = ssEm.SupportElementField("ScadaSignal_SignalLabel");

      //Need user friendly signal name
      IField f_scadaSensorLabelSignalLabel = ssEm.ModelingElementField("Label");

      string signalLabel = f_scadaSignalLabel.GetValue(signalId) as string;
      string signalName = signalLabel;

      // The returned object is not kept.
      ScadaFactory.NewScadaSignal(wrappedScadaDataSource.DataSource.TableName, signalLabel);

      IMappedSignal mappedSignal = new MappedSignal(signalName, wrappedScadaDataSource);
      return mappedSignal;
    }

    private IMappedSignal GetOrCreateMappedSignal(int signalId)
    {
      // Bail out fast if license is not present.
      InitializeScadaLicense();

      IMappedSignal mappedSignal;
      // Every result, including placeholders, is cached by signal id. A failed or unlicensed
      // signal keeps returning that placeholder until its source is closed or the map is cleared.
      if (!MappedSignals.TryGetValue(signalId, out mappedSignal))
      {
        mappedSignal = NewMappedSignal(signalId);
        MappedSignals.Add(signalId, mappedSignal);

        if (mappedSignal.WrappedScadaDataSource == null && mappedSignal.GetType() == typeof(UnavailableMappedSignal))
        {
          EventLogger.Instance.LogEvent(TextManager.Current["scadaAdapter_InvalidSignal", new string[] { signalId.ToString() }], false);
        }
      }

      return mappedSignal;
    }

    private IWrappedDataSource GetScadaDataSource(int dataSourceId)
    {
      IWrappedDataSource scadaDataSource = null;
      // A new wrapper is cached before any connection attempt, so a failed open is not retried by
      // creating another one.
      if (!AvailableDataSources.TryGetValue(dataSourceId, out scadaDataSource))
      {
        scadaDataSource = NewWrappedScadaDataSource(dataSourceId);
        AvailableDataSources.Add(dataSourceId, scadaDataSource);
      }

      return scadaDataSource;
    }

    /// <summary>
    /// Show the file resolution dialog. If a new connection string is set return true else return false.
    /// </summary>
    /// <param name="dataSourceConnection"></param>
    private bool TryResolveMissingConnectionSourceFile(IDatabaseDataSourceConnection dataSourceConnection)
    {
      // Returns null when no handler is attached or the handler leaves the path unresolved.
      var newPath = ScadaApplication.NotifyResolveMissingConnectionSourceFile(this, dataSourceConnection.DataSourcePath);
      if (newPath == null)
      {
        return false;
      }
      dataSourceConnection.DataSourcePath = newPath;
      dataSourceConnection.RebuildConnectionString();

      // The new path counts as resolved only when the rebuilt connection validates.
      return dataSourceConnection.ValidateConnection(null) == TestConnectionResult.ConnectionOK;
    }

    /// <summary>
    /// The license state is static, so it is checked once per app domain and shared by every
    /// adapter instance.
    /// </summary>
    private void InitializeScadaLicense()
    {
      // return if we have already initializeded the license in the app domain
      if (LicenseInitialized)
      {
        return;
      }

      // check for NUnit process used by the Test Harness (UnitTestSetup.Instance.IsTestUnitRunning)
      if (TestUnitPermission.IsTestUnitRunning())
      {
        // Under the test runner the signal count is unlimited, and LicenseInitialized is set
        // without consulting any context.
        LicenseInitialized = true;
        LicensedSignalCount = int.MaxValue;  // license not initialized, allow ScadaModeling to proceed (unlimited)
        return;
      }

      // With no context set, nothing is marked initialized. The check is repeated on every signal
      // access until a context exists.
      if (SCADALicensingContext != null)
      {
        int value = SCADALicensingContext.LicensedFeatureSet.GetActiveLicense().Product.ID;
        //check for unlimited product
        if (value == 1244 || value == 1249)
        {
          LicenseInitialized = true;
          LicensedSignalCount = int.MaxValue;
          LogLicenseSize();
          return;
        }

        // The disabled message handler is passed only once. After the first refusal a null handler
        // is passed, so the user is not prompted again.
        if (LicenseFeatureModel.IsAnalysisEnabled((DisabledMessageDisplayed) ? null : SCADALicensingContext.MessageHandler))
        {
          LicensedSignalCount = LicenseFeatureModel.ModelSizeLimit;
          // -1 for unlimited
          if (LicensedSignalCount == -1)
            LicensedSignalCount = int.MaxValue;
          LogLicenseSize();
        }
        else
        {
          // if analysis is disabled, prevent use of SCADA engine
          DisabledMessageDisplayed = true;
          // A limit of zero makes every new signal unlicensed. IsSignalCountWithinLicense shows no
          // warning for zero.
          LicensedSignalCount = 0;
          EventLogger.Instance.LogEvent(TextManager.Current["noValidScadaLicense"], false);
        }

        // Clear the signal mapping if the license has been exceeded.
        int mappedSignalCount = GetCountForAvailableMappedSignals();
        // When the cache already holds more real signals than the license allows, the whole map is
        // cleared, placeholders included, so signals are rebuilt under the new limit.
        if (mappedSignalCount > LicensedSignalCount)
        {
          MappedSignals.Clear();
          EventLogger.Instance.LogEvent(TextManager.Current["scadaLicenseEnforcement", new string[] { mappedSignalCount.ToString(), LicensedSignalCount.ToString() }], false);
        }

        FeatureTrackSignalUsage();
        LicenseInitialized = true;
      }
    }

    private void LogLicenseSize()
    {
      if (LicensedSignalCount == int.MaxValue)
      {
        EventLogger.Instance.LogEvent(TextManager.Current["scadaLicenseUnlimited"], false);
      }
      else
      {
        EventLogger.Instance.LogEvent(TextManager.Current["scadaLicenseSize", new string[] { LicensedSignalCount.ToString() }], false);
      }
    }

    private bool IsSignalCountWithinLicense(int mappedSignalCount)
    {
      // The check uses >=, so the count must stay strictly below the limit before another signal
      // is added. The warning is shown at most once per app domain.
      if (mappedSignalCount >= LicensedSignalCount)
      {
        if (!LicenseExceededMessageDisplayed && LicensedSignalCount > 0)
        {
          SCADALicensingContext.MessageHandler.ShowWarning(TextManager.Current[LicenseFeatureModel.ExceedLicenseKey, new string[] { TextManager.Current[LicenseFeatureModel.PluralElementKey], LicensedSignalCount.ToString() }]);
          EventLogger.Instance.LogEvent(TextManager.Current["scadaLicenseExceeded", new string[] { LicensedSignalCount.ToString() }], false);
          LicenseExceededMessageDisplayed = true;
        }
        return false;
      }
      return true;
    }

    /// <summary>
    /// Only real MappedSignal instances count. Unavailable and unlicensed placeholders never use up
    /// license slots.
    /// </summary>
    private int GetCountForAvailableMappedSignals()
    {
      // Get the count of non-null MappedSignals
      return MappedSignals.Values.OfType<MappedSignal>().Count();
    }

    private void FeatureTrackSignalUsage()
    {
      ISupportElementManager ssEm = DomainDataSet.SupportElementManager((int)SupportElementType.ScadaSignal);

      int modelSignalCount = ssEm.Count;

      // Buckets: 25 or fewer; 26 to 99; 100 to 499; 500 to 999; 1000 and above.
      if (modelSignalCount <= 25)
      {
        SCADALicensingContext.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize25Signals);
      }
      else if (modelSignalCount < 100)
      {
        SCADALicensingContext.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize100Signals);
      }
      else if (modelSignalCount < 500)
      {
        SCADALicensingContext.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize500Signals);
      }
      else if (modelSignalCount < 1000)
      {
        SCADALicensingContext.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize1000Signals);
      }
      else
      {
        SCADALicensingContext.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSizeUnlimitedSignals);
      }
    }
    #endregion

    #region Properties

    internal IDictionary<int, IWrappedDataSource> AvailableDataSources
    {
      get
      {
        // Created lazily, because CloseDataSources sets the dictionary to null.
        if (m_dataSources == null)
        {
          m_dataSources = new Dictionary<int, IWrappedDataSource>();
        }
        return m_dataSources;
      }
    }

    internal IDictionary<int, IMappedSignal> MappedSignals
    {
      get
      {
        if (m_mappedSignals == null)
        {
          m_mappedSignals = new Dictionary<int, IMappedSignal>();
        }
        return m_mappedSignals;
      }
    }

    /// <summary>
    /// Starts at int.MaxValue, so signals are unlimited until the license check lowers the count.
    /// </summary>
    private static int LicensedSignalCount
    {
      get { return m_licensedSignalCount; }
      set { m_licensedSignalCount = value; }
    }

    private static bool LicenseInitialized
    {
      get { return m_licenseInitialized; }
      set { m_licenseInitialized = value; }
    }

    private static bool DisabledMessageDisplayed
    {
      get { return m_disabledMessageDisplayed; }
      set { m_disabledMessageDisplayed = value; }
    }

    private static bool LicenseExceededMessageDisplayed
    {
      get { return m_licenseExceededMessageDisplayed; }
      set { m_licenseExceededMessageDisplayed = value; }
    }

    private IDomainDataSet DomainDataSet
    {
      get { return m_domainDataSet; }
    }

    private SCADAConnectActiveLicenseFeatureModel LicenseFeatureModel
    {
      get
      {
        // Throw exception if the LicenseFeatureModel has not already been set, but 
        // we are attempting to access it anyway (before the context has been set).
        if (null == SCADALicensingContext)
        {
          throw new Exception(@"ScadaAdapter::LicenseFeatureModel. Attempt to access LicenseFeatureModel before license context has been set.");
        }
        // Create the license feature model if one has not already been created.
        if (null == m_scadaConnectActiveLicenseFeatureModel)
        {
          m_scadaConnectActiveLicenseFeatureModel = new SCADAConnectActiveLicenseFeatureModel(SCADALicensingContext.ParentWindowHandle, true, 1239, SCADALicensingContext.ApplicationDisplayVersion, SCADALicensingContext.MessageHandler, new NullProject());
        }
        // Return this new class that manages SCADA validation logic and text.
        return m_scadaConnectActiveLicenseFeatureModel;
      }
    }
    #endregion

    #region Private members

    private IDictionary<int, IMappedSignal> m_mappedSignals;
    private IDictionary<int, IWrappedDataSource> m_dataSources;

    private readonly IDomainDataSet m_domainDataSet;

    private SCADAConnectActiveLicenseFeatureModel m_scadaConnectActiveLicenseFeatureModel;

    private static ISCADALicensingContext m_scadaLicensingContext;

    /// <summary>
    /// Private variable that exposes the number of signals allowed by the license.
    /// </summary>
    private static int m_licensedSignalCount = int.MaxValue;

    /// <summary>
    /// Private variable that exposes whether the license has been checked.
    /// </summary>
    private static bool m_licenseInitialized = false;

    /// <summary>
    /// Private variable that exposes whether the disabled license message has been displayed.
    /// </summary>
    private static bool m_disabledMessageDisplayed = false;

    /// <summary>
    /// Private variable that exposes whether the license exceeded message has been displayed.
    /// </summary>
    private static bool m_licenseExceededMessageDisplayed = false;

    #endregion
  }
}
