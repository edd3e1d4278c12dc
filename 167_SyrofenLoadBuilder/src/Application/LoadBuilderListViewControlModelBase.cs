/*
 * Base model for the user control that lists load build methods. It keeps the
 * LoadBuilderManagerBase given at construction and receives the input data context later, through
 * InitializeLoadBuilderListViewModel. The list view model is created lazily on first access, and
 * results, refresh and method lookup all go through these. Numeric presentation comes from the
 * current project on each read.
 */
namespace Syrofen.LoadBuilder.Application
{
	#region Using Directives

	using Syrofen.Framework.Application;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Windows.Forms.Application;
	using Syrofen.Framework.Windows.Forms.Support.Wizard;
	using Syrofen.LoadBuilder.Adapting;
	using Syrofen.LoadBuilder.Calculations;
	using Syrofen.LoadBuilder.Domain;
	using Syrofen.LoadBuilder.Support;


	#endregion Using Directives

	public abstract class LoadBuilderListViewControlModelBase : SyrofenUserControlModel
	{
		#region Member Variables

		/// <summary>
		/// Created on first read of LoadBuilderListViewModel and disposed with this object.
		/// </summary>
		LoadBuilderManagerListViewModel m_modelLoadBuilderManager;
		LoadBuilderManagerBase m_managerLoadBuilder;
		InputDataContext m_context;
		#endregion	Member Variables

		#region	Constructor

		public LoadBuilderListViewControlModelBase(IApplicationModel aapplicationmodel, LoadBuilderManagerBase amanagerLoadBuilder)
			:base(@"LoadBuilderListViewControlModelBase", aapplicationmodel)
		{
			m_managerLoadBuilder = amanagerLoadBuilder;
		}

		#endregion	Constructor

		#region IUserControlModel Members

		public override void Dispose()
		{
			if (m_modelLoadBuilderManager != null)
			{
				m_modelLoadBuilderManager.Dispose();
			}

			base.Dispose();
		}

		/// <summary>
		/// Context is stored only here, so Context returns null until this has been called.
		/// </summary>
		public virtual void InitializeLoadBuilderListViewModel(InputDataContext acontext)
		{
			m_context = acontext;
		}
		#endregion IUserControlModel Member

		#region Public Interface

		/// <summary>
		/// Explicit cast, so a position holding another element type throws InvalidCastException.
		/// </summary>
		public LoadBuildMethodBase GetLoadBuilderMethodAt(int aintPosition)
		{
			return (LoadBuildMethodBase)LoadBuilderManager.ElementAt(aintPosition);
		}

		/// <summary>
		/// Reading LoadBuilderListViewModel creates the list view model if it does not exist yet.
		/// </summary>
		public void Refresh()
		{
			LoadBuilderListViewModel.Refresh();
		}
		#endregion Public Interface

		#region Public Factory Interface

		/// <summary>
		/// Returns a new form model on each call.
		/// </summary>
		public SyrofenWizardFormModel NewWizardFormModel()
		{
			return new SyrofenWizardFormModel(@"LoadBuilderWizardFormModel", ApplicationModel);
		}
		#endregion Public Factory Interface

		#region Properties

		#region LoadBuilderListViewModel

		public virtual LoadBuilderManagerListViewModelBase LoadBuilderListViewModel
		{
			get
			{
				if (m_modelLoadBuilderManager == null)
				{
					// Takes its numeric presentation manager from the overridable
					// NewNumericPresentationManager.
					m_modelLoadBuilderManager = new LoadBuilderManagerListViewModel(LoadBuilderManager, NewNumericPresentationManager());
				}
				return m_modelLoadBuilderManager;
			}
		}
		#endregion LoadBuilderManagerListModel

		#region Context

		public virtual InputDataContext Context
		{
			get
			{
				return m_context;
			}
		}
		#endregion Context

		#region LoadBuilderManager

		public LoadBuilderManagerBase LoadBuilderManager
		{
			get
			{
				return m_managerLoadBuilder;
			}
		}
		#endregion LoadBuilderManager

		#region NumericPresentationManager

		public NumericPresentationManager NumericPresentationManager
		{
			get
			{
				// Read from the current project on every access, not cached.
				return DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager;
			}
		}
		#endregion NumericPresentationManager

		#region LoadBuilderResults

		public LoadBuildResult LoadBuilderResults
		{
			get
			{
				return LoadBuilderListViewModel.LoadBuildResults;
			}
		}
		#endregion LoadBuilderResults
		#endregion Properties

		#region Protected Interface

		/// <summary>
		/// By default returns the same current-project manager as the NumericPresentationManager
		/// property; subclasses may supply another.
		/// </summary>
		protected virtual NumericPresentationManager NewNumericPresentationManager()
		{
			return DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager;
		}
		#endregion Protected Interface
	}
}
