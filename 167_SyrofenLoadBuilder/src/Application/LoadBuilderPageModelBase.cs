/*
 * Holds the dependencies shared by a LoadBuilder wizard page model: message handler, list view
 * model, input context, element manager and numeric presentation manager. They are set once in the
 * constructor and exposed read-only. Warnings go straight to the injected handler without tracing.
 * The manager is exposed as the interface, without a cast.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.User;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;


namespace Syrofen.LoadBuilder.Application
{
	public abstract class LoadBuilderPageModelBase : WizardPageModel, IMessageHandler
	{
		#region Fields (5) 

		private IListViewEditorModel m_listviewmodel;
		private InputDataContext m_context;
		private IDisconnectedElementManager m_manager;
		private IMessageHandler m_handler;
		private NumericPresentationManager m_npm;

		#endregion Fields 

		#region Constructors (1) 

		public LoadBuilderPageModelBase(IMessageHandler ahandler,
											IListViewEditorModel alistviewmodel,
											InputDataContext acontext,
											IDisconnectedElementManager amanager,
											NumericPresentationManager anpm)
		{
			m_npm = anpm;
			m_listviewmodel = alistviewmodel;
			m_context = acontext;
			m_manager = amanager;
			m_handler = ahandler;
		}

		#endregion Constructors 

		#region Properties (6) 

		public IListViewEditorModel LoadBuilderListViewEditorModel
		{
			get { return m_listviewmodel; }
		}

		public LoadBuilderMethods LoadBuilderMethodType
		{
			// Requires the list view model to derive from LoadBuilderManagerListViewModelBase, or
			// the getter throws.
			get { return ((LoadBuilderManagerListViewModelBase)LoadBuilderListViewEditorModel).ActiveLoadBuilderMethodForNewRuns; }
		}

		public InputDataContext Context
		{
			get { return m_context; }
		}

		public IDisconnectedElementManager LoadBuilderManager
		{
			get { return m_manager; }
		}

		public NumericPresentationManager NumericPresentationManager
		{
			get { return m_npm; }
		}

		// Protected Properties (1) 

		protected IMessageHandler MessageHandler
		{
			get { return m_handler; }
		}

		#endregion Properties 

		#region IMessageHandler Members

		public void ShowWarning(string astringMessage)
		{
			// A null handler passed to the constructor makes this throw a NullReferenceException.
			MessageHandler.ShowWarning(astringMessage);
		}

		#endregion
	}
}
