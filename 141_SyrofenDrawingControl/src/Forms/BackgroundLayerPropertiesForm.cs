/*
 * A fixed-size modal dialog for editing a background layer's default color, symbol and symbol
 * size, with an embedded background-layer input control. The model constructor first builds the
 * controls, then hands the model to the embedded control and sets up help. The base-form overrides
 * bind the three field controls to named field definitions on the layer editor model and pick
 * localized captions by layer type. They also hook the default color's ValueSet event so that a
 * color change enables line color on the embedded control. That hook is added in InitializeEvents
 * and removed in DisposeEvents.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Components;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.Control.Forms
{
    public class BackgroundLayerPropertiesForm : SyrofenForm
    {
        #region Fields

        /// <summary>
        /// The overrides cast this back to BackgroundLayerInputControlModel, so any other model
        /// type makes them throw; the parameterless constructor leaves it null.
        /// </summary>
        SyrofenUserControlModel m_controlModel;

        private Button ButtonOK;
        private Button buttonCancel;
        private BackgroundLayerInputControlBase backgroundLayerInputControlBase1;
        private GroupBox groupBox1;
        private Button buttonHelp;
        private FieldDefinitionControl fdcDefaultColor;
        private FieldDefinitionControl fdcSymbolSize;
        private FieldDefinitionControl fdcSymbol;
        private System.ComponentModel.Container components = null;

        #endregion //Fields
        #region Constructors

        public BackgroundLayerPropertiesForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so the embedded control exists before
        /// the model is loaded into it.
        /// </summary>
        public BackgroundLayerPropertiesForm(BackgroundLayerInputControlModel backgroundLayerInputControlModel, bool inProjectWise)
            : this()
        {
            m_controlModel = backgroundLayerInputControlModel;
            backgroundLayerInputControlBase1.LoadUserControl(m_controlModel);
            // The model's Description must implement IApplicationHelpInformation, or this cast
            // throws.
            InitializeHelpEx(buttonHelp, ((IApplicationHelpInformation)backgroundLayerInputControlModel.Description).HelpFile, "35061");
            backgroundLayerInputControlBase1.InProjectWise = inProjectWise;
        }

        #endregion Constructors

        #region Overrides
        #region SyrofenForm overrides

        /// <summary>
        /// Each field control re-reads its bound field definition so the dialog shows current
        /// values.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            fdcDefaultColor.RefreshControls();
            fdcSymbol.RefreshControls();
            fdcSymbolSize.RefreshControls();
        }

        protected override void InitializeBindings()
        {
            BackgroundLayerInputControlModel inputControlModel = (BackgroundLayerInputControlModel)m_controlModel;
            // The names must match field definitions on the editor model; the result is cast to
            // IBindingFieldDefinition before binding.
            fdcDefaultColor.FieldDefinition = (IBindingFieldDefinition)inputControlModel.BackgroundLayerEditorModel.FieldDefinitionNamed("IBackgroundLayerDefinitionData.DefaultColor");
            fdcSymbol.FieldDefinition = (IBindingFieldDefinition)inputControlModel.BackgroundLayerEditorModel.FieldDefinitionNamed("IBackgroundLayerDefinitionData.Symbol");
            fdcSymbolSize.FieldDefinition = (IBindingFieldDefinition)inputControlModel.BackgroundLayerEditorModel.FieldDefinitionNamed("IBackgroundLayerDefinitionData.SymbolSize");
            fdcSymbol.ActiveInputControl.Width = 200;
            ((TextBox)(fdcSymbolSize.ActiveInputControl)).Width = 200;
        }

        protected override void InitializeEvents()
        {
            ((FieldDefinitionBase)(object)fdcDefaultColor.FieldDefinition).ValueSet += new EventHandler(DefaultColor_ValueSet);
        }

        protected override void DisposeEvents()
        {
            ((FieldDefinitionBase)(object)fdcDefaultColor.FieldDefinition).ValueSet -= new EventHandler(DefaultColor_ValueSet);
        }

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

        protected override void InitializeText()
        {
            string windowText;
            // Only DgnDb, iModel and DgnV8 get their own caption; every other layer type falls to
            // the DXF caption.
            switch(((BackgroundLayerInputControlModel)m_controlModel).BackgroundLayerType)
            {
                case BackgroundLayerType.DgnDb:
                    windowText = TextManager.Current["hdcf.BackgroundLayerPropertiesFormDgnDbProperties"];
                    break;
                case BackgroundLayerType.iModel:
                    windowText = TextManager.Current["hdcf.BackgroundLayerPropertiesFormIModelProperties"];
                    break;
                case BackgroundLayerType.DgnV8:
                    windowText = TextManager.Current["hdcf.BackgroundLayerPropertiesFormDgnV8Properties"];
                    break;
                default:
                    windowText = TextManager.Current["hdcf.BackgroundLayerPropertiesFormDXFProperties"];
                    break;
            }
            groupBox1.Text = windowText;
            this.Text = windowText;

            // OK uses a fixed text key, while Cancel and Help use their control names as keys.
            ButtonOK.Text = TextManager.Current["buttonOk"];
            this.buttonCancel.Text = TextManager.Current[this.buttonCancel.Name];
            this.buttonHelp.Text = TextManager.Current[this.buttonHelp.Name];
        }

        #endregion SyrofenForm overrides
        #endregion Overrides
        #region Event Handlers

        void DefaultColor_ValueSet(object sender, EventArgs e)
        {
            // Each time a default color value is set, line color is enabled on the embedded
            // control.
            backgroundLayerInputControlBase1.LineColorEnable();
        }

        /// <summary>
        /// AcceptButton and CancelButton, together with the buttons' DialogResult values, let Enter
        /// and Escape close the dialog as OK or Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackgroundLayerPropertiesForm));
            this.ButtonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.backgroundLayerInputControlBase1 = new Syrofen.Drawing.Control.Components.BackgroundLayerInputControlBase();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.fdcSymbolSize = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSymbol = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDefaultColor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonOK
            // 
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOK.Name = "ButtonOK";
            this.helpProviderSyrofenForm.SetShowHelp(this.ButtonOK, ((bool)(resources.GetObject("ButtonOK.ShowHelp"))));
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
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
            this.groupBox1.Controls.Add(this.fdcSymbolSize);
            this.groupBox1.Controls.Add(this.fdcSymbol);
            this.groupBox1.Controls.Add(this.fdcDefaultColor);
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
            // fdcDefaultColor
            // 
            this.fdcDefaultColor.FieldDefinition = null;
            this.fdcDefaultColor.FieldDefinitionName = null;
            this.fdcDefaultColor.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcDefaultColor, "fdcDefaultColor");
            this.fdcDefaultColor.Name = "fdcDefaultColor";
            this.fdcDefaultColor.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDefaultColor, ((bool)(resources.GetObject("fdcDefaultColor.ShowHelp"))));
            this.fdcDefaultColor.StandardCheckBox = false;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // BackgroundLayerPropertiesForm
            // 
            this.AcceptButton = this.ButtonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.ButtonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackgroundLayerPropertiesForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion Event Handlers
    }
}
