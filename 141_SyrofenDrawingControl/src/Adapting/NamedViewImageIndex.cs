namespace Syrofen.Drawing.Control.Adapting
{
	/// <summary>
	/// The images of the named view tree, in the order the named view panel loads them.
	/// </summary>
	public enum NamedViewImageIndex
	{
		Folder = 0,
		NamedView = 1
	}
}
