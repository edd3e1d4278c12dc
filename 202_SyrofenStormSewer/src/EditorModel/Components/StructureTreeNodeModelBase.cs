using System;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.EditorModel.Components
{
	/// <summary>
	/// Summary description for StructureTreeNodeModelBase.
	/// </summary>
	public abstract class StructureTreeNodeModelBase : TreeNodeModelBase, IStructureTreeNodeModel, ITreeNodeModel
	{
		#region Fields (4) 

		private bool m_boolExpanded;
		private bool m_boolIsPondMaker;
		private IPondMakerHandler m_pondMakerHandler;
		private IStructureTreeNodeModel m_parent = null;

		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// Initializes a new instance of the <see cref="StructureTreeNodeModelBase"/> class.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="identifier">The identifier.</param>
		/// <param name="parent">The parent.</param>
		/// <param name="isPondMaker">if set to <c>true</c> [is pond maker].</param>
		/// <param name="pondMakerHandler">The pond maker handler.</param>
		public StructureTreeNodeModelBase(int type, object identifier, IStructureTreeNodeModel parent, bool isPondMaker, IPondMakerHandler pondMakerHandler) : base(type, identifier)
		{
			m_parent = parent;
			m_boolIsPondMaker = isPondMaker;
			m_pondMakerHandler = pondMakerHandler;
			// New nodes start expanded.
			Expanded = true;
		}

		#endregion Constructors 

		#region Properties (10) 

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="StructureTreeNodeModelBase"/> is expanded.
		/// </summary>
		/// <value><c>true</c> if expanded; otherwise, <c>false</c>.</value>
		public bool Expanded
		{
			get
			{
				return m_boolExpanded;
			}
			set
			{
				m_boolExpanded = value;
			}
		}

		/// <summary>
		/// An attribute specifying the label that should be displayed for this node.  
		/// Some tree nodes might not have a modifiable label.  
		/// </summary>
		/// <value></value>
		/// <returns>
		/// The label for this node.  If the node does not support a
		/// label, the label is the same as the <see cref="TreeNodeModelBase.ToString"/> results.
		/// For example, the root node for a particular model should always be the model name.
		/// </returns>
		public abstract new string Label
		{
			get;
			set;
		}

		/// <summary>
		/// Returns true if this TreeNodeModel supports new child nodes.
		/// This will cause the generic command to have New available as a menu item
		/// </summary>
		/// <returns>True if this node supports adding child nodes</returns>
		public abstract bool AllowNew();


		/// <summary>
		/// Returns true if this TreeNodeModel supports edits.
		/// This will cause the generic command to have Edit available as a menu item
		/// </summary>
		/// <returns>True if this node supports edits</returns>
		public abstract bool AllowEdit();


		/// <summary>
		/// Returns true if this TreeNodeModel supports label edits.
		/// This will cause the label Edit to only be available as a "slow click" function
		/// when clicking on an already selected tree node.
		/// </summary>
		/// <returns>True if this node supports an interactive click to edit the label</returns>
		public abstract bool AllowLabelEdit();

		/// <summary>
		/// Returns true if this TreeNodeModel supports deletions.
		/// This will cause the generic command to have "delete" available as a menu item.
		/// </summary>
		/// <returns>True if this node supports deletions</returns>
		public abstract bool AllowRemove();

		/// <summary>
		/// Returns true if this tree node has children -- even if those children have not yet returned.
		/// This will cause the TreeView node to show a plus sign before actually populating its children.
		/// </summary>
		/// <returns>True if this node has children</returns>
		public abstract bool HasChildren();

		/// <summary>
		/// Returns an array of the node models for the children of this node.
		/// Almost all of the TreeViewTreeModel populating is lazy.  Because of this the node
		/// should only return a subset of the nodes that will end up being its children.
		/// The rest will get returned as the children are traversed.
		/// </summary>
		/// <returns>An array of TreeNodeModels</returns>
		public abstract ITreeNodeModel[] GetChildTreeNodeModels();

		/// <summary>
		/// Same as GetNodeModelPath(true) - but should not incur any
		/// performance penalties building grandchildren and other hunch descendants.
		/// </summary>
		/// <returns>A list of nodes up the tree starting from the root.</returns>
		public abstract ITreeNodeModel[] GetNodeModelPathBasic();

		/// <summary>
		/// Add the object represented by this node -- could be a model, could be a graph,
		/// or could be the addition of a brand new model.  This should use the other domain layers
		/// if the addition is going to be persisted to the underlying model.
		/// </summary>
		/// <param name="type">The integer based Type of the TreeNodeModel to add, for some models
		/// this is null</param>
		/// <returns>The newly added node</returns>
		public abstract ITreeNodeModel Add(int type);

		/// <summary>
		/// Removes the current tree node model and its underlying element
		/// from the underlying Model.  This should remove both objects in memory and
		/// within the data provider.
		/// </summary>
		public abstract void RemoveElement();

		/// <summary>
		/// Commits the current tree node and all of its children.  The treeNodeModel should commit
		/// any pending changes it has to its underlying element and return -1 if it succeeded
		/// to indicate that no other nodes have changed, or the id of another treeNodeModel for the
		/// the domain it has affected.  CommitWithAffectedNodeModels should then be called to inform user
		/// interface that they part of the tree that is showing as well.
		/// If the element against which multiple node side-by-sides are
		/// immediately persisted, there is no need to override this method.
		/// </summary>
		/// <seealso cref="ITreeNodeModel.CommitWithAffectedNodeModels"/>
		public abstract void Commit();

		/// <summary>
		/// Gets the parent.
		/// </summary>
		/// <value>The parent.</value>
		public IStructureTreeNodeModel Parent 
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
		/// Gets or sets the outlet structure collection.
		/// </summary>
		/// <value>The outlet structure collection.</value>
		public abstract ICollectionFieldListManager OutletStructureCollection
		{
			get;
			set;
		}

		/// <summary>
		/// Gets a property grid editor model for the specified element.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		public abstract IPropertyGridEditorModel PropertyGridEditorModelFor(object id);

		/// <summary>
		/// Determines whether [is valid outlet ID] [the specified value].
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		/// 	<c>true</c> if [is valid outlet ID] [the specified value]; otherwise, <c>false</c>.
		/// </returns>
		public abstract bool IsValidOutletID(string value);

		/// <summary>
		/// Duplicates the element.
		/// </summary>
		/// <returns></returns>
		public abstract ITreeNodeModel DuplicateElement();

		#endregion Properties 

		#region Protected Properties (1) 

		/// <summary>
		/// Fixed when the node is built; there is no setter.
		/// </summary>
		protected bool IsPondMaker
		{
			get
			{
				return m_boolIsPondMaker;
			}
		}

		#endregion Protected Properties 

		#region Protected Properties (1) 

		/// <summary>
		/// The handler passed in when the node was built; it may be null.
		/// </summary>
		protected IPondMakerHandler PondMakerHandler
		{
			get
			{
				return m_pondMakerHandler;
			}
		}
		#endregion Protected Properties 
	}
}
