/*
 * Gates a LoadBuilder run behind validation on a wizard page control model. Execute calls the
 * subclass's Validate, then Commit, then Run, so nothing is committed or run when validation
 * fails. Run passes the shared input context and this page, as message handler, to the list view
 * model, and counts a run that produced no results as a failure after warning the user. Warnings
 * are traced and then forwarded to the handler given to the constructor. Dispose only raises the
 * flag that IsDisposed reports.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;

namespace Syrofen.LoadBuilder.Application
{
	public abstract class LoadBuilderPageControlModelBase : WizardPageControlModel, IMessageHandler
	{
		#region Fields (7) 

		private IListViewEditorModel m_listviewmodel;
		private InputDataContext m_context;
		private IDisconnectedElementManager m_manager;
		private IMessageHandler m_handler;
		private NumericPresentationManager m_npm;
		private bool m_boolIsDisposed;

		private string m_stringValidationMessage = string.Empty;

		#endregion Fields 

		#region Constructors (1) 

		public LoadBuilderPageControlModelBase(IMessageHandler ahander, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
		{
			m_npm = anpm;
			m_listviewmodel = alistviewmodel; 
			m_context = acontext; 
			m_manager = amanager;
			m_handler = ahander;
		}

		#endregion Constructors 

		#region Methods (5) 

		// Public Methods (5) 

		public override void Dispose()
		{
			// Only sets the flag read by IsDisposed; no field is released here.
			m_boolIsDisposed = true;
		}

		public bool Execute(IProgressIndicator aindicator)
		{
			bool retVal = false;
			// Commit and Run are reached only when Validate returns true; otherwise false is
			// returned with nothing committed.
			if (Validate())
			{
				Commit();
				retVal = Run(aindicator);
			}
			return retVal;
		}

		public abstract bool Validate();

		public abstract void Commit();

		/// <summary>
		/// Runs the LoadBuilder from the listview model.
		/// </summary>
		/// <returns>Returns a boolean value indicating whether the LoadBuilder was run succesfully or not.</returns>
		public virtual bool Run(IProgressIndicator aindicator)
		{
			// The cast requires the injected list view model to derive from
			// LoadBuilderManagerListViewModelBase, or an InvalidCastException is thrown. Passing
			// this as the handler routes warnings raised during the run through ShowWarning below.
			bool retVal = ((LoadBuilderManagerListViewModelBase)LoadBuilderListViewEditorModel).Run(
																		Context,
																		this,
																		aindicator);

			if (retVal)
			{
				bool resultsAvailable = ((LoadBuilderManagerListViewModelBase)LoadBuilderListViewEditorModel).HasResults();
				if (!resultsAvailable)
				{
					this.ShowWarning(TextManager.Current["NoResultsAvailable"]);
				}	
				// retVal is true here, so the result equals resultsAvailable: a run that succeeded
				// but left no results reports false.
				return retVal & resultsAvailable;
			}
			else
			{
				return retVal;
			}
		}

		#endregion Methods 

		#region Properties (8) 

		public IListViewEditorModel LoadBuilderListViewEditorModel
		{
			get { return m_listviewmodel; }
		}

		public LoadBuilderMethods LoadBuilderMethodType
		{
			// Same cast as in Run; the getter throws if the list view model is of another type.
			get { return ((LoadBuilderManagerListViewModelBase)LoadBuilderListViewEditorModel).ActiveLoadBuilderMethodForNewRuns; }
		}

		public InputDataContext Context
		{
			get { return m_context; }
		}

		public Syrofen.LoadBuilder.Domain.LoadBuilderManagerBase LoadBuilderManager
		{
			// The manager given to the constructor must be a LoadBuilderManagerBase, or this
			// getter throws.
			get { return (Syrofen.LoadBuilder.Domain.LoadBuilderManagerBase)m_manager; }
		}


		public string ValidationMessage
		{
			get { return m_stringValidationMessage; }
			set { m_stringValidationMessage = value; }
		}

		public NumericPresentationManager NumericPresentationManager
		{
			get { return m_npm; }
		}

		public bool IsDisposed {
			get { return m_boolIsDisposed; }
		}

		// Private Properties (1) 

		private IMessageHandler MessageHandler
		{
			get { return m_handler; }
		}

		#endregion Properties 
		
		#region IMessageHandler Members

		public void ShowWarning(string astringMessage)
		{
			// The message is traced before it is shown, so it is logged even if the handler fails.
			TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "ShowWarning", astringMessage);
			MessageHandler.ShowWarning(astringMessage);
		}

		#endregion
	}
}
