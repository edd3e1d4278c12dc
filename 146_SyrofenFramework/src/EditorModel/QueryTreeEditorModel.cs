using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Model for a tree hierarchy of queries.
    /// </summary>
    public class QueryTreeEditorModel : TreeEditorModelBase
    {
        /// <summary>
        /// Manager for queries stored with the current project. It is replaced on every project
        /// open or change, and it may be null until then.
        /// </summary>
        private QueryElementManager m_managerQueryProject;
        private QueryElementManager m_managerQueryShared;
        private QueryElementManager m_managerQueryPredefined;
        /// <summary>
        /// May be null. When it is null, no project events are handled and edits never mark a
        /// project dirty.
        /// </summary>
        private IProjectEventChannel m_eventChannelProject;
        /// <summary>
        /// Read by GetIndexOfImage on every call, so it must be set before the tree is drawn.
        /// </summary>
        private DomainElementAvailabilityContext m_domainElementAvailabilityContext;
        /// <summary>
        /// Holds the project's dirty state as it was just before the last edit made by this model.
        /// It is not a count of uncommitted tree changes.
        /// </summary>
        private bool m_boolIsDirty;

        
        #region Constants

        /// <summary>
        /// The index of the image which should be used when a domain element is not available.
        /// </summary>
        private const int UnavailableImageIndex = 4;

        #endregion


        /// <summary>
        /// Builds a model with no project event channel. The tree then never resets on project
        /// events, and ResetDirty cannot reach a project.
        /// </summary>
        public QueryTreeEditorModel(IMessageHandler ahandler,
            QueryElementManager amanagerQueryProject,
            QueryElementManager amanagerQueryShared,
            QueryElementManager amanagerQueryPredefined) :
            this(ahandler, null, amanagerQueryProject, amanagerQueryShared, amanagerQueryPredefined)
        {
        }

        /// <summary>
        /// Builds a model with no project manager at first. One is supplied when the channel
        /// reports that a domain project opened or changed.
        /// </summary>
        public QueryTreeEditorModel(IMessageHandler ahandler,
            IProjectEventChannel aeventChannelProject,
            QueryElementManager amanagerQueryShared,
            QueryElementManager amanagerQueryPredefined) :
            this(ahandler, aeventChannelProject, null, amanagerQueryShared, amanagerQueryPredefined)
        {
        }
 

        /// <summary>
        /// The events are subscribed last, so the handlers never run before every field is
        /// assigned.
        /// </summary>
        public QueryTreeEditorModel(IMessageHandler ahandler, IProjectEventChannel aeventChannelProject,
            QueryElementManager amanagerQueryProject,
            QueryElementManager amanagerQueryShared,
            QueryElementManager amanagerQueryPredefined) : base(ahandler)
        {
            m_eventChannelProject      = aeventChannelProject;
            m_managerQueryProject      = amanagerQueryProject;
            m_managerQueryPredefined   = amanagerQueryPredefined;
            m_managerQueryShared       = amanagerQueryShared;

            // Subscribes only when a channel was given. Dispose unsubscribes on the same
            // condition.
            InitializeEvents();
        }


        #region Public methods

        /// <summary>
        /// Expands all model object nodes.
        /// </summary>
        public void ExpandAll()
        {
            // This returns an empty array while no project is open, so nothing is expanded then.
            ITreeNodeModel[] nodeaAll = GetRootTreeNodeModels();

            foreach (ITreeNodeModel node in nodeaAll)
            {
                // Sets Expanded on the whole subtree before the reset below, so the view rebuilds
                // with the new state.
                ExpandNode((QueryTreeNodeModelBase)node);
                // One Reset is sent per root, after its whole subtree has been changed.
                TreeChanged(node, TreeNodeChangedType.Reset);
            }
        }


        /// <summary>
        /// Collapses all model object nodes.
        /// </summary>
        public void CollapseAll()
        {
            // As in ExpandAll, this is empty while no project is open.
            ITreeNodeModel[] nodeaAll = GetRootTreeNodeModels();

            foreach (ITreeNodeModel node in nodeaAll)
            {
                // Clears Expanded on the whole subtree before the reset below.
                CollapseNode((QueryTreeNodeModelBase)node);
                TreeChanged(node, TreeNodeChangedType.Reset);
            }
        }

        /// <summary>
        /// Handles the change of the tree.
        /// </summary>
        /// <param name="anode">Node that changed.</param>
        /// <param name="atypeChange">Type of node change.</param>
        public void TreeChanged(ITreeNodeModel anode, TreeNodeChangedType atypeChange)
        {
            // Converts the node into its path from the root, because the change notification is
            // keyed by that path.
            OnTreeNodeChanged(GetNodeModelPath(anode), atypeChange);
        }


        public override void Dispose()
        {
            // Handlers are removed before the base dispose, so a project event arriving during
            // teardown never reaches this model.
            DisposeEvents();
            base.Dispose();
        }


        /// <summary>
        /// Determines whether or not a source node can be dropped onto a target node.
        /// </summary>
        /// <param name="asourceNodemodel">Node proposed for drop source.</param>
        /// <param name="atargetNodeModel">Node proposed for drop target.</param>
        /// <returns>True if the source node can be dropped on the target node.</returns>
        public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
        {
            // The target node decides. Plain query nodes always refuse, so only folder or root
            // targets can accept a drop.
            return ((QueryTreeNodeModelBase)atargetNodeModel).AllowDrop(asourceNodemodel);
        }


        /// <summary>
        /// Deteremines if it is allowable to edit the tree node model.
        /// </summary>
        /// <param name="anodeModel">Tree node model.</param>
        /// <returns>True if edit is allowed.</returns>
        public override bool AllowEdit(ITreeNodeModel anodeModel)
        {
            return ((QueryTreeNodeModelBase)anodeModel).AllowEdit();
        }


        /// <summary>
        /// Deteremines if it is allowable to plan edit a tree node model label.
        /// </summary>
        /// <param name="anodeModel">Tree node model.</param>
        /// <returns>True if label editing is allowed.</returns>
        public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
        {
            return ((QueryTreeNodeModelBase)anodeModel).AllowLabelEdit();
        }


        /// <summary>
        /// Determines whether or not to allow a new child under a parent node.
        /// </summary>
        /// <param name="aparentNodeModelOrNull">Parent node. Null if creating at the root level.</param>
        /// <returns>Returns true if new node operation is allowed under the parent.</returns>
        public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
        {
            // Roots are fixed to the three groups, so nothing can be created beside them.
            if (aparentNodeModelOrNull == null)
            {
                // No creation at the root level.
                return false;
            }

            // The parent decides, so predefined or non-editable managers refuse.
            return ((QueryTreeNodeModelBase)aparentNodeModelOrNull).AllowNew();
        }


        /// <summary>
        /// Determines if it is allowable to remove the specified tree node model.
        /// </summary>
        /// <param name="anodeModel">Tree node model to consider.</param>
        /// <returns>True if node can be removed; otherwise, false.</returns>
        public override bool AllowRemove(ITreeNodeModel anodeModel)
        {
            return ((QueryTreeNodeModelBase)anodeModel).AllowRemove();
        }


        /// <summary>
        /// Returns create new context menu.
        /// </summary>
        /// <param name="aparentNodeModelOrNull">Node under which the new node will be created. Null for a new node at the root level.</param>
        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
            // The two handlers below act on SelectedNodeModel, not on aparentNodeModelOrNull.
            ICompositeCommandItem command = new CompositeCommandItem(TextManager.Current["QueryAdd"]);
            command.CommandItems.Add(new CommandItem(TextManager.Current["QueryManagerQuery"],
                new SimpleCommand(new CommandDelegate(HandleAddQuery))));
            // A "-" label gives a separator between the query and folder items.
            command.CommandItems.Add(new CommandItem("-"));
            command.CommandItems.Add(new CommandItem(TextManager.Current["QueryManagerFolder"],
                new SimpleCommand(new CommandDelegate(HandleAddFolder))));

            return command;
        }


        /// <summary>
        /// Commits any uncommitted changes.
        /// </summary>
        /// <returns>The number of model objects committed.</returns>
        public override int Commit()
        {
            // Edits go straight into the query element managers, so nothing is ever left to commit
            // here.
            return 0;
        }


        /// <summary>
        /// Determines whether or not the tree node should be checked.
        /// </summary>
        /// <param name="anodeModel">Node to check.</param>
        /// <returns>Returns true if node should be checked; otherwise, false.</returns>
        public override bool GetChecked(ITreeNodeModel anodeModel)
        {
            return false;
        }


        /// <summary>
        /// Determines whether or not the tree node has children.
        /// </summary>
        /// <returns>Returns true if tree node has at least one child; otherwise, false.</returns>
        public override bool GetHasChildren(ITreeNodeModel anodeModel)
        {
            return ((QueryTreeNodeModelBase)anodeModel).GetHasChildren();
        }


        /// <summary>
        /// Returns child nodes from the specified parent node model.
        /// </summary>
        /// <param name="aparentNodeModel">Parent node model.</param>
        public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
        {
            return ((QueryTreeNodeModelBase)aparentNodeModel).GetChildTreeNodeModels();
        }


        /// <summary>
        /// Determines the index of the image to display.
        /// Use node's model object type to choose correct image.
        /// </summary>
        /// <param name="anodeModel">Node to get image for.</param>
        /// <returns>Index of image to display</returns>
        public override int GetIndexOfImage(ITreeNodeModel anodeModel)
        {
            // The cast gives null for nodes that do not implement the interface. Throws if
            // DomainElementAvailabilityContext was never set.
            if (DomainElementAvailabilityContext.IsDomainElementTypeAvailable(anodeModel as IDomainElementTypeIdentifiable))
            {
                return ((QueryTreeNodeModelBase)anodeModel).ImageIndex;
            }
            else
            {
                // Used instead of the node's own image whenever its domain element type is
                // unavailable.
                return UnavailableImageIndex;
            }
        }


        /// <summary>
        /// Determines whether or not tree node should initially be displayed expanded.
        /// </summary>
        /// <param name="anodeModel">Node to check.</param>
        /// <returns>Returns true if node should be initially displayed expanded; otherwise, false.</returns>
        public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
        {
            // Root nodes have no query element, so they always report false here.
            return ((QueryTreeNodeModelBase)anodeModel).Expanded;
        }


        /// <summary>
        /// Gets the label for the specified tree node model.
        /// </summary>
        /// <param name="anodeModel">Node to get label for.</param>
        /// <returns>Returns the label.</returns>
        public override string GetLabel(ITreeNodeModel anodeModel)
        {
            return ((QueryTreeNodeModelBase)anodeModel).Label;
        }



        /// <summary>
        /// Builds the tree node path to the specified node. The path should not contain indexes
        /// for its ancestor nodes.
        /// </summary>
        /// <param name="anodeModel">Tree node model to create path for.</param>
        public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
        {
            ArrayList arraylistPath = new ArrayList(1);
            // Walks the parent links up to the root. Each node is inserted at the front, so the
            // array reads from root to anodeModel.
            for (ITreeNodeModel node = anodeModel; node != null; node = ((QueryTreeNodeModelBase)node).Parent)
            {
                arraylistPath.Insert(0, node);
            }
            return (ITreeNodeModel[])arraylistPath.ToArray(typeof(ITreeNodeModel));
        }


        /// <summary>
        /// Gets the root tree node model from the query file(s).
        /// </summary>
        public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
            // Under test the tree is forced open, so tests need no project open event.
            if(TestUnitPermission.IsTestUnitRunning())
            {
                QueryTreeNodeModelBase.IsOpen = true;   
            }
            else
            {
                if(!QueryTreeNodeModelBase.IsOpen)
                {
                    // While no project is open, the tree shows no roots at all, not three empty
                    // ones.
                    return new ITreeNodeModel[0];
                }
            }

            IList list = new ArrayList(3);

            // Roots are rebuilt on every call with id -1 and no query element. Two calls therefore
            // give different instances, and a root's expanded state is never stored.
            QueryRootTreeNodeModel projectRoot = new QueryRootTreeNodeModel(ProjectQueryManager, QueryNodeType.Root,
                -1, null, TextManager.Current["hfe.QueryTreeEditorModelQueriesProject"]);
            // The order is fixed as project, shared, predefined, and that is the order the roots
            // appear in.
            list.Add(projectRoot);

            QueryRootTreeNodeModel sharedRoot = new QueryRootTreeNodeModel(SharedQueryManager, QueryNodeType.Root,
                -1, null, TextManager.Current["hfe.QueryTreeEditorModelQueriesShared"]);
            list.Add(sharedRoot);

            QueryRootTreeNodeModel sampleRoot = new QueryRootTreeNodeModel(PredefinedQueryManager, QueryNodeType.Root,
                -1, null, TextManager.Current["hfe.QueryTreeEditorModelQueriesPredefined"]);
            list.Add(sampleRoot);

            return (ITreeNodeModel[])(new ArrayList(list)).ToArray(typeof(ITreeNodeModel));
        }


        /// <summary>
        /// Sets whether or not the tree node model should display expanded.
        /// </summary>
        /// <param name="anodeModel">Node model.</param>
        /// <param name="aboolexpanded">False for collapsed; True for expanded.</param>
        public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
        {
            ((QueryTreeNodeModelBase)anodeModel).Expanded = aboolexpanded;
        }


        /// <summary>
        /// Makes project dirty or clean.
        /// </summary>
        public void ResetDirty()
        {
            // Re-applies the state that was stored before the last edit. It does not restore the
            // project's state from before all edits.
            ResetDirty(IsDirty);
        }


        /// <summary>
        /// Makes project dirty or clean.
        /// </summary>
        public void ResetDirty(bool aboolIsDirty)
        {
            // Requires a channel that is a ProjectManagerBase with a current project; otherwise
            // the casts throw.
            if (aboolIsDirty)
            {
                ((ProjectBase)((ProjectManagerBase)ProjectEventChannel).CurrentProject).MakeDirty();
                m_boolIsDirty = true;
            }
            else
            {
                ((ProjectBase)((ProjectManagerBase)ProjectEventChannel).CurrentProject).MakeClean();
                m_boolIsDirty = false;
            }
        }


        /// <summary>
        /// Gets whether or not the tree model adapter contains uncommitted changes.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                return m_boolIsDirty;
            }
        }


        /// <summary>
        /// Gets a text description of the tree model adapter
        /// </summary>
        public override string Label
        {
            get 
            {
                return null;
            }
        }


        /// <summary>
        /// Deteremines if the adapter supports and has enabled tree node checkboxes.
        /// </summary>
        public override bool SupportsCheckBoxes
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// Deteremines if the adapter supports drag and drop of tree nodes.
        /// </summary>
        public override bool SupportsDragDrop
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Gets or sets the context in which a query domain element's availability should be determined.
        /// </summary>
        public DomainElementAvailabilityContext DomainElementAvailabilityContext
        {
            #region Implementation

            private get
            {
                return m_domainElementAvailabilityContext;
            }
            set
            {
                m_domainElementAvailabilityContext = value;
            }

            #endregion
        }
    
        #endregion


        #region Protected methods

        /// <summary>
        /// Invokes the node addition.
        /// The tree view has already placed the label edit control over the new node
        /// at the proper level but will remove it once the label edit is completed.
        /// </summary>
        /// <param name="aparentNodeModel">Tree node model parent.</param>
        /// <param name="atype">Type of child node to add.</param>
        /// <returns>Node added.</returns>
        protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
        {
            ITreeNodeModel node = null;
            QueryTreeNodeModelBase nodeQuery = (QueryTreeNodeModelBase)aparentNodeModel;
            // The parent's manager decides the group, and the new element is added to that same
            // manager.
            QueryElementManagerType type = nodeQuery.QueryElementManager.QueryElementManagerType;

            // Predefined queries are read-only, so adding under them returns null with no change.
            if (type == QueryElementManagerType.Shared ||
                type == QueryElementManagerType.Project)
            {
                // If this stays -1, node stays null, and null is returned after the dirty marking
                // below.
                int intIndex = -1;

                // Initially build an element in the list for any non-root node type.
                if (atype != (int) QueryNodeType.Root)
                {
                    // Returns the index of the new element in the manager, or a negative value on
                    // failure.
                    intIndex = nodeQuery.QueryElementManager.Add();
                }

                // If a creation was successful, add it to the list.
                if (intIndex > -1)
                {
                    // Links the new element to its parent through the parent's Identifier. Root
                    // identifiers come from the -1 passed by GetRootTreeNodeModels.
                    switch ((QueryNodeType) atype)
                    {
                        case QueryNodeType.DomainQuery:
                        case QueryNodeType.DrawingQuery:
                            {
                                // Add the query to the XML list
                                nodeQuery.QueryElementManager.ElementAt(intIndex).ParentId = (int)nodeQuery.Identifier;
                                nodeQuery.QueryElementManager.ElementAt(intIndex).QueryNodeType = (QueryNodeType) atype;
                                node = new QueryTreeNodeModel(nodeQuery.QueryElementManager, (QueryNodeType) atype,
                                    nodeQuery.QueryElementManager.ElementAt(intIndex).Id, nodeQuery,
                                    nodeQuery.QueryElementManager.ElementAt(intIndex));
                                break;
                            }
                        case QueryNodeType.Folder:
                            {
                                nodeQuery.QueryElementManager.ElementAt(intIndex).ParentId = (int)nodeQuery.Identifier;
                                nodeQuery.QueryElementManager.ElementAt(intIndex).QueryNodeType = QueryNodeType.Folder;
                                node = new QueryFolderTreeNodeModel(nodeQuery.QueryElementManager, QueryNodeType.Folder,
                                    nodeQuery.QueryElementManager.ElementAt(intIndex).Id, nodeQuery,
                                    nodeQuery.QueryElementManager.ElementAt(intIndex));
                                break;
                            }
                        default:
                            {
                                // The new element has already been added to the manager at this
                                // point and stays there after the exception.
                                throw new NotSupportedException("Invalid node type.");
                            }
                    }
                }
            }
            else
            {
                return null;
            }

            // Tests cannot click on the new node, so it is selected here instead.
            if (TestUnitPermission.IsTestUnitRunning())
            {
                SelectedNodeModel = node;
            }

            // The project's state before this edit is kept so ResetDirty can restore it, and then
            // the project is marked changed.
            if (!TestUnitPermission.IsTestUnitRunning() && ProjectEventChannel != null)
            {
                m_boolIsDirty = ((ProjectBase)((ProjectManagerBase)ProjectEventChannel).CurrentProject).IsDirty;
                ((ProjectBase)((ProjectManagerBase)ProjectEventChannel).CurrentProject).MakeDirty();
            }

            return node;
        }


        /// <summary>
        /// Drops the source node onto the target node.
        /// </summary>
        /// <param name="asourceNodeModel">Node being dropped.</param>
        /// <param name="atargetNodeModel">Node receiving the drop.</param>
        protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
        {
            ((QueryTreeNodeModelBase)atargetNodeModel).DropElementBasic(asourceNodeModel);
        }


        /// <summary>
        /// Gets the parent node model path for the specified node model.
        /// </summary>
        /// <param name="anodeModel">Node model to get parent path for.</param>
        protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
        {
            // GetNodeModelPath is handed the parent, which is null for a root node.
            return GetNodeModelPath(((QueryTreeNodeModelBase)anodeModel).Parent);
        }


        /// <summary>
        /// Removes the specified model object.
        /// </summary>
        /// <param name="anodeModel">Tree node with model to be removed.</param>
        protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
        {
            // The same check as the UI, repeated so that direct calls cannot delete predefined or
            // read-only queries.
            if (AllowRemove(anodeModel))
            {
                QueryTreeNodeModelBase nodeQuery = (QueryTreeNodeModelBase)anodeModel;
                // Deletes from the node's own manager, and deletes folder contents recursively
                // first.
                DeleteQueries(nodeQuery, nodeQuery.QueryElementManager);

                // The same dirty bookkeeping as AddElementBasic.
                if (!TestUnitPermission.IsTestUnitRunning() && ProjectEventChannel != null)
                {
                    m_boolIsDirty = ((ProjectBase)((ProjectManagerBase)ProjectEventChannel).CurrentProject).IsDirty;
                    ((ProjectBase)((ProjectManagerBase)ProjectEventChannel).CurrentProject).MakeDirty();
                }

                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Sets the check value on the model object associated with specified tree node model.
        /// </summary>
        /// <param name="anodeModel">Tree node model holding model reference to check.</param>
        /// <param name="aboolchecked">True for check on; False for check off.</param>
        protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
        {
            // Checkboxes are not supported, so there is nothing to store.
            return;
        }


        /// <summary>
        /// Sets the label on the model object associated with the specified tree node model.
        /// </summary>
        /// <param name="anodeModel">Tree node model referencing model object to change.</param>
        /// <param name="alabel">New label.</param>
        protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
        {
            ((QueryTreeNodeModelBase)anodeModel).Label = alabel;

            // The same dirty bookkeeping as AddElementBasic. It runs even when the label is
            // unchanged.
            if (!TestUnitPermission.IsTestUnitRunning() && ProjectEventChannel != null)
            {
                m_boolIsDirty = ((ProjectBase)((ProjectManagerBase)ProjectEventChannel).CurrentProject).IsDirty;
                ((ProjectBase)((ProjectManagerBase)ProjectEventChannel).CurrentProject).MakeDirty();
            }

            return true;
        }


        /// <summary>
        /// Validates the new and changed tree node name.
        /// </summary>
        /// <param name="anodeModel">The query tree node model.</param>
        /// <param name="alabel">The name of the new or changed node.</param>
        /// <param name="aerror">Error message.</param>
        /// <returns>False if the name is invalid; otherwise, true.</returns>
        protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
        {
            // Any label is accepted, including duplicates and empty text.
            return true;
        }

        #endregion


        #region Private methods

        /// <summary>
        /// Expands children of the specified node.
        /// </summary>
        /// <param name="anode">Node to start expand expansion from.</param>
        private void ExpandNode(QueryTreeNodeModelBase anode)
        {
            // A node with no query element, such as a root, ignores this setter.
            anode.Expanded = true;

            // Children are read fresh from the manager on each call. They are empty while IsOpen
            // is false.
            if (anode.GetHasChildren())
            {
                ITreeNodeModel[] nodeaChildren = anode.GetChildTreeNodeModels();

                foreach (ITreeNodeModel node in nodeaChildren)
                {
                    ExpandNode((QueryTreeNodeModelBase)node);
                }
            }
        }


        /// <summary>
        /// Collapses children of the specified node.
        /// </summary>
        /// <param name="anode">NOde to start collapse from.</param>
        private void CollapseNode(QueryTreeNodeModelBase anode)
        {
            // The mirror of ExpandNode: clears the flag on the node and its whole subtree.
            anode.Expanded = false;

            if (anode.GetHasChildren())
            {
                ITreeNodeModel[] nodeaChildren = anode.GetChildTreeNodeModels();

                foreach (ITreeNodeModel node in nodeaChildren)
                {
                    CollapseNode((QueryTreeNodeModelBase)node);
                }
            }
        }


        /// <summary>
        /// Removes and deletes the specified query node and children from the specified query manager.
        /// </summary>
        /// <param name="anodeQuery">Query node model holding the query node to delete.</param>
        /// <param name="amanager">Query list manager.</param>
        private void DeleteQueries(QueryTreeNodeModelBase anodeQuery, QueryElementManager amanager)
        {
            // Children are deleted before the folder itself so that no element is left pointing at
            // a deleted parent.
            if (anodeQuery.Type == (int)QueryNodeType.Folder)
            {
                ITreeNodeModel[] nodeaChildren = anodeQuery.GetChildTreeNodeModels();

                foreach (ITreeNodeModel node in nodeaChildren)
                {
                    DeleteQueries((QueryTreeNodeModelBase)node, amanager);
                }

                amanager.Delete(anodeQuery.QueryElement.Id);
            }
            else
            {
                // A root node has no QueryElement, so this line throws for roots.
                amanager.Delete(anodeQuery.QueryElement.Id);
            }
        }


        /// <summary>
        /// Attaches handlers to the project event channel.
        /// </summary>
        private void InitializeEvents()
        {
            if (ProjectEventChannel != null)
            {
                ProjectEventChannel.ProjectOpened += ProjectEventChannel_ProjectOpened;
                ProjectEventChannel.ProjectChanged += ProjectEventChannel_ProjectChanged;
                ProjectEventChannel.ProjectClosed += ProjectEventChannel_ProjectClosed;
            }
        }


        /// <summary>
        /// Gracefully removes handlers attached to project channel.
        /// </summary>
        private void DisposeEvents()
        {
            if (ProjectEventChannel != null)
            {
                ProjectEventChannel.ProjectOpened -= ProjectEventChannel_ProjectOpened;
                ProjectEventChannel.ProjectChanged -= ProjectEventChannel_ProjectChanged;
                ProjectEventChannel.ProjectClosed -= ProjectEventChannel_ProjectClosed;
            }
        }


        /// <summary>
        /// Adds a domain query inside the selected root or folder. When a query is selected, the
        /// new one goes beside it under its parent.
        /// </summary>
        private void HandleAddQuery()
        {
            QueryTreeNodeModelBase qsnSelectedNodeModel = (QueryTreeNodeModelBase)SelectedNodeModel;
            // Other node types, such as DrawingQuery, do nothing here.
            switch ((QueryNodeType)qsnSelectedNodeModel.Type)
            {
                case QueryNodeType.Root:
                case QueryNodeType.Folder:
                    AddElement(SelectedNodeModel, (int)QueryNodeType.DomainQuery);
                    break;
                case QueryNodeType.DomainQuery:
                    // get the folder node
                    AddElement(qsnSelectedNodeModel.Parent, (int)QueryNodeType.DomainQuery);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// The folder version of HandleAddQuery, with the same placement rules.
        /// </summary>
        private void HandleAddFolder()
        {
            QueryTreeNodeModelBase qsnSelectedNodeModel = (QueryTreeNodeModelBase)SelectedNodeModel;
            switch ((QueryNodeType)qsnSelectedNodeModel.Type)
            {
                case QueryNodeType.Root:
                case QueryNodeType.Folder:
                    AddElement(SelectedNodeModel, (int)QueryNodeType.Folder);
                    break;
                case QueryNodeType.DomainQuery:
                    AddElement(qsnSelectedNodeModel.Parent, (int)QueryNodeType.Folder);
                    
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Gets the query element manager for the project.
        /// </summary>
        private QueryElementManager ProjectQueryManager
        {
            get
            {
                return m_managerQueryProject;
            }
        }


        /// <summary>
        /// Gets the query element manager for the shared elements.
        /// </summary>
        private QueryElementManager SharedQueryManager
        {
            get
            {
                return m_managerQueryShared;
            }
        }


        /// <summary>
        /// Gets the query element manager for the predefined elements.
        /// </summary>
        private QueryElementManager PredefinedQueryManager
        {
            get
            {
                return m_managerQueryPredefined;
            }
        }


        /// <summary>
        /// Gets the project event channel.
        /// </summary>
        private IProjectEventChannel ProjectEventChannel
        {
            get
            {
                return m_eventChannelProject;
            }
        }

        #endregion


        #region Private event handlers


        /// <summary>
        /// Project opened event handler.
        /// </summary>
        /// <param name="aobject">Object raising event.</param>
        /// <param name="apea">Event arguments.</param>
        private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
        {
            if (apea.Project != null)
            {
                // Events for projects other than the manager's current one are ignored.
                if (apea.Project != apea.Project.ProjectManager.CurrentProject)
                {
                    return;
                }

                // Only domain projects carry a project query manager. Other projects leave the
                // tree closed and unchanged.
                if (apea.Project.IsOpen && (apea.Project is DomainProjectBase))
                {
                    QueryTreeNodeModelBase.IsOpen = apea.Project.IsOpen;

                    DomainProjectBase active = (DomainProjectBase)apea.Project;
                    m_managerQueryProject = active.ProjectQueryManager;

                    // An empty path resets the whole tree, so the roots are rebuilt with the new
                    // project manager.
                    OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
                }
            }
        }


        /// <summary>
        /// Project changed event handler.
        /// </summary>
        /// <param name="aobject">Object raising event.</param>
        /// <param name="apea">Event arguments.</param>
        private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            if (apea.Project != null)
            {
                if (apea.Project != apea.Project.ProjectManager.CurrentProject)
                {
                    return;
                }

                // The manager is swapped only for open domain projects. The open flag and the
                // reset below apply in every case.
                if ((apea.Project is DomainProjectBase) && apea.Project.IsOpen)
                {
                    DomainProjectBase active = (DomainProjectBase)apea.Project;
                    m_managerQueryProject = active.ProjectQueryManager;
                }

                QueryTreeNodeModelBase.IsOpen = apea.Project.IsOpen;
                OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
            }
        }


        /// <summary>
        /// Project closed event handler.
        /// </summary>
        /// <param name="aobject">Object raising event.</param>
        /// <param name="apea">Event arguments.</param>
        private void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
        {
            // Clears the project manager only when the current project has really closed.
            if (apea.Project != null && !apea.Project.IsOpen)
            {
                if (apea.Project != apea.Project.ProjectManager.CurrentProject)
                {
                    return;
                }

                if (m_managerQueryProject != null)
                {
                    m_managerQueryProject.Clear();
                }
            }

            // The tree is closed and reset even when apea.Project is null.
            QueryTreeNodeModelBase.IsOpen = apea.Project != null && apea.Project.IsOpen;
            OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
        }
        #endregion
    }
}
