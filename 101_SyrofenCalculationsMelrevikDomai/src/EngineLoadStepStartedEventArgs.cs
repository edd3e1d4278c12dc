using System.ComponentModel;

namespace Syrofen.Calculations.Melrevik.Domain
{
    /// <summary>
    /// Provides data for the Engine Load Step Started event.
    /// </summary>
    public class EngineLoadStepStartedEventArgs
    {
        // the description of the load step
        private string m_description;
        /// <summary>
        /// A handler sets this to true to ask that the load step be stopped. It starts as false, so
        /// the step runs unless a handler says otherwise.
        /// </summary>
        private bool m_cancel;

        /// <summary>
        /// Initializes a new instance of the EngineLoadStepStartedEventArgs class.
        /// </summary>
        public EngineLoadStepStartedEventArgs()
        {
            m_description = string.Empty;
            m_cancel = false;
        }

        /// <summary>
        /// Gets or sets the load step description.
        /// </summary>
        public string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                m_description = value;
            }
        }

        /// <summary>
        /// Gets the cancel setting of the engine load step started event.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return m_cancel;
            }
            set
            {
                m_cancel = value;
            }
        }

    }
}
