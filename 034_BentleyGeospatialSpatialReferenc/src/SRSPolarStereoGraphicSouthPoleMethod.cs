/*
 * Builds the descriptor for the south-pole polar stereographic method. Construct stamps a method
 * object with the PolarStereoGraphicSouthPole identifier and marks it reversible. It then
 * registers false northing, false easting, longitude and latitude of natural origin as parameter
 * types. If requested, it attaches a 0.0 default for each. Every constructor simply calls
 * Construct on itself, supplying null or false for whatever the caller did not pass.
 */
using System.Runtime.InteropServices;

using SRSProv  = Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
  {
  public class SRSPolarStereoGraphicSouthPoleMethod : SRSCartographicProjectionMethod
    {
    /// <summary>
    /// The flag is marshalled as a single byte for interop. Provider and factory are both null for
    /// this overload.
    /// </summary>
    public SRSPolarStereoGraphicSouthPoleMethod ([MarshalAs(UnmanagedType.U1)] bool defaultParameters)
      {
      Construct (this, null, null, defaultParameters );
      }
    /// <summary>
    /// Passes every argument through untouched; this is the overload to use when defaults are
    /// needed together with a specific provider and factory.
    /// </summary>
    public SRSPolarStereoGraphicSouthPoleMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, SRSProv.IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
      {
      Construct (this, paramTypeProvider, objectFactory, defaultParameters);
      }
    /// <summary>
    /// The flag is fixed at false, so only parameter types are registered, never default values.
    /// </summary>
    public SRSPolarStereoGraphicSouthPoleMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, SRSProv.IOgcSRSObjectFactory objectFactory)
      {
      Construct (this, paramTypeProvider, objectFactory, false);
      }
    public SRSPolarStereoGraphicSouthPoleMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
      {
      Construct (this, paramTypeProvider, null, false);
      }
    public SRSPolarStereoGraphicSouthPoleMethod ()
      {
      Construct (this, null, null, false);
      }
    /// <summary>
    /// Works on any object implementing the projection method interface. Setting reversibility goes
    /// through a cast to IOgcTransformationMethod, so an object without that interface causes an
    /// InvalidCastException before any parameter type is added.
    /// </summary>
    public static void    Construct (SRSProv.IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, SRSProv.IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
    {
    method.SetAuthorityIndependentID (SRSProv.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.PolarStereoGraphicSouthPole);
    ((SRSProv.IOgcTransformationMethod)method).SetReversible( true );
    // Each type is looked up with the same provider, factory and a parameter type ID, then
    // registered immediately. The registration order is the order of these four lookups.
    SRSProv.IOgcCartographicProjectionParameterType falseNorthingType           = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
    method.AddParameterType( falseNorthingType );
    SRSProv.IOgcCartographicProjectionParameterType falseEastingType           = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
    method.AddParameterType( falseEastingType );
    // Here meridian stands for the longitude of natural origin type, and parallel below for the
    // latitude of natural origin type.
    SRSProv.IOgcCartographicProjectionParameterType meridianType               = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
    method.AddParameterType( meridianType );
    SRSProv.IOgcCartographicProjectionParameterType parallelType               = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);
    method.AddParameterType( parallelType );
    // Only a true flag adds defaults. They are built from the type objects just registered,
    // keeping each value tied to its own type.
    if (defaultParameters == true)
      {
      SRSProv.IOgcCartographicProjectionParameter falseNorthing           = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseNorthingType,       0.0);
      method.AddDefaultParameter( falseNorthing );
      SRSProv.IOgcCartographicProjectionParameter falseEasting            = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseEastingType,        0.0);
      method.AddDefaultParameter( falseEasting );
      SRSProv.IOgcCartographicProjectionParameter meridian                = SRSCartographicProjectionParameter.CreateParameter (objectFactory, meridianType,            0.0);
      method.AddDefaultParameter( meridian );
      // The default parallel is 0.0 like the others, so all four defaults are zero when the flag
      // is set.
      SRSProv.IOgcCartographicProjectionParameter parallel                = SRSCartographicProjectionParameter.CreateParameter (objectFactory, parallelType,            0.0);
      method.AddDefaultParameter( parallel );
      }
    }
    public static SRSProv.IOgcGeographicDomain CalculateGeographicDomain (SRSProv.IOgcCartographicProjection projection)
    {
    SRSProv.IOgcGeographicDomain ret = null;

    return ret;
    }
    ~SRSPolarStereoGraphicSouthPoleMethod ()
      { 
      }
    }
  }
