namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// Tells whether the row at a position of a collection table may be deleted.
	/// </summary>
	public delegate bool DeleteStatusDelegate(int aposition);
}
