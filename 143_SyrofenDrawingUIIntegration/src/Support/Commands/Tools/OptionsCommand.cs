using System;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Tools
{
	/// <summary>
	/// Ribbon Command for graphical Options menu item
	/// </summary>
	public class OptionsCommand : RibbonCommand
	{
		/// <summary>
		/// Ribbon Command for graphical Options menu item
		/// </summary>
		/// <param name="parentFormUIModel"></param>
		/// <param name="commandType"></param>
		/// <param name="optionsEventHandler"></param>
		public OptionsCommand(SyrofenParentFormUIModelBase parentFormUIModel, CommandType commandType,
			EventHandler optionsEventHandler)
			: base("ToolsOptions", parentFormUIModel, commandType, true)
		{
			OptionsEventHandler = optionsEventHandler;
		}

		/// <summary>
		/// Execute the command
		/// </summary>
		/// <param name="parameter"></param>
		public override void Execute(object parameter)
		{
			// Routes through the UI model with the supplied handler rather than acting directly.
			ParentFormUIModel.ExecuteCommand(CommandType, OptionsEventHandler);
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

		private EventHandler OptionsEventHandler { get; set; }
	}
}
