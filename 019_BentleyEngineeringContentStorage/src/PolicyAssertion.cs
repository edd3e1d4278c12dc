namespace Bentley.EngineeringContent.Storage
{
    /// <summary>
    /// Represents a capability of an Engineering Content Storage. 
    /// </summary>
    public class PolicyAssertion
    {
        #region Internal Predefined Supported and NotSupported instances

        /// <summary>
        /// Two shared instances, created on first access and then reused. All policies built from
        /// them share one supported object and one not-supported object.
        /// </summary>
        private static PolicyAssertion s_supportedPolicyAssertion;
        private static PolicyAssertion s_notSupportedPolicyAssertion;

        /// <summary>
        /// Standard supported PolicyAssertion.
        /// </summary>
        internal static PolicyAssertion SupportedPolicyAssertion
        {
            get
            {
                if (s_supportedPolicyAssertion == null)
                {
                    s_supportedPolicyAssertion = new PolicyAssertion(true);
                }

                return s_supportedPolicyAssertion;
            }
        }

        /// <summary>
        /// Standard not supported PolicyAssertion.
        /// </summary>
        internal static PolicyAssertion NotSupportedPolicyAssertion
        {
            get
            {
                if (s_notSupportedPolicyAssertion == null)
                {
                    s_notSupportedPolicyAssertion = new PolicyAssertion(false);
                }

                return s_notSupportedPolicyAssertion;
            }
        }

        #endregion Internal Predefined Supported and NotSupported instances

        #region Private Members

        private readonly bool m_supported;

        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Specifies whether or not the capablity that this Policy instance represents is supported by an Engineering Content Storage.
        /// </summary>
        public bool Supported
        {
            get { return m_supported; }
        }

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Constructs a new instance with the specified supported value.
        /// </summary>
        /// <param name="supported">Value of <see cref="Supported">Supported</see>property</param>
        protected PolicyAssertion(bool supported)
        {
            // Supported is fixed here and never changes. The constructor is protected, so only
            // subclasses and the two static properties create assertions.
            m_supported = supported;
        }
        #endregion Constructor
    }
}
