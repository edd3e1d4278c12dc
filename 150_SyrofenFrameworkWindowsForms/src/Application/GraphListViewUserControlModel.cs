namespace Syrofen.Framework.Windows.Forms.Application
{
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Windows.Forms.Adapting;
    using Syrofen.Support.User;

    /// <summary>
    /// Model of the graph manager panel (<see cref="Components.GraphListViewUserControl"/>): the
    /// tree of the current project's saved graphs and a list model over the same graph manager.
    /// The tree follows the project itself (it listens to the project event channel).
    /// </summary>
    public class GraphListViewUserControlModel : SyrofenDockingUserControlModel, IMessageHandler
    {
        private readonly ISelectionInteraction m_selectionInteraction;
        private GraphTreeEditorModel m_graphTreeEditorModel;
        private GraphListViewEditorModel m_graphListViewEditorModel;

        public GraphListViewUserControlModel(string astringName, IDomainApplicationModel amodel)
            : this(astringName, amodel, null)
        {
        }

        /// <summary>
        /// selectionInteraction selects a graph's elements in the drawing ("Select in Drawing").
        /// </summary>
        public GraphListViewUserControlModel(string astringName, IDomainApplicationModel amodel, ISelectionInteraction selectionInteraction)
            : base(astringName, amodel)
        {
            m_selectionInteraction = selectionInteraction;
        }

        /// <summary>Created on first use over the current project's graph manager.</summary>
        public GraphTreeEditorModel GraphTreeEditorModel
        {
            get
            {
                if (m_graphTreeEditorModel == null)
                {
                    m_graphTreeEditorModel = new GraphTreeEditorModel(this, CurrentGraphElementManager, ProjectEventChannel);
                    m_graphTreeEditorModel.CurrentProject = ProjectApplicationModel == null ? null : ProjectApplicationModel.ProjectManager.CurrentProject as ProjectBase;
                }
                return m_graphTreeEditorModel;
            }
        }

        /// <summary>A list model over the graph manager the tree shows.</summary>
        public GraphListViewEditorModel GraphListViewEditorModel
        {
            get
            {
                GraphElementManager manager = GraphTreeEditorModel.GraphElementManager ?? CurrentGraphElementManager;
                if (m_graphListViewEditorModel == null || m_graphListViewEditorModel.GetGraphElementManager() != manager)
                {
                    m_graphListViewEditorModel = new GraphListViewEditorModel(manager);
                }
                return m_graphListViewEditorModel;
            }
        }

        public IApplicationModel AppModel
        {
            get { return ApplicationModel; }
        }

        public object OwnerWindow
        {
            get { return ApplicationModel.UserInterface == null ? null : ApplicationModel.UserInterface.OwnerWindow; }
        }

        public ISelectionInteraction SelectionInteraction
        {
            get { return m_selectionInteraction; }
        }

        /// <summary>Sorts the graphs of the tree by label.</summary>
        public void ApplySort()
        {
            GraphElementManager manager = GraphTreeEditorModel.GraphElementManager;
            if (manager != null)
            {
                manager.ApplySort = true;
                GraphTreeEditorModel.Refresh();
            }
        }

        /// <summary>The tree model follows the project events itself.</summary>
        public override void HandleProjectChanged(ProjectEventArgs e)
        {
        }

        public override void HandleProjectOpened(ProjectEventArgs e)
        {
        }

        public override void HandleProjectClosed(ProjectEventArgs e)
        {
        }

        /// <summary>The selected graph, shown in the property grid.</summary>
        public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
        {
            GraphTreeNodeModelBase node = GraphTreeEditorModel.SelectedNodeModel as GraphTreeNodeModelBase;
            if (node == null || node.GraphElement == null || node.GraphElementManager == null)
            {
                return null;
            }
            return new GraphElementPropertyGridEditorModel(node.GraphElementManager, node.GraphElementManager.PositionOfGraphElement(node.GraphElement));
        }

        public void ShowWarning(string astringMessage)
        {
            IMessageHandler handler = ApplicationModel.UserInterface as IMessageHandler;
            if (handler != null)
            {
                handler.ShowWarning(astringMessage);
            }
        }

        public override void Dispose()
        {
            if (m_graphTreeEditorModel != null)
            {
                m_graphTreeEditorModel.Dispose();
                m_graphTreeEditorModel = null;
            }
            base.Dispose();
        }

        private GraphElementManager CurrentGraphElementManager
        {
            get
            {
                IProject project = ProjectApplicationModel == null ? null : ProjectApplicationModel.ProjectManager.CurrentProject;
                return project is ProjectBase ? ((ProjectBase)project).GraphElementManager : null;
            }
        }
    }
}
