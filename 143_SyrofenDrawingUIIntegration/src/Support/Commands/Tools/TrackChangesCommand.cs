using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Support.User;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Tools
{
	/// <summary>
	/// Ribbon Command from the TrackChanges menu
	/// </summary>
	public class TrackChangesCommand : RibbonCommandBase
	{
		/// <summary>
		/// Ribbon Command from the TrackChanges menu
		/// </summary>
		/// <param name="parentFormUIModel"></param>
		public TrackChangesCommand(SyrofenParentFormUIModelBase parentFormUIModel)
			: base("ToolsTrackChanges", parentFormUIModel)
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
			var actionFactory = DomainApplicationModel.GetActionFactory<GraphicalActionFactory>();
			// Passes true to the track changes action factory.
			var action = actionFactory.GetTrackChangesAction(true);
			action.Execute();
		}
	}
}
