using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Tools
{
	/// <summary>
	/// Ribbon Command from the Tools menu for the default change tracking
	/// </summary>
	public class DefaultChangeTrackingCommand : RibbonCommandBase
	{
		/// <summary>
		/// Ribbon Command from the Tools menu for the default change tracking
		/// </summary>
		/// <param name="parentFormUIModel"></param>
		public DefaultChangeTrackingCommand(SyrofenParentFormUIModelBase parentFormUIModel)
			: base("ToolsDefaultChangeTracking", parentFormUIModel)
		{
		}

		/// <summary>
		/// Is Command Enabled
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public override bool CanExecute(object parameter)
		{
			return true;
		}

		/// <summary>
		/// Execute the command
		/// </summary>
		/// <param name="parameter"></param>
		public override void Execute(object parameter)
		{
			GraphicalActionFactory actionFactory = DomainApplicationModel.GetActionFactory<GraphicalActionFactory>();
			// Passes false to the change tracking action factory.
			Syrofen.Framework.Support.Actions.IAction<bool> action = actionFactory.GetDefaultChangeTrackingAction(false);
			action.Execute();
		}
	}
}
