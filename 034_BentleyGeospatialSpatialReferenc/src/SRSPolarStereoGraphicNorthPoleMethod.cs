/*
 * Builds the descriptor for the north-pole polar stereographic method. Construct sets the
 * PolarStereoGraphicNorthPole identifier, marks the method reversible, and registers four
 * parameter types. When the flag is true, it also adds a 0.0 default for each type. The five
 * constructors all delegate to Construct with the new instance, so the only difference between
 * them is which of provider, factory and flag the caller supplies.
 */
using System.Runtime.InteropServices;

using SRSProv  = Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
  {
  public class SRSPolarStereoGraphicNorthPoleMethod : SRSCartographicProjectionMethod
    {
    /// <summary>
    /// MarshalAs U1 fixes the flag's interop layout at one byte. The provider and factory are not
    /// taken here and go to Construct as null.
    /// </summary>
    public SRSPolarStereoGraphicNorthPoleMethod ([MarshalAs(UnmanagedType.U1)] bool defaultParameters)
      {
      Construct (this, null, null, defaultParameters );
      }
    /// <summary>
    /// The fully specified form: provider, factory and default flag all pass straight through to
    /// Construct.
    /// </summary>
    public SRSPolarStereoGraphicNorthPoleMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, SRSProv.IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
      {
      Construct (this, paramTypeProvider, objectFactory, defaultParameters);
      }
    public SRSPolarStereoGraphicNorthPoleMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, SRSProv.IOgcSRSObjectFactory objectFactory)
      {
      Construct (this, paramTypeProvider, objectFactory, false);
      }
    /// <summary>
    /// Only the provider is supplied. The factory is null and no defaults are added.
    /// </summary>
    public SRSPolarStereoGraphicNorthPoleMethod (ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
      {
      Construct (this, paramTypeProvider, null, false);
      }
    public SRSPolarStereoGraphicNorthPoleMethod ()
      {
      Construct (this, null, null, false);
      }
    /// <summary>
    /// Static and typed on the interface, so it can fill in any compatible method object. The step
    /// after setting the identifier casts to IOgcTransformationMethod, which throws
    /// InvalidCastException if the object lacks that interface.
    /// </summary>
    public static void    Construct (SRSProv.IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, SRSProv.IOgcSRSObjectFactory objectFactory, [MarshalAs(UnmanagedType.U1)] bool defaultParameters)
    {
    method.SetAuthorityIndependentID (SRSProv.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.PolarStereoGraphicNorthPole);
    ((SRSProv.IOgcTransformationMethod)method).SetReversible( true );
    // Types are registered in a fixed order: false northing, false easting, then the two origin
    // coordinates.
    SRSProv.IOgcCartographicProjectionParameterType falseNorthingType           = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
    method.AddParameterType( falseNorthingType );
    SRSProv.IOgcCartographicProjectionParameterType falseEastingType           = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
    method.AddParameterType( falseEastingType );
    // The variable called meridian holds the longitude of natural origin type.
    SRSProv.IOgcCartographicProjectionParameterType meridianType               = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
    method.AddParameterType( meridianType );
    // The variable called parallel holds the latitude of natural origin type.
    SRSProv.IOgcCartographicProjectionParameterType parallelType               = SRSCartographicProjectionParameter.GetParameterType ( paramTypeProvider, objectFactory, SRSProv.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);
    method.AddParameterType( parallelType );
    // Each default reuses the type object registered above, so the default and its type always
    // correspond one to one.
    if (defaultParameters == true)
      {
      SRSProv.IOgcCartographicProjectionParameter falseNorthing           = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseNorthingType,       0.0);
      method.AddDefaultParameter( falseNorthing );
      SRSProv.IOgcCartographicProjectionParameter falseEasting            = SRSCartographicProjectionParameter.CreateParameter (objectFactory, falseEastingType,        0.0);
      method.AddDefaultParameter( falseEasting );
      SRSProv.IOgcCartographicProjectionParameter meridian                = SRSCartographicProjectionParameter.CreateParameter (objectFactory, meridianType,            0.0);
      method.AddDefaultParameter( meridian );
      // With defaults on, the parallel default is 0.0, the same value given to the other three
      // defaults.
      SRSProv.IOgcCartographicProjectionParameter parallel                = SRSCartographicProjectionParameter.CreateParameter (objectFactory, parallelType,            0.0);
      method.AddDefaultParameter( parallel );
      }
    }
    public static SRSProv.IOgcGeographicDomain CalculateGeographicDomain (SRSProv.IOgcCartographicProjection projection)
    {
    SRSProv.IOgcGeographicDomain ret = null;

    return ret;
    }
    ~SRSPolarStereoGraphicNorthPoleMethod ()
      { 
      }

    }
  }
