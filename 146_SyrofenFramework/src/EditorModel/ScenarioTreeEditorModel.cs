/*
 * Presents a project's scenarios as a tree for the editor framework. Tree nodes carry scenario
 * IDs. Labels, children, parents and paths are read from the current tree manager, and expanded
 * state is kept in a separate per-project store. Adds, removes and label edits are run as undoable
 * actions through the current project's undo manager, with the DoingAction flag raised around each
 * one. Scenario, project and modeling-element event channels are subscribed to in the constructor
 * and unsubscribed in Dispose. Project open, change and close events swap the tree manager,
 * expanded-state store and project, then ask views to reset.
 */
using System;
using System.Collections;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using EditorModelElementType = Syrofen.Framework.EditorModel.TreeNodeType;
namespace Syrofen.Framework.EditorModel
{
    public class ScenarioTreeEditorModel: TreeEditorModelBase
    {
        /// <summary>
        /// Raised only while this model runs one of its own undoable actions. HandleElementsChanged
        /// then skips its redundant tree notifications.
        /// </summary>
        private bool m_doingAction = false;
        /// <summary>
        /// Starts as the constructor argument. Project open and change events replace it with the
        /// project's scenario manager, and project close sets it to null. Most members return early
        /// or a neutral value when it is null.
        /// </summary>
        private ITreeElementManager m_treeManager;
        private TreeExpandedStateManager m_treeExpandedStateManager;
        /// <summary>
        /// Stays null until a project is opened or changed. HandleElementsChanged ignores every
        /// event while it is null, and ProjectSize would throw.
        /// </summary>
        private IDomainProject m_project;
        private IScenarioEventChannel m_scenarioeventchannel;
        private IProjectEventChannel m_projecteventchannel;
        private ModelingElementEventChannel m_modelingeventchannel;
        private IDomainApplicationModel m_appmodel;
        private IFeatureTransactionManager m_featureTransactionManager;
        private bool m_boolSupportsScenarioWizard;
        /// <summary>
        /// Appended to the add menu only when the scenario wizard is supported. It must be set
        /// before CommandItemForAdd runs in that mode.
        /// </summary>
        private CommandItemCollection m_newCustomAddCommands;

        //Do we need this?
        private const int BaseParentID = 0;

        #region Constructors
        public ScenarioTreeEditorModel(ITreeElementManager atreeManager,
                                      IMessageHandler aimh,
                                      IScenarioEventChannel scenarioeventchannel,
                                      IProjectEventChannel projecteventchannel,
                                      ModelingElementEventChannel modelingeventchannel,
                                      IDomainApplicationModel appmodel,
                                      IFeatureTransactionManager featureTransactionManager)
                                    : this(atreeManager, aimh, scenarioeventchannel, projecteventchannel, modelingeventchannel, appmodel, featureTransactionManager, false) { }
        /// <summary>
        /// The fields are assigned before the subscriptions below, because the channel properties
        /// read those fields. Models that are also IPropertyGridEditorModel never listen to element
        /// changes, and Dispose applies the same check when unsubscribing.
        /// </summary>
        public ScenarioTreeEditorModel(ITreeElementManager atreeManager,
                                       IMessageHandler aimh,
                                       IScenarioEventChannel scenarioeventchannel,
                                       IProjectEventChannel projecteventchannel,
                                       ModelingElementEventChannel modelingeventchannel,
                                       IDomainApplicationModel appmodel,
                                       IFeatureTransactionManager featureTransactionManager,
                                       bool supportsScenarioWizard)
            : base(aimh)
        {
            m_treeManager = atreeManager;
            m_scenarioeventchannel = scenarioeventchannel;
            m_projecteventchannel = projecteventchannel;
            m_modelingeventchannel = modelingeventchannel;
            m_appmodel = appmodel;
            m_featureTransactionManager = featureTransactionManager;
            m_boolSupportsScenarioWizard = supportsScenarioWizard;

            if (!(this is IPropertyGridEditorModel))
            {
                ModelingElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(HandleElementsChanged);
            }
            // ScenarioEventChannel casts the stored interface to the concrete ScenarioEventChannel
            // class, so any other implementation throws InvalidCastException here.
            ScenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);

            ProjectEventChannel.ProjectOpened += new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
            ProjectEventChannel.ProjectChanged += new ProjectEventHandler(projecteventchannel_ProjectChanged);
            ProjectEventChannel.ProjectClosed += new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
        }
        #endregion

        #region ScenarioTreeEditorModel Implementation
        public override bool SupportsDragDrop
        {
            get
            {
                return false;
            }
        }

        public override bool AllowDrop(Syrofen.Framework.Adapting.ITreeNodeModel asourceNodemodel, Syrofen.Framework.Adapting.ITreeNodeModel atargetNodeModel)
        {
            return false;
        }

        public override bool SupportsCheckBoxes
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// A null value means SetAllowStatus was never called, and AllowNew then defaults to true.
        /// The same convention holds for the other nullable allow flags.
        /// </summary>
        private bool? m_allowNew;
        public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
        {
            return m_allowNew == null || m_allowNew.Value;
        }

        private bool? m_allowRemove;
        /// <summary>
        /// After SetAllowStatus, the stored flag wins. Otherwise removal is allowed while more than
        /// one base scenario exists, or when the node has a parent. For example, with a single base
        /// scenario, that base cannot be removed but its children can.
        /// </summary>
        public override bool AllowRemove(ITreeNodeModel anodeModel)
        {
            if (TreeManager == null)
            {
                return false;
            }
            if (m_allowRemove != null) { return m_allowRemove.Value; }
            ModelingElementCollection scenarios = TreeManager.BaseElements();
            if (scenarios.Count - 1 > 0)
            {
                return true;
            }
            return GetParentID((int)anodeModel.Identifier) != BaseParentID;
        }
        private bool? m_allowLabelEdit;
        public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
        {
            return m_allowLabelEdit == null || m_allowLabelEdit.Value;
        }

        private bool? m_allowEdit;
        public override bool AllowEdit(ITreeNodeModel anodeModel)
        {
            return m_allowEdit == null || m_allowEdit.Value;
        }

        public ITreeNodeModel[] GetNodeModelPathFor(int aid) { return GetNodeModelPath(aid); }

        /// <summary>
        /// Fixes all four permissions. From then on, AllowRemove no longer checks the scenario
        /// count or the node's parent.
        /// </summary>
        public void SetAllowStatus(bool allowNew, bool allowRemove, bool allowLabelEdit, bool allowEdit)
        {
            m_allowNew = allowNew;
            m_allowRemove = allowRemove;
            m_allowLabelEdit = allowLabelEdit;
            m_allowEdit = allowEdit;
        }

        #region Public Methods

        /// <summary>
        /// Assumes the tree manager also implements IScenarioManager. The cast throws if it does
        /// not, and returns null when no project is loaded.
        /// </summary>
        public IScenarioManager ScenarioManager
        {
            get
            {
                return (IScenarioManager)TreeManager;
            }
        }

        public TreeExpandedStateManager TreeExpandedStateManager
        {
            get
            {
                return m_treeExpandedStateManager;
            }
            set
            {
                m_treeExpandedStateManager = value;
            }
        }

        public ProjectSize ProjectSize
        {
            get
            {
                return m_project.ProjectSize;
            }
        }

        public CommandItemCollection NewCustomAddCommands
        {
            get { return m_newCustomAddCommands; }
            set { m_newCustomAddCommands = value; }
        }


        /// <summary>
        /// Recursively expands all tree nodes from the current tree nodes.
        /// </summary>
        /// <seealso cref="CollapseAll"/>
        public virtual void ExpandAll()
        {
            // Each root is expanded recursively through SetExpanded, which writes to the
            // expanded-state store. A single Reset notification follows, so views redraw once
            // rather than per node. With no roots, nothing is raised.
            ITreeNodeModel[] rootNodeModels = GetRootTreeNodeModels();
            if (rootNodeModels != null && rootNodeModels.Length > 0)
            {
                for (int i = 0; i < rootNodeModels.Length; ++i)
                {
                    ExpandAll(rootNodeModels[i]);
                }

                OnTreeNodeChanged(new ITreeNodeModel[] { }, TreeNodeChangedType.Reset);
            }
        }

        /// <summary>
        /// Recursively collapses all tree nodes from the current tree nodes.
        /// </summary>
        /// <seealso cref="ExpandAll"/>
        public virtual void CollapseAll()
        {
            // Mirrors ExpandAll: each node is marked collapsed depth-first, then one Reset is
            // sent.
            ITreeNodeModel[] rootNodeModels = GetRootTreeNodeModels();
            if (rootNodeModels != null && rootNodeModels.Length > 0)
            {
                for (int i = 0; i < rootNodeModels.Length; ++i)
                {
                    CollapseAll(rootNodeModels[i]);
                }

                OnTreeNodeChanged(new ITreeNodeModel[] { }, TreeNodeChangedType.Reset);
            }
        }

        /// <summary>
        /// Only records the state in the per-project store and raises no notification. Without a
        /// store the call is silently ignored.
        /// </summary>
        public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
        {
            if (TreeManager == null)
            {
                return;
            }
            if (TreeExpandedStateManager != null)
                TreeExpandedStateManager.SetExpanded((int)anodeModel.Identifier, aboolexpanded);

        }

        public override string GetLabel(ITreeNodeModel anodeModel)
        {
            string label = String.Empty;
            // Scenarios that no longer exist get an empty label instead of throwing.
            if (TreeManager.Exists((int)anodeModel.Identifier))
                label = TreeManager.Element((int)anodeModel.Identifier).Label;

            return label;
        }

        public override bool GetHasChildren(ITreeNodeModel anodeModel)
        {
            return (TreeManager.ChildrenOfElement((int)anodeModel.Identifier).Count > 0); ;
        }

        public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
        {
            // Reads the per-project store directly, so it needs a loaded project. The store is
            // null before a project opens and after it closes.
            return TreeExpandedStateManager.GetExpanded((int)anodeModel.Identifier);
        }

        public override bool GetChecked(ITreeNodeModel anodeModel)
        {
            return false;
        }

        public override int GetIndexOfImage(ITreeNodeModel anodeModel)
        {

            // Image index 1 marks the node of the active scenario, and every other node gets index
            // 0.
            if ((anodeModel != null && TreeManager != null) && ((int)anodeModel.Identifier == ScenarioManager.ActiveScenarioID))
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// Public setter/rebind for a pre-existing node's image.
        /// </summary>
        /// <param name="id">The id to be set.</param>
        public void SetIndexOfImage(int id)
        {
            // Sends ImageChanged with the full path from root to the node, so views can locate it,
            // for example after the active scenario changes.
            OnTreeNodeChanged(GetNodeModelPath(id), TreeNodeChangedType.ImageChanged);
        }

        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {

            // The first two entries add a base scenario (parent null) or a child of the selected
            // node. Wizard commands follow after an item labelled "-".
            ICompositeCommandItem aCompCommandItem
              = new CompositeCommandItem(TextManager.Current["hfe.menu.CompositeCommandItemCommandItemForAddNew"]);

            aCompCommandItem.CommandItems.Add(new CommandItem(TextManager.Current["basescenario"], new SimpleCommand(AddBaseScenario)));
            aCompCommandItem.CommandItems.Add(new CommandItem(TextManager.Current["childscenario"], new SimpleCommand(AddScenario)));

            if (SupportsScenarioWizard)
            {
                aCompCommandItem.CommandItems.Add(new CommandItem("-"));
                for (int i = 0; i < NewCustomAddCommands.Count; i++)
                {
                    aCompCommandItem.CommandItems.Add(NewCustomAddCommands[i]);
                }
            }
            return aCompCommandItem;
        }

        public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
        {
            return GetNodeModelPath((int)anodeModel.Identifier);
        }

        /// <summary>
        /// With no project loaded, views get an empty root list rather than null.
        /// </summary>
        public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
            if (TreeManager != null)
                return NewRootTreeNodeModels(TreeManager.BaseElements());
            else
                return new ITreeNodeModel[0];
        }

        public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
        {
            return NewTreeNodeModels(TreeManager.ChildrenOfElement((int)aparentNodeModel.Identifier));
        }
        protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
        {
            // For a base scenario, the parent ID is BaseParentID, and GetNodeModelPath then
            // returns an empty path.
            return GetNodeModelPath(GetParentID((int)anodeModel.Identifier));
        }

        /// <summary>
        /// Each handler is removed with a new delegate instance. This works because delegate
        /// equality compares target and method. The property-grid check matches the constructor, so
        /// only subscribed handlers are removed.
        /// </summary>
        public override void Dispose()
        {
            if (ScenarioEventChannel != null)
                ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);

            if (ProjectEventChannel != null)
            {
                ProjectEventChannel.ProjectOpened -= new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
                ProjectEventChannel.ProjectChanged -= new ProjectEventHandler(projecteventchannel_ProjectChanged);
                ProjectEventChannel.ProjectClosed -= new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
            }

            if (ModelingElementEventChannel != null)
            {
                if (!(this is IPropertyGridEditorModel))
                    ModelingElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler(HandleElementsChanged);
            }

            m_treeExpandedStateManager = null;
            m_scenarioeventchannel = null;
            m_modelingeventchannel = null;
            m_projecteventchannel = null;

            base.Dispose();
        }

        /// <summary>
        /// Searches depth-first from the roots, or from the given parent, and sets
        /// SelectedNodeModel on the first node whose ID matches.
        /// </summary>
        public bool SelectNodeWithID(ITreeNodeModel parent, int id)
        {
            if (parent == null)
            {
                ITreeNodeModel[] tns = GetRootTreeNodeModels();
                for (int i = 0; i < tns.Length; i++)
                {
                    if (SelectNodeWithID(tns[i], id))
                        break;
                }
            }
            else
            {
                if ((int)parent.Identifier == id)
                {
                    SelectedNodeModel = parent;
                    return true;
                }
                else
                {
                    ITreeNodeModel[] tns = GetChildTreeNodeModels(parent);
                    for (int i = 0; i < tns.Length; i++)
                    {
                        if (SelectNodeWithID(tns[i], id))
                            break;
                    }
                }
            }
            return false;
        }
        #endregion

        #region Protected Methods
        protected IFeatureTransactionManager FeatureTransactionManager
        {
            get { return m_featureTransactionManager; }
        }

        protected ITreeElementManager TreeManager
        {
            get
            {
                return m_treeManager;
            }
        }

        /// <summary>
        /// Resolved on every access from the application's current project, so actions always go
        /// onto that project's undo stack.
        /// </summary>
        protected IUndoableActionManager UndoManager
        {
            get { return m_appmodel.ProjectManager.CurrentProject.UndoManager; }
        }

        protected bool SupportsScenarioWizard
        {
            get
            {
                return m_boolSupportsScenarioWizard;
            }
        }

        /// <summary>
        /// Returns the element with the specified <paramref name="aid"/>.
        /// </summary>
        /// <param name="aid">The <see cref="IModelingElement.Id"/> of the element to get.</param>
        /// <returns>The element with the specified <paramref name="aid"/> or <see langword="null"/> if no such element exists.</returns>
        protected ITreeElement ElementAt(int aid)
        {
            if (TreeManager.Exists(aid))
                return (ITreeElement)TreeManager.Element(aid);
            else
                return null;
        }

        /// <summary>
        /// Returns the identifier of the parent of the element with the specified <paramref name="achildId"/>.
        /// </summary>
        /// <param name="achildId">The <see cref="IModelingElement.Id"/> of the element whose parent's <see cref="IModelingElement.Id"/> to return.</param>
        /// <returns>The <see cref="IModelingElement.Id"/> of the parent of the element with the specified <paramref name="achildId"/>, or <see cref="BaseParentID"/> if there is no such parent.</returns>
        protected int GetParentID(int achildId)
        {
            // ID -1 is the active-scenario pseudo node, which is treated as top level.
            if (achildId == -1) return BaseParentID;
            // A missing element also maps to BaseParentID, so path building ends there instead of
            // failing.
            if (ElementAt(achildId) != null)
                return ElementAt(achildId).ParentID;
            else
                return BaseParentID;
        }

        protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
        {
            // A null parent gives parent ID BaseParentID (0), which adds a new base scenario.
            int aparentId = (aparentNodeModel == null) ? BaseParentID : (int)aparentNodeModel.Identifier;
            // The default label is built from a text resource with the current element count
            // formatted in the invariant culture. For example, with 3 scenarios the count argument
            // is "3".
            UndoableScenarioElementAddAction addAction = new UndoableScenarioElementAddAction(2,
                                                                                              TreeManager,
                                                                                              ModelingElementEventChannel,
                                                                                              (IDomainProject)m_appmodel.ProjectManager.CurrentProject,
                                                                                              ScenarioEventChannel,
                                                                                              TextManager.Current["hfe.ScenarioTreeEditorModelAddElementBasicNextScenarioNameWithId", TreeManager.Count.ToString(CultureInfo.InvariantCulture)],
                                                                                              aparentId);

            // The flag suppresses the Reset that HandleElementsChanged would raise for this add.
            // The finally block clears it even if the action throws, so later external changes are
            // still shown.
            DoingAction = true;
            try
            {
                addAction.DoAction(UndoManager);

            }
            finally
            {
                DoingAction = false;
            }
            // The new element is looked up by the ID the action recorded, and a node model is
            // returned for it.
            return NewTreeNodeModel(TreeManager.Element(addAction.ElementId), atype);

        }

        protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
        {
            // Rechecks the removal rules, so callers get false and no undo entry when removal is
            // not allowed.
            if (AllowRemove(anodeModel))
            {
                UndoableScenarioElementRemoveAction aremoveAction = new UndoableScenarioElementRemoveAction(2,
                                                                                                 TreeManager,
                                                                                                 ModelingElementEventChannel,
                                                                                                 (IDomainProject)m_appmodel.ProjectManager.CurrentProject,
                                                                                                 ScenarioEventChannel,
                                                                                                 (int)anodeModel.Identifier);

                // This is the same suppression pattern as in AddElementBasic. The ElementsRemoved
                // handler still collapses the node's stored state while the flag is set.
                DoingAction = true;
                try
                {
                    aremoveAction.DoAction(UndoManager);
                }
                finally
                {
                    DoingAction = false;
                }

                return true;
            }
            else
                return false;
        }

        protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
        {
            return;
        }

        protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
        {
            // Only null or empty labels are rejected. The error text is left untouched.
            if (alabel != null && alabel.Length > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Routed through an undoable action so the rename can be undone. The action's result is
        /// not checked, and true is always returned.
        /// </summary>
        protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
        {
            UndoableScenarioModifyLabelAction alabelmodifyaction = new UndoableScenarioModifyLabelAction(2,
                                                                                                       m_treeManager,
                                                                                                       (int)anodeModel.Identifier,
                                                                                                       alabel,
                                                                                                       ModelingElementEventChannel,
                                                                                                       (IDomainProject)m_appmodel.ProjectManager.CurrentProject,
                                                                                                       ScenarioEventChannel);
            DoingAction = true;
            try
            {
                alabelmodifyaction.DoAction(UndoManager);
            }
            finally
            {
                DoingAction = false;
            }

            return true;
        }

        protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
        {
            return;
        }

        /// <summary>
        /// The cast requires ChangedProjectEventArgs. A change with no previous project is ignored,
        /// because the open handler covers that case. A closed or null new project leaves the
        /// current state as it is.
        /// </summary>
        protected void ChangeProject(ProjectEventArgs apea)
        {
            if (((ChangedProjectEventArgs)apea).OldProject == null)
            {
                return;
            }
            if (apea.Project != null && apea.Project.IsOpen)
            {
                m_project = apea.Project as IDomainProject;
                m_treeManager = m_project.ScenarioManager;
                m_treeExpandedStateManager = ((DomainProjectBase)apea.Project).ScenarioTreeExpandedState;
                OnTreeNodeChanged(new ITreeNodeModel[] { }, TreeNodeChangedType.Reset);
            }
        }
        #endregion

        #region Private Methods
        private ModelingElementEventChannel ModelingElementEventChannel
        {
            get
            {
                return m_modelingeventchannel;
            }
        }

        private ScenarioEventChannel ScenarioEventChannel
        {
            get
            {
                return (ScenarioEventChannel)m_scenarioeventchannel;
            }
        }

        private IProjectEventChannel ProjectEventChannel
        {
            get
            {
                return m_projecteventchannel;
            }
        }

        private bool DoingAction
        {
            get
            {
                return m_doingAction;
            }
            set
            {
                m_doingAction = value;
            }
        }
        private void ExpandAll(ITreeNodeModel node)
        {
            SetExpanded(node, true);
            ITreeNodeModel[] childNodeModels = GetChildTreeNodeModels(node);
            if (childNodeModels != null && childNodeModels.Length > 0)
            {
                for (int i = 0; i < childNodeModels.Length; ++i)
                    ExpandAll(childNodeModels[i]);
            }
        }

        private void CollapseAll(ITreeNodeModel node)
        {
            SetExpanded(node, false);
            ITreeNodeModel[] childNodeModels = GetChildTreeNodeModels(node);
            if (childNodeModels != null && childNodeModels.Length > 0)
            {
                for (int i = 0; i < childNodeModels.Length; ++i)
                    CollapseAll(childNodeModels[i]);
            }
        }

        /// <summary>
        /// Reacts only to events for this model's own project and to element type ID 2, the same
        /// type ID the scenario actions here are created with. Only the first ID of a batch is
        /// used.
        /// </summary>
        protected virtual void HandleElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            if (m_project == null)
                return;

            if (e.Project != m_project)
                return;

            if (e.ElementTypeID != 2)
                return;

            if (e.ElementIds.Count == 0)
                return;

            int elementId = e.ElementIds[0];

            switch (e.ElementChangeType)
            {
                case ElementChangeType.ElementsModified:
                    // A modification refreshes just that scenario's path, unless this model caused
                    // the change.
                    if (!DoingAction)
                    {
                        OnTreeNodeChanged(GetNodeModelPath(new ScenarioTreeNodeModel((int)EditorModelElementType.Scenario, elementId)), TreeNodeChangedType.All);
                    }
                    break;
                case ElementChangeType.ElementsAdded:
                case ElementChangeType.ElementsRestored:
                    // Added or restored scenarios are stored as expanded even during this model's
                    // own actions, so the new node shows open once views rebuild.
                    TreeExpandedStateManager.SetExpanded(elementId, true);

                    if (!DoingAction)
                        OnTreeNodeChanged(new ITreeNodeModel[] { }, TreeNodeChangedType.Reset);
                    break;
                case ElementChangeType.ElementsRemoved:
                    TreeExpandedStateManager.SetExpanded(elementId, false);

                    if (!DoingAction)
                        OnTreeNodeChanged(new ITreeNodeModel[] { }, TreeNodeChangedType.Reset);
                    break;
                case ElementChangeType.ElementsReset:
                    if (!DoingAction)
                        OnTreeNodeChanged(new ITreeNodeModel[] { }, TreeNodeChangedType.Reset);
                    break;
            }
        }

        protected ITreeNodeModel NewTreeNodeModel(object atreeElement, int atype)
        {
            return new ScenarioTreeNodeModel(atype, ((ITreeElement)atreeElement).Id);
        }

        /// <summary>
        /// Walks parent links from the given ID up to BaseParentID, inserting each node at the
        /// front, so the result runs from root to node. For example, scenario 7 under 3 under 0
        /// gives [3, 7]. ID -1 adds the active-scenario pseudo node and stops.
        /// </summary>
        protected virtual ITreeNodeModel[] GetNodeModelPath(int aid)
        {
            ArrayList arPath = new ArrayList(ScenarioManager.Count);
            int parentId = aid;
            while (parentId != BaseParentID)
            {
                if (parentId == -1)
                {
                    arPath.Insert(0, NewActiveScenarioTreeNodeModel());
                    parentId = BaseParentID;
                }
                else
                {
                    arPath.Insert(0, NewTreeNodeModel(ScenarioManager.Element(parentId), (int)EditorModelElementType.Scenario));
                    parentId = GetParentID(parentId);
                }
            }

            return (ITreeNodeModel[])arPath.ToArray(typeof(ITreeNodeModel));
        }

        protected int GetTreeNodeModelType(ITreeNodeModel anodemodel)
        {
            return (int)EditorModelElementType.Scenario;
        }

        protected ITreeNodeModel NewActiveScenarioTreeNodeModel()
        {
            int treeNodeModelType = (int)EditorModelElementType.Scenario;
            // Uses the fixed ID -1 that GetParentID and GetNodeModelPath recognize.
            return new ActiveScenarioTreeNodeModel(treeNodeModelType, -1);
        }

        protected virtual ITreeNodeModel[] NewRootTreeNodeModels(ModelingElementCollection atreeElements)
        {
            return NewTreeNodeModels(atreeElements);
        }

        /// <summary>
        /// Elements the manager no longer reports as existing are skipped, so the array can be
        /// shorter than the collection.
        /// </summary>
        protected ITreeNodeModel[] NewTreeNodeModels(ModelingElementCollection atreeElements)
        {
            ArrayList arRootNodeModels = new ArrayList();
            for (int i = 0; i < atreeElements.Count; i++)
            {
                if (ElementAt(atreeElements[i].Id) != null)
                    arRootNodeModels.Add(NewTreeNodeModel(atreeElements[i], (int)EditorModelElementType.Scenario));
            }
            return (ITreeNodeModel[])arRootNodeModels.ToArray(typeof(ITreeNodeModel));
        }

        private void AddBaseScenario()
        {
            AddElement(null, (int)EditorModelElementType.Scenario);
        }

        private void AddScenario()
        {
            AddElement(this.SelectedNodeModel, (int)EditorModelElementType.Scenario);
        }

        /// <summary>
        /// Makes the selected node the current scenario through an undoable action, using the
        /// feature transaction manager. A node must be selected.
        /// </summary>
        private void SetScenarioAsCurrent()
        {
            UndoableScenarioMakeCurrentAction amakeCurrentAction = new UndoableScenarioMakeCurrentAction((IDomainProject)m_appmodel.ProjectManager.CurrentProject,
                                                                                                         ScenarioEventChannel,
                                                                                                         ScenarioManager,
                                                                                                         (int)SelectedNodeModel.Identifier,
                                                                                                         FeatureTransactionManager);

            amakeCurrentAction.DoAction(UndoManager);
        }
        #endregion
        #endregion

        #region ScenarioTreeEditorModel
        #region Literal Resource Manger
        #endregion
        #endregion

        #region ITaskModel Implementation
        /// <summary>
        /// Edits are applied right away through undoable actions, so there is nothing pending:
        /// Commit reports no errors and IsDirty stays false.
        /// </summary>
        public override int Commit()
        {
            return (int)ModelResult.NoErrors;
        }

        /// <summary>
        /// Indicates whether the current editor model has been dirtied and needs to be committed.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region IEditorModel Implementation
        /// <summary>
        /// Gets the textual label of the editor model.
        /// </summary>
        public override string Label
        {
            get
            {
                return "ScenarioTreeEditorModel";
            }
        }
        #endregion

        #region EventHandlers
        private void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
        {
            // Events that arrive while no project is loaded are dropped.
            if (this.TreeManager == null)
                return;
            switch (e.ScenarioChangeType)
            {
                case ScenarioChangeType.CurrentReset:
                    // On both current-scenario changes, only the affected node's image is
                    // refreshed, through its full path. Unknown IDs are skipped.
                    if (ScenarioManager.Exists(e.ScenarioId))
                        OnTreeNodeChanged(GetNodeModelPath(e.ScenarioId), TreeNodeChangedType.ImageChanged);
                    break;
                case ScenarioChangeType.SetCurrent:
                    if (ScenarioManager.Exists(e.ScenarioId))
                        OnTreeNodeChanged(GetNodeModelPath(e.ScenarioId), TreeNodeChangedType.ImageChanged);
                    break;
                case ScenarioChangeType.HierarchyReset:
                    OnTreeNodeChanged(new ITreeNodeModel[] { }, TreeNodeChangedType.Reset);
                    break;
            }
        }

        private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
        {
            // Opens of any project other than the current one are ignored, so a single model
            // follows only the active project.
            if (apea.Project != apea.Project.ProjectManager.CurrentProject) return;
            m_project = apea.Project as IDomainProject;
            m_treeManager = m_project.ScenarioManager;
            m_treeExpandedStateManager = ((DomainProjectBase)apea.Project).ScenarioTreeExpandedState;
            OnTreeNodeChanged(new ITreeNodeModel[] { }, TreeNodeChangedType.Reset);
            // The model-size feature mark depends on scenario count: more than one scenario counts
            // as multiple, and otherwise as single.
            if (m_treeManager.Count > 1)
                m_project.ProjectManager.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSizeMultipleScenario);
            else
                m_project.ProjectManager.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSizeSingleScenario);
        }

        private void projecteventchannel_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            ChangeProject(apea);
        }

        private void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
        {
            // Clears state when the closing project is null or is the current one. Closes of other
            // projects are ignored.
            if (apea.Project != null && apea.Project != apea.Project.ProjectManager.CurrentProject)
                return;
            m_project = null;
            m_treeManager = null;
            m_treeExpandedStateManager = null;
            OnTreeNodeChanged(new ITreeNodeModel[] { }, TreeNodeChangedType.Reset);
        }

        #endregion
    }
}
