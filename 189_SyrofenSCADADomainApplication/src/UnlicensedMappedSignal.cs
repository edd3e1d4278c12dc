using System;
using System.Collections.Generic;

namespace Syrofen.SCADA.Domain.Application
{
    /// <summary>
    /// The UnlicensedMappedSignal is used when the the license is missing.
    /// </summary>
    internal class UnlicensedMappedSignal : IMappedSignal
    {
        private readonly ISignalValue m_signalNullValue;
        private readonly IWrappedDataSource m_wrappedDataSource;

        /// <summary>
        /// used by the model object when the license is missing.
        /// The value is unavailable and the quality marks the data as unlicensed.
        /// </summary>
        /// <param name="wrappedDataSource"></param>
        public UnlicensedMappedSignal(IWrappedDataSource wrappedDataSource)
        {
            // The timestamp is taken once when the signal is built, not at each read, so later
            // reads return that construction time.
            m_signalNullValue = ScadaFactory.NewSignalValue(Double.NaN, DateTime.Now, SignalValueQuality.noLicense);
            m_wrappedDataSource = wrappedDataSource;
        }

        /// <summary>
        /// Reads and returns the signal value.
        /// date time parameter is ignored as this is a null signal.
        /// </summary>
        /// <param name="referenceDateTime"></param>
        /// <returns></returns>
        public ISignalValue GetValue(DateTime referenceDateTime)
        {
            // Value is NaN and quality noLicense on every call; the reference time plays no
            // part.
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
        /// Provides the single unlicensed signal value; the period is ignored as this is a null signal.
        /// </summary>
        /// <param name="fromDate">Start date of the period (ignored)</param>
        /// <param name="toDate">End date of the period (ignored)</param>
        /// <returns>An enumerable collection holding the unlicensed signal value once</returns>
        public IEnumerable<ISignalValue> GetValues(DateTime fromDate, DateTime toDate)
        {
            // A range query yields this single value once, whatever period is asked for.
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
            // The name is always empty, the same as for the unavailable placeholder.
            get { return String.Empty; }
        }
    }
}
