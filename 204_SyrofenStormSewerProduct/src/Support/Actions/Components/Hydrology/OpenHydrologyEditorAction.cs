/*
 * Opens the hydrograph editor as a modal dialog over the application's owner window and builds its
 * form model from the application model. ExecuteImpl ignores the dialog result, always returns
 * true and records no feature-tracking mark of its own.
 */
namespace Syrofen.StormSewerProduct.Support.Actions.Components.Hydrology
{
	#region Imports

	using Syrofen.Framework.Application;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Support.Actions;
	using Syrofen.Framework.Windows.Forms.Library;
	using Syrofen.StormSewerProduct.Application.Components.Hydrology;
	using Syrofen.StormSewerProduct.Forms.Components.Hydrology;

	#endregion

	public class OpenHydrologyEditorAction : ActionBase<bool, IQueryApplicationState>
	{
		public OpenHydrologyEditorAction(IQueryApplicationState queryApplicationState) : base("OpenHydrologyEditorAction", queryApplicationState)
		{ }

		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			HydrographEditorFormModel formModel = new HydrographEditorFormModel(applicationModel);
			HydrographEditorForm form = new HydrographEditorForm(formModel);
			FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true);
			return true;
		}
	}
}
