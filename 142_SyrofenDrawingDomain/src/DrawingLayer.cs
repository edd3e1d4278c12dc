namespace Syrofen.Drawing.Domain
{
	/// <summary>
	/// The drawing's layers of the user's own primitives (borders, lines and text), by the names
	/// the graphical project asks for them.
	/// </summary>
	public enum DrawingLayer
	{
		Polygons = (int)NonDomainElementTypes.Border,
		Links = (int)NonDomainElementTypes.Line,
		Nodes = (int)NonDomainElementTypes.Text
	}
}
