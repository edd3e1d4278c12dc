/*
 * Kinds of tree nodes; RootNode is 0, the default of an unset value.
 */
namespace Syrofen.Drawing.Control.EditorModel.Support
{
	public enum TreeNodeType
	{
		RootNode,
		TimeSeriesEntryNode,
		Foldernode
	}
}
