using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.User;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Tools
{
	/// <summary>
	/// Ribbon Command from the Tools menu to the start the Synchronize Drawing process
	/// </summary>
	public class SynchronizeDrawingCommand : RibbonCommandBase
	{
		#region Properties

		private IParentFormEx ParentForm { get; set; }
		private IRibbonServices RibbonServices { get; set; }
		#endregion

		/// <summary>
		/// Ribbon Command from the Tools menu to the start the Synchronize Drawing process
		/// </summary>
		/// <param name="parentFormUIModel"></param>
		/// <param name="parentForm"></param>
		/// <param name="ribbonServices"></param>
		public SynchronizeDrawingCommand(SyrofenParentFormUIModelBase parentFormUIModel,
			IParentFormEx parentForm, IRibbonServices ribbonServices)
			: base("ToolsSynchronizeDrawing", parentFormUIModel)
		{
			ParentForm = parentForm;
			RibbonServices = ribbonServices;
		}

		/// <summary>
		/// Is Command Enabled
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public override bool CanExecute(object parameter)
		{
			return CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;
		}

		/// <summary>
		/// Execute the command
		/// </summary>
		/// <param name="parameter"></param>
		public override void Execute(object parameter)
		{
			// The backstage is closed first so the progress form shows over the drawing.
			RibbonServices.IsBackstageOpen = false;

			// The progress form is owned by the parent form only when that form is an
			// IWin32Window; otherwise null is passed as owner.
			ProgressIndicatorForm progressIndicator = new ProgressIndicatorForm(true, ParentForm as System.Windows.Forms.IWin32Window);
			var synchronizeDrawingAction =
				ParentFormUIModel.ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetSynchronizeDrawingAction(progressIndicator);
			synchronizeDrawingAction.Execute();

			// Usage is marked only after the action returns without throwing.
			ParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsSyncronizeDrawing);
		}
	}
}
