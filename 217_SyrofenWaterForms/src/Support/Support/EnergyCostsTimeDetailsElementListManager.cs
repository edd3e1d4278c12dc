using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.Support.Support
{
    /// <summary> 
    /// Manages details for a given set of pumps / constant speed pumps.
    /// </summary>                                                
    public class EnergyCostsTimeDetailsElementListManager : EnergyCostsTimeDetailsElementListManagerBase
    {
        #region FieldCache

        /// <summary>
        /// Each field is cached after its first lookup on the scenario manager.
        /// </summary>
        private IField m_timeChangeField;
        private IField m_energyDischargeField;
        private IField m_cumulativeVolumePumpedField;
        private IField m_incrementalVolumePumpedField;
        private IField m_wirePowerField;
        private IField m_incrementalEnergyUsedField;
        private IField m_cumulativeEnergyUsedField;
        private IField m_incrementalEnergyCostField;
        private IField m_cumulativeEnergyCostField;

        #endregion

        /// <summary>                                                      
        /// Initializes a new instance of the                              
        /// EnergyCostsTimeDetailsElementListManager.
        /// </summary>                                           
        /// <param name="timeSteps">                           
        /// The list of time steps to iterate over below.
        /// </param>                                                
        /// <param name="scenarioId">                               
        /// The scenario id from which energy data is pulled.
        /// </param>                                                 
        /// <param name="scenarioManager">                             
        /// The scenario manager containing enrgy costs results
        /// </param>                                                
        public EnergyCostsTimeDetailsElementListManager(double[] timeSteps, int scenarioId, IScenarioManager scenarioManager) :
            base(timeSteps, scenarioId, scenarioManager) {}

        /// <summary>
        /// Gets the time change field.
        /// </summary>
        /// <value>The time change field.</value>
        public IField TimeChangeField
        {
            get
            {
                if (m_timeChangeField == null)
                {
                    // Unlike the pump managers, these fields are resolved through the scenario
                    // manager by field name and engine alone, with no record name.
                    m_timeChangeField = ScenarioManager.ResultField("HmiScenarioResultRecord_TimeChange", this.EnergyCostEngineTypeName);
                }

                return m_timeChangeField;
            }
        }

        /// <summary>
        /// Gets the energy discharge field.
        /// </summary>
        /// <value>The energy discharge field.</value>
        public IField EnergyDischargeField
        {
            get
            {
                if (m_energyDischargeField == null)
                {
                    // Discharge here comes from the energy cost engine's scenario record, not from
                    // the numerical engine.
                    m_energyDischargeField = ScenarioManager.ResultField("HmiScenarioResultRecord_EnergyDischarge", this.EnergyCostEngineTypeName);
                }

                return m_energyDischargeField;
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
                    // Every field in this class reads from the "HmiScenarioResultRecord" record of
                    // the energy cost engine.
                    m_incrementalVolumePumpedField = ScenarioManager.ResultField("HmiScenarioResultRecord_IncrementalVolumePumped", this.EnergyCostEngineTypeName);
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
                    m_cumulativeVolumePumpedField = ScenarioManager.ResultField("HmiScenarioResultRecord_CumulativeVolumePumped", this.EnergyCostEngineTypeName);
                }

                return m_cumulativeVolumePumpedField;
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
                    m_wirePowerField = ScenarioManager.ResultField("HmiScenarioResultRecord_WirePower", this.EnergyCostEngineTypeName);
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
                    m_incrementalEnergyUsedField = ScenarioManager.ResultField("HmiScenarioResultRecord_IncrementalEnergyUsed", this.EnergyCostEngineTypeName);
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
                    m_cumulativeEnergyUsedField = ScenarioManager.ResultField("HmiScenarioResultRecord_CumulativeEnergyUsed", this.EnergyCostEngineTypeName);
                }

                return m_cumulativeEnergyUsedField;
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
                    m_incrementalEnergyCostField = ScenarioManager.ResultField("HmiScenarioResultRecord_IncrementalEnergyCost", this.EnergyCostEngineTypeName);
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
                    m_cumulativeEnergyCostField = ScenarioManager.ResultField("HmiScenarioResultRecord_CumulativeEnergyCost", this.EnergyCostEngineTypeName);
                }

                return m_cumulativeEnergyCostField;
            }
        }

        #region Overridden methods

        /// <summary>
        /// Initializes the supported fields.
        /// </summary>
        protected override void InitializeSupportedFields()
        {
            // With no scenario manager, no fields are added, not even the base ones.
            if (ScenarioManager != null)
            {
                base.InitializeSupportedFields();

                // The order of these Add calls sets the column order.
                m_supportedFields.Add(TimeChangeField);
                m_supportedFields.Add(EnergyDischargeField);
                m_supportedFields.Add(IncrementalVolumePumpedField);
                m_supportedFields.Add(CumulativeVolumePumpedField);
                m_supportedFields.Add(WirePowerField);
                m_supportedFields.Add(IncrementalEnergyUsedField);
                m_supportedFields.Add(CumulativeEnergyUsedField);
                m_supportedFields.Add(IncrementalEnergyCostField);
                m_supportedFields.Add(CumulativeEnergyCostField);
            }
        }
        #endregion        

        /// <summary>
        /// This must equal the engine name used by the pump managers, because both read the same
        /// energy cost results.
        /// </summary>
        private string EnergyCostEngineTypeName
        {
            get
            {
                return "EnergyCostEngine";
            }
        }
    }
}
