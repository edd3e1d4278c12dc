/*
 * Provides a tool window that shows a user notification validation list control with a Close
 * button. InitializeComponent takes layout and text from resources, and InitializeText then
 * replaces the form and button captions with localized text keyed by each control's Name.
 * InitializeBindings loads the list control with the form model's standard notification control
 * model, and DisposeEvents unloads it. Form settings are loaded on Load and saved on Closing, in
 * each case before the base handler runs.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.UserDataExtensions.Application;

namespace Syrofen.UserDataExtensions.Forms
{
	/// <summary>
	/// Summary description for UserNotificationValidationForm.
	/// </summary>
	public class UserNotificationValidationForm : SyrofenForm
	{
		// Required designer variable.
		private System.ComponentModel.Container components = null;

        private Button buttonClose;
        private Syrofen.UserDataExtensions.Components.UserNotificationValidationListViewControl userNotificationListViewControl;


		/// <summary>
		/// Initializes the form model.
		/// </summary>
        public UserNotificationValidationForm(Framework.Application.SyrofenFormModel aformModel)
            : base(aformModel)
		{
			// Builds the designer controls; bindings and text are applied later through the
			// overridden hooks.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose, not during
			// finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UserNotificationValidationForm));
            this.userNotificationListViewControl = new Syrofen.UserDataExtensions.Components.UserNotificationValidationListViewControl();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // userNotificationListViewControl
            // 
            this.userNotificationListViewControl.AccessibleDescription = resources.GetString("userNotificationListViewControl.AccessibleDescription");
            this.userNotificationListViewControl.AccessibleName = resources.GetString("userNotificationListViewControl.AccessibleName");
            this.userNotificationListViewControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("userNotificationListViewControl.Anchor")));
            this.userNotificationListViewControl.AutoScroll = ((bool)(resources.GetObject("userNotificationListViewControl.AutoScroll")));
            this.userNotificationListViewControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("userNotificationListViewControl.AutoScrollMargin")));
            this.userNotificationListViewControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("userNotificationListViewControl.AutoScrollMinSize")));
            this.userNotificationListViewControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("userNotificationListViewControl.BackgroundImage")));
            this.userNotificationListViewControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("userNotificationListViewControl.Dock")));
            this.userNotificationListViewControl.Enabled = ((bool)(resources.GetObject("userNotificationListViewControl.Enabled")));
            this.userNotificationListViewControl.Font = ((System.Drawing.Font)(resources.GetObject("userNotificationListViewControl.Font")));
            this.userNotificationListViewControl.SyrofenContainerControlModel = null;
            this.helpProviderSyrofenForm.SetHelpKeyword(this.userNotificationListViewControl, resources.GetString("userNotificationListViewControl.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.userNotificationListViewControl, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("userNotificationListViewControl.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.userNotificationListViewControl, resources.GetString("userNotificationListViewControl.HelpString"));
            this.userNotificationListViewControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("userNotificationListViewControl.ImeMode")));
            this.userNotificationListViewControl.Location = ((System.Drawing.Point)(resources.GetObject("userNotificationListViewControl.Location")));
            this.userNotificationListViewControl.Name = "userNotificationListViewControl";
            this.userNotificationListViewControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("userNotificationListViewControl.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.userNotificationListViewControl, ((bool)(resources.GetObject("userNotificationListViewControl.ShowHelp"))));
            this.userNotificationListViewControl.Size = ((System.Drawing.Size)(resources.GetObject("userNotificationListViewControl.Size")));
            this.userNotificationListViewControl.TabIndex = ((int)(resources.GetObject("userNotificationListViewControl.TabIndex")));
            this.userNotificationListViewControl.Visible = ((bool)(resources.GetObject("userNotificationListViewControl.Visible")));
            // 
            // buttonClose
            // 
            this.buttonClose.AccessibleDescription = resources.GetString("buttonClose.AccessibleDescription");
            this.buttonClose.AccessibleName = resources.GetString("buttonClose.AccessibleName");
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonClose.Anchor")));
            this.buttonClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonClose.BackgroundImage")));
            this.buttonClose.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonClose.Dock")));
            this.buttonClose.Enabled = ((bool)(resources.GetObject("buttonClose.Enabled")));
            this.buttonClose.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonClose.FlatStyle")));
            this.buttonClose.Font = ((System.Drawing.Font)(resources.GetObject("buttonClose.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.buttonClose, resources.GetString("buttonClose.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.buttonClose, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonClose.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.buttonClose, resources.GetString("buttonClose.HelpString"));
            this.buttonClose.Image = ((System.Drawing.Image)(resources.GetObject("buttonClose.Image")));
            this.buttonClose.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonClose.ImageAlign")));
            this.buttonClose.ImageIndex = ((int)(resources.GetObject("buttonClose.ImageIndex")));
            this.buttonClose.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonClose.ImeMode")));
            this.buttonClose.Location = ((System.Drawing.Point)(resources.GetObject("buttonClose.Location")));
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonClose.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
            this.buttonClose.Size = ((System.Drawing.Size)(resources.GetObject("buttonClose.Size")));
            this.buttonClose.TabIndex = ((int)(resources.GetObject("buttonClose.TabIndex")));
            this.buttonClose.Text = resources.GetString("buttonClose.Text");
            this.buttonClose.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonClose.TextAlign")));
            this.buttonClose.Visible = ((bool)(resources.GetObject("buttonClose.Visible")));
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // UserNotificationValidationForm
            // 
            this.AcceptButton = this.buttonClose;
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.userNotificationListViewControl);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.helpProviderSyrofenForm.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "UserNotificationValidationForm";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.ResumeLayout(false);

		}
		#endregion

        protected override void InitializeBindings()
        {
            // Loads the list control with the form model's standard notification control model;
            // DisposeEvents undoes this.
            this.userNotificationListViewControl.LoadUserControl(
                UserNotificationValidationFormModel.StandardUserNotificationUserControlModel);
        }

        protected override void DisposeEvents()
        {
            this.userNotificationListViewControl.UnloadUserControl();
        }

        protected override void InitializeText()
        {
            // Captions are looked up by control Name, so changing a Name in the designer changes
            // the text key.
            Text = Syrofen.Support.Support.TextManager.Current[Name];
            buttonClose.Text = Syrofen.Support.Support.TextManager.Current[buttonClose.Name];
        }

        #region Loading / Saving

        protected override void LoadSettings()
        {
            // Form-level settings are loaded before the base class loads its own.
            LoadFormSettings();
            base.LoadSettings();
        }

        protected override void SaveSettings()
        {
            SaveFormSettings();
            base.SaveSettings();
        }

        #endregion
        #region Accessors

        private UserNotificationValidationFormModel UserNotificationValidationFormModel
        {
            // A direct cast, so a form model of any other type throws InvalidCastException here.
            get { return ((UserNotificationValidationFormModel)FormModel); }
        }

        #endregion // Accessors




        #region Events

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Closing raises SyrofenForm_Closing, which saves the settings before the base handler
            // runs.
            this.Close();
        }

        #endregion // Events

        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            // Settings are loaded before the base load handler runs.
            LoadSettings();
            base.SyrofenForm_Load(sender, e);
        }

        protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Settings are saved before the base closing handler runs, and this applies however
            // the form is closed.
            SaveSettings();
            base.SyrofenForm_Closing(sender, e);
        }


    }
}
