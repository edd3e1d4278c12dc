/*
 * Represents one time step of one scenario as an element of an element list manager, carrying the
 * time step value, the scenario id and a label.
 */
using Syrofen.Framework.Manager;

namespace Syrofen.Water.Forms.Support.Support
{
    /// <summary>
    /// An element for a single time step of a scenario.
    /// </summary>
    public class EnergyCostsTimeVariantElement : ElementListManagerElementBase
    {
        #region Private variables
        
        private string m_label;
        /// <summary>
        /// The constructor replaces both -1 defaults; Label is not set by it and stays null until
        /// assigned.
        /// </summary>
        private int m_scenarioId = -1;
        private double m_timeStep = -1;

        #endregion
      
        #region Constructors        
        public EnergyCostsTimeVariantElement(int id, double timeStep, int scenarioId, IElementListManager manager)
            : base(id, manager)
        {
            m_timeStep = timeStep;
            m_scenarioId = scenarioId;
        }
                
        #endregion
        
        #region Properties
        
        public override string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }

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
    }
}
