/*
 * Sets up an IOgcCartographicProjectionMethod as the cone-pole form of the Krovak oblique conic
 * conformal projection, giving it its own authority-independent ID, a reversible flag and its
 * parameter types. The constructors differ only in which provider, factory and defaultParameters
 * flag they hand to the static Construct, substituting null and false for anything missing.
 * Construct registers every parameter type before creating any default, and each default is built
 * from a type object registered just before. Compared with the azimuth variant, it registers
 * azimuth-centre latitude and longitude in place of a rotation angle and keeps the same
 * unconditional pseudo standard parallel default.
 */
using System.Collections.Generic;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
    {
    ///------------------------------------------------------------------------------------
    /// SRSKrovakObliqueConicConformalConePoleMethod Class
    /// 
    /// Oblique Conic Conformal Projection.
    ///<summary> 
    /// <pre>
    /// List of supported parameters: 
    /// +------------------------------+----------------+
    /// | Parameter                    | Default Value  |
    /// +------------------------------+----------------+ 
    /// | CentralMeridian              |              0 |
    /// | FalseEasting                 |              0 |
    /// | AzimuthCenterLatitude        |              0 |
    /// | AzimuthCenterLongitude       |              0 |
    /// | FalseNorthing                |              0 |
    /// | ProjectionCenterLatitude     |              0 |
    /// | PolarLatitudeOfConformalCone |              0 |
    /// | ScaleFactor                  |              1 |
    /// | PseudoStandardParallel1      |              0 |
    /// +------------------------------+----------------+ 
    /// </pre> 
    ///</summary>                         
    public class SRSKrovakObliqueConicConformalConePoleMethod : SRSCartographicProjectionMethod
        {
        /// <summary>
        /// With only a flag, both the provider and the factory are null; passing true gives the
        /// full default set.
        /// </summary>
        public SRSKrovakObliqueConicConformalConePoleMethod (bool defaultParameters) { Construct (this, null, null, defaultParameters); }
        public SRSKrovakObliqueConicConformalConePoleMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters) { Construct (this, paramTypeProvider, objectFactory, defaultParameters); }
        /// <summary>
        /// Two arguments but no flag: defaultParameters is false, so only the pseudo standard
        /// parallel default is created.
        /// </summary>
        public SRSKrovakObliqueConicConformalConePoleMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory) { Construct (this, paramTypeProvider, objectFactory, false); }
        public SRSKrovakObliqueConicConformalConePoleMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider) { Construct (this, paramTypeProvider, null, false); }
        /// <summary>
        /// Null provider, null factory and false, which is the same as passing false to the
        /// single-flag form.
        /// </summary>
        public SRSKrovakObliqueConicConformalConePoleMethod () { Construct (this, null, null, false); }

        /// <summary>
        /// Static and accepting the interface, so the same setup can be applied to any
        /// IOgcCartographicProjectionMethod; the ID and reversibility are set before any parameter
        /// type is added.
        /// </summary>
        public static void Construct (IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
            {
            method.SetAuthorityIndependentID (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.KrovakObliqueConicConformalConePole);
            method.SetReversible (true);

            // Every lookup passes the provider, the factory and an OGC type ID, and the resulting
            // type object is kept in a local for reuse by the default block.
            IOgcCartographicProjectionParameterType centralMeridianType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_origin);
            method.AddParameterType (centralMeridianType);

            IOgcCartographicProjectionParameterType falseEastingType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
            method.AddParameterType (falseEastingType);

            IOgcCartographicProjectionParameterType azimuthCenterLatitudeType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_projection_centre);
            method.AddParameterType (azimuthCenterLatitudeType);

            // The longitude of the projection centre is registered here; the azimuth variant has
            // no such parameter.
            IOgcCartographicProjectionParameterType azimuthCenterLongitudeType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_projection_centre);
            method.AddParameterType (azimuthCenterLongitudeType);

            IOgcCartographicProjectionParameterType falseNorthingType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            method.AddParameterType (falseNorthingType);

            IOgcCartographicProjectionParameterType projectionCenterLatitudeType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_projection_centre);
            method.AddParameterType (projectionCenterLatitudeType);

            IOgcCartographicProjectionParameterType polarLatitudeType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Polar_latitude_of_conformal_cone);
            method.AddParameterType (polarLatitudeType);

            // The scale factor on the pseudo standard parallel is the one type whose default below
            // is 1.0.
            IOgcCartographicProjectionParameterType scaleFactorType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_on_pseudo_standard_parallel);
            method.AddParameterType (scaleFactorType);

            IOgcCartographicProjectionParameterType pseudoStandardParallelType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_pseudo_standard_parallel);
            method.AddParameterType (pseudoStandardParallelType);

            // Example: new SRSKrovakObliqueConicConformalConePoleMethod(true) runs the eight
            // CreateParameter calls here, seven at 0.0 and the scale factor at 1.0, and then adds
            // the pseudo standard parallel after the block; with false only that last default
            // exists.
            if (defaultParameters)
                {
                // One variable is reused for every default, and each value is added to the method
                // straight after it is created, so the defaults are added in the same order as
                // their types.
                IOgcCartographicProjectionParameter parameter; 
                parameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, centralMeridianType, 0.0); method.AddDefaultParameter (parameter);
                parameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseEastingType, 0.0); method.AddDefaultParameter (parameter);
                parameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, azimuthCenterLatitudeType, 0.0); method.AddDefaultParameter (parameter);
                parameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, azimuthCenterLongitudeType, 0.0); method.AddDefaultParameter (parameter);
                parameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseNorthingType, 0.0); method.AddDefaultParameter (parameter);
                parameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, projectionCenterLatitudeType, 0.0); method.AddDefaultParameter (parameter);
                parameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, polarLatitudeType, 0.0); method.AddDefaultParameter (parameter);
                parameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, scaleFactorType, 1.0); method.AddDefaultParameter (parameter);
                }
            // Created outside the if, so every instance gets the 0.0 pseudo standard parallel
            // default whatever defaultParameters is, and it is the last default added.
            IOgcCartographicProjectionParameter defaultParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, pseudoStandardParallelType, 0.0);
            method.AddDefaultParameter (defaultParameter);
            }

         /// <summary>
         /// Returns null without reading the projection, so callers get no geographic domain from
         /// this method and need to cope with null.
         /// </summary>
         public static IOgcGeographicDomain CalculateGeographicDomain (IOgcCartographicProjection projection)
            {
            return null;
            }
        }//SRSKrovakObliqueConicConformalConePoleMethod
    }//Bentley.Geospatial.SpatialReferenceSystems
