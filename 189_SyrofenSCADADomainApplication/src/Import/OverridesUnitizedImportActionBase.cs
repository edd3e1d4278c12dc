/*
 * Base for override imports whose readings carry units. Each reading is converted from the unit
 * named by the signal's ScadaUnitFieldName into a destination unit. It then passes through a
 * TargetTransform, which is created lazily and set up by overriding InitializeTargetTransform.
 */
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
	public abstract class OverridesUnitizedImportActionBase : OverridesImportActionBase
    {
        private TargetTransform m_targetTransform;

        public OverridesUnitizedImportActionBase(IDomainDataSet domainDataSet,
                                                 HistoricalOverrideElementInfo targetElementInfo,
                                                 ScadaAdapter scadaAdapter,
                                                 ISCADAImportTarget scadaImportTarget,
                                                 bool ignoreInactiveElements,
                                                 ImportStatistics importStatistics,
                                                 double minimumRelativeChange)
            : base(domainDataSet, targetElementInfo, scadaAdapter, scadaImportTarget, ignoreInactiveElements, importStatistics,
                   minimumRelativeChange)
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

        /// <summary>
        /// Created once, on first access, with InitializeTargetTransform handed over as its setup
        /// callback.
        /// </summary>
        protected TargetTransform TargetTransform
        {
            get
            {
                if (m_targetTransform == null)
                {
                    m_targetTransform = new TargetTransform(InitializeTargetTransform);
                }
                return m_targetTransform;
            }
        }

        #endregion

        #region Private Properties

        private double MinimumRelativeChange { get; set; }

        #endregion
    }
}
