using System;
using System.Collections.Generic;

namespace Syrofen.SCADA.Domain.Application
{
    /// <summary>
    /// The UnavailableMappedSignal is used when the underlying data source is not available
    /// and all the values returned are unavailable.
    /// </summary>
    internal class UnavailableMappedSignal : IMappedSignal
    {
        private readonly ISignalValue m_signalNullValue;
        private readonly IWrappedDataSource m_wrappedDataSource;

        /// <summary>
        /// userd by the model object when the data source is missing.
        /// Value Quality and DateTime all default to the unavailable values.
        /// </summary>
        /// <param name="wrappedDataSource"></param>
        public UnavailableMappedSignal(IWrappedDataSource wrappedDataSource) : this(Double.NaN, DateTime.MinValue, SignalValueQuality.badNotConnected)
        {
            // The chained constructor runs first and builds the cached unavailable value, so only
            // the data source is left to store here.
            m_wrappedDataSource = wrappedDataSource;
        }

        /// <summary>
        /// Designed to be called by data sources to provide their implementation of IMappedSignal.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="dateTime"></param>
        /// <param name="quality"></param>
        public UnavailableMappedSignal(double value, DateTime dateTime, SignalValueQuality quality)
        {
            // One value is built once and shared by every read, so each caller gets the same
            // instance whatever time it asks for.
            m_signalNullValue = ScadaFactory.NewSignalValue(value, dateTime, quality);
        }

        /// <summary>
        /// Reads and returns the signal value.
        /// date time parameter is ignored as this is a null signal.
        /// </summary>
        /// <param name="referenceDateTime"></param>
        /// <returns></returns>
        public ISignalValue GetValue(DateTime referenceDateTime)
        {
            return m_signalNullValue;
        }

        /// <summary>
        /// Reads and returns the signal value.
        /// date time parameter is ignored as this is a null signal.
        /// </summary>
        /// <param name="referenceDateTime"></param>
        /// <param name="scadaValueType">The type of SCADA value to be read.</param>
        /// <returns></returns>
        public ISignalValue GetValue(DateTime referenceDateTime, ScadaValueType scadaValueType)
        {
            return m_signalNullValue;
        }

        /// <summary>
        /// Provides the single unavailable signal value; the period is ignored as this is a null signal.
        /// </summary>
        /// <param name="fromDate">Start date of the period (ignored)</param>
        /// <param name="toDate">End date of the period (ignored)</param>
        /// <returns>An enumerable collection holding the unavailable signal value once</returns>
        public IEnumerable<ISignalValue> GetValues(DateTime fromDate, DateTime toDate)
        {
            // A range query yields exactly one element, even when fromDate is after toDate.
            yield return m_signalNullValue;
        }

        /// <summary>
        /// returns the wrapped data source
        /// </summary>
        public IWrappedDataSource WrappedScadaDataSource
        {
            get { return m_wrappedDataSource; }
        }

        /// <summary>
        /// returns an empty string
        /// </summary>
        public string SignalName
        {
            // Every placeholder reports the same empty name, so name-keyed lookups cannot tell two
            // of them apart.
            get { return string.Empty; }
        }
    }
}
