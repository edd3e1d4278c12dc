/*
 * Builds the descriptor for the Kruger formulation of the Transverse Mercator method. The static
 * Construct assigns the TransverseMercator_KrugerFormulation identifier, declares the method
 * reversible, and registers five parameter types. When the flag is set, it gives each type a
 * default value. Every constructor passes itself to Construct along with the provider, factory and
 * flag it received. A parameter the caller left out becomes null, or false for the flag.
 */
using System.Runtime.InteropServices;

using SRSProv  = Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
  {
  public class SRSTransverseMercatorKrugerFormulationMethod : SRSCartographicProjectionMethod
    {
      /// <summary>
      /// The bool is marshalled as one byte under interop. No provider or factory is given, so both
      /// are null when Construct looks up the parameter types.
      /// </summary>
      public SRSTransverseMercatorKrugerFormulationMethod ([MarshalAs(UnmanagedType.U1)] bool defaultParameters)
      {
      Construct (this, null, null, defaultParameters);
      }
      /// <summary>
      /// The only overload with provider, factory and flag all chosen by the caller.
      /// </summary>
      public SRSTransverseMercatorKrugerFormulationMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, SRSProv.IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
      {
      Construct (this, paramTypeProvider, objectFactory, defaultParameters);
      }
      /// <summary>
      /// Omitting the flag means false: parameter types are registered but no default values are
      /// created.
      /// </summary>
      public SRSTransverseMercatorKrugerFormulationMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, SRSProv.IOgcSRSObjectFactory objectFactory)
      {
      Construct (this, paramTypeProvider, objectFactory, false);
      }
      /// <summary>
      /// Passes just the provider; the factory becomes null and defaults stay off.
      /// </summary>
      public SRSTransverseMercatorKrugerFormulationMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
      {
      Construct (this, paramTypeProvider, null, false);
      }
      /// <summary>
      /// Everything takes its fallback: null provider, null factory, no defaults.
      /// </summary>
      public SRSTransverseMercatorKrugerFormulationMethod ()
      {
      Construct (this, null, null, false);
      }
    /// <summary>
    /// Static and interface-typed, so it can set up any compatible method object. The reversible
    /// step casts that object to IOgcTransformationMethod and throws InvalidCastException if it
    /// does not implement it.
    /// </summary>
    public static void    Construct (SRSProv.IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, SRSProv.IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
    {
    method.SetAuthorityIndependentID (SRSProv.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.TransverseMercator_KrugerFormulation);
    ((SRSProv.IOgcTransformationMethod)method).SetReversible( true );
    // Registration order is false northing, false easting, longitude of origin, latitude of
    // origin, scale factor. All five lookups share one provider and factory.
    SRSProv.IOgcCartographicProjectionParameterType falseNorthingType           = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
    method.AddParameterType( falseNorthingType );
    SRSProv.IOgcCartographicProjectionParameterType falseEastingType           = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
    method.AddParameterType( falseEastingType );
    SRSProv.IOgcCartographicProjectionParameterType originLongitudeType= SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
    method.AddParameterType( originLongitudeType );
    SRSProv.IOgcCartographicProjectionParameterType originLatitudeType = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);
    method.AddParameterType( originLatitudeType );
    // The scale factor at natural origin is the fifth parameter type for this method.
    SRSProv.IOgcCartographicProjectionParameterType scaleFactorType            = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin);
    method.AddParameterType( scaleFactorType );
    // Defaults are created only on a true flag, each from the type object registered above for it.
    if (defaultParameters == true)
      {
      // The first four defaults are 0.0, putting the origin at 0.0 longitude and 0.0 latitude with
      // no false offsets.
      SRSProv.IOgcCartographicProjectionParameter falseNorthing           = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseNorthingType,       0.0);
      method.AddDefaultParameter( falseNorthing );
      SRSProv.IOgcCartographicProjectionParameter falseEasting            = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseEastingType,        0.0);
      method.AddDefaultParameter( falseEasting );
      SRSProv.IOgcCartographicProjectionParameter originLongitude         = SRSCartographicProjectionParameter.CreateParameter (objectFactory, originLongitudeType,     0.0);
      method.AddDefaultParameter( originLongitude );
      SRSProv.IOgcCartographicProjectionParameter originLatitude          = SRSCartographicProjectionParameter.CreateParameter (objectFactory, originLatitudeType,      0.0);
      method.AddDefaultParameter( originLatitude );
      // The scale factor default is 1.0, not 0.0, so with defaults on, distances at the natural
      // origin are left unscaled.
      SRSProv.IOgcCartographicProjectionParameter scaleFactor             = SRSCartographicProjectionParameter.CreateParameter (objectFactory, scaleFactorType,         1.0);
      method.AddDefaultParameter( scaleFactor );
      }
    }
    public static SRSProv.IOgcGeographicDomain CalculateGeographicDomain (SRSProv.IOgcCartographicProjection projection)
    {
    SRSProv.IOgcGeographicDomain ret = null;

    return ret;
    }
    ~SRSTransverseMercatorKrugerFormulationMethod ()
      { 
      }

    }
  }
