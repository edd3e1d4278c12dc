using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.DesignStandards.Forms.Forms;
using Syrofen.Framework.EditorModel;

namespace Syrofen.StormSewerProduct.UserControls
{

	#region Class StormSewerProductUserAndDesignStandardNotificationUserControl

	///<summary>
	///</summary>
	public class StormSewerProductUserAndDesignStandardNotificationUserControl :
		SyrofenDockingUserControl
	{
		/// <summary>
		/// This variable is used to keep track of the event handlers
		/// used by the User Notification List View Control.
		/// This information is needed because since the event handlers
		/// were anonymous functions the implementing form cannot add or remove
		/// the zoom to handler.
		/// </summary>
		private ZoomToElementHandler m_delegateZoomToElementHandler;

		/// <summary>
		/// Raised when one of the user notifications is double clicked.
		/// </summary>
		public event ZoomToElementHandler UserNotificationDoubleClicked;

		#region Constructors

		/// <summary>
		/// A constructor used by the SyrofenDockingUserControl.
		/// </summary>
		public StormSewerProductUserAndDesignStandardNotificationUserControl()
		{
			// InitializeComponent subscribes both child lists' double-click events, so a double
			// click on either tab goes to OnUserNotificationDoubleClicked.
			InitializeComponent();
		}
		#endregion Constructors

		#region Public Members

		/// <summary>
		/// Sets the ZoomTo element delegate.
		/// </summary>
		/// <param name="adelegateZoomTo">Zoom to delegate.</param>
		public void SetZoomToElementHandler( ZoomToElementHandler adelegateZoomTo )
		{
			// The same delegate goes to both child lists, so each list can zoom on its own. The
			// fallback field used by OnUserNotificationDoubleClicked is not set here.
			this.designStandardNotificationsControl.SetZoomToElementHandler( adelegateZoomTo );
			this.userNotificationsControl.SetZoomToElementHandler( adelegateZoomTo );
		}
		#endregion Public Members

		#region Protected Members

		/// <summary>
		/// Initializes the bindings.
		/// </summary>
		protected override void InitializeBindings()
		{
			//Issue: Need to make sure that DSM and User Notification are before the child controls so they work properly.
			//Problem: Unknown.  Nothing should reference child control
			//Solution: N/A
			userNotificationsControl.LoadUserControl(
				StormSewerProductUserAndDesignStandardNotificationUserControlModel.UserNotificationUserControlModel );
			designStandardNotificationsControl.LoadUserControl(
				StormSewerProductUserAndDesignStandardNotificationUserControlModel.DesignStandardNotificationsUserControlModel );

			InitializeHelpEx( this, "35122" );
			// Help requests from either child list are routed to this control's help topic instead
			// of each list's own.
			userNotificationsControl.HelpRequested += UserNotifications_HelpRequested;
			designStandardNotificationsControl.HelpRequested += DesignStandardNotifications_HelpRequested;
		}

		/// <summary>
		/// Initializes the visuals.
		/// </summary>
		protected override void InitializeVisually()
		{
			var imgTabControl = new ImageList();

			// The order the icons are added fixes the ImageIndex values used by the list's
			// ItemsChanged handler: 0 information, 1 warning, 2 error. Reordering these lines
			// changes which icon a severity shows.
			imgTabControl.Images.Add( (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["information"] );
			imgTabControl.Images.Add( (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["warning"] );
			imgTabControl.Images.Add( (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["error"] );

			// Tab pages resolve their ImageIndex against this list, so the severity icons only
			// appear once it is assigned.
			tabControlMessages.ImageList = imgTabControl;
		}

		/// <summary>
		/// Initializes the text associated with controls.
		/// </summary>
		protected override void InitializeText()
		{
			// Sets the text associated with the tab pages.
			tabPageUserNotifications.Text = Syrofen.Support.Support.TextManager.Current[tabPageUserNotifications.Name];
			// The text key is the control's Name, so renaming a tab page in the designer changes
			// which text is looked up.
			tabPageDesignStandardNotifications.Text = Syrofen.Support.Support.TextManager.Current[ tabPageDesignStandardNotifications.Name ];
		}

		/// <summary>
		/// Handles the application lock.
		/// </summary>
		/// <param name="sender"><see cref="object"/> the listening to the event.</param>
		/// <param name="e"><see cref="ApplicationLockEventArgs"/> the event args associated with the lock.</param>
		protected override void HandleApplicationLock( object sender, ApplicationLockEventArgs e )
		{
			// ReadOnly locks are not passed to the base handler, so the base lock handling does
			// not apply to this panel in read-only mode. Other lock types are handled as usual.
			if( e.ApplicationLockType != ApplicationLockType.ReadOnly )
				base.HandleApplicationLock( sender, e );
		}

		/// <summary>
		/// Handles the application unlock.
		/// </summary>
		/// <param name="sender"><see cref="object"/> the listening to the event.</param>
		/// <param name="e"><see cref="ApplicationLockEventArgs"/> the event args associated with the lock.</param>
		protected override void HandleApplicationUnlock( object sender, ApplicationLockEventArgs e )
		{
			// This mirrors HandleApplicationLock so that unlocks match locks. A ReadOnly lock is
			// never applied here, so it is never undone here.
			if( e.ApplicationLockType != ApplicationLockType.ReadOnly )
				base.HandleApplicationUnlock( sender, e );
		}
		#endregion Protected Members

		#region Private Members

		/// <summary>
		/// Called when [user notification double clicked].
		/// Uses the passed event in if one has been registered otherwise defaults
		/// to the notification passed by thie control.
		/// </summary>
		/// <param name="aintElementId">An element id to zoom to.</param>
		private void OnUserNotificationDoubleClicked( int aintElementId )
		{
			// NOTE: We check this first so that the 
			// Storm Design Standards can still work, and
			// on shutdown we get rid of the other handler if it exists.
			// (ie: If there is an event handler we will call it and no other)
			if( UserNotificationDoubleClicked != null )
			{
				UserNotificationDoubleClicked( aintElementId );
			}
			else if( m_delegateZoomToElementHandler != null )
			{
				// Used only when nothing subscribes to UserNotificationDoubleClicked. If neither
				// is set, a double click does nothing.
				m_delegateZoomToElementHandler( aintElementId );
			}
		}

		/// <summary>
		/// Gets the type cast user control model.
		/// </summary>
		/// <value>Type cast user control model.</value>
		private StormSewerProductUserAndDesignStandardNotificationUserControlModel StormSewerProductUserAndDesignStandardNotificationUserControlModel
		{
			get
			{
				// Returns null when the model is of another type. InitializeBindings then throws a
				// NullReferenceException when it reads the child models.
				return UserControlModel as StormSewerProductUserAndDesignStandardNotificationUserControlModel;
			}
		}

		/// <summary>
		/// Event handler for the time when the user double clicks on an element within the
		/// user notifications.
		/// </summary>
		/// <param name="aintElementId">Element id related to the notification</param>
		private void UserNotificationsControl_UserNotificationDoubleClicked( int aintElementId )
		{
			// Both tabs funnel into the same dispatcher, so user and design-standard double clicks
			// behave the same.
			OnUserNotificationDoubleClicked( aintElementId );
		}

		/// <summary>
		/// Event handler for the time when the user double clicks on an element within the
		/// design standard notifications.
		/// </summary>
		/// <param name="aintElementId">Element id related to the notification</param>
		private void DesignStandardNotificationsControl_UserNotificationDoubleClicked( int aintElementId )
		{
			OnUserNotificationDoubleClicked( aintElementId );
		}

		/// <summary>
		/// Event handler for a help request within the
		/// design standard notifications.
		/// </summary>
		/// <param name="sender">Sending object.</param>
		/// <param name="hlpevent">HelpEventArgs</param>
		private void DesignStandardNotifications_HelpRequested( object sender, HelpEventArgs hlpevent )
		{
			ShowHelp();

			// Marking the event handled stops WinForms from passing the help request up to the
			// parent controls, so help opens only once.
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Event handler for a help request within the
		/// user notifications.
		/// </summary>
		/// <param name="sender">Sending object.</param>
		/// <param name="hlpevent">HelpEventArgs</param>
		private void UserNotifications_HelpRequested( object sender, HelpEventArgs hlpevent )
		{
			ShowHelp();

			hlpevent.Handled = true;
		}
		#endregion Private Members

		#region Class Code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControlMessages = new System.Windows.Forms.TabControl();
			this.tabPageUserNotifications = new System.Windows.Forms.TabPage();
			this.userNotificationsControl = new StormSewerProductUserNotificationDockingListViewControl();
			this.tabPageDesignStandardNotifications = new System.Windows.Forms.TabPage();
			this.designStandardNotificationsControl = new Syrofen.DesignStandards.Forms.Forms.DesignStandardsMessagesListViewControl();
			this.tabControlMessages.SuspendLayout();
			this.tabPageUserNotifications.SuspendLayout();
			this.tabPageDesignStandardNotifications.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControlMessages
			// 
			this.tabControlMessages.Controls.Add(this.tabPageUserNotifications);
			this.tabControlMessages.Controls.Add(this.tabPageDesignStandardNotifications);
			this.tabControlMessages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControlMessages.Location = new System.Drawing.Point(0, 0);
			this.tabControlMessages.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.tabControlMessages.Name = "tabControlMessages";
			this.tabControlMessages.SelectedIndex = 0;
			this.tabControlMessages.Size = new System.Drawing.Size(669, 340);
			this.tabControlMessages.TabIndex = 0;
			// 
			// tabPageUserNotifications
			// 
			this.tabPageUserNotifications.Controls.Add(this.userNotificationsControl);
			this.tabPageUserNotifications.Location = new System.Drawing.Point(4, 25);
			this.tabPageUserNotifications.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.tabPageUserNotifications.Name = "tabPageUserNotifications";
			this.tabPageUserNotifications.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.tabPageUserNotifications.Size = new System.Drawing.Size(661, 311);
			this.tabPageUserNotifications.TabIndex = 0;
			this.tabPageUserNotifications.Text = "[User Notifications]";
			// 
			// userNotificationsControl
			// 
			this.userNotificationsControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userNotificationsControl.SyrofenContainerControlModel = null;
			this.userNotificationsControl.Location = new System.Drawing.Point(4, 4);
			this.userNotificationsControl.Margin = new System.Windows.Forms.Padding(5);
			this.userNotificationsControl.Name = "userNotificationsControl";
			this.userNotificationsControl.Size = new System.Drawing.Size(653, 303);
			this.userNotificationsControl.TabIndex = 0;
			this.userNotificationsControl.UserNotificationDoubleClicked += new ZoomToElementHandler(this.UserNotificationsControl_UserNotificationDoubleClicked);
			// 
			// tabPageDesignStandardNotifications
			// 
			this.tabPageDesignStandardNotifications.Controls.Add(this.designStandardNotificationsControl);
			this.tabPageDesignStandardNotifications.Location = new System.Drawing.Point(4, 25);
			this.tabPageDesignStandardNotifications.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.tabPageDesignStandardNotifications.Name = "tabPageDesignStandardNotifications";
			this.tabPageDesignStandardNotifications.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.tabPageDesignStandardNotifications.Size = new System.Drawing.Size(661, 311);
			this.tabPageDesignStandardNotifications.TabIndex = 1;
			this.tabPageDesignStandardNotifications.Text = "[Design Standard Messages]";
			// 
			// designStandardNotificationsControl
			// 
			this.designStandardNotificationsControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.designStandardNotificationsControl.SyrofenContainerControlModel = null;
			this.designStandardNotificationsControl.Location = new System.Drawing.Point(4, 4);
			this.designStandardNotificationsControl.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.designStandardNotificationsControl.Name = "designStandardNotificationsControl";
			this.designStandardNotificationsControl.Size = new System.Drawing.Size(653, 303);
			this.designStandardNotificationsControl.TabIndex = 0;
			this.designStandardNotificationsControl.DesignStandardMessageDoubleClicked += new ZoomToElementHandler(this.DesignStandardNotificationsControl_UserNotificationDoubleClicked);
			// 
			// StormSewerProductUserAndDesignStandardNotificationUserControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControlMessages);
			this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.Name = "StormSewerProductUserAndDesignStandardNotificationUserControl";
			this.Size = new System.Drawing.Size(669, 340);
			this.tabControlMessages.ResumeLayout(false);
			this.tabPageUserNotifications.ResumeLayout(false);
			this.tabPageDesignStandardNotifications.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Windows Form Control

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private TabControl tabControlMessages;
		private TabPage tabPageUserNotifications;
		private TabPage tabPageDesignStandardNotifications;
		private StormSewerProductUserNotificationDockingListViewControl userNotificationsControl;
		private DesignStandardsMessagesListViewControl designStandardNotificationsControl;
		#endregion // Windows Form Controls


		#endregion Class Code
	}

	#endregion Class StormSewerProductUserAndDesignStandardNotificationUserControl

	#region Class StormSewerProductUserNotificationDockingListViewControl

	/// <summary>
	/// User notification list that sets its parent tab page's icon from the most severe
	/// notification it holds.
	/// </summary>
	public class StormSewerProductUserNotificationDockingListViewControl : UserNotificationDockingListViewControl
	{
		private StormSewerProductNotificationUserControlModelBase StormSewerProductNotificationUserControlModel
		{
			// Null if the model is not a StormSewerProductNotificationUserControlModelBase. The
			// ItemsChanged handler would then throw.
			get { return UserControlModel as StormSewerProductNotificationUserControlModelBase; }
		}

		#region Constructors

		/// <summary>
		/// A constructor used by the SyrofenDockingUserControl.
		/// </summary>
		public StormSewerProductUserNotificationDockingListViewControl()
		{
			InitializeComponent();
		}

		#endregion Constructors

		#region Public Members

		/// <summary>
		/// Loads the user control.
		/// </summary>
		/// <param name="amodelUserControl"><see cref="SyrofenContainerControlModel"/> the 
		/// parent model to be associated with this control.</param>
		public override void LoadUserControl( SyrofenContainerControlModel amodelUserControl )
		{
			base.LoadUserControl( amodelUserControl );
		}

		#endregion Public Members

		#region Protected Members

		/// <summary>
		/// Handles the application lock.
		/// </summary>
		/// <param name="sender"><see cref="object"/> the listening to the event.</param>
		/// <param name="e"><see cref="ApplicationLockEventArgs"/> the event args associated with the lock.</param>
		protected override void HandleApplicationLock( object sender, ApplicationLockEventArgs e )
		{
			// Same ReadOnly exclusion as the hosting panel, so the list and its panel react to the
			// same lock types.
			if( e.ApplicationLockType != ApplicationLockType.ReadOnly )
				base.HandleApplicationLock( sender, e );
		}

		/// <summary>
		/// Handles the application unlock.
		/// </summary>
		/// <param name="sender"><see cref="object"/> the listening to the event.</param>
		/// <param name="e"><see cref="ApplicationLockEventArgs"/> the event args associated with the lock.</param>
		protected override void HandleApplicationUnlock( object sender, ApplicationLockEventArgs e )
		{
			if( e.ApplicationLockType != ApplicationLockType.ReadOnly )
				base.HandleApplicationUnlock( sender, e );
		}
		#endregion Protected Members

		#region Private Members

		/// <summary>
		/// Handles the ItemsChanged event of the listViewControlUserNotification control.
		/// </summary>
		/// <param name="aobject">The source of the event.</param>
		/// <param name="e">The <see cref="Syrofen.Framework.Adapting.ItemsChangedEventArgs"/> instance containing the event data.</param>
		private void listViewControlUserNotification_ItemsChanged( object aobject, ItemsChangedEventArgs e )
		{
			// Precondition: this control must sit directly on a TabPage. Any other parent makes
			// this cast throw InvalidCastException.
			TabPage tabPage = (TabPage)Parent;

			// Only the single highest level decides the icon. For example, one error among many
			// warnings shows the error icon.
			switch( StormSewerProductNotificationUserControlModel.GetHighestNotificationLevel( (UserNotificationEditorModel)listViewControlUserNotification.ListViewModel ) )
			{
				case NotificationLevel.Error:
					// These indexes match the order the icons were added to the tab control's
					// ImageList in InitializeVisually.
					tabPage.ImageIndex = 2;
					break;

				case NotificationLevel.Warning:
					tabPage.ImageIndex = 1;
					break;

				case NotificationLevel.Information:
					tabPage.ImageIndex = 0;
					break;

				case NotificationLevel.None:
				default:
					// An index of -1 shows no image, so a tab with no notifications shows no icon.
					tabPage.ImageIndex = -1;
					break;
			}
		}

		#endregion Private Members
		#region Class Code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// listViewControlUserNotification
			// 
			this.listViewControlUserNotification.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.helpProviderSyrofenForm.SetShowHelp( this.listViewControlUserNotification, false );
			this.listViewControlUserNotification.Size = new System.Drawing.Size(433, 352);
			// 
			// StormSewerProductUserNotificationDockingListViewControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.Name = "StormSewerProductUserNotificationDockingListViewControl";
			this.helpProviderSyrofenForm.SetShowHelp( this, false );
			this.Size = new System.Drawing.Size(433, 379);
			this.ResumeLayout(false);
			this.PerformLayout();
			this.listViewControlUserNotification.ItemsChanged += new ItemsChangedEventHandler(this.listViewControlUserNotification_ItemsChanged);
		}

		#endregion
		#region Windows Form Control

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion // Windows Form Controls

		#endregion Class Code
	}
	#endregion Class StormSewerProductUserNotificationDockingListViewControl
}
