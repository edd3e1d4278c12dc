using System;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Mapping.Application;

namespace Syrofen.Mapping.Forms
{
	/// <summary>
	/// Summary description for ContourTipWindowForm.
	/// </summary>
	public class ContourTipWindowForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenModelessForm
	{
		// Required designer variable.
		private System.ComponentModel.Container components = null;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlYLocation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlXLocation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlParameterValue;

		public ContourTipWindowForm(Syrofen.Framework.Application.SyrofenFormModel formModel)
			: base(formModel)
		{
			InitializeComponent();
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

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ContourTipWindowForm));
			this.fieldDefinitionControlYLocation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlXLocation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlParameterValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panelTopLevelClientArea.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTopLevelClientArea
			// 
			this.panelTopLevelClientArea.Controls.Add(this.fieldDefinitionControlXLocation);
			this.panelTopLevelClientArea.Controls.Add(this.fieldDefinitionControlYLocation);
			this.panelTopLevelClientArea.Controls.Add(this.fieldDefinitionControlParameterValue);
			this.panelTopLevelClientArea.Name = "panelTopLevelClientArea";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
			this.panelTopLevelClientArea.Size = ((System.Drawing.Size)(resources.GetObject("panelTopLevelClientArea.Size")));
			// 
			// fieldDefinitionControlYLocation
			// 
			this.fieldDefinitionControlYLocation.AccessibleDescription = resources.GetString("fieldDefinitionControlYLocation.AccessibleDescription");
			this.fieldDefinitionControlYLocation.AccessibleName = resources.GetString("fieldDefinitionControlYLocation.AccessibleName");
			this.fieldDefinitionControlYLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fieldDefinitionControlYLocation.Anchor")));
			this.fieldDefinitionControlYLocation.AutoScroll = ((bool)(resources.GetObject("fieldDefinitionControlYLocation.AutoScroll")));
			this.fieldDefinitionControlYLocation.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlYLocation.AutoScrollMargin")));
			this.fieldDefinitionControlYLocation.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlYLocation.AutoScrollMinSize")));
			this.fieldDefinitionControlYLocation.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("fieldDefinitionControlYLocation.BackgroundImage")));
			this.fieldDefinitionControlYLocation.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fieldDefinitionControlYLocation.Dock")));
			this.fieldDefinitionControlYLocation.Enabled = ((bool)(resources.GetObject("fieldDefinitionControlYLocation.Enabled")));
			this.fieldDefinitionControlYLocation.FieldDefinition = null;
			this.fieldDefinitionControlYLocation.FieldDefinitionName = "YLocation";
			this.fieldDefinitionControlYLocation.Font = ((System.Drawing.Font)(resources.GetObject("fieldDefinitionControlYLocation.Font")));
			this.helpProviderSyrofenForm.SetHelpKeyword(this.fieldDefinitionControlYLocation, resources.GetString("fieldDefinitionControlYLocation.HelpKeyword"));
			this.helpProviderSyrofenForm.SetHelpNavigator(this.fieldDefinitionControlYLocation, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("fieldDefinitionControlYLocation.HelpNavigator"))));
			this.helpProviderSyrofenForm.SetHelpString(this.fieldDefinitionControlYLocation, resources.GetString("fieldDefinitionControlYLocation.HelpString"));
			this.fieldDefinitionControlYLocation.HighReadOnlyColor = false;
			this.fieldDefinitionControlYLocation.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fieldDefinitionControlYLocation.ImeMode")));
			this.fieldDefinitionControlYLocation.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlYLocation.Location = ((System.Drawing.Point)(resources.GetObject("fieldDefinitionControlYLocation.Location")));
			this.fieldDefinitionControlYLocation.Name = "fieldDefinitionControlYLocation";
			this.fieldDefinitionControlYLocation.OverrideExtraEditButton = false;
			this.fieldDefinitionControlYLocation.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fieldDefinitionControlYLocation.RightToLeft")));
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlYLocation, ((bool)(resources.GetObject("fieldDefinitionControlYLocation.ShowHelp"))));
			this.fieldDefinitionControlYLocation.Size = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlYLocation.Size")));
			this.fieldDefinitionControlYLocation.StandardCheckBox = false;
			this.fieldDefinitionControlYLocation.TabIndex = ((int)(resources.GetObject("fieldDefinitionControlYLocation.TabIndex")));
			this.fieldDefinitionControlYLocation.UnitsContextMenu = true;
			this.fieldDefinitionControlYLocation.Visible = ((bool)(resources.GetObject("fieldDefinitionControlYLocation.Visible")));
			// 
			// fieldDefinitionControlXLocation
			// 
			this.fieldDefinitionControlXLocation.AccessibleDescription = resources.GetString("fieldDefinitionControlXLocation.AccessibleDescription");
			this.fieldDefinitionControlXLocation.AccessibleName = resources.GetString("fieldDefinitionControlXLocation.AccessibleName");
			this.fieldDefinitionControlXLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fieldDefinitionControlXLocation.Anchor")));
			this.fieldDefinitionControlXLocation.AutoScroll = ((bool)(resources.GetObject("fieldDefinitionControlXLocation.AutoScroll")));
			this.fieldDefinitionControlXLocation.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlXLocation.AutoScrollMargin")));
			this.fieldDefinitionControlXLocation.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlXLocation.AutoScrollMinSize")));
			this.fieldDefinitionControlXLocation.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("fieldDefinitionControlXLocation.BackgroundImage")));
			this.fieldDefinitionControlXLocation.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fieldDefinitionControlXLocation.Dock")));
			this.fieldDefinitionControlXLocation.Enabled = ((bool)(resources.GetObject("fieldDefinitionControlXLocation.Enabled")));
			this.fieldDefinitionControlXLocation.FieldDefinition = null;
			this.fieldDefinitionControlXLocation.FieldDefinitionName = "XLocation";
			this.fieldDefinitionControlXLocation.Font = ((System.Drawing.Font)(resources.GetObject("fieldDefinitionControlXLocation.Font")));
			this.helpProviderSyrofenForm.SetHelpKeyword(this.fieldDefinitionControlXLocation, resources.GetString("fieldDefinitionControlXLocation.HelpKeyword"));
			this.helpProviderSyrofenForm.SetHelpNavigator(this.fieldDefinitionControlXLocation, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("fieldDefinitionControlXLocation.HelpNavigator"))));
			this.helpProviderSyrofenForm.SetHelpString(this.fieldDefinitionControlXLocation, resources.GetString("fieldDefinitionControlXLocation.HelpString"));
			this.fieldDefinitionControlXLocation.HighReadOnlyColor = false;
			this.fieldDefinitionControlXLocation.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fieldDefinitionControlXLocation.ImeMode")));
			this.fieldDefinitionControlXLocation.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlXLocation.Location = ((System.Drawing.Point)(resources.GetObject("fieldDefinitionControlXLocation.Location")));
			this.fieldDefinitionControlXLocation.Name = "fieldDefinitionControlXLocation";
			this.fieldDefinitionControlXLocation.OverrideExtraEditButton = false;
			this.fieldDefinitionControlXLocation.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fieldDefinitionControlXLocation.RightToLeft")));
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlXLocation, ((bool)(resources.GetObject("fieldDefinitionControlXLocation.ShowHelp"))));
			this.fieldDefinitionControlXLocation.Size = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlXLocation.Size")));
			this.fieldDefinitionControlXLocation.StandardCheckBox = false;
			this.fieldDefinitionControlXLocation.TabIndex = ((int)(resources.GetObject("fieldDefinitionControlXLocation.TabIndex")));
			this.fieldDefinitionControlXLocation.UnitsContextMenu = true;
			this.fieldDefinitionControlXLocation.Visible = ((bool)(resources.GetObject("fieldDefinitionControlXLocation.Visible")));
			// 
			// fieldDefinitionControlParameterValue
			// 
			this.fieldDefinitionControlParameterValue.AccessibleDescription = resources.GetString("fieldDefinitionControlParameterValue.AccessibleDescription");
			this.fieldDefinitionControlParameterValue.AccessibleName = resources.GetString("fieldDefinitionControlParameterValue.AccessibleName");
			this.fieldDefinitionControlParameterValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fieldDefinitionControlParameterValue.Anchor")));
			this.fieldDefinitionControlParameterValue.AutoScroll = ((bool)(resources.GetObject("fieldDefinitionControlParameterValue.AutoScroll")));
			this.fieldDefinitionControlParameterValue.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlParameterValue.AutoScrollMargin")));
			this.fieldDefinitionControlParameterValue.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlParameterValue.AutoScrollMinSize")));
			this.fieldDefinitionControlParameterValue.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("fieldDefinitionControlParameterValue.BackgroundImage")));
			this.fieldDefinitionControlParameterValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fieldDefinitionControlParameterValue.Dock")));
			this.fieldDefinitionControlParameterValue.Enabled = ((bool)(resources.GetObject("fieldDefinitionControlParameterValue.Enabled")));
			this.fieldDefinitionControlParameterValue.FieldDefinition = null;
			this.fieldDefinitionControlParameterValue.FieldDefinitionName = "ParameterValue";
			this.fieldDefinitionControlParameterValue.Font = ((System.Drawing.Font)(resources.GetObject("fieldDefinitionControlParameterValue.Font")));
			this.helpProviderSyrofenForm.SetHelpKeyword(this.fieldDefinitionControlParameterValue, resources.GetString("fieldDefinitionControlParameterValue.HelpKeyword"));
			this.helpProviderSyrofenForm.SetHelpNavigator(this.fieldDefinitionControlParameterValue, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("fieldDefinitionControlParameterValue.HelpNavigator"))));
			this.helpProviderSyrofenForm.SetHelpString(this.fieldDefinitionControlParameterValue, resources.GetString("fieldDefinitionControlParameterValue.HelpString"));
			this.fieldDefinitionControlParameterValue.HighReadOnlyColor = true;
			this.fieldDefinitionControlParameterValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fieldDefinitionControlParameterValue.ImeMode")));
			this.fieldDefinitionControlParameterValue.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlParameterValue.Location = ((System.Drawing.Point)(resources.GetObject("fieldDefinitionControlParameterValue.Location")));
			this.fieldDefinitionControlParameterValue.Name = "fieldDefinitionControlParameterValue";
			this.fieldDefinitionControlParameterValue.OverrideExtraEditButton = false;
			this.fieldDefinitionControlParameterValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fieldDefinitionControlParameterValue.RightToLeft")));
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlParameterValue, ((bool)(resources.GetObject("fieldDefinitionControlParameterValue.ShowHelp"))));
			this.fieldDefinitionControlParameterValue.Size = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlParameterValue.Size")));
			this.fieldDefinitionControlParameterValue.StandardCheckBox = false;
			this.fieldDefinitionControlParameterValue.TabIndex = ((int)(resources.GetObject("fieldDefinitionControlParameterValue.TabIndex")));
			this.fieldDefinitionControlParameterValue.UnitsContextMenu = true;
			this.fieldDefinitionControlParameterValue.Visible = ((bool)(resources.GetObject("fieldDefinitionControlParameterValue.Visible")));
			// 
			// ContourTipWindowForm
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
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
			this.Name = "ContourTipWindowForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Activated += new System.EventHandler(this.ContourTipWindowForm_Activated);
			this.panelTopLevelClientArea.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void InitializeBindings ()
		{
			fieldDefinitionControlXLocation.FieldDefinition = ContourTipWindowFormModel.ContourTipWindowEditorModel.BindingFieldDefinitionNamed ("XLocation");
			fieldDefinitionControlYLocation.FieldDefinition = ContourTipWindowFormModel.ContourTipWindowEditorModel.BindingFieldDefinitionNamed ("YLocation");
			fieldDefinitionControlParameterValue.FieldDefinition = ContourTipWindowFormModel.ContourTipWindowEditorModel.BindingFieldDefinitionNamed ("ParameterValue");

			InitializeHelpEx (this, "9066");
		}
		protected override void RefreshBoundControls (object aoSender, EventArgs aea)
		{
			fieldDefinitionControlXLocation.RefreshControls ();
			fieldDefinitionControlYLocation.RefreshControls ();
			fieldDefinitionControlParameterValue.RefreshControls ();
		}

		protected override void InitializeEvents ()
		{
			ContourTipWindowFormModel.DataUpdated += new EventHandler (ContourDataUpdated);			
			ContourTipWindowFormModel.ProjectChanged += new EventHandler (ContourTipWindowFormModel_ProjectChanged);
		}

		protected override void DisposeEvents ()
		{
			ContourTipWindowFormModel.DataUpdated -= new EventHandler (ContourDataUpdated);
			ContourTipWindowFormModel.ProjectChanged -= new EventHandler (ContourTipWindowFormModel_ProjectChanged);
		}

		protected override void InitializeText ()
		{
			base.InitializeText ();
			Text = TextManager.Current["ContourTipWindowFormTitle"];
		}

		private void SetMainWindowToFront ()
		{
			FormLibrary.BringToFrontAndFocus (ContourTipWindowFormModel.PorjectApplicationModel.UserInterface);
		}

		private ContourTipWindowFormModel ContourTipWindowFormModel
		{
			get
			{
				return (ContourTipWindowFormModel)FormModel;
			}
		}

		private void ContourDataUpdated (object aoSender, EventArgs aea)
		{
			RefreshBoundControls (this, EventArgs.Empty);
		}

		private void ContourTipWindowFormModel_ProjectChanged (object sender, EventArgs e)
		{
			Close ();
		}
		protected override void SyrofenForm_Load (object sender, EventArgs e)
		{
			LoadFormSettings (); //always put this before base.SyrofenForm_Load.
			base.SyrofenForm_Load (sender, e);
		}

		protected override void SyrofenForm_Closing (object sender, System.ComponentModel.CancelEventArgs e)
		{
			base.SyrofenForm_Closing (sender, e);
			SaveFormSettings ();
		}

		private void ContourTipWindowForm_Activated (object sender, EventArgs e)
		{
			BeginInvoke (new System.Windows.Forms.MethodInvoker (SetMainWindowToFront));
		}
	}
}
