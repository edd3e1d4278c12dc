/*
 * Reads per-element result values for one named result record type from an IResultDataConnection,
 * and computes statistics over them. Subclasses supply the single-value and over-time reads. The
 * base builds per-element dictionaries by calling GetValue repeatedly, then hands those
 * dictionaries to StatisticsLibrary. When the connection translates time steps, each statistics
 * call turns off hydrologic and reporting-hydraulic time steps while it runs, and a finally block
 * restores the earlier flags, so the connection's settings are the same afterwards. Helpers cover
 * requests for only minimum and maximum, and a reused buffer for large over-time arrays during
 * test runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using System.Data;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    public abstract class ResultRecordDataBrokerBase : IResultRecordDataBroker
    {
        #region Private Data

        /// <summary>
        /// Set only by the constructor and read through the ResultDataConnection property; every
        /// lookup in this class goes through it.
        /// </summary>
        private IResultDataConnection resultDataConnection;
        private string resultRecordTypeName;

        /// <summary>
        /// A single array that NewValuesOverTimeArray hands out again on later calls, so under test
        /// a second call zeroes the array the first caller received.
        /// </summary>
        private double[] m_valuesOverTimeBuffer;

        /// <summary>
        /// Byte size at or above which DoesArrayFallInLOH returns true; for 8-byte doubles that is
        /// 20480 / 8 = 2560 elements.
        /// </summary>
        private const int LOHBytesThreshold = 20480;

        #endregion

        #region Point Queries

        /// <summary>
        /// Subclasses read one value for an element, field and time step; GetValues and
        /// GetValuesForElementIDs call this once per element.
        /// </summary>
        public abstract object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep);

        /// <summary>
        /// Expected to give one value per time step, because GetStatisticValuesOverTime pairs it
        /// with TimeStepsInSeconds.
        /// </summary>
        public abstract Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName);

        /// <summary>
        /// Expands the domain element types to element IDs through the connection cast to
        /// ResultDataConnectionBase, and builds a dictionary typed for the field's data type with
        /// room for one entry per element.
        /// </summary>
        public virtual IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, string fieldTypeName, int timeStep)
        {
            HmIDCollection elementIDs = ((ResultDataConnectionBase)ResultDataConnection).ElementIDs(domainElementTypeIDs);
            IDictionary values = TypeLibrary.NewTypedDictionaryFor(ResultDataConnection.DomainDataSet.DomainDataSetType().
                ResultRecordType(ResultRecordTypeName).FieldType(fieldTypeName).FieldDataType(), elementIDs.Count);
            for (int i = 0; i < elementIDs.Count; i++)
            {
                int elementId = elementIDs[i];
                // A failing element is traced with the exception, scenario, field and time step,
                // then skipped, so the dictionary simply lacks that key instead of the whole call
                // failing.
                try
                {
                    values[elementId] = this.GetValue(elementId, scenarioID, fieldTypeName, timeStep);
                }
                catch (Exception ex)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetValues", ex.ToString() + "\n" +
                        scenarioID.ToString() + ", " + fieldTypeName + ", " + timeStep.ToString());
                }
            }

            return values;
        }

        /// <summary>
        /// Unlike GetValues, an exception from GetValue here is not caught and aborts the whole
        /// call; keys are exactly the IDs passed in.
        /// </summary>
        public virtual IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName,
            int timeStep)
        {
            IDictionary values;
            IFieldType fieldType;

            fieldType = this.ResultDataConnection.DomainDataSet.DomainDataSetType().
                ResultRecordType(this.ResultRecordTypeName).FieldType(fieldTypeName);

            values = TypeLibrary.NewTypedDictionaryFor(fieldType.FieldDataType(), elementIDs.Count);

            for (int i = 0; i < elementIDs.Count; i++)
            {
                values[elementIDs[i]] = this.GetValue(elementIDs[i], scenarioID, fieldTypeName, timeStep);
            }

            return values;
        }

        #endregion

        #region Statistics

        /// <summary>
        /// Exact statistics; shares GetStatisticValuesImpl with the estimate variant and differs
        /// only in the quickEstimate flag.
        /// </summary>
        public virtual double[] GetStatisticValues(int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName, StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts)
        {
            return GetStatisticValuesImpl(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts, false);
        }

        public virtual double[] GetStatisticEstimateValues(int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName, StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts)
        {
            return GetStatisticValuesImpl(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts, true);
        }

        /// <summary>
        /// Statistics over every time step of one element: the time step list and the value series
        /// are read with both translation flags off, then restored.
        /// </summary>
        public virtual double[] GetStatisticValuesOverTime(int elementID, int scenarioID, string fieldTypeName, StatisticType[] statTypes)
        {
            // Only translating connections have the flags to save; other connections take the same
            // computation without the save and restore.
            if (this.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
            {
                ITranslatingTimeStepsResultDataConnection connection =
                    this.ResultDataConnection as ITranslatingTimeStepsResultDataConnection;

                bool useHydrologicTimeSteps = connection.UseHydrologicTimeSteps;
                bool useRptHydraulicTimeSteps = connection.UseReportingHydraulicTimeSteps;

                // Both flags must be off before TimeStepsInSeconds and GetValuesOverTime run, so
                // the times and the values use the same time step set.
                connection.UseHydrologicTimeSteps = false;
                connection.UseReportingHydraulicTimeSteps = false;

                try
                {
                    return StatisticsLibrary.GetStatisticValuesOverTime(this.ResultDataConnection.TimeStepsInSeconds(scenarioID),
                        this.GetValuesOverTime(elementID, scenarioID, fieldTypeName), statTypes);
                }
                finally
                {
                    connection.UseHydrologicTimeSteps = useHydrologicTimeSteps;
                    connection.UseReportingHydraulicTimeSteps = useRptHydraulicTimeSteps;
                }
            }
            else
            {
                return StatisticsLibrary.GetStatisticValuesOverTime(this.ResultDataConnection.TimeStepsInSeconds(scenarioID),
                    this.GetValuesOverTime(elementID, scenarioID, fieldTypeName), statTypes);
            }
        }

        /// <summary>
        /// Wraps the core computation in the same save, clear and restore of the translation flags
        /// as GetStatisticValuesOverTime.
        /// </summary>
        private double[] GetStatisticValuesImpl(int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName, StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts, bool quickEstimate)
        {
            if (this.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
            {
                ITranslatingTimeStepsResultDataConnection connection =
                    this.ResultDataConnection as ITranslatingTimeStepsResultDataConnection;

                bool useHydrologicTimeSteps = connection.UseHydrologicTimeSteps;
                bool useRptHydraulicTimeSteps = connection.UseReportingHydraulicTimeSteps;

                connection.UseHydrologicTimeSteps = false;
                connection.UseReportingHydraulicTimeSteps = false;

                try
                {
                    return GetStatisticValuesImplCore(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes,
                        timeStepIndex, filterContexts, quickEstimate);
                }
                finally
                {
                    connection.UseHydrologicTimeSteps = useHydrologicTimeSteps;
                    connection.UseReportingHydraulicTimeSteps = useRptHydraulicTimeSteps;
                }
            }
            else
            {
                return GetStatisticValuesImplCore(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes,
                    timeStepIndex, filterContexts, quickEstimate);
            }
        }

        /// <summary>
        /// Builds one dictionary per pair of concrete element type with elements and time step,
        /// then lets StatisticsLibrary combine all of them.
        /// </summary>
        private double[] GetStatisticValuesImplCore(int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName, StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts, bool quickEstimate)
        {
            IList valuesOverTimeList;

            HmIDCollection concreteDomainElementTypeIDs;
            int[] timeStepIndices;

            // A value of -1 selects every time step; for a scenario with 4 time steps the indices
            // become {0, 1, 2, 3}.
            if (timeStepIndex == -1)
            {
                //getting all the time steps
                double[] timeSteps = this.ResultDataConnection.TimeStepsInSeconds(scenarioID);
                timeStepIndices = new int[timeSteps.Length];
                for (int i = 0; i < timeStepIndices.Length; i++)
                {
                    timeStepIndices[i] = i;
                }
            }
            else
            {
                timeStepIndices = new int[] { timeStepIndex };
            }

            // Abstract element types are expanded to their concrete types, because elements are
            // fetched per concrete type manager.
            concreteDomainElementTypeIDs = Syrofen.Domain.DomainElementTypeLibrary.GetConcreteDomainElementTypeIDs(
                this.ResultDataConnection.DomainDataSet.DomainDataSetType(), domainElementTypeIDs);

            if (quickEstimate)
            {
                // The chosen indices are replaced by whatever this call returns for a quick
                // estimate.
                timeStepIndices = StatisticsLibrary.SetUpTimeStepIndicesForQuickEstimate(timeStepIndices);
            }

            // The capacity is only a starting size; with 2 concrete types that have elements and 3
            // indices, the list ends with 6 dictionaries.
            valuesOverTimeList = new ArrayList(timeStepIndices.Length);

            for (int i = 0; i < concreteDomainElementTypeIDs.Count; i++)
            {
                // Types with no elements add no dictionaries.
                if (this.ResultDataConnection.DomainDataSet.DomainElementManager(
                    concreteDomainElementTypeIDs[i]).Count > 0)
                {
                    if (filterContexts != null)
                    {
                        // The filtered IDs come in a disposable collection that is used for every
                        // time step and disposed once the loop ends.
                        using (IHmIDDelayedCollection ids = (this.ResultDataConnection.DomainDataSet.
                            DomainElementManager(concreteDomainElementTypeIDs[i])).SelectElementIDs(new SortContextCollection(), filterContexts))
                        {
                            for (int j = 0; j < timeStepIndices.Length; j++)
                            {
                                valuesOverTimeList.Add(this.GetValuesForElementIDs((HmIDCollection)ids, scenarioID, fieldTypeName, timeStepIndices[j]));
                            }
                        }
                    }
                    else
                    {
                        HmIDCollection ids = (this.ResultDataConnection.DomainDataSet.DomainElementManager(
                            concreteDomainElementTypeIDs[i])).ElementIDs();

                        for (int j = 0; j < timeStepIndices.Length; j++)
                        {
                            valuesOverTimeList.Add(this.GetValuesForElementIDs(ids, scenarioID, fieldTypeName, timeStepIndices[j]));
                        }
                    }
                }
            }

            // Copied into an array because StatisticsLibrary.GetStatisticValues takes
            // IDictionary[].
            IDictionary[] valuesOverTime = new IDictionary[valuesOverTimeList.Count];
            valuesOverTimeList.CopyTo(valuesOverTime, 0);

            return StatisticsLibrary.GetStatisticValues(valuesOverTime, statTypes);
        }

        #endregion

        #region Properties

        public IResultDataConnection ResultDataConnection
        {
            get { return resultDataConnection; }
        }

        public string ResultRecordTypeName
        {
            get { return resultRecordTypeName; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Stores both arguments as given; nothing is checked here.
        /// </summary>
        public ResultRecordDataBrokerBase(IResultDataConnection resultDataConnection, string resultRecordTypeName)
        {
            this.resultDataConnection = resultDataConnection;
            this.resultRecordTypeName = resultRecordTypeName;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The default does nothing; subclasses that hold per-scenario resources can override it.
        /// </summary>
        public virtual void Close(int scenarioID)
        { }

        #endregion

        #region Protected methods

        /// <summary>
        /// The field type must be a ResultFieldTypeBase, otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        protected internal ICollectionFieldListManager NewEmptyCollectionFieldListManager(IResultFieldType fieldType, int itemID, out DataTable dataTable)
        {
            return ((ResultFieldTypeBase)fieldType).NewEmptyCollectionFieldListManager(itemID, out dataTable);
        }

        /// <summary>
        /// Returns true only if every requested statistic is Maximum or Minimum and exactly one
        /// element type is given; an empty statTypes array passes the first test, so it then
        /// depends only on the type count.
        /// </summary>
        protected bool AreMinMaxSimpleStatisticsRequested(HmIDCollection domainElementTypes, StatisticType[] statTypes)
        {
            bool result = true;

            foreach (StatisticType t in statTypes)
            {
                if (t != StatisticType.Maximum && t != StatisticType.Minimum)
                {
                    result = false;
                    break;
                }
            }

            if (result)
            {
                result = domainElementTypes.Count == 1;
            }

            return result;
        }

        /// <summary>
        /// One output per requested statistic in the same order; anything that is not Maximum gets
        /// min, so [Maximum, Minimum, Maximum] gives [max, min, max].
        /// </summary>
        protected double[] BuildMinMaxValues(StatisticType[] statTypes, double max, double min)
        {
            double[] result = new double[statTypes.Length];
            for (int i = 0; i < result.Length; i++)
            {
                if (statTypes[i] == StatisticType.Maximum)
                {
                    result[i] = max;
                }
                else //minimum
                {
                    result[i] = min;
                }
            }
            return result;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Outside test runs, or below the size threshold, a fresh array is returned; for example,
        /// 2000 steps take 16000 bytes and are always fresh.
        /// </summary>
        protected double[] NewValuesOverTimeArray(int timeStepCount)
        {
            if (!TestUnitPermission.IsTestUnitRunning() || !DoesArrayFallInLOH(8, timeStepCount))
            {
                return new double[timeStepCount];
            }

            // The buffer is reallocated whenever the length differs; with a matching length it is
            // zeroed, so the caller sees the same contents a new array would have.
            if (this.m_valuesOverTimeBuffer == null || this.m_valuesOverTimeBuffer.Length != timeStepCount)
            {
                this.m_valuesOverTimeBuffer = new double[timeStepCount];
            }
            else //m_valuesOverTimeBuffer.Length == timeStepCount
            {
                System.Array.Clear(this.m_valuesOverTimeBuffer, 0, this.m_valuesOverTimeBuffer.Length);
            }

            return m_valuesOverTimeBuffer;
        }

        /// <summary>
        /// Compares the total byte size with LOHBytesThreshold; for example, 3000 doubles take 8 *
        /// 3000 = 24000 bytes, which is at least 20480, so the result is true.
        /// </summary>
        public static bool DoesArrayFallInLOH(int singleSizeInBytes, int length)
        {
            return singleSizeInBytes * length >= ResultRecordDataBrokerBase.LOHBytesThreshold;
        }

        #endregion
    }

}
