/*
 * Shows a fixed-size dialog for editing a background layer's fill figure, line width and fill
 * color, next to the shared layer input controls in backgroundLayerInputControlBase1. Fill figure
 * and line width are bound through FieldDefinitionControl instances to the editor model's field
 * definitions. The fill color is read and written directly on the editor model's current element,
 * cast to BackgroundLayerFileDefinitionData, and shown as the back color of FillColorPictureBox.
 * Choosing a color through ColorDialogButton stores it as an ARGB integer and reruns
 * RefreshBoundControls, which re-reads both bound fields and repaints the swatch. Binding and
 * refreshing both read through the model set by the two-argument constructor.
 */
using System;
using System.Drawing;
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
	/// Summary description for BackgroundLayerInputshpPolygonForm.
	/// </summary>
	public class BackgroundLayerInputshpPolygonForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
	{
		private SyrofenUserControlModel m_controlModel;

		#region Windows designer fields
		private Syrofen.Drawing.Control.Components.BackgroundLayerInputControlBase backgroundLayerInputControlBase1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.PictureBox FillColorPictureBox;
		private System.Windows.Forms.Label FillColorLabel;
		private System.Windows.Forms.Button ColorDialogButton;
		/// <summary>
		/// One instance is reused for every click, so its Color property carries the previous pick
		/// into the next opening.
		/// </summary>
		private System.Windows.Forms.ColorDialog colorDialog;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLineWidth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFillFigure;
		private System.ComponentModel.Container components = null;
		#endregion

		/// <summary>
		/// Constructor for Windows Designer.
		/// </summary>
		public BackgroundLayerInputshpPolygonForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// this() runs InitializeComponent first, so backgroundLayerInputControlBase1 exists before
		/// LoadUserControl is called on it.
		/// </summary>
		public BackgroundLayerInputshpPolygonForm(SyrofenUserControlModel aBackgroundLayerInputControlModel, bool inProjectWise) : this()
		{
			m_controlModel = aBackgroundLayerInputControlModel;
			backgroundLayerInputControlBase1.LoadUserControl(m_controlModel);
			backgroundLayerInputControlBase1.InProjectWise = inProjectWise;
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

		protected override void InitializeBindings()
		{
			base.InitializeHelpEx(this.buttonHelp, BackgroundLayerInputControlModel.Description.HelpFile, "35060");

			fdcFillFigure.FieldDefinition = BackgroundLayerInputControlModel.BackgroundLayerEditorModel.BindingFieldDefinitionNamed("IBackgroundLayerDefinitionData.FillFigure");
			fdcLineWidth.FieldDefinition = BackgroundLayerInputControlModel.BackgroundLayerEditorModel.BindingFieldDefinitionNamed("IBackgroundLayerDefinitionData.LineWidth");
			// FillColor holds a packed ARGB int; for example -65536 (0xFFFF0000) becomes opaque
			// red.
			FillColorPictureBox.BackColor = Color.FromArgb(BackgroundLayerFileDefinitionData.FillColor);

            ((TextBox)fdcLineWidth.ActiveInputControl).Width = 200;
			// The swatch is widened to 200, the same width as the line width input, and the color
			// button is then moved 1 pixel to the right of it on its own row; a swatch at X 120
			// puts the button at X 321.
			FillColorPictureBox.Width = 200;
			ColorDialogButton.Location = new System.Drawing.Point(FillColorPictureBox.Location.X + FillColorPictureBox.Width + 1, ColorDialogButton.Location.Y);

		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			fdcFillFigure.RefreshControls();
			fdcLineWidth.RefreshControls();
			// Fill color has no FieldDefinitionControl, so the swatch is repainted by hand from
			// the current element.
			FillColorPictureBox.BackColor = Color.FromArgb(BackgroundLayerFileDefinitionData.FillColor);
		}


		protected override void InitializeEvents()
		{
		}

		protected override void DisposeEvents()
		{
		}

		private void ColorDialogButton_Click(object sender, System.EventArgs e)
		{
			// Only an OK result changes anything; Cancel leaves FillColor and the swatch as they
			// were.
			if(colorDialog.ShowDialog(this) == DialogResult.OK) 
			{
				// ToArgb packs the choice into the same int form FillColor holds, so opaque red is
				// stored as -65536; RefreshBoundControls is then called directly to repaint the
				// swatch and re-read the bound fields.
				BackgroundLayerFileDefinitionData.FillColor = colorDialog.Color.ToArgb();
				RefreshBoundControls(this, EventArgs.Empty);
			}

			// Runs on both paths and handles window messages queued while the dialog was open
			// before the handler returns.
			System.Windows.Forms.Application.DoEvents ();
		}


		#region Properties

		private Syrofen.Drawing.Control.Application.BackgroundLayerInputControlModel BackgroundLayerInputControlModel
		{
			// Hard cast: a model of another type throws InvalidCastException, while a null field
			// yields null.
			get { return (Syrofen.Drawing.Control.Application.BackgroundLayerInputControlModel)m_controlModel; }
		}

		private BackgroundLayerFileDefinitionData BackgroundLayerFileDefinitionData
		{
			// Cast on every read, so it follows whatever element the editor model currently holds;
			// an element of another type throws InvalidCastException.
			get{ return (BackgroundLayerFileDefinitionData)this.BackgroundLayerInputControlModel.BackgroundLayerEditorModel.CurrentElement; }
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackgroundLayerInputshpPolygonForm));
            this.backgroundLayerInputControlBase1 = new Syrofen.Drawing.Control.Components.BackgroundLayerInputControlBase();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ColorDialogButton = new System.Windows.Forms.Button();
            this.fdcFillFigure = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcLineWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.FillColorPictureBox = new System.Windows.Forms.PictureBox();
            this.FillColorLabel = new System.Windows.Forms.Label();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FillColorPictureBox)).BeginInit();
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
            this.groupBox1.Controls.Add(this.ColorDialogButton);
            this.groupBox1.Controls.Add(this.fdcFillFigure);
            this.groupBox1.Controls.Add(this.fdcLineWidth);
            this.groupBox1.Controls.Add(this.FillColorPictureBox);
            this.groupBox1.Controls.Add(this.FillColorLabel);
            this.groupBox1.Controls.Add(this.backgroundLayerInputControlBase1);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Name = "groupBox1";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBox1, ((bool)(resources.GetObject("groupBox1.ShowHelp"))));
            this.groupBox1.TabStop = false;
            // 
            // ColorDialogButton
            // 
            resources.ApplyResources(this.ColorDialogButton, "ColorDialogButton");
            this.ColorDialogButton.Name = "ColorDialogButton";
            this.helpProviderSyrofenForm.SetShowHelp(this.ColorDialogButton, ((bool)(resources.GetObject("ColorDialogButton.ShowHelp"))));
            this.ColorDialogButton.Click += new System.EventHandler(this.ColorDialogButton_Click);
            // 
            // fdcFillFigure
            // 
            this.fdcFillFigure.FieldDefinition = null;
            this.fdcFillFigure.FieldDefinitionName = null;
            this.fdcFillFigure.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcFillFigure, "fdcFillFigure");
            this.fdcFillFigure.Name = "fdcFillFigure";
            this.fdcFillFigure.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcFillFigure, ((bool)(resources.GetObject("fdcFillFigure.ShowHelp"))));
            this.fdcFillFigure.StandardCheckBox = false;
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
            // FillColorPictureBox
            // 
            this.FillColorPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.FillColorPictureBox, "FillColorPictureBox");
            this.FillColorPictureBox.Name = "FillColorPictureBox";
            this.helpProviderSyrofenForm.SetShowHelp(this.FillColorPictureBox, ((bool)(resources.GetObject("FillColorPictureBox.ShowHelp"))));
            this.FillColorPictureBox.TabStop = false;
            // 
            // FillColorLabel
            // 
            resources.ApplyResources(this.FillColorLabel, "FillColorLabel");
            this.FillColorLabel.Name = "FillColorLabel";
            this.helpProviderSyrofenForm.SetShowHelp(this.FillColorLabel, ((bool)(resources.GetObject("FillColorLabel.ShowHelp"))));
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
            // BackgroundLayerInputshpPolygonForm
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
            this.Name = "BackgroundLayerInputshpPolygonForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FillColorPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
