/*
 * Describes the Quartic Authalic projection method. A method object receives its identifier and
 * the reversible flag, then three parameter types fetched through
 * SRSCartographicProjectionParameter. When requested, each type also gets a default of 0.0. The
 * constructors chain to the three-argument overload, which delegates all setup to the static
 * Construct so the same configuration can be applied to another method instance.
 */
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    public class SRSQuarticAuthalicMethod : SRSCartographicProjectionMethod
    {
        /// <summary>
        /// The provider and factory go through as null, so parameter types are resolved by
        /// GetParameterType without them.
        /// </summary>
        public SRSQuarticAuthalicMethod (bool defaultParameters) : this (null, null, defaultParameters)
        {
        }

        public SRSQuarticAuthalicMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters) 
        {
            Construct (this, paramTypeProvider, objectFactory, defaultParameters);
        }

        public SRSQuarticAuthalicMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
            : this (paramTypeProvider, objectFactory, false)
        {
        }

        public SRSQuarticAuthalicMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider) : this (paramTypeProvider, null, false)
        {
        }

        public SRSQuarticAuthalicMethod () : this (null, null, false)
        {
        }

        /// <summary>
        /// The parameter types are added in a fixed order: false easting, false northing, then
        /// longitude of natural origin used as the central meridian. Defaults, when wanted, follow
        /// that same order.
        /// </summary>
        public static void Construct (IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
                                      IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            method.SetAuthorityIndependentID (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.QuarticAuthalic);
            method.SetReversible (true);

            IOgcCartographicProjectionParameterType falseEasting = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, 
                                                                        IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
            method.AddParameterType (falseEasting);

            IOgcCartographicProjectionParameterType falseNorthing = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, 
                                                                        IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            method.AddParameterType (falseNorthing);

            IOgcCartographicProjectionParameterType centralMeridian = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, 
                                                                        IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
            method.AddParameterType (centralMeridian);

            // When false, the method lists its parameter types but carries no default values.
            if (defaultParameters)
            {
                // All three defaults are 0.0, so with defaults the projection is centred on
                // longitude 0 with no easting or northing offset.
                IOgcCartographicProjectionParameter falseEastingParam = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseEasting, 0.0);
                method.AddDefaultParameter (falseEastingParam);

                IOgcCartographicProjectionParameter falseNorthingParam = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseNorthing, 0.0);
                method.AddDefaultParameter (falseNorthingParam);

                IOgcCartographicProjectionParameter centralMeridianParam = SRSCartographicProjectionParameter.CreateParameter (objectFactory, centralMeridian, 0.0);
                method.AddDefaultParameter (centralMeridianParam);
            }
        }//  Construct()
               

        /// <summary>
        /// Gives null whatever projection is passed; the argument is not used.
        /// </summary>
        public static IOgcGeographicDomain CalculateGeographicDomain (IOgcCartographicProjection projection)
        {
            return null;
        }//  CalculateGeographicDomain
    } //  class SRSQuarticAuthalicMethod
} //  namespace Bentley.Geospatial.SpatialReferenceSystems
