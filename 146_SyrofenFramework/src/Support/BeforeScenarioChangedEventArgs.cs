using System;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Raised before a scenario change: which change, and the scenario it concerns.
    /// </summary>
    public class BeforeScenarioChangedEventArgs : EventArgs
    {
        public BeforeScenarioChangedEventArgs(ScenarioChangeType scenarioChangeType, int scenarioID)
        {
            m_scenarioChangeType = scenarioChangeType;
            m_scenarioID = scenarioID;
        }

        public ScenarioChangeType ScenarioChangeType
        {
            get { return m_scenarioChangeType; }
        }

        public int ScenarioID
        {
            get { return m_scenarioID; }
        }

        private ScenarioChangeType m_scenarioChangeType;
        private int m_scenarioID;
    }
}
