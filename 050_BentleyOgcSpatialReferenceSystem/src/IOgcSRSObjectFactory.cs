/*
 * Declares a factory that extends the base object factory with one parameterless Create method per
 * spatial reference object type. It covers spatial references and their groups; projected,
 * geographic and local systems; projection parts; datums; the ellipsoid and meridian; domains;
 * axes; datum transformations and their composites; and vectors, envelopes and coordinates. None
 * of the methods takes arguments, so any configuration happens afterwards through each object's
 * own setters or CompleteWith.
 */
namespace Bentley.Ogc.SpatialReferenceSystems
{
	public interface IOgcSRSObjectFactory : IOgcBaseObjectFactory
	{
		IOgcSpatialReference CreateSpatialReference();
		IOgcSpatialReferenceGroup CreateSpatialReferenceGroup();
		IOgcSpatialReferenceGroupIdentifier CreateSpatialReferenceGroupIdentifier();
		IOgcProjectedCoordinateReferenceSystem CreateProjectedCoordinateReferenceSystem();
		IOgcGeographicCoordinateReferenceSystem CreateGeographicCoordinateReferenceSystem();
		IOgcLocalCoordinateReferenceSystem CreateLocalCoordinateReferenceSystem();

		IOgcCartographicProjection CreateCartographicProjection();
		IOgcCartographicProjectionMethod CreateCartographicProjectionMethod();
		IOgcCartographicProjectionParameter CreateCartographicProjectionParameter();
		IOgcCartographicProjectionParameterType CreateCartographicProjectionParameterType();

		IOgcHorizontalDatum CreateHorizontalDatum();
		IOgcLocalDatum CreateLocalDatum();

		IOgcEllipsoid CreateEllipsoid();
		IOgcMeridian CreateMeridian();

		IOgcGeographicDomain CreateGeographicDomain();
		IOgcCartesianDomain CreateCartesianDomain();

		IOgcCoordinateSystemAxis CreateCoordinateSystemAxis();
		IOgcCoordinateSystemKind CreateCoordinateSystemKind();

		IOgcHorizontalDatumTransformation CreateHorizontalDatumTransformation();
		IOgcHorizontalDatumTransformationMethod CreateHorizontalDatumTransformationMethod();
		IOgcHorizontalDatumTransformationParameter CreateHorizontalDatumTransformationParameter();
		IOgcHorizontalDatumTransformationParameterType CreateHorizontalDatumTransformationParameterType();
		IOgcConcatenatedTransformation CreateConcatenatedTransformation();
		/// <summary>
		/// A select transformation starts without members at creation. Its transformations are
		/// created separately and added through IOgcSelectTransformation.AddTransformation.
		/// </summary>
		IOgcSelectTransformation CreateSelectTransformation();

		IOgc2DVector Create2DVector();
		IOgcEnvelope CreateEnvelope();
		IOgc2DCoordinate Create2DCoordinate();
		IOgcCoordinate CreateCoordinate();
		IOgcCoordinateWithM CreateCoordinateWithM();
    }
}
