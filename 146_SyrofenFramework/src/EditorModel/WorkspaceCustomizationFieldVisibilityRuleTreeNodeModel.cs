/*
 * Wraps a single visibility rule of a workspace field as a leaf node whose parent must be a
 * WorkspaceCustomizationFieldTreeNodeModel. The field is reached through that parent on every
 * access. Removal, reordering and the move checks all act on the parent's field. They use this
 * node's identifier as the rule id and the stored rule object for position lookups.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
	/// <summary>
	/// WorkspaceCustomizationFieldVisibilityRuleTreeNodeModel is the class used when a user visibility rule was
	/// retrieved from the DataProvider, and need to be incorporated into the tree.
	/// </summary>
	public class WorkspaceCustomizationFieldVisibilityRuleTreeNodeModel : WorkspaceCustomizationTreeNodeModelBase 
	{
		#region Fields
		private IWorkspaceFieldVisiblityRule m_rule;

		#endregion

		#region Constructors. C'Tor initializes all fields.

		public WorkspaceCustomizationFieldVisibilityRuleTreeNodeModel(int id, IWorkspaceFieldVisiblityRule rule, IWorkspacePropertyGridCustomization customization, WorkspaceCustomizationTreeNodeModelBase parent) 
			: base(WorkspaceCustomizationNodeType.Rule, id, customization, parent)
		{
			m_rule=rule;
		}



		#endregion

		#region Methods

		public override ITreeNodeModel Add(IField field) 
		{
			throw new System.NotSupportedException();
		}

		public override bool AllowNew() 
		{
			return false;
		}

		public override bool AllowEdit() 
		{
			return true;
		}
		public override bool AllowLabelEdit() 
		{
			return true;
		}

		public override bool AllowRemove() 
		{
			return true;
		}

		public override bool Remove() 
		{
			// Removes by this node's identifier on the parent's field and reports success
			// unconditionally.
			IWorkspaceField field=(IWorkspaceField)((WorkspaceCustomizationFieldTreeNodeModel)Parent).Field;
			field.RemoveRule((int)Identifier);
			return true;
		}

		public override bool AllowDrop(ITreeNodeModel source)
		{
			return false;
		}

		public override void Drop(ITreeNodeModel source) {}

		public override bool GetHasChildren() 
		{
			return false;
		}

		/// <summary>
		/// Leaf node: no children are reported, and the child list comes back as null rather than
		/// an empty array.
		/// </summary>
		public override ITreeNodeModel[] GetChildTreeNodeModels() 
		{
			return null;
		}

		public override int GetIndexOfImage() 
		{
			return 0;
		}

		/// <summary>
		/// Walks Parent links up to the root, inserting each node at the front, so the array runs
		/// root first and ends with this rule; for element type, category, field and rule it holds
		/// four entries.
		/// </summary>
		public override ITreeNodeModel[] GetNodeModelPath() 
		{
			WorkspaceCustomizationTreeNodeModelBase node=this;
			System.Collections.ArrayList NodeList = new System.Collections.ArrayList();
			while (node!=null)
			{
				NodeList.Insert(0,node);
				node=node.Parent;
			}
			return (ITreeNodeModel[])NodeList.ToArray(typeof(ITreeNodeModel));
		}
		
		public override ITreeNodeModel[] GetParentNodeModelPath() 
		{
			return GetNodeModelPath();
		}
		#endregion
		public override bool AllowShiftUp() 
		{
			// Movement is judged by the rule object's position in the field's rule list, while
			// ShiftUp and ShiftDown pass the node identifier to the field as the rule id.
			return (Field.FieldVisibilityRules.IndexOf(Rule)>0);
		}

		public override bool AllowShiftDown()
		{
			return (Field.FieldVisibilityRules.IndexOf(Rule) < Field.FieldVisibilityRules.Count - 1);
		}

		public override void ShiftUp() 
		{
			Field.ShiftRuleUp((int)Identifier);
		}

		public override void ShiftDown()
		{
			Field.ShiftRuleDown((int)Identifier);
		}

		#region Properties

		public override bool Expanded 
		{
			get 
			{
				return true;
			}
			set 
			{
				//Do nothing:
			}
		}

		public override string Label 
		{
			get 
			{
				return Rule.Label;
			}
			set 
			{
				// Label edits write straight through to the rule.
				Rule.Label=value;
			}
		}


		public IWorkspaceFieldVisiblityRule Rule
		{
			get {return m_rule;}
		}

		public IWorkspaceField Field
		{
			// Resolved through the parent on every access; throws InvalidCastException if the
			// parent is not a field node or its field is not an IWorkspaceField.
			get { return (IWorkspaceField)((WorkspaceCustomizationFieldTreeNodeModel)Parent).Field; }
		}

		/// <summary>
		/// Always checked; the checkbox state is not stored for rules.
		/// </summary>
		public override bool On
		{
			get
			{
				return true;
			}
			set 
			{
			}
		}

		#endregion

	}
}
