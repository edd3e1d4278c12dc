using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Domain.Application
{
    /// <summary>
    /// Wrapper class for a data source.
    /// Used to eliminate a new data source being created
    /// for every data source mapping that is returned by the database.
    /// </summary>
    internal class WrappedDataSource : IWrappedDataSource
    {
        /// <summary>
        /// Simple cache for signal value transformers.
        /// </summary>
        IDictionary<ScadaValueType, ISignalValueTransformer> m_signalValueTransformerCache;

        /// <summary>
        /// Contains a list of signal names that have had transformation errors logged already.
        /// </summary>
        Dictionary<string, ISignalValue> m_loggedSignalTransformationErrors;

        /// <summary>
        /// Contains the signalName of every signal with transformation warning.
        /// </summary>
        List<string> m_loggedMissingTransformationWarnings;
        /// <summary>
        /// Initializes a new instance of the <see cref="WrappedDataSource"/>
        /// class that wraps the passed data source.
        /// </summary>
        public WrappedDataSource(IDomainDataSet domainDataSet, int dataSourceId, IDataSource scadaDataSource)
        {
            DomainDataSet = domainDataSet;
            DataSource = scadaDataSource;
            DataSourceId = dataSourceId;
        }

        public ISignalValueTransformer GetSignalValueTransformer(ScadaValueType scadaValueType)
        {
            ISignalValueTransformer signalValueTransformer;
            // One transformer per value type is built on first use and reused for every signal of
            // this source.
            if (!SignalValueTransformerCache.TryGetValue(scadaValueType, out signalValueTransformer))
            {
                // A null from the factory is cached too, so the lookup is not repeated.
                signalValueTransformer = SignalValueTransformerFactory.NewSignalValueTransformer(DomainDataSet, DataSourceId, scadaValueType);
                SignalValueTransformerCache.Add(scadaValueType, signalValueTransformer);
            }

            return signalValueTransformer;
        }

        public void LogSignalTransformationError(string signalName, ISignalValue signalValue)
        {
            // Logged once per signal name for the life of this wrapper; later failures are
            // ignored, even with other values.
            if (LoggedSignalTransformationErrors.ContainsKey(signalName))
                return;

            LoggedSignalTransformationErrors.Add(signalName, signalValue);

            // A null raw value is logged as an empty string.
            var message = TextManager.Current["signalTransformer_TransformationError", signalName,
                signalValue.TimeStamp.ToString(), signalValue.RawValue == null ? string.Empty : signalValue.RawValue.ToString()];

            // Passes true, unlike the missing-transformer warning, which passes false.
            EventLogger.Instance.LogEvent(message, true);
        }

        public void LogMissingTransformatorWarning(string signalName, ScadaValueType scadaValueType)
        {
            // A signal is warned about only once, whatever value type is missing later.
            if (LoggedMissingTransformationWarnings.Contains(signalName))
                return;

            LoggedMissingTransformationWarnings.Add(signalName);

            // The value type appears only in this first message.
            string message = TextManager.Current["signalTransformer_TransformatorMissing", signalName,scadaValueType.ToString()];

            EventLogger.Instance.LogEvent(message, false);
        }

        /// <summary>
        /// Gets the wrapped data source.
        /// </summary>
        public IDataSource DataSource { get; private set; }

        /// <summary>
        /// Gets the domain data set.
        /// </summary>
        protected IDomainDataSet DomainDataSet { get; private set; }

        /// <summary>
        /// Gets or sets the data source ID.
        /// </summary>
        private int DataSourceId { get; set; }

        /// <summary>
        /// Transformers cached for better performance
        /// </summary>
        private IDictionary<ScadaValueType, ISignalValueTransformer> SignalValueTransformerCache
        {
            get
            {
                if (m_signalValueTransformerCache == null)
                {
                    m_signalValueTransformerCache = new Dictionary<ScadaValueType, ISignalValueTransformer>();
                }

                return m_signalValueTransformerCache;
            }
        }

        /// <summary>
        /// Contains a list of signal names that have had transformation errors logged already.
        /// </summary>
        private IDictionary<string, ISignalValue> LoggedSignalTransformationErrors
        {
            get
            {
                if (m_loggedSignalTransformationErrors == null)
                {
                    m_loggedSignalTransformationErrors = new Dictionary<string, ISignalValue>();
                }

                return m_loggedSignalTransformationErrors;
            }
        }

        /// <summary>
        /// Contains the signalName of every signal with transformation warning.
        /// </summary>
        private List<string> LoggedMissingTransformationWarnings
        {
            get
            {
                if (m_loggedMissingTransformationWarnings == null)
                {
                    m_loggedMissingTransformationWarnings = new List<string>();
                }

                return m_loggedMissingTransformationWarnings;
            }
        }
    }
}
