namespace Bentley.EngineeringContent.Storage
{
    /// <summary>
    /// Represents the capabilities for inserting objects of an Engineering Content Storage and extends the <see cref="PolicyAssertion"/>.
    /// </summary>
    public class InsertablePolicyAssertion : PolicyAssertion
    {
        #region Private Members

        /// <summary>
        /// Both flags stay false when the single-argument constructor is used. An assertion built
        /// that way says nothing about id assignment or dynamic classes.
        /// </summary>
        private readonly bool m_assignsIdOnInsert;

        private readonly bool m_supportsDynamicallyAddingClasses;

        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Specifies if the Storage automatically assigns identifiers to subjects on insertion. 
        /// </summary>
        /// <remarks>
        /// If this is true, the ContentID of a new subject must not be set by a client and the real ContentID can be retrieved after the insert. If it is false, a client must provide a ContentID and an exception should be thrown from the Storage if inserting a subject with already existing ContentID. 
        /// </remarks>
        public bool AssignsIdOnInsert
        {
            get { return m_assignsIdOnInsert; }
        }

        /// <summary>
        /// Specifies if the Storage supports inserting objects of classes that are not members of its <see cref="IECStorage.Schemas">Schemas</see>.
        /// </summary>
        public bool SupportsDynamicallyAddingClasses
        {
            get { return m_supportsDynamicallyAddingClasses; }
        }

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Constructs a new InsertablePolicyAssertion instance.
        /// </summary>
        /// <param name="supported">value of <see cref="PolicyAssertion.Supported"/></param>
        public InsertablePolicyAssertion(bool supported) : base(supported) { }

        /// <summary>
        /// Constructs a new InsertablePolicyAssertion instance.
        /// </summary>
        /// <param name="supported">value of <see cref="PolicyAssertion.Supported"/></param>
        /// <param name="assignsIdOnInsert">value of <see cref="AssignsIdOnInsert"/></param>
        /// <param name="supportsDynamicallyAddingClasses">value of <see cref="SupportsDynamicallyAddingClasses"/></param>
        public InsertablePolicyAssertion(bool supported, bool assignsIdOnInsert, bool supportsDynamicallyAddingClasses)
            : this(supported)
        {
            // The chained this(supported) call sets Supported through the base first. Unlike the
            // other assertions, both constructors here are public, so providers can build their
            // own.
            m_assignsIdOnInsert = assignsIdOnInsert;
            m_supportsDynamicallyAddingClasses = supportsDynamicallyAddingClasses;
        }

        #endregion Constructor
    }
}
