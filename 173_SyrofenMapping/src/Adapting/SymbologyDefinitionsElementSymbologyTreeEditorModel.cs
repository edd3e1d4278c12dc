/*
 * Presents element symbology as a read-only tree: checkboxes, drag-drop, editing, label editing,
 * adding and removing are all refused, nodes start collapsed and expansion changes are ignored.
 * Child queries briefly switch each node to consider only active tree nodes, then switch it back.
 */
using Syrofen.Support.User;
using Syrofen.Mapping.Application;
using Syrofen.Framework.Adapting;

namespace Syrofen.Mapping.Adapting
{
	public class SymbologyDefinitionsElementSymbologyTreeEditorModel : ElementSymbologyTreeEditorModel
	{
		public SymbologyDefinitionsElementSymbologyTreeEditorModel(IMessageHandler messageHandler, ElementSymbologyUserControlModel elementSymbologyUserControlModel)
			: base(messageHandler, elementSymbologyUserControlModel, false)
		{
		}

		#region Editor capabilities

		public override bool SupportsCheckBoxes
		{
			get { return false; }
		}

		public override bool SupportsDragDrop
		{
			get { return false; }
		}

		public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
		{
			return false;
		}

		public override bool AllowEdit(ITreeNodeModel anodeModel)
		{
			return false;
		}

		public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
		{
			return false;
		}

		public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
		{
			return false;
		}

		public override bool AllowRemove(ITreeNodeModel anodeModel)
		{
			return false;
		}

		#endregion

		#region ITreeNodeModel

		public override bool GetHasChildren(ITreeNodeModel anodeModel)
		{
			// The cast throws InvalidCastException if the node is not an
			// ElementSymbologyTreeNodeModel.
			ElementSymbologyTreeNodeModel elementSymbologyTreeNodeModel = (ElementSymbologyTreeNodeModel)anodeModel;

			// The flag lives on the node itself, so HasChildren counts only active children. The
			// finally block resets it to false even if HasChildren throws, so later uses of the
			// node are not left filtered.
			elementSymbologyTreeNodeModel.OnlyConsiderActiveTreeNodes = true;

			try
			{
				return elementSymbologyTreeNodeModel.HasChildren;
			}
			finally
			{
				elementSymbologyTreeNodeModel.OnlyConsiderActiveTreeNodes = false;
			}
		}

		public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
		{
			ElementSymbologyTreeNodeModel elementSymbologyTreeNodeModel = (ElementSymbologyTreeNodeModel)aparentNodeModel;

			// Same filtering as GetHasChildren, so the child list agrees with the has-children
			// answer.
			elementSymbologyTreeNodeModel.OnlyConsiderActiveTreeNodes = true;

			try
			{
				return elementSymbologyTreeNodeModel.GetChildren();
			}
			finally
			{
				elementSymbologyTreeNodeModel.OnlyConsiderActiveTreeNodes = false;
			}
		}

		public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
		{
			return false;
		}

		/// <summary>
		/// Left empty, so no expansion state is kept.
		/// </summary>
		public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
		{
		}

		#endregion
	}
}
