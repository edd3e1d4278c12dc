/*
 * Maps integer-coded SCADA readings to the numeric values an initial-settings target stores, with
 * an action observer passed on to the base. A derived class names the SCADA value type to request
 * and fills the mapping by overriding InitializeTargetEnumerationMapping; the mapping is created
 * lazily on first use. Historical reads are taken at ReferenceDateTime and realtime reads at the
 * local clock time. TransformRawValue replaces the pass-through of UnitlessImportActionBase with a
 * lookup that rejects unknown codes.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Domain.Application.Import
{
	public abstract class EnumeratedImportActionBase : UnitlessImportActionBase
    {
        /// <summary>
        /// Null until TargetEnumerationMapping is first read; from then on it holds the one mapping
        /// this action uses.
        /// </summary>
        private TargetEnumerationMapping m_targetEnumerationMapping;

        public EnumeratedImportActionBase(IDomainDataSet domainDataSet,
                                          int scenarioID,
			                              int scadaElementID,
                                          ScadaAdapter scadaAdapter,
                                          SCADAImportType scadaImportType,
			                              DateTime referenceDateTime,
                                          ISCADAImportTarget scadaImportTarget,
                                          bool ignoreInactiveElements,
                                          ImportStatistics importStatistics,
                                          ISCADAImportActionObserver actionObserver)
            : base(domainDataSet, scenarioID, scadaElementID, scadaAdapter, scadaImportType, referenceDateTime,
                   scadaImportTarget, ignoreInactiveElements, importStatistics, actionObserver)
        {
        }

        #region ImportActionBase Members
        
        protected override bool TransformRawValue(double rawValue, int signalID, out double value)
        {
            double mappedValue = 0.0;
            // Convert.ToInt32 rounds to the nearest integer with ties to even, so 0.6 becomes 1
            // and 0.5 becomes 0; a reading outside the Int32 range throws OverflowException
            // instead of returning false.
            int scadaEnumeration = Convert.ToInt32(rawValue);
            if (TargetEnumerationMapping.GetMappedValue(scadaEnumeration, out mappedValue))
            {
                value = mappedValue;
                return true;
            }
                                                                                                                     
            // An unmapped code is logged with the element label, the code received and the
            // comma-separated valid codes, and the caller gets false with a value of 0.0.
            EventLogger.Instance.LogEvent(TextManager.Current["EnumeratedImportActionBase_InvalidEnumerationValue", ScadaElementLabel, scadaEnumeration.ToString(),
                                                              TargetEnumerationMapping.GetValidEnumerationValuesAsCSV()], false);
            value = 0.0;
            return false;
        }

        protected override double GetHistoricalSignalValue()
        {
            return ScadaAdapter.GetSignalValue(HistoricalSignalID, ScadaValueType, ReferenceDateTime);
        }

        protected override double GetRealtimeSignalValue()
        {
            return ScadaAdapter.GetSignalValue(RealtimeSignalID, ScadaValueType, DateTime.Now);
        }

        #endregion

        #region Protected Methods

        protected virtual void InitializeTargetEnumerationMapping()
        {
            // Nothing On Purpose here: A Derived class can override this to
            // initialize a TargetEnumerationMapping
        }

        /// <summary>
        /// Derived overrides of InitializeTargetEnumerationMapping add their pairs through this
        /// same property, so the callback can only work once the field has been assigned here.
        /// </summary>
        protected TargetEnumerationMapping TargetEnumerationMapping
        {
            get
            {
                if (m_targetEnumerationMapping == null)
                {
                    m_targetEnumerationMapping = new TargetEnumerationMapping(InitializeTargetEnumerationMapping);
                }
                return m_targetEnumerationMapping;
            }
        }

        #endregion

        #region Abstract Properties and Methods

            protected abstract ScadaValueType ScadaValueType { get; }
        #endregion
    }
}
