/*
 * Tree node for a named-view folder. Its label reads and writes the underlying NamedViewElement,
 * and a folder created without a label gets one generated from localized folder text. Children are
 * found by asking the NamedViewsElementManager for nodes whose parent id is this node's
 * identifier, and only while the folder is open. Folders cannot be executed, but they allow
 * shifting, expanding, collapsing, renaming, adding and removal.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Drawing.Control.Adapting
{
	public class NamedViewFolderTreeNodeModel: NamedViewTreeNodeModelBase
	{
		public NamedViewFolderTreeNodeModel(NamedViewsElementManager amanagerNamedView, NamedViewNodeType atypeNamedViewNode, int aintId, NamedViewTreeNodeModelBase anodeParent, NamedViewElement aelementNamedView) : base (amanagerNamedView, atypeNamedViewNode, aintId, anodeParent, aelementNamedView)
		{
			if (aelementNamedView.Label == null || aelementNamedView.Label == "")
				Label = NewElementLabel(TextManager.Current["hdca.NamedViewFolderTreeNodeModelNewElementLabelFolder", new string[0]]);
		}

		#region Overridden Methods
        public override bool GetHasChildren()
		{
			// A closed folder reports no children even when the manager holds some.
			if (!IsOpen)
				return false;
			return NamedViewElementManager.NodesWithParentId((int)Identifier).Count > 0;
		}

		public override ITreeNodeModel[] GetChildTreeNodeModels()
		{
			if (GetHasChildren())
				return GetChildrenNodes();
			else
				return new ITreeNodeModel[0];
		}
		
		public override bool AllowExecute()
		{
			return false;
		}
		public override bool AllowShiftUp()
		{
			return true;
		}
		public override bool AllowShiftDown()
		{
			return true;
		}
		public override bool AllowCollapseAll()
		{
			return true;
		}
		public override bool AllowExpandAll()
		{
			return true;
		}
		public override bool AllowLabelEdit()
		{
			return true;
		}
		public override bool AllowNew()
		{
			return true;
		}
		public override bool AllowRemove()
		{
			return true;
		}
		/// <summary>
		/// Returns 0 only for a folder with the same label, the same parent and an equal
		/// identifier. Every other case gives -1 and none gives 1, so this tests equality rather
		/// than ordering.
		/// </summary>
		public override int CompareTo(object aobject)
		{
			if (!(aobject is NamedViewFolderTreeNodeModel))
				return -1;

            NamedViewFolderTreeNodeModel vm = (NamedViewFolderTreeNodeModel) aobject;
			if (vm.Label == Label)
			{
				if (vm.Parent == Parent)
				{
					if (vm.Identifier.Equals(Identifier))
						return 0;
				}
			}
			return -1;
		}
		/// <summary>
		/// Reads and writes the element directly, so renaming the node renames the named view.
		/// </summary>
		public override string Label
		{
			get 
			{
				return NamedViewElement.Label;
			}
			set 
			{
				NamedViewElement.Label = value;
			}
		}
		public override int ImageIndex
		{
			get 
			{
				return (int)NamedViewImageIndex.Folder;
			}
		}
		#endregion
	}
}
