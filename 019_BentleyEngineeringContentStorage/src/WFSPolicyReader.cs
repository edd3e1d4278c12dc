/*
 * Declares, as constants, the query features a WFS-backed class supports. Locking modifiers are
 * offered, but simple-property population and hash codes are not. Spatial queries accept Contains
 * and Overlap on curve rings. The distinct-selection hook is not overridden and keeps the base
 * behaviour, and no override reads the storage or class given to the constructor.
 */
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.SelectionCriteria;

namespace Bentley.EngineeringContent.Storage {
#region WFSPolicyReader class

/// <summary>
/// Holds no state beyond what the base constructor keeps.
/// </summary>
internal sealed class WFSPolicyReader : PolicyReader {

#region constructor

	/// <param name="storage"></param>
	/// <param name="ecClass"></param>
	internal WFSPolicyReader(IECStorage storage, IECClass ecClass)
		: base(storage, ecClass) {
	}

#endregion

#region ReadSupportedCursorModifiers method

	protected override ECCursorModifiers ReadSupportedCursorModifiers() {
		// Lock modifiers are present, while PopulateOnlySimpleProperties and ReturnHashCode are
		// left out of the OR-ed set.
		ECCursorModifiers supportedCursorModifiers = ECCursorModifiers.ReturnCount | ECCursorModifiers.ReturnNoData | ECCursorModifiers.SetSharedLock | ECCursorModifiers.SetExclusiveLock | ECCursorModifiers.RemoveLock | ECCursorModifiers.ReturnLockInfo | ECCursorModifiers.ReturnInstanceReferencesOnly;
		return supportedCursorModifiers;
	}

#endregion

#region ReadSupportedPropertyComparisonOperations method

	protected override ECPropertyComparisonOperations[] ReadSupportedPropertyComparisonOperations() {
		// Relational, equality and Like/NotLike operators; a new array is created per call.
		ECPropertyComparisonOperations[] supportedPropertyComparisonOperations = new ECPropertyComparisonOperations[] { ECPropertyComparisonOperations.PROPCOMP_LessThan, ECPropertyComparisonOperations.PROPCOMP_GreaterThan, ECPropertyComparisonOperations.PROPCOMP_LessThanEqual, ECPropertyComparisonOperations.PROPCOMP_GreaterThanEqual, ECPropertyComparisonOperations.PROPCOMP_Equal, ECPropertyComparisonOperations.PROPCOMP_GreaterThanEqual, ECPropertyComparisonOperations.PROPCOMP_LessThanEqual, ECPropertyComparisonOperations.PROPCOMP_NotEqual, ECPropertyComparisonOperations.PROPCOMP_Like, ECPropertyComparisonOperations.PROPCOMP_NotLike };
		return supportedPropertyComparisonOperations;
	}

#endregion

#region ReadSpatialQueriesPolicyAssertion method

	protected override SpatialQueriesPolicyAssertion ReadSpatialQueriesPolicyAssertion() {
		// Only curve-ring geometry is declared.
		SpatialQueryGeometryTypes supportedSpatialQueryGeometryTypes = SpatialQueryGeometryTypes.IOgcCurveRing;
		// Allows both Contains and Overlap as spatial comparisons.
		ECSpatialComparisonOperations[] supportedSpatialComparisonOperations = new ECSpatialComparisonOperations[] { ECSpatialComparisonOperations.SPATIALCOMP_Contains, ECSpatialComparisonOperations.SPATIALCOMP_Overlap, ECSpatialComparisonOperations.SPATIALCOMP_Contains };
		return new SpatialQueriesPolicyAssertion(true, supportedSpatialComparisonOperations, supportedSpatialQueryGeometryTypes);
	}

#endregion

}

#endregion

}
