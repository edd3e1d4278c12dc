using System.Collections.Generic;
using Bentley.ECObjects.Schema;
namespace Bentley.Geospatial.Support

{
    /// <summary>
    /// Class providing description for an associative join. Two ECProperties are supplied representing ends of a relationship.
    /// A set of additional properties (need not be pre-existing) serving as output is also specified.
    /// </summary>
    public sealed class ECJoin{

        #region Private State
        /// <summary>
        /// Both ends are non-null after construction, so the class getters can dereference them
        /// directly.
        /// </summary>
        private IECProperty m_left;
        private IECProperty m_right;
        /// <summary>
        /// The caller's list is kept by reference, not copied, so later changes to it alter this
        /// join.
        /// </summary>
        private IList<IECProperty> m_propertiesToInclude;
        #endregion

        #region Public Instance Properties

        /// <summary>
        /// Gets the left side, or left hand side, ECProperty for this join.
        /// </summary>
        public IECProperty LeftSideProperty{
            get { return m_left; }
        }

        /// <summary>
        /// Gets the right side, or right hand side, ECProperty for this join.
        /// </summary>
        public IECProperty RightSideProperty{
            get { return m_right; }
        }

        /// <summary>
        /// Gets the set of properties to include as output when performing this join operation.
        /// </summary>
        public IList<IECProperty> PropertiesToInclude{
            get { return m_propertiesToInclude; }
        }

        /// <summary>
        /// Gets the class on the left hand side of the join operation.
        /// </summary>
        public IECClass LeftSideClass{
            // The class is read from the property each time rather than cached.
            get { return m_left.ClassDefinition; }
        }

        /// <summary>
        /// Gets the class on the right hand side of the join operation.
        /// </summary>
        public IECClass RightSideClass{
            get { return m_right.ClassDefinition; }
        }

        #endregion

        /// <summary>
        /// Creates a new instance of the ECJoin given the supplied parameters.
        /// </summary>
        /// <param name="lhsProperty">
        /// The ECProperty that is the left-hand-side of the ECJoin.
        /// </param>
        /// <param name="rhsProperty">
        /// The ECProperty that is the right-hand-side of the ECJoin.
        /// </param>
        /// <param name="propertiesToInclude">
        /// A list of ECProperties to include in the output resulting from this join operation (not null).
        /// </param>
        public ECJoin(IECProperty lhsProperty, IECProperty rhsProperty, IList<IECProperty> propertiesToInclude){
            // All three arguments are checked before any field is assigned, so a failed
            // constructor leaves no partial join.
            ArgumentChecker.ThrowIfNull(lhsProperty, "lhsProperty");
            ArgumentChecker.ThrowIfNull(rhsProperty, "rhsProperty");
            // An empty list is accepted; only null is rejected.
            ArgumentChecker.ThrowIfNull(propertiesToInclude, "propertiesToInclude");
            m_left = lhsProperty;
            m_right = rhsProperty;
            m_propertiesToInclude = propertiesToInclude;
        }
    }
}
