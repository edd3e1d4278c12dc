/*
 * Supplies the tree editor with a view of workspace property-grid customizations in which only
 * checkboxes and expansion change. Root nodes are element-type nodes built fresh from the
 * customization manager on each request and sorted by the manager's element-type order. Everything
 * below the roots comes from the nodes themselves, which this class casts to
 * WorkspaceCustomizationTreeNodeModelBase and delegates to. Checking a node pushes its On flag
 * down through the subtree and raises a CheckChanged event per child. Expand, Collapse and
 * FullRefresh each raise one Reset event for the whole tree. Image indexes come from the nodes
 * unless the availability context marks the element type unavailable.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using System;
using System.Collections;

namespace Syrofen.Framework.EditorModel
{
	/// <summary>
	/// WorkspaceCustomizationManagerTreeEditorModel provides the node models used in the WorkspaceCustomizationManagerEditor.
	/// </summary>
	public class WorkspaceCustomizationManagerTreeEditorModel : TreeEditorModelBase 
	{
		#region Fields
        private  IWorkspacePropertyGridCustomizationManager m_customizationManager;
		/// <summary>
		/// Created lazily by ImageIndexMap and handed to every element-type root node, so all roots
		/// share one map.
		/// </summary>
		private  IHmIDToObjectDictionary m_mapImageIndex;
        /// <summary>
        /// Assigned from outside through the property setter and read by GetIndexOfImage, so it
        /// must be set before images are requested.
        /// </summary>
        private DomainElementAvailabilityContext m_domainElementAvailabilityContext;
        /// <summary>
        /// Image for nodes whose element type is unavailable, distinct from the 0, 1 and 2 that
        /// field nodes return.
        /// </summary>
        private const int UnavailableImageIndex = 3;
        #endregion //Fields

		#region Constructors
		/// <summary>
		/// Initializes a WorkspaceCustomizationManagerTreeEditorModel.
		/// </summary>
		public WorkspaceCustomizationManagerTreeEditorModel (IWorkspacePropertyGridCustomizationManager customizationManager)
			: base(null)
		{
			m_customizationManager=customizationManager;
		}
		#endregion //Constructors
		
		#region Methods

		#region Public Methods

        /// <summary>
        /// Causes expansion of all nodes.
        /// </summary>
        public void Expand () 
        {
            // Marks every reachable node expanded first, then signals one Reset with an empty path
            // for the whole tree rather than an event per node.
            ITreeNodeModel[] rootNodes=GetRootTreeNodeModels();
            for (int ik=0; ik<rootNodes.Length; ik++) 
            {
                Expand(rootNodes[ik]);
            }
            OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);

        }

        /// <summary>
        /// Causes collapsing of all nodes.
        /// </summary>
        public void Collapse () 
        {
            // Same walk as Expand with Expanded set to false, followed by one Reset.
            ITreeNodeModel[] rootNodes=GetRootTreeNodeModels();
            for (int ik=0; ik<rootNodes.Length; ik++) 
            {
                Collapse(rootNodes[ik]);
            }
            OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);

        }


        #endregion Public Methods

		#region Overridden Public TreeEditorModelBase Methods.


		/// <see cref="TreeEditorModelBase.AllowNew"/>
		public override bool AllowNew (ITreeNodeModel aparentNodeModelOrNull) 
		{
			// Structural edits are refused; the tree only supports checking and expanding.
			return false;
		}

        /// <see cref="TreeEditorModelBase.CommandItemForAdd"/>
        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
            return null;
        }

		/// <see cref="TreeEditorModelBase.AllowEdit"/>
		public override bool AllowEdit (ITreeNodeModel anodeModel) 
		{
			return false;
		}

		/// <see cref="TreeEditorModelBase.AllowLabelEdit"/>
		public override bool AllowLabelEdit (ITreeNodeModel anodeModel) 
		{
			return false;
		}

		/// <see cref="TreeEditorModelBase.AllowRemove"/>
		public override bool AllowRemove (ITreeNodeModel anodeModel) 
		{
			return false;
		}

		/// <see cref="TreeEditorModelBase.AllowDrop"/>
		public override bool AllowDrop (ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel) 
		{
			return false;
		}

		/// <see cref="TreeEditorModelBase.Commit"/>
		public override int Commit ()  
		{
			// Nothing is pending to commit: IsDirty is always false and 0 is returned.
			return 0;
		}

		/// <see cref="TreeEditorModelBase.GetChecked"/>
		public override bool GetChecked (ITreeNodeModel anodeModel) 
		{
			// A null node counts as checked; any other node must derive from
			// WorkspaceCustomizationTreeNodeModelBase or the cast throws.
			if (anodeModel==null) return true;
			return ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).On;
		}

		/// <see cref="TreeEditorModelBase.GetHasChildren"/>
		public override bool GetHasChildren (ITreeNodeModel anodeModel) 
		{
			if (anodeModel==null) return false;
			return ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).GetHasChildren();
		}

		/// <see cref="TreeEditorModelBase.GetChildTreeNodeModels"/>
		public override ITreeNodeModel[] GetChildTreeNodeModels (ITreeNodeModel aparentNodeModel) 
		{
			if (aparentNodeModel==null) return new ITreeNodeModel[0];
			return ((WorkspaceCustomizationTreeNodeModelBase)aparentNodeModel).GetChildTreeNodeModels();
		}

		/// <see cref="TreeEditorModelBase.GetRootTreeNodeModels"/>
		public override ITreeNodeModel[] GetRootTreeNodeModels()
		{
			// Each call creates new element-type node objects, so nodes from separate calls are
			// not the same instances.
			HmIDCollection ids = CustomizationManager.ElementIDs();
			ITreeNodeModel[] children = new ITreeNodeModel[ids.Count];
			int[] sortOrderKeys = new int[ids.Count];
			for (int ik = 0; ik < ids.Count; ik++) 
			{
				// Nodes that do not expose a domain element type keep -1 and therefore sort before
				// all ordered ones.
				int order = -1;
				IWorkspacePropertyGridCustomization workspaceCategory = CustomizationManager.CustomizationFor(ids[ik]);
				ITreeNodeModel node = new WorkspaceCustomizationElementTypeTreeNodeModel(ids[ik], workspaceCategory, ImageIndexMap);
				if (node is IDomainElementTypeIdentifiable) 
				{
					int domainElementTypeId = ((IDomainElementTypeIdentifiable)node).DomainElementTypeId;
					order = GetElementTypeOrderIndex(domainElementTypeId);
				}
                children[ik] = node;
                sortOrderKeys[ik] = order;
			}
            // Sorts the node array in step with the keys, ascending: keys 5, -1, 2 yield the
            // second, third, then first node. Array.Sort is unstable, so nodes with equal keys may
            // come out in any order.
            Array.Sort<int, ITreeNodeModel>(sortOrderKeys, children);
			return children;
		}


		private int GetElementTypeOrderIndex(int domainElementTypeId) 
		{
			// Requires the manager to be the concrete WorkspacePropertyGridCustomizationManager;
			// another implementation makes the cast throw.
			return ((WorkspacePropertyGridCustomizationManager)CustomizationManager).GetElementTypeOrderIndex(domainElementTypeId);
		}


		/// <see cref="TreeEditorModelBase.GetInitiallyExpanded"/>
		public override bool GetInitiallyExpanded (ITreeNodeModel anodeModel) 
		{
			if (anodeModel==null) return true;
			return ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).Expanded;
		}

		/// <see cref="TreeEditorModelBase.GetLabel"/>
		public override string GetLabel (ITreeNodeModel anodeModel) 
		{
			if (anodeModel==null) return string.Empty;
			return ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).Label;
		}

		/// <see cref="TreeEditorModelBase.GetNodeModelPathBasic"/>
		public override ITreeNodeModel[] GetNodeModelPathBasic (ITreeNodeModel anodeModel) 
		{
			if (anodeModel==null) return new ITreeNodeModel[0];
			return ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).GetNodeModelPath();
		}

		/// <see cref="TreeEditorModelBase.SetExpanded"/>
		public override void SetExpanded (ITreeNodeModel anodeModel, bool aboolexpanded) 
		{
			if (anodeModel==null) return;
			((WorkspaceCustomizationTreeNodeModelBase)anodeModel).Expanded=aboolexpanded;
		}

		/// <see cref="TreeEditorModelBase.GetIndexOfImage"/>
        public override int GetIndexOfImage(ITreeNodeModel anodeModel)
        {
            int index = 0;
            if (anodeModel != null)
            {
                // A node that is not IDomainElementTypeIdentifiable reaches the context as null
                // through the as cast.
                if (DomainElementAvailabilityContext.IsDomainElementTypeAvailable(anodeModel as IDomainElementTypeIdentifiable))
                {
                    index = ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).GetIndexOfImage();
                }
                else
                {
                    index = UnavailableImageIndex;
                }
            }
            return index;
        }

		#endregion //Overridden Public TreeEditorModelBase Methods

		#region Public Workspace Specific Methods

		public IDictionary InUseFields() 
		{
			// Scans three levels from fresh root nodes: element types, categories, then fields;
			// every third-level node must be a WorkspaceCustomizationFieldTreeNodeModel or the
			// cast throws.
			ITreeNodeModel[] elementTypeNodes = GetRootTreeNodeModels();
			IDictionary fieldU = new Hashtable();

			for (int i = 0; i < elementTypeNodes.Length; i++) 
			{
				// Each root node is an element-type node; its children are the categories.
				ITreeNodeModel categoryNode = elementTypeNodes[i];
				ITreeNodeModel[] categories = GetChildTreeNodeModels(categoryNode);
				for (int j = 0; j < categories.Length; j++) 
				{
					ITreeNodeModel[] fields = GetChildTreeNodeModels(categories[j]);
					for (int k = 0; k < fields.Length; k++) 
					{
						WorkspaceCustomizationFieldTreeNodeModel fieldNode = (WorkspaceCustomizationFieldTreeNodeModel)fields[k];
						// Keyed by field id, so a field used in several categories appears once,
						// holding the Field from the last node visited.
						fieldU[fieldNode.FieldID] = fieldNode.Field;
					}
				}
			}

			return fieldU;
		}

        public void FullRefresh()
        {
            // Raises Reset without changing any node state.
            OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
        }
		#endregion //Public Workspace Specific Methods

		#endregion //Methods

		#region Properties
        /// <see cref="TreeEditorModelBase.IsDirty"/>
        public override bool IsDirty 
        {
            get {return false;}
        }

        /// <see cref="TreeEditorModelBase.Label"/>
        public override string Label 
        {
            get {return null;}
        }

        /// <see cref="TreeEditorModelBase.SupportsCheckBoxes"/>
        public override bool SupportsCheckBoxes 
        {
            get {return true;}

        }

        /// <see cref="TreeEditorModelBase.SupportsDragDrop"/>
        public override bool SupportsDragDrop 
        {
            get {return false;}
        }

        private  IWorkspacePropertyGridCustomizationManager CustomizationManager 
        {
            get {return m_customizationManager;}
        }

		public  IHmIDToObjectDictionary ImageIndexMap 
		{
			get 
			{
				// Created on first access and kept for the lifetime of this model.
				if (m_mapImageIndex == null) 
				{
					m_mapImageIndex = new HmIDToObjectHashtable();
				}
				return m_mapImageIndex;
			}
		}
        public DomainElementAvailabilityContext DomainElementAvailabilityContext
        {
            // Only this class reads the context; callers can set it but not get it.
            private get { return m_domainElementAvailabilityContext; }
            set { m_domainElementAvailabilityContext = value; }
        }

		#endregion //Properties

		#region Overridden Protected TreeEditorModelBase Methods.
        /// <see cref="TreeEditorModelBase.AddElementBasic"/>
		protected override ITreeNodeModel AddElementBasic (ITreeNodeModel aparentNodeModel, int atype) 
		{
			return null;
		}

        /// <see cref="TreeEditorModelBase.RemoveElementBasic"/>
		protected override bool RemoveElementBasic (ITreeNodeModel anodeModel) 
		{
			return false;
		}

		/// <see cref="TreeEditorModelBase.DropElementBasic"/>
		protected override void DropElementBasic (ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel) 
		{
		}

		/// <see cref="TreeEditorModelBase.SetCheckedBasic"/>
		protected override void SetCheckedBasic (ITreeNodeModel anodeModel, bool aboolchecked) 
		 {
			 if (anodeModel == null) 
			 {
				 return;
			 }

			 // CheckChildren already sets On on this node; the assignment after it sets the same
			 // value again.
			 CheckChildren(anodeModel, aboolchecked);
			 ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).On = aboolchecked;
		 }

		private void CheckChildren(ITreeNodeModel node, bool on)
		{
			 ((WorkspaceCustomizationTreeNodeModelBase)node).On = on;

			 // After the for loop, node refers to the last child, so the while test re-checks that
			 // child and the walk continues into its subtree. Example: a root with children A and
			 // B, B having child C: the recursion sets A, B and C, node becomes B, B has children
			 // so C is visited again, node becomes C, and C has no children, ending the loop.
			 while (GetHasChildren(node)) 
			 {
				 ITreeNodeModel[] children = GetChildTreeNodeModels(node);
				 for (int i = 0; i < children.Length; i++) 
				 {
					 CheckChildren(children[i], on);
					 node = children[i];
					 // Each visited child raises CheckChanged with its full path from
					 // GetNodeModelPath.
					 OnTreeNodeChanged(GetNodeModelPath(node), TreeNodeChangedType.CheckChanged);
				 }
			 }
		}

		/// <see cref="TreeEditorModelBase.SetLabelBasic"/>
		protected override bool SetLabelBasic (ITreeNodeModel anodeModel, string alabel) 
		{
			return false;
		}

		/// <see cref="TreeEditorModelBase.ValidateLabel"/>
		protected override bool ValidateLabel (ITreeNodeModel anodeModel, string alabel, ref string aerror) 
		{
			return false;
		}

		/// <see cref="TreeEditorModelBase.GetParentNodeModelPath"/>
		protected override ITreeNodeModel[] GetParentNodeModelPath (ITreeNodeModel anodeModel) 
		{
			// For field and rule nodes this path ends with the node itself, not its parent.
			return ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).GetParentNodeModelPath() ;
		}
			private void Expand(ITreeNodeModel anode) 
			{
				// Recursion follows GetHasChildren, so a node reporting no children, such as a
				// field node, ends the walk there even if it could list children.
				WorkspaceCustomizationTreeNodeModelBase node=(WorkspaceCustomizationTreeNodeModelBase)anode;
				node.Expanded=true;
				if (node.GetHasChildren()) 
				{
					ITreeNodeModel[] childNodes=node.GetChildTreeNodeModels();
					for (int ik=0; ik<childNodes.Length; ik++) 
					{
						Expand(childNodes[ik]);
					}
				}
			}

			private void Collapse(ITreeNodeModel anode) 
			{
				WorkspaceCustomizationTreeNodeModelBase node=(WorkspaceCustomizationTreeNodeModelBase)anode;
				node.Expanded=false;
				if (node.GetHasChildren()) 
				{
					ITreeNodeModel[] childNodes=node.GetChildTreeNodeModels();
					for (int ik=0; ik<childNodes.Length; ik++) 
					{
						Collapse(childNodes[ik]);
					}
				}
			}
		#endregion //Overridden Protected TreeEditorModelBase Methods

	}
}
