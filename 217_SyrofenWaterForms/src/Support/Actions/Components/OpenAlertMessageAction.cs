using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Water.Forms.Support.Actions.Components
{
	/// <summary>
	/// The water action factory's alert message editor action. The tree
	/// holds the alert message form model (AlertMessageFormModel) but no alert message form, so
	/// this action tells the user that the editor is not available here and returns false.
	/// </summary>
	public class OpenAlertMessageAction : ActionBase<bool, IQueryApplicationState>
	{
		public OpenAlertMessageAction(IQueryApplicationState queryApplicationState)
			: base("OpenAlertMessageAction", queryApplicationState)
		{
		}

		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			MessageBoxLibrary.ShowWarning(applicationModel.UserInterface.OwnerWindow, "The alert message editor is not available in this build.", applicationModel.Description.Label);
			return false;
		}
	}
}
