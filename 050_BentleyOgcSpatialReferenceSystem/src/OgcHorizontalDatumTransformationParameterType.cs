namespace Bentley.Ogc.SpatialReferenceSystems
{
  /// <summary>
  /// Defines static functions simplifying common operations on OGC Horizontal Datum Transformation Parameter Types.
  /// </summary>
  public class OgcHorizontalDatumTransformationParameterType
  {
  }
}
