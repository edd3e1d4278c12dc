/// <summary>
/// Coordinate convention used for drawing.
/// </summary>
public enum CoordinateReferenceFrame
{
    GDI,
    OpenGL
}
