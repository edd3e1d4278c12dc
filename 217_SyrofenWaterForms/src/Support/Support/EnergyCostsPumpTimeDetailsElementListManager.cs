using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Water.Forms.Application.Analysis.EnergyCosts;

namespace Syrofen.Water.Forms.Support.Support
{
    /// <summary>                                              
    /// Manages details for a given pump for a range of time   
    /// steps. Assumes that the ScenarioId should have previously 
    /// been ran and results copied back to the individual element 
    /// managers.                                                 
    /// </summary>                                                
    public class EnergyCostsPumpTimeDetailsElementListManager : TimeStepElementListManager
    {
        /// <summary>
        /// Set by the constructor before the supported fields are built. The lazy field getters
        /// below read it, so they must not run before it is assigned.
        /// </summary>
        protected IModelingElementManager m_elementManager;

        #region Fieldcache

        /// <summary>
        /// Each field is resolved once, on first use, and cached here. A later read returns the
        /// same IField instance.
        /// </summary>
        private IField m_timeChangeField;
        private IField m_dischargeField;
        private IField m_headField;
        private IField m_incrementalVolumePumpedField;
        private IField m_cumulativeVolumePumpedField;
        private IField m_waterPowerField;
        private IField m_pumpEfficiencyField;
        private IField m_wireToWaterEfficiencyField;
        private IField m_motorEfficiencyField;
        private IField m_wirePowerField;
        private IField m_incrementalEnergyUsedField;
        private IField m_cumulativeEnergyUsedField;
        private IField m_energyPriceField;
        private IField m_incrementalEnergyCostField;
        private IField m_cumulativeEnergyCostField;
        private IField m_costPerVolumeField;
        private IField m_pumpSpeedField;

        #endregion

        /// <summary>                                                      
        /// Initializes a new instance of the                              
        /// EnergyCostsPumpTimeDetailsElementListManager.
        /// </summary>                                           
        /// <param name="timeSteps">                           
        /// The list of time steps to iterate over below.
        /// </param>                                                
        /// <param name="scenarioId">                               
        /// The scenario id used to find the pump results.
        /// </param>                                                 
        /// <param name="scenarioManager">                             
        /// The scenario manager containing enrgy costs results.
        /// </param>                                               
        /// <param name="standardPumpElementManager">   
        /// The pump element manager used to retrieve 
        /// pump results.                                        
        /// </param>
        public EnergyCostsPumpTimeDetailsElementListManager(double[] timeSteps, int scenarioId, IScenarioManager scenarioManager, IModelingElementManager standardPumpElementManager, EnergyCostFormMetaData energyCostMetaData) :
            base(timeSteps, scenarioId, scenarioManager)
        {
            // The metadata must be assigned before InitializeSupportedFields runs, because the
            // discharge and head getters read their labels and record name from it.
            EnergyCostMetaData = energyCostMetaData;
            m_elementManager = standardPumpElementManager;
            // This is a virtual call in the constructor. A derived override runs before the
            // derived constructor body, so an override may rely only on state set by this base
            // constructor.
            InitializeSupportedFields();
        }

        /// <summary>
        /// Gets the time change field.
        /// </summary>
        /// <value>The time change field.</value>
        public IField TimeChangeField
        {
            get
            {
                // The lookup is only retried while the cached value is null. If ResultField
                // returns null, every access repeats the lookup.
                if (m_timeChangeField == null)
                {
                    m_timeChangeField = ((Syrofen.Domain.IDomainElementManager)this.m_elementManager).ResultField("HmiScenarioResultRecord_TimeChange", EnergyCostEngineTypeName, "HmiScenarioResultRecord");
                }

                return m_timeChangeField;
            }
        }

        /// <summary>
        /// Gets the discharge field.
        /// </summary>
        /// <value>The discharge field.</value>
        public IField DischargeField
        {
            get
            {
                if (m_dischargeField == null)
                {
                    // Discharge and head come from the numerical engine's pump results record
                    // named by the metadata. The energy figures below come from the energy cost
                    // engine, so the two groups can be keyed to different engines.
                    m_dischargeField = ((Syrofen.Domain.IDomainElementManager)this.m_elementManager).ResultField(EnergyCostMetaData.DischargeFieldLabel, NumericalEngineTypeName, EnergyCostMetaData.PumpResultsRecord);
                }

                return m_dischargeField;
            }
        }

        /// <summary>
        /// Gets the head field.
        /// </summary>
        /// <value>The head field.</value>
        public IField HeadField
        {
            get
            {
                if (m_headField == null)
                {
                    // This uses the same engine and record as discharge, so both columns come from
                    // one result set.
                    m_headField = ((Syrofen.Domain.IDomainElementManager)this.m_elementManager).ResultField(EnergyCostMetaData.HeadFieldLabel, NumericalEngineTypeName, EnergyCostMetaData.PumpResultsRecord);
                }

                return m_headField;
            }
        }

        /// <summary>
        /// Gets the incremental volume pumped field.
        /// </summary>
        /// <value>The incremental volume pumped field.</value>
        public IField IncrementalVolumePumpedField
        {
            get
            {
                if (m_incrementalVolumePumpedField == null)
                {
                    // From here on, each field is read from the energy cost engine's
                    // "IdahoPumpEnergyCostResults" record and is named by that record plus a
                    // member suffix.
                    m_incrementalVolumePumpedField = ((Syrofen.Domain.IDomainElementManager)this.m_elementManager).ResultField("IdahoPumpEnergyCostResults_IncrementalVolumePumped", EnergyCostEngineTypeName, "IdahoPumpEnergyCostResults");
                }

                return m_incrementalVolumePumpedField;
            }
        }

        /// <summary>
        /// Gets the cumulative volume pumped field.
        /// </summary>
        /// <value>The cumulative volume pumped field.</value>
        public IField CumulativeVolumePumpedField
        {
            get
            {
                if (m_cumulativeVolumePumpedField == null)
                {
                    m_cumulativeVolumePumpedField = ((Syrofen.Domain.IDomainElementManager)this.m_elementManager).ResultField("IdahoPumpEnergyCostResults_CumulativeVolumePumped", EnergyCostEngineTypeName, "IdahoPumpEnergyCostResults");
                }

                return m_cumulativeVolumePumpedField;
            }
        }

        /// <summary>
        /// Gets the water power field.
        /// </summary>
        /// <value>The water power field.</value>
        public IField WaterPowerField
        {
            get
            {
                if (m_waterPowerField == null)
                {
                    m_waterPowerField = ((Syrofen.Domain.IDomainElementManager)this.m_elementManager).ResultField("IdahoPumpEnergyCostResults_WaterPower", EnergyCostEngineTypeName, "IdahoPumpEnergyCostResults");
                }

                return m_waterPowerField;
            }
        }

        /// <summary>
        /// Gets the pump efficiency field.
        /// </summary>
        /// <value>The pump efficiency field.</value>
        public IField PumpEfficiencyField
        {
            get
            {
                if (m_pumpEfficiencyField == null)
                {
                    m_pumpEfficiencyField = ((Syrofen.Domain.IDomainElementManager)this.m_elementManager).ResultField("IdahoPumpEnergyCostResults_PumpEfficiency", EnergyCostEngineTypeName, "IdahoPumpEnergyCostResults");
                }

                return m_pumpEfficiencyField;
            }
        }

        /// <summary>
        /// Gets the wire to water efficiency field.
        /// </summary>
        /// <value>The wire to water efficiency field.</value>
        public IField WireToWaterEfficiencyField
        {
            get
            {
                if (m_wireToWaterEfficiencyField == null)
                {
                    m_wireToWaterEfficiencyField = ((Syrofen.Domain.IDomainElementManager)this.m_elementManager).ResultField("IdahoPumpEnergyCostResults_WireToWaterEfficiency", EnergyCostEngineTypeName, "IdahoPumpEnergyCostResults");
                }

                return m_wireToWaterEfficiencyField;
            }
        }

        /// <summary>
        /// Gets the motor efficiency field.
        /// </summary>
        /// <value>The motor efficiency field.</value>
        public IField MotorEfficiencyField
        {
            get
            {
                if (m_motorEfficiencyField == null)
                {
                    m_motorEfficiencyField = ((Syrofen.Domain.IDomainElementManager)this.m_elementManager).ResultField("IdahoPumpEnergyCostResults_MotorEfficiency", EnergyCostEngineTypeName, "IdahoPumpEnergyCostResults");
                }

                return m_motorEfficiencyField;
            }
        }

        /// <summary>
        /// Gets the wire power field.
        /// </summary>
        /// <value>The wire power field.</value>
        public IField WirePowerField
        {
            get
            {
                if (m_wirePowerField == null)
                {
                    m_wirePowerField = ((Syrofen.Domain.IDomainElementManager)this.m_elementManager).ResultField("IdahoPumpEnergyCostResults_WirePower", EnergyCostEngineTypeName, "IdahoPumpEnergyCostResults");
                }

                return m_wirePowerField;
            }
        }

        /// <summary>
        /// Gets the incremental energy used field.
        /// </summary>
        /// <value>The incremental energy used field.</value>
        public IField IncrementalEnergyUsedField
        {
            get
            {
                if (m_incrementalEnergyUsedField == null)
                {
                    m_incrementalEnergyUsedField = ((Syrofen.Domain.IDomainElementManager)this.m_elementManager).ResultField("IdahoPumpEnergyCostResults_IncrementalEnergyUsed", EnergyCostEngineTypeName, "IdahoPumpEnergyCostResults");
                }

                return m_incrementalEnergyUsedField;
            }
        }

        /// <summary>
        /// Gets the cumulative energy used field.
        /// </summary>
        /// <value>The cumulative energy used field.</value>
        public IField CumulativeEnergyUsedField
        {
            get
            {
                if (m_cumulativeEnergyUsedField == null)
                {
                    m_cumulativeEnergyUsedField = ((Syrofen.Domain.IDomainElementManager)this.m_elementManager).ResultField("IdahoPumpEnergyCostResults_CumulativeEnergyUsed", EnergyCostEngineTypeName, "IdahoPumpEnergyCostResults");
                }

                return m_cumulativeEnergyUsedField;
            }
        }

        /// <summary>
        /// Gets the energy price field.
        /// </summary>
        /// <value>The energy price field.</value>
        public IField EnergyPriceField
        {
            get
            {
                if (m_energyPriceField == null)
                {
                    m_energyPriceField = ((Syrofen.Domain.IDomainElementManager)this.m_elementManager).ResultField("IdahoPumpEnergyCostResults_EnergyPrice", EnergyCostEngineTypeName, "IdahoPumpEnergyCostResults");
                }

                return m_energyPriceField;
            }
        }

        /// <summary>
        /// Gets the incremental energy cost field.
        /// </summary>
        /// <value>The incremental energy cost field.</value>
        public IField IncrementalEnergyCostField
        {
            get
            {
                if (m_incrementalEnergyCostField == null)
                {
                    m_incrementalEnergyCostField = ((Syrofen.Domain.IDomainElementManager)this.m_elementManager).ResultField("IdahoPumpEnergyCostResults_IncrementalEnergyCost", EnergyCostEngineTypeName, "IdahoPumpEnergyCostResults");
                }

                return m_incrementalEnergyCostField;
            }
        }

        /// <summary>
        /// Gets the cumulative energy cost field.
        /// </summary>
        /// <value>The cumulative energy cost field.</value>
        public IField CumulativeEnergyCostField
        {
            get
            {
                if (m_cumulativeEnergyCostField == null)
                {
                    m_cumulativeEnergyCostField = ((Syrofen.Domain.IDomainElementManager)this.m_elementManager).ResultField("IdahoPumpEnergyCostResults_CumulativeEnergyCost", EnergyCostEngineTypeName, "IdahoPumpEnergyCostResults");
                }

                return m_cumulativeEnergyCostField;
            }
        }

        /// <summary>
        /// Gets the cost per volume field.
        /// </summary>
        /// <value>The cost per volume field.</value>
        public IField CostPerVolumeField
        {
            get
            {
                if (m_costPerVolumeField == null)
                {
                    // The field label says "CostPerVolume", but the result member looked up is
                    // "CostPerUnitVolume".
                    m_costPerVolumeField = ((Syrofen.Domain.IDomainElementManager)this.m_elementManager).ResultField("IdahoPumpEnergyCostResults_CostPerUnitVolume", EnergyCostEngineTypeName, "IdahoPumpEnergyCostResults");
                }

                return m_costPerVolumeField;
            }
        }

        /// <summary>
        /// Gets the pump speed field.
        /// </summary>
        /// <value>The pump speed field.</value>
        public IField PumpSpeedField
        {
            get
            {
                if (m_pumpSpeedField == null)
                {
                    m_pumpSpeedField = ((Syrofen.Domain.IDomainElementManager)this.m_elementManager).ResultField("IdahoPumpEnergyCostResults_PumpSpeed", EnergyCostEngineTypeName, "IdahoPumpEnergyCostResults");
                }

                return m_pumpSpeedField;
            }
        }

        /// <summary>
        /// Initializes the supported fields.
        /// </summary>
        protected override void InitializeSupportedFields()
        {
            // With no element manager, no fields are added, not even the base ones, and the list
            // stays empty. Nothing here reports an error.
            if (m_elementManager != null)
            {
                // The base fields are added first, so they come before the pump fields in the
                // list.
                base.InitializeSupportedFields();

                // The order of these Add calls sets the column order of the time-step list.
                m_supportedFields.Add(TimeChangeField);
                m_supportedFields.Add(DischargeField);
                m_supportedFields.Add(HeadField);
                m_supportedFields.Add(IncrementalVolumePumpedField);
                m_supportedFields.Add(CumulativeVolumePumpedField);
                m_supportedFields.Add(WaterPowerField);
                m_supportedFields.Add(PumpEfficiencyField);
                m_supportedFields.Add(WireToWaterEfficiencyField);
                m_supportedFields.Add(MotorEfficiencyField);
                m_supportedFields.Add(WirePowerField);
                m_supportedFields.Add(IncrementalEnergyUsedField);
                m_supportedFields.Add(CumulativeEnergyUsedField);
                m_supportedFields.Add(EnergyPriceField);
                m_supportedFields.Add(IncrementalEnergyCostField);
                m_supportedFields.Add(CumulativeEnergyCostField);
                m_supportedFields.Add(CostPerVolumeField);
                m_supportedFields.Add(PumpSpeedField);
            }
        }

        /// <summary>
        /// This is set once in the constructor. Derived classes can read it but not replace it.
        /// </summary>
        protected EnergyCostFormMetaData EnergyCostMetaData { get; private set; }

        /// <summary>
        /// Engine name shared by all energy cost result lookups. It must match the engine name used
        /// by the pump result fields.
        /// </summary>
        protected string EnergyCostEngineTypeName
        {
            get
            {
                return "EnergyCostEngine";
            }
        }
    }
}
