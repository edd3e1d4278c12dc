/// <summary>
/// Names six coordinate frames, valued 0 to 5 in declaration order.
/// </summary>
public enum CoordinateReferenceFrame
{
    GDI,
    OpenGL,
    CAD = 2,
    GLDeviceLocalCoordinates = 3,
    GeoSpatial = 4,
    WorldCoordinates = 5,
}
