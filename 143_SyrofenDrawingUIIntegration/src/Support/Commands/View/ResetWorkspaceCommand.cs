using System.Windows;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.User;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.View
{
	/// <summary>
	/// Ribbon Command from the View menu which raises the given routed event to reset the workspace.
	/// </summary>
	public class ResetWorkspaceCommand : RibbonCommandBase
	{
		#region Properties

		private RoutedEventHandler RoutedEvent { get; set; }
		#endregion

		/// <summary>
		/// Ribbon Command from the View menu which raises the given routed event to reset the workspace.
		/// </summary>
		/// <param name="parentFormUIModel"></param>
		public ResetWorkspaceCommand(SyrofenParentFormUIModelBase parentFormUIModel, RoutedEventHandler routedEvent)
			: base("ToolsResetDocking", parentFormUIModel)
		{
			// The command only raises this handler; the reset work itself is done by whoever
			// supplied it.
			RoutedEvent = routedEvent;
		}

		/// <summary>
		/// Is Command Enabled
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public override bool CanExecute(object parameter)
		{
			switch (ApplicationLockType)
			{
				//Only available while the program is not locked
				case ApplicationLockType.None:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Execute the command
		/// </summary>
		/// <param name="parameter"></param>
		public override void Execute(object parameter)
		{
			// This object is passed as the sender, and the event arguments carry no routed event.
			RoutedEvent(this, new RoutedEventArgs());
		}
	}
}
