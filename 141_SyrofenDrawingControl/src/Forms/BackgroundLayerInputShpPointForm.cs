/*
 * Shows a fixed-size dialog for editing a background layer's point symbol and symbol size, next to
 * the shared layer input controls in backgroundLayerInputControlBase1. The two-argument
 * constructor stores the model and loads it into that shared control. InitializeBindings binds
 * fdcSymbol and fdcSymbolSize to the editor model's "IBackgroundLayerDefinitionData.Symbol" and
 * "IBackgroundLayerDefinitionData.SymbolSize" field definitions, widens both inputs and wires the
 * help button to the model's help file. RefreshBoundControls re-reads both fields. ButtonOK and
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

namespace Syrofen.Drawing.Control.Forms
{
	/// <summary>
	/// Summary description for BackgroundLayerInputShpPointForm.
	/// </summary>
	public class BackgroundLayerInputShpPointForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
	{
		private SyrofenUserControlModel m_controlModel;

		#region Windows designer fields
		private Syrofen.Drawing.Control.Components.BackgroundLayerInputControlBase backgroundLayerInputControlBase1;
		private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.GroupBox groupBox1;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSymbol;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSymbolSize;
		private System.ComponentModel.Container components = null;
		#endregion

		/// <summary>
		/// Constructor for Windows Designer.
		/// </summary>
		public BackgroundLayerInputShpPointForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// this() runs InitializeComponent first; without it backgroundLayerInputControlBase1 would
		/// still be null when LoadUserControl is called.
		/// </summary>
		public BackgroundLayerInputShpPointForm(SyrofenUserControlModel aBackgroundLayerInputControlModel, bool inProjectWise) : this()
		{
			m_controlModel = aBackgroundLayerInputControlModel;
			backgroundLayerInputControlBase1.LoadUserControl(m_controlModel);
			backgroundLayerInputControlBase1.InProjectWise = inProjectWise;
		}

		protected override void InitializeBindings()
		{
			// Every lookup below goes through the casting property, so this method needs the
			// two-argument constructor to have stored a BackgroundLayerInputControlModel.
			base.InitializeHelpEx(this.buttonHelp, BackgroundLayerInputControlModel.Description.HelpFile, "35060");

			fdcSymbol.FieldDefinition = BackgroundLayerInputControlModel.BackgroundLayerEditorModel.BindingFieldDefinitionNamed("IBackgroundLayerDefinitionData.Symbol");
			fdcSymbolSize.FieldDefinition = BackgroundLayerInputControlModel.BackgroundLayerEditorModel.BindingFieldDefinitionNamed("IBackgroundLayerDefinitionData.SymbolSize");

			// Width is set through the Control base type here, so any input control works; the
			// next line casts to TextBox and throws InvalidCastException if the size input is
			// another control type.
			fdcSymbol.ActiveInputControl.Width = 200;
			((TextBox)fdcSymbolSize.ActiveInputControl).Width = 200;
		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			fdcSymbol.RefreshControls();
			fdcSymbolSize.RefreshControls();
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
			// components is disposed only on an explicit dispose, while the base cleanup runs on
			// both paths.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackgroundLayerInputShpPointForm));
            this.backgroundLayerInputControlBase1 = new Syrofen.Drawing.Control.Components.BackgroundLayerInputControlBase();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.fdcSymbolSize = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSymbol = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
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
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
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
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.fdcSymbolSize);
            this.groupBox1.Controls.Add(this.fdcSymbol);
            this.groupBox1.Controls.Add(this.backgroundLayerInputControlBase1);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Name = "groupBox1";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBox1, ((bool)(resources.GetObject("groupBox1.ShowHelp"))));
            this.groupBox1.TabStop = false;
            // 
            // fdcSymbolSize
            // 
            this.fdcSymbolSize.FieldDefinition = null;
            this.fdcSymbolSize.FieldDefinitionName = null;
            this.fdcSymbolSize.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcSymbolSize, "fdcSymbolSize");
            this.fdcSymbolSize.Name = "fdcSymbolSize";
            this.fdcSymbolSize.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcSymbolSize, ((bool)(resources.GetObject("fdcSymbolSize.ShowHelp"))));
            this.fdcSymbolSize.StandardCheckBox = false;
            // 
            // fdcSymbol
            // 
            this.fdcSymbol.FieldDefinition = null;
            this.fdcSymbol.FieldDefinitionName = null;
            this.fdcSymbol.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcSymbol, "fdcSymbol");
            this.fdcSymbol.Name = "fdcSymbol";
            this.fdcSymbol.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcSymbol, ((bool)(resources.GetObject("fdcSymbol.ShowHelp"))));
            this.fdcSymbol.StandardCheckBox = false;
            // 
            // BackgroundLayerInputShpPointForm
            // 
            this.AcceptButton = this.ButtonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.ButtonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackgroundLayerInputShpPointForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
