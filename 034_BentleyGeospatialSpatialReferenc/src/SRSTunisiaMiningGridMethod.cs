/*
 * Builds the descriptor for the Tunisia mining grid method. Construct tags a method object with
 * the TunisiaMiningGrid identifier and marks it reversible. It then registers four parameter
 * types: false northing, false easting, azimuth of initial line and Tunisia check point northings.
 * When the flag is set, it adds a 0.0 default for each. The constructors all hand themselves to
 * Construct, filling in null or false for any argument the caller omitted.
 */
using System.Runtime.InteropServices;

using SRSProv  = Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
  {
  public class SRSTunisiaMiningGridMethod : SRSCartographicProjectionMethod
    {
    /// <summary>
    /// MarshalAs U1 sends the flag as one byte across interop. The provider and factory are not
    /// accepted here and reach Construct as null.
    /// </summary>
    public SRSTunisiaMiningGridMethod ([MarshalAs(UnmanagedType.U1)] bool defaultParameters)
      {
      Construct (this, null, null, defaultParameters );
      }
    /// <summary>
    /// All three of Construct's inputs come from the caller, so this overload can both pick the
    /// type source and request defaults.
    /// </summary>
    public SRSTunisiaMiningGridMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, SRSProv.IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
      {
      Construct (this, paramTypeProvider, objectFactory, defaultParameters);
      }
    public SRSTunisiaMiningGridMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, SRSProv.IOgcSRSObjectFactory objectFactory)
      {
      Construct (this, paramTypeProvider, objectFactory, false);
      }
    /// <summary>
    /// Supplies only the provider; the factory is null and no defaults are added.
    /// </summary>
    public SRSTunisiaMiningGridMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
      {
      Construct (this, paramTypeProvider, null, false);
      }
    public SRSTunisiaMiningGridMethod ()
      {
      Construct (this, null, null, false);
      }
    /// <summary>
    /// Static so it can configure any object that implements the projection method interface. The
    /// cast to IOgcTransformationMethod for reversibility throws InvalidCastException if that
    /// interface is missing.
    /// </summary>
    public static void    Construct (SRSProv.IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, SRSProv.IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
    {
    method.SetAuthorityIndependentID (SRSProv.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.TunisiaMiningGrid);
    ((SRSProv.IOgcTransformationMethod)method).SetReversible( true );
    // Each lookup combines the shared provider and factory with one parameter type ID, and the
    // result is registered at once. This fixes the order as false northing, false easting,
    // azimuth, check point northings.
    SRSProv.IOgcCartographicProjectionParameterType falseNorthingType           = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
    method.AddParameterType( falseNorthingType );
    SRSProv.IOgcCartographicProjectionParameterType falseEastingType            = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
    method.AddParameterType( falseEastingType );
    // The variable named skewOrientationType holds the azimuth of initial line type.
    SRSProv.IOgcCartographicProjectionParameterType skewOrientationType         = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Azimuth_of_initial_line);
    method.AddParameterType( skewOrientationType );
    // The variable checkPoint01NorthingType holds the Tunisia check point northings type.
    SRSProv.IOgcCartographicProjectionParameterType checkPoint01NorthingType    = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Tunisia_check_point_northings);
    method.AddParameterType( checkPoint01NorthingType );
    // Defaults exist only when the flag is true. Each is built from the type object registered
    // above, so values and types pair up one to one.
    if (defaultParameters == true)
      {
      SRSProv.IOgcCartographicProjectionParameter falseNorthing          = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseNorthingType,       0.0);
      method.AddDefaultParameter( falseNorthing );
      SRSProv.IOgcCartographicProjectionParameter falseEasting           = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseEastingType,        0.0);
      method.AddDefaultParameter( falseEasting );
      SRSProv.IOgcCartographicProjectionParameter skewOrientation        = SRSCartographicProjectionParameter.CreateParameter (objectFactory, skewOrientationType,     0.0);
      method.AddDefaultParameter( skewOrientation );
      // The check point northing default is 0.0, matching the other three defaults.
      SRSProv.IOgcCartographicProjectionParameter checkPoint01Northing   = SRSCartographicProjectionParameter.CreateParameter (objectFactory, checkPoint01NorthingType,    0.0);
      method.AddDefaultParameter( checkPoint01Northing );
      }
    }
    public static SRSProv.IOgcGeographicDomain CalculateGeographicDomain (SRSProv.IOgcCartographicProjection projection)
    {
    SRSProv.IOgcGeographicDomain ret = null;

    return ret;
    }
    ~SRSTunisiaMiningGridMethod ()
      { 
      }
    }
  }
