namespace Bentley.EngineeringContent.Storage
    {
    using Bentley.ECObjects.Instance;

    /// <summary>
    /// Describes a lock held on an instance.
    /// </summary>
    public class ECLockInfo : IECLockInfo
        {
        /// <summary>
        /// All three values are set once in the constructor and exposed read-only, so an ECLockInfo
        /// never changes after it is built.
        /// </summary>
        private ECLockState m_lockState;
        private bool m_isTemporaryLock;
        /// <summary>
        /// Optional, so it may be null; callers must check it before use.
        /// </summary>
        private IECInstance m_otherInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="ECLockInfo"/> class.
        /// </summary>
        /// <param name="lockState">The state of the lock</param>
        /// <param name="isTemporaryLock">Indicates whether or not this is a temporary lock</param>
        /// <param name="otherInfo">Additional 'optional' information about the lock</param>
        public ECLockInfo ( ECLockState lockState, bool isTemporaryLock, IECInstance otherInfo )
            {
            // The values are stored as given, without validation; any ECLockState value and a null
            // otherInfo are accepted.
            this.m_lockState = lockState;
            this.m_isTemporaryLock = isTemporaryLock;
            this.m_otherInfo = otherInfo;
            }

        /// <summary>
        /// Gets the lock state.  This defines the state of the lock (similar to a share/non-shared mode).
        /// </summary>
        /// <value>The state of the lock.</value>
        public ECLockState LockState
            {
            get { return m_lockState; }
            }

        /// <summary>
        /// Indicates whether or not this lock was acquired as a temporary lock.
        /// </summary>
        public bool IsTemporaryLock
            {
            get { return m_isTemporaryLock; }
            }

        /// <summary>
        /// Gets additional, optional information about this lock.  This information would be provider-specific.
        /// </summary>
        public IECInstance OtherInfo
            {
            get { return m_otherInfo; }
            }
        }
    }
