using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands
{
	/// <summary>
	/// Ribbon Command for a drop down that takes no action itself
	/// </summary>
	public class RibbonDropDownOnlyCommand : RibbonCommandBase
	{
		/// <summary>
		/// Ribbon Command for a drop down that takes no action itself
		/// </summary>
		/// <param name="parentFormUIModel"></param>
		/// <param name="name"></param>
		public RibbonDropDownOnlyCommand(SyrofenParentFormUIModelBase parentFormUIModel, string name) :
			base(name, parentFormUIModel)
		{

		}

		/// <summary>
		/// Execute the command
		/// </summary>
		/// <param name="parameter"></param>
		public override void Execute(object parameter)
		{
			//Drop down command takes no action
		}

		/// <summary>
		/// Is Command Enabled
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public override bool CanExecute(object parameter)
		{
			// Disabled while the lock state forbids this command or no project is open, even
			// though Execute does nothing.
			return CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;
		}
	}
}
