using System;

namespace Syrofen.Calculations.Melrevik.Domain
{
    /// <summary>
    /// Provides data for the Engine Load Progress Changed event.
    /// </summary>
    public class EngineLoadProgressEventArgs
    {
        // the percent complete for the current engine load step
        private int m_progress = 0;
        /// <summary>
        /// This is false unless a listener sets it. Progress and cancel state are separate, so a
        /// canceled load can still report its last percentage.
        /// </summary>
        private bool m_isCanceled = false;

        /// <summary>
        /// Initializes a new instance of the EngineLoadProgressEventArgs class.
        /// </summary>
        public EngineLoadProgressEventArgs()
        {
            m_progress = 0;
        }

        /// <summary>
        /// Gets or sets the progress percentage of the engine load.
        /// </summary>
        public int Progress
        {
            get
            {
                return m_progress;
            }
            set
            {
                m_progress = value;
            }
        }

        public bool IsCanceled
        {
            get
            {
                return m_isCanceled;
            }
            set
            {
                m_isCanceled = value;
            }
        } 

    }
}
