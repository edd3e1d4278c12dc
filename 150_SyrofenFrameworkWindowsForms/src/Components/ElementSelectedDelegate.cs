namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// Raised after elements were selected in the drawing, with how many were selected.
	/// </summary>
	public delegate void ElementSelectedDelegate(int acount);
}
