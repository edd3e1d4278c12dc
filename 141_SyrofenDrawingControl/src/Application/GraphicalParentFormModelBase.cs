/*
 * Base model for the parent form of a graphical drawing application. It connects project open,
 * change and close events to a layout controller that is created on first use. It also launches
 * external tools, probes engineering libraries and passes through the domain application model's
 * event channels. The base constructor subscribes the project handlers and Dispose removes them.
 * Subclasses supply the layout controller, the numerical engine type name, the compute logic and
 * the editor factories.
 */
using System;
using System.Diagnostics;

using Syrofen.Domain;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;

using Syrofen.ProjectWiseFacade;

using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Manager;

using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.Drawing.Control.Application
{
	public abstract class GraphicalParentFormModelBase : SyrofenParentFormModel, IMessageHandler
	{
		#region Fields

		/// <summary>
		/// Stays null until the LayoutController getter first runs, which fills it from
		/// NewLayoutController and reuses it afterwards.
		/// </summary>
		private LayoutControllerBase m_layoutController = null;
		private ExternalToolElement[] m_ExternalTools;
		private IMessageQuestionHandler m_imessagequestionhandler;
    /// <summary>
    /// Starts as a NullProgressIndicator, so callers get a usable indicator before one is assigned.
    /// </summary>
    private IProgressIndicator m_progressIndicator = new NullProgressIndicator();

		#endregion Fields

		#region Constructors

		public GraphicalParentFormModelBase(String name, IApplicationModel aapplicationModel) : base(name, aapplicationModel)
		{
			// InitializeEvents is virtual and runs inside the base constructor, so an override
			// runs before the derived constructor body and cannot rely on fields that body sets.
			InitializeEvents();
		}

    #endregion Constructors

		#region Functions

		public override void Dispose()
		{
			// Removes the project handlers before the base teardown, so the project event channel
			// stops holding delegates to this model.
			DisposeEvents();

			base.Dispose();
		}

		/// <summary>
		/// Set the drawing control on the current layout controller.
		/// </summary>
		/// <param name="adelegate"></param>
		public void SetDrawingControlDelegate( DrawingControlDelegate adelegate )
		{			
			LayoutController.SetDrawingControlDelegate(adelegate);
		}

		/// <summary>
		/// Reloads the LayoutController with the current project on application startup.
		/// </summary>
    public void ReloadLayoutController( IProgressIndicator aprogressindicator )
		{
			// Uses the indicator the caller supplies, whereas the ProjectOpened handler builds its
			// own indicator.
			LayoutController.ReloadOnProject( CurrentProject, aprogressindicator );
		}

		public virtual void HandleExternalToolClick( ExternalToolElement atoolElement )
		{
			System.Diagnostics.Process lprocessInfo = new Process();

			try
			{
				// The tool's Command is resolved to a file proxy. When the factory returns null,
				// nothing is launched and no error is reported.
				string lstringLine = atoolElement.Command;

				IFileProxy lifileproxy =
					FileProxyFactory.CreateAndDeserialize(
						lstringLine,
						true,
						true);

				if ( lifileproxy != null )
				{
					ExternalToolArgumentHelper helper =
						new ExternalToolArgumentHelper(
							DomainApplicationModel.ProjectManager.CurrentProject);

					// The arguments and the initial directory go through the same helper, which is
					// built on the current project, before they are given to the process.
					string arguments =
						helper.GetExternalToolArguments(
							atoolElement.Arguments);

					string initialDirectory =
						helper.GetExternalToolArguments(
							atoolElement.InitialDirectory);

					lprocessInfo.StartInfo.FileName = lifileproxy.LocalFileName;
					lprocessInfo.StartInfo.Arguments = arguments;
					lprocessInfo.StartInfo.WorkingDirectory = initialDirectory;
					lprocessInfo.Start();
				}

			}
			catch(Exception exception)
			{
				// Any failure, including a failed Process.Start, is only traced and not rethrown,
				// so the caller cannot tell whether the tool started.
				TraceLibrary.WriteLine(HmTraceLevel.DebugShowStopper,
					this, "HandleExternalToolClick", exception);
			}
		}


		/// <summary>
		/// All three Compute overloads return false here; subclasses override the ones they
		/// support.
		/// </summary>
		public virtual bool Compute()
		{
			return false;
		}

		public virtual bool Compute(int scenarioID)
		{
			return false;
		}

		public virtual bool Compute(int scenarioID, bool isBatchRun)
		{
			return false;
		}

		public void ShowWarning(string astringMessage)
		{
			MessageBoxLibrary.ShowWarning(
				astringMessage,
				ApplicationDescription.Label);
		}

		public void OpenEngineeringLibrariesForProjectWise()
		{
			// The close question handler is installed first, so it is in place while the libraries
			// below are probed.
			EngineeringLibraryService.ProjectWiseCloseQuestionHandler = new WinFormProjectCloseQuestionHandler(DomainApplicationModel.UserInterface.OwnerWindow);

			// A direct cast, so it throws InvalidCastException when the product is not an
			// HmiProductBeta.
			HmiProductBeta lhmiproduct = (HmiProductBeta)ApplicationDescription.HmiProduct;

			String[] lasLibraryTypeNames = EngineeringLibraryService.EngineeringLibraryTypeNames(lhmiproduct);

			for(int i = 0; i < lasLibraryTypeNames.Length; i++)
			{
				EngineeringLibraryCollection elc =
					EngineeringLibraryService.EngineeringLibraries(
						lasLibraryTypeNames[i],
						lhmiproduct);

				foreach(IEngineeringLibrary engineeringlibrary in elc)
				{
					// The result of IsSourceAvailable is discarded. Each library has its own try
					// block, so one failing library is traced and the remaining libraries are
					// still checked.
					try
					{
						engineeringlibrary.IsSourceAvailable();
					}
					catch( Exception ex )
					{
						TraceLibrary.WriteLine(HmTraceLevel.DebugShowStopper,
													 this, "OpenEngineeringLibrariesForProjectWise", ex);
					}
				}
			}
		}

		/// <summary>
		/// Initialize the LayoutController
		/// </summary>
		protected abstract LayoutControllerBase NewLayoutController();

		protected abstract void InitializeApplication();

		protected abstract bool AllowCompute();
		#endregion Functions

		#region Properties

		public LayoutControllerBase LayoutController
		{
			get
			{
				if ( m_layoutController == null )
					m_layoutController = NewLayoutController();

				return m_layoutController;
			}
		}

		public IGraphicalProject CurrentGraphicalProject
		{
			get
			{
				// An as-cast, so this is null when there is no project or when the current project
				// is not an IGraphicalProject.
				return this.CurrentProject as IGraphicalProject;
			}
		}

    public Syrofen.Framework.Application.ApplicationEventChannel ApplicationEventChannel
    {
      get
      {
        return DomainApplicationModel.ApplicationEventChannel;
      }
    }

		public DomainSelectionEventChannel DomainSelectionEventChannel
		{
			get
			{
				return this.DomainApplicationModel.DomainSelectionEventChannel;
			}
		}

		public DomainElementEventChannel DomainElementEventChannel
		{
			get
			{
				return this.DomainApplicationModel.DomainElementEventChannel;
			}
		}

		public SupportElementEventChannel SupportElementEventChannel
		{
			get
			{
				return this.DomainApplicationModel.SupportElementEventChannel;
			}
		}

		public ModelingElementEventChannel ModelingElementEventChannel
		{
			get
			{
				return this.DomainApplicationModel.ModelingElementEventChannel;
			}
		}

		public ShowDockingManagerRequestedEventChannel ShowDockingManagerRequestedEventChannel
		{
			get { return DomainApplicationModel.ShowDockingManagerRequestedEventChannel; }
		}

    public abstract GraphicalEditorFormModelFactory GraphicalEditorFormModelFactory { get; }

		public virtual IReportFormModelFactory GraphicalReportFormModelFactory
		{
			// When DomainApplicationModel is not a GraphicalApplicationModel, the as-cast yields
			// null and reading ReportFormModelFactory throws NullReferenceException.
			get { return ( DomainApplicationModel as GraphicalApplicationModel ).ReportFormModelFactory; }
		}

    public abstract SyrofenEditorModelFactory SyrofenEditorModelFactory { get; }

		public ExternalToolElement[] ExternalTools
		{
			get { return m_ExternalTools; }
			set { m_ExternalTools = value; }
		}

    public ExternalToolElement GetCurrentExternalTools( object aName )
    {
      // The == here compares an ExternalToolElement with an object, so it is a reference
      // comparison. A match needs aName to be the same instance, which means a tool's name string
      // returns null. A null ExternalTools array throws.
      for ( int i = 0; i < ExternalTools.Length; i++ )
        if ( ExternalTools[i] == aName ) return ExternalTools[i];

      return null;
    }

		public IMessageQuestionHandler MessageQuestionHandler
		{
			get { return m_imessagequestionhandler; }
			set { m_imessagequestionhandler = value; }
		}

    public IProgressIndicator ProgressIndicator
    {
      get { return m_progressIndicator; }
      set { m_progressIndicator = value; }
    }

    public IGraphicalParentFormUIModel ParentFormUIModel { get; set; }

		#endregion Properties

		#region EventChannel: Application Define

		protected virtual void InitializeEvents()
		{
		  ProjectEventChannel.ProjectOpened += ProjectEventChannel_ProjectOpened;
		  ProjectEventChannel.ProjectChanged += ProjectEventChannel_ProjectChanged;
		  ProjectEventChannel.ProjectClosed += ProjectEventChannel_ProjectClosed;
		}

		protected virtual void DisposeEvents()
		{
		  ProjectEventChannel.ProjectOpened -= ProjectEventChannel_ProjectOpened;
		  ProjectEventChannel.ProjectChanged -= ProjectEventChannel_ProjectChanged;
		  ProjectEventChannel.ProjectClosed -= ProjectEventChannel_ProjectClosed;
		}

		protected IDomainProject CurrentDomainProject
		{
			get
			{
				return ProjectManager.CurrentProject as IDomainProject;
			}
		}

		#region Application EventChannel & Channel Handle

		protected virtual void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
		{
      IProgressIndicator lprogressindicator = null;
      // Under a running test unit, or when there is no user interface, a NullProgressIndicator is
      // used. Otherwise a progress form is shown, owned by the UI's owner window.
      if ( !TestUnitPermission.IsTestUnitRunning() && ApplicationModel.UserInterface != null )
        lprogressindicator = new ProgressIndicatorForm( true, ApplicationModel.UserInterface.OwnerWindow );
      else
        lprogressindicator = new NullProgressIndicator();

		// Cancelling is disabled, so the layout controller's project initialization cannot be
		// stopped partway through.
		lprogressindicator.CanCancel = false;
		LayoutController.InitializeOnProject( apea.Project, m_imessagequestionhandler, lprogressindicator );
		}

		protected virtual void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
		{
			// Assumes the args are ChangedProjectEventArgs (otherwise InvalidCastException). A
			// change with no previous project is ignored.
			if ( ((ChangedProjectEventArgs)apea).OldProject == null )
				return;

			// Only an open project updates the feature manager. When an engine type name is set,
			// the result data connection for the active scenario is also closed and reopened
			// against the new project.
			if ( apea.Project != null && apea.Project.IsOpen == true )
			{
				((Syrofen.Drawing.Domain.FeatureManagerBase)LayoutController.FeatureManager).Project = apea.Project;
				if (!String.IsNullOrEmpty(NumericalEngineTypeName))
				{
					IResultDataConnection resultDataConnection =
						CurrentDomainProject.DomainDataSet.NumericalEngine(NumericalEngineTypeName).ResultDataConnection;
					resultDataConnection.Close(CurrentDomainProject.ScenarioManager.ActiveScenarioID);
					resultDataConnection.Open(CurrentDomainProject.ScenarioManager.ActiveScenarioID);
				}
			}
		}
		/// <summary>
		/// Passes the project from the close event to the feature manager, the same way the change
		/// handler retargets it.
		/// </summary>
		protected virtual void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
		{
			((Syrofen.Drawing.Domain.FeatureManagerBase)LayoutController.FeatureManager).Project = apea.Project;
		}
		/// <summary>
		/// The base handling runs first. SessionBegin is the only case listed, and it adds nothing.
		/// </summary>
		protected override void ApplicationEventChannel_ApplicationChanged(object aobject, ApplicationChangedArgs aaea)
		{
			base.ApplicationEventChannel_ApplicationChanged(aobject, aaea);

			switch ( aaea.ChangeType )
			{
				case ApplicationChangeType.SessionBegin:
					break;
			}
		}

    /// <summary>
    /// A null or empty value makes ProjectChanged skip reconnecting the numerical engine's result
    /// data.
    /// </summary>
    protected abstract string NumericalEngineTypeName { get; }

		#endregion

		#endregion
	} // End class GraphicalParentFormModelBase
} // End namespace Syrofen.Drawing.Control.Application
