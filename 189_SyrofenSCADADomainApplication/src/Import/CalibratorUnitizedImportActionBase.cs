/*
 * Converts calibrator readings that carry physical units. Each raw value is converted from the
 * unit configured on its signal into the target field's unit. It then passes through a
 * TargetTransform, which derived classes set up by overriding InitializeTargetTransform.
 */
using System;
using Syrofen.Domain;
namespace Syrofen.SCADA.Domain.Application.Import
{
    public abstract class CalibratorUnitizedImportActionBase : CalibratorImportActionBase
    {
        private TargetTransform m_targetTransform;

        #region Constructors

        public CalibratorUnitizedImportActionBase(IDomainDataSet domainDataSet, int scenarioID, int scadaElementID, ScadaAdapter scadaAdapter, SCADAImportType scadaImportType, DateTime referenceDateTime,
            ISCADAImportTarget scadaImportTarget, bool ignoreInactiveElements, ImportStatistics importStatistics, int targetCalibrationProjectSnapshotID)
            : base(domainDataSet, scenarioID, scadaElementID, scadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget,
                   ignoreInactiveElements, importStatistics, targetCalibrationProjectSnapshotID)
        {
        }

        #endregion

        #region Protected Methods

        protected override bool TransformRawValue(double rawValue, int signalID, out double value)
        {
            // The source unit is found from the signal ID and ScadaUnitFieldName, which a derived
            // class supplies; the destination is the unit index of the target element's field.
            // This method has no failure path of its own and returns true.
            double dstValue = UnitConverter.ConvertFromScadaUnitToTargetUnit(DomainDataSet, signalID, ScadaUnitFieldName, rawValue, TargetElementInfo.TargetFieldUnitIndex);
            value = TargetTransform.TransformValue(dstValue);
            return true;
        }

        protected virtual void InitializeTargetTransform()
        {
            // Nothing On Purpose here: A Derived class can override this to
            // initialize a Transform
        }

        protected TargetTransform TargetTransform
        {
            get
            {
                if (m_targetTransform == null)
                {
                    // Created once, on first access, with InitializeTargetTransform handed over as
                    // its setup callback.
                    m_targetTransform = new TargetTransform(InitializeTargetTransform);
                }
                return m_targetTransform;
            }
        }
        #endregion
    }
}
