using System;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.Geospatial.Support;

namespace Bentley.EngineeringContent.Storage
{
    /// <summary>
    /// Represents the capabilities for querying objects (selecting) of an Engineering Content Storage and extends the <see cref="PolicyAssertion"/>.
    /// </summary>
    public class QueryablePolicyAssertion : PolicyAssertion
    {
        #region Private Members

        /// <summary>
        /// The operations array must be sorted in ascending order, because
        /// SupportsPropetyComparisonOperation uses a binary search. With an unsorted array, that
        /// check can report a listed operation as unsupported. The single-argument constructor
        /// leaves the array null, the modifiers zero and every flag false.
        /// </summary>
        private readonly ECPropertyComparisonOperations[] m_supportedComparisonOperations;
        private readonly ECCursorModifiers m_supportedCursorModifiers;
        private readonly bool m_supportsSorting;
        private readonly bool m_supportsPropertySelection;
        private readonly bool m_supportsDistinctSelection;
        private readonly bool m_supportsGeometricProperties;

        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Gets the supported comparison operations for property selection criterion. 
        /// </summary>
        public ECPropertyComparisonOperations[] SupportedComparisonOperations
        {
            get { return m_supportedComparisonOperations; }
        }

        /// <summary>
        /// Gets the supported cursor based selection modifiers.
        /// <seealso cref="ECCursorModifiers"/>.
        /// </summary>
        public ECCursorModifiers SupportedCursorModifiers
        {
            get { return m_supportedCursorModifiers; }
        }

        /// <summary>
        /// Specifies whether this Engineering Content Storage supports sorting.
        /// </summary>        
        public bool SupportsSorting
        {
            get { return m_supportsSorting; }
        }

        /// <summary>
        /// Specifies whether this Engineering Content Storage supports property selection.
        /// </summary>        
        public bool SupportsPropertySelection
        {
            get { return m_supportsPropertySelection; }
        }

        /// <summary>
        /// Specifies whether this Engineering Content Storage supports distinct selections.
        /// </summary>
        public bool SupportsDistinctSelection
        {
            get { return m_supportsDistinctSelection; }
        }

        /// <summary>
        /// Gets if the Storage supports SELECTing Geometric Properties
        /// </summary>
        public bool SupportsGeometricProperties
        {
            get { return m_supportsGeometricProperties; }
        }

        #endregion Public Properties

        #region Constructors

        internal QueryablePolicyAssertion(bool supported) : base(supported) { }

        internal QueryablePolicyAssertion(
                                            bool supported,
                                            ECPropertyComparisonOperations[] supportedComparisonOperations,
                                            ECCursorModifiers supportedCursorModifiers,
                                            bool supportsSorting,
                                            bool supportsPropertySelection,
                                            bool supportsDistinctSelection,
                                            bool supportsGeometricProperties
                                         ) : this(supported)
        {
            // The full constructor requires an array, but an empty one is allowed and means no
            // operation is supported. The array is stored and returned by reference, so any change
            // to its contents affects later checks.
            ArgumentChecker.ThrowIfNull(supportedComparisonOperations, "supportedComparisonOperations");

            m_supportedComparisonOperations = supportedComparisonOperations;
            m_supportedCursorModifiers = supportedCursorModifiers;
            m_supportsSorting = supportsSorting;
            m_supportsPropertySelection = supportsPropertySelection;
            m_supportsDistinctSelection = supportsDistinctSelection;
            m_supportsGeometricProperties = supportsGeometricProperties;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Determines if an Engineering Content Storage supports the complete set of specified <see cref="ECCursorModifiers">ECCursorModifier(s)</see> 
        /// </summary>
        /// <param name="modifiersToCheck">modifiers that may or may not be supported by an Engineering Content Storage</param>
        public bool SupportsCursorModifiers(ECCursorModifiers modifiersToCheck)
        {
            // Every requested bit must be present. For example, if A|B is supported, checking A
            // gives true and checking A|C gives false. Checking no modifiers at all always gives
            // true.
            return ((SupportedCursorModifiers & modifiersToCheck) == modifiersToCheck);
        }

        /// <summary>
        /// Determines if an Engineering Content Storage supports a given <see cref="ECPropertyComparisonOperations"/> to use in <see cref="ECPropertyCriterion">ECPropertyCriterion</see> statements.
        /// </summary>
        /// <param name="operationToCheck">operation that may or may not be supported</param>
        public bool SupportsPropetyComparisonOperation(ECPropertyComparisonOperations operationToCheck)
        {
            // A null array, as left by the single-argument constructor, reports every operation as
            // unsupported.
            if (SupportedComparisonOperations == null) return false;

            //we have to do a binary search rather than a bit comparison here as the operator values are not a power of 2
            return (Array.BinarySearch(SupportedComparisonOperations, operationToCheck) >= 0);
        }

        #endregion Public Methods
    }
}
