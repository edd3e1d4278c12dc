/*
 * Defines the Popular Visualization Pseudo-Mercator projection method. It tags a method object
 * with its identifier, marks it reversible, registers its parameter types, and can add zero-valued
 * defaults. Every constructor funnels into the three-argument one, which hands itself to the
 * static Construct; Construct can configure any other IOgcCartographicProjectionMethod in the same
 * way. Parameter types come from SRSCartographicProjectionParameter.GetParameterType using the
 * given provider and factory, which are passed as null when a shorter constructor is used.
 */
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    public class SRSPopularVisualizationPseudoMercatorMethod : SRSCartographicProjectionMethod
    {
        /// <summary>
        /// Lets callers request default parameter values without supplying a provider or factory;
        /// both are passed on as null.
        /// </summary>
        public SRSPopularVisualizationPseudoMercatorMethod (bool defaultParameters) : this (null, null, defaultParameters)
        {
        }

        public SRSPopularVisualizationPseudoMercatorMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters) 
        {
            Construct (this, paramTypeProvider, objectFactory, defaultParameters);
        }

        public SRSPopularVisualizationPseudoMercatorMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
            : this (paramTypeProvider, objectFactory, false)
        {
        }

        public SRSPopularVisualizationPseudoMercatorMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider) : this (paramTypeProvider, null, false)
        {
        }

        public SRSPopularVisualizationPseudoMercatorMethod () : this (null, null, false)
        {
        }

        /// <summary>
        /// Order of steps: the identifier and reversibility are set first, then the three parameter
        /// types are added. Only when defaultParameters is true is one default added per type, in
        /// the same order: false easting, false northing, longitude of natural origin.
        /// </summary>
        public static void Construct (IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider,
                                      IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            method.SetAuthorityIndependentID (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.PopularVisualizationPseudoMercator);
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

            if (defaultParameters)
            {
                // Each default is built from the type object obtained above with the value 0.0, so
                // a method built with defaults starts with easting 0, northing 0 and central
                // meridian 0.
                IOgcCartographicProjectionParameter falseEastingParam = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseEasting, 0.0);
                method.AddDefaultParameter (falseEastingParam);

                IOgcCartographicProjectionParameter falseNorthingParam = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseNorthing, 0.0);
                method.AddDefaultParameter (falseNorthingParam);

                IOgcCartographicProjectionParameter centralMeridianParam = SRSCartographicProjectionParameter.CreateParameter (objectFactory, centralMeridian, 0.0);
                method.AddDefaultParameter (centralMeridianParam);
            }
        }//  Construct()
        

        /// <summary>
        /// Returns null for any projection; the argument is not read.
        /// </summary>
        public static IOgcGeographicDomain CalculateGeographicDomain (IOgcCartographicProjection projection)
        {
            return null;
        }//  CalculateGeographicDomain
    } //  class SRSPopularVisualizationPseudoMercatorMethod
} //  namespace Bentley.Geospatial.SpatialReferenceSystems
