using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.User;
using Syrofen.Drawing.Domain;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.View
{
	/// <summary>
	/// Ribbon Command from the View menu which calls the GraphicalApplicationModel to run the RefreshAnnotationsAction.
	/// </summary>
	public class RefreshDrawingCommand : RibbonCommandBase
	{
		#region Properties

		private DrawingControlDelegate DrawingControlDelegate { get; set; }
		private bool IsRefreshingDrawing { get; set; }
		#endregion

		/// <summary>
		/// Ribbon Command from the View menu which calls the GraphicalApplicationModel to run the RefreshAnnotationsAction.
		/// </summary>
		/// <param name="parentFormUIModel"></param>
		public RefreshDrawingCommand(SyrofenParentFormUIModelBase parentFormUIModel, DrawingControlDelegate drawingControlDelegate)
			: base("ViewRefreshDrawing", parentFormUIModel)
		{
			DrawingControlDelegate = drawingControlDelegate;
		}

		/// <summary>
		/// Execute the command
		/// </summary>
		/// <param name="parameter"></param>
		public override void Execute(object parameter)
		{
			// Guards against running the refresh again while one is already in progress on the
			// same command.
			if (!IsRefreshingDrawing)
			{
				IsRefreshingDrawing = true;
				try
				{
					// Drawing is suspended so the annotation refresh does not repaint the control
					// mid-update.
					DrawingControlDelegate().SuspendDrawing();

					var actionFactory = DomainApplicationModel.GetActionFactory<GraphicalActionFactory>();
					var action = actionFactory.GetRefreshAnnotationAction();
					action.Execute();
				}
				finally
				{
					// Always resumed, even if the action throws; otherwise the control would stay
					// suspended. The delegate is called again, so it must still return the control
					// here.
					DrawingControlDelegate().ResumeDrawing(true);
					IsRefreshingDrawing = false;
				}
			}
		}

		/// <summary>
		/// Is Command Enabled
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public override bool CanExecute(object parameter)
		{
			// The delegate is called on each check and must return a control for the command to be
			// enabled.
			return CanExecuteForLockState(CommandName) && IsCurrentProjectOpen && DrawingControlDelegate() != null;
		}
	}
}
