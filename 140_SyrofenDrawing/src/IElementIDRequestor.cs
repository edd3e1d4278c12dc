namespace Syrofen.Drawing
{
	/// <summary>
	/// Looks up element IDs for an OnGetDrawingColorArray handler. Nothing in the program calls a
	/// member of it, so it declares none.
	/// </summary>
	public interface IElementIDRequestor
	{
	}
}
