using System;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.View
{
	/// <summary>
	/// Ribbon Command for graphical View-MoreViews menu items for Open Docking Views
	/// </summary>
	public class OpenDockingViewCommand : RibbonCommandBase
	{
		#region Properties

		private DockingManagerType DockingManager { get; set; }
		private Guid FeatureTrackingGUID { get; set; }
		#endregion

		/// <summary>
		/// Ribbon Command for graphical View-MoreViews menu items for Open Docking Views
		/// </summary>
		/// <param name="parentFormUIModel"></param>
		/// <param name="dockingManager"></param>
		/// <param name="featureTrackingGuid"></param>
		public OpenDockingViewCommand(SyrofenParentFormUIModelBase parentFormUIModel,
			DockingManagerType dockingManager, Guid featureTrackingGuid)
			: base(dockingManager.ToString(), parentFormUIModel)
		{
			DockingManager = dockingManager;
			FeatureTrackingGUID = featureTrackingGuid;
		}

		/// <summary>
		/// Execute the command
		/// </summary>
		/// <param name="parameter"></param>
		public override void Execute(object parameter)
		{
			// The docking view is shown through an action from the application's factory, which
			// receives the feature tracking id along with the view type.
			ActionFactory actionFactory = ParentFormUIModel.ApplicationModel.GetActionFactory<ActionFactory>();
			Syrofen.Framework.Support.Actions.IAction<bool> action = actionFactory.GetShowDockingManagerAction(FeatureTrackingGUID, DockingManager);
			action.Execute();
		}

		/// <summary>
		/// Is Command Enabled
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public override bool CanExecute(object parameter)
		{
			// Enabled whenever the application is unlocked, whether or not a project is open.
			switch (ApplicationLockType)
			{
				case ApplicationLockType.None:
					return true;
				default:
					return false;
			}
		}
	}
}
