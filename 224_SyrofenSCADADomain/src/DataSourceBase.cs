using System;
using System.Collections.Generic;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Domain
{
    /// <summary>
    /// The base implementation of the <see cref="IDataSource"/> interface. 
    /// It connects to a data source given an <see cref="IDataSourceConnection"/>, and can get
    /// the available signals and read the signal values, according to an <see cref="IDataSourceConnection"/>
    /// </summary>
    public abstract class DataSourceBase : ErrorHandlingObjectBase, IDataSource
    {
        /// <summary>
        /// Owned by this data source: Dispose disposes it, so one connection should not be shared
        /// between data sources that are disposed separately.
        /// </summary>
        protected IDataSourceConnection m_dataSourceConnection;

        private string m_tableName;
        private int    m_timeToleranceInSeconds;

        /// <summary>
        /// Keys come from KeyStringFrom (ticks followed by signal name); values are the closest
        /// value found for that signal at that reference time, including SignalValue.None when
        /// nothing matched.
        /// </summary>
        private IDictionary<string, ISignalValue> m_historicalSignalValueCache;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first historical lookup at any other time counts as
        /// a time step change and may trigger a reset.
        /// </summary>
        private DateTime m_lastHistoricalReferenceDateTime;

        /// <summary>
        /// Instantiates a DataSourceBase given an IDataSourceConnection object.
        /// </summary>
        /// <param name="dataSourceConnection">An IDataSourceConnection object to be established. Cannot be null</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="dataSourceConnection"/> is null</exception>
        public DataSourceBase(IDataSourceConnection dataSourceConnection)
        {
            if (dataSourceConnection == null)
            {
                throw new ArgumentNullException("dataSourceConnection", "Cannot have a null dataSourceConnection");
            }

            m_dataSourceConnection = dataSourceConnection;
            m_tableName = string.Empty;

            InitializeHistoricalCachingParameters();
        }

        /// <summary>
        /// Returns the connection associated with this data source.
        /// </summary>
        public IDataSourceConnection Connection
        {
            get
            {
                return m_dataSourceConnection;
            }
        }

        /// <summary>
        /// If set, logs will use this label when reporting information about
        /// this data source.
        /// </summary>
        public string LogLabel
        {
            get;
            set;
        }

        /// <summary>
        /// The name of the table from which to read values, or an empty string, by default.
        /// </summary>
        public virtual string TableName
        {
            get
            {
                return m_tableName;
            }

            set
            {
                m_tableName = value;
            }
        }

        /// <summary>
        /// The time tolerance within which to find signal values, in seconds
        /// </summary>
        public int TimeToleranceInSeconds
        {
            get
            {
                return m_timeToleranceInSeconds;
            }

            set
            {
                // Only an actual change asks for a cache reset, since cached values were picked
                // with the old tolerance window. The reset itself only clears once the cache is
                // over its size limit.
                if (value != m_timeToleranceInSeconds)
                {
                    ResetReadHistoricalSignalValueCache(TextManager.Current["DataSourceBase_ChangeInTimeToleranceReason", new string[0]]);
                }

                m_timeToleranceInSeconds = value;
            }
        }

        /// <summary>
        /// Whether this data source can provide questionable flags. True by default.
        /// </summary>
        public virtual bool IsQuestionableAvailable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The number of signal values currently held in the historical cache.
        /// </summary>
        public int CachedSignalCount
        {
            get
            {
                return HistoricalSignalValueCache.Count;
            }
        }

        /// <summary>
        /// Gets the available signals for this <see cref="IDataSource"/> object.  These
        /// available signals are dependent on the port, allow null values and number of
        /// signals per connection available.  If no signals can be found, an empty enumeration
        /// is returned.
        /// </summary>
        /// <returns>An enumeration of available signals.  Never returns null</returns>
        public abstract IEnumerable<ScadaSignal> GetAvailableSignals();

        /// <summary>
        /// Reads the signal values for the specified signal name, and the specified time range.
        /// </summary>
        /// <param name="fromDateTime">The start time of the time window from which to read the signal's value</param>
        /// <param name="signalName">The name of the signal for which to retrieve the information retrieved</param>
        /// <param name="toDateTime">The end time of the time window from which to read the signal's value</param>
        /// <returns>A collection of <see cref="ISignalValue"/> associated with the <paramref name="signalName"/>,
        /// or null if no signal values were found</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="signalName"/> is null</exception>
        public abstract IEnumerable<ISignalValue> ReadSignalValues(string signalName, DateTime fromDateTime, DateTime toDateTime);

        /// <summary>
        /// Gets the signal value for the signal with the name <paramref name="signalName"/>. If the signal's value was not found, or the data source
        /// is disconnected, this method returns <value>null</value>.
        /// </summary>
        /// <param name="signalName">The name of the signal for which to retrieve a value</param>
        /// <param name="referenceDateTime">The reference time at which to find the signal value</param>
        /// <returns>A signal value, if found. Otherwise, returns null</returns>
        public ISignalValue ReadSignalValue(string signalName, DateTime referenceDateTime)
        {
            // Real-time reads skip the historical range check and the cache entirely, both on
            // lookup and on store, because a real-time value at the same reference time can change
            // between calls.
            bool isSignalReadRealTime = ScadaSupportLibrary.GetShouldSignalReadBeTreatedAsRealTime(referenceDateTime);

            if (!isSignalReadRealTime)
            {
                // The historical range is loaded lazily on the first historical read. Overrides of
                // UpdateHistoricalDateTimeRange may query the source, so this is kept off the
                // constructor.
                if (!HistoricalDateTimeRangeInitialized)
                {
                    UpdateHistoricalDateTimeRange();
                }

                // A reference time outside the known range returns None without querying the
                // source, and that None is not cached.
                if (! GetIsSignalWithinHistoricalDateTimeRange(referenceDateTime))
                {
                    return SignalValue.None;
                }
                
                // This call also records referenceDateTime as the last historical time. A change
                // of time step can clear the cache before the lookup, so it must come before
                // ReadCachedSignalValue.
                if (CacheContainsSignalValue(signalName, referenceDateTime))
                {
                    return ReadCachedSignalValue(signalName, referenceDateTime);
                }
            }

            // The query window is built around the reference time from the tolerance, and the
            // closest value inside it wins.
            TimeRange timeRange = new TimeRange(referenceDateTime, TimeToleranceInSeconds);

            IEnumerable<ISignalValue> signalValues = ReadSignalValues(signalName, timeRange.FromDateTime, timeRange.ToDateTime, isSignalReadRealTime);
            
            // A null result from the source is not cached, so the next call for the same key
            // queries again.
            if (signalValues == null)
            {
                return SignalValue.None;
            }

            long referenceDateTimeTicks = referenceDateTime.Ticks;

            // Starting at long.MaxValue means any returned value beats the initial None. On equal
            // distances the first value enumerated is kept, because the comparison is strict.
            long lowestTimeDelta = long.MaxValue;
            ISignalValue signalValueToReturn= SignalValue.None;

            foreach (ISignalValue signalValue in signalValues)
            {
                // Distance is in ticks either side. For example, values at 09:59:50 and 10:00:20
                // against a 10:00:00 reference are 10 s and 20 s away, so the 09:59:50 value is
                // returned.
                long currentTimeDelta = Math.Abs(signalValue.TimeStamp.Ticks - referenceDateTimeTicks);

                if (currentTimeDelta < lowestTimeDelta)
                {
                    lowestTimeDelta = currentTimeDelta;
                    signalValueToReturn = signalValue;
                }
            }

            if (!isSignalReadRealTime)
            {
                // A None result (an empty but non-null enumeration) is cached as well, so repeated
                // misses at the same time do not query again.
                CacheSignalValue(signalName, referenceDateTime, signalValueToReturn);
            }

            return signalValueToReturn;
        }


        /// <summary>
        /// The method provides a means of updating the information for the range in which we can expect to find
        /// historical signals.  This method should be overloaded when necessary.
        /// </summary>
        public virtual void UpdateHistoricalDateTimeRange()
        {
            SetDefaultHistoricalDateTimeRange();
            HistoricalDateTimeRangeInitialized = true;
            LogHistoricalDateTimeRangeUpdate();
        }

        /// <summary>
        /// Disposes of the DataSourceBase by closing the <see cref="IDataSourceConnection"/> it created and/or uses
        /// </summary>
        /// <param name="disposing">true if disposing. false otherwise</param>
        protected override void Dispose(bool disposing)
        {
            // Only the connection is released; the cache is left for garbage collection.
            if (disposing && m_dataSourceConnection != null)
            {
                m_dataSourceConnection.Dispose();
            }
        }

        /// <summary>
        /// Reads the signal values for the specified signal name, and the time range specified by <paramref name="fromDateTime"/> and <paramref name="toDateTime"/>
        /// The <paramref name="isRealtime"/> should be used by concrete classes to determine whether an entire column should be read,
        /// or in the case of Access databases, if the query can simply read values with time stamps between <paramref name="fromDateTime"/>
        /// and <paramref name="toDateTime"/>.  The former occurs for immediate runs, while a later occurs for extended period simulations.
        /// </summary>
        /// <param name="signalName">The name of the SCADA tag associate with the signal for which to read values</param>
        /// <param name="fromDateTime">The
        /// 
        /// start of the time window by which to filter the returned values</param>
        /// <param name="toDateTime">The end of the time window by which to filter the returned values</param>
        /// <param name="isRealtime">Specifies whether or not  signal values for the <paramref name="signalName"/> read for a particular SCADA table
        /// are desired for immediate or extended period simulations.
        /// </param>
        /// <returns>An enumeration of signal values such that: timeStampLocal Is Not Null Or Not Empty And timeStampLocal Is Not DBNull</returns>
        protected abstract IEnumerable<ISignalValue> ReadSignalValues(string signalName, DateTime fromDateTime, DateTime toDateTime, bool isRealtime);

        #region Private Properties

        /// <summary>
        /// Created lazily, so it also works if a member is reached before the constructor has
        /// finished, for example from a virtual call.
        /// </summary>
        private IDictionary<string, ISignalValue> HistoricalSignalValueCache
        {
            get
            {
                if (m_historicalSignalValueCache == null)
                {
                    m_historicalSignalValueCache = new Dictionary<string, ISignalValue>();
                }

                return m_historicalSignalValueCache;
            }
        }

        private DateTime LastHistoricalReferenceDateTime
        {
            get
            {
                return m_lastHistoricalReferenceDateTime;
            }

            // Setting a different time step asks for a reset, which is a no-op while the cache is
            // within its size limit.
            set
            {
                if (value.Ticks != m_lastHistoricalReferenceDateTime.Ticks)
                {
                    ResetReadHistoricalSignalValueCache(TextManager.Current["DataSourceBase_ImplicitTimeStepChangeReason", new string[0]]);
                }

                m_lastHistoricalReferenceDateTime = value;
            }
        }
        #endregion

        #region Protected Properties
        /// <summary>
        /// Represents the minimum date time <see cref="DateTime"/>to consider while reading historical <see cref="ISignalValue"/>
        /// </summary>
        protected DateTime MinimumHistoricalDateTime
        {
            get;
            set;
        }

        /// <summary>
        /// Represents the maximum date time <see cref="DateTime"/>to consider while reading historical <see cref="ISignalValue"/>
        /// </summary>
        protected DateTime MaximumHistoricalDateTime
        {
            get;
            set;
        }

        /// <summary>
        /// Whether the historical date time range has been initialized
        /// </summary>
        protected bool HistoricalDateTimeRangeInitialized
        {
            get;
            set;
        }
        #endregion Protected Properties

        #region Protected Methods

        protected void LogHistoricalDateTimeRangeUpdate()
        {
            HandleMessage(
                TextManager.Current["DataSourceBase_UpdateHistoricalDateTimeRange", new string[] { LogLabel, MinimumHistoricalDateTime.ToString("O"), MaximumHistoricalDateTime.ToString("O") }],
                null,
                true);
        }

        /// <summary>
        /// Both bounds are inclusive: a reference time exactly equal to the minimum or maximum is
        /// within the range.
        /// </summary>
        protected bool GetIsSignalWithinHistoricalDateTimeRange(DateTime referenceDateTime)
        {
            if (MinimumHistoricalDateTime.Ticks > referenceDateTime.Ticks)
            {
                return false;
            }

            if (MaximumHistoricalDateTime.Ticks < referenceDateTime.Ticks)
            {
                return false;
            }

            return true;
        }

        protected void CacheSignalValue(string signalName, DateTime referenceDateTime, ISignalValue signalValue)
        {
            string cacheKeyString = KeyStringFrom(signalName, referenceDateTime);

            // The first value stored for a key is kept; later values for the same signal and time
            // are ignored, not overwritten.
            if (!HistoricalSignalValueCache.ContainsKey(cacheKeyString))
            {
                HistoricalSignalValueCache.Add(cacheKeyString, signalValue);
            }
        }

        protected bool CacheContainsSignalValue(string signalName, DateTime referenceDateTime)
        {
            LastHistoricalReferenceDateTime = referenceDateTime;

            string cacheKeyString = KeyStringFrom(signalName, referenceDateTime);
            return HistoricalSignalValueCache.ContainsKey(cacheKeyString);
        }

        /// <summary>
        /// Throws KeyNotFoundException if the key is absent, so call CacheContainsSignalValue
        /// first.
        /// </summary>
        protected ISignalValue ReadCachedSignalValue(string signalName, DateTime referenceDateTime)
        {
            string cacheKeyString = KeyStringFrom(signalName, referenceDateTime);

            return HistoricalSignalValueCache[cacheKeyString];
        }
        #endregion Protected Methods

        #region Private Methods

        private void InitializeHistoricalCachingParameters()
        {
            SetDefaultHistoricalDateTimeRange();
            HistoricalDateTimeRangeInitialized = false;
            // Assigned to the field directly, not the property, so no reset runs while the object
            // is still being constructed.
            m_lastHistoricalReferenceDateTime = DateTime.MinValue;
        }

        private void SetDefaultHistoricalDateTimeRange()
        {
            MinimumHistoricalDateTime = DateTime.MinValue;
            MaximumHistoricalDateTime = DateTime.MaxValue;
        }

        /// <summary>
        /// This is a size-bounded clear and not a change-driven one: the reason is only logged. A
        /// 32-bit process keeps 300 entries before clearing and a 64-bit one keeps 600.
        /// </summary>
        private void ResetReadHistoricalSignalValueCache(string reason)
        {
            int maximumCacheCount = 300;

            if (ProcessLibrary.IsRunningAs64Bit)
            {
                maximumCacheCount = 600;
            }

            if (HistoricalSignalValueCache.Count <= maximumCacheCount)
            {
                return;
            }

            // The range is refreshed before the cache is cleared, so that data added to the source
            // since the last refresh becomes reachable.
            UpdateHistoricalDateTimeRange();

            HandleMessage(
                TextManager.Current["DataSourceBase_ResetSignalValueCache", new string[] { LogLabel, reason, HistoricalSignalValueCache.Count.ToString() }],
                null,
                true);

            HistoricalSignalValueCache.Clear();
        }

        private string KeyStringFrom(string signalName, DateTime referenceDateTime)
        {
            // The ticks come first with no separator. Ticks for any date in normal use have the
            // same digit count, so keys stay distinct. For example, ticks 638000000000000000 and
            // signal "P1" give "638000000000000000P1".
            return referenceDateTime.Ticks.ToString() + signalName;
        }
        #endregion Private Methods
    }
}
