/*
 * Adapts an EPS numerical engine for energy cost by reporting a fixed engine name and deriving the
 * analysis start time from the scenario's calculation options. The start time and its options
 * field are each looked up on first use and then cached.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.EnergyCost
{
    public class EnergyCostEPSNumericalEngineAdapter : EPSNumericalEngineAdapterBase
    {
        Syrofen.Domain.IScenarioManager m_scenarioManager;

        public EnergyCostEPSNumericalEngineAdapter(int scenarioId, string numericalEngineTypeName, IDomainDataSet domainDataSet) : base (scenarioId, numericalEngineTypeName, domainDataSet)
        {
            m_scenarioManager = domainDataSet.ScenarioManager;
        }

        public override string CalcEngineName
        {
            get { return "EpaNetEngine"; }
        }

        /// <summary>
        /// NaN marks the start time as not yet computed; once set it is never refreshed, so later
        /// option changes are not seen.
        /// </summary>
        double m_startTime = Double.NaN;

        public override double StartTime
        {
            get
            {
                if (Double.IsNaN(m_startTime))
                {
                    DateTime startDate = (DateTime)(StartTimeField.GetValue(CalculationOptionsId));
                    // Keeps only the time of day as seconds since midnight, dropping the date;
                    // e.g. 06:30:15 gives 6*3600 + 30*60 + 15 = 23415.
                    m_startTime = startDate.Hour * 3600 + startDate.Minute * 60 + startDate.Second;
                }
                return m_startTime;
            }
        }
        IField m_startTimeField;
        IField StartTimeField
        {
            get
            {
                if (m_startTimeField == null)
                {
                    m_startTimeField = m_scenarioManager.CalculationOptionsManager("EpaNetEngine").CalculationOptionsField("EpaNetEngine_AnalysisStartTime");
                }
                return m_startTimeField;
            }
        }
        int CalculationOptionsId
        {
            // Unlike the start time, this id is not cached and is looked up again on every access.
            get { return Scenario.CalculationOptionsID("EpaNetEngine"); }
        }
    }
}
