/*
 * Supplies a default name converter for spatial reference system objects that recognizes nothing.
 * Every name lookup returns null, and every ID lookup returns the UNDEFINED member
 * (UNDEFINED_PROJECTION for projection methods), whatever the input. Each member is virtual, so a
 * derived converter can override only the lookups it supports and fall back to these results for
 * the rest. No state is kept, so calls may come in any order.
 */
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems.MicroStationGCS
    {
    public partial class GCSSRSAuthorityIndependentObjectNameConverter : ISRSAuthorityIndependentObjectNameConverter
        {
        public GCSSRSAuthorityIndependentObjectNameConverter ()
            {
            }

        /// <summary>
        /// The doNotInsert flag is never written, so the caller's value is left as it was;
        /// paramType and methodID are both ignored.
        /// </summary>
        public virtual unsafe string GetProjectionParameterTypeName (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID paramType, IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID methodID, bool* doNotInsert)
            {
            return null;
            }
        /// <summary>
        /// For example, any parameterName, even null, with any methodID yields UNDEFINED.
        /// </summary>
        public virtual IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID GetProjectionParameterTypeID (string parameterName, IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID methodID)
            {
            return IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.UNDEFINED;
            }
        public virtual string GetDatumTransformationParameterTypeName (IOgcHorizontalDatumTransformationParameterType.OgcHorizontalDatumTransformationParameterTypeID paramType)
            {
            return null;
            }
        /// <summary>
        /// Unlike the name lookup above, this takes a methodID, but it ignores that as well as
        /// parameterName.
        /// </summary>
        public virtual IOgcHorizontalDatumTransformationParameterType.OgcHorizontalDatumTransformationParameterTypeID GetDatumTransformationParameterTypeID (string parameterName, IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID methodID)
            {
            return IOgcHorizontalDatumTransformationParameterType.OgcHorizontalDatumTransformationParameterTypeID.UNDEFINED;
            }
        public virtual string GetProjectionMethodName (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID methodID)
            {
            return null;
            }
        public virtual IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID GetProjectionMethodID (string methodName)
            {
            return IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.UNDEFINED_PROJECTION;
            }
        public virtual string GetDatumTransformationMethodName (IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID paramType)
            {
            return null;
            }
        public virtual IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID GetDatumTransformationMethodID (string methodName)
            {
            return IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID.UNDEFINED;
            }
        }
    }
