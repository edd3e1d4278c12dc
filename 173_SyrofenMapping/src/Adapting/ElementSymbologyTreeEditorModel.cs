/*
 * Presents element symbology as a tree for a tree editor: link, node and polygon element types
 * form the roots, with groups, annotation definitions and color coding definitions below them, all
 * drawn from manager collections reached through the user control model. Root node models are
 * rebuilt on every request and sorted by an order index, while children come from the node models
 * themselves. Shifts, drops and removals run as undoable actions on UndoManager, which is the top
 * of a composite stack when one has been pushed and the current project's undo manager otherwise.
 * After structural changes the code recomputes Active flags down the affected subtree, renumbers
 * color coding Order from the root, and raises change notifications so the view resets.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Mapping.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Support.User;

using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain;
namespace Syrofen.Mapping.Adapting
{
	public class ElementSymbologyTreeEditorModel : Syrofen.Framework.Adapting.TreeEditorModelBase
	{
		#region class fields
		/// <summary>
		/// Supplies the manager collection, the app model (project, undo manager), image indexes
		/// and the add dialogs; every manager property below goes through it on each access.
		/// </summary>
		private ElementSymbologyUserControlModel m_UserControlModel;
		/// <summary>
		/// Passed to the annotation dialog by AddAnnotation; stays empty unless the property is
		/// set.
		/// </summary>
		private string m_AnnotationPropertiesFormHelpID = string.Empty;
		private string m_ColorCodingPropertiesFormHelpID = string.Empty;
		/// <summary>
		/// Holds composite undo managers pushed by SetNewCompositeUndoManager and popped by
		/// FlushCompositeUndoManager; while it is non-empty, every undoable action run here is
		/// recorded into the top entry.
		/// </summary>
		private Stack m_CompositeUndoManagers = new Stack();
		/// <summary>
		/// Decides whether CommandItemForAdd offers the color coding entry.
		/// </summary>
		private bool m_supportsColorCoding;
		/// <summary>
		/// True only during the Reset raised by RefreshTreeNodes(true), so code handling that Reset
		/// can read IsProjectChanging.
		/// </summary>
		private bool m_boolIsProjectChanging = false;
		private bool m_boolActualRootNodeOrder;

        /// <summary>
        /// Read without a null check by GetIndexOfImage and by SetExpanded when applyToAll is
        /// false, so it must be assigned through the property before either runs.
        /// </summary>
        private DomainElementAvailabilityContext m_domainElementAvailabilityContext;
        /// <summary>
        /// Returned by GetIndexOfImage in place of the control model's image whenever the context
        /// reports the node's type unavailable.
        /// </summary>
        private int m_unavailableImageIndex;  // this is the index of the image that identifies this tree node as one where its config type's domain element is unavailable
		#endregion

		#region constructors / destructor

		/// <summary>
		/// Keeps color coding on and passes false for the root-order flag.
		/// </summary>
		public ElementSymbologyTreeEditorModel(IMessageHandler aimh, ElementSymbologyUserControlModel auserControlModel) : this(aimh, auserControlModel, true, false)
		{
		}

		/// <summary>
		/// Keeps color coding on and forwards the caller's root-order flag.
		/// </summary>
		public ElementSymbologyTreeEditorModel(IMessageHandler aimh, ElementSymbologyUserControlModel auserControlModel, bool actualRootNodeOrder) : this(aimh, auserControlModel, true, actualRootNodeOrder)
		{
		}

		/// <summary>
		/// The only constructor that calls the base; the others chain here, so event subscription
		/// always happens exactly once per instance.
		/// </summary>
		public ElementSymbologyTreeEditorModel(IMessageHandler aimh, ElementSymbologyUserControlModel auserControlModel, bool supportsColorCoding, bool actualRootNodeOrder) : base(aimh)
		{
			m_UserControlModel = auserControlModel;
			m_supportsColorCoding = supportsColorCoding;
			m_boolActualRootNodeOrder = actualRootNodeOrder;

			// Subscribes the selection handler, which syncs manager Position, and the move
			// handler, which refreshes color coding.
			InitializeEvents();
		}

		/// <summary>
		/// Unsubscribes after the base disposes, so both handlers stay attached until disposal
		/// ends.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose ();
			DisposeEvents();
		}

		#endregion

		#region events
		public void InitializeEvents()
		{
			this.TreeNodeSelectionChanged += new TreeNodeSelectionChangedEventHandler(ElementSymbologyTreeEditorModel_TreeNodeSelectionChanged);
			this.TreeNodeMoved += new TreeNodeMovedEventHandler(ElementSymbologyTreeEditorModel_TreeNodeMoved);
		}

		public void DisposeEvents()
		{
			// Removal works with new delegate instances because delegates compare equal when
			// target and method match.
			this.TreeNodeSelectionChanged -= new TreeNodeSelectionChangedEventHandler(ElementSymbologyTreeEditorModel_TreeNodeSelectionChanged);
			this.TreeNodeMoved -= new TreeNodeMovedEventHandler(ElementSymbologyTreeEditorModel_TreeNodeMoved);
		}
		#endregion

		#region class property members
		/// <summary>
		/// Resolved on each access, so a manager collection swapped in the control model is seen
		/// immediately; GetRootTreeNodeModels and the selection handler check this for null.
		/// </summary>
		private ElementSymbologyManagerCollection ElementSymbologyManagerCollection
		{
			get
			{
				return m_UserControlModel.ElementSymbologyManagerCollection;
			}
		}

		private ElementSymbologyGroupManager ElementSymbologyGroupManager
		{
			get
			{
				return ElementSymbologyManagerCollection.ElementSymbologyGroupManager;
			}
		}

		private ElementSymbologyNodeElementTypeManager ElementSymbologyNodeElementTypeManager
		{
			get
			{
				return ElementSymbologyManagerCollection.ElementSymbologyNodeElementTypeManager;
			}
		}

		private ElementSymbologyLinkElementTypeManager ElementSymbologyLinkElementTypeManager
		{
			get
			{
				return ElementSymbologyManagerCollection.ElementSymbologyLinkElementTypeManager;
			}
		}

		private ElementSymbologyPolygonElementTypeManager ElementSymbologyPolygonElementTypeManager
		{
			get
			{
				return ElementSymbologyManagerCollection.ElementSymbologyPolygonElementTypeManager;
			}
		}

		private ElementSymbologyAnnotationDefinitionManager ElementSymbologyAnnotationDefinitionManager
		{
			get
			{
				return ElementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager;
			}
		}

		private ElementSymbologyColorCodingDefinitionManager ElementSymbologyColorCodingDefinitionManager
		{
			get
			{
				return ElementSymbologyManagerCollection.ElementSymbologyColorCodingDefinitionManager;
			}
		}

		private bool SupportsColorCoding
		{
			get
			{
				return m_supportsColorCoding;
			}
		}

		/// <summary>
		/// With two composites pushed, actions go to the one pushed last; once the stack is empty
		/// they go straight to the project's undo manager.
		/// </summary>
		private IUndoableActionManager UndoManager
		{
			get
			{
				if (m_CompositeUndoManagers.Count > 0)
				{
					return (IUndoableActionManager)m_CompositeUndoManagers.Peek();
				}
				else
				{
					return m_UserControlModel.AppModel.ProjectManager.CurrentProject.UndoManager;
				}
			}
		}

		private bool ActualRootNodeOrder
		{
			get
			{
				return m_boolActualRootNodeOrder;
			}
		}

        /// <summary>
        /// Assigned from outside but read only inside this class through the private getter.
        /// </summary>
        public DomainElementAvailabilityContext DomainElementAvailabilityContext
        {
            private get { return m_domainElementAvailabilityContext; }
            set { m_domainElementAvailabilityContext = value; }
        }

        public int UnavailableImageIndex
        {
            private get { return m_unavailableImageIndex; }
            set { m_unavailableImageIndex = value; }
        }

		#endregion

		#region class property members
		/// <summary>
		/// Moves a child symbology to sibling slot position by shifting the Index of the siblings
		/// between its old and new slot. Negative or out-of-range positions, an unchanged position,
		/// and root symbologies that are not ElementSymbologyChild are ignored. It assumes
		/// GetChildren returns siblings so that array slot i holds Index i.
		/// </summary>
		public void ShiftToPosition(ElementSymbologyTreeNodeModel nodeModel, int position)
		{
			if (position < 0)
			{
				return;
			}
			if (nodeModel.ElementSymbology is ElementSymbologyChild)
			{
				ElementSymbologyChild childElementSymbology = (ElementSymbologyChild)nodeModel.ElementSymbology;
				int lastPosition = childElementSymbology.Index;
				if (lastPosition != position)
				{
					ITreeNodeModel[] siblingTreeNodeModels = nodeModel.Parent.GetChildren();
					if (position >= siblingTreeNodeModels.Length)
					{
						return;
					}
					// Moving down, e.g. from 1 to 3: the siblings at 2 and 3 drop to 1 and 2, then
					// the node takes 3.
					if (position > lastPosition)
					{
						for (int i = lastPosition + 1; i <= position; i++)
						{
							((ElementSymbologyChild)((ElementSymbologyTreeNodeModel)siblingTreeNodeModels[i]).ElementSymbology).Index--;
						}
					}
					else
					{
						// Moving up, e.g. from 3 to 1: the siblings at 1 and 2 rise to 2 and 3,
						// then the node takes 1.
						for (int i = position; i < lastPosition; i++)
						{
							((ElementSymbologyChild)((ElementSymbologyTreeNodeModel)siblingTreeNodeModels[i]).ElementSymbology).Index++;
						}
					}
					childElementSymbology.Index = position;
					// Climbs to the element type root because color coding Order is numbered
					// across the whole subtree, including groups, not only within this parent.
					ElementSymbologyTreeNodeModel rootNodeModel = nodeModel;
					while (rootNodeModel.Parent != null)
					{
						rootNodeModel = rootNodeModel.Parent;
					}
					ReOrderColorCoding(rootNodeModel, 0);
					// Resets the parent's level so the reordered children are re-read, reselects
					// the moved node, and then marks the project dirty.
					OnTreeNodeChanged(GetNodeModelPath(nodeModel.Parent), TreeNodeChangedType.Reset);
					OnTreeNodeSelectionChanged(nodeModel);
					((ProjectBase)m_UserControlModel.AppModel.ProjectManager.CurrentProject).MakeDirty();
				}
			}
		}

		/// <summary>
		/// Reparents the node model and points the child symbology at its new parent's type and ID.
		/// Active is recomputed because the new parent may be inactive, and color coding is
		/// renumbered from the root. No tree notification is raised here.
		/// </summary>
		public void MoveElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
		{
			ElementSymbologyTreeNodeModel sourceNodeModel = (ElementSymbologyTreeNodeModel)asourceNodeModel;
			ElementSymbologyTreeNodeModel targetNodeModel = (ElementSymbologyTreeNodeModel)atargetNodeModel;
			sourceNodeModel.Parent = targetNodeModel;
			ElementSymbologyChild childElementSymbology = (ElementSymbologyChild)sourceNodeModel.ElementSymbology;
			childElementSymbology.ParentElementType = targetNodeModel.Type;
			childElementSymbology.ParentElementID = targetNodeModel.ElementSymbology.ID;
			UpdateActiveState(asourceNodeModel);
			ElementSymbologyTreeNodeModel rootNodeModel = sourceNodeModel;
			while (rootNodeModel.Parent != null)
			{
				rootNodeModel = rootNodeModel.Parent;
			}
			ReOrderColorCoding(rootNodeModel, 0);
		}

		/// <summary>
		/// Applies only to child symbologies. The false flag marks an upward shift, and running the
		/// action on UndoManager places it inside any open composite.
		/// </summary>
		public void ShiftUp()
		{
            ElementSymbologyTreeNodeModel selectedNode = (ElementSymbologyTreeNodeModel)this.SelectedNodeModel;

			if (!(selectedNode.ElementSymbology is ElementSymbologyChild))
				return;

			UndoableSymbologyShiftAction uaa = new UndoableSymbologyShiftAction(this, selectedNode, false);
			uaa.DoAction(UndoManager);
		}

		public void ShiftDown()
		{
			ElementSymbologyTreeNodeModel selectedNode = (ElementSymbologyTreeNodeModel)this.SelectedNodeModel;

			if (!(selectedNode.ElementSymbology is ElementSymbologyChild))
				return;

			// True marks a downward shift; otherwise this matches ShiftUp.
			UndoableSymbologyShiftAction uaa = new UndoableSymbologyShiftAction(this, selectedNode, true);
			uaa.DoAction(UndoManager);
		}

		/// <summary>
		/// Numbers each root from 0, so Order restarts for every element type. The root models here
		/// are newly built by GetRootTreeNodeModels.
		/// </summary>
		public void ReOrderColorCodingDefinitions()
		{
			ITreeNodeModel[] nodeModels = GetRootTreeNodeModels();
			for (int i = 0; i < nodeModels.Length; i++)
			{
				ReOrderColorCoding(nodeModels[i], 0);
			}
		}

		/// <summary>
		/// Renumbers only the first root whose ElementTypeID matches; if no root matches, nothing
		/// changes.
		/// </summary>
		public void ReOrderColorCodingDefinition(int elementTypeID)
		{
			ITreeNodeModel[] nodeModels = GetRootTreeNodeModels();
			for (int i = 0; i < nodeModels.Length; i++)
			{
				ElementSymbology elementSymbology = (ElementSymbology)nodeModels[i].Identifier;
				if (elementSymbology.ElementTypeID == elementTypeID)
				{
					ReOrderColorCoding(nodeModels[i], 0);
					break;
				}
			}
		}

		/// <summary>
		/// Needs a selected node, because RefreshTreeLevel reads its Parent to choose which level
		/// to reset.
		/// </summary>
		public void SetDrawingStyleForAllLayers(SymbolStyle drawingStyle)
		{
			m_UserControlModel.SetDrawingStyleForAllLayers(drawingStyle);

            this.RefreshTreeLevel();
		}

		public bool IsProjectChanging
		{
			get
			{
				return m_boolIsProjectChanging;
			}
		}

		public string AnnotationPropertiesFormHelpID
		{
			get
			{
				return m_AnnotationPropertiesFormHelpID;
			}

			set
			{
				m_AnnotationPropertiesFormHelpID = value;
			}
		}

		public string ColorCodingPropertiesFormHelpID
		{
			get
			{
				return m_ColorCodingPropertiesFormHelpID;
			}

			set
			{
				m_ColorCodingPropertiesFormHelpID = value;
			}
		}
		#endregion

		#region public overridden functions
		/// <summary>
		/// Enables checkboxes (bound to Visible through SetCheckedBasic) and drag-and-drop (gated
		/// by AllowDrop).
		/// </summary>
		public override bool SupportsCheckBoxes
		{
			get
			{
				return true;
			}
		}

		public override bool SupportsDragDrop
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Edits are recorded on the project through MakeDirty and undo actions, not committed by
		/// this model, so it never reports itself dirty; Commit matches this by returning 0.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				return false;
			}
		}

		public override string Label
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Allows a drop only inside the same element type and only onto a target that is not an
		/// ElementSymbologyDefinition. For example, a group can move under another group or the
		/// root of the same link type, but not under a different type's root.
		/// </summary>
		public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
		{
			ElementSymbologyTreeNodeModel sourceNodeModel = (ElementSymbologyTreeNodeModel)asourceNodemodel;
			ElementSymbologyTreeNodeModel targetNodeModel = (ElementSymbologyTreeNodeModel)atargetNodeModel;
			if ((sourceNodeModel.ElementSymbology.ElementTypeID == targetNodeModel.ElementSymbology.ElementTypeID) && !(targetNodeModel.ElementSymbology is ElementSymbologyDefinition))
			{
				return true;
			}
			return false;
		}

		public override bool AllowEdit(ITreeNodeModel anodeModel)
		{
		    return true;
		}

		public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
		{
		    return true;
		}

		/// <summary>
		/// The node model decides, so rules for removal and renaming live with each node type.
		/// </summary>
		public override bool AllowRemove(ITreeNodeModel anodeModel)
		{
			return ((ElementSymbologyTreeNodeModel)anodeModel).AllowRemove;
		}

		public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
		{
			return ((ElementSymbologyTreeNodeModel)anodeModel).AllowLabelEdit;
		}

		/// <summary>
		/// Builds New &gt; Annotation, an optional ColorCoding entry, a separator, then Group. Each
		/// command acts on whichever node is selected when it runs, not on aparentNodeModelOrNull.
		/// </summary>
		public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
		{
			CompositeCommandItem rootCommandItem = new CompositeCommandItem(Syrofen.Support.Support.TextManager.Current["&New"]);
			rootCommandItem.CommandItems.Add(new CommandItem(Syrofen.Support.Support.TextManager.Current["Annotation"], new SimpleCommand(AddAnnotation)));

			if (SupportsColorCoding)
			{
                rootCommandItem.CommandItems.Add(new CommandItem(Syrofen.Support.Support.TextManager.Current["ColorCoding"], new SimpleCommand(AddColorCoding)));
			}
			rootCommandItem.CommandItems.Add(new CommandItem("-"));
			rootCommandItem.CommandItems.Add(new CommandItem(Syrofen.Support.Support.TextManager.Current["elementSymbologyGroup"], new SimpleCommand(AddGroup)));
			return rootCommandItem;
		}

		public override int Commit()
        {
			return 0;
        }
		#endregion

		#region TreeEditorModelBase implementation
		/// <summary>
		/// Returns an empty array when no manager collection exists. Otherwise it builds one new
		/// root model per link, node and polygon element type, in that order, pairs each with an
		/// order key, and sorts the models by those keys. Each call creates new node model objects.
		/// </summary>
		public override ITreeNodeModel[] GetRootTreeNodeModels()
		{
			if (ElementSymbologyManagerCollection == null)
			{
				return new ITreeNodeModel[0];
			}

			ElementSymbologyTreeNodeModel nodeModel = null;
			ElementSymbology elementSymbology;
			Int32 rootNodeCount =
				ElementSymbologyLinkElementTypeManager.Count +
				ElementSymbologyNodeElementTypeManager.Count +
				ElementSymbologyPolygonElementTypeManager.Count;
			// Both arrays share the slot counter j, so a key always sits at the same slot as its
			// model for the paired sort below.
			ITreeNodeModel[] rootNodeModels = new ITreeNodeModel[rootNodeCount];
			Int32[] orderIndexes = new Int32[rootNodeCount];
			Int32 j = 0;

			#region for project root nodes that show in order configured in Hierarchy.xml
			// Get recent-version Domain DataSet, from which to retrieve Hierarchy.xml.  This version of Domain DataSet could
			//   be different than that returned from model.ProjectManager.CurrentProject.Network because the Domain DataSet
			//   Version Factory only gets hit when calling CurrentProject (regardless of whether or not the provider that's
			//   providing CurrentProject goes to the Model DB).

            IDomainProject domainProject = (IDomainProject)m_UserControlModel.AppModel.ProjectManager.CurrentProject;
            // Provides the domain data set type used to look up each element type's configured
            // order index.
            IDomainDataSetType domainDataSetType = domainProject.DomainDataSet.DomainDataSetType();
            
            for (Int32 i = 0; i < ElementSymbologyLinkElementTypeManager.Count; i++)
			{
				elementSymbology = (ElementSymbologyElementType)ElementSymbologyLinkElementTypeManager.ElementAt(i);
				nodeModel = new ElementSymbologyLinkElementTypeTreeNodeModel((Int32)ElementSymbologyTreeNodeType.LinkElementType, elementSymbology, null, elementSymbology.Label, ElementSymbologyManagerCollection);
				rootNodeModels[j] = nodeModel;

			    // Under test runs the key is the position within its own manager, so each
			    // manager's keys start again at 0.
			    if (!TestUnitPermission.IsTestUnitRunning())
			    {
			        orderIndexes[j++] = DomainElementTypeLibrary.GetOrderIndex(domainDataSetType, elementSymbology.ElementTypeID);
			    }
			    else
			    {
			        orderIndexes[j++] = i;
			    }
			}

		    for (Int32 i = 0; i < ElementSymbologyNodeElementTypeManager.Count; i++)
			{
				elementSymbology = (ElementSymbologyElementType)ElementSymbologyNodeElementTypeManager.ElementAt(i);
				// Node element types take slots after all link types; the keys, not this order,
				// decide the final sequence.
				nodeModel = new ElementSymbologyNodeElementTypeTreeNodeModel((Int32)ElementSymbologyTreeNodeType.NodeElementType, elementSymbology, null, elementSymbology.Label, ElementSymbologyManagerCollection);
				rootNodeModels[j] = nodeModel;

			    if (!TestUnitPermission.IsTestUnitRunning())
			    {
			        orderIndexes[j++] = DomainElementTypeLibrary.GetOrderIndex(domainDataSetType, elementSymbology.ElementTypeID);
			    }
			    else
			    {
			        orderIndexes[j++] = i;
			    }
			}

		    for (Int32 i = 0; i < ElementSymbologyPolygonElementTypeManager.Count; i++)
			{
				elementSymbology = (ElementSymbologyElementType)ElementSymbologyPolygonElementTypeManager.ElementAt(i);
				nodeModel = new ElementSymbologyPolygonElementTypeTreeNodeModel((Int32)ElementSymbologyTreeNodeType.PolygonElementType, elementSymbology, null, elementSymbology.Label, ElementSymbologyManagerCollection);
				rootNodeModels[j] = nodeModel;

			    if (!TestUnitPermission.IsTestUnitRunning())
			    {
			        orderIndexes[j++] = DomainElementTypeLibrary.GetOrderIndex(domainDataSetType, elementSymbology.ElementTypeID);
			    }
			    else
			    {
			        orderIndexes[j++] = i;
			    }
			}

		    // Sort the root nodes based on the order configured in 'Hierarchy.xml'.
			Array.Sort(orderIndexes, rootNodeModels);
			#endregion

			return rootNodeModels;
		}

		public override bool GetChecked(ITreeNodeModel anodeModel)
		{
		    var nodeModel = (ElementSymbologyTreeNodeModel)anodeModel;
            return nodeModel.Checked;
		}

		public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
		{
			ElementSymbologyTreeNodeModel parentNodeModel = (ElementSymbologyTreeNodeModel)aparentNodeModel;
			return parentNodeModel.GetChildren();
		}

		public override bool GetHasChildren(ITreeNodeModel anodeModel)
		{
			ElementSymbologyTreeNodeModel nodeModel = (ElementSymbologyTreeNodeModel)anodeModel;
			return nodeModel.HasChildren;
		}

		public override int GetIndexOfImage(ITreeNodeModel anodeModel)
		{
		    // Available types get the control model's image; unavailable ones get
		    // UnavailableImageIndex. The node is passed with as, so a node model that does not
		    // implement the interface arrives as null.
		    if (DomainElementAvailabilityContext.IsDomainElementTypeAvailable(anodeModel as IDomainElementTypeIdentifiable))
		    {
                var symbologyNodeModel = (ElementSymbologyTreeNodeModel)anodeModel;
                return m_UserControlModel.GetImageIndex(symbologyNodeModel);
		    }

		    return UnavailableImageIndex;
		}

		public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
		{
			ElementSymbologyTreeNodeModel nodeModel = (ElementSymbologyTreeNodeModel)anodeModel;
			return nodeModel.Expanded;
		}

		public override string GetLabel(ITreeNodeModel anodeModel)
		{
			// A null node yields an empty label instead of throwing.
			if (anodeModel != null)
			{
				ElementSymbologyTreeNodeModel nodeModel = (ElementSymbologyTreeNodeModel)anodeModel;
				return nodeModel.Label;
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns an array of tree nodes in the path to the specified node; the path ends with the specified node.
		/// </summary>
		/// <param name="anodeModel">TreeNodeModel to return the path for.</param>
		public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
		{
			// For a group under a link type root this yields [root, group]; a root node yields
			// just itself.
			System.Collections.ArrayList array = new System.Collections.ArrayList();
			ElementSymbologyTreeNodeModel nodeModel = (ElementSymbologyTreeNodeModel)anodeModel;
			while(nodeModel != null)
			{
				//using Insert, since we are building from the end (the specified node) to the start (the root node)
				array.Insert(0, nodeModel);
				nodeModel = nodeModel.Parent;
			}
            return (ITreeNodeModel[])array.ToArray(typeof(ITreeNodeModel));
		}

		public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
		{
			ElementSymbologyTreeNodeModel nodeModel = (ElementSymbologyTreeNodeModel)anodeModel;
			nodeModel.Expanded = aboolexpanded;
		}

		/// <summary>
		/// A Reset with an empty path asks the view to rebuild the whole tree. Outside a project
		/// change the previously selected model is selected again afterwards; during one, the flag
		/// is raised for the Reset and cleared in finally even if a handler throws, and no
		/// selection is restored.
		/// </summary>
		public void RefreshTreeNodes(bool isProjectChanging)
		{
			if (!isProjectChanging)
			{
				ITreeNodeModel selectedNode = this.SelectedNodeModel;
				OnTreeNodeChanged(new ITreeNodeModel[]{}, TreeNodeChangedType.Reset);
				if (selectedNode != null)
				{
					this.SelectedNodeModel = selectedNode;
				}
			}
			else
			{
				try
				{
					m_boolIsProjectChanging = true;
					OnTreeNodeChanged(new ITreeNodeModel[]{}, TreeNodeChangedType.Reset);
				}
				finally
				{
					m_boolIsProjectChanging = false;
				}
			}
		}

		/// <summary>
		/// Resets the level that contains the selected node, so it throws if nothing is selected.
		/// </summary>
		public void RefreshTreeLevel()
        {
            ITreeNodeModel parent = ((ElementSymbologyTreeNodeModel)SelectedNodeModel).Parent;
            OnTreeNodeChanged(this.GetNodeModelPath(parent), TreeNodeChangedType.Reset);
        }

		/// <summary>
		/// Announces the new node under its parent's path, then selects it.
		/// </summary>
		public void NotifyTreeNodeAdded(ITreeNodeModel aselectedNode)
		{
			OnTreeNodeAdded(this.GetNodeModelPath(((ElementSymbologyTreeNodeModel)aselectedNode).Parent), aselectedNode);
			if (aselectedNode != null)
			{
				this.SelectedNodeModel = aselectedNode;
			}
		}

		/// <summary>
		/// Sends LabelChanged for this node only; NotifyImagesUpdatedRecursive covers the whole
		/// subtree.
		/// </summary>
		public void NotifyImagesUpdated(ITreeNodeModel aselectedNode)
		{
			OnTreeNodeChanged(this.GetNodeModelPath(aselectedNode), TreeNodeChangedType.LabelChanged);
		}

		/// <summary>
		/// This method can be used to notify the control of updates to nodes, if the node does not
		/// need to know about any children updates.  This will basically repair broken checkboxes
		/// or updated the label of a single tree node in the tree. One case that this happens is when
		/// the adding feature shows in the hierarchy tree.
		/// </summary>
		public void NotifyImagesUpdatedRecursive(ITreeNodeModel aselectedNode)
		{
			// Sends one notification per node in pre-order, parent before children, down to the
			// leaves.
			OnTreeNodeChanged(this.GetNodeModelPath(aselectedNode), TreeNodeChangedType.LabelChanged);
			ITreeNodeModel[] childrenNodes = GetChildTreeNodeModels(aselectedNode);
			if (childrenNodes != null)
			{
				for (int i = 0; i < childrenNodes.Length; i++)
				{
					this.NotifyImagesUpdatedRecursive(childrenNodes[i]);
				}
			}
		}

		/// <summary>
		/// Reuses LabelChanged so the view re-reads this node, including its expansion state.
		/// </summary>
		public void NotifyTreeNodeExpanded(ITreeNodeModel aselectedNode)
		{

			OnTreeNodeChanged(this.GetNodeModelPath((ElementSymbologyTreeNodeModel)aselectedNode), TreeNodeChangedType.LabelChanged);
		}

		/// <summary>
		/// Clears the selection before the Reset and then selects the same model again.
		/// </summary>
		public void FullRefresh()
		{
			ITreeNodeModel selectedNode = this.SelectedNodeModel;
			this.SelectedNodeModel = null;
			OnTreeNodeChanged(new ITreeNodeModel[]{}, TreeNodeChangedType.Reset);
			this.SelectedNodeModel = selectedNode;
		}

		public void ExpandAll()
		{
			SetAllExpanded(true, true);
		}

		/// <summary>
		/// Expands only the types whose domain element is available; see SetExpanded.
		/// </summary>
		public void ExpandAllInUse()
		{
			SetAllExpanded(true, false);
		}

		public void CollapseAll()
		{
			//set selected node to root node or we are going to get a treeview selected node is not visible error
			while(((ElementSymbologyTreeNodeModel)this.SelectedNodeModel).Parent != null)
			{
				this.SelectedNodeModel = ((ElementSymbologyTreeNodeModel)this.SelectedNodeModel).Parent;
			}
			SetAllExpanded(false, true);
		}

		public void CollapseAllNotInUse()
		{
			//set selected node to root node or we are going to get a treeview selected node is not visible error
			while (((ElementSymbologyTreeNodeModel)this.SelectedNodeModel).Parent != null)
			{
				this.SelectedNodeModel = ((ElementSymbologyTreeNodeModel)this.SelectedNodeModel).Parent;
			}
			// Collapses only the types whose domain element is unavailable.
			SetAllExpanded(false, false);
		}

		/// <summary>
		/// Writes Expanded on element types and groups (annotation and color coding definitions are
		/// left alone), then resets the tree so the view reads the flags again through
		/// GetInitiallyExpanded.
		/// </summary>
		private void SetAllExpanded(bool expanded, bool applyToAll)
		{
			SetExpanded(ElementSymbologyNodeElementTypeManager, expanded, applyToAll);
			SetExpanded(ElementSymbologyLinkElementTypeManager, expanded, applyToAll);
			SetExpanded(ElementSymbologyPolygonElementTypeManager, expanded, applyToAll);
			SetExpanded(ElementSymbologyGroupManager, expanded, applyToAll);
			RefreshTreeNodes(false);
		}
		#endregion

		#region TreeEditorBase implementation
		/// <summary>
		/// Wraps an element already appended to its manager: it selects the last element and builds
		/// a node model for it. With no parent, atype is an element type ID mapped to a manager and
		/// a geometry, and the label comes from the domain element name. With a parent, atype is a
		/// tree node type, and the new child takes its parent's ElementTypeID, ID and type.
		/// </summary>
		protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, Int32 atype)
		{
			ITreeNodeModel nodeModel = null;
			ElementSymbology elementSymbology = null;
			ElementSymbologyManager elementManager = null;
			Int32 count = 0;

			if (aparentNodeModel == null)
			{
				elementManager = m_UserControlModel.GetElementTypeManager(atype);
				count = elementManager.Count;
				elementManager.Position = count - 1;
				elementSymbology = (ElementSymbology)elementManager.ElementAt(elementManager.Position);

				ElementSymbologyTreeNodeType geometryType = m_UserControlModel.GetGeometryType(atype);
				switch (geometryType)
				{
					case ElementSymbologyTreeNodeType.NodeElementType:
						nodeModel = new ElementSymbologyNodeElementTypeTreeNodeModel((Int32)ElementSymbologyTreeNodeType.NodeElementType, elementSymbology, null, m_UserControlModel.GetDomainElementName(atype), ElementSymbologyManagerCollection);
						break;
					case ElementSymbologyTreeNodeType.LinkElementType:
						nodeModel = new ElementSymbologyLinkElementTypeTreeNodeModel((Int32)ElementSymbologyTreeNodeType.LinkElementType, elementSymbology, null, m_UserControlModel.GetDomainElementName(atype), ElementSymbologyManagerCollection);
						break;
					case ElementSymbologyTreeNodeType.PolygonElementType:
						nodeModel = new ElementSymbologyPolygonElementTypeTreeNodeModel((Int32)ElementSymbologyTreeNodeType.PolygonElementType, elementSymbology, null, m_UserControlModel.GetDomainElementName(atype), ElementSymbologyManagerCollection);
						break;
				}
			}
			else
			{
				// Annotation and color coding definitions cannot hold children, so the new element
				// attaches to the nearest ancestor that is a group or element type.
				while ((aparentNodeModel.Type == (Int32)ElementSymbologyTreeNodeType.AnnotationDefinition) ||
					(aparentNodeModel.Type == (Int32)ElementSymbologyTreeNodeType.ColorCodingDefinition))
				{
					aparentNodeModel = ((ElementSymbologyTreeNodeModel)aparentNodeModel).Parent;
				}

				elementManager = GetElementManager((ElementSymbologyTreeNodeType)atype);
				count = elementManager.Count;
				// Setting Position to the last index assumes the new element was appended at the
				// end of the manager.
				elementManager.Position = count - 1;
				elementSymbology = (ElementSymbology)elementManager.ElementAt(elementManager.Position);

				ElementSymbologyChild elementSymbologyChild = (ElementSymbologyChild)elementSymbology;
				elementSymbologyChild.ElementTypeID = ((ElementSymbologyTreeNodeModel)aparentNodeModel).ElementSymbology.ElementTypeID;
				elementSymbologyChild.ParentElementID = ((ElementSymbologyTreeNodeModel)aparentNodeModel).ElementSymbology.ID;
				elementSymbologyChild.ParentElementType = aparentNodeModel.Type;

				switch ((ElementSymbologyTreeNodeType)atype)
				{
					case ElementSymbologyTreeNodeType.Group:
						nodeModel = new ElementSymbologyGroupTreeNodeModel(atype, elementSymbology, (ElementSymbologyTreeNodeModel)aparentNodeModel, elementSymbology.Label, ElementSymbologyManagerCollection);
						break;
					case ElementSymbologyTreeNodeType.AnnotationDefinition:
						nodeModel = new ElementSymbologyAnnotationDefinitionTreeNodeModel(atype, elementSymbology, (ElementSymbologyTreeNodeModel)aparentNodeModel, elementSymbology.Label, ElementSymbologyManagerCollection);
						break;
					case ElementSymbologyTreeNodeType.ColorCodingDefinition:
						nodeModel = new ElementSymbologyColorCodingDefinitionTreeNodeModel(atype, elementSymbology, (ElementSymbologyTreeNodeModel)aparentNodeModel, elementSymbology.Label, ElementSymbologyManagerCollection);
						break;
				}
			}

			// for explaining these calls, see UpdateActiveState()
			UpdateActiveState(nodeModel);

			return nodeModel;
		}

		/// <summary>
		/// Records the current parent so undoing the move can put the node back.
		/// </summary>
		protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
		{
			ElementSymbologyTreeNodeModel sourceNodeModel = (ElementSymbologyTreeNodeModel)asourceNodeModel;
			ElementSymbologyTreeNodeModel targetNodeModel = (ElementSymbologyTreeNodeModel)atargetNodeModel;
			IUndoableAction uaa = new UndoableSymbologyMoveAction(this, sourceNodeModel, sourceNodeModel.Parent, targetNodeModel);
			uaa.DoAction(UndoManager);
		}

		/// <summary>
		/// Annotation definitions, groups and color coding definitions are each removed through
		/// their own undoable action. Other symbologies are deleted directly, and only when their
		/// manager is an ElementSymbologyChildManager and holds a matching ID. Returns false when
		/// nothing is removed.
		/// </summary>
		protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
        {
            ElementSymbology elementSymbology = ((ElementSymbologyTreeNodeModel)anodeModel).ElementSymbology;

            if (elementSymbology is ElementSymbologyAnnotationDefinition)
            {
                var parentNodeModelPath = GetParentNodeModelPath(anodeModel);

                var annotationDefinition = (ElementSymbologyAnnotationDefinition)elementSymbology;

                var undoableAnnotationRemoveAction = new UndoableAnnotationRemoveAction(annotationDefinition, m_UserControlModel);

            	undoableAnnotationRemoveAction.DoAction(UndoManager);
                return true;
            }
            if (elementSymbology is ElementSymbologyGroup)
            {
                var undoableSymbologyFolderRemoveAction = new UndoableSymbologyFolderRemoveAction((ElementSymbologyTreeNodeModel)anodeModel, m_UserControlModel, this);

            	undoableSymbologyFolderRemoveAction.DoAction(UndoManager);

                return true;
            }
            if (elementSymbology is ElementSymbologyColorCodingDefinition)
            {
                var colorCodingDefinition = (ElementSymbologyColorCodingDefinition)elementSymbology;

                var undoableColorCodingRemoveAction = new UndoableColorCodingRemoveAction(colorCodingDefinition, m_UserControlModel);

            	undoableColorCodingRemoveAction.DoAction(UndoManager);

                return true;
            }

			// GetElementManager returns null for unmapped types, and null fails the is test below,
			// so such nodes return false.
			ElementSymbologyManager elementManager = GetElementManager((ElementSymbologyTreeNodeType)anodeModel.Type);
			if (elementManager is ElementSymbologyChildManager)
			{
				for (int i = 0; i < elementManager.Count; i++)
				{
					if (elementManager.ElementAt(i).ID == elementSymbology.ID)
					{
						// Children are removed before their parent is deleted so that none is left
						// pointing at a missing parent ID.
						ITreeNodeModel[] childNodeModels = GetChildTreeNodeModels(anodeModel);
						if (childNodeModels != null)
						{
							for (int j = 0; j < childNodeModels.Length; j++)
							{
								RemoveElement(childNodeModels[j]);
							}
						}
						elementManager.Delete(i);
				    	elementSymbology.RemoveFromAllSymbologyDefinitions();
						// Keeps Position within range after the delete: with 3 elements at
						// Position 2, deleting one leaves Count 2, so Position becomes 1.
						if (elementManager.Position >= elementManager.Count)
						{
							elementManager.Position = elementManager.Count - 1;
						}
						return true;
					}
				}
			}
			return false;
		}

		protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
		{
			return this.GetNodeModelPath(((ElementSymbologyTreeNodeModel)anodeModel).Parent);
		}

		/// <summary>
		/// Checking sets Visible, recomputes Active for the whole subtree because descendants
		/// depend on this node, and then refreshes every node in that subtree in the view.
		/// </summary>
		protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
		{
			((ElementSymbologyTreeNodeModel)anodeModel).ElementSymbology.Visible = aboolchecked;
			UpdateActiveState(anodeModel);
			NotifyImagesUpdatedRecursive(anodeModel);
		}

		protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
		{
			if (anodeModel != null)
			{
				ElementSymbologyTreeNodeModel nodeModel = (ElementSymbologyTreeNodeModel)anodeModel;
				nodeModel.Label = alabel;
				((ProjectBase)m_UserControlModel.AppModel.ProjectManager.CurrentProject).MakeDirty();
				return true;
			}
			return false;
		}

		protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
		{
			// Accepts any non-empty label and leaves aerror unchanged.
			if ((alabel != null) && (alabel.Length > 0))
			{
				return  true;
			}
			return false;
		}
		#endregion

		#region private functions
		/**
		 * Since Active is set in lots of places now, I decided to generalize this process
		 * It is important to note that a child element is only active if it is checked
		 * AND it's parent is also active.
		 **/
		protected void UpdateActiveState(ITreeNodeModel anodeModel)
		{
			//a node is "active" if it is checked and all its parents are checked
			ElementSymbology elementSymbology = ((ElementSymbologyTreeNodeModel)anodeModel).ElementSymbology;
			// Reads only the parent's Active, so the parent must already be up to date; the
			// recursion below runs top-down to keep it so. For example, with the parent's Active
			// false and the child's Visible true, the child's Active becomes false.
			if (((ElementSymbologyTreeNodeModel)anodeModel).Parent != null)
			{
				ElementSymbology parentElementSymbology = ((ElementSymbologyTreeNodeModel)anodeModel).Parent.ElementSymbology;
				elementSymbology.Active = elementSymbology.Visible && parentElementSymbology.Active;
			}
			else
			{
				elementSymbology.Active = elementSymbology.Visible;
			}

			//this is a special case stuff for annotation
			if (elementSymbology is ElementSymbologyAnnotationDefinition)
			{
				// Runs every time an annotation's state is recomputed, whether it ends up active
				// or not.
				m_UserControlModel.ShowAnnotation((ElementSymbologyAnnotationDefinition)elementSymbology);
			}

			//make sure to process the children nodes of this node (it won't be processed by the recursion below if this node does not have children)
			ITreeNodeModel[] childNodeModels = GetChildTreeNodeModels(anodeModel);

			if (childNodeModels != null)
			{
				for (int i = 0; i < childNodeModels.Length; i++)
				{
					UpdateActiveState(childNodeModels[i]);
				}
			}
		}

		private bool ShowWarningBeforeDelete()
		{
			// Formats the selected node's label into the localized message; returns true only when
			// the user answers Yes.
			string warningMessage = Syrofen.Support.Support.TextManager.Current["hma.ElementSymbologyTreeEditorModelShowWarningBeforeDeleteLabel", ((ElementSymbologyTreeNodeModel)this.SelectedNodeModel).Label];

			if (MessageBoxLibrary.ShowQuestion(null, warningMessage, m_UserControlModel.ApplicationDescription.Label) == DialogResult.Yes)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Walks depth-first in child order, numbering each color coding definition from
		/// currentOrder and returning the next free number. For example, a root with a group
		/// holding A and B, followed by C, gives A=0, B=1, C=2 and returns 3. Children of a color
		/// coding node are not visited.
		/// </summary>
		private Int32 ReOrderColorCoding(ITreeNodeModel currentNodeModel, Int32 currentOrder)
		{
			if (currentNodeModel.Identifier is ElementSymbologyColorCodingDefinition)
			{
				ElementSymbologyColorCodingDefinition colorCoding = (ElementSymbologyColorCodingDefinition)currentNodeModel.Identifier;
				colorCoding.Order = currentOrder++;
			}
			else
			{
				if (GetHasChildren(currentNodeModel))
				{
					ITreeNodeModel[] childNodeModels = GetChildTreeNodeModels(currentNodeModel);
					for (Int32 i = 0; i < childNodeModels.Length; i++)
					{
						currentOrder = ReOrderColorCoding(childNodeModels[i], currentOrder);
					}
				}
			}
			return currentOrder;
		}

		/// <summary>
		/// Searches depth-first through groups and returns the first color coding found, or null.
		/// Every child is cast to ElementSymbologyChild, so a child of any other kind throws.
		/// </summary>
		private ElementSymbologyColorCodingDefinition GetFirstColorCoding(ElementSymbologyTreeNodeModel aNodeModel)
		{
			ElementSymbologyColorCodingDefinition firstColorCoding = null;
			ElementSymbologyChild currentLayerDefinition = null;
			ITreeNodeModel[] childTreeNodeModels = aNodeModel.GetChildren();

			for (Int32 i = 0; i < childTreeNodeModels.Length; i++)
			{
				currentLayerDefinition = (ElementSymbologyChild)((ElementSymbologyTreeNodeModel)childTreeNodeModels[i]).ElementSymbology;
				if (currentLayerDefinition is ElementSymbologyGroup)
				{
					firstColorCoding = GetFirstColorCoding((ElementSymbologyTreeNodeModel)childTreeNodeModels[i]);
				}
				else if (currentLayerDefinition is ElementSymbologyColorCodingDefinition)
				{
					firstColorCoding = ((ElementSymbologyColorCodingDefinition)currentLayerDefinition);
				}

				if (firstColorCoding != null)
				{
					break;
				}
			}

			return firstColorCoding;
		}

        /// <summary>
        /// All three add commands act on the node selected at the moment the menu item runs.
        /// </summary>
        private void AddAnnotation()
		{
			m_UserControlModel.AddAnnotationDialog((ElementSymbologyTreeNodeModel)this.SelectedNodeModel, m_AnnotationPropertiesFormHelpID);
		}

		private void AddColorCoding()
		{
			m_UserControlModel.AddColorCodingDialog((ElementSymbologyTreeNodeModel)this.SelectedNodeModel, m_ColorCodingPropertiesFormHelpID);
		}

		private void AddGroup()
		{
			m_UserControlModel.AddGroup((ElementSymbologyTreeNodeModel)this.SelectedNodeModel);
		}

		/// <summary>
		/// With applyToAll false, expanding touches only available types and collapsing touches
		/// only unavailable ones. For example, ExpandAllInUse skips an unavailable type and
		/// CollapseAllNotInUse skips an available one.
		/// </summary>
		private void SetExpanded(ElementSymbologyManager amanager, bool expand, bool applyToAll)
		{
			ElementListManagerElementCollection col = amanager.Elements();
			for (int i = 0; i < col.Count; i ++)
			{
				ElementSymbology thisElementSymbology = ((ElementSymbology)col[i]);
				if (!applyToAll)
				{
					bool isAvailable = DomainElementAvailabilityContext.IsDomainElementTypeAvailable(thisElementSymbology.ElementTypeID);
					if ((expand && !isAvailable) || (!expand && isAvailable))
					{
						continue;
					}
				}
				thisElementSymbology.Expanded = expand;
			}
		}

        /// <summary>
        /// Maps each tree node type to its manager and returns null for any other value.
        /// </summary>
        private ElementSymbologyManager GetElementManager(ElementSymbologyTreeNodeType aTreeNodeType)
		{
			switch (aTreeNodeType)
			{
				case ElementSymbologyTreeNodeType.NodeElementType:
					return ElementSymbologyNodeElementTypeManager;
				case ElementSymbologyTreeNodeType.LinkElementType:
					return ElementSymbologyLinkElementTypeManager;
				case ElementSymbologyTreeNodeType.PolygonElementType:
					return ElementSymbologyPolygonElementTypeManager;
				case ElementSymbologyTreeNodeType.Group:
					return ElementSymbologyGroupManager;
				case ElementSymbologyTreeNodeType.AnnotationDefinition:
					return ElementSymbologyAnnotationDefinitionManager;
				case ElementSymbologyTreeNodeType.ColorCodingDefinition:
					return ElementSymbologyColorCodingDefinitionManager;
				default:
					return null;
			}
		}
		#endregion

		#region event handling (ordered alphabetically by handler)

		/// <summary>
		/// Keeps each manager's Position on the selected symbology by searching for a matching ID.
		/// Groups are not mapped, so selecting a group leaves every Position unchanged.
		/// </summary>
		private void ElementSymbologyTreeEditorModel_TreeNodeSelectionChanged(object aobject, TreeNodeSelectionChangedEventArgs e)
		{
			ElementSymbologyManager manager = null;
			if (e.Selection != null && ElementSymbologyManagerCollection != null)
			{
				switch ((ElementSymbologyTreeNodeType)e.Selection.Type)
				{
					case ElementSymbologyTreeNodeType.NodeElementType:
						manager = ElementSymbologyNodeElementTypeManager;
						break;
					case ElementSymbologyTreeNodeType.LinkElementType:
						manager = ElementSymbologyLinkElementTypeManager;
						break;
					case ElementSymbologyTreeNodeType.PolygonElementType:
						manager = ElementSymbologyPolygonElementTypeManager;
						break;
					case ElementSymbologyTreeNodeType.AnnotationDefinition:
						manager = ElementSymbologyAnnotationDefinitionManager;
						break;
					case ElementSymbologyTreeNodeType.ColorCodingDefinition:
						manager = ElementSymbologyColorCodingDefinitionManager;
						break;
				}

				if (manager != null)
				{
					for (int i = 0; i < manager.Count; i++)
					{
						if (manager.ElementAt(i).ID == ((ElementSymbologyTreeNodeModel)e.Selection).ElementSymbology.ID)
						{
							manager.Position = i;
							break;
						}
					}
				}
			}
		}

		private void ElementSymbologyTreeEditorModel_TreeNodeMoved(object sender, TreeNodeMovedEventArgs e)
		{
			// After a color coding definition moves, its element type's color coding is refreshed
			// through the control model.
			if (e.NodeModel.Identifier is ElementSymbologyColorCodingDefinition)
			{
				Int32 elementTypeID = ((ElementSymbology)e.NodeModel.Identifier).ElementTypeID;
				m_UserControlModel.RefreshColorCoding(elementTypeID);
			}
		}
		#endregion

		#region undo support
		/// <summary>
		/// Creates the composite from the project's undo manager, labelled with the group name, and
		/// pushes it; from then on UndoManager returns it until it is flushed.
		/// </summary>
		private void SetNewCompositeUndoManager(string groupLabel)
		{
			m_CompositeUndoManagers.Push(m_UserControlModel.AppModel.ProjectManager.CurrentProject.UndoManager.NewCompositeUndoableAction(Syrofen.Support.Support.TextManager.Current["UndoFolderRemove", groupLabel]));
		}

		/// <summary>
		/// Captures the top composite, pops it, and adds it as one action to whichever manager
		/// UndoManager now returns: the next composite down, or the project's manager. The
		/// composite must also be an IUndoableAction for the cast to succeed.
		/// </summary>
		private void FlushCompositeUndoManager()
		{
			//flush the composite undo manager
			if (m_CompositeUndoManagers.Count > 0)
			{
				IUndoableActionManager undoManager = this.UndoManager;
				if (m_CompositeUndoManagers.Count > 0)
				{
					m_CompositeUndoManagers.Pop();
				}
				UndoManager.AddAction((IUndoableAction)undoManager);
			}

		}

		/// <summary>
		/// Passes the answer through from the user control model.
		/// </summary>
		public bool DoesPlatformSupportsVariousDrawingStyles
		{
			get { return m_UserControlModel.DoesPlatformSupportsVariousDrawingStyles; }
		}

		#endregion

		/// <summary>
		/// Lets other classes raise the base's protected OnTreeNodeMoved, with the old and new
		/// paths passed through unchanged.
		/// </summary>
		public void PostTreeNodeMoved(ITreeNodeModel[] oldParentPath, ITreeNodeModel[] oldPath, ITreeNodeModel[] newParentPath, ITreeNodeModel nodeModel)
		{
			OnTreeNodeMoved(oldParentPath, oldPath, newParentPath, nodeModel);
		}
	}
}
