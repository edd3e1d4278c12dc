/*
 * Shows a fixed-size dialog for editing a background layer's line width, next to the shared layer
 * input controls in backgroundLayerInputControlBase1. The two-argument constructor stores the
 * model and loads it into that shared control. InitializeBindings then binds fdcLineWidth to the
 * editor model's "IBackgroundLayerDefinitionData.LineWidth" field definition and wires the help
 * button to the model's help file. RefreshBoundControls re-reads only that one field. ButtonOK and
 * buttonCancel carry OK and Cancel dialog results and are the form's accept and cancel buttons.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;

using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Components;
using Syrofen.Drawing.Domain;

namespace Syrofen.Drawing.Control.Forms
{
	/// <summary>
	/// Summary description for BackgroundLayerInputShpLineForm.
	/// </summary>
	public class BackgroundLayerInputShpLineForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
	{
		/// <summary>
		/// Held as the base model type; the BackgroundLayerInputControlModel property casts it on
		/// each read, and it stays null when only the designer constructor runs.
		/// </summary>
		private SyrofenUserControlModel m_controlModel;

		#region Windows designer fields
		private Syrofen.Drawing.Control.Components.BackgroundLayerInputControlBase backgroundLayerInputControlBase1;
		private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button ButtonOK;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLineWidth;
        private System.Windows.Forms.Button buttonHelp;
		private System.ComponentModel.Container components = null;
		#endregion

		/// <summary>
		/// Constructor for Windows Designer.
		/// </summary>
		public BackgroundLayerInputShpLineForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Chaining to this() runs InitializeComponent first, so backgroundLayerInputControlBase1
		/// exists before LoadUserControl is called on it.
		/// </summary>
		public BackgroundLayerInputShpLineForm(SyrofenUserControlModel aBackgroundLayerInputControlModel, bool inProjectWise) : this()
		{
			m_controlModel = aBackgroundLayerInputControlModel;
			backgroundLayerInputControlBase1.LoadUserControl(m_controlModel);
            backgroundLayerInputControlBase1.InProjectWise = inProjectWise;
		}

		protected override void InitializeBindings()
		{
            // Every model lookup here goes through the casting property, so this method needs the
            // two-argument constructor to have stored a BackgroundLayerInputControlModel.
            base.InitializeHelpEx(this.buttonHelp, BackgroundLayerInputControlModel.Description.HelpFile, "35060");

			// The width of 200 is set after binding, and the cast to TextBox requires the active
			// input control to be one; any other control type throws InvalidCastException.
			fdcLineWidth.FieldDefinition = BackgroundLayerInputControlModel.BackgroundLayerEditorModel.BindingFieldDefinitionNamed("IBackgroundLayerDefinitionData.LineWidth");
            ((TextBox)fdcLineWidth.ActiveInputControl).Width = 200;
		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			fdcLineWidth.RefreshControls();
		}

		protected override void InitializeEvents()
		{
		}

		protected override void DisposeEvents()
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void BackgroundLayerInputShpLineForm_Closed(object sender, System.EventArgs e)
		{
		}

		#region Properties

		private Syrofen.Drawing.Control.Application.BackgroundLayerInputControlModel BackgroundLayerInputControlModel
		{
			// Hard cast: a model of another type throws InvalidCastException, while a null field
			// yields null.
			get { return (Syrofen.Drawing.Control.Application.BackgroundLayerInputControlModel)m_controlModel; }
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackgroundLayerInputShpLineForm));
            this.backgroundLayerInputControlBase1 = new Syrofen.Drawing.Control.Components.BackgroundLayerInputControlBase();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.fdcLineWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // backgroundLayerInputControlBase1
            // 
            this.backgroundLayerInputControlBase1.SyrofenContainerControlModel = null;
            resources.ApplyResources(this.backgroundLayerInputControlBase1, "backgroundLayerInputControlBase1");
            this.backgroundLayerInputControlBase1.Name = "backgroundLayerInputControlBase1";
            this.helpProviderSyrofenForm.SetShowHelp(this.backgroundLayerInputControlBase1, ((bool)(resources.GetObject("backgroundLayerInputControlBase1.ShowHelp"))));
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.fdcLineWidth);
            this.groupBox1.Controls.Add(this.backgroundLayerInputControlBase1);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Name = "groupBox1";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBox1, ((bool)(resources.GetObject("groupBox1.ShowHelp"))));
            this.groupBox1.TabStop = false;
            // 
            // fdcLineWidth
            // 
            this.fdcLineWidth.FieldDefinition = null;
            this.fdcLineWidth.FieldDefinitionName = null;
            this.fdcLineWidth.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcLineWidth, "fdcLineWidth");
            this.fdcLineWidth.Name = "fdcLineWidth";
            this.fdcLineWidth.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcLineWidth, ((bool)(resources.GetObject("fdcLineWidth.ShowHelp"))));
            this.fdcLineWidth.StandardCheckBox = false;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            // 
            // ButtonOK
            // 
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOK.Name = "ButtonOK";
            this.helpProviderSyrofenForm.SetShowHelp(this.ButtonOK, ((bool)(resources.GetObject("ButtonOK.ShowHelp"))));
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // BackgroundLayerInputShpLineForm
            // 
            this.AcceptButton = this.ButtonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackgroundLayerInputShpLineForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.Closed += new System.EventHandler(this.BackgroundLayerInputShpLineForm_Closed);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
