/*
 * A docking user control model marked Obsolete with error set to true, so any code that references
 * it fails to compile. It stores an input context and builds its list view model lazily through
 * the abstract NewLoadBuilderManagerListViewModel. Results are read through a cast of that model.
 * Project events are ignored, no selection editor model is offered, and warnings are only traced.
 * Dispose disposes the list view model if it was created, then calls the base.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Support;

namespace Syrofen.LoadBuilder.Application
{
	[Obsolete("Do not use this.  It is an old version.", true)]
	public abstract class LoadBuilderUserControlModelBase : SyrofenDockingUserControlModel, IMessageHandler
	{
		#region Fields (2) 

		private InputDataContext context;
		private IListViewEditorModel m_modelLoadBuilder;
		
		#endregion Fields 

		#region Constructors (1) 

		public LoadBuilderUserControlModelBase(IDomainApplicationModel amodel, InputDataContext context)
			: base(@"LoadBuilder", amodel)
		{
			this.context = context;
		}

		#endregion Constructors 

		#region Properties (2) 

		public InputDataContext Context
		{
			get { return context; }
		}

		public LoadBuildResult LoadBuilderResults
		{
			// Reading this creates the list view model if needed; the factory's result must be a
			// LoadBuilderManagerListViewModelBase for the cast to hold.
			get { return ((LoadBuilderManagerListViewModelBase)LoadBuilderListViewEditorModel).LoadBuildResults; }
		}

		#endregion Properties 


		#region Methods (6) 

		// Public Methods (5) 

		public override void HandleProjectChanged(ProjectEventArgs e)
		{

		}

		public override void HandleProjectClosed(ProjectEventArgs e)
		{

		}

		public override void HandleProjectOpened(ProjectEventArgs e)
		{

		}

		public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
		{
			// Returning null leaves no selection to edit in a property grid.
			return null;
		}

		public override void Dispose()
		{
			if (m_modelLoadBuilder != null)
			{
				// Disposes the list view model only if LoadBuilderListViewEditorModel has created
				// it.
				m_modelLoadBuilder.Dispose();
			}

			base.Dispose();
		}

		// Protected Methods (1) 

		protected abstract LoadBuilderManagerListViewModelBase NewLoadBuilderManagerListViewModel();

		#endregion Methods 

		#region Properties (1) 

		// Public Properties (1) 

		public IListViewEditorModel LoadBuilderListViewEditorModel
		{
			get
			{
				if (m_modelLoadBuilder == null)
				{
					// The subclass factory runs on the first access only; later reads return the
					// cached instance.
					m_modelLoadBuilder = NewLoadBuilderManagerListViewModel();
				}
				return m_modelLoadBuilder;
			}
		}

		#endregion Properties 

		#region IMessageHandler Members

		public void ShowWarning(string astringMessage)
		{
			// The warning is only written to the trace and is not shown to the user.
			TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "ShowWarning", astringMessage);
		}

		#endregion
	}
}
