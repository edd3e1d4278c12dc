using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Drawing.Domain;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Tools
{
	/// <summary>
	/// Ribbon Command from the TrackChangesLock menu
	/// </summary>
	public class TrackChangesLockCommand : RibbonCommandBase
	{
		/// <summary>
		/// Ribbon Command from the TrackChangesLock menu
		/// </summary>
		/// <param name="parentFormUIModel"></param>
		public TrackChangesLockCommand(SyrofenParentFormUIModelBase parentFormUIModel)
			: base("ToolsTrackChangesLock", parentFormUIModel)
		{
		}

		/// <summary>
		/// Is Command Enabled
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public override bool CanExecute(object parameter)
		{
			return IsCurrentProjectOpen && DomainApplicationModel.SupportsDomainElementChangeLogging;
		}

		/// <summary>
		/// Execute the command
		/// </summary>
		/// <param name="parameter"></param>
		public override void Execute(object parameter)
		{
			// The current project must be an IDomainProject; the current lock flag is read so the
			// password action knows which way it is switching.
			var changeTrackingLocked = ((IDomainProject)
				DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ChangeTrackingLocked;

			var actionFactory = DomainApplicationModel.GetActionFactory<GraphicalActionFactory>();
			var action = actionFactory.GetOpenTrackChangesPasswordAction(changeTrackingLocked);
			action.Execute();
		}
	}
}
