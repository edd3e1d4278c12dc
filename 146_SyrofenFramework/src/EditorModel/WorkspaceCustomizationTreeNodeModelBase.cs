/*
 * Abstract base for the nodes of a workspace customization tree, built on TreeNodeModelBase. The
 * constructor passes the node type, cast to int, and the id, boxed as an object, to the base
 * class. It also keeps the parent node and the customization object, which subclasses reach
 * through the Parent and Customization properties. Subclasses supply the rest: child lookup, node
 * paths, image index, edit and drop permissions, and the add, remove and shift operations.
 */
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.EditorModel
{
	public abstract class WorkspaceCustomizationTreeNodeModelBase : TreeNodeModelBase
	{
		#region Private Data Members
		private WorkspaceCustomizationTreeNodeModelBase m_parent;
		private IWorkspacePropertyGridCustomization m_customization;
		#endregion

		#region Constructor
		/// <summary>
		/// The customization is stored once here and cannot be replaced afterwards. The parent is
		/// assigned through the Parent property, which does no checking and so accepts null.
		/// </summary>
		public WorkspaceCustomizationTreeNodeModelBase(WorkspaceCustomizationNodeType atype,
			                                   int id,
											   IWorkspacePropertyGridCustomization customization,
											   WorkspaceCustomizationTreeNodeModelBase parent)
			: base( (int) atype,
			        (object) id)
		{
			m_customization = customization;
			Parent = parent;
		}
		#endregion

		#region Public Methods

		//Required
		public abstract ITreeNodeModel[] GetChildTreeNodeModels();
		public abstract bool GetHasChildren();
		public abstract int GetIndexOfImage();
		public abstract ITreeNodeModel[] GetNodeModelPath();
		public abstract ITreeNodeModel[] GetParentNodeModelPath();
		public abstract bool AllowDrop(ITreeNodeModel source);
		public abstract bool AllowEdit();
		public abstract bool AllowLabelEdit();
		public abstract bool AllowNew();
		public abstract bool AllowRemove();

		/// <summary>
		/// Unlike the other operations this one is virtual, with a default that returns null. A
		/// subclass that does not override it therefore adds nothing, and callers must be ready for
		/// a null result.
		/// </summary>
		public virtual ITreeNodeModel Add() { return null; }
		public abstract ITreeNodeModel Add(IField field);
		public abstract void Drop(ITreeNodeModel source);
		public abstract bool Remove();
		public abstract bool AllowShiftUp();
		public abstract bool AllowShiftDown();
		public abstract void ShiftUp();
		public abstract void ShiftDown();
		#endregion
	
		#region Public Properties
		public abstract string Label{get;set;}
		public abstract bool Expanded{get;set;}
		public abstract bool On{get;set;}

		/// <summary>
		/// The setter is public, so a node can be moved under another parent after it is built.
		/// </summary>
		public WorkspaceCustomizationTreeNodeModelBase Parent
		{
			get
			{
				return m_parent;
			}
			set	
			{
				m_parent = value;
			}
		}
		/// <summary>
		/// This property is read-only. Its value is fixed by the constructor for the life of the
		/// node.
		/// </summary>
		public IWorkspacePropertyGridCustomization Customization
		{
			get
			{
				return m_customization;
			}
		}
		#endregion
	}
}
