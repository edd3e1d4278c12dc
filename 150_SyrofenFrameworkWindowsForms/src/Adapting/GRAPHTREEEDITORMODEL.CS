using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Components;



namespace Syrofen.Framework.Windows.Forms.Adapting 
{
	/// <summary>
	/// Summary description for class GraphTreeEditorModel.
	/// </summary>
	public class GraphTreeEditorModel : TreeEditorModelBaseEx
	{

        #region Fields
        private bool m_boolIsDirty;
        private GraphElementManager m_graphElementManager;
		private IList m_rootNodes = new ArrayList(0);
		private TableEditorFilterContext[] tableEditorFilterContext; // user set filters
		private TableEditorSortContext[] tableEditorSortContext; // user set sort 
        private int m_position;
        private IProjectEventChannel m_ProjectEventChannel = null;

        /// <summary>
        /// The project whose graphs the tree shows; edits mark it dirty. The owner sets it when
        /// it builds the tree, and the project events keep it current.
        /// </summary>
        public ProjectBase CurrentProject { get; set; }

        #endregion

        #region Constructors
        public GraphTreeEditorModel(IMessageHandler messageHandler, GraphElementManager manager, IProjectEventChannel projectEventChannel)
            : base(messageHandler)
		{
			m_graphElementManager = manager;

            m_ProjectEventChannel = projectEventChannel;

            InitializeProjectEvents();
		}
        #endregion

        #region Methods
        public void Refresh()
        {


            this.OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
        }

        public int AddGraph(ITreeNodeModel aparentNodeModel, int atype)
		{
			ITreeNodeModel nodeModel = null;
			
            try
            {
                nodeModel = AddElementBasic(aparentNodeModel, atype);
            }
            catch (Exception exception)
            {
                ShowWarning(exception.Message);
            }

			if(nodeModel != null)
			{
				OnTreeNodeAdded(GetNodeModelPath(aparentNodeModel), nodeModel);
            }

			return GraphElementManager.PositionOfGraphElement(((GraphTreeNodeModelBase)nodeModel).GraphElement);
		}

		public int AddGraph(GraphElement element, ITreeNodeModel aparentNodeModel)
		{
            ITreeNodeModel nodeModel = null;
			if (aparentNodeModel != null && !((GraphTreeNodeModelBase)aparentNodeModel).GraphElementManager.Equals(m_graphElementManager))
				((GraphTreeNodeModelBase)aparentNodeModel).GraphElementManager = GraphElementManager;

			if (!element.GraphElementManager.Equals(m_graphElementManager))
				throw new Exception();

			//-------------------------------------------
			// Add the new Graph node...

			int	intPosition = GraphElementManager.Add(element);

			try
			{
				if (aparentNodeModel != null && intPosition > -1)
				{
					GraphElement graphElement = (GraphElement) GraphElementManager.ElementAt(intPosition);

                    graphElement.ParentID = Convert.ToInt32(aparentNodeModel.Identifier);
					graphElement.GraphTreeNodeType = GraphTreeNodeType.Graph;

					nodeModel = new GraphTreeNodeModel (GraphTreeNodeType.Graph, graphElement.ID, (GraphTreeNodeModelBase)aparentNodeModel, GraphElementManager, graphElement, FoldersOnly);
				}

                if (TestUnitPermission.IsTestUnitRunning())
                {
                    SelectedNodeModel = nodeModel;
                }

                if (!TestUnitPermission.IsTestUnitRunning() && CurrentProject != null)
                {
                    CurrentProject.MakeDirty();
                    m_boolIsDirty = CurrentProject.IsDirty;
                }
			}
			catch(Exception exception)
			{
				ShowWarning(exception.Message);
			}

			//-------------------------------------------
			// Notify the world...

			if (nodeModel != null)
			{
				OnTreeNodeAdded (GetNodeModelPath(aparentNodeModel), nodeModel);
			}

			return intPosition;
		}

        // always just at the root for now...
		public override ICommandItem  CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
		{
			ICompositeCommandItem compositeCommandItem = new CompositeCommandItem(TextManager.Current["New"]);

			compositeCommandItem.CommandItems.Add (new CommandItem (TextManager.Current["Graph"], new SimpleCommand (new CommandDelegate (HandleAddGraph))));
			compositeCommandItem.CommandItems.Add (new CommandItem ("-"));
			compositeCommandItem.CommandItems.Add (new CommandItem (TextManager.Current["GraphFolderLabel"], new SimpleCommand (new CommandDelegate (HandleAddFolder))));

			return compositeCommandItem;
		}


		public override int Commit()
		{
			return 0;
		}


		public override bool GetChecked(ITreeNodeModel anodeModel)
		{
			return false;
		}

		public override ITreeNodeModel[] GetRootTreeNodeModels()
		{
            if (!TestUnitPermission.IsTestUnitRunning())
            {
                if (!GraphTreeNodeModelBase.IsOpen)
                {
                    return new ITreeNodeModel[0];
                }
            }
            else
            {
                GraphTreeNodeModelBase.IsOpen = true;
            }


			m_rootNodes = new ArrayList(1);
			m_rootNodes.Add(new GraphRootTreeNodeModel(GraphTreeNodeType.Root, -1, m_graphElementManager, TextManager.Current["GraphRootNodeLabel"], FoldersOnly));

			return (ITreeNodeModel[])((ArrayList)m_rootNodes).ToArray(typeof(ITreeNodeModel));
		}

		public override void SetExpanded(ITreeNodeModel  anodeModel, bool aboolexpanded)
		{
			((GraphTreeNodeModelBase) anodeModel).SetExpanded (aboolexpanded);
		}

        public void ExpandAll()
        {
            ITreeNodeModel model = SelectedNodeModel;

            ITreeNodeModel[] nodes = GetRootTreeNodeModels();

            foreach (ITreeNodeModel node in nodes)
            {
                ExpandAll(node);
            }
            OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);

            SelectedNodeModel = model;
        }

        public void CollapseAll()
        {
            ITreeNodeModel[] nodes = GetRootTreeNodeModels();

            foreach (ITreeNodeModel node in nodes)
            {
                CollapseAll(node);
            }

            OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
        }
        #endregion

        #region Properties
		public virtual TableEditorFilterContext[] FilterContext 
		{
			get	
			{
				return tableEditorFilterContext;
			}
			set	
			{ 
				tableEditorFilterContext = value;
			}
		}

		public GraphElementManager GraphElementManager 
		{
			get	
			{
				return m_graphElementManager;
			}
			set	
			{ 
				m_graphElementManager = value;					
			}
		}

       public virtual TableEditorSortContext[]  SortContext 
		{
			get	
			{
				return tableEditorSortContext;
			}
			set	
			{ 
				tableEditorSortContext = value;					
			}
		}
		
		public override bool SupportsCheckBoxes
		{
			get
			{
				return false;
			}
		}


		public override bool SupportsDragDrop
		{
			get
			{
				return true;
			}
		}

		public override bool IsDirty
		{
			get
			{
                return m_boolIsDirty;
			}
		}

		public override string Label
		{
			get
			{
				return "Graph Tree View";
			}
		}

        public event GraphRequestedEventHandler NewGraphRequested;
        #endregion

        #region Private Methods  - because they have knowledge of implementation
		protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
		{                                         
            ITreeNodeModel nodeModel = null;
            GraphTreeNodeModelBase parentNode = (GraphTreeNodeModelBase)aparentNodeModel;

			if (parentNode != null && !parentNode.GraphElementManager.Equals(m_graphElementManager))
				parentNode.GraphElementManager = GraphElementManager;
			
			int intPosition = -1;

			if (parentNode == null)
			{
				intPosition = GraphElementManager.Add();

				if (m_rootNodes.Count == 0)
				{
					parentNode = (GraphTreeNodeModelBase) this.GetRootTreeNodeModels()[0];
				}
				else
				{
					parentNode = (GraphTreeNodeModelBase) m_rootNodes[0];
				}

			}
			else
			{
				intPosition = ((GraphElementManager)GraphElementManager).Add();
			}

			if((parentNode != null) && (intPosition > -1))
			{
                switch ((GraphTreeNodeType)atype)
				{
					case GraphTreeNodeType.Graph:
						((GraphElement) GraphElementManager.ElementAt(intPosition)).ParentID = Convert.ToInt32(parentNode.Identifier);
						((GraphElement) GraphElementManager.ElementAt(intPosition)).GraphTreeNodeType = GraphTreeNodeType.Graph;
						nodeModel = new GraphTreeNodeModel (GraphTreeNodeType.Graph, GraphElementManager.ElementAt(intPosition).ID, parentNode, GraphElementManager, (GraphElement) GraphElementManager.ElementAt(intPosition), FoldersOnly);
						break;

					case GraphTreeNodeType.Folder:
						((GraphElement) GraphElementManager.ElementAt(intPosition)).ParentID = Convert.ToInt32(parentNode.Identifier);
						((GraphElement) GraphElementManager.ElementAt(intPosition)).GraphTreeNodeType = GraphTreeNodeType.Folder;
						((GraphElement) GraphElementManager.ElementAt(intPosition)).Label = "";
						nodeModel = new GraphFolderTreeNodeModel (GraphTreeNodeType.Folder, GraphElementManager.ElementAt(intPosition).ID, parentNode, GraphElementManager, (GraphElement) GraphElementManager.ElementAt(intPosition), FoldersOnly);
						break;
                    default:
                        throw new NotSupportedException("Invalid node type");
				}
			}

            if (TestUnitPermission.IsTestUnitRunning())
            {
                SelectedNodeModel = nodeModel;
            }

            if (!TestUnitPermission.IsTestUnitRunning() && CurrentProject != null)
            {
                CurrentProject.MakeDirty();
                m_boolIsDirty = CurrentProject.IsDirty;
            }


			return nodeModel;
		}

		
		protected override void DropElementBasic(ITreeNodeModel  asourceNodeModel, ITreeNodeModel  atargetNodeModel)
		{
			GraphTreeNodeModelBase source = (GraphTreeNodeModelBase) asourceNodeModel;
			GraphTreeNodeModelBase target = (GraphTreeNodeModelBase) atargetNodeModel;

			if((target is GraphTreeNodeModel) || (source is GraphRootTreeNodeModel))
				throw new Exception("Cannot be dragged into");

			source.Parent = target;

			if(target is GraphRootTreeNodeModel)
			{
                source.GraphElement.ParentID = Convert.ToInt32(target.Identifier);
			}
			else
			{
				source.GraphElement.ParentID = target.GraphElement.ID;
			}
		}


		protected override bool RemoveElementBasic(ITreeNodeModel  anodeModel)
		{
			if(this.AllowRemove(anodeModel)) 
			{
				if(!((GraphTreeNodeModelBase) anodeModel).GraphElementManager.Equals(m_graphElementManager))
				{
					throw new Exception();
				}

				DeleteGraphViews((GraphTreeNodeModelBase)anodeModel, GraphElementManager);

                if (!TestUnitPermission.IsTestUnitRunning() && CurrentProject != null)
                {
                    CurrentProject.MakeDirty();
                    m_boolIsDirty = CurrentProject.IsDirty;
                }
				return true;
			}
			return false; 
		}


		protected override void SetCheckedBasic(ITreeNodeModel  anodeModel, bool aboolchecked)
		{
		}

		protected override bool SetLabelBasic(ITreeNodeModel  anodeModel, string alabel)
		{
			((GraphTreeNodeModelBase) anodeModel).Label = alabel;
            
			if (!TestUnitPermission.IsTestUnitRunning() && CurrentProject != null)
            {
                CurrentProject.MakeDirty();
                m_boolIsDirty = CurrentProject.IsDirty;
            }

            return true;
		}

		protected override bool ValidateLabel(ITreeNodeModel  anodeModel, string alabel, ref string aerror)
		{
			return true;
		}

		protected override bool AllowNewRoot 
		{ 
			get 
			{
				return true;
			} 
		}

        protected virtual bool FoldersOnly
        {
            get 
            { 
                return false; 
            }
        }



        #endregion

        #region Private Methods - local use only
        private void ExpandAll(ITreeNodeModel node)
        {
            this.SetExpanded(node, true);

            ITreeNodeModel[] nodes = this.GetChildTreeNodeModels(node);

            if (nodes != null)
            {
                foreach (ITreeNodeModel child in nodes)
                {
                    this.ExpandAll(child);
                }
            }
        }

        private void CollapseAll(ITreeNodeModel node)
        {
            this.SetExpanded(node, false);

            ITreeNodeModel[] nodes = this.GetChildTreeNodeModels(node);

            if (nodes != null)
            {
                foreach (ITreeNodeModel child in nodes)
                {
                    this.CollapseAll(child);
                }
            }
        }

        private void DeleteGraphViews(GraphTreeNodeModelBase nodeMod, GraphElementManager manager)
        {
            if (nodeMod.Type == (int)GraphTreeNodeType.Folder)
            {
                ITreeNodeModel[] children;

                ITreeNodeModel[] children2 = (ITreeNodeModel[])nodeMod.GetChildren();

                children = children2;

                foreach (ITreeNodeModel child in children)
                {
                    DeleteGraphViews((GraphTreeNodeModelBase)child, manager);
                }

                manager.Delete(GraphElementManager.PositionOfGraphElement(nodeMod.GraphElement));
                return;
            }

            manager.Delete(GraphElementManager.PositionOfGraphElement(nodeMod.GraphElement));
        }


        private void InitializeProjectEvents()
        {
            if (m_ProjectEventChannel != null)
            {

                m_ProjectEventChannel.ProjectOpened += new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
                m_ProjectEventChannel.ProjectChanged += new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
                m_ProjectEventChannel.ProjectClosed += new ProjectEventHandler(ProjectEventChannel_ProjectClosed);

            }
        }

        private void ReinitializeManager()
        {
            SortContext = new TableEditorSortContext[0];
            FilterContext = new TableEditorFilterContext[0];

            this.GraphElementManager.ResetFilterSort();
            this.GraphElementManager.ReinitializeSupportedFields();

            SetPosition(0, false, false);
        }

        private void SetPosition(int aintPosition, bool aboolEvents, bool aboolOptimize)
        {
            if (aboolEvents)
            {
                m_position = aintPosition;

                return;

            }

            m_position = aintPosition;
        }
        private int Position
        {
            get
            {
                return m_position;
            }
        }

        private void HandleAddFolder()
        {
            ITreeNodeModel selectedNode = SelectedNodeModel;
            if (selectedNode.Type == (int)GraphTreeNodeType.Graph)
            {
                selectedNode = ((GraphTreeNodeModelBase)selectedNode).Parent;
            }

            AddElement(selectedNode, (int)GraphTreeNodeType.Folder);
        }

        private void HandleAddGraph()
        {
            OnNewGraphRequested();
        }

        private void OnNewGraphRequested()
        {
            if (NewGraphRequested != null)
                NewGraphRequested(this, new GraphRequestedEventArgs(ChartType.Line));
        }

        #region Event Handlers
        private void ProjectEventChannel_ProjectOpened(Object sender, ProjectEventArgs e)
        {
            if (e.Project != null)
            {
                // Is it the Current project?
                if (e.Project != e.Project.ProjectManager.CurrentProject)
                {
                    return;
                }

                CurrentProject = e.Project as ProjectBase;
                GraphElementManager = ((ProjectBase)e.Project).GraphElementManager;
                ReinitializeManager();

                GraphElementManager.ReadDefaultSettings(e.Project.ProjectManager.ApplicationModel.Description);

                if (e.Project.IsOpen && e.Project is Syrofen.Framework.Application.DomainProjectBase)
                {
                    GraphTreeNodeModelBase.IsOpen = e.Project.IsOpen;
                    this.OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
                }
            }
        }

        private void ProjectEventChannel_ProjectChanged(Object sender, ProjectEventArgs e)
        {
            if (((ChangedProjectEventArgs)e).OldProject == null)
            {
                return;
            }

            if (e.Project != null)
            {
                CurrentProject = e.Project as ProjectBase;
                GraphElementManager = ((ProjectBase)e.Project).GraphElementManager;
                ReinitializeManager();

                GraphElementManager.ReadDefaultSettings(e.Project.ProjectManager.ApplicationModel.Description);

                GraphTreeNodeModelBase.IsOpen = e.Project.IsOpen;
                this.OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
            }
        }

        private void ProjectEventChannel_ProjectClosed(Object sender, ProjectEventArgs e)
        {
            if (e.Project != null)
            {
                if (!e.Project.IsOpen)
                {
                    // Is it the Current project?
                    if (e.Project != e.Project.ProjectManager.CurrentProject)
                    {
                        return;
                    }

                    CurrentProject = null;
                    GraphElementManager = new GraphElementManager(0, null, null);

                    GraphTreeNodeModelBase.IsOpen = false;
                    ReinitializeManager();
                    this.OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
                }
            }
        }
        #endregion

        #endregion
    }
}
