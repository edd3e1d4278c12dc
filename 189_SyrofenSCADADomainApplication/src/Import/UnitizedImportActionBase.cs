/*
 * Base for initial-settings imports whose readings carry units. Each reading is converted from the
 * unit named by the signal's ScadaUnitFieldName into the destination unit. It then passes through
 * a lazily created TargetTransform, which derived classes set up by overriding
 * InitializeTargetTransform.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public abstract class UnitizedImportActionBase : InitialSettingsImportActionBase
    {
        private TargetTransform m_targetTransform;

        public UnitizedImportActionBase(IDomainDataSet domainDataSet, int scenarioID,
			                            int scadaElementID, ScadaAdapter scadaAdapter, SCADAImportType scadaImportType,
			                            DateTime referenceDateTime, ISCADAImportTarget scadaImportTarget, 
                                        bool ignoreInactiveElements, ImportStatistics importStatistics,
                                        ISCADAImportActionObserver actionObserver)
            : base(domainDataSet, scenarioID, scadaElementID, scadaAdapter, scadaImportType, referenceDateTime,
                   scadaImportTarget, ignoreInactiveElements, importStatistics, actionObserver)
    {
    }

        #region ImportActionBase Members

        protected override bool TransformRawValue(double rawValue, int signalID, out double value)
        {
            Syrofen.Support.Units.UnitConversionManager.UnitIndex unitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.UnitlessUnit;
            // When the import target overrides units, its own unit, looked up by the target field
            // name, takes precedence; otherwise the target field's unit is used. The UnitlessUnit
            // start value is replaced in both branches.
            if (ScadaImportTarget.OverridesUnit)
            {
                unitIndex = ScadaImportTarget.GetTargetUnit(TargetElementInfo.TargetField.Name);
            }
            else
            {
                unitIndex = TargetElementInfo.TargetFieldUnitIndex;
            }
            double dstValue = UnitConverter.ConvertFromScadaUnitToTargetUnit(DomainDataSet, signalID, ScadaUnitFieldName, rawValue, unitIndex);
            value = TargetTransform.TransformValue(dstValue);

            // There is no failure path here, so every reading is accepted.
            return true;
        }

        #endregion

        #region Protected Methods

        protected virtual void InitializeTargetTransform()
        {
            // Nothing On Purpose here: A Derived class can override this to
            // initialize a Transform
        }

        protected TargetTransform TargetTransform
        {
            get
            {
                // Built once, on first access, with InitializeTargetTransform handed over as its
                // setup callback.
                if (m_targetTransform == null)
                {
                    m_targetTransform = new TargetTransform(InitializeTargetTransform);
                }
                return m_targetTransform;
            }
        }

        #endregion
    }
}
