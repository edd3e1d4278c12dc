/*
 * Declares, as constants, the query features an XFM-backed class supports, and is the only reader
 * here that also overrides the insertable policy. It enables distinct selection, offers a small
 * modifier set without locking or no-data results, and leaves NotLike out of its comparison
 * operators. Spatial queries accept Contains and Overlap on curve rings. None of the overrides
 * reads the storage or class given to the constructor.
 */
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.SelectionCriteria;

namespace Bentley.EngineeringContent.Storage {
#region XfmPolicyReader class

/// <summary>
/// Only the constructor arguments reach the base; there are no fields.
/// </summary>
internal sealed class XfmPolicyReader : PolicyReader {

#region constructor

	/// <param name="storage"></param>
	/// <param name="ecClass"></param>
	internal XfmPolicyReader(IECStorage storage, IECClass ecClass)
		: base(storage, ecClass) {
	}

#endregion

#region ReadSupportsDistinctSelectionFlag method

	/// <summary>
	/// A constant true overrides the base distinct-selection flag.
	/// </summary>
	protected override bool ReadSupportsDistinctSelectionFlag() {
		return true;
	}

#endregion

#region ReadSupportedCursorModifiers method

	protected override ECCursorModifiers ReadSupportedCursorModifiers() {
		// Only three flags: counts, simple-property population and instance references, so
		// ReturnNoData and every lock modifier are absent.
		ECCursorModifiers supportedCursorModifiers = ECCursorModifiers.ReturnCount | ECCursorModifiers.PopulateOnlySimpleProperties | ECCursorModifiers.ReturnInstanceReferencesOnly;
		return supportedCursorModifiers;
	}

#endregion

#region ReadSupportedPropertyComparisonOperations method

	protected override ECPropertyComparisonOperations[] ReadSupportedPropertyComparisonOperations() {
		// Ends at Like, so NotLike is not offered for this storage.
		ECPropertyComparisonOperations[] supportedPropertyComparisonOperations = new ECPropertyComparisonOperations[] { ECPropertyComparisonOperations.PROPCOMP_LessThan, ECPropertyComparisonOperations.PROPCOMP_GreaterThan, ECPropertyComparisonOperations.PROPCOMP_LessThanEqual, ECPropertyComparisonOperations.PROPCOMP_GreaterThanEqual, ECPropertyComparisonOperations.PROPCOMP_Equal, ECPropertyComparisonOperations.PROPCOMP_GreaterThanEqual, ECPropertyComparisonOperations.PROPCOMP_LessThanEqual, ECPropertyComparisonOperations.PROPCOMP_NotEqual, ECPropertyComparisonOperations.PROPCOMP_Like };
		return supportedPropertyComparisonOperations;
	}

#endregion

#region ReadSpatialQueriesPolicyAssertion method

	protected override SpatialQueriesPolicyAssertion ReadSpatialQueriesPolicyAssertion() {
		SpatialQueryGeometryTypes supportedSpatialQueryGeometryTypes = SpatialQueryGeometryTypes.IOgcCurveRing;
		// Both Contains and Overlap are accepted for curve-ring geometry.
		ECSpatialComparisonOperations[] supportedSpatialComparisonOperations = new ECSpatialComparisonOperations[] { ECSpatialComparisonOperations.SPATIALCOMP_Contains, ECSpatialComparisonOperations.SPATIALCOMP_Overlap, ECSpatialComparisonOperations.SPATIALCOMP_Contains };
		return new SpatialQueriesPolicyAssertion(true, supportedSpatialComparisonOperations, supportedSpatialQueryGeometryTypes);
	}

#endregion

#region ReadInsertablePolicyAssertion method

	protected override InsertablePolicyAssertion ReadInsertablePolicyAssertion() {
		// All three constructor arguments are true, and a new assertion object is built on each
		// call.
		return new InsertablePolicyAssertion(true, true, true);
	}

#endregion

}

#endregion

}
