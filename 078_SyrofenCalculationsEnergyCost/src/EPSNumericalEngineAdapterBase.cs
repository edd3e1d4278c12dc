/*
 * Wraps one scenario of a domain data set for the energy cost calculation. The constructor looks
 * up the scenario by id and then that scenario's result manager for the given engine type name.
 * The public properties read time steps and result availability from that result manager.
 * Subclasses supply StartTime and CalcEngineName, and can reach the data set and scenario through
 * the protected accessors.
 */
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.EnergyCost
{
    public abstract class EPSNumericalEngineAdapterBase : IEPSNumericalEngineAdapter
    {
        private int m_scenarioId;

        private IScenario m_scenario;

        private IDomainDataSet m_domainDataSet;

        private IResultManager m_epsNumericalEngineResultManager;

        private string m_numericalEngineTypeName;

        public EPSNumericalEngineAdapterBase(int scenarioId, string numericalEngineTypeName, IDomainDataSet domainDataSet)
        {
            m_scenarioId = scenarioId;
            m_numericalEngineTypeName = numericalEngineTypeName;
            m_domainDataSet = domainDataSet;

            // The scenario and its result manager are resolved once, here in the constructor; the
            // cast throws if the element found for the id is not an IScenario.
            m_scenario = (IScenario) m_domainDataSet.ScenarioManager.Element(m_scenarioId);

            m_epsNumericalEngineResultManager = m_scenario.ResultManager(m_numericalEngineTypeName);
        }
    
    #region IEPSNumericalEngineAdapter Members

        public int ScenarioId
        {
            get { return m_scenarioId; }
        }

        public string GetProjectFileName()
        {
            // The data source must implement IDataSourceConnection for the cast to succeed; its
            // Location property is returned as a string.
            return (string) ((IDataSourceConnection)m_domainDataSet.DomainDataSetManager.DataSource).GetConnectionProperty(ConnectionProperty.Location);
        }

        #endregion
        
        #region IEPSNumericalEngineAdapter Members

        /// <summary>
        /// Virtual so a subclass can supply its own steps; by default the result manager is asked
        /// for them in seconds.
        /// </summary>
        public virtual double[] TimeStepsInSeconds
        {
            get { return m_epsNumericalEngineResultManager.TimeSteps(TimeUnit.Seconds); }
        }

        public abstract double StartTime
        {
            get;
        }

        public bool HasResults
        {
            get
            {
                return m_epsNumericalEngineResultManager.HasResults;
            }
        }

        public abstract string CalcEngineName { get; }

        protected IDomainDataSet DataSet
        {
            get { return m_domainDataSet; }
        }

        protected IScenario Scenario
        {
            get { return m_scenario; }
        }
        #endregion

    }
}
