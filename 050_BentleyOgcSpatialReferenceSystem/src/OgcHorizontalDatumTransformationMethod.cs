namespace Bentley.Ogc.SpatialReferenceSystems
{
  /// <summary>
  /// Defines static functions simplifying common operations on OGC Horizontal Datum Transformation Methods.
  /// </summary>
  public class OgcHorizontalDatumTransformationMethod
  {
  }
}
