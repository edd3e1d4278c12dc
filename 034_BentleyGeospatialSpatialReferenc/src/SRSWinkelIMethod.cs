using System.Collections.Generic;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
    {
    ///------------------------------------------------------------------------------------
    /// SRSWinkelIMethod Class
    /// 
    /// Winkel I projection.
    ///<summary> 
    /// <pre>
    /// List of supported parameters: 
    /// +------------------------------+----------------+
    /// | Parameter                    | Default Value  |
    /// +------------------------------+----------------+ 
    /// | CentralMeridian              |              0 |
    /// | FalseEasting                 |              0 |
    /// | StandardParallel1            |              0 |
    /// | FalseNorthing                |              0 |
    /// +------------------------------+----------------+ 
    /// </pre> 
    ///</summary>                         
    public class SRSWinkelIMethod : SRSCartographicProjectionMethod
        {
        /// <summary>
        /// Passing true here is one of two ways to get defaults, the other being the three-argument
        /// overload; the provider and factory stay null.
        /// </summary>
        public SRSWinkelIMethod (bool defaultParameters) { Construct (this, null, null, defaultParameters); }
        public SRSWinkelIMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters) { Construct (this, paramTypeProvider, objectFactory, defaultParameters); }
        /// <summary>
        /// The provider and factory are forwarded, but defaults are disabled by the literal false.
        /// </summary>
        public SRSWinkelIMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory) { Construct (this, paramTypeProvider, objectFactory, false); }
        /// <summary>
        /// The factory is null in this form; only the provider is forwarded.
        /// </summary>
        public SRSWinkelIMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider) { Construct (this, paramTypeProvider, null, false); }
        public SRSWinkelIMethod () { Construct (this, null, null, false); }

        public static void Construct (IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
            {
            // setup method
            method.SetAuthorityIndependentID (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Winkel_I);
            method.SetReversible (true);

            // setup the mandatory method parameters
            IOgcCartographicProjectionParameterType centralMeridianType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
            // Each type comes from GetParameterType with the caller's provider and factory and is
            // kept so the default block can reuse the same object.
            method.AddParameterType (centralMeridianType);

            IOgcCartographicProjectionParameterType falseEastingType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
            method.AddParameterType (falseEastingType);

            // A single standard parallel is registered, using the 1st-standard-parallel type ID.
            IOgcCartographicProjectionParameterType standardParallelType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_standard_parallel);
            method.AddParameterType (standardParallelType);

            IOgcCartographicProjectionParameterType falseNorthingType = SRSCartographicProjectionParameter.GetParameterType (paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            method.AddParameterType (falseNorthingType);

            // Example: with true, four CreateParameter calls run, each with 0.0, and are added in
            // the order central meridian, false easting, standard parallel, false northing; with
            // false the method ends with no defaults.
            if (defaultParameters)
                {
                IOgcCartographicProjectionParameter parameter;
                parameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, centralMeridianType, 0.0); method.AddDefaultParameter (parameter);
                parameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseEastingType, 0.0); method.AddDefaultParameter (parameter);
                parameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, standardParallelType, 0.0); method.AddDefaultParameter (parameter);
                parameter = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseNorthingType, 0.0); method.AddDefaultParameter (parameter);
                }
            }

        /// <summary>
        /// The projection is not read and null is returned every time, so callers must allow for a
        /// null domain.
        /// </summary>
        public static IOgcGeographicDomain CalculateGeographicDomain (IOgcCartographicProjection projection)
            {
            return null;
            }
        }//SRSWinkelIMethod
    }//Bentley.Geospatial.SpatialReferenceSystems
