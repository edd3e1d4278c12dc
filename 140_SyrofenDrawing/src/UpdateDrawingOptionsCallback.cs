namespace Syrofen.Drawing
{
	/// <summary>
	/// For Time Series Toolbar.
	/// </summary>
	public delegate void UpdateDrawingOptionsCallback();
}
