using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.View
{
	/// <summary>
	/// Ribbon Command from the View menu to toggle auto-refresh
	/// </summary>
	public class AutoRefreshCommand : RibbonCommandBase
	{
		/// <summary>
		/// Ribbon Command from the View menu to toggle auto-refresh
		/// </summary>
		/// <param name="parentFormUIModel"></param>
		public AutoRefreshCommand(SyrofenParentFormUIModelBase parentFormUIModel)
			: base("ViewAutoRefresh", parentFormUIModel)
		{
		}

		/// <summary>
		/// Execute the command
		/// </summary>
		/// <param name="parameter"></param>
		public override void Execute(object parameter)
		{
			// The lazy global options must implement IGraphicalGlobalUserOptions; any other type
			// makes this cast throw.
			IGraphicalGlobalUserOptions graphicalGlobalUserOptions =
				(IGraphicalGlobalUserOptions)ParentFormUIModel.SyrofenParentFormModel.LazyGlobalUserOptions;
			// Each run flips the setting, so two runs restore it.
			graphicalGlobalUserOptions.AutoRefresh = !graphicalGlobalUserOptions.AutoRefresh;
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
	}
}
