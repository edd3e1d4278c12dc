/*
 * Restricts the inherited graph tree editor model by overriding only its permission members: edit
 * is granted, while creating, renaming, removing and dropping nodes are refused, and the base
 * class is told to work with folders only.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
	public class SaveGraphTreeEditorModel : GraphTreeEditorModel
	{
		public SaveGraphTreeEditorModel(IMessageHandler messageHandler, GraphElementManager manager, IProjectEventChannel projectEventChannel) : 
			base(messageHandler, manager, projectEventChannel)
		{
		}

		public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
		{
			return false;
		}

		/// <summary>
		/// Edit is the only permission this model grants.
		/// </summary>
		public override bool AllowEdit(ITreeNodeModel anodeModel)
		{
			return true;
		}

		public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
		{
			return false;
		}

		public override bool AllowRemove(ITreeNodeModel anodeModel)
		{
			return false;
		}

		public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
		{
			return false;
		}

		/// <summary>
		/// Stays false along with AllowDrop, so no drag-and-drop route is offered.
		/// </summary>
		public override bool SupportsDragDrop
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Reported as true to the base class, which decides how folder-only mode is applied.
		/// </summary>
		protected override bool FoldersOnly
		{
			get
			{
				return true;
			}
		}
	}
}
