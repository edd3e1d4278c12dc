namespace Syrofen.LoadBuilder.Forms.Components
{
    public class PropertyConnectionNearestLinkWizardPageControl : Syrofen.LoadBuilder.Forms.Components.LoadBuilderPageControlBase
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBoxLinkLayer;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlLinkIDField;
        private FeatureClassBrowser featureClassBrowserLinkLayer;
        private System.Windows.Forms.Label labelLinkLayer;
        private System.Windows.Forms.GroupBox groupBoxPropertyConnectionNodeLayer;
        private FeatureClassBrowser featureClassBrowserPropertyConnectionNodeLayer;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPropertyConnectionNodeIDField;
        private System.Windows.Forms.Label labelPropertyConnectionNodeLayer;

        public PropertyConnectionNearestLinkWizardPageControl()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxLinkLayer = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlLinkIDField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.featureClassBrowserLinkLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
            this.labelLinkLayer = new System.Windows.Forms.Label();
            this.groupBoxPropertyConnectionNodeLayer = new System.Windows.Forms.GroupBox();
            this.featureClassBrowserPropertyConnectionNodeLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
            this.fieldDefinitionControlPropertyConnectionNodeIDField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.labelPropertyConnectionNodeLayer = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).BeginInit();
            this.groupBoxLinkLayer.SuspendLayout();
            this.groupBoxPropertyConnectionNodeLayer.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelNotVisible
            // 
            this.labelNotVisible.Location = new System.Drawing.Point(14, 130);
            this.labelNotVisible.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            // 
            // groupBoxLinkLayer
            // 
            this.groupBoxLinkLayer.Controls.Add(this.fieldDefinitionControlLinkIDField);
            this.groupBoxLinkLayer.Controls.Add(this.featureClassBrowserLinkLayer);
            this.groupBoxLinkLayer.Controls.Add(this.labelLinkLayer);
            this.groupBoxLinkLayer.Location = new System.Drawing.Point(4, 5);
            this.groupBoxLinkLayer.Margin = new System.Windows.Forms.Padding(2);
            this.groupBoxLinkLayer.Name = "groupBoxLinkLayer";
            this.groupBoxLinkLayer.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxLinkLayer.Size = new System.Drawing.Size(430, 76);
            this.groupBoxLinkLayer.TabIndex = 1;
            this.groupBoxLinkLayer.TabStop = false;
            this.groupBoxLinkLayer.Text = "groupBoxLinkLayer";
            // 
            // fieldDefinitionControlLinkIDField
            // 
            this.fieldDefinitionControlLinkIDField.ControlWidthPercent = 56;
            this.fieldDefinitionControlLinkIDField.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlLinkIDField.FieldDefinition = null;
            this.fieldDefinitionControlLinkIDField.FieldDefinitionName = null;
            this.errorProviderValidation.SetIconAlignment(this.fieldDefinitionControlLinkIDField, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.fieldDefinitionControlLinkIDField.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlLinkIDField.LabelWidthPercent = 44;
            this.fieldDefinitionControlLinkIDField.Location = new System.Drawing.Point(7, 43);
            this.fieldDefinitionControlLinkIDField.ManualSizing = true;
            this.fieldDefinitionControlLinkIDField.Margin = new System.Windows.Forms.Padding(2);
            this.fieldDefinitionControlLinkIDField.Name = "fieldDefinitionControlLinkIDField";
            this.fieldDefinitionControlLinkIDField.ReadOnlyDelegate = null;
            this.fieldDefinitionControlLinkIDField.Size = new System.Drawing.Size(415, 22);
            this.fieldDefinitionControlLinkIDField.SupportsTooltips = false;
            this.fieldDefinitionControlLinkIDField.TabIndex = 7;
            this.fieldDefinitionControlLinkIDField.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlLinkIDField.UnitWidth = 82;
            this.fieldDefinitionControlLinkIDField.UseDropdownButton = false;
            this.fieldDefinitionControlLinkIDField.UseExtraEditButton2 = false;
            // 
            // featureClassBrowserLinkLayer
            // 
            this.featureClassBrowserLinkLayer.ActualText = null;
            this.errorProviderValidation.SetIconAlignment(this.featureClassBrowserLinkLayer, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.featureClassBrowserLinkLayer.Location = new System.Drawing.Point(189, 18);
            this.featureClassBrowserLinkLayer.Margin = new System.Windows.Forms.Padding(2);
            this.featureClassBrowserLinkLayer.Name = "featureClassBrowserLinkLayer";
            this.featureClassBrowserLinkLayer.ProjectWiseFileProxy = null;
            this.featureClassBrowserLinkLayer.Size = new System.Drawing.Size(232, 24);
            this.featureClassBrowserLinkLayer.TabIndex = 2;
            this.featureClassBrowserLinkLayer.BrowseCompleted += new System.EventHandler(this.featureClassBrowserLinkLayer_BrowseCompleted);
            // 
            // labelLinkLayer
            // 
            this.labelLinkLayer.AutoSize = true;
            this.labelLinkLayer.Location = new System.Drawing.Point(6, 18);
            this.labelLinkLayer.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelLinkLayer.Name = "labelLinkLayer";
            this.labelLinkLayer.Size = new System.Drawing.Size(75, 13);
            this.labelLinkLayer.TabIndex = 0;
            this.labelLinkLayer.Text = "labelLinkLayer";
            // 
            // groupBoxPropertyConnectionNodeLayer
            // 
            this.groupBoxPropertyConnectionNodeLayer.Controls.Add(this.featureClassBrowserPropertyConnectionNodeLayer);
            this.groupBoxPropertyConnectionNodeLayer.Controls.Add(this.fieldDefinitionControlPropertyConnectionNodeIDField);
            this.groupBoxPropertyConnectionNodeLayer.Controls.Add(this.labelPropertyConnectionNodeLayer);
            this.groupBoxPropertyConnectionNodeLayer.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxPropertyConnectionNodeLayer.Location = new System.Drawing.Point(6, 84);
            this.groupBoxPropertyConnectionNodeLayer.Margin = new System.Windows.Forms.Padding(2);
            this.groupBoxPropertyConnectionNodeLayer.Name = "groupBoxPropertyConnectionNodeLayer";
            this.groupBoxPropertyConnectionNodeLayer.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxPropertyConnectionNodeLayer.Size = new System.Drawing.Size(430, 76);
            this.groupBoxPropertyConnectionNodeLayer.TabIndex = 5;
            this.groupBoxPropertyConnectionNodeLayer.TabStop = false;
            this.groupBoxPropertyConnectionNodeLayer.Text = "groupBoxPropertyConnectionNodeLayer";
            // 
            // featureClassBrowserPropertyConnectionNodeLayer
            // 
            this.featureClassBrowserPropertyConnectionNodeLayer.ActualText = null;
            this.featureClassBrowserPropertyConnectionNodeLayer.Location = new System.Drawing.Point(189, 18);
            this.featureClassBrowserPropertyConnectionNodeLayer.Margin = new System.Windows.Forms.Padding(2);
            this.featureClassBrowserPropertyConnectionNodeLayer.Name = "featureClassBrowserPropertyConnectionNodeLayer";
            this.featureClassBrowserPropertyConnectionNodeLayer.ProjectWiseFileProxy = null;
            this.featureClassBrowserPropertyConnectionNodeLayer.Size = new System.Drawing.Size(232, 24);
            this.featureClassBrowserPropertyConnectionNodeLayer.TabIndex = 1;
            this.featureClassBrowserPropertyConnectionNodeLayer.BrowseCompleted += new System.EventHandler(this.featureClassBrowserPropertyConnectionNodeLayer_BrowseCompleted);
            // 
            // fieldDefinitionControlPropertyConnectionNodeIDField
            // 
            this.fieldDefinitionControlPropertyConnectionNodeIDField.ControlWidthPercent = 56;
            this.fieldDefinitionControlPropertyConnectionNodeIDField.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlPropertyConnectionNodeIDField.FieldDefinition = null;
            this.fieldDefinitionControlPropertyConnectionNodeIDField.FieldDefinitionName = null;
            this.fieldDefinitionControlPropertyConnectionNodeIDField.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlPropertyConnectionNodeIDField.LabelWidthPercent = 44;
            this.fieldDefinitionControlPropertyConnectionNodeIDField.Location = new System.Drawing.Point(7, 43);
            this.fieldDefinitionControlPropertyConnectionNodeIDField.ManualSizing = true;
            this.fieldDefinitionControlPropertyConnectionNodeIDField.Margin = new System.Windows.Forms.Padding(2);
            this.fieldDefinitionControlPropertyConnectionNodeIDField.Name = "fieldDefinitionControlPropertyConnectionNodeIDField";
            this.fieldDefinitionControlPropertyConnectionNodeIDField.ReadOnlyDelegate = null;
            this.fieldDefinitionControlPropertyConnectionNodeIDField.Size = new System.Drawing.Size(415, 22);
            this.fieldDefinitionControlPropertyConnectionNodeIDField.SupportsTooltips = false;
            this.fieldDefinitionControlPropertyConnectionNodeIDField.TabIndex = 2;
            this.fieldDefinitionControlPropertyConnectionNodeIDField.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPropertyConnectionNodeIDField.UnitWidth = 82;
            this.fieldDefinitionControlPropertyConnectionNodeIDField.UseDropdownButton = false;
            this.fieldDefinitionControlPropertyConnectionNodeIDField.UseExtraEditButton2 = false;
            // 
            // labelPropertyConnectionNodeLayer
            // 
            this.labelPropertyConnectionNodeLayer.AutoSize = true;
            this.labelPropertyConnectionNodeLayer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelPropertyConnectionNodeLayer.Location = new System.Drawing.Point(6, 18);
            this.labelPropertyConnectionNodeLayer.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelPropertyConnectionNodeLayer.Name = "labelPropertyConnectionNodeLayer";
            this.labelPropertyConnectionNodeLayer.Size = new System.Drawing.Size(174, 13);
            this.labelPropertyConnectionNodeLayer.TabIndex = 0;
            this.labelPropertyConnectionNodeLayer.Text = "labelPropertyConnectionNodeLayer";
            this.labelPropertyConnectionNodeLayer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PropertyConnectionNearestLinkWizardPageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxPropertyConnectionNodeLayer);
            this.Controls.Add(this.groupBoxLinkLayer);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "PropertyConnectionNearestLinkWizardPageControl";
            this.Size = new System.Drawing.Size(444, 167);
            this.Controls.SetChildIndex(this.groupBoxLinkLayer, 0);
            this.Controls.SetChildIndex(this.groupBoxPropertyConnectionNodeLayer, 0);
            this.Controls.SetChildIndex(this.labelNotVisible, 0);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).EndInit();
            this.groupBoxLinkLayer.ResumeLayout(false);
            this.groupBoxLinkLayer.PerformLayout();
            this.groupBoxPropertyConnectionNodeLayer.ResumeLayout(false);
            this.groupBoxPropertyConnectionNodeLayer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public override string HelpKeyword
        {
            get { return "33103"; }
        }

        protected override void InitializeBindings()
        {
            base.InitializeBindings();
            featureClassBrowserLinkLayer.InitializeInstance(
                this,
                "...",
                this.PropertyConnectionWizardPageControlModel.PropertyConnectionNearestLinkModel.LinkLayerField,
                new Syrofen.Domain.DomainElementShapeType[] { Syrofen.Domain.DomainElementShapeType.Polyline },
                this.PropertyConnectionWizardPageControlModel.Context.PropertyConnectionLinkDomainElementManagers(),
                true);

            featureClassBrowserPropertyConnectionNodeLayer.InitializeInstance(
                this, 
                "...",
                this.PropertyConnectionWizardPageControlModel.PropertyConnectionNearestLinkModel.PropertyConnectionNodeLayerField,
                new Syrofen.Domain.DomainElementShapeType[] { Syrofen.Domain.DomainElementShapeType.Point },
                this.PropertyConnectionWizardPageControlModel.Context.PropertyConnectionNodeDomainElementManagers(),
                false);

            Syrofen.Framework.Adapting.IBindingFieldDefinition bindingField = null;

            bindingField = (Syrofen.Framework.Adapting.IBindingFieldDefinition)this.PropertyConnectionWizardPageControlModel.PropertyConnectionNearestLinkModel.FieldDefinitionNamed(Syrofen.LoadBuilder.Support.LoadBuilderFieldNames.LinkIDField);
            fieldDefinitionControlLinkIDField.FieldDefinition = bindingField;

            bindingField = (Syrofen.Framework.Adapting.IBindingFieldDefinition)this.PropertyConnectionWizardPageControlModel.PropertyConnectionNearestLinkModel.FieldDefinitionNamed(Syrofen.LoadBuilder.Support.LoadBuilderFieldNames.PropertyConnectionNodeIDField);
            fieldDefinitionControlPropertyConnectionNodeIDField.FieldDefinition = bindingField;
        }

        protected override void InitializeText()
        {
            base.InitializeText();
            groupBoxLinkLayer.Text = Syrofen.Support.Support.TextManager.Current["PCNWPC.groupBoxLinkLayer.Text"];
            labelLinkLayer.Text = Syrofen.Support.Support.TextManager.Current["PCNWPC.labelLinkLayer.Text"];

            groupBoxPropertyConnectionNodeLayer.Text = Syrofen.Support.Support.TextManager.Current["PCNWPC.groupBoxPropertyConnectionNodeLayer.Text"];
            labelPropertyConnectionNodeLayer.Text = Syrofen.Support.Support.TextManager.Current["PCNWPC.labelPropertyConnectionNodeLayer.Text"];
        }

        protected override void InitializeEvents()
        {
            base.InitializeEvents();
            featureClassBrowserLinkLayer.TextChanged += new System.EventHandler(this.featureClassBrowserLinkLayer_TextChanged);
            featureClassBrowserPropertyConnectionNodeLayer.TextChanged += new System.EventHandler(this.featureClassBrowserPropertyConnectionNodeLayer_TextChanged);
            EventsDisposed = true;
        }

        protected override void DisposeEvents()
        {
            base.DisposeEvents();
            if (!(EventsDisposed))
            {
                featureClassBrowserLinkLayer.TextChanged -= this.featureClassBrowserLinkLayer_TextChanged;
                featureClassBrowserPropertyConnectionNodeLayer.TextChanged -= this.featureClassBrowserPropertyConnectionNodeLayer_TextChanged;
            }
        }

        protected override void RefreshBoundControls()
        {
            fieldDefinitionControlLinkIDField.RefreshControls();
            fieldDefinitionControlPropertyConnectionNodeIDField.RefreshControls();
        }

        private void featureClassBrowserLinkLayer_TextChanged(object sender, System.EventArgs e)
        {
            PropertyConnectionWizardPageControlModel.PropertyConnectionNearestLinkModel.LinkIDField = string.Empty;
            PropertyConnectionWizardPageControlModel.PropertyConnectionNearestLinkModel.LinkLayerField = featureClassBrowserLinkLayer.Text;
            RefreshBoundControls();
        }

        private void featureClassBrowserPropertyConnectionNodeLayer_TextChanged(object sender, System.EventArgs e)
        {
            PropertyConnectionWizardPageControlModel.PropertyConnectionNearestLinkModel.PropertyConnectionNodeIDField = string.Empty;
            PropertyConnectionWizardPageControlModel.PropertyConnectionNearestLinkModel.PropertyConnectionNodeLayerField = featureClassBrowserPropertyConnectionNodeLayer.Text;
            RefreshBoundControls();
        }

        private void featureClassBrowserLinkLayer_BrowseCompleted(object sender, System.EventArgs e)
        {
            if (fieldDefinitionControlLinkIDField.ActiveInputControl.Text == NoneFlag)
            {
                PropertyConnectionWizardPageControlModel.PropertyConnectionNearestLinkModel.LinkIDField = string.Empty; 
            }
        }

        private void featureClassBrowserPropertyConnectionNodeLayer_BrowseCompleted(object sender, System.EventArgs e)
        {
            if (fieldDefinitionControlPropertyConnectionNodeIDField.ActiveInputControl.Text == NoneFlag)
            {
                PropertyConnectionWizardPageControlModel.PropertyConnectionNearestLinkModel.PropertyConnectionNodeIDField = string.Empty;
            }
        }

        private Syrofen.LoadBuilder.Application.PropertyConnectionNearestLinkWizardPageControlModel PropertyConnectionWizardPageControlModel
        {
            get
            {
                return ((Syrofen.LoadBuilder.Application.PropertyConnectionNearestLinkWizardPageControlModel)base.LoadBuilderPageControlModel);
            }
        }
    }
}
