/*
 * Maps each OGC spatial-reference interface to a freshly constructed object of this library, so
 * callers can assemble systems piece by piece while depending only on the interfaces. Every method
 * is virtual, so a derived factory can supply its own class or build a kind this one answers with
 * null. Each call that constructs returns a separate instance, so changing one object does not
 * affect objects from earlier calls.
 */
using Bentley.Geospatial;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// The default object factory of the spatial reference systems: each Create call returns a new
    /// default-constructed object of this library. Kinds this library has no class for (spatial reference
    /// groups, domains, axes, datum transformations, envelopes) are answered with null, which callers test.
    /// </summary>
    public class SRSObjectFactory : BaseObjectFactory, IOgcSRSObjectFactory
    {
        /// <summary>
        /// A bare spatial reference is not built here; only the concrete coordinate reference
        /// system kinds below are.
        /// </summary>
        public virtual IOgcSpatialReference CreateSpatialReference() { return null; }
        public virtual IOgcSpatialReferenceGroup CreateSpatialReferenceGroup() { return null; }
        public virtual IOgcSpatialReferenceGroupIdentifier CreateSpatialReferenceGroupIdentifier() { return null; }
        public virtual IOgcProjectedCoordinateReferenceSystem CreateProjectedCoordinateReferenceSystem() { return new SRSProjectedCoordinateReferenceSystem(); }
        /// <summary>
        /// The geographic and local systems come back without datum or units; those stay null until
        /// the caller sets them or calls CompleteWith, and a local system's offsets start at 0.
        /// </summary>
        public virtual IOgcGeographicCoordinateReferenceSystem CreateGeographicCoordinateReferenceSystem() { return new SRSGeographicCoordinateReferenceSystem(); }
        public virtual IOgcLocalCoordinateReferenceSystem CreateLocalCoordinateReferenceSystem() { return new SRSLocalCoordinateReferenceSystem(); }

        public virtual IOgcCartographicProjection CreateCartographicProjection() { return new SRSCartographicProjection(); }
        public virtual IOgcCartographicProjectionMethod CreateCartographicProjectionMethod() { return new SRSCartographicProjectionMethod(); }
        public virtual IOgcCartographicProjectionParameter CreateCartographicProjectionParameter() { return new SRSCartographicProjectionParameter(); }
        public virtual IOgcCartographicProjectionParameterType CreateCartographicProjectionParameterType() { return new SRSCartographicProjectionParameterType(); }

        public virtual IOgcHorizontalDatum CreateHorizontalDatum() { return new SRSHorizontalDatum(); }
        public virtual IOgcLocalDatum CreateLocalDatum() { return new SRSLocalDatum(); }

        /// <summary>
        /// A new ellipsoid has zero axes, so it needs a semi-major axis before SetSemiMinorAxis can
        /// succeed.
        /// </summary>
        public virtual IOgcEllipsoid CreateEllipsoid() { return new SRSEllipsoid(); }
        /// <summary>
        /// A new meridian reports its longitude as not set, which lets CompleteWith fill it.
        /// </summary>
        public virtual IOgcMeridian CreateMeridian() { return new SRSMeridian(); }

        public virtual IOgcGeographicDomain CreateGeographicDomain() { return null; }
        public virtual IOgcCartesianDomain CreateCartesianDomain() { return null; }

        public virtual IOgcCoordinateSystemAxis CreateCoordinateSystemAxis() { return null; }
        /// <summary>
        /// Axes and coordinate system kinds are not built here; callers get null.
        /// </summary>
        public virtual IOgcCoordinateSystemKind CreateCoordinateSystemKind() { return null; }

        public virtual IOgcHorizontalDatumTransformation CreateHorizontalDatumTransformation() { return null; }
        public virtual IOgcHorizontalDatumTransformationMethod CreateHorizontalDatumTransformationMethod() { return null; }
        public virtual IOgcHorizontalDatumTransformationParameter CreateHorizontalDatumTransformationParameter() { return null; }
        public virtual IOgcHorizontalDatumTransformationParameterType CreateHorizontalDatumTransformationParameterType() { return null; }
        public virtual IOgcConcatenatedTransformation CreateConcatenatedTransformation() { return null; }
        public virtual IOgcSelectTransformation CreateSelectTransformation() { return null; }

        /// <summary>
        /// 2D vectors and plain coordinates are built; envelopes, 2D coordinates and coordinates
        /// with M return null.
        /// </summary>
        public virtual IOgc2DVector Create2DVector() { return new SRS2DVector(); }
        public virtual IOgcEnvelope CreateEnvelope() { return null; }
        public virtual IOgc2DCoordinate Create2DCoordinate() { return null; }
        public virtual IOgcCoordinate CreateCoordinate() { return new SRSCoordinate(); }
        public virtual IOgcCoordinateWithM CreateCoordinateWithM() { return null; }
    }
}
