/*
 * Builds the descriptor for the Loximuthal projection method. The static Construct tags a method
 * object with the Loximuthal identifier and flags it as reversible. It then registers four
 * parameter types and, when asked, attaches a 0.0 default for each of them. The constructors only
 * choose Construct's arguments and hand over the new instance. A parameterless call therefore gets
 * null for the provider and factory and no defaults.
 */
using System.Runtime.InteropServices;

using SRSProv  = Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
  {
  public class SRSLoximuthalMethod : SRSCartographicProjectionMethod
    {
    /// <summary>
    /// The bool is marshalled as one byte under interop. No provider or factory is supplied, so
    /// both go to Construct as null, and only the flag is honoured.
    /// </summary>
    public SRSLoximuthalMethod ([MarshalAs(UnmanagedType.U1)] bool defaultParameters)
      {
      Construct (this, null, null, defaultParameters );
      }
    /// <summary>
    /// The only constructor besides the one-argument form that lets the caller request defaults. It
    /// is also the only one that supplies all three of Construct's inputs.
    /// </summary>
    public SRSLoximuthalMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, SRSProv.IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
      {
      Construct (this, paramTypeProvider, objectFactory, defaultParameters);
      }
    /// <summary>
    /// Without a flag, defaults are switched off (false), while the provider and factory are passed
    /// through unchanged.
    /// </summary>
    public SRSLoximuthalMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, SRSProv.IOgcSRSObjectFactory objectFactory)
      {
      Construct (this, paramTypeProvider, objectFactory, false);
      }
    public SRSLoximuthalMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
      {
      Construct (this, paramTypeProvider, null, false);
      }
    public SRSLoximuthalMethod ()
      {
      Construct (this, null, null, false);
      }
    /// <summary>
    /// Static so it can configure an existing object that implements the interface. The reversible
    /// step casts that object to IOgcTransformationMethod, and the cast throws InvalidCastException
    /// if the object does not implement it.
    /// </summary>
    public static void    Construct (SRSProv.IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, SRSProv.IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
    {
    method.SetAuthorityIndependentID (SRSProv.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Loximuthal);
    ((SRSProv.IOgcTransformationMethod)method).SetReversible( true );
    // Registration order is false northing, false easting, longitude of natural origin, latitude
    // of natural origin. Every lookup uses the same provider and factory pair.
    SRSProv.IOgcCartographicProjectionParameterType falseNorthingType           = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
    method.AddParameterType( falseNorthingType );
    SRSProv.IOgcCartographicProjectionParameterType falseEastingType           = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
    method.AddParameterType( falseEastingType );
    SRSProv.IOgcCartographicProjectionParameterType originLongitudeType        = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
    method.AddParameterType( originLongitudeType );
    // The latitude type is what this method adds beyond the first three parameter types.
    SRSProv.IOgcCartographicProjectionParameterType originLatitudeType         = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);
    method.AddParameterType( originLatitudeType );
    // Defaults are attached only when the flag is true. Each one is created from the matching type
    // object obtained above, and every value is 0.0.
    if (defaultParameters == true)
      {
      SRSProv.IOgcCartographicProjectionParameter falseNorthing           = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseNorthingType,       0.0);
      method.AddDefaultParameter( falseNorthing );
      SRSProv.IOgcCartographicProjectionParameter falseEasting            = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseEastingType,        0.0);
      method.AddDefaultParameter( falseEasting );
      SRSProv.IOgcCartographicProjectionParameter originLongitude         = SRSCartographicProjectionParameter.CreateParameter (objectFactory, originLongitudeType,     0.0);
      method.AddDefaultParameter( originLongitude );
      // With defaults on, the natural origin sits at 0.0 longitude and 0.0 latitude, with no false
      // easting or northing offset.
      SRSProv.IOgcCartographicProjectionParameter originLatitude          = SRSCartographicProjectionParameter.CreateParameter (objectFactory, originLatitudeType,      0.0);
      method.AddDefaultParameter( originLatitude );
      }
    }
    public static SRSProv.IOgcGeographicDomain CalculateGeographicDomain (SRSProv.IOgcCartographicProjection projection)
    {
    SRSProv.IOgcGeographicDomain ret = null;

    return ret;
    }
    ~SRSLoximuthalMethod ()
      { 
      }

    }
  }
