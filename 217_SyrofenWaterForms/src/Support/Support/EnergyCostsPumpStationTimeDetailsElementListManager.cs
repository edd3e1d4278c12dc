/*
 * Exposes the pump station energy-cost result fields of one scenario as time-step list columns.
 * The constructor stores the element manager and then builds the supported field list. Each field
 * property looks its field up once, on first use, through the element manager's ResultField,
 * passing the engine name from EnergyCostEngineTypeName and a result record name, and then caches
 * it. InitializeSupportedFields reads every one of these properties, so construction triggers all
 * fourteen lookups. The list order follows the order of the Add calls. A null element manager
 * makes the override add nothing, not even what the base method would add.
 */
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Support
{
    /// <summary>
    /// Fully implements ITimeStepElementListManager for domain collections of pump station model elements.  Reserved for use with the Energy Cost engine.
    /// </summary>
    public class EnergyCostsPumpStationTimeDetailsElementListManager : TimeStepElementListManager
    {
        /// <summary>
        /// Held as IModelingElementManager but cast to Syrofen.Domain.IDomainElementManager in
        /// every field getter. An object without that interface throws InvalidCastException on the
        /// first field access, and when the manager is not null that access happens during
        /// construction.
        /// </summary>
        protected IModelingElementManager  m_elementManager;
        /// <summary>
        /// Each of these fields caches one result field, and null means it has not been looked up
        /// yet. If a lookup returns null, the getter repeats the lookup on every access, because
        /// the null check cannot tell the two cases apart.
        /// </summary>
        private IField m_timeChangeField = null;
        private IField m_dischargeField = null;
        private IField m_incrementalVolumePumpedField = null;
        private IField m_cumulativeVolumePumpedField = null;
        private IField m_waterPowerField = null;
        private IField m_pumpStationEfficiencyField = null;
        private IField m_wireToWaterEfficiencyField = null; 
        private IField m_wirePowerField = null;
        private IField m_incrementalEnergyUsedField = null;
        private IField m_cumulativeEnergyUsedField = null;
        private IField m_energyPriceField = null;
        private IField m_incrementalEnergyCostField = null;
        private IField m_cumulativeEnergyCostField = null;
        private IField m_costPerVolumeField = null;

        /// <summary>
        /// The base constructor runs first with the time steps, scenario id and scenario manager.
        /// The element manager is stored before InitializeSupportedFields because that override
        /// checks it, and every getter it calls dereferences it.
        /// </summary>
        public EnergyCostsPumpStationTimeDetailsElementListManager(double[] timeSteps, int scenarioId, IScenarioManager scenarioManager, IModelingElementManager idahoPumpStationElementManager)
            : base(timeSteps, scenarioId, scenarioManager)
        {
            m_elementManager = idahoPumpStationElementManager;
            InitializeSupportedFields();
        }

        public IField TimeChangeField
        {
            get
            {
                // On the first access the getter asks the element manager for the field by name,
                // engine type and record name. Later accesses return the cached object without
                // another lookup.
                if (m_timeChangeField == null)
                    m_timeChangeField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("HmiScenarioResultRecord_TimeChange",
                        EnergyCostEngineTypeName, "HmiScenarioResultRecord");
                return m_timeChangeField;
            }
        }
        public IField DischargeField
        {
            get
            {
                // Same lazy pattern as TimeChangeField, but this getter and every getter below use
                // the IdahoPumpStationEnergyCostResults record instead of HmiScenarioResultRecord.
                if (m_dischargeField == null)
                    m_dischargeField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoPumpStationEnergyCostResults_TotalFlow",
                        EnergyCostEngineTypeName, "IdahoPumpStationEnergyCostResults");
                return m_dischargeField;
            }
        }

        public IField IncrementalVolumePumpedField
        {
            get
            {
                if (m_incrementalVolumePumpedField == null)
                    m_incrementalVolumePumpedField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoPumpStationEnergyCostResults_IncrementalVolumePumped",
                        EnergyCostEngineTypeName, "IdahoPumpStationEnergyCostResults");
                return m_incrementalVolumePumpedField;
            }
        }

        public IField CumulativeVolumePumpedField
        {
            get
            {
                if (m_cumulativeVolumePumpedField == null)
                    m_cumulativeVolumePumpedField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoPumpStationEnergyCostResults_CumulativeVolumePumped",
                        EnergyCostEngineTypeName, "IdahoPumpStationEnergyCostResults");
                return m_cumulativeVolumePumpedField;
            }
        }

        public IField WaterPowerField
        {
            get
            {
                if (m_waterPowerField == null)
                    m_waterPowerField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoPumpStationEnergyCostResults_WaterPower",
                        EnergyCostEngineTypeName, "IdahoPumpStationEnergyCostResults");
                return m_waterPowerField;
            }
        }

        public IField PumpStationEfficiencyField
        {
            get
            {
                if (m_pumpStationEfficiencyField == null)
                    m_pumpStationEfficiencyField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoPumpStationEnergyCostResults_EfficiencyPumpStation",
                        EnergyCostEngineTypeName, "IdahoPumpStationEnergyCostResults");
                return m_pumpStationEfficiencyField;
            }
        }

        public IField WireToWaterEfficiencyField
        {
            get
            {
                if (m_wireToWaterEfficiencyField == null)
                    m_wireToWaterEfficiencyField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoPumpStationEnergyCostResults_WireToWaterEfficiency",
                        EnergyCostEngineTypeName, "IdahoPumpStationEnergyCostResults");
                return m_wireToWaterEfficiencyField;
            }
        }

        public IField WirePowerField
        {
            get
            {
                if (m_wirePowerField == null)
                    m_wirePowerField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoPumpStationEnergyCostResults_WirePower",
                        EnergyCostEngineTypeName, "IdahoPumpStationEnergyCostResults");
                return m_wirePowerField;
            }
        }

        public IField IncrementalEnergyUsedField
        {
            get
            {
                if (m_incrementalEnergyUsedField == null)
                    m_incrementalEnergyUsedField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoPumpStationEnergyCostResults_IncrementalEnergyUsed",
                        EnergyCostEngineTypeName, "IdahoPumpStationEnergyCostResults");
                return m_incrementalEnergyUsedField;
            }
        }

        public IField CumulativeEnergyUsedField
        {
            get
            {
                if (m_cumulativeEnergyUsedField == null)
                    m_cumulativeEnergyUsedField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoPumpStationEnergyCostResults_CumulativeEnergyUsed",
                        EnergyCostEngineTypeName, "IdahoPumpStationEnergyCostResults");
                return m_cumulativeEnergyUsedField;
            }
        }

        public IField EnergyPriceField
        {
            get
            {
                if (m_energyPriceField == null)
                    m_energyPriceField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoPumpStationEnergyCostResults_EnergyPrice",
                        EnergyCostEngineTypeName, "IdahoPumpStationEnergyCostResults");
                return m_energyPriceField;
            }
        }

        public IField IncrementalEnergyCostField
        {
            get
            {
                if (m_incrementalEnergyCostField == null)
                    m_incrementalEnergyCostField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoPumpStationEnergyCostResults_IncrementalEnergyCost",
                        EnergyCostEngineTypeName, "IdahoPumpStationEnergyCostResults");
                return m_incrementalEnergyCostField;
            }
        }

        public IField CumulativeEnergyCostField
        {
            get
            {
                if (m_cumulativeEnergyCostField == null)
                    m_cumulativeEnergyCostField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoPumpStationEnergyCostResults_CumulativeEnergyCost",
                        EnergyCostEngineTypeName, "IdahoPumpStationEnergyCostResults");
                return m_cumulativeEnergyCostField;
            }
        }

        public IField CostPerVolumeField
        {
            get
            {
                if (m_costPerVolumeField == null)
                    m_costPerVolumeField = ((Syrofen.Domain.IDomainElementManager)m_elementManager).ResultField("IdahoPumpStationEnergyCostResults_CostPerUnitVolume",
                        EnergyCostEngineTypeName, "IdahoPumpStationEnergyCostResults");
                return m_costPerVolumeField;
            }
        }

        /// <summary>
        /// Runs from the constructor. The whole body is skipped when m_elementManager is null,
        /// which avoids the cast and dereference in each getter. Whatever the base method adds
        /// comes before the energy cost fields in m_supportedFields.
        /// </summary>
        protected override void InitializeSupportedFields()
        {
            if (m_elementManager != null)
            {
                base.InitializeSupportedFields();
                // Reading each property here forces its lookup, so all fourteen fields are
                // resolved at construction rather than when first used elsewhere.
                m_supportedFields.Add(TimeChangeField);
                m_supportedFields.Add(DischargeField);
                m_supportedFields.Add(IncrementalVolumePumpedField);
                m_supportedFields.Add(CumulativeVolumePumpedField);
                m_supportedFields.Add(WaterPowerField);
                m_supportedFields.Add(PumpStationEfficiencyField);
                m_supportedFields.Add(WireToWaterEfficiencyField);
                m_supportedFields.Add(WirePowerField);
                m_supportedFields.Add(IncrementalEnergyUsedField);
                m_supportedFields.Add(CumulativeEnergyUsedField);
                m_supportedFields.Add(EnergyPriceField);
                m_supportedFields.Add(IncrementalEnergyCostField);
                m_supportedFields.Add(CumulativeEnergyCostField);
                m_supportedFields.Add(CostPerVolumeField);
            }
        }

        /// <summary>
        /// This engine name is passed to every ResultField lookup above, so changing it retargets
        /// all fourteen fields at once.
        /// </summary>
        protected string EnergyCostEngineTypeName
        {
            get { return "EnergyCostEngine"; }
        }

    }
}
