/*
 * Sets up an IOgcCartographicProjectionMethod as the Krovak oblique conic conformal projection in
 * its azimuth form, giving it an authority-independent ID, a reversible flag and its parameter
 * types. Each constructor forwards to the static Construct with itself and whatever parameter-type
 * provider and object factory it was given, passing null for any it was not given. Construct
 * fetches and registers every parameter type first, then builds default parameters from those same
 * type objects. The pseudo standard parallel default is added on every call; the other seven
 * defaults are added only when defaultParameters is true.
 */
using System.Collections.Generic;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
    {
    ///------------------------------------------------------------------------------------
    /// SRSKrovakObliqueConicConformalAzimuthMethod Class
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
    /// | RotationAngle                |              0 |
    /// | FalseNorthing                |              0 |
    /// | ProjectionCenterLatitude     |              0 |
    /// | PolarLatitudeOfConformalCone |              0 |
    /// | ScaleFactor                  |              1 |
    /// | PseudoStandardParallel1      |              0 |
    /// +------------------------------+----------------+ 
    /// </pre> 
    ///</summary>                         
    public class SRSKrovakObliqueConicConformalAzimuthMethod : SRSCartographicProjectionMethod
        {
        /// <summary>
        /// Only this constructor and the three-argument one let the caller ask for the full default
        /// set; the other overloads pass false.
        /// </summary>
        public SRSKrovakObliqueConicConformalAzimuthMethod (bool defaultParameters) { Construct (this, null, null, defaultParameters); }
        /// <summary>
        /// The provider reaches every GetParameterType call in Construct, and the factory reaches
        /// those calls and every CreateParameter call as well.
        /// </summary>
        public SRSKrovakObliqueConicConformalAzimuthMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters) { Construct (this, paramTypeProvider, objectFactory, defaultParameters); }
        public SRSKrovakObliqueConicConformalAzimuthMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory) { Construct (this, paramTypeProvider, objectFactory, false); }
        /// <summary>
        /// With no factory argument, Construct receives null for it, so every type lookup and every
        /// default parameter is created with a null factory.
        /// </summary>
        public SRSKrovakObliqueConicConformalAzimuthMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider) { Construct (this, paramTypeProvider, null, false); }
        /// <summary>
        /// Null provider, null factory and no optional defaults; the instance still ends up with
        /// the pseudo standard parallel default of 0.0.
        /// </summary>
        public SRSKrovakObliqueConicConformalAzimuthMethod () { Construct (this, null, null, false); }

        /// <summary>
        /// Because it is static and typed on the interface, any IOgcCartographicProjectionMethod
        /// can be configured as this Krovak variant, not just an instance of this class. The steps
        /// run in this order: ID, reversibility, parameter types, then defaults.
        /// </summary>
        public static void Construct (IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
            {
            method.SetAuthorityIndependentID (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.KrovakObliqueConicConformalAzimuth);
            method.SetReversible (true);

            // Each type is looked up by its ID through the provider and factory and kept in a
            // local, so the default block below builds its values from the same type object that
            // was registered.
            IOgcCartographicProjectionParameterType centralMeridianType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_origin);
            method.AddParameterType (centralMeridianType);

            IOgcCartographicProjectionParameterType falseEastingType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
            method.AddParameterType (falseEastingType);

            // The rotation angle is registered under the azimuth-of-initial-line type ID.
            IOgcCartographicProjectionParameterType rotationAngleType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Azimuth_of_initial_line);
            method.AddParameterType (rotationAngleType);

            IOgcCartographicProjectionParameterType falseNorthingType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            method.AddParameterType (falseNorthingType);

            IOgcCartographicProjectionParameterType projectionCenterLatitudeType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_projection_centre);
            method.AddParameterType (projectionCenterLatitudeType);

            IOgcCartographicProjectionParameterType polarLatitudeType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Polar_latitude_of_conformal_cone);
            method.AddParameterType (polarLatitudeType);

            // The scale factor is the only parameter here whose default is 1.0 rather than 0.0.
            IOgcCartographicProjectionParameterType scaleFactorType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_on_pseudo_standard_parallel);
            method.AddParameterType (scaleFactorType);

            IOgcCartographicProjectionParameterType pseudoStandardParallelType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_pseudo_standard_parallel);
            method.AddParameterType (pseudoStandardParallelType);

            // Example: constructing with true adds seven defaults here, six at 0.0 and the scale
            // factor at 1.0, and then the pseudo standard parallel below, for eight in all; with
            // false only that last one is added.
            if (defaultParameters)
                {
                IOgcCartographicProjectionParameter parameter;
                parameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, centralMeridianType, 0.0); method.AddDefaultParameter (parameter);
                parameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseEastingType, 0.0); method.AddDefaultParameter (parameter);
                parameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, rotationAngleType, 0.0); method.AddDefaultParameter (parameter);
                parameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseNorthingType, 0.0); method.AddDefaultParameter (parameter);
                parameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, projectionCenterLatitudeType, 0.0); method.AddDefaultParameter (parameter);
                parameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, polarLatitudeType, 0.0); method.AddDefaultParameter (parameter);
                parameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, scaleFactorType, 1.0); method.AddDefaultParameter (parameter);
                }

            // This is outside the if, so every instance gets a pseudo standard parallel default of
            // 0.0 whatever defaultParameters says, and it comes after any optional defaults.
            IOgcCartographicProjectionParameter defaultParameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, pseudoStandardParallelType, 0.0);
            method.AddDefaultParameter (defaultParameter);
            }

         /// <summary>
         /// Ignores the projection argument and returns null, so a caller gets no geographic domain
         /// from this method and has to handle a null result.
         /// </summary>
         public static IOgcGeographicDomain CalculateGeographicDomain (IOgcCartographicProjection projection)
            {
            return null ;
            }
        }//SRSKrovakObliqueConicConformalAzimuthMethod
    }//Bentley.Geospatial.SpatialReferenceSystems
