namespace Syrofen.Framework.Windows.Forms.Forms
{
    public partial class StatisticsEditorForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public StatisticsEditorForm(Syrofen.Framework.Application.SyrofenFormModel formModel) : base(formModel)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

		private void InitializeComponent() 
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatisticsEditorForm));
			this.fieldDefinitionControlAreaUnderCurve = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlCount = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlMaximum = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlMean = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlMinimum = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlStandardDeviation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlSum = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// fieldDefinitionControlAreaUnderCurve
			// 
			this.fieldDefinitionControlAreaUnderCurve.FieldDefinition = null;
			this.fieldDefinitionControlAreaUnderCurve.FieldDefinitionName = null;
			this.fieldDefinitionControlAreaUnderCurve.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlAreaUnderCurve, "fieldDefinitionControlAreaUnderCurve");
			this.fieldDefinitionControlAreaUnderCurve.Name = "fieldDefinitionControlAreaUnderCurve";
			this.fieldDefinitionControlAreaUnderCurve.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlAreaUnderCurve, ((bool)(resources.GetObject("fieldDefinitionControlAreaUnderCurve.ShowHelp"))));
			this.fieldDefinitionControlAreaUnderCurve.StandardCheckBox = false;
			this.fieldDefinitionControlAreaUnderCurve.SupportsTooltips = false;
			this.fieldDefinitionControlAreaUnderCurve.TooltipAutoPopDelay = 0;
			// 
			// fieldDefinitionControlCount
			// 
			this.fieldDefinitionControlCount.FieldDefinition = null;
			this.fieldDefinitionControlCount.FieldDefinitionName = null;
			this.fieldDefinitionControlCount.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlCount, "fieldDefinitionControlCount");
			this.fieldDefinitionControlCount.Name = "fieldDefinitionControlCount";
			this.fieldDefinitionControlCount.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCount, ((bool)(resources.GetObject("fieldDefinitionControlCount.ShowHelp"))));
			this.fieldDefinitionControlCount.StandardCheckBox = false;
			this.fieldDefinitionControlCount.SupportsTooltips = false;
			this.fieldDefinitionControlCount.TooltipAutoPopDelay = 0;
			// 
			// fieldDefinitionControlMaximum
			// 
			this.fieldDefinitionControlMaximum.FieldDefinition = null;
			this.fieldDefinitionControlMaximum.FieldDefinitionName = null;
			this.fieldDefinitionControlMaximum.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlMaximum, "fieldDefinitionControlMaximum");
			this.fieldDefinitionControlMaximum.Name = "fieldDefinitionControlMaximum";
			this.fieldDefinitionControlMaximum.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMaximum, ((bool)(resources.GetObject("fieldDefinitionControlMaximum.ShowHelp"))));
			this.fieldDefinitionControlMaximum.StandardCheckBox = false;
			this.fieldDefinitionControlMaximum.SupportsTooltips = false;
			this.fieldDefinitionControlMaximum.TooltipAutoPopDelay = 0;
			// 
			// fieldDefinitionControlMean
			// 
			this.fieldDefinitionControlMean.FieldDefinition = null;
			this.fieldDefinitionControlMean.FieldDefinitionName = null;
			this.fieldDefinitionControlMean.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlMean, "fieldDefinitionControlMean");
			this.fieldDefinitionControlMean.Name = "fieldDefinitionControlMean";
			this.fieldDefinitionControlMean.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMean, ((bool)(resources.GetObject("fieldDefinitionControlMean.ShowHelp"))));
			this.fieldDefinitionControlMean.StandardCheckBox = false;
			this.fieldDefinitionControlMean.SupportsTooltips = false;
			this.fieldDefinitionControlMean.TooltipAutoPopDelay = 0;
			// 
			// fieldDefinitionControlMinimum
			// 
			this.fieldDefinitionControlMinimum.FieldDefinition = null;
			this.fieldDefinitionControlMinimum.FieldDefinitionName = null;
			this.fieldDefinitionControlMinimum.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlMinimum, "fieldDefinitionControlMinimum");
			this.fieldDefinitionControlMinimum.Name = "fieldDefinitionControlMinimum";
			this.fieldDefinitionControlMinimum.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMinimum, ((bool)(resources.GetObject("fieldDefinitionControlMinimum.ShowHelp"))));
			this.fieldDefinitionControlMinimum.StandardCheckBox = false;
			this.fieldDefinitionControlMinimum.SupportsTooltips = false;
			this.fieldDefinitionControlMinimum.TooltipAutoPopDelay = 0;
			// 
			// fieldDefinitionControlStandardDeviation
			// 
			this.fieldDefinitionControlStandardDeviation.FieldDefinition = null;
			this.fieldDefinitionControlStandardDeviation.FieldDefinitionName = null;
			this.fieldDefinitionControlStandardDeviation.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlStandardDeviation, "fieldDefinitionControlStandardDeviation");
			this.fieldDefinitionControlStandardDeviation.Name = "fieldDefinitionControlStandardDeviation";
			this.fieldDefinitionControlStandardDeviation.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlStandardDeviation, ((bool)(resources.GetObject("fieldDefinitionControlStandardDeviation.ShowHelp"))));
			this.fieldDefinitionControlStandardDeviation.StandardCheckBox = false;
			this.fieldDefinitionControlStandardDeviation.SupportsTooltips = false;
			this.fieldDefinitionControlStandardDeviation.TooltipAutoPopDelay = 0;
			// 
			// fieldDefinitionControlSum
			// 
			this.fieldDefinitionControlSum.FieldDefinition = null;
			this.fieldDefinitionControlSum.FieldDefinitionName = null;
			this.fieldDefinitionControlSum.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlSum, "fieldDefinitionControlSum");
			this.fieldDefinitionControlSum.Name = "fieldDefinitionControlSum";
			this.fieldDefinitionControlSum.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlSum, ((bool)(resources.GetObject("fieldDefinitionControlSum.ShowHelp"))));
			this.fieldDefinitionControlSum.StandardCheckBox = false;
			this.fieldDefinitionControlSum.SupportsTooltips = false;
			this.fieldDefinitionControlSum.TooltipAutoPopDelay = 0;
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.Name = "buttonClose";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// StatisticsEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.fieldDefinitionControlStandardDeviation);
			this.Controls.Add(this.fieldDefinitionControlMinimum);
			this.Controls.Add(this.fieldDefinitionControlMean);
			this.Controls.Add(this.fieldDefinitionControlMaximum);
			this.Controls.Add(this.fieldDefinitionControlCount);
			this.Controls.Add(this.fieldDefinitionControlAreaUnderCurve);
			this.Controls.Add(this.fieldDefinitionControlSum);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StatisticsEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ResumeLayout(false);

		}

		Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlAreaUnderCurve;
		Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCount;
		Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMaximum;
		Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMean;
		Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMinimum;
		Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlStandardDeviation;
		Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSum;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Button buttonHelp;
    }
}
