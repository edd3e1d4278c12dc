/*
 * Backs a tree editor for named views, where one root node holds folders and views whose data live
 * in a NamedViewsElementManager. The tree control calls the overrides to read labels, images,
 * children and expansion, and to add, drop, rename and remove nodes. Each change is written
 * through to the element manager and, outside unit-test runs, marks the current project dirty.
 * Project opened, changed and closed events swap the manager, set the static
 * NamedViewTreeNodeModelBase.IsOpen flag that gates the root, and reset the tree. ShiftUp and
 * ShiftDown move an element within the manager's flat list and then call RefreshTreeNodes.
 */
using System;
using Syrofen.Support.User;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Adapting
{
	public class NamedViewTreeEditorModel : TreeEditorModelBase
	{
        #region Private Member(s)
        private const int BaseParentID = 0;
	
		/// <summary>
		/// Project-level element manager. It is replaced whenever a current domain project opens or
		/// changes, so nodes built earlier may still hold the previous instance.
		/// </summary>
		private NamedViewsElementManager m_managerNamedViewProject = null;
        private TreeExpandedStateManager m_treeExpandedStateManager = null;
        /// <summary>
        /// The same object is also cast to ProjectManagerBase and IProjectManager to reach
        /// CurrentProject, so it must implement both.
        /// </summary>
        private IProjectEventChannel m_eventChannelProject = null;
        /// <summary>
        /// Copied from the current project's IsDirty after add, rename and remove, and set to true
        /// by ResetDirty. Nothing in this class sets it back to false.
        /// </summary>
        private bool m_boolIsDirty = false;
        /// <summary>
        /// Rebuilt by each GetRootTreeNodeModels call. The private SetExpanded reads element 0, so
        /// it needs the root list to have been built at least once.
        /// </summary>
        private IList alistRootNodes = new ArrayList(1);
        /// <summary>
        /// Root node used only when an element is added with no parent. It is created lazily by
        /// GetNodeModel and then reused.
        /// </summary>
        private NamedViewRootTreeNodeModel arootNodeModel = null;
        /// <summary>
        /// Flat-list index of the selected element, recomputed at the start of each ShiftUp or
        /// ShiftDown and then moved by one.
        /// </summary>
        private int Position = 0;

        #endregion

        #region Constructor(s)

        public NamedViewTreeEditorModel(IMessageHandler ahandler, NamedViewsElementManager amanagerNamedViewProject)
            : this(ahandler, null, amanagerNamedViewProject) { }
		public NamedViewTreeEditorModel(IMessageHandler ahandler, IProjectEventChannel aeventChannelProject)
            : this(ahandler, aeventChannelProject, null) { }
		/// <summary>
		/// Both shorter constructors chain here and pass null for the argument they lack. Without
		/// an event channel, no project events are subscribed and project dirtying is skipped.
		/// </summary>
		public NamedViewTreeEditorModel(IMessageHandler ahandler, IProjectEventChannel aeventChannelProject, NamedViewsElementManager amanagerNamedViewProject) : base(ahandler)
		{
            m_eventChannelProject = aeventChannelProject;
			m_managerNamedViewProject = amanagerNamedViewProject;
            InitializeEvents();
        }

        #endregion

        #region Public Properties

        public override bool IsDirty
        {
            get { return m_boolIsDirty; }
        }
        public override string Label
        {
            get { return null; }
        }

        public override bool SupportsCheckBoxes
        {
            get { return false; }
        }

        public override bool SupportsDragDrop
        {
            get { return true; }
        }

        #endregion

        #region Public Method(s)

        /// <summary>
        /// Lets outside code announce a change to one node. The node's root-first path is passed on
        /// with the change type.
        /// </summary>
        public void TreeChanged(ITreeNodeModel anode, TreeNodeChangedType atypeChange)
        {
            OnTreeNodeChanged(GetNodeModelPath(anode), atypeChange);
        }

        /// <summary>
        /// Unsubscribes the project events first, so the handlers stop touching this model before
        /// the base is torn down.
        /// </summary>
        public override void Dispose()
        {
            DisposeEvents();
            base.Dispose();
        }

        public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
        {
            NamedViewTreeNodeModelBase asource = (NamedViewTreeNodeModelBase)asourceNodemodel;
            NamedViewTreeNodeModelBase atarget = (NamedViewTreeNodeModelBase)atargetNodeModel;
            // Views cannot contain children, so dropping onto a view is refused. The root and
            // folders accept drops.
            if (atarget is NamedViewTreeNodeModel) return false; 
            ((ProjectBase)((ProjectManagerBase)ProjectEventChannel).CurrentProject).MakeDirty();
            return true;
        }

        /// <summary>
        /// Only view nodes are editable. Folders and the root are excluded.
        /// </summary>
        public override bool AllowEdit(ITreeNodeModel anodeModel)
        {
            if (anodeModel is NamedViewFolderTreeNodeModel) return false;
            else if (anodeModel is NamedViewRootTreeNodeModel) return false;
            else return true;
        }

        public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
        {
            return ((NamedViewTreeNodeModelBase)anodeModel).AllowLabelEdit();
        }

        public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
        {
            // A new node always needs a parent, so the top level never allows one. Otherwise the
            // parent node decides.
            if (aparentNodeModelOrNull == null) return false;
            return ((NamedViewTreeNodeModelBase)aparentNodeModelOrNull).AllowNew();
        }

        public override bool AllowRemove(ITreeNodeModel anodeModel)
        {
            return ((NamedViewTreeNodeModelBase)anodeModel).AllowRemove();
        }

        /// <summary>
        /// Builds the "add" menu with a named-view entry, a "-" separator item and a folder entry.
        /// HandleAddNamedView and HandleAddFolder then place the new node according to the current
        /// selection.
        /// </summary>
        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
            ICompositeCommandItem acompositecommanditem = new CompositeCommandItem(TextManager.Current["NamedViewAdd"]);

            // -------------------------------------------
            // Add Named View
            // -------------------------------------------

            acompositecommanditem.CommandItems.Add(new CommandItem(TextManager.Current["NamedViewManagerNamedView"], new SimpleCommand(new CommandDelegate(HandleAddNamedView))));
            acompositecommanditem.CommandItems.Add(new CommandItem("-"));
            acompositecommanditem.CommandItems.Add(new CommandItem(TextManager.Current["NamedViewManagerFolder"], new SimpleCommand(new CommandDelegate(HandleAddFolder))));
            return acompositecommanditem;
        }

        public override int Commit()
        {
            return 0;
        }


        public override bool GetChecked(ITreeNodeModel anodeModel)
        {
            return false;
        }



        public override bool GetHasChildren(ITreeNodeModel anodeModel)
        {
            return ((NamedViewTreeNodeModelBase)anodeModel).GetHasChildren();
        }



        public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
        {
            return ((NamedViewTreeNodeModelBase)aparentNodeModel).GetChildTreeNodeModels();
        }



        public override int GetIndexOfImage(ITreeNodeModel anodeModel)
        {
            return ((NamedViewTreeNodeModelBase)anodeModel).ImageIndex;
        }



        public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
        {
            return ((NamedViewTreeNodeModelBase)anodeModel).Expanded;
        }



        public override string GetLabel(ITreeNodeModel anodeModel)
        {
            return ((NamedViewTreeNodeModelBase)anodeModel).Label;
        }



        /// <summary>
        /// Walks Parent links up from the node and inserts each one at the front, so the array runs
        /// root first. For a view V in folder F under root R the result is [R, F, V].
        /// </summary>
        public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
        {
            ArrayList alist = new ArrayList();
            for (
                NamedViewTreeNodeModelBase anodeModelOrAncestor = (NamedViewTreeNodeModelBase)anodeModel;
                anodeModelOrAncestor != null;
                anodeModelOrAncestor = anodeModelOrAncestor.Parent)
            {
                alist.Insert(0, anodeModelOrAncestor);
            }
            return (ITreeNodeModel[])alist.ToArray(typeof(ITreeNodeModel));
        }



        public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
			// In normal runs, no root is shown while the static IsOpen flag is false. Unit-test
			// runs force the flag on so the tree always has a root.
			if(!TestUnitPermission.IsTestUnitRunning())
			{
				if(!NamedViewTreeNodeModelBase.IsOpen) return new ITreeNodeModel[0];
			}
            else
            {
                NamedViewTreeNodeModelBase.IsOpen = true;
            }

            // A fresh root with identifier -1 is built on every call, bound to whichever project
            // manager is current at that moment.
            alistRootNodes = new ArrayList(1);
            alistRootNodes.Add(new NamedViewRootTreeNodeModel(ProjectNamedViewManager, NamedViewNodeType.Root, -1, null, TextManager.Current["NamedViews"]));

            return (ITreeNodeModel [])((System.Collections.ArrayList)alistRootNodes).ToArray(typeof(ITreeNodeModel));
        }



        public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
        {
            ((NamedViewTreeNodeModelBase)anodeModel).Expanded = aboolexpanded;
        }

        /// <summary>
        /// Re-applies the current flag. It only has an effect when the model is already dirty.
        /// </summary>
        public void ResetDirty()
        {
            ResetDirty(IsDirty);
        }

        public void ResetDirty(bool aboolIsDirty)
        {
            // Only true does anything: it marks the project dirty and sets the flag. A false
            // argument leaves both unchanged.
            if (aboolIsDirty)
            {
                ((ProjectBase)((ProjectManagerBase)ProjectEventChannel).CurrentProject).MakeDirty();
                m_boolIsDirty = true; 
            }
        }

        /// <summary>
        /// Sets Expanded on every element in the project manager and on the root, then redraws
        /// around the selection.
        /// </summary>
        public void ExpandAll()
        {
            SetExpanded(ProjectNamedViewManager, true);
            RefreshTreeNodes();
        }

        public void CollapseAll()
        {
            // Moves the selection up to the top-level node, which stays visible once everything is
            // collapsed. A null selection throws here.
            while (((NamedViewTreeNodeModelBase)SelectedNodeModel).Parent != null)
            {
                SelectedNodeModel = ((NamedViewTreeNodeModelBase)SelectedNodeModel).Parent;
            }

            SetExpanded(ProjectNamedViewManager, false);
            RefreshTreeNodes();
        }
        /// <summary>
        /// Moves the selected element one place earlier among its siblings by reordering the
        /// manager's flat element list. The tree is refreshed in every case, even when nothing
        /// moved.
        /// </summary>
        public void ShiftUp()
        {
            NamedViewTreeNodeModelBase thenodeselected = (NamedViewTreeNodeModelBase)SelectedNodeModel; 
            // Nodes without an element, such as the root, are not moved.
            if (thenodeselected.NamedViewElement != null)
            {
                NamedViewElement themnv = thenodeselected.NamedViewElement;
                Position = ProjectNamedViewManager.IndexOf(themnv);
                ITreeNodeModel[] theNodes = thenodeselected.Parent.GetChildTreeNodeModels();

                if (theNodes.Length > 1)
                {
                    // An element that is already the first sibling stays where it is.
                    if (((NamedViewTreeNodeModelBase)theNodes[0]).NamedViewElement.Id != themnv.Id)
                    {
                        if ((Position > 0) && (ProjectNamedViewManager.Elements().Count > 1))
                        {
                            // This reads the element at Position, so Neighbordnv is the selected
                            // element itself.
                            NamedViewElement Neighbordnv = (NamedViewElement)ProjectNamedViewManager.Elements()[Position];

                            int nPosition = 0;
                            foreach (NamedViewTreeNodeModelBase atmp in theNodes)
                            {
                                if (atmp.NamedViewElement == Neighbordnv)
                                {
                                    break;
                                }
                                // After the loop, nPosition is the selected element's index among
                                // its siblings.
                                nPosition++; 
                            }
                            // The element is removed first so that the IndexOf on the next lines
                            // sees the list without it.
                            ProjectNamedViewManager.Elements().RemoveAt(Position);
                            nPosition--;
                            // Inserting before the previous sibling's flat index swaps the two.
                            // For example, with elements [A, B, C] and C selected: Position 2 is
                            // removed, giving [A, B]; the previous sibling B is at index 1;
                            // inserting there gives [A, C, B].
                            ProjectNamedViewManager.Elements().Insert(ProjectNamedViewManager.IndexOf(((NamedViewTreeNodeModelBase)theNodes[nPosition]).NamedViewElement), Neighbordnv);
                            Position--;
                        }
                    }
                }
            }
            RefreshTreeNodes();
        }
        /// <summary>
        /// Mirror of ShiftUp: moves the selected element one place later among its siblings in the
        /// flat list, then refreshes.
        /// </summary>
        public void ShiftDown()
        {
            NamedViewTreeNodeModelBase thenodeselected = (NamedViewTreeNodeModelBase)SelectedNodeModel;

            if (thenodeselected.NamedViewElement != null)
            {
                NamedViewElement themnv = thenodeselected.NamedViewElement;
                Position = ProjectNamedViewManager.IndexOf(themnv);
                ITreeNodeModel[] theNodes = thenodeselected.Parent.GetChildTreeNodeModels();

                if (theNodes.Length > 1)
                {
                    // An element that is already the last sibling stays where it is.
                    if (((NamedViewTreeNodeModelBase)theNodes[theNodes.Length - 1]).NamedViewElement.Id != themnv.Id)
                    {
                        // Position must be a valid index that is not the last one. The check
                        // against -1 covers an element missing from the project manager.
                        if ((Position < (ProjectNamedViewManager.Elements().Count - 1)) && (ProjectNamedViewManager.Elements().Count > 1) && !(Position < 0))
                        {
                            // As in ShiftUp, this is the selected element itself.
                            NamedViewElement Neighbordnv = (NamedViewElement)ProjectNamedViewManager.Elements()[Position];

                            int nPosition = 0;
                            foreach (NamedViewTreeNodeModelBase atmp in theNodes)
                            {
                                if (atmp.NamedViewElement == Neighbordnv)
                                {
                                    break;
                                }
                                nPosition++;
                            }
                            ProjectNamedViewManager.Elements().RemoveAt(Position);
                            nPosition++;
                            // The element is inserted just after the next sibling. For example,
                            // with [A, B, C] and A selected: index 0 is removed, giving [B, C];
                            // the next sibling B is at 0; inserting at 1 gives [B, A, C].
                            ProjectNamedViewManager.Elements().Insert(ProjectNamedViewManager.IndexOf(((NamedViewTreeNodeModelBase)theNodes[nPosition]).NamedViewElement) + 1, Neighbordnv);
                            
                            Position++;
                        }
                    }
                }
            }
            RefreshTreeNodes();
        }

        /// <summary>
        /// Nothing is redrawn while no project is current.
        /// </summary>
        public void RefreshTreeNodes()
        {
            if (((IProjectManager)ProjectEventChannel).CurrentProject == null) return;
            if (SelectedNodeModel != null)
            {
                // Resetting the parent's subtree redraws the selected node and its siblings. The
                // selection event is then raised again so listeners see the same node.
                OnTreeNodeChanged(GetNodeModelPath(((NamedViewTreeNodeModelBase)SelectedNodeModel).Parent), TreeNodeChangedType.Reset);
                OnTreeNodeSelectionChanged(SelectedNodeModel);

            }
        }
        #endregion

        #region Protected Method(s)

        /// <summary>
        /// Adds an element to a manager and wraps it in a view or folder node under the given
        /// parent. Returns null when the manager's Add returns -1 or no parent node exists.
        /// </summary>
        protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
        {
            ITreeNodeModel anodeModel = null;
            NamedViewTreeNodeModelBase aparentNodeModelTyped = (NamedViewTreeNodeModelBase)aparentNodeModel;

            int aelementID = -1;
            // With no parent, the element goes into the project manager and the lazily cached root
            // (see GetNodeModel) acts as its parent node.
            if (aparentNodeModelTyped == null)
            {
                aelementID = ProjectNamedViewManager.Add();
                aparentNodeModelTyped = GetNodeModel(atype);
            }
            else
                aelementID = aparentNodeModelTyped.NamedViewElementManager.Add();

            if (aparentNodeModelTyped != null)
            {
                // -1 from Add means no element was created, so no node is built.
                if (aelementID > -1)
                {
                    switch ((NamedViewNodeType)atype)
                    {

                        case NamedViewNodeType.View:
                            // The element's ParentId is taken from the parent node's Identifier,
                            // which links the stored element back to its place in the tree.
                            aparentNodeModelTyped.NamedViewElementManager.ElementAt(aelementID).ParentId = (int)aparentNodeModelTyped.Identifier;
                            aparentNodeModelTyped.NamedViewElementManager.ElementAt(aelementID).NamedViewNodeType = NamedViewNodeType.View;

                            anodeModel = new NamedViewTreeNodeModel(
                                    aparentNodeModelTyped.NamedViewElementManager,
                                    NamedViewNodeType.View,
                                    aparentNodeModelTyped.NamedViewElementManager.ElementAt(aelementID).Id,
                                    aparentNodeModelTyped,
                                    aparentNodeModelTyped.NamedViewElementManager.ElementAt(aelementID));

                            break;
                        case NamedViewNodeType.Folder:
                            aparentNodeModelTyped.NamedViewElementManager.ElementAt(aelementID).ParentId = (int)aparentNodeModelTyped.Identifier;
                            aparentNodeModelTyped.NamedViewElementManager.ElementAt(aelementID).NamedViewNodeType = NamedViewNodeType.Folder;
                            anodeModel = new NamedViewFolderTreeNodeModel(
                                aparentNodeModelTyped.NamedViewElementManager,
                                NamedViewNodeType.Folder,
                                aparentNodeModelTyped.NamedViewElementManager.ElementAt(aelementID).Id,
                                aparentNodeModelTyped,
                                aparentNodeModelTyped.NamedViewElementManager.ElementAt(aelementID));
                            break;

                        // The element has already been added to the manager when an unknown type
                        // reaches this branch.
                        default:
                            throw new System.NotSupportedException("Invalid node type.");
                    }
                }
            }

            // In unit-test runs the new node becomes the selection, and the project is not marked
            // dirty.
            if (TestUnitPermission.IsTestUnitRunning())
            {
                SelectedNodeModel = anodeModel;
            }

			if(!TestUnitPermission.IsTestUnitRunning())
			{
                if (ProjectEventChannel != null)
                {
                    ((ProjectBase)((ProjectManagerBase)ProjectEventChannel).CurrentProject).MakeDirty();
                    m_boolIsDirty = ((ProjectBase)((ProjectManagerBase)ProjectEventChannel).CurrentProject).IsDirty;
                }
			}
        	
            return anodeModel;
        }
                               

        /// <summary>
        /// Re-parents the node in memory and records the link on its element. A drop onto the root
        /// stores the root's Identifier, while a drop onto a folder stores that folder element's
        /// Id.
        /// </summary>
        protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
        {
            NamedViewTreeNodeModelBase asource = (NamedViewTreeNodeModelBase)asourceNodeModel;
            NamedViewTreeNodeModelBase atarget = (NamedViewTreeNodeModelBase)atargetNodeModel;

            asource.Parent = atarget;
            if (atarget is NamedViewRootTreeNodeModel) asource.NamedViewElement.ParentId = (int)atarget.Identifier;
            else asource.NamedViewElement.ParentId = atarget.NamedViewElement.Id;
        }

        protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
        {
            return GetNodeModelPath(((NamedViewTreeNodeModelBase)anodeModel).Parent);
        }


        /// <summary>
        /// Removal is checked again here. When refused, nothing is deleted and false is returned.
        /// </summary>
        protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
        {
            if (AllowRemove(anodeModel))
            {

                NamedViewTreeNodeModelBase anamedviewnodemodel = (NamedViewTreeNodeModelBase)anodeModel;
                // Deletion uses the node's own element manager, including for every descendant of
                // a folder.
                DeleteNamedViews(anamedviewnodemodel, anamedviewnodemodel.NamedViewElementManager);

				if(!TestUnitPermission.IsTestUnitRunning())
				{
                    if (ProjectEventChannel != null)
                    {
                        ((ProjectBase)((ProjectManagerBase)ProjectEventChannel).CurrentProject).MakeDirty();
                        m_boolIsDirty = ((ProjectBase)((ProjectManagerBase)ProjectEventChannel).CurrentProject).IsDirty;
                    }
				}
                return true;
            }
            else return false;
        }



        protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
        {
        }



        /// <summary>
        /// Every label is accepted, since ValidateLabel always returns true. Outside tests the
        /// project is marked dirty and the flag is copied from it.
        /// </summary>
        protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
        {
            ((NamedViewTreeNodeModelBase)anodeModel).Label = alabel;

			if( !TestUnitPermission.IsTestUnitRunning() )
			{
				if(ProjectEventChannel != null)
				{
					((ProjectBase)((ProjectManagerBase)ProjectEventChannel).CurrentProject).MakeDirty();
					m_boolIsDirty = ((ProjectBase)((ProjectManagerBase)ProjectEventChannel).CurrentProject).IsDirty;
				}
			}

            return true;
        }



        /// <summary>
        /// No label is rejected and aerror is never set.
        /// </summary>
        protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
        {
            return true;
        }
        #endregion

        #region Private Method(s)

        /// <summary>
        /// Deletes depth first: a folder's children go before the folder itself. For folder F
        /// holding view V and folder G with view W, the order is V, W, G, F.
        /// </summary>
        private void DeleteNamedViews(NamedViewTreeNodeModelBase anodeNamedView, NamedViewsElementManager amanager)
        {
            if (anodeNamedView.Type == (int)NamedViewNodeType.Folder)
            {
                ITreeNodeModel[] theModels = anodeNamedView.GetChildTreeNodeModels();
                foreach (ITreeNodeModel adcmodel in theModels)
                {
                    DeleteNamedViews((NamedViewTreeNodeModelBase)adcmodel, amanager);
                }
                amanager.Delete(anodeNamedView.NamedViewElement.Id);
            }
            else
            {
                amanager.Delete(anodeNamedView.NamedViewElement.Id);
            }
        }

        /// <summary>
        /// Runs from the constructor. The three handlers here are the only way the model learns of
        /// project open, change and close.
        /// </summary>
        private void InitializeEvents()
        {
            if (ProjectEventChannel != null)
            {
				ProjectEventChannel.ProjectOpened += new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
				ProjectEventChannel.ProjectChanged += new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
                ProjectEventChannel.ProjectClosed += new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
            }
        }

        private void DisposeEvents()
        {
            if (ProjectEventChannel != null)
            {
                // Removing a freshly built delegate works because delegates compare equal when
                // their target and method match.
                ProjectEventChannel.ProjectOpened -= new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
                ProjectEventChannel.ProjectChanged -= new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
                ProjectEventChannel.ProjectClosed -= new ProjectEventHandler(ProjectEventChannel_ProjectClosed);

            }
        }

        /// <summary>
        /// With no selection, the view is added at the top level. A root or folder selection
        /// receives the view as a child, and a selected view gets a sibling under its parent.
        /// </summary>
        private void HandleAddNamedView()
        {
            NamedViewTreeNodeModelBase anamednode = (NamedViewTreeNodeModelBase)SelectedNodeModel;
            if (anamednode == null)
            {
                AddElement(null, (int)NamedViewNodeType.View);
                return;
            }
            switch ((NamedViewNodeType)anamednode.Type)
            {
                case NamedViewNodeType.Root :
                case NamedViewNodeType.Folder:
                    AddElement(SelectedNodeModel, (int)NamedViewNodeType.View);
                    break;
                case NamedViewNodeType.View :
                    AddElement(anamednode.Parent, (int)NamedViewNodeType.View);
                    break;
            }
           

       }
        /// <summary>
        /// Same placement rules as HandleAddNamedView, but creates a folder.
        /// </summary>
        private void HandleAddFolder()
        {
            NamedViewTreeNodeModelBase anamednode = (NamedViewTreeNodeModelBase)SelectedNodeModel;
            if (anamednode == null)
            {
                AddElement(null, (int)NamedViewNodeType.Folder);
                return;
            }
            switch ((NamedViewNodeType)anamednode.Type)
            {
                case NamedViewNodeType.Root :
                case NamedViewNodeType.Folder :
                    AddElement(SelectedNodeModel, (int)NamedViewNodeType.Folder);
                    break;
                case NamedViewNodeType.View:
                    AddElement(anamednode.Parent, (int)NamedViewNodeType.Folder);
                    break;
            }
        }


        /// <summary>
        /// The type and label count only on the first call. Later calls return the same cached
        /// root, built with identifier 0 and bound to the manager current at that time.
        /// </summary>
        private NamedViewRootTreeNodeModel GetNodeModel(int atype)
        {
            if (arootNodeModel == null)
                arootNodeModel = new NamedViewRootTreeNodeModel(ProjectNamedViewManager, (NamedViewNodeType)atype, 0, null,new NamedViewElement().Label);

            return arootNodeModel;
        }

        /// <summary>
        /// Walks the manager's flat element list, so every element's Expanded is set regardless of
        /// depth. The root is then taken from alistRootNodes[0], which must already be filled.
        /// </summary>
        private void SetExpanded(NamedViewsElementManager amanager, bool aexpanded)
        {
            IList alistNodes = amanager.Elements();

            for (int i = 0; i < alistNodes.Count; i++)
            {
                ((NamedViewElement)alistNodes[i]).Expanded = aexpanded;
            }
            ((NamedViewRootTreeNodeModel)alistRootNodes[0]).Expanded = aexpanded;
            
        }
        #endregion

        #region Private Propert(y)(ies)

        /// <summary>
        /// Null until a manager is passed to the constructor or a domain project opens or changes.
        /// </summary>
        private NamedViewsElementManager ProjectNamedViewManager
        {
            get { return m_managerNamedViewProject; }
        }

		private IProjectEventChannel ProjectEventChannel
		{
			get { return m_eventChannelProject; }
		}

        #endregion

        #region Event Handlers

		/// <summary>
		/// Reacts only when the event's project is the current one, is open, and is a
		/// DomainProjectBase. It then takes that project's named-view manager and expanded-state
		/// manager.
		/// </summary>
		private void ProjectEventChannel_ProjectOpened(
			object aobject, 
			ProjectEventArgs apea)
        {
			if(apea.Project!=null)
			{
				if(apea.Project == apea.Project.ProjectManager.CurrentProject)
				{
					if(apea.Project.IsOpen)
					{
                        if (apea.Project is DomainProjectBase)
                        {
                            NamedViewTreeNodeModelBase.IsOpen = apea.Project.IsOpen;
                            DomainProjectBase aproject = (DomainProjectBase)apea.Project;
                            m_managerNamedViewProject = aproject.ProjectNamedViewManager;
                            m_treeExpandedStateManager = ((DomainProjectBase)apea.Project).NamedViewTreeExpandedState;
                            // A Reset with an empty node path makes the tree rebuild from the top.
                            OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
                        }
					}
				}
			}
        }

		/// <summary>
		/// The manager is swapped only for an open domain project. The IsOpen flag and the reset
		/// apply to any change of the current project.
		/// </summary>
		private void ProjectEventChannel_ProjectChanged(
			object aobject, 
			ProjectEventArgs apea)
        {
            if (apea.Project != null)
            {
                if (apea.Project == apea.Project.ProjectManager.CurrentProject)
                {
                    if ((apea.Project is DomainProjectBase) && apea.Project.IsOpen)
                    {
                        DomainProjectBase aproject = (DomainProjectBase)apea.Project;
                        m_managerNamedViewProject = aproject.ProjectNamedViewManager;
                    }
					NamedViewTreeNodeModelBase.IsOpen = apea.Project.IsOpen;
					OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
				}
            }
        }

		/// <summary>
		/// A project that is no longer open returns early unless it is the current one. For the
		/// current one, the manager's elements are cleared.
		/// </summary>
		private void ProjectEventChannel_ProjectClosed(
			object aobject, 
			ProjectEventArgs apea)
		{
			if(apea.Project!=null)
			{
                if (!apea.Project.IsOpen)
                {
                    if (apea.Project != apea.Project.ProjectManager.CurrentProject) return;
                    if (m_managerNamedViewProject != null)
                    {
                        m_managerNamedViewProject.Clear();
                    }
			    
                }
			}
            // The flag follows the closing project's IsOpen, so GetRootTreeNodeModels returns no
            // root once it is false.
            NamedViewTreeNodeModelBase.IsOpen = apea.Project.IsOpen;
			OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
        }
        #endregion
    }
}
