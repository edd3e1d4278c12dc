using Syrofen.Framework.Windows.Forms.Support.Actions.File;
using Syrofen.Framework.Windows.Forms.Support.Actions.Help;
using Syrofen.Framework.Windows.Forms.Support.Actions.CONNECT;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Support.Actions
{
	/// <summary>
	/// A factory for producing UIActions.
	/// </summary>
	public class UIActionFactory : ActionFactory
	{
		/// <summary>
		/// Initializes an instance of the <see cref="UIActionFactory"/> class.
		/// </summary>
		/// <param name="queryApplicationState">The model/controller responsible for managing the
		/// state of the entire application.
		/// </param>
		public UIActionFactory( IQueryUIApplicationState queryApplicationState ) 
			: base( queryApplicationState )
		{
		}

		/// <summary>
		/// Gets an IUIAction instance that will open the Project Properties form.
		/// </summary>
		/// <returns></returns>
		public OpenProjectPropertiesAction GetOpenProjectPropertiesAction()
		{
			// The action receives the UI-specific state, which is also an IQueryApplicationState,
			// so it satisfies the action's base type.
			return new OpenProjectPropertiesAction( QueryApplicationState );
		}

		/// <summary>
		/// Gets an IUIAction instance that will open the help about box.
		/// </summary>
		public OpenAboutBoxAction GetOpenAboutBoxAction()
		{
			return new OpenAboutBoxAction( QueryApplicationState );
		}

		#region Notes Methods
		/// <summary>
		/// Gets an IAction instance that will show an Edit Notes dialog, allowing the user to edit notes.
		/// </summary>
		/// <param name="editorModel">An IElementEditorModel instance for the data being edited.</param>		
		/// <param name="fieldName">The name of the field being edited.</param>
		/// <returns>An IAction instance that will show an Edit Notes dialog.</returns>
		public virtual EditNotesAction GetEditNotesAction( IElementEditorModel editorModel, string fieldName )
		{
			// Only the general application state is needed here, so the state is requested as
			// IQueryApplicationState rather than the UI variant.
			return new EditNotesAction( GetQueryApplicationState<IQueryApplicationState>(), editorModel, fieldName );
		}

		#endregion

		#region CONNECT Actions

		/// <summary>
		/// Gets an IUIAction instance that will open the CONNECT Options dialog.
		/// </summary>
		/// <returns></returns>
		public OpenCONNECTProjectOptionsAction GetOpenCONNECTProjectOptionsAction()
		{
			return new OpenCONNECTProjectOptionsAction( GetQueryApplicationState<IQueryApplicationState>() );
		}

		/// <summary>
		/// Gets an IUIAction instance that will open the Feature Level Selector tool.
		/// </summary>
		/// <returns></returns>
		public OpenFeatureLevelSelectorToolAction GetOpenFeatureLevelSelectorToolAction( IWin32Window ownerWindow )
		{
			// The owner window is kept by the action and later used both to parent its warnings
			// and to supply the handle passed to the licence dialog.
			return new OpenFeatureLevelSelectorToolAction( GetQueryApplicationState<IQueryApplicationState>(), ownerWindow );
		}

		#endregion

		#region Properties
		/// <summary>
		/// Gets the queryUIApplicationState as an IQueryUIApplicationState object.
		/// Enables the clients to invoke UI specific methods on the IQueryApplicationState object.
		/// </summary>
		private IQueryUIApplicationState QueryApplicationState
		{
			// Each read goes through the base lookup, so callers always get the state as
			// IQueryUIApplicationState without holding a second reference.
			get { return GetQueryApplicationState<IQueryUIApplicationState>(); }
		}		
		#endregion
	}
}
