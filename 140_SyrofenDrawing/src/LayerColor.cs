namespace Syrofen.Drawing
{
	/// <summary>
	/// One colour entry returned by an OnGetDrawingColorArray handler. Nothing in the program reads
	/// a member of it, so it declares none.
	/// </summary>
	public class LayerColor
	{
	}
}
