namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// Tells whether the row at a position of the list may be edited.
	/// </summary>
	public delegate bool CanEditDelegate(int aposition);
}
