using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.View
{
	/// <summary>
	/// Ribbon Command from the View menu to toggle the zoom toolbar
	/// </summary>
	public class ShowZoomToolbarCommand : RibbonCommandBase
	{
		/// <summary>
		/// Ribbon Command from the View menu to toggle the zoom toolbar
		/// </summary>
		/// <param name="parentFormUIModel"></param>
		public ShowZoomToolbarCommand(SyrofenParentFormUIModelBase parentFormUIModel)
			: base("ViewZoomSettings", parentFormUIModel)
		{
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
			// Requires the options to implement IGraphicalGlobalUserOptions or the cast throws.
			IGraphicalGlobalUserOptions graphicalGlobalUserOptions = (IGraphicalGlobalUserOptions)ParentFormUIModel.SyrofenParentFormModel.LazyGlobalUserOptions;
			graphicalGlobalUserOptions.ShowZoomToolbar = !graphicalGlobalUserOptions.ShowZoomToolbar;
			// Listeners are told only after the flag flips, so they read the new visibility.
			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ShowZoomToolbar);
		}
	}
}
