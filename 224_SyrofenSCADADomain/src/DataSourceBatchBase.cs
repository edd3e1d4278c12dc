/*
 * Adds multi-signal reading to the data source base. Subclasses supply a range read for many
 * signals, and ReadSignalValue builds on it to return one value per signal at a reference time.
 * For a historical time it first makes sure the historical range is loaded, returns early when the
 * time is outside that range, and takes cached values where it can. Any remaining signals are read
 * over a tolerance window around the time, and the sample nearest in ticks is kept. Historical
 * results, including misses recorded as SignalValue.None, go back into the cache, while realtime
 * reads never touch the cache.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.SCADA.Domain
{
    public abstract class DataSourceBatchBase : DataSourceBase, IDataSourceBatch
    {
        public DataSourceBatchBase(IDataSourceConnection dataSourceConnection)
            : base(dataSourceConnection)
        {
        }

        /// <summary>
        /// Public range read that callers use directly; ReadSignalValue instead goes through the
        /// protected overload below so it can pass the realtime flag.
        /// </summary>
        public abstract IDictionary<string, IList<ISignalValue>> ReadSignalValues(IList<string> signalNames, DateTime fromDateTime,
                                                                                  DateTime toDateTime);

        /// <summary>
        /// When isRealtime is true, implementations may ignore the time bounds, as
        /// DatabaseDataSource does.
        /// </summary>
        protected abstract IDictionary<string, IList<ISignalValue>> ReadSignalValues(IList<string> signalNames, DateTime fromDateTime,
                                                                           DateTime toDateTime, bool isRealtime);

        public IDictionary<string, ISignalValue> ReadSignalValue(IList<string> signalNames, DateTime referenceDateTime)
        {
            IDictionary<string, ISignalValue> signalValues = new Dictionary<string, ISignalValue>(signalNames.Count);
            // Works on a copy, so removing already-cached names never changes the caller's list.
            IList<string> signalsToRead = new List<string>(signalNames.Count);

            foreach (string signalName in signalNames) { signalsToRead.Add(signalName); } // populate this list with all signal names

            // This flag picks the path through the rest of the method: realtime skips the range
            // check, the cache lookup and every cache write.
            bool shouldSignalReadBeTreatedAsRealTime =
                ScadaSupportLibrary.GetShouldSignalReadBeTreatedAsRealTime(referenceDateTime);

            if (!shouldSignalReadBeTreatedAsRealTime)
            {
                // Loads the historical range on first use, because the range check just below
                // depends on it.
                if (!HistoricalDateTimeRangeInitialized)
                {
                    UpdateHistoricalDateTimeRange();
                }

                // A time outside the range returns at once, with every signal set to None and that
                // None cached for this time.
                if (!GetIsSignalWithinHistoricalDateTimeRange(referenceDateTime))
                {
                    // the signal has no value at this time, don't even
                    // bother trying to read it
                    EnsureAllSignalsHaveAValue(signalNames, signalValues, true /* shouldCache */, referenceDateTime);
                    return signalValues;
                }

                foreach (string signalName in signalNames)
                {
                    // The ContainsKey guard keeps a name listed twice from being added twice,
                    // which would throw in Dictionary.Add.
                    if (CacheContainsSignalValue(signalName, referenceDateTime) && !signalValues.ContainsKey(signalName))
                    {
                        signalValues.Add(signalName, ReadCachedSignalValue(signalName, referenceDateTime));

                        signalsToRead.Remove(signalName); // we've already read this one
                    }
                }
            }

            if (signalsToRead.Count > 0)
            {
                // The window is built from the reference time and TimeToleranceInSeconds; only
                // samples inside it can be chosen.
                TimeRange timeRange = new TimeRange(referenceDateTime, TimeToleranceInSeconds);

                IDictionary<string, IList<ISignalValue>> signalValueCollections =
                    ReadSignalValues(signalsToRead, timeRange.FromDateTime, timeRange.ToDateTime, shouldSignalReadBeTreatedAsRealTime);

                // If the read returns null or nothing, no value is assigned here, and the final
                // EnsureAllSignalsHaveAValue fills every signal with None.
                if (signalValueCollections != null && signalValueCollections.Count > 0)
                {
                    long targetTicks = referenceDateTime.Ticks;

                    foreach (string signalName in signalsToRead)
                    {
                        // Picks the sample closest to the reference time. For example, with a
                        // reference of 10:00:00 and samples at 09:59:58 and 10:00:01, the
                        // intervals are 2s and 1s, so 10:00:01 wins. Because the test is strict, a
                        // tie keeps the earlier sample.
                        long minInterval = long.MaxValue;
                        // Stays None when the signal is missing from the results or has no
                        // samples.
                        ISignalValue targetSignalValue = SignalValue.None;

                        if (signalValueCollections.ContainsKey(signalName))
                        {
                            foreach (ISignalValue signalValue in signalValueCollections[signalName])
                            {
                                long interval = Math.Abs(signalValue.TimeStamp.Ticks - targetTicks);

                                if (interval < minInterval)
                                {
                                    minInterval = interval;
                                    targetSignalValue = signalValue;
                                }
                            }
                        }

                        if (!shouldSignalReadBeTreatedAsRealTime)
                        {
                            // Even a None result is cached, so a later historical read at the same
                            // time will not query the source again.
                            CacheSignalValue(signalName, referenceDateTime, targetSignalValue);
                        }

                        // Guards against duplicate names, which remain in signalsToRead because
                        // List.Remove drops only the first occurrence.
                        if (!signalValues.ContainsKey(signalName))
                        {
                            signalValues.Add(signalName, targetSignalValue);
                        }
                    }
                }
            }

            // Caching of the filled-in None values follows the realtime flag, matching the caching
            // rule used above.
            EnsureAllSignalsHaveAValue(signalNames, signalValues, !shouldSignalReadBeTreatedAsRealTime, referenceDateTime);

            return signalValues;
        }

        /// <summary>
        /// Adds None for every requested name that still has no value, and caches it only when
        /// shouldCache is true, so the result always has a key for each requested name.
        /// </summary>
        private void EnsureAllSignalsHaveAValue(IList<string> signalNames, IDictionary<string, ISignalValue> signalValues, bool shouldCache, DateTime referenceDateTime)
        {
            foreach (string signalName in signalNames)
            {
                if (!signalValues.ContainsKey(signalName))
                {
                    signalValues.Add(signalName, SignalValue.None);

                    if (shouldCache)
                    {
                        CacheSignalValue(signalName, referenceDateTime, SignalValue.None);
                    }
                }
            }
        }
    }
}
