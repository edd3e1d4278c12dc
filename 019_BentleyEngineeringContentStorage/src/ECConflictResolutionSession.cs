using System.Collections;
using System.Collections.Generic;

namespace Bentley.EngineeringContent.Storage
{
    /// <summary>
    /// A set of conflict resolutions that may be submitted 
    /// to the <see cref="IECConflictResolvableStorage">Storage</see>
    /// </summary>
    public class ECConflictResolutionSession : IECConflictResolutionSession
    {
        /// <summary>
        /// Protected, so subclasses can replace the list. It is stored by reference without a null
        /// check, and its untyped elements are not checked to be conflicts.
        /// </summary>
        protected IList m_conflicts;

        /// <summary>A new conflict resolution session for the specified conflict resolver.</summary>
        /// <param name="conflicts">A list of conflicts for which we need resolutions.</param>
        public ECConflictResolutionSession(IList conflicts)
        {
            m_conflicts = conflicts;
        }

        /// <summary>Gets the collection of conflicts to be resolved.</summary>
        /// <value>The conflicts.</value>
        public IList Conflicts
        {
            get { return m_conflicts; }
        }
    }
}
