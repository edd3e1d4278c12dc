/*
 * Holds one hit of a tree search: the node, its label and image index from the tree editor model,
 * and a text path. The path is built by joining the labels of the nodes that GetNodeModelPath
 * returns for the node.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
	public class TreeSearchResult
	{
		public TreeSearchResult()
		{
		}

		public TreeSearchResult(ITreeNodeModel nodeModel, ITreeEditorModel editorModel)
		{
			Label = editorModel.GetLabel(nodeModel);
			ImageIndex = editorModel.GetIndexOfImage(nodeModel);
			NodeModel = nodeModel;
			Path = string.Empty;
			ITreeNodeModel[] nodeModelPath = editorModel.GetNodeModelPath(nodeModel);
			if (nodeModelPath != null) {
				foreach (ITreeNodeModel treeNodeModel in nodeModelPath) {
					// Each label is followed by a backslash, so a path of nodes labelled A and B
					// gives "A\B\". A null path leaves Path empty.
					Path = Path + editorModel.GetLabel(treeNodeModel) + "\\";
				}
			}
		}

		public string Label { get; set; }

		public string Path { get; set; }

		public int ImageIndex { get; set; }

		public ITreeNodeModel NodeModel { get; set; }
	}
}
