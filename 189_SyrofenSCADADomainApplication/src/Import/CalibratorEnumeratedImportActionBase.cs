/*
 * Maps integer-coded SCADA readings to the numeric values a calibration target stores. A derived
 * class names the SCADA value type to request and fills the mapping by overriding
 * InitializeTargetEnumerationMapping; the mapping is built lazily on first use. Historical reads
 * are taken at ReferenceDateTime and realtime reads at the local clock time. Each raw reading then
 * goes through TransformRawValue, which looks the code up in the mapping and either returns the
 * mapped value or logs the code and rejects it.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public abstract class CalibratorEnumeratedImportActionBase : CalibratorUnitlessImportActionBase
    {
        /// <summary>
        /// Null until TargetEnumerationMapping is first read; from then on it holds the one mapping
        /// this action uses.
        /// </summary>
        private TargetEnumerationMapping m_targetEnumerationMapping;

        #region Abstract Properties and Methods

        protected abstract ScadaValueType ScadaValueType { get; }

        #endregion
        
        #region Constructors

        public CalibratorEnumeratedImportActionBase(IDomainDataSet domainDataSet, int scenarioID, int scadaElementID, ScadaAdapter scadaAdapter, SCADAImportType scadaImportType, DateTime referenceDateTime, ISCADAImportTarget scadaImportTarget, 
            bool ignoreInactiveElements, ImportStatistics importStatistics, int targetCalibrationProjectSnapshotID)
            : base(domainDataSet, scenarioID, scadaElementID, scadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics,
                   targetCalibrationProjectSnapshotID)
        {
        }
        
        #endregion

        #region Protected Methods

        protected override bool TransformRawValue(double rawValue, int signalID, out double value)
        {
            double mappedValue = 0.0;
            // Convert.ToInt32 rounds to the nearest integer with ties to even, so 1.6 becomes 2
            // and 2.5 also becomes 2; a reading outside the Int32 range throws OverflowException
            // instead of returning false.
            int scadaEnumeration = Convert.ToInt32(rawValue);
            if (TargetEnumerationMapping.GetMappedValue(scadaEnumeration, out mappedValue))
            {
                value = mappedValue;
                return true;
            }
                                                                                                                     
            // An unmapped code is logged with the element label, the code received and the list of
            // valid codes, and the caller gets false with a value of 0.0.
            EventLogger.Instance.LogEvent(TextManager.Current["CalibratorEnumeratedImportActionBase_InvalidEnumerationValue", ScadaElementLabel, scadaEnumeration.ToString(),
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

        protected virtual void InitializeTargetEnumerationMapping()
        {
            // Nothing On Purpose here: A Derived class can override this to
            // initialize a TargetEnumerationMapping
        }

        /// <summary>
        /// Derived overrides of InitializeTargetEnumerationMapping add their pairs through this
        /// same property, so the callback can only work once the field above has been assigned.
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
    }
}
