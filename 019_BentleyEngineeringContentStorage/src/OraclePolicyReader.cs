/*
 * Declares, as constants, the query features an Oracle-backed class supports. It enables distinct
 * selection and adds locking, hash code, appearance and texture cursor modifiers. Its spatial
 * policy accepts both curve-ring and surface-patch geometry. Every override returns a freshly
 * built value and ignores the storage and class given to the constructor.
 */
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.SelectionCriteria;

namespace Bentley.EngineeringContent.Storage {
#region OraclePolicyReader class

/// <summary>
/// Stateless apart from what the base constructor keeps from its two arguments.
/// </summary>
internal sealed class OraclePolicyReader : PolicyReader {

#region constructor

	/// <param name="storage"></param>
	/// <param name="ecClass"></param>
	internal OraclePolicyReader(IECStorage storage, IECClass ecClass)
		: base(storage, ecClass) {
	}

#endregion

#region ReadSupportsDistinctSelectionFlag method

	/// <summary>
	/// Overrides the base flag with a constant true regardless of the class or storage.
	/// </summary>
	protected override bool ReadSupportsDistinctSelectionFlag() {
		return true;
	}

#endregion

#region ReadSupportedCursorModifiers method

	protected override ECCursorModifiers ReadSupportedCursorModifiers() {
		// The widest modifier set of these readers: shared and exclusive locks, lock removal and
		// lock info, hash codes, and appearance, texture and texture-reference results on top of
		// count and reference options.
		ECCursorModifiers supportedCursorModifiers = ECCursorModifiers.ReturnCount | ECCursorModifiers.ReturnNoData | ECCursorModifiers.SetSharedLock | ECCursorModifiers.SetExclusiveLock | ECCursorModifiers.RemoveLock | ECCursorModifiers.ReturnLockInfo | ECCursorModifiers.ReturnHashCode | ECCursorModifiers.PopulateOnlySimpleProperties | ECCursorModifiers.ReturnInstanceReferencesOnly | ECCursorModifiers.ReturnAppearances | ECCursorModifiers.ReturnTextures | ECCursorModifiers.ReturnTextureReferences;
		return supportedCursorModifiers;
	}

#endregion

#region ReadSupportedPropertyComparisonOperations method

	protected override ECPropertyComparisonOperations[] ReadSupportedPropertyComparisonOperations() {
		// Relational, equality and Like/NotLike operators; the array is rebuilt on each call.
		ECPropertyComparisonOperations[] supportedPropertyComparisonOperations = new ECPropertyComparisonOperations[] { ECPropertyComparisonOperations.PROPCOMP_LessThan, ECPropertyComparisonOperations.PROPCOMP_GreaterThan, ECPropertyComparisonOperations.PROPCOMP_LessThanEqual, ECPropertyComparisonOperations.PROPCOMP_GreaterThanEqual, ECPropertyComparisonOperations.PROPCOMP_Equal, ECPropertyComparisonOperations.PROPCOMP_GreaterThanEqual, ECPropertyComparisonOperations.PROPCOMP_LessThanEqual, ECPropertyComparisonOperations.PROPCOMP_NotEqual, ECPropertyComparisonOperations.PROPCOMP_Like, ECPropertyComparisonOperations.PROPCOMP_NotLike };
		return supportedPropertyComparisonOperations;
	}

#endregion

#region ReadSpatialQueriesPolicyAssertion method

	protected override SpatialQueriesPolicyAssertion ReadSpatialQueriesPolicyAssertion() {
		// Two geometry flags are OR-ed, so queries may use curve rings or surface patches.
		SpatialQueryGeometryTypes supportedSpatialQueryGeometryTypes = SpatialQueryGeometryTypes.IOgcCurveRing | SpatialQueryGeometryTypes.IOgcSurfacePatch;
		// Contains is the only spatial comparison operation listed.
		ECSpatialComparisonOperations[] supportedSpatialComparisonOperations = new ECSpatialComparisonOperations[] { ECSpatialComparisonOperations.SPATIALCOMP_Contains, ECSpatialComparisonOperations.SPATIALCOMP_Contains };
		return new SpatialQueriesPolicyAssertion(true, supportedSpatialComparisonOperations, supportedSpatialQueryGeometryTypes);
	}

#endregion

}

#endregion

}
