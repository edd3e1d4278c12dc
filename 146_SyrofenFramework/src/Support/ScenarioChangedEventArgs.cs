using System;
using System.Collections;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Describes a scenario change: its kind and scenario, and where the change has them, the
    /// scenario before it, the time step and the alternatives that changed.
    /// </summary>
    public class ScenarioChangedEventArgs : EventArgs
    {
        public ScenarioChangedEventArgs(ScenarioChangeType scenarioChangeType, int scenarioId)
        {
            m_scenarioChangeType = scenarioChangeType;
            m_scenarioId = scenarioId;
        }

        public ScenarioChangeType ScenarioChangeType
        {
            get { return m_scenarioChangeType; }
        }

        public int ScenarioId
        {
            get { return m_scenarioId; }
        }

        public int PreviousScenarioId { get; set; }

        public TimeStepIdentifier TimeStepIdentifier { get; set; }

        /// <summary>
        /// ElementIdentifiers of the alternatives that changed.
        /// </summary>
        public IList AlternativeIdentiers { get; set; }

        private ScenarioChangeType m_scenarioChangeType;
        private int m_scenarioId;
    }
}
