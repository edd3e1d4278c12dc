/*
 * Holds one scenario's animation position: a scenario id fixed at construction, plus a time-step
 * index and an increment index that both stay settable afterwards.
 */
namespace Syrofen.Framework.Support
{
    public class ScenarioAnimationSettingsElement
    {
        private int m_intScenarioID;
        private int m_intTimeStepIndex;
        private int m_intIncrementIndex;

        /// <summary>
        /// Starts at time step 0 with increment index -1.
        /// </summary>
        public ScenarioAnimationSettingsElement(int scenarioID)
            : this(scenarioID, 0, -1)
        {
        }

        public ScenarioAnimationSettingsElement(int scenarioID, int timeStepIndex, int incrementIndex)
        {
            m_intScenarioID = scenarioID;
            m_intTimeStepIndex = timeStepIndex;
            m_intIncrementIndex = incrementIndex;
        }

        public int ScenarioID
        {
            get { return m_intScenarioID; }
        }

        public int ActiveTimeStep
        {
            get { return m_intTimeStepIndex; }
            set { m_intTimeStepIndex = value; }
        }

        public int IncrementIndex
        {
            get { return m_intIncrementIndex; }
            set { m_intIncrementIndex = value; }
        }
    }

}
