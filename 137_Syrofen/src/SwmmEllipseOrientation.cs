/// <summary>
/// SWMM ellipse orientation: Horizontal is 0 and Vertical is 1.
/// </summary>
public enum SwmmEllipseOrientation
{
	Horizontal,
	Vertical
}
