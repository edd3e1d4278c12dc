/*
 * Opens the peak flow estimated storage calculator as a modal dialog. ExecuteImpl builds the form
 * model from the application model, wraps it in the editor form and shows it over the
 * application's owner window.
 */
namespace Syrofen.StormSewerProduct.Support.Actions.Components.Calculators
{
	#region Imports


	using Syrofen.Framework.Application;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Support.Actions;
	using Syrofen.Framework.Windows.Forms.Library;
	using Syrofen.StormSewerProduct.Application.Components.Calculators;
	using Syrofen.StormSewerProduct.Forms.Components.Calculators;

	#endregion

	public class OpenPeakFlowEstimatedStorageAction : ActionBase<bool, IQueryApplicationState>
	{
		public OpenPeakFlowEstimatedStorageAction(IQueryApplicationState queryApplicationState)
			: base("OpenPeakFlowEstimatedStorageAction", queryApplicationState)
		{ }

		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			PeakFlowEstimatedStorageEditorFormModel formModel = new PeakFlowEstimatedStorageEditorFormModel(applicationModel);
			PeakFlowEstimatedStorageEditorForm form = new PeakFlowEstimatedStorageEditorForm(formModel);
			FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true);
			// Returns true whatever the user chose, because the result of ShowDialog is discarded.
			return true;
		}
	}
}
