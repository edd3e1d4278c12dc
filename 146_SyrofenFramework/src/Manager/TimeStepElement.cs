/*
 * A list element that pairs a time step value with a scenario id; the label is stored here, not
 * derived from either value.
 */
namespace Syrofen.Framework.Manager
{
    public class TimeStepElement : ElementListManagerElementBase
    {
        #region Constructors

        public TimeStepElement(int id, double timeStep, int scenarioId, IElementListManager manager) : base(id, manager)
        {
            m_timeStep = timeStep;
            m_scenarioId = scenarioId;
        }


        #endregion

        #region IElementListMangerElement

        public override string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }

        #endregion

        #region Properties

        public int ScenarioId
        {
            get { return m_scenarioId; }
            set { m_scenarioId = value; }
        }

        public double TimeStep
        {
            get { return m_timeStep; }
            set { m_timeStep = value; }
        }
        #endregion

        #region Fields

        private string m_label;

        /// <summary>
        /// The constructor overwrites both -1 initializers. The label, by contrast, starts as null
        /// until it is set.
        /// </summary>
        private int m_scenarioId = -1;
        private double m_timeStep = -1;

        #endregion
    }
}
