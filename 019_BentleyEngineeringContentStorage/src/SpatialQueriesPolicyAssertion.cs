using System;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Utility;
using Bentley.Geospatial.Support;

namespace Bentley.EngineeringContent.Storage
{
    /// <summary>
    /// Represents the capabilities for spatial querying (selecting) of an Engineering Content Storage and extends the <see cref="PolicyAssertion"/>.
    /// </summary>
    public class SpatialQueriesPolicyAssertion : PolicyAssertion
    {
        #region Private Members

        /// <summary>
        /// The same sorted-array rule applies here, because the lookup is a binary search. Unlike
        /// QueryablePolicyAssertion, the full constructor accepts a null array without a check.
        /// </summary>
        private readonly ECSpatialComparisonOperations[] m_supportedSpatialOperators;
        private readonly SpatialQueryGeometryTypes m_supportedSpatialQueryGeometryTypes;
               
        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Gets the supported spatial operations that can be made in an <see cref="ECQueryExpression"/>.
        /// </summary>
        public ECSpatialComparisonOperations[] SupportedComparisonOperations
        {
            get { return m_supportedSpatialOperators; }
        }

        /// <summary>
        /// Gets the type of Ogc Geometry the targert geometry of a Spatial Query is limited to if implemented.
        /// </summary>
        public SpatialQueryGeometryTypes SupportedSpatialQueryGeometryTypes
        {
            get { return m_supportedSpatialQueryGeometryTypes; }
        }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Leaves the operators null and the geometry types zero. On an assertion built this way,
        /// both Supports methods return false.
        /// </summary>
        internal SpatialQueriesPolicyAssertion(bool supported) : base(supported) { }

        internal SpatialQueriesPolicyAssertion(
                                            bool supported,
                                            ECSpatialComparisonOperations[] supportedSpatialOperators,
                                            SpatialQueryGeometryTypes supportedSpatialQueryGeometryTypes
                                         ) : base(supported)
        {
            m_supportedSpatialQueryGeometryTypes = supportedSpatialQueryGeometryTypes;
            m_supportedSpatialOperators = supportedSpatialOperators;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Determines if an Engineering Content Storage supports a given <see cref="ECSpatialComparisonOperations"/> to use in <see cref="ECPropertyCriterion">ECPropertyCriterion</see> statements.
        /// </summary>
        /// <param name="operationToCheck">operator that may or may not be supported</param>
        public bool SupportsPropetyComparisonOperation(ECSpatialComparisonOperations operationToCheck)
        {
            // A null operators array reports every spatial operation as unsupported.
            if (SupportedComparisonOperations == null) return false;

            //we have to do a binary search rather than a bit comparison here as the operator values are not a power of 2
            return (Array.BinarySearch(SupportedComparisonOperations, operationToCheck) >= 0);
        }

        /// <summary>
        /// Determines if an Engineering Content Storage supports the given Ogc <see cref="SpatialQueryGeometryTypes">GeometryType(s)</see>. 
        /// </summary>
        /// <param name="typesToCheck">Type(s) that may or may not be supported by an Engineering Content Storage</param>
        public bool SupportsSpatialQueryGeometryType(SpatialQueryGeometryTypes typesToCheck)
        {
            if (SupportedComparisonOperations == null) return false;

            // Subset test on flags. If Point|Polygon is supported, checking Point gives true and
            // checking Point|LineString gives false.
            return ((SupportedSpatialQueryGeometryTypes & typesToCheck) == typesToCheck);
        }

        #endregion Public Methods
    }
}
