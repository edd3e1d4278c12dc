/*
 * Edits a SCADA connection's settings in a fixed dialog whose six field controls are bound by name
 * to binding field definitions from the form model's editor model. A format change, an items
 * change, or a value set on the remote-server or authentication-required definitions refreshes all
 * six controls together. OK commits through FormModel.Ok and Cancel through FormModel.Cancel, and
 * both then close the form. Closing runs SyrofenForm_Closed, which calls FormModel.End to pair
 * with the Begin made in the constructor. Test Connection hands the work to the model while a wait
 * cursor is shown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Forms.Application;
using Syrofen.SCADA.Forms.Application.Connections;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.SCADA.Forms.Forms.Connections
{
	public class ScadaCitectConnectionForm : SyrofenForm
	{
		#region Fields
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonHelp;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSamplePeriod;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlRemoteServer;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlServer;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlAuthenticationRequired;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlUsername;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPassword;
		private System.Windows.Forms.Button buttonTestConnection;
		protected internal Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderUserControlFooter;
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// The designer container's components are disposed only on an explicit Dispose (disposing
		/// true); the base form then releases its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScadaCitectConnectionForm));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.fieldDefinitionControlSamplePeriod = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlRemoteServer = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlServer = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlAuthenticationRequired = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlUsername = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlPassword = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.buttonTestConnection = new System.Windows.Forms.Button();
			this.groupHeaderUserControlFooter = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.UseVisualStyleBackColor = true;
			// 
			// fieldDefinitionControlSamplePeriod
			// 
			resources.ApplyResources(this.fieldDefinitionControlSamplePeriod, "fieldDefinitionControlSamplePeriod");
			this.fieldDefinitionControlSamplePeriod.ControlWidthPercent = 54;
			this.fieldDefinitionControlSamplePeriod.FieldDefinition = null;
			this.fieldDefinitionControlSamplePeriod.FieldDefinitionName = null;
			this.fieldDefinitionControlSamplePeriod.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlSamplePeriod.LabelWidthPercent = 46;
			this.fieldDefinitionControlSamplePeriod.ManualSizing = true;
			this.fieldDefinitionControlSamplePeriod.Name = "fieldDefinitionControlSamplePeriod";
			this.fieldDefinitionControlSamplePeriod.ReadOnlyDelegate = null;
			this.fieldDefinitionControlSamplePeriod.SupportsTooltips = false;
			this.fieldDefinitionControlSamplePeriod.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlSamplePeriod.UnitWidth = 60;
			this.fieldDefinitionControlSamplePeriod.UseDropdownButton = false;
			this.fieldDefinitionControlSamplePeriod.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlRemoteServer
			// 
			resources.ApplyResources(this.fieldDefinitionControlRemoteServer, "fieldDefinitionControlRemoteServer");
			this.fieldDefinitionControlRemoteServer.ControlWidthPercent = 60;
			this.fieldDefinitionControlRemoteServer.FieldDefinition = null;
			this.fieldDefinitionControlRemoteServer.FieldDefinitionName = null;
			this.fieldDefinitionControlRemoteServer.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlRemoteServer.LabelWidthPercent = 40;
			this.fieldDefinitionControlRemoteServer.Name = "fieldDefinitionControlRemoteServer";
			this.fieldDefinitionControlRemoteServer.ReadOnlyDelegate = null;
			this.fieldDefinitionControlRemoteServer.SupportsTooltips = false;
			this.fieldDefinitionControlRemoteServer.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlRemoteServer.UnitsContextMenu = false;
			this.fieldDefinitionControlRemoteServer.UnitWidth = 0;
			this.fieldDefinitionControlRemoteServer.UseDropdownButton = false;
			this.fieldDefinitionControlRemoteServer.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlServer
			// 
			resources.ApplyResources(this.fieldDefinitionControlServer, "fieldDefinitionControlServer");
			this.fieldDefinitionControlServer.ControlWidthPercent = 100;
			this.fieldDefinitionControlServer.FieldDefinition = null;
			this.fieldDefinitionControlServer.FieldDefinitionName = null;
			this.fieldDefinitionControlServer.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlServer.LabelWidthPercent = 0;
			this.fieldDefinitionControlServer.ManualSizing = true;
			this.fieldDefinitionControlServer.Name = "fieldDefinitionControlServer";
			this.fieldDefinitionControlServer.ReadOnlyDelegate = null;
			this.fieldDefinitionControlServer.SupportsTooltips = false;
			this.fieldDefinitionControlServer.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlServer.UnitsContextMenu = false;
			this.fieldDefinitionControlServer.UnitWidth = 0;
			this.fieldDefinitionControlServer.UseDropdownButton = false;
			this.fieldDefinitionControlServer.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlAuthenticationRequired
			// 
			resources.ApplyResources(this.fieldDefinitionControlAuthenticationRequired, "fieldDefinitionControlAuthenticationRequired");
			this.fieldDefinitionControlAuthenticationRequired.ControlWidthPercent = 60;
			this.fieldDefinitionControlAuthenticationRequired.FieldDefinition = null;
			this.fieldDefinitionControlAuthenticationRequired.FieldDefinitionName = null;
			this.fieldDefinitionControlAuthenticationRequired.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlAuthenticationRequired.LabelWidthPercent = 40;
			this.fieldDefinitionControlAuthenticationRequired.ManualSizing = true;
			this.fieldDefinitionControlAuthenticationRequired.Name = "fieldDefinitionControlAuthenticationRequired";
			this.fieldDefinitionControlAuthenticationRequired.ReadOnlyDelegate = null;
			this.fieldDefinitionControlAuthenticationRequired.SupportsTooltips = false;
			this.fieldDefinitionControlAuthenticationRequired.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlAuthenticationRequired.UnitsContextMenu = false;
			this.fieldDefinitionControlAuthenticationRequired.UnitWidth = 0;
			this.fieldDefinitionControlAuthenticationRequired.UseDropdownButton = false;
			this.fieldDefinitionControlAuthenticationRequired.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlUsername
			// 
			resources.ApplyResources(this.fieldDefinitionControlUsername, "fieldDefinitionControlUsername");
			this.fieldDefinitionControlUsername.ControlWidthPercent = 63;
			this.fieldDefinitionControlUsername.FieldDefinition = null;
			this.fieldDefinitionControlUsername.FieldDefinitionName = null;
			this.fieldDefinitionControlUsername.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlUsername.LabelWidthPercent = 37;
			this.fieldDefinitionControlUsername.ManualSizing = true;
			this.fieldDefinitionControlUsername.Name = "fieldDefinitionControlUsername";
			this.fieldDefinitionControlUsername.ReadOnlyDelegate = null;
			this.fieldDefinitionControlUsername.SupportsTooltips = false;
			this.fieldDefinitionControlUsername.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlUsername.UnitsContextMenu = false;
			this.fieldDefinitionControlUsername.UnitWidth = 0;
			this.fieldDefinitionControlUsername.UseDropdownButton = false;
			this.fieldDefinitionControlUsername.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlPassword
			// 
			resources.ApplyResources(this.fieldDefinitionControlPassword, "fieldDefinitionControlPassword");
			this.fieldDefinitionControlPassword.ControlWidthPercent = 63;
			this.fieldDefinitionControlPassword.FieldDefinition = null;
			this.fieldDefinitionControlPassword.FieldDefinitionName = null;
			this.fieldDefinitionControlPassword.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlPassword.LabelWidthPercent = 37;
			this.fieldDefinitionControlPassword.ManualSizing = true;
			this.fieldDefinitionControlPassword.Name = "fieldDefinitionControlPassword";
			this.fieldDefinitionControlPassword.ReadOnlyDelegate = null;
			this.fieldDefinitionControlPassword.SupportsTooltips = false;
			this.fieldDefinitionControlPassword.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlPassword.UnitsContextMenu = false;
			this.fieldDefinitionControlPassword.UnitWidth = 0;
			this.fieldDefinitionControlPassword.UseDropdownButton = false;
			this.fieldDefinitionControlPassword.UseExtraEditButton2 = false;
			this.fieldDefinitionControlPassword.UseMask = true;
			// 
			// buttonTestConnection
			// 
			resources.ApplyResources(this.buttonTestConnection, "buttonTestConnection");
			this.buttonTestConnection.Name = "buttonTestConnection";
			this.buttonTestConnection.UseVisualStyleBackColor = true;
			this.buttonTestConnection.Click += new System.EventHandler(this.buttonTestConnection_Click);
			// 
			// groupHeaderUserControlFooter
			// 
            resources.ApplyResources(this.groupHeaderUserControlFooter, "groupHeaderUserControlFooter");
            this.groupHeaderUserControlFooter.GroupLabel = "";
			this.groupHeaderUserControlFooter.Name = "groupHeaderUserControlFooter";
			// 
			// ScadaCitectConnectionForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.groupHeaderUserControlFooter);
			this.Controls.Add(this.buttonTestConnection);
			this.Controls.Add(this.fieldDefinitionControlPassword);
			this.Controls.Add(this.fieldDefinitionControlUsername);
			this.Controls.Add(this.fieldDefinitionControlAuthenticationRequired);
			this.Controls.Add(this.fieldDefinitionControlServer);
			this.Controls.Add(this.fieldDefinitionControlRemoteServer);
			this.Controls.Add(this.fieldDefinitionControlSamplePeriod);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.FormHelpButton = this.buttonHelp;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ScadaCitectConnectionForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);

		}
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public ScadaCitectConnectionForm(SyrofenFormModel formModel) : base(formModel)
		{
			// Begin is called before the controls are built, and End is called from
			// SyrofenForm_Closed. Every way out of the dialog closes the form, so each Begin is
			// matched by exactly one End.
			FormModel.Begin();

			// The controls must exist before InitializeHelpEx receives buttonHelp; calling it
			// earlier would pass a null button.
			InitializeComponent();
            
			InitializeHelpEx(buttonHelp, FormModel.HelpId);
		}

		#endregion

		#region Initialization Logic
		protected override void InitializeBindings()
		{
			// Each name string must exactly match a binding field definition known to the editor
			// model.
			fieldDefinitionControlSamplePeriod.FieldDefinition = FieldDefinitionNamed("CitectType_SamplePeriod");
			// Only the remote-server and authentication-required definitions get a ValueSet
			// handler. The cast throws InvalidCastException if the definition does not derive from
			// FieldDefinitionBase.
			fieldDefinitionControlRemoteServer.FieldDefinition = FieldDefinitionNamed("CitectType_IsRemoteServer");
			((FieldDefinitionBase)fieldDefinitionControlRemoteServer.FieldDefinition).ValueSet += new EventHandler(ScadaCitectConnectionForm_ValueSet);
			fieldDefinitionControlServer.FieldDefinition = FieldDefinitionNamed("CitectType_IsRemoteServer_ServerName");
			fieldDefinitionControlAuthenticationRequired.FieldDefinition = FieldDefinitionNamed("CitectType_IsAuthenticationRequired");
			((FieldDefinitionBase)fieldDefinitionControlAuthenticationRequired.FieldDefinition).ValueSet += new EventHandler(ScadaCitectConnectionForm_ValueSet);
			fieldDefinitionControlUsername.FieldDefinition = FieldDefinitionNamed("CitectType_IsAuthenticationRequired_UserName");
			fieldDefinitionControlPassword.FieldDefinition = FieldDefinitionNamed("CitectType_IsAuthenticationRequired_Password");
		}

		protected override void InitializeEvents()
		{
			// DisposeEvents removes these same handlers, so a handler added here must also be
			// removed there.
			ScadaCitectConnectionFormModel.ScadaConnectionEditorModel.FormatChanged += new FormatChangeHandler(ScadaConnectionEditorModel_FormatChanged);
			ScadaCitectConnectionFormModel.ScadaConnectionEditorModel.ItemsChanged += new ItemsChangedEventHandler(ScadaConnectionEditorModel_ItemsChanged);
		}

		protected override void DisposeEvents()
		{
			// Unsubscribing with a new delegate instance works because delegates compare equal by
			// target and method.
			ScadaCitectConnectionFormModel.ScadaConnectionEditorModel.FormatChanged -= new FormatChangeHandler(ScadaConnectionEditorModel_FormatChanged);
			ScadaCitectConnectionFormModel.ScadaConnectionEditorModel.ItemsChanged -= new ItemsChangedEventHandler(ScadaConnectionEditorModel_ItemsChanged);
			((FieldDefinitionBase)fieldDefinitionControlRemoteServer.FieldDefinition).ValueSet -= new EventHandler(ScadaCitectConnectionForm_ValueSet);
			((FieldDefinitionBase)fieldDefinitionControlAuthenticationRequired.FieldDefinition).ValueSet -= new EventHandler(ScadaCitectConnectionForm_ValueSet);
		}

		protected override void InitializeText()
		{
			// Each lookup is keyed on a Name set in InitializeComponent, so renaming a control
			// changes the text it receives; buttonTestConnection keeps its resource text.
			Text = TextManager.Current[Name];

			buttonOK.Text = TextManager.Current[buttonOK.Name];
			buttonCancel.Text = TextManager.Current[buttonCancel.Name];
			buttonHelp.Text = TextManager.Current[buttonHelp.Name];
		}

		private IBindingFieldDefinition FieldDefinitionNamed(string name)
		{
			return ScadaCitectConnectionFormModel.ScadaConnectionEditorModel.BindingFieldDefinitionNamed(name);
		}
		#endregion

		#region Properties
		private ScadaCitectConnectionFormModel ScadaCitectConnectionFormModel
		{
			// The "as" cast yields null when FormModel is a different type, and every member
			// access through this property would then throw NullReferenceException.
			get { return FormModel as ScadaCitectConnectionFormModel; }
		}

		#endregion

		#region Events Handling
		private void ScadaConnectionEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			RefreshBoundControls(this, afea);
		}

		/// <summary>
		/// Sender and arguments are ignored: all six controls are re-read on every call, and the
		/// three handlers below all lead here.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			fieldDefinitionControlSamplePeriod.RefreshControls();
			fieldDefinitionControlRemoteServer.RefreshControls();
			fieldDefinitionControlServer.RefreshControls();
			fieldDefinitionControlAuthenticationRequired.RefreshControls();
			fieldDefinitionControlUsername.RefreshControls();
			fieldDefinitionControlPassword.RefreshControls();
		}

		private void ScadaCitectConnectionForm_ValueSet(object sender, EventArgs e)
		{
			RefreshBoundControls(this, EventArgs.Empty);
		}

        private void ScadaConnectionEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
			RefreshBoundControls(this, EventArgs.Empty);
        }


		private void buttonOK_Click(object sender, EventArgs e)
		{
			// DialogResult is set after the model commits, so the caller sees OK only if
			// FormModel.Ok() returns normally.
			FormModel.Ok();
			DialogResult = DialogResult.OK;
			Close();
		}
	     
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// Unlike OK, the result is assigned here before the model call runs.
			DialogResult = DialogResult.Cancel;
			FormModel.Cancel();
			// Closing leads to SyrofenForm_Closed, so FormModel.End runs after FormModel.Cancel.
			Close();
		}

		protected override void SyrofenForm_Closed(object sender, EventArgs e)
		{
			// End runs before the base handler, so the model's Begin/End pair is finished ahead of
			// the base cleanup.
			FormModel.End();
			base.SyrofenForm_Closed(sender, e);
		}
		#endregion

		private void buttonTestConnection_Click(object sender, EventArgs e)
		{
			// Set the cursor to WaitCursor during the test connection, and back to Default after the action is complete.
			Cursor = Cursors.WaitCursor;
			try
			{
				// If TestConnection throws, the finally block still restores the cursor, and the
				// exception carries on to the caller.
				ScadaCitectConnectionFormModel.TestConnection();
			}
			finally
			{
				Cursor = Cursors.Default;
				// DoEvents pumps pending messages so the cursor change takes effect at once; it
				// also lets queued input, such as clicks made during the test, run now.
				System.Windows.Forms.Application.DoEvents();
			}
		}
	}
}
