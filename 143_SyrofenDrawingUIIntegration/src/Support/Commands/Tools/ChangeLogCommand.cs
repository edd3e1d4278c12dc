using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Tools
{
	/// <summary>
	/// Ribbon Command from the Tools>Show Change Log menu
	/// </summary>
	public class ChangeLogCommand : RibbonCommandBase
	{
		/// <summary>
		/// Ribbon Command from the Tools>Show Change Log menu
		/// </summary>
		/// <param name="parentFormUIModel"></param>
		public ChangeLogCommand(SyrofenParentFormUIModelBase parentFormUIModel)
			: base("ToolsChangeLog", parentFormUIModel)
		{
		}

		/// <summary>
		/// Is Command Enabled
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public override bool CanExecute(object parameter)
		{
			// Needs an open project whose model supports element change logging; the lock state is
			// not checked.
			return IsCurrentProjectOpen && DomainApplicationModel.SupportsDomainElementChangeLogging;
		}

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <param name="parameter"></param>
        public override void Execute(object parameter)
		{
			var actionFactory = DomainApplicationModel.GetActionFactory<GraphicalActionFactory>();
			var action = actionFactory.GetOpenChangeLogAction();
			action.Execute();
		}
	}
}
