using System.Windows.Forms;

using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Windows.Forms.Support
{
	/// <summary>
	/// Visited by TreeViewNodeTraverser at each node of a tree view control.
	/// </summary>
	public interface ITreeNodeVisitor
	{
		void VisitNode(TreeNode atreenode, ITreeEditorModel atreeEditorModel);
	}
}
