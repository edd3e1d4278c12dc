using Bentley.Geospatial.Support;

namespace Bentley.EngineeringContent.Storage
{
    /// <summary>
    /// Capabilities (implemented or not implemented) of an <see cref="IECStorage">Engineering Content Storage</see>.
    /// </summary>
    public sealed class Policy
    {
        #region Private Members

        /// <summary>
        /// All seven assertions are readonly and set only by the internal constructor. A Policy
        /// therefore cannot be built or changed outside this assembly.
        /// </summary>
        private readonly PolicyAssertion m_openable;
        private readonly QueryablePolicyAssertion m_queryable;
        private readonly SpatialQueriesPolicyAssertion m_spatialQueries;
        private readonly InsertablePolicyAssertion m_insertable;
        private readonly PolicyAssertion m_deletable;
        private readonly PolicyAssertion m_updateable;
        private readonly PolicyAssertion m_lockable;

        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Policy Assertion that specifies if the Engineering Content Storage that this instance represents can be opened successfully.
        /// </summary>
        public PolicyAssertion Openable
        {
            get { return m_openable; }
        }

        /// <summary>
        /// Policy Assertion that specifies if selecting objects is supported by the Engineering Content Storage that this instance represents. Also stating the supported capablities of <see cref="ECQuery">ECQueries</see> made against the Storage.
        /// </summary>
        public QueryablePolicyAssertion Queryable
        {
            get { return m_queryable; }
        }

        /// <summary>
        /// Policy Assertion that specifies if making spatial queries is supported by the Engineering Content Storage that this instance represents. 
        /// </summary>
        public SpatialQueriesPolicyAssertion SpatialQueries
        {
            get { return m_spatialQueries; }
        }

        /// <summary>
        /// Policy Assertion that specifies if inserting objects is supported by the Engineering Content Storage that this instance represents. Also stating the supported capablities of inserting objects to the Storage.
        /// </summary>
        public InsertablePolicyAssertion Insertable
        {
            get { return m_insertable; }
        }

        /// <summary>
        /// Policy Assertion that specifies if deleting objects is supported by the Engineering Content Storage that this instance represents.
        /// </summary>
        public PolicyAssertion Deletable
        {
            get { return m_deletable; }
        }

        /// <summary>
        /// Policy Assertion that specifies if updating objects is supported by the Engineering Content Storage that this instance represents.
        /// </summary>
        public PolicyAssertion Updateable
        {
            get { return m_updateable; }
        }

        /// <summary>
        /// Policy Assertion that specifies if the Storage supports to lock objects.
        /// </summary>
        public PolicyAssertion Lockable
        {
            get { return m_lockable; }
        }

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// The constructor checks every assertion with ThrowIfNull before it assigns any field. The
        /// getters return these objects unchanged, so callers read Supported on them directly.
        /// </summary>
        internal Policy(
                            PolicyAssertion openable,
                            QueryablePolicyAssertion queryable,
                            SpatialQueriesPolicyAssertion spatialQueries,
                            InsertablePolicyAssertion insertable,
                            PolicyAssertion deletable,
                            PolicyAssertion updateable,
                            PolicyAssertion lockable
                       )
        {
            ArgumentChecker.ThrowIfNull(openable, "openable");
            ArgumentChecker.ThrowIfNull(queryable, "queryable");
            ArgumentChecker.ThrowIfNull(spatialQueries, "spatialQueries");
            ArgumentChecker.ThrowIfNull(insertable, "insertable");
            ArgumentChecker.ThrowIfNull(deletable, "deletable");
            ArgumentChecker.ThrowIfNull(updateable, "updateable");
            ArgumentChecker.ThrowIfNull(lockable, "lockable");

            m_openable = openable;
            m_queryable = queryable;
            m_spatialQueries = spatialQueries;
            m_insertable = insertable;
            m_deletable = deletable;
            m_updateable = updateable;
            m_lockable = lockable;
        }
        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Gets the Policy for the given Engineering Content Storage
        /// </summary>
        /// <param name="storage">Srorage to get the Policy for.</param>
        /// <returns>a Policy that reflects the capabilities of the given Storage.</returns>
        public static Policy ReadFor(IECStorage storage)
        {
            // Passes a null ECClass, so the factory gets no class to narrow the policy to.
            return ReadFor(storage, null);
        }

        /// <summary>
        /// Gets the Policy for the given Engineering Content Storage and ECClass.
        /// </summary>
        public static Policy ReadFor(IECStorage storage, Bentley.ECObjects.Schema.IECClass ecClass)
        {
            // Each call creates a new reader and a new Policy. Nothing is cached here, so repeated
            // calls repeat the read.
            PolicyReader reader = PolicyReaderFactory.CreatePolicyReader(storage, ecClass);
            return reader.ReadPolicy();
        }

        #endregion Public Methods
    }
}
