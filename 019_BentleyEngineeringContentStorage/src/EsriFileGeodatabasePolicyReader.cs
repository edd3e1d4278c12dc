/*
 * Declares, as constants, which query features an Esri file geodatabase class supports: cursor
 * modifiers, property comparison operators and spatial queries. Each override builds its value
 * fresh on every call and reads nothing from the storage or the class passed to the constructor.
 * Any PolicyReader hook not overridden here, such as the distinct-selection flag, keeps the base
 * implementation.
 */
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.SelectionCriteria;

namespace Bentley.EngineeringContent.Storage {
#region EsriFileGeodatabasePolicyReader class

/// <summary>
/// Internal and sealed, so it is only created inside this assembly; the constructor just forwards
/// its two arguments to the base.
/// </summary>
internal sealed class EsriFileGeodatabasePolicyReader : PolicyReader {

#region constructor

	/// <param name="storage"></param>
	/// <param name="ecClass"></param>
	internal EsriFileGeodatabasePolicyReader(IECStorage storage, IECClass ecClass)
		: base(storage, ecClass) {
	}

#endregion

#region ReadSupportedCursorModifiers method

	protected override ECCursorModifiers ReadSupportedCursorModifiers() {
		// Flags are combined with bitwise OR; none of the lock or hash code modifiers is included.
		ECCursorModifiers supportedCursorModifiers = ECCursorModifiers.ReturnCount | ECCursorModifiers.ReturnNoData | ECCursorModifiers.PopulateOnlySimpleProperties | ECCursorModifiers.ReturnInstanceReferencesOnly;
		return supportedCursorModifiers;
	}

#endregion

#region ReadSupportedPropertyComparisonOperations method

	protected override ECPropertyComparisonOperations[] ReadSupportedPropertyComparisonOperations() {
		// A new array is allocated on each call, so a caller that changes the returned array
		// cannot change what later calls return.
		ECPropertyComparisonOperations[] supportedPropertyComparisonOperations = new ECPropertyComparisonOperations[] { ECPropertyComparisonOperations.PROPCOMP_LessThan, ECPropertyComparisonOperations.PROPCOMP_GreaterThan, ECPropertyComparisonOperations.PROPCOMP_LessThanEqual, ECPropertyComparisonOperations.PROPCOMP_GreaterThanEqual, ECPropertyComparisonOperations.PROPCOMP_Equal, ECPropertyComparisonOperations.PROPCOMP_GreaterThanEqual, ECPropertyComparisonOperations.PROPCOMP_LessThanEqual, ECPropertyComparisonOperations.PROPCOMP_NotEqual, ECPropertyComparisonOperations.PROPCOMP_Like, ECPropertyComparisonOperations.PROPCOMP_NotLike };
		return supportedPropertyComparisonOperations;
	}

#endregion

#region ReadSpatialQueriesPolicyAssertion method

	protected override SpatialQueriesPolicyAssertion ReadSpatialQueriesPolicyAssertion() {
		SpatialQueryGeometryTypes supportedSpatialQueryGeometryTypes = SpatialQueryGeometryTypes.IOgcCurveRing;
		// Overlap is the only spatial comparison declared here, applied to curve-ring geometry
		// only.
		ECSpatialComparisonOperations[] supportedSpatialComparisonOperations = new ECSpatialComparisonOperations[] { ECSpatialComparisonOperations.SPATIALCOMP_Overlap };
		return new SpatialQueriesPolicyAssertion(true, supportedSpatialComparisonOperations, supportedSpatialQueryGeometryTypes);
	}

#endregion

}

#endregion

}
