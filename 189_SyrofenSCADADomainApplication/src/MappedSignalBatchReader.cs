using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrofen.SCADA.Domain.Application
{
    /// <summary>
    /// Batch reads signals, generates required transformations.
    /// Reads tag values either at once or in small batches 
    /// instead the original read per one tag style.
    /// </summary>
    /// <remarks>
    /// Operation is as follows:
    /// -as it enumerates tag names that are to be read, it separates enumeration of signals per data sources it belongs to.
    /// -as each of these signals is processed, it gets tag name and data source it refers to
    ///  while remembering its original position. 
    /// -every group of signals per data source is read by reading the latest value of its signals
    /// at once using each SCADA storage respective API.
    /// Substitution and Threshold are handled here too.
    /// </remarks>
    internal class MappedSignalBatchReader
    {
        #region Fields

        //List of signals indexed by their data source.
        private IDictionary<IWrappedDataSource, IList<IMappedSignal>> m_mappedSignalGroups;
        /// <summary>
        /// One signal may be added several times with different value types; each entry keeps the
        /// output slot it fills.
        /// </summary>
        private IDictionary<IMappedSignal, IList<IndexAndScadaValueType>> m_addedSignals;

        #endregion Fields

        #region Constructors

        public MappedSignalBatchReader()
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Adds a signal to the reader.
        /// </summary>
        /// <param name="mappedSignal">Mapped Signal</param>
        /// <param name="scadaValueType">SCADA value type.</param>
        public void Add(IMappedSignal mappedSignal, ScadaValueType scadaValueType)
        {
            // Only MappedSignal instances are read; any other signal still takes a slot, which
            // keeps its default NaN or WaitingForFirstRead.
            if (mappedSignal is MappedSignal)
            {
                if (!MappedSignalGroups.ContainsKey(mappedSignal.WrappedScadaDataSource))
                {
                    MappedSignalGroups.Add(mappedSignal.WrappedScadaDataSource, new List<IMappedSignal>());
                }

                // A signal added twice is listed twice in its group; duplicate names are dropped
                // later when the batch is read.
                MappedSignalGroups[mappedSignal.WrappedScadaDataSource].Add(mappedSignal);

                if (!AddedSignals.ContainsKey(mappedSignal))
                {
                    AddedSignals.Add(mappedSignal, new List<IndexAndScadaValueType>());
                }

                // The slot is the count before this call, so slots match the order of Add calls
                // starting at 0.
                AddedSignals[mappedSignal].Add(new IndexAndScadaValueType(TotalSignalCount, scadaValueType));
            }

            // Counted for every call, read or not, so the result arrays line up one to one with
            // Add calls.
            TotalSignalCount++;
        }

        /// <summary>
        /// Does batch reading of tag values at the given time 
        /// and does transformations on those required (e.g. substitution or thresholding).
        /// </summary>
        /// <param name="referenceDateTime">time at which tags' values are be read</param>
        /// <returns>An array of tag values at the given time, per their original orders in the tag enumeration (at the start of this process).</returns>
        public double[] GetSignalValues(DateTime referenceDateTime)
        {
            // When the time counts as real time, each source is read at DateTime.Now instead of
            // the given time.
            bool readAsRealTime = ScadaSupportLibrary.GetShouldSignalReadBeTreatedAsRealTime(referenceDateTime);

            double[] values = new double[TotalSignalCount];
            for (int i = 0; i < values.Length; i++)
            {
                // NaN stays in any slot whose signal was skipped or whose name was not returned by
                // its source.
                values[i] = double.NaN;
            }

            // With no readable signals the all-NaN array is returned without touching any source.
            if (MappedSignalGroups.Count == 0) { return values; }

            IEnumerator<KeyValuePair<IWrappedDataSource, IList<IMappedSignal>>> mappedSignalGroupsEnumerator =
                MappedSignalGroups.GetEnumerator();

            while (mappedSignalGroupsEnumerator.MoveNext())
            {
                IDictionary<string, ISignalValue> signalValues =
                    ReadSignalValues(mappedSignalGroupsEnumerator.Current,
                        readAsRealTime ? DateTime.Now : referenceDateTime);
                IMappedSignal mappedSignal;
                // A signal listed twice here writes the same slots twice with the same result.
                foreach (IMappedSignal signal in mappedSignalGroupsEnumerator.Current.Value)
                {
                    mappedSignal = signal;
                    // Batch sources may leave out names, so a missing name keeps the slot at NaN
                    // rather than throwing.
                    if (signalValues.ContainsKey(mappedSignal.SignalName))
                    {
                        foreach (IndexAndScadaValueType indexAndScadaValueType in AddedSignals[mappedSignal])
                        {
                            // Normal values bypass the rules; other types go through the source's
                            // transformer when it has one.
                            if (indexAndScadaValueType.ScadaValueType != ScadaValueType.Normal)
                            {
                                ISignalValueTransformer signalValueTransformer =
                                    mappedSignalGroupsEnumerator.Current.Key.GetSignalValueTransformer(
                                        indexAndScadaValueType.ScadaValueType);

                                if (signalValueTransformer != null)
                                {
                                    ISignalValue signalValue = signalValues[mappedSignal.SignalName];
                                    values[indexAndScadaValueType.Index] = signalValueTransformer.GetValue(signalValue);

                                    // The failure is logged at most once per signal name, but the
                                    // slot still receives the transformer's NaN.
                                    if (signalValueTransformer.IsTransformationError)
                                    {
                                        mappedSignal.WrappedScadaDataSource.LogSignalTransformationError(
                                            mappedSignal.SignalName,
                                            signalValue);
                                    }

                                    // Skips the raw value assignment below so the transformed
                                    // result is kept.
                                    continue;
                                }
                            }

                            // Also reached for a non-Normal type whose source has no transformer,
                            // so the raw value is used untransformed.
                            values[indexAndScadaValueType.Index] = signalValues[mappedSignal.SignalName].Value;
                        }
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Does batch reading of tag qualities at the given time.
        /// </summary>
        /// <param name="referenceDateTime">time at which tags' qualities are be read</param>
        /// <returns>An array of tag qualities at the given time, per their original orders in the tag enumeration (at the start of this process).</returns>
        public SignalValueQuality[] GetSignalValueQualities(DateTime referenceDateTime)
        {
            bool readAsRealTime = ScadaSupportLibrary.GetShouldSignalReadBeTreatedAsRealTime(referenceDateTime);

            SignalValueQuality[] values = new SignalValueQuality[TotalSignalCount];
            for (int i = 0; i < values.Length; i++)
            {
                // Slots of skipped or unreturned signals keep badWaitingForInitialData.
                values[i] = SignalValueQuality.badWaitingForInitialData;
            }

            if (MappedSignalGroups.Count == 0)
            {
                return values;
            }

            IEnumerator<KeyValuePair<IWrappedDataSource, IList<IMappedSignal>>> mappedSignalGroupsEnumerator = MappedSignalGroups.GetEnumerator();
            while (mappedSignalGroupsEnumerator.MoveNext())
            {
                IDictionary<string, ISignalValue> signalValues = ReadSignalValues(mappedSignalGroupsEnumerator.Current, readAsRealTime ? DateTime.Now : referenceDateTime);
                foreach (var mappedSignal in mappedSignalGroupsEnumerator.Current.Value)
                {
                    if (signalValues.ContainsKey(mappedSignal.SignalName))
                    {
                        foreach (IndexAndScadaValueType indexAndScadaValueType in AddedSignals[mappedSignal])
                        {
                            // Quality is never transformed; every slot of the signal gets the raw
                            // quality.
                            values[indexAndScadaValueType.Index] =
                                signalValues[mappedSignal.SignalName].Quality;
                        }
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Batch reads tags' values from their underlying storage.
        /// These tags come from the same data source.
        /// </summary>
        /// <param name="mappedSignalGroupsEnumeratorCurrent"></param>
        /// <param name="referenceDateTime">time at which tags' values x are be read</param>
        /// <returns>A dictionary of tag values indexd by the tag name.</returns>
        private IDictionary<string, ISignalValue> ReadSignalValues(KeyValuePair<IWrappedDataSource, IList<IMappedSignal>> mappedSignalGroupsEnumeratorCurrent, DateTime referenceDateTime)
        {
            IList<IMappedSignal> mappedSignals = mappedSignalGroupsEnumeratorCurrent.Value;
            // Distinct stops a signal added more than once from being requested twice or, below,
            // added twice to the dictionary and throwing.
            IList<string> signalNames = GetSignalNames(mappedSignals).Distinct().ToList();
            IDictionary<string, ISignalValue> signalValues = null;
            IWrappedDataSource key = mappedSignalGroupsEnumeratorCurrent.Key;
            if (key.DataSource is IDataSourceBatch)
            {
                // The batch source's dictionary is used as given and may lack some names.
                signalValues = ((IDataSourceBatch)key.DataSource).ReadSignalValue(signalNames, referenceDateTime);
            }
            else
                // Reading values one tag at the time
            {
                signalValues = new Dictionary<string, ISignalValue>(signalNames.Count);
                foreach (string signalName in signalNames)
                {
                    // Sources without batch support cost one read per distinct name.
                    signalValues.Add(signalName, key.DataSource.ReadSignalValue(signalName, referenceDateTime));
                }
            }
            return signalValues;
        }

        private IEnumerable<string> GetSignalNames(IList<IMappedSignal> mappedSignals)
        {
            foreach (IMappedSignal mappedSignal in mappedSignals)
            {
                yield return mappedSignal.SignalName;
            }
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Signals grouped by the data source they belong to.
        /// </summary>
        private IDictionary<IWrappedDataSource, IList<IMappedSignal>> MappedSignalGroups
        {
            get
            {
                if (m_mappedSignalGroups == null)
                {
                    m_mappedSignalGroups = new Dictionary<IWrappedDataSource, IList<IMappedSignal>>();
                }

                return m_mappedSignalGroups;
            }
        }

        private IDictionary<IMappedSignal, IList<IndexAndScadaValueType>> AddedSignals
        {
            get
            {
                if (m_addedSignals == null)
                {
                    m_addedSignals = new Dictionary<IMappedSignal, IList<IndexAndScadaValueType>>();
                }

                return m_addedSignals;
            }
        }

        /// <summary>
        /// Number of tags in the batch.
        /// </summary>
        private int TotalSignalCount { get; set; }

        #endregion Properties

        #region Nested types

        private struct IndexAndScadaValueType
        {
            #region Fields

            private int m_index;
            private ScadaValueType m_scadaValueType;

            #endregion Fields

            #region Constructors

            public IndexAndScadaValueType(int index, ScadaValueType scadaValueType)
            {
                m_index = index;
                m_scadaValueType = scadaValueType;
            }

            #endregion Constructors

            #region Properties

            public int Index
            {
                get { return m_index; }
            }

            public ScadaValueType ScadaValueType
            {
                get { return m_scadaValueType; }
            }

            #endregion Properties
        }

        #endregion Nested types
    }
}
