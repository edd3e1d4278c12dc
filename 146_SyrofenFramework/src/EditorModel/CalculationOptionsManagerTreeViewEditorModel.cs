/*
 * Presents calculation options as a tree with one root node for each numerical engine type of the
 * current project that has at least one calculation options field type. The options under each
 * root come from that root's child node models. Almost every per-node query and edit is handed to
 * the node itself by casting it to CalculationOptionsTreeNodeModelBase, so every node in this tree
 * must derive from it. The root array is cached in m_rootNumericalEngines. Project events replace
 * m_domainProject and clear or keep that cache, while project, scenario and element events raise
 * tree resets. The constructor subscribes to the three channels and Dispose unsubscribes from
 * them.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Framework.EditorModel
{
	public class CalculationOptionsManagerTreeViewEditorModel : TreeEditorModelBase
	{
		#region Construction
		
		/// <summary>
		/// Constructs an instance of CalculationOptionsManagerTreeViewEditorModel class
		/// </summary>
        /// <param name="domainProject">Current domain project</param>
        /// <param name="projectEventChannel">Current Project event channel</param>
        /// <param name="achannel">Domain element event channel</param>
        /// <param name="scenarioEventChannel">Scenario event channel</param>
        /// <param name="messageHandler">Message handler for showing messages</param>
        public CalculationOptionsManagerTreeViewEditorModel(IDomainProject domainProject, IProjectEventChannel projectEventChannel, DomainElementEventChannel achannel,
                ScenarioEventChannel scenarioEventChannel, IMessageHandler messageHandler)
            : base( messageHandler )
		{
            // All channels must be stored before InitializeEvents runs, because it reads them back
            // through the properties; a null channel makes it throw.
            m_domainElementEventChannel = achannel;
            m_projectEventChannel = projectEventChannel;
            m_scenarioEventChannel = scenarioEventChannel;
            m_domainProject = domainProject;
			InitializeEvents();
		}
	
		#endregion

		#region Public Methods

        /// <summary>
        /// Does nothing without a selection; otherwise the change is reported on the path of the
        /// selected node.
        /// </summary>
        public void Refresh(TreeNodeChangedType change)
		{
			if (SelectedNodeModel == null) 
				return;

			OnTreeNodeChanged(GetNodeModelPath(SelectedNodeModel), change);
		}

        /// <summary>
        /// Selects the calculation options specified
        /// </summary>
        /// <param name="numericalEngineTypeName">The name of the numerical engine type</param>
        /// <param name="id">The id of the calc options</param>
        public void SelectCalculationOptions(string numericalEngineTypeName, int id)
        {
            // Only roots whose engine name matches are searched, and the break leaves only the
            // inner loop. If several roots matched, the last match found would win. Identifiers
            // are unboxed as int, and nothing is selected or raised when no child has the id.
            ITreeNodeModel selectNode = null;

            foreach (CalculationOptionsRootTreeNodeModel rootTreeNodeModel in this.GetRootTreeNodeModels())
            {
                if (rootTreeNodeModel.NumericalEngineTypeName == numericalEngineTypeName)
                {
                    // look through root node's children for id
                    ITreeNodeModel[] calcOptionsNodeModels = GetChildTreeNodeModels(rootTreeNodeModel);
                    for (int i = 0; i < calcOptionsNodeModels.Length; i++)
                    {
                        if ((int)calcOptionsNodeModels[i].Identifier == id)
                        {
                            selectNode = calcOptionsNodeModels[i];
                            break;
                        }
                    }
                }
            }

            if (selectNode != null)
            {
                SelectedNodeModel = selectNode;
                OnTreeNodeSelectionChanged(selectNode);
            }
        }
		#endregion

		#region Dispose

		/// <summary>
		/// Handlers are detached before the base is disposed.
		/// </summary>
		public override void Dispose()
		{
			DisposeEvents();
			base.Dispose();
		}

		#endregion
		
		#region TreeEditorModelBase Members

		/// <summary>
		/// A null parent gives false, so nothing can be added at the top level; the parent node
		/// decides otherwise.
		/// </summary>
		public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
		{
			if (aparentNodeModelOrNull == null)
				return false;

			return ((CalculationOptionsTreeNodeModelBase)aparentNodeModelOrNull).AllowNew();
		}

		public override bool AllowRemove(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
				return false;
			
			return ((CalculationOptionsTreeNodeModelBase)anodeModel).AllowRemove();
		}

		public override bool AllowEdit(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
				return false;
			
			return ((CalculationOptionsTreeNodeModelBase)anodeModel).AllowEdit();
		}

		public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
				return false;
			
			return ((CalculationOptionsTreeNodeModelBase)anodeModel).AllowLabelEdit();
		}

		public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
		{
			return false;
		}

		public bool AllowCopy(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
				return false;

			return ((CalculationOptionsTreeNodeModelBase)anodeModel).AllowCopy();
		}

		/// <summary>
		/// The node makes its own copy, and the parent's subtree is reset before the copy becomes
		/// the selection.
		/// </summary>
		public void Copy(ITreeNodeModel anodeModel)
		{
            if (anodeModel == null)
				return;
            ITreeNodeModel newNode = ((CalculationOptionsTreeNodeModelBase)anodeModel).Copy();
            OnTreeNodeChanged(GetParentNodeModelPath(anodeModel), TreeNodeChangedType.Reset);
			SelectedNodeModel = newNode;
		}

        /// <summary>
        /// Only numerical engine nodes offer Add. The command adds to whichever node is selected
        /// when it runs, through HandleAddElement, not necessarily to the parent passed here.
        /// </summary>
        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
            CalculationOptionsTreeNodeModelBase parent = (CalculationOptionsTreeNodeModelBase)aparentNodeModelOrNull;
            if (parent.Type == (int)CalculationOptionsNodeType.NumericalEngine)
            {
                return new CommandItem(TextManager.Current["Add"], new SimpleCommand(HandleAddElement));
            }
            else
                return null;
        }

		/// <summary>
		/// Nothing is saved here; the result is always 0.
		/// </summary>
		public override int Commit()
		{
			return 0;
		}

		public override int GetIndexOfImage(ITreeNodeModel anodeModel)
		{
			// A null node shows image 1.
			if (anodeModel == null)
				return 1;

			return ((CalculationOptionsTreeNodeModelBase)anodeModel).GetIndexOfImage();
		}

		public override bool GetChecked(ITreeNodeModel anodeModel)
		{
			return false;
		}

		public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
		{
			if (aparentNodeModel == null)
				return new ITreeNodeModel[0];

			return ((CalculationOptionsTreeNodeModelBase)aparentNodeModel).GetChildTreeNodeModels();
		}

		public override bool GetHasChildren(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
				return false;

			return ((CalculationOptionsTreeNodeModelBase)anodeModel).GetHasChildren();
		}

		public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
		{
			return true;
		}
		
		public override string GetLabel( ITreeNodeModel anodeModel )
		{
			if (anodeModel == null)
				return string.Empty;

			return ((CalculationOptionsTreeNodeModelBase)anodeModel).Label;
		}

        public override ITreeNodeModel[] GetNodeModelPathBasic( ITreeNodeModel anodeModel )
		{
			if (anodeModel == null)
				return new ITreeNodeModel[0];

			return ((CalculationOptionsTreeNodeModelBase)anodeModel).GetNodeModelPathBasic();
		}

		/// <summary>
		/// The roots are built once and cached. Engine types with no calculation options field
		/// types get no root; for example, three engine types with 4, 0 and 2 field types yield two
		/// roots. With no project and no cache, an empty array is returned and not cached. An
		/// existing cache is returned even when DomainProject is null.
		/// </summary>
		public override ITreeNodeModel[] GetRootTreeNodeModels()
		{
            if (m_rootNumericalEngines == null && DomainProject != null)
            {
                Domain.NumericalEngineTypeCollection numericalEngineTypes = DomainProject.DomainDataSet.DomainDataSetType().NumericalEngineTypes();

                IList rootNodes = new ArrayList(numericalEngineTypes.Count);
                for (int i = 0; i < numericalEngineTypes.Count; i++)
                {
                    Domain.INumericalEngineType numericalEngineType = numericalEngineTypes[i];
                    int engineId = numericalEngineType.Id;
                    string engineName = numericalEngineType.Name;
                    // The options manager for this engine's name is looked up and handed to the
                    // root node.
                    Domain.ICalculationOptionsManager commentModifierManager = DomainProject.DomainDataSet.ScenarioManager.CalculationOptionsManager(engineName);

                    int i1 = numericalEngineType.CalculationOptionsFieldTypes().Count;

                    if (i1 > 0)
                    {
                        rootNodes.Add(NewCalculationOptionsRootTreeNodeModel(engineId, engineName, commentModifierManager));
                    }
                }
                m_rootNumericalEngines = (ITreeNodeModel[])(new ArrayList(rootNodes).ToArray(typeof(ITreeNodeModel)));
            }
            else if (m_rootNumericalEngines == null && DomainProject == null)
            {
                return new ITreeNodeModel[0];
            }
            return m_rootNumericalEngines;

		}

		public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
		{
		}

		/// <summary>
		/// Dirtiness is read straight from the current project, so this needs DomainProject to be
		/// non-null.
		/// </summary>
		public override bool IsDirty
		{
			get
            { return DomainProject.IsDirty; }
		}
		
		public override string Label
		{
			get
			{ 
				return "";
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
				return false;
			}
		}

		#endregion

		#region Protected Methods
		
		/// <summary>
		/// Only the CalculationOptions node type can be added, by the parent node; every other type
		/// throws InvalidOperationException.
		/// </summary>
		protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
		{
            CalculationOptionsNodeType nodeType = (CalculationOptionsNodeType)atype;
            if (nodeType == CalculationOptionsNodeType.CalculationOptions)
            {
                return ((CalculationOptionsTreeNodeModelBase)aparentNodeModel).Add();
            }
			else
				throw new InvalidOperationException();
		}

		/// <summary>
		/// The node deletes its own element; a null node reports failure.
		/// </summary>
		protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
				return false;

			((CalculationOptionsTreeNodeModelBase)anodeModel).Delete();
			return true;
		}
		
		protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
		{
			((CalculationOptionsTreeNodeModelBase)anodeModel).Label = alabel;
			return true;
		}

		/// <summary>
		/// The node's result is returned unchanged and aerror is never set.
		/// </summary>
		protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
		{
            return ((CalculationOptionsTreeNodeModelBase)anodeModel).ValidateLabel(alabel);
		}

		protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
		{
		}

		/// <summary>
		/// Returns a one-element array holding the parent, or the node itself for a root, rather
		/// than a full path; Copy uses it to reset the parent's subtree.
		/// </summary>
		protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
		{
			CalculationOptionsTreeNodeModelBase node = (CalculationOptionsTreeNodeModelBase)anodeModel;

			if (node.Parent == null)
				return new ITreeNodeModel[] { node };

			return new ITreeNodeModel[] { node.Parent};
		}

		protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
		{
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Overridable factory for root nodes; each root receives the shared domain element channel
		/// and the current project.
		/// </summary>
		protected virtual CalculationOptionsRootTreeNodeModel NewCalculationOptionsRootTreeNodeModel(int numericalEngineTypeID, string numericalEngineTypeName, ICalculationOptionsManager calcOptionsManager)
		{
			return new CalculationOptionsRootTreeNodeModel(numericalEngineTypeID, numericalEngineTypeName, calcOptionsManager, DomainElementEventChannel, DomainProject);
		}
		#endregion
		
		#region Private Methods

        /// <summary>
        /// The map is keyed by field name, so two fields with the same name make Dictionary.Add
        /// throw.
        /// </summary>
        private IDictionary<string, IField> CreateFieldMap(FieldCollection fields)
		{
            IDictionary<string, IField> fieldMap = new Dictionary<string, IField>(fields.Count);
			
			for (int i = 0; i < fields.Count; i++)
				fieldMap.Add(fields[i].Name, fields[i]);

			return fieldMap;
		}

		/// <summary>
		/// These must match DisposeEvents one for one; the five handlers are added here and removed
		/// there.
		/// </summary>
		private void InitializeEvents()
		{
			ProjectEventChannel.ProjectOpened += new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
			ProjectEventChannel.ProjectChanged += new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
			ProjectEventChannel.ProjectClosed += new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
			DomainElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(DomainElementEventChannel_ElementsChanged);
            ScenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);

		}

		private void DisposeEvents()
		{
			ProjectEventChannel.ProjectOpened -= new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
			ProjectEventChannel.ProjectChanged -= new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
			ProjectEventChannel.ProjectClosed -= new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
			DomainElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler(DomainElementEventChannel_ElementsChanged);
			ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
		}

		protected IDomainProject DomainProject
		{
			get
			{
				return m_domainProject;
			}
		}

		protected IProjectEventChannel ProjectEventChannel
		{
			get
			{
				return m_projectEventChannel;
			}
		}

		protected DomainElementEventChannel DomainElementEventChannel
		{
			get
			{
				return m_domainElementEventChannel;
			}
		}

        protected ScenarioEventChannel ScenarioEventChannel
        {
            get
            {
                return m_scenarioEventChannel;
            }
        }
        
        /// <summary>
        /// Dropping the cache makes the next GetRootTreeNodeModels rebuild the roots from the new
        /// project; the empty path resets the whole tree.
        /// </summary>
        private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
		{
			m_domainProject = (IDomainProject)apea.Project;
            m_rootNumericalEngines = null;
            OnTreeNodeChanged(new ITreeNodeModel[0] , TreeNodeChangedType.Reset);
		}

		/// <summary>
		/// An open project is handled like an opening. Otherwise only the project reference is
		/// cleared, so the cached roots stay and no reset is raised.
		/// </summary>
		private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
		{
			if (apea.Project != null && apea.Project.IsOpen)
			{
				m_domainProject = (IDomainProject)apea.Project;
                m_rootNumericalEngines = null;
                OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
            }
			else
				m_domainProject = null;
		}
        
		/// <summary>
		/// Both the project and the cached roots are cleared before the whole tree is reset.
		/// </summary>
		private void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
		{
			m_domainProject = null;
            m_rootNumericalEngines = null;
			OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
		}

		/// <summary>
		/// Only restored elements are acted on. A selected child is replaced by its parent, and
		/// that node restores the first restored id before the whole tree is reset. Added, removed,
		/// reset and any other change types are ignored here.
		/// </summary>
		private void DomainElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
		{
			switch (e.ElementChangeType)
			{
				case ElementChangeType.ElementsAdded:
				case ElementChangeType.ElementsRemoved:
				case ElementChangeType.ElementsReset:
				{
					return;
				}
				case ElementChangeType.ElementsRestored:
				{
					if (SelectedNodeModel != null && ((CalculationOptionsTreeNodeModelBase)SelectedNodeModel).Parent != null)
						SelectedNodeModel = ((CalculationOptionsTreeNodeModelBase)SelectedNodeModel).Parent;
					if (SelectedNodeModel != null)
					{
						((CalculationOptionsTreeNodeModelBase)SelectedNodeModel).Restore(e.ElementIds[0]);
					}
					OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
					break;
				}
                default:
                {
                    return;
                }
			}
		}

        /// <summary>
        /// Adds a calculation options node under the node selected at the moment the command runs.
        /// </summary>
        private void HandleAddElement()
        {
            AddElement(SelectedNodeModel, (int)CalculationOptionsNodeType.CalculationOptions);
        }

        /// <summary>
        /// SetCurrent and CurrentReset reset the whole tree. Added or changed options reset each
        /// root's subtree in turn, which builds the roots first if none are cached. Other change
        /// types are ignored.
        /// </summary>
        private void ScenarioEventChannel_ScenarioChanged( object sender, ScenarioChangedEventArgs e )
		{
			ScenarioChangeType change = e.ScenarioChangeType;

            switch (change)
            {
                case ScenarioChangeType.SetCurrent:
                case ScenarioChangeType.CurrentReset:
                {
                    OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
                    break;
                }
                case ScenarioChangeType.CalculationOptionAdded:
                case ScenarioChangeType.CalculationOptionsChanged:
                {
                    ITreeNodeModel[] rootModels = GetRootTreeNodeModels();
                    for (int i = 0; i < rootModels.Length; i++)
                        OnTreeNodeChanged(GetNodeModelPath(rootModels[i]), TreeNodeChangedType.Reset);
                    break;
                }
            }
		}
		#endregion

        #region member variables
		private IDomainProject m_domainProject = null;
        private IProjectEventChannel m_projectEventChannel;
        private DomainElementEventChannel m_domainElementEventChannel;
        /// <summary>
        /// Cached roots. Null means they are built on the next GetRootTreeNodeModels call.
        /// </summary>
        private ITreeNodeModel[] m_rootNumericalEngines;
		private ScenarioEventChannel m_scenarioEventChannel;
        #endregion
    }
}
