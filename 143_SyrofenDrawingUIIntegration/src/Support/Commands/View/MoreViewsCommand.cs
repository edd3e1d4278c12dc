using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.View
{
	/// <summary>
	/// Ribbon Command for graphical View-MoreViews menu item
	/// </summary>
	public class MoreViewsCommand : RibbonCommandBase
	{
		/// <summary>
		/// Ribbon Command for graphical View-MoreViews menu item
		/// </summary>
		/// <param name="parentFormUIModel"></param>
		public MoreViewsCommand(SyrofenParentFormUIModelBase parentFormUIModel)
			: base("ViewMoreViews", parentFormUIModel)
		{
		}

		/// <summary>
		/// Ribbon Command for graphical View-MoreViews menu item
		/// </summary>
		/// <param name="parentFormUIModel"></param>
		/// <param name="name"></param>
		public MoreViewsCommand(SyrofenParentFormUIModelBase parentFormUIModel, string name) :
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
			// Depends only on the lock state; no open project is required, unlike the other View
			// toggles.
			switch (ApplicationLockType)
			{
				//Only available while the program is not locked
				case ApplicationLockType.None:
					return true;
				default:
					return false;
			}
		}
	}
}
