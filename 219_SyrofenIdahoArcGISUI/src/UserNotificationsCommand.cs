/*
 * A menu command that opens the user notifications docking window. After the base click handling,
 * it asks the shared docking window manager for it.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using WaterResources= Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.UserNotificationsCommand")]
		[Guid("CA991DCB-0590-46c6-844F-DEC8A6ED0DE6")]
	public class UserNotificationsCommand : ParentCommandBase
	{
		#region Constructors (1) 

		public UserNotificationsCommand() : base()
		{
			SetBitmap(resources.Bitmaps.USERNOTIFICATIONS);
			// The caption key comes from the view group of texts, not the analysis group used by
			// most commands here.
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_VIEW_USER_NOTIFICATIONS);
		}

		#endregion Constructors 

		#region Public methods (1) 

		public override void OnClick()
		{
			base.OnClick();

			DockingWindowManager manager = DockingWindowManager.GetInstance();

			if (manager != null)
			{
				// This opens the window through ShowDockingWindow with a tracking id. Compute and
				// Validate instead call ShowUserNotifications on the same manager.
				manager.ShowDockingWindow( FeatureTrackingGUIDs.AnalysisUserNotifications, DockingManagerType.UserNotifications);
			}
		}

		#endregion Public methods 
	}
}
