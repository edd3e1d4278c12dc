/*
 * Builds the descriptor for the Gall projection method. It records the method's identifier, marks
 * the method reversible, and registers the parameter types a Gall projection takes, with optional
 * zero-valued defaults. Each constructor forwards to the static Construct, passing itself plus
 * whatever provider, factory and flag it was given. An omitted provider or factory becomes null
 * and an omitted flag becomes false.
 */
using System.Runtime.InteropServices;

using SRSProv  = Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
  {
  public class SRSGallMethod : SRSCartographicProjectionMethod
    {
    /// <summary>
    /// MarshalAs U1 makes the flag cross an interop boundary as a single byte. Here both the
    /// parameter-type provider and the object factory reach Construct as null.
    /// </summary>
    public SRSGallMethod ([MarshalAs(UnmanagedType.U1)] bool defaultParameters)
      {
      Construct (this, null, null, defaultParameters );
      }
    public SRSGallMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, SRSProv.IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
      {
      Construct (this, paramTypeProvider, objectFactory, defaultParameters);
      }
    /// <summary>
    /// Leaving out the flag is the same as passing false, so no default parameters are added.
    /// </summary>
    public SRSGallMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, SRSProv.IOgcSRSObjectFactory objectFactory)
      {
      Construct (this, paramTypeProvider, objectFactory, false);
      }
    public SRSGallMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
      {
      Construct (this, paramTypeProvider, null, false);
      }
    public SRSGallMethod ()
      {
      Construct (this, null, null, false);
      }
    /// <summary>
    /// Accepts any object implementing the projection method interface, not only a new
    /// SRSGallMethod. The cast that follows also requires that object to implement
    /// IOgcTransformationMethod, or an InvalidCastException is thrown.
    /// </summary>
    public static void    Construct (SRSProv.IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, SRSProv.IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
    {
    method.SetAuthorityIndependentID (SRSProv.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Gall);
    ((SRSProv.IOgcTransformationMethod)method).SetReversible( true );
    // Three parameter types are registered in this order: false northing, false easting, then
    // longitude of natural origin. Each is looked up through the same provider and factory.
    SRSProv.IOgcCartographicProjectionParameterType falseNorthingType           = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
    method.AddParameterType( falseNorthingType );
    SRSProv.IOgcCartographicProjectionParameterType falseEastingType           = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
    method.AddParameterType( falseEastingType );
    SRSProv.IOgcCartographicProjectionParameterType centralMeridianType        = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
    method.AddParameterType( centralMeridianType );
    // The type objects fetched above are reused here, so each default value is built against
    // exactly the type that was registered. All three defaults are 0.0.
    if (defaultParameters == true)
      {
      SRSProv.IOgcCartographicProjectionParameter falseNorthing           = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseNorthingType,       0.0);
      method.AddDefaultParameter( falseNorthing );
      SRSProv.IOgcCartographicProjectionParameter falseEasting            = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseEastingType,        0.0);
      method.AddDefaultParameter( falseEasting );
      SRSProv.IOgcCartographicProjectionParameter centralMeridian         = SRSCartographicProjectionParameter.CreateParameter (objectFactory, centralMeridianType,     0.0);
      method.AddDefaultParameter( centralMeridian );
      }
    }
    public static SRSProv.IOgcGeographicDomain CalculateGeographicDomain (SRSProv.IOgcCartographicProjection projection)
    {
    SRSProv.IOgcGeographicDomain ret = null;

    return ret;
    }
    ~SRSGallMethod ()
      { 
      }
    }
  }
