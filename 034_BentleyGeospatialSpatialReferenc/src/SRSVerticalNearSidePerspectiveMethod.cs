/*
 * Sets up the Vertical Near-Side Perspective projection method. Construct assigns the method
 * identifier, marks the method reversible, and adds five parameter types: false easting, false
 * northing, latitude and longitude of natural origin, and viewpoint height. It can also attach a
 * default value for each. All constructors end in the three-argument overload, which calls
 * Construct on itself, and Construct accepts any IOgcCartographicProjectionMethod. The provider
 * and object factory are handed unchanged to SRSCartographicProjectionParameter for both type
 * lookup and parameter creation.
 */
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    public class SRSVerticalNearSidePerspectiveMethod : SRSCartographicProjectionMethod
    {
        /// <summary>
        /// Skips the provider and factory, passing null for both, while still letting the caller
        /// choose whether defaults are added.
        /// </summary>
        public SRSVerticalNearSidePerspectiveMethod (bool defaultParameters) : this (null, null, defaultParameters)
        {
        }

        public SRSVerticalNearSidePerspectiveMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters) 
        {
            Construct (this, paramTypeProvider, objectFactory, defaultParameters);
        }

        public SRSVerticalNearSidePerspectiveMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
            : this (paramTypeProvider, objectFactory, false)
        {
        }

        public SRSVerticalNearSidePerspectiveMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider) : this (paramTypeProvider, null, false)
        {
        }

        public SRSVerticalNearSidePerspectiveMethod () : this (null, null, false)
        {
        }

        /// <summary>
        /// Unlike the two-offset, one-meridian methods, this one adds both a latitude and a
        /// longitude of origin plus a viewpoint height, giving five parameter types in the order
        /// they are registered.
        /// </summary>
        public static void Construct (IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
                                      IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            method.SetAuthorityIndependentID (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.VerticalNearSidePerspective);
            method.SetReversible (true);

            IOgcCartographicProjectionParameterType falseEasting = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, 
                                                                        IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
            method.AddParameterType (falseEasting);

            IOgcCartographicProjectionParameterType falseNorthing = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, 
                                                                        IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            method.AddParameterType (falseNorthing);

            // The origin uses both latitude and longitude of natural origin, so the method carries
            // a latitude parameter in addition to the meridian.
            IOgcCartographicProjectionParameterType latitudeOfOrigin = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, 
                                                                        IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);
            method.AddParameterType (latitudeOfOrigin);

            IOgcCartographicProjectionParameterType longitudeOfOrigin = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, 
                                                                        IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
            method.AddParameterType (longitudeOfOrigin);

            // The viewpoint height is the fifth and last parameter type; its default is added last
            // as well.
            IOgcCartographicProjectionParameterType height = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, 
                                                                        IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Viewpoint_height);
            method.AddParameterType (height);

            // Defaults are added in the same order as the types above, one per type, so a method
            // with defaults holds five default parameters.
            if (defaultParameters)
            {
                IOgcCartographicProjectionParameter falseEastingParam = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseEasting, 0.0);
                method.AddDefaultParameter (falseEastingParam);

                IOgcCartographicProjectionParameter falseNorthingParam = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseNorthing, 0.0);
                method.AddDefaultParameter (falseNorthingParam);

                // The variable is reused: the latitude default is added first, then the same name
                // holds the longitude default, and each is added right after it is created.
                IOgcCartographicProjectionParameter originParam = SRSCartographicProjectionParameter.CreateParameter (objectFactory, latitudeOfOrigin, 0.0);
                method.AddDefaultParameter (originParam);
                originParam = SRSCartographicProjectionParameter.CreateParameter (objectFactory, longitudeOfOrigin, 0.0);
                method.AddDefaultParameter (originParam);

                // The height is the only default that is not 0.0; it is created as 1.0, whereas
                // the offsets and origin coordinates all start at 0.0.
                IOgcCartographicProjectionParameter heightParam = SRSCartographicProjectionParameter.CreateParameter (objectFactory, height, 1.0);
                method.AddDefaultParameter (heightParam);
            }
        }//  Construct()
               

        /// <summary>
        /// Returns null regardless of the projection given; the argument is not read.
        /// </summary>
        public static IOgcGeographicDomain CalculateGeographicDomain (IOgcCartographicProjection projection)
        {
            return null;
        }//  CalculateGeographicDomain
    } //  class SRSVerticalNearSidePerspectiveMethod
} //  namespace Bentley.Geospatial.SpatialReferenceSystems
