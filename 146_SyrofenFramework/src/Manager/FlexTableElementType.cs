namespace Syrofen.Framework.Manager
{
	/// <summary>
	/// The ElementType of a FlexTableElement row: 1 for a folder, 2 for a table.
	/// </summary>
	public enum FlexTableElementType
	{
		Root = 0,
		Folder = 1,
		FlexTable = 2
	}
}
