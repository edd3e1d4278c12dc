using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.Storage
{
    /// <summary>
    /// Provides the contents of a conflict
    /// </summary>
    public class ECConflict : IECConflict
    {
        /// <summary>
        /// The three views are fixed at construction, with no null checks. Only the references are
        /// read-only; the instances they point to can still change.
        /// </summary>
        private IECInstance m_active;
        private IECInstance m_base;
        private IECInstance m_changedBase;

        /// <summary>
        /// Creates a readonly conflict instance with on for each of the three versions
        /// of the changed instance
        /// </summary>
        public ECConflict(IECInstance activeView, IECInstance baseView, IECInstance changedBaseView)
        {
            m_active = activeView;
            m_base = baseView;
            m_changedBase = changedBaseView;
        }

        /// <summary>
        /// The active row with which the conflict was encountered.
        /// </summary>
        public IECInstance Active
        {
            get { return m_active; }
        }

        /// <summary>
        /// The base version of the row with which the conflict was encountered.
        /// </summary>
        public IECInstance Base
        {
            get { return m_base; }
        }

        /// <summary>
        /// The new version of the base instance with which the 
        /// conflict was encountered.
        /// </summary>
        public IECInstance ChangedBase
        {
            get { return m_changedBase; }
        }
    }
}
