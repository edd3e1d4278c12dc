/*
 * Kinds of node in a background-layer tree; MapControl and Node are pinned to 4 and 5.
 */
namespace Syrofen.Drawing.Control.Adapting
{
	public enum BackgroundLayerTreeNodeType
	{
		Root,
		File,
		Folder,
        VirtualMaps,
		MapControl = 4,
		Node = 5,
	}
}
