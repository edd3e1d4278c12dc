/*
 * Abstract docking user-control model behind an alternatives tree, shared by concrete subclasses
 * that must supply the record table form model factory. On first access it builds a single
 * AlternativesTreeEditorModel for the then-current project, wired to the scenario, project and
 * modeling-element event channels, and forwards expand and collapse to it. Dispose releases that
 * tree model before the base class. Reports go through the domain application model's report
 * factory, and EndReport raises EndFileOpenCreate on the application event channel. Selection and
 * selection-set interactions and an optional message handler are kept for subclasses and for
 * warnings.
 */
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Support.User;

namespace Syrofen.Framework.Application
{
	public abstract class AlternativesUserControlModelBase : SyrofenDockingUserControlModel, IMessageHandler
	{
		//#region member variables
		protected Syrofen.Framework.EditorModel.AlternativesTreeEditorModel alternativemodel = null;
		//this gives direct access to the subclasses to update the file menu and manage
		//undo and redo, a property type member variable here just seems redundant
		//and unnecessary

		private ISelectionInteraction m_selectionInteraction = null;
		private ISelectionSetInteraction m_selectionSetInteraction = null;
        /// <summary>
        /// Optional: the three-argument constructor leaves it null, and ShowWarning then does
        /// nothing.
        /// </summary>
        private IMessageHandler m_messageHandler;
        /// <summary>
        /// Untyped value that this class only stores and hands back through MeasureStringDelegate.
        /// </summary>
        private object m_measurStringDelegate; 
		//#endregion

		//#region constructor
		public AlternativesUserControlModelBase(IDomainApplicationModel application, 
			ISelectionInteraction selectionInteraction, ISelectionSetInteraction selectionSetInteraction, IMessageHandler messageHandler)
			: base("AlternativesUserControlModel", application)
		{
			m_selectionInteraction = selectionInteraction;
			m_selectionSetInteraction = selectionSetInteraction;
            m_messageHandler = messageHandler; 
		}

        public AlternativesUserControlModelBase(IDomainApplicationModel application,
            ISelectionInteraction selectionInteraction, ISelectionSetInteraction selectionSetInteraction)
            : this(application, selectionInteraction, selectionSetInteraction, null)
        { }
		//#endregion

		//#region public methods

		public void ExpandAll()
		{
			AlternativesTreeEditorModel.ExpandAll();
		}

		public void CollapseAll()
		{
			AlternativesTreeEditorModel.CollapseAll();
		}
		
		//#endregion public methods

		//#region properties

		public UndoManager UndoManager
		{
			get
			{
				// Looked up on every access rather than cached, so it follows whichever project is
				// current at the time.
				return DomainApplicationModel.ProjectManager.CurrentProject.UndoManager;
			}
		}

		public IDomainApplicationModel AppModel
		{
			get { return DomainApplicationModel; }
		}

		/// <summary>
		/// Project events are ignored here, so a tree model already built keeps the project it was
		/// created with until Dispose clears it.
		/// </summary>
		public override void HandleProjectChanged(ProjectEventArgs e)
		{
			//no-op
		}

		public override void HandleProjectClosed(ProjectEventArgs e)
		{
			//no-op
		}

		public override void HandleProjectOpened(ProjectEventArgs e)
		{
			//no-op
		}

		
		/// <summary>
		/// Returning a property that sets the model will only create the model
		/// when thetreeeditormodel doesn't exist.  Unlike returning a new one
		/// each time this is called. 
		/// </summary>
		public AlternativesTreeEditorModel AlternativesTreeEditorModel
		{
			get { 
				// Built lazily; every later get returns the same instance until Dispose sets the
				// field back to null.
				if(alternativemodel==null)
				{
					// Passes this model as owner and casts the current project to IDomainProject,
					// which throws if the project is of another type.
					alternativemodel = new AlternativesTreeEditorModel(this, 
						ScenarioEventChannel, ProjectEventChannel, DomainApplicationModel.ModelingElementEventChannel, 
						(IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
				}
				return alternativemodel; 
			}
		}

		/// <summary>
		/// The factory receives a positional array for the Alternative docking type: a true flag,
		/// the editor models, the active selection editor model and the label, shown over the UI's
		/// owner window.
		/// </summary>
		public virtual void ShowAlternativeReport(IEditorModel[] aeditormodels, string astringLabel)
        {
            (DomainApplicationModel as DomainApplicationModel).ReportFormModelFactory.ShowReport(DockingManagerType.Alternative, ApplicationModel.UserInterface.OwnerWindow, new object[] {true, aeditormodels, GetActiveSelectionEditorModel(), astringLabel });
		}

        public void EndReport()
        {
            // Announces EndFileOpenCreate with this model as the sender.
            DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndFileOpenCreate);
        }
		//#endregion

		//#region instance methods
		public override void Dispose() 
		{
			// The tree model is disposed and cleared before base.Dispose, so a later access to
			// AlternativesTreeEditorModel would build a fresh one.
			if(alternativemodel!=null)
			{
				alternativemodel.Dispose();
				alternativemodel = null;
			}
			base.Dispose();
		}

        /// <summary>
        /// Each subclass decides which record table form model to create for a node of the given
        /// tree.
        /// </summary>
        public abstract AlternativeRecordTableFormModelBase NewAlternativeRecordTableFormModel(AlternativesTreeEditorModel treeEditorModel, ITreeNodeModel treeNodeModel);
        
        public IProject CurrentProject
        {
            get
            {
                return DomainApplicationModel.ProjectManager.CurrentProject;
            }
        }

        public object MeasureStringDelegate
        {
            get { return m_measurStringDelegate; }
            set 
            {
                m_measurStringDelegate = value;
            }
        }

        protected ISelectionInteraction SelectionInteraction
		{
			get { return m_selectionInteraction; }
		}

		protected ISelectionSetInteraction SelectionSetInteraction
		{
			get { return m_selectionSetInteraction; }
		}

		private Syrofen.Framework.Support.IScenarioEventChannel ScenarioEventChannel
		{
			get 
			{
				// Requires the application model to be a DomainApplicationModel; otherwise the
				// cast throws.
				return ((DomainApplicationModel)ApplicationModel).ScenarioEventChannel;
			}
		}

        private IMessageHandler MessageHandler
        {
            get { return m_messageHandler; }
        }

        public virtual void ShowWarning(string astringMessage)
        {
            // Without a handler the warning is silently dropped.
            if (MessageHandler != null)
            {
                MessageHandler.ShowWarning(astringMessage);
            }
        }

		//#endregion instance methods
	}
}
