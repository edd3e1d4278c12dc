/*
 * Declares, as constants, the query features a SQL Server-backed class supports. It enables
 * distinct selection, offers locking and hash code cursor modifiers without the appearance or
 * texture ones, and limits spatial queries to Contains on curve rings. Each override builds its
 * result on every call without reading the storage or class passed in.
 */
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.SelectionCriteria;

namespace Bentley.EngineeringContent.Storage {
#region SqlServerPolicyReader class

/// <summary>
/// Keeps no fields; the constructor only forwards storage and class to the base.
/// </summary>
internal sealed class SqlServerPolicyReader : PolicyReader {

#region constructor

	/// <param name="storage"></param>
	/// <param name="ecClass"></param>
	internal SqlServerPolicyReader(IECStorage storage, IECClass ecClass)
		: base(storage, ecClass) {
	}

#endregion

#region ReadSupportsDistinctSelectionFlag method

	/// <summary>
	/// Returns a constant true, replacing whatever the base reports for distinct selection.
	/// </summary>
	protected override bool ReadSupportsDistinctSelectionFlag() {
		return true;
	}

#endregion

#region ReadSupportedCursorModifiers method

	protected override ECCursorModifiers ReadSupportedCursorModifiers() {
		// Includes shared and exclusive locking, lock removal, lock info and hash codes alongside
		// count, no-data, simple-property and reference-only modifiers.
		ECCursorModifiers supportedCursorModifiers = ECCursorModifiers.ReturnCount | ECCursorModifiers.ReturnNoData | ECCursorModifiers.SetSharedLock | ECCursorModifiers.SetExclusiveLock | ECCursorModifiers.RemoveLock | ECCursorModifiers.ReturnLockInfo | ECCursorModifiers.ReturnHashCode | ECCursorModifiers.PopulateOnlySimpleProperties | ECCursorModifiers.ReturnInstanceReferencesOnly;
		return supportedCursorModifiers;
	}

#endregion

#region ReadSupportedPropertyComparisonOperations method

	protected override ECPropertyComparisonOperations[] ReadSupportedPropertyComparisonOperations() {
		// Relational, equality and Like/NotLike operators, allocated anew for each call.
		ECPropertyComparisonOperations[] supportedPropertyComparisonOperations = new ECPropertyComparisonOperations[] { ECPropertyComparisonOperations.PROPCOMP_LessThan, ECPropertyComparisonOperations.PROPCOMP_GreaterThan, ECPropertyComparisonOperations.PROPCOMP_LessThanEqual, ECPropertyComparisonOperations.PROPCOMP_GreaterThanEqual, ECPropertyComparisonOperations.PROPCOMP_Equal, ECPropertyComparisonOperations.PROPCOMP_GreaterThanEqual, ECPropertyComparisonOperations.PROPCOMP_LessThanEqual, ECPropertyComparisonOperations.PROPCOMP_NotEqual, ECPropertyComparisonOperations.PROPCOMP_Like, ECPropertyComparisonOperations.PROPCOMP_NotLike };
		return supportedPropertyComparisonOperations;
	}

#endregion

#region ReadSpatialQueriesPolicyAssertion method

	protected override SpatialQueriesPolicyAssertion ReadSpatialQueriesPolicyAssertion() {
		// Curve rings are the only geometry type accepted for spatial queries.
		SpatialQueryGeometryTypes supportedSpatialQueryGeometryTypes = SpatialQueryGeometryTypes.IOgcCurveRing;
		// Contains is the only spatial comparison operation listed.
		ECSpatialComparisonOperations[] supportedSpatialComparisonOperations = new ECSpatialComparisonOperations[] { ECSpatialComparisonOperations.SPATIALCOMP_Contains, ECSpatialComparisonOperations.SPATIALCOMP_Contains };
		return new SpatialQueriesPolicyAssertion(true, supportedSpatialComparisonOperations, supportedSpatialQueryGeometryTypes);
	}

#endregion

}

#endregion

}
