#region Using Directives


using Syrofen.Framework.Adapting;

#endregion

namespace Syrofen.SCADA.Forms.EditorModel
{
	/// <summary>
	/// Utility object for passing events up when a tree node is copied.
	/// </summary>
	public class TreeNodeCopiedEventArgs : TreeNodeAddedEventArgs
	{
		/// <summary>
		/// Adds no data of its own; the separate type only lets handlers tell a copied node apart
		/// from one newly added.
		/// </summary>
		public TreeNodeCopiedEventArgs(ITreeNodeModel[] aparentPath, ITreeNodeModel anewNodeModel)
            : base(aparentPath, anewNodeModel)
		{
		}
	}
}
