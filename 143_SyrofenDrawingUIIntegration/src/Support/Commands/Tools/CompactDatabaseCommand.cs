using Syrofen.Drawing.Domain;
using Syrofen.Drawing.UI.Integration.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.User;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Tools
{
	/// <summary>
	/// Ribbon Command from the Tools menu to compact the current project's database
	/// </summary>
	public class CompactDatabaseCommand : RibbonBackstageCommand
	{
		#region Properties

		private IParentFormEx ParentForm { get; set; }
		#endregion

		/// <summary>
		/// Ribbon Command from the Tools menu to compact the current project's database
		/// </summary>
		/// <param name="parentFormUIModel"></param>
		/// <param name="parentForm"></param>
		/// <param name="ribbonServices"></param>
		public CompactDatabaseCommand(SyrofenParentFormUIModelBase parentFormUIModel,
			IParentFormEx parentForm, IRibbonServices ribbonServices)
			: base("ToolsCompactDatabase", parentFormUIModel, CommandType.CompactDatabase, true, false, ribbonServices)					
		{
			ParentForm = parentForm;
		}

		/// <summary>
		/// Is Command Enabled
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public override bool CanExecute(object parameter)
		{
			// Only the lock state is checked here; an open project is not required.
			return CanExecuteForLockState(CommandName);
		}

		/// <summary>
		/// Execute the command
		/// </summary>
		/// <param name="parameter"></param>
		public override void Execute(object parameter)
		{
			// The base backstage command runs the compact first; the view is then zoomed as on
			// opening. ParentForm must be a GraphicalDrawingRibbonParentForm or this cast throws.
			base.Execute(parameter);
			((GraphicalDrawingRibbonParentForm)ParentForm).ZoomOnOpen();
		}
	}
}
