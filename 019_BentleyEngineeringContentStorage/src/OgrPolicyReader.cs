/*
 * Declares, as constants, the query features an OGR-backed class supports: cursor modifiers,
 * property comparison operators and spatial queries. Each override rebuilds its value on every
 * call, and none of them consults the storage or class handed to the constructor. Hooks not
 * overridden, including the distinct-selection flag, fall back to PolicyReader.
 */
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.SelectionCriteria;

namespace Bentley.EngineeringContent.Storage {
#region OgrPolicyReader class

/// <summary>
/// Only the constructor arguments reach the base class; the subclass keeps no state of its own.
/// </summary>
internal sealed class OgrPolicyReader : PolicyReader {

#region constructor

	/// <param name="storage"></param>
	/// <param name="ecClass"></param>
	internal OgrPolicyReader(IECStorage storage, IECClass ecClass)
		: base(storage, ecClass) {
	}

#endregion

#region ReadSupportedCursorModifiers method

	protected override ECCursorModifiers ReadSupportedCursorModifiers() {
		// Same bitwise-OR flag set as the Esri reader: counts, no-data results, simple properties
		// and instance references, with no locking.
		ECCursorModifiers supportedCursorModifiers = ECCursorModifiers.ReturnCount | ECCursorModifiers.ReturnNoData | ECCursorModifiers.PopulateOnlySimpleProperties | ECCursorModifiers.ReturnInstanceReferencesOnly;
		return supportedCursorModifiers;
	}

#endregion

#region ReadSupportedPropertyComparisonOperations method

	protected override ECPropertyComparisonOperations[] ReadSupportedPropertyComparisonOperations() {
		// Covers relational, equality and both Like and NotLike pattern operators; the array is
		// new on every call.
		ECPropertyComparisonOperations[] supportedPropertyComparisonOperations = new ECPropertyComparisonOperations[] { ECPropertyComparisonOperations.PROPCOMP_LessThan, ECPropertyComparisonOperations.PROPCOMP_GreaterThan, ECPropertyComparisonOperations.PROPCOMP_LessThanEqual, ECPropertyComparisonOperations.PROPCOMP_GreaterThanEqual, ECPropertyComparisonOperations.PROPCOMP_Equal, ECPropertyComparisonOperations.PROPCOMP_GreaterThanEqual, ECPropertyComparisonOperations.PROPCOMP_LessThanEqual, ECPropertyComparisonOperations.PROPCOMP_NotEqual, ECPropertyComparisonOperations.PROPCOMP_Like, ECPropertyComparisonOperations.PROPCOMP_NotLike };
		return supportedPropertyComparisonOperations;
	}

#endregion

#region ReadSpatialQueriesPolicyAssertion method

	protected override SpatialQueriesPolicyAssertion ReadSpatialQueriesPolicyAssertion() {
		SpatialQueryGeometryTypes supportedSpatialQueryGeometryTypes = SpatialQueryGeometryTypes.IOgcCurveRing;
		// Contains is the only spatial comparison, paired with curve-ring geometry from the line
		// above.
		ECSpatialComparisonOperations[] supportedSpatialComparisonOperations = new ECSpatialComparisonOperations[] { ECSpatialComparisonOperations.SPATIALCOMP_Contains };
		return new SpatialQueriesPolicyAssertion(true, supportedSpatialComparisonOperations, supportedSpatialQueryGeometryTypes);
	}

#endregion

}

#endregion

}
