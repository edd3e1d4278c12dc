/*
 * Lists scenario-wide turbine energy cost results over time by adding eight result fields from the
 * scenario manager to the columns of its base list. Each field is looked up lazily through
 * ScenarioManager.ResultField from HmiScenarioResultRecord on the engine named by
 * EnergyCostEngineTypeName, then cached in its own member. The constructor only forwards its
 * arguments, so the fields reach the column set only when InitializeSupportedFields runs.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.Support.Support
{
    public class EnergyCostsTurbinesDetailsElementListManager : EnergyCostsTimeDetailsElementListManagerBase
    {
        /// <summary>
        /// Cached result fields, each null until its getter first resolves a non-null value.
        /// </summary>
        IField m_turbinesFlowField;
        IField m_cumulativeVolumePassedField;
        IField m_incrementalVolumePassedField;
        IField m_turbinesWirePowerField;
        IField m_incrementalEnergyGeneratedField;
        IField m_cumulativeEnergyGeneratedField;
        IField m_incrementalEnergyBenefitField;
        IField m_cumulativeEnergyBenefitField;

        /// <summary>
        /// Sets nothing up of its own: this class keeps no element manager, and ScenarioManager
        /// comes from the base class.
        /// </summary>
        public EnergyCostsTurbinesDetailsElementListManager(double[] timeSteps, int scenarioId, IScenarioManager scenarioManager)
            : base(timeSteps, scenarioId, scenarioManager)
        {
        }

        /// <summary>
        /// Cached after the first non-null lookup; while the lookup returns null, it repeats on
        /// each access. This two-argument ResultField takes the result name, prefixed by its record
        /// name, and the engine type name, with no separate record argument.
        /// </summary>
        public IField TurbinesFlowField
        {
            get
            {
                if (m_turbinesFlowField == null)
                {
                    m_turbinesFlowField = ScenarioManager.ResultField("HmiScenarioResultRecord_TurbinesFlow", EnergyCostEngineTypeName);
                }

                return m_turbinesFlowField;
            }
        }
        public IField IncrementalVolumePassedField
        {
            get
            {
                if (m_incrementalVolumePassedField == null)
                {
                    m_incrementalVolumePassedField = ScenarioManager.ResultField("HmiScenarioResultRecord_IncrementalVolumePassed", EnergyCostEngineTypeName);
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
                    m_cumulativeVolumePassedField = ScenarioManager.ResultField("HmiScenarioResultRecord_CumulativeVolumePassed", EnergyCostEngineTypeName);
                }

                return m_cumulativeVolumePassedField;
            }
        }
        public IField TurbinesWirePowerField
        {
            get
            {
                if (m_turbinesWirePowerField == null)
                {
                    m_turbinesWirePowerField = ScenarioManager.ResultField("HmiScenarioResultRecord_TurbinesWirePower", EnergyCostEngineTypeName);
                }

                return m_turbinesWirePowerField;
            }
        }

        public IField IncrementalEnergyGeneratedField
        {
            get
            {
                if (m_incrementalEnergyGeneratedField == null)
                {
                    m_incrementalEnergyGeneratedField = ScenarioManager.ResultField("HmiScenarioResultRecord_IncrementalEnergyGenerated", EnergyCostEngineTypeName);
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
                    m_cumulativeEnergyGeneratedField = ScenarioManager.ResultField("HmiScenarioResultRecord_CumulativeEnergyGenerated", EnergyCostEngineTypeName);
                }

                return m_cumulativeEnergyGeneratedField;
            }
        }

        public IField IncrementalEnergyBenefitField
        {
            get
            {
                if (m_incrementalEnergyBenefitField == null)
                {
                    m_incrementalEnergyBenefitField = ScenarioManager.ResultField("HmiScenarioResultRecord_IncrementalEnergyBenefit", EnergyCostEngineTypeName);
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
                    m_cumulativeEnergyBenefitField = ScenarioManager.ResultField("HmiScenarioResultRecord_CumulativeEnergyBenefit", EnergyCostEngineTypeName);
                }

                return m_cumulativeEnergyBenefitField;
            }
        }
        /// <summary>
        /// Skipped while ScenarioManager is null. Otherwise the base columns are set up first, then
        /// the eight fields are appended: turbine flow, volume passed (incremental, cumulative),
        /// wire power, energy generated (incremental, cumulative) and energy benefit (incremental,
        /// cumulative). Each Add runs the lazy getter, and the Adds need m_supportedFields to exist
        /// after the base call.
        /// </summary>
        protected override void InitializeSupportedFields()
        {
            if (ScenarioManager != null)
            {
                base.InitializeSupportedFields();
                m_supportedFields.Add(TurbinesFlowField);
                m_supportedFields.Add(IncrementalVolumePassedField);
                m_supportedFields.Add(CumulativeVolumePassedField);
                m_supportedFields.Add(TurbinesWirePowerField);
                m_supportedFields.Add(IncrementalEnergyGeneratedField);
                m_supportedFields.Add(CumulativeEnergyGeneratedField);
                m_supportedFields.Add(IncrementalEnergyBenefitField);
                m_supportedFields.Add(CumulativeEnergyBenefitField);
            }
        }

        /// <summary>
        /// Private and fixed, so all eight lookups target the same engine.
        /// </summary>
        string EnergyCostEngineTypeName
        {
            get { return "EnergyCostEngine"; }
        }
    }
}
