/*
 * A docking list view of user notifications, with the inherited zoom-to button hidden and a size
 * of 275 by 350; the component container it owns is released when disposing.
 */
using Syrofen.Framework.Windows.Forms.Components; 

namespace Syrofen.UserDataExtensions.Components
{
	public class UserNotificationValidationListViewControl: UserNotificationDockingListViewControl
	{
		private System.ComponentModel.Container components = null;

        public UserNotificationValidationListViewControl() : base ()
		{		
			InitializeComponent();
			// Hidden after InitializeComponent, since the button comes from the base control.
			toolStripButtonZoomTo.Visible = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing );
        }

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();

            this.Size = new System.Drawing.Size(275, 350);
        }
	}
}
