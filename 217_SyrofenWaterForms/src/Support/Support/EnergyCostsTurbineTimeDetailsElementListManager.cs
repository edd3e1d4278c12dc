/*
 * Lists turbine energy cost details per time step by appending result fields, looked up on a
 * turbine element manager, to the columns of the base time step list. Each result field is
 * resolved lazily through IDomainElementManager.ResultField and cached in its own member.
 * Discharge and head come from the scenario's active numerical engine; every other field,
 * including the time change from HmiScenarioResultRecord, comes from the engine named by
 * EnergyCostEngineTypeName. The turbine manager must be stored before InitializeSupportedFields
 * adds these fields, which is why the constructor calls it after the assignment.
 */
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Support
{
    public class EnergyCostsTurbineTimeDetailsElementListManager : TimeStepElementListManager
    {
        /// <summary>
        /// The turbine manager supplied by the caller. Each result field getter casts it to
        /// IDomainElementManager, so the first getter call throws InvalidCastException if it
        /// doesn't implement that interface.
        /// </summary>
        protected IModelingElementManager m_elementManager;

        /// <summary>
        /// Cached result fields, one per column; each stays null until its getter first resolves a
        /// non-null field.
        /// </summary>
        IField m_timeChangeField;
        IField m_dischargeField;
        IField m_headField;
        IField m_incrementalVolumePassedField;
        IField m_cumulativeVolumePassedField;
        IField m_waterPowerField;
        IField m_waterToWireEfficiencyField;
        IField m_wirePowerField;
        IField m_incrementalEnergyGeneratedField;
        IField m_cumulativeEnergyGeneratedField;
        IField m_energyPriceField;
        IField m_incrementalEnergyBenefitField;
        IField m_cumulativeEnergyBenefitField;
        IField m_benefitPerVolumeField;
        IField m_turbineSpeedField;

        /// <summary>
        /// The base constructor receives the time steps, scenario ID and scenario manager.
        /// InitializeSupportedFields is then called with m_elementManager already set, so the
        /// turbine fields are added. If the turbine manager is null, the override adds nothing.
        /// </summary>
        public EnergyCostsTurbineTimeDetailsElementListManager(double[] timeSteps, int scenarioId,
            IScenarioManager scenarioManager, IModelingElementManager turbineElementManager)
            : base(timeSteps, scenarioId, scenarioManager)
        {
            m_elementManager = turbineElementManager;
            InitializeSupportedFields();
        }

        /// <summary>
        /// Resolved on first access and cached; if ResultField returns null, the lookup is repeated
        /// on each access. The three arguments are the result field name, the engine type name and
        /// the result record holding it. The field name is the record name followed by an
        /// underscore and the attribute.
        /// </summary>
        public IField TimeChangeField
        {
            get
            {
                if (m_timeChangeField == null)
                {
                    m_timeChangeField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("HmiScenarioResultRecord_TimeChange", EnergyCostEngineTypeName, "HmiScenarioResultRecord");
                }

                return m_timeChangeField;
            }
        }

        /// <summary>
        /// Discharge and head use NumericalEngineTypeName and the IdahoTurbineResults record,
        /// rather than the energy cost engine and its record.
        /// </summary>
        public IField DischargeField
        {
            get
            {
                if (m_dischargeField == null)
                {
                    m_dischargeField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoTurbineResults_Discharge", NumericalEngineTypeName, "IdahoTurbineResults");
                }

                return m_dischargeField;
            }
        }
        /// <summary>
        /// The head column is backed by the IdahoTurbineResults_Headloss result.
        /// </summary>
        public IField HeadField
        {
            get
            {
                if (m_headField == null)
                {
                    m_headField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoTurbineResults_Headloss", NumericalEngineTypeName, "IdahoTurbineResults");
                }

                return m_headField;
            }
        }

        /// <summary>
        /// This getter and the ones after it, up to and including TurbineSpeedField, read from the
        /// IdahoTurbineEnergyCostResults record on the energy cost engine. All of them cache the
        /// field once a lookup returns a non-null value.
        /// </summary>
        public IField IncrementalVolumePassedField
        {
            get
            {
                if (m_incrementalVolumePassedField == null)
                {
                    m_incrementalVolumePassedField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoTurbineEnergyCostResults_IncrementalVolumePassed", EnergyCostEngineTypeName, "IdahoTurbineEnergyCostResults");
                }

                return m_incrementalVolumePassedField;
            }
        }
        public IField CumulativeVolumePassedField
        {
            get
            {
                if (m_cumulativeVolumePassedField == null)
                {
                    m_cumulativeVolumePassedField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoTurbineEnergyCostResults_CumulativeVolumePassed", EnergyCostEngineTypeName, "IdahoTurbineEnergyCostResults");
                }

                return m_cumulativeVolumePassedField;
            }
        }
        public IField WaterPowerField
        {
            get
            {
                if (m_waterPowerField == null)
                {
                    m_waterPowerField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoTurbineEnergyCostResults_WaterPower", EnergyCostEngineTypeName, "IdahoTurbineEnergyCostResults");
                }

                return m_waterPowerField;
            }
        }
        public IField WaterToWireEfficiencyField
        {
            get
            {
                if (m_waterToWireEfficiencyField == null)
                {
                    m_waterToWireEfficiencyField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoTurbineEnergyCostResults_WaterToWireEfficiency", EnergyCostEngineTypeName, "IdahoTurbineEnergyCostResults");
                }

                return m_waterToWireEfficiencyField;
            }
        }
        public IField WirePowerField
        {
            get
            {
                if (m_wirePowerField == null)
                {
                    m_wirePowerField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoTurbineEnergyCostResults_WirePower", EnergyCostEngineTypeName, "IdahoTurbineEnergyCostResults");
                }

                return m_wirePowerField;
            }
        }
        public IField IncrementalEnergyGeneratedField
        {
            get
            {
                if (m_incrementalEnergyGeneratedField == null)
                {
                    m_incrementalEnergyGeneratedField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoTurbineEnergyCostResults_IncrementalEnergyGenerated", EnergyCostEngineTypeName, "IdahoTurbineEnergyCostResults");
                }

                return m_incrementalEnergyGeneratedField;
            }
        }

        public IField CumulativeEnergyGeneratedField
        {
            get
            {
                if (m_cumulativeEnergyGeneratedField == null)
                {
                    m_cumulativeEnergyGeneratedField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoTurbineEnergyCostResults_CumulativeEnergyGenerated", EnergyCostEngineTypeName, "IdahoTurbineEnergyCostResults");
                }

                return m_cumulativeEnergyGeneratedField;
            }
        }
        public IField EnergyPriceField
        {
            get
            {
                if (m_energyPriceField == null)
                {
                    m_energyPriceField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoTurbineEnergyCostResults_EnergyPrice", EnergyCostEngineTypeName, "IdahoTurbineEnergyCostResults");
                }

                return m_energyPriceField;
            }
        }
       
        public IField IncrementalEnergyBenefitField
        {
            get
            {
                if (m_incrementalEnergyBenefitField == null)
                {
                    m_incrementalEnergyBenefitField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoTurbineEnergyCostResults_IncrementalEnergyBenefit", EnergyCostEngineTypeName, "IdahoTurbineEnergyCostResults");
                }

                return m_incrementalEnergyBenefitField;
            }
        }
        public IField CumulativeEnergyBenefitField
        {
            get
            {
                if (m_cumulativeEnergyBenefitField == null)
                {
                    m_cumulativeEnergyBenefitField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoTurbineEnergyCostResults_CumulativeEnergyBenefit", EnergyCostEngineTypeName, "IdahoTurbineEnergyCostResults");
                }

                return m_cumulativeEnergyBenefitField;
            }
        }
        /// <summary>
        /// Exposed as BenefitPerVolume but looked up under the result name BenefitPerUnitVolume.
        /// </summary>
        public IField BenefitPerVolumeField
        {
            get
            {
                if (m_benefitPerVolumeField == null)
                {
                    m_benefitPerVolumeField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoTurbineEnergyCostResults_BenefitPerUnitVolume", EnergyCostEngineTypeName, "IdahoTurbineEnergyCostResults");
                }

                return m_benefitPerVolumeField;
            }
        }

        public IField TurbineSpeedField
        {
            get
            {
                if (m_turbineSpeedField == null)
                {
                    m_turbineSpeedField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoTurbineEnergyCostResults_TurbineSpeed", EnergyCostEngineTypeName, "IdahoTurbineEnergyCostResults");
                }

                return m_turbineSpeedField;
            }
        }
        /// <summary>
        /// Does nothing while m_elementManager is null, so it only takes effect once the
        /// constructor has stored the turbine manager. Otherwise the base columns are set up first
        /// and the turbine fields are appended after them in the order listed. The Adds rely on the
        /// base call leaving m_supportedFields non-null. Each Add runs the matching lazy getter, so
        /// the result lookups happen here.
        /// </summary>
        protected override void InitializeSupportedFields()
        {
            if (m_elementManager != null)
            {
                base.InitializeSupportedFields();
                m_supportedFields.Add(TimeChangeField);
                m_supportedFields.Add(DischargeField);
                m_supportedFields.Add(HeadField);
                m_supportedFields.Add(IncrementalVolumePassedField);
                m_supportedFields.Add(CumulativeVolumePassedField);
                m_supportedFields.Add(WaterPowerField);
                m_supportedFields.Add(WaterToWireEfficiencyField);
                m_supportedFields.Add(WirePowerField);
                m_supportedFields.Add(IncrementalEnergyGeneratedField);
                m_supportedFields.Add(CumulativeEnergyGeneratedField);
                m_supportedFields.Add(EnergyPriceField);
                m_supportedFields.Add(IncrementalEnergyBenefitField);
                m_supportedFields.Add(CumulativeEnergyBenefitField);
                m_supportedFields.Add(BenefitPerVolumeField);
            }
        }

        /// <summary>
        /// Fixed engine type name used for every lookup in this class except discharge and head.
        /// </summary>
        protected string EnergyCostEngineTypeName
        {
            get { return "EnergyCostEngine"; }
        }
    }
}
