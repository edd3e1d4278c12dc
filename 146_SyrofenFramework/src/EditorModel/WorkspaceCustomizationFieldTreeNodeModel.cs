/*
 * Represents one field of a workspace category as a node in the customization tree, below a
 * category node whose own parent is the element-type node. The constructor resolves the category
 * through the customization's category manager using the parent node's identifier. It then picks
 * the field out of that category using this node's own identifier and caches both. Ordering,
 * removal and rule creation all go through those cached references. Visibility rules under the
 * field are wrapped on demand as WorkspaceCustomizationFieldVisibilityRuleTreeNodeModel children.
 */
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using System;

namespace Syrofen.Framework.EditorModel
{

	/// <summary>
	/// WorkspaceCustomizationFieldTreeNodeModel is the class used when fields for an element type were
	/// retrieved from the DataProvider, and need to be incorporated into the the
	/// tree.
	/// </summary>
	public class WorkspaceCustomizationFieldTreeNodeModel : WorkspaceCustomizationTreeNodeModelBase 
	{
		#region Fields
		private IWorkspaceCategoryManager m_categoryManager;
		private IWorkspaceCategory m_category;
		private IField m_field;
		#endregion
		#region Constructors. C'Tor initializes all fields.

		public WorkspaceCustomizationFieldTreeNodeModel(int id, IWorkspacePropertyGridCustomization customization, WorkspaceCustomizationTreeNodeModelBase parent) 
			: base(WorkspaceCustomizationNodeType.Field, id, customization, parent)
		{
			m_categoryManager = customization.CategoryManager;
			
			// The parent's identifier serves as the category id; the cast throws
			// InvalidCastException if Identifier is not a boxed int.
			int parentId = (int)parent.Identifier;
			m_category=(IWorkspaceCategory)m_categoryManager.Element(parentId);
			int fieldId=(int)Identifier;
			m_field = m_category.Fields[fieldId];
		}
		#endregion

		#region Methods

		public override bool AllowShiftUp() 
		{
			// Position in the category's field list decides movement: with three fields, the one
			// at index 0 cannot shift up, and the one at index 2 cannot shift down because 2 < 3 -
			// 1 is false.
			return (WorkspaceCategory.Fields.IndexOf(Field)>0);
		}

		public override bool AllowShiftDown()
		{
			return (WorkspaceCategory.Fields.IndexOf(Field) < WorkspaceCategory.Fields.Count - 1);
		}

		public override void ShiftUp() 
		{
			WorkspaceCategory.ShiftUp(Field);
		}

		public override void ShiftDown()
		{
			WorkspaceCategory.ShiftDown(Field);
		}

		public override bool AllowNew() 
		{
			return true;
		}

		public override ITreeNodeModel Add() 
		{
			// Creates the rule on the field first, then fetches it back by the returned id so the
			// new child node wraps the stored rule; the cast requires the field to be an
			// IWorkspaceField.
			int id=((IWorkspaceField)Field).AddRule();
			IWorkspaceFieldVisiblityRule rule=((IWorkspaceField)Field).Rule(id);
			ITreeNodeModel childNode=new WorkspaceCustomizationFieldVisibilityRuleTreeNodeModel(id,rule,Customization,this);
			return childNode;
		}

		public override bool AllowEdit() 
		{
			return true;
		}
		public override bool AllowLabelEdit() 
		{
			return false;
		}

		public override bool AllowRemove() 
		{
			return true;
		}

		public override bool AllowDrop(ITreeNodeModel source)
		{
			//For now, no dropping onto the field node:
			return false;
		}

		public override void Drop(ITreeNodeModel source) {}

		public override bool GetHasChildren() 
		{
			return false;
		}

		public override ITreeNodeModel[] GetChildTreeNodeModels() 
		{
			// Builds a fresh node per rule on every call, in the collection's order, using each
			// rule's Id as the node identifier.
			WorkspaceFieldVisiblityRuleCollection rules=((IWorkspaceField)Field).FieldVisibilityRules;
			ITreeNodeModel[] children=new ITreeNodeModel[rules.Count];
			for (int ik = 0; ik < rules.Count; ik++) 
			{
				children[ik]=new WorkspaceCustomizationFieldVisibilityRuleTreeNodeModel(rules[ik].Id,rules[ik],Customization,this);
			}
			return children;
		}

		public override int GetIndexOfImage() 
		{
			// The IWorkspaceField test comes first, so a field implementing both interfaces gets 2
			// if it is a result field and 1 otherwise; a plain IResultField gets 1 and anything
			// else 0.
			if (Field is IWorkspaceField)
			{
				if (((IWorkspaceField)Field).IsResultField)
				{
					return 2;
				}
				else
				{
					return 1;
				}
			}
			else if (Field is IResultField)
			{
				return 1;
			}
			else 
			{
				return 0;
			}
		}

		public override ITreeNodeModel[] GetNodeModelPath() 
		{
			// Fixed three-level path, root first: the element-type node, the category node, then
			// this field.
			ITreeNodeModel[] path = new ITreeNodeModel[3];
			path[0]=Parent.Parent;
			path[1]=Parent;
			path[2] =this;
			return path;
		}

		public override ITreeNodeModel[] GetParentNodeModelPath() 
		{
			return GetNodeModelPath();
		}

		public override bool Remove() 
		{
			// Passes the parent category's id and the cached field to the category manager and
			// returns its result unchanged.
			bool ok = CategoryManager.RemoveField((int)Parent.Identifier, Field);
			return ok;
		}

		public override ITreeNodeModel Add(IField field) 
		{
			return null;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Always reports expanded; assignments are ignored.
		/// </summary>
		public override bool Expanded 
		{
			get 
			{
				return true;
			}
			set 
			{
			}
		}

		public override string Label 
		{
			get 
			{
				return Field.Label;
			}
			set 
			{
				//No retitling of the field:
			}
		}

		public int FieldID 
		{
			get 
			{
				return Field.Id;
			}
		}

		public IField Field 
		{
			get 
			{
				return m_field;
			}
		}

		/// <summary>
		/// Checkbox state reads and writes the field's own On flag rather than node state, so the
		/// field must be an IWorkspaceField.
		/// </summary>
		public override bool On
		{
			get
			{
				return ((IWorkspaceField)Field).On;
			}
			set 
			{
				((IWorkspaceField)Field).On = value;
			}
		}

		public int OrderIndex
		{
			get
			{
				return ((IWorkspaceField)Field).OrderIndex;
			}

		}

		private IWorkspaceCategory WorkspaceCategory 
		{
			get 
			{
				return m_category;
			}
		}
	
		private IWorkspaceCategoryManager CategoryManager 
		{
			get 
			{
				return m_categoryManager;
			}
		}

		#endregion
	}
}
