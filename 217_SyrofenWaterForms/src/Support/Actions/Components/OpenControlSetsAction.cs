using System.Windows.Forms;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.Application.Components.LogicalControls;
using Syrofen.Water.Forms.Forms.Components.LogicalControls;

namespace Syrofen.Water.Forms.Support.Actions.Components
{
	/// <summary>
	/// Opens the logical control set manager (LogicalControlSetManagerEditorForm over
	/// LogicalControlSetManagerFormModel) on the current project (its callers are the water action
	/// factory and the operational alternative's "edit control sets" command).
	/// Returns whether the manager was closed with OK.
	/// </summary>
	public class OpenControlSetsAction : ActionBase<bool, IQueryGraphicalApplicationState>
	{
		public OpenControlSetsAction(IQueryGraphicalApplicationState queryApplicationState)
			: base("OpenControlSetsAction", queryApplicationState)
		{
		}

		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			LogicalControlSetManagerEditorForm form = new LogicalControlSetManagerEditorForm(new LogicalControlSetManagerFormModel(applicationModel));
			return FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true) == DialogResult.OK;
		}
	}
}
