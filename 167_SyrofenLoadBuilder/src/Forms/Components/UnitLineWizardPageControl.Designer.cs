namespace Syrofen.LoadBuilder.Forms.Components
{
	partial class UnitLineWizardPageControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Syrofen.LoadBuilder.Forms.Components.UnitLineWizardPageControl));
        	this.fieldDefinitionControlKFactorField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
        	this.fieldDefinitionControlDemandAlternative = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
        	this.fieldDefinitionControlIncludeKnownDemandsInResults = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
        	this.fieldDefinitionControlNodeDomainElementTypes = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
        	this.toolBarUnaccountedForDemands = new System.Windows.Forms.ToolBar();
        	this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
        	this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
        	this.flexGridControlUnaccountedForDemands = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
        	((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).BeginInit();
        	this.SuspendLayout();
        	// 
        	// labelNotVisible
        	// 
        	resources.ApplyResources(this.labelNotVisible, "labelNotVisible");
        	// 
        	// fieldDefinitionControlKFactorField
        	// 
        	this.fieldDefinitionControlKFactorField.ControlWidthPercent = 55;
        	this.fieldDefinitionControlKFactorField.ExpandInputControlOverUnitLabel = true;
        	this.fieldDefinitionControlKFactorField.FieldDefinition = null;
        	this.fieldDefinitionControlKFactorField.FieldDefinitionName = null;
        	this.errorProviderValidation.SetIconAlignment(this.fieldDefinitionControlKFactorField, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("fieldDefinitionControlKFactorField.IconAlignment"))));
        	this.fieldDefinitionControlKFactorField.InputBackColor = System.Drawing.Color.Empty;
        	this.fieldDefinitionControlKFactorField.LabelWidthPercent = 45;
        	resources.ApplyResources(this.fieldDefinitionControlKFactorField, "fieldDefinitionControlKFactorField");
        	this.fieldDefinitionControlKFactorField.ManualSizing = true;
        	this.fieldDefinitionControlKFactorField.Name = "fieldDefinitionControlKFactorField";
        	this.fieldDefinitionControlKFactorField.ReadOnlyDelegate = null;
        	this.fieldDefinitionControlKFactorField.SupportsTooltips = false;
        	this.fieldDefinitionControlKFactorField.TooltipAutoPopDelay = 0;
        	this.fieldDefinitionControlKFactorField.UseDropdownButton = false;
        	this.fieldDefinitionControlKFactorField.UseExtraEditButton2 = false;
        	// 
        	// fieldDefinitionControlDemandAlternative
        	// 
        	this.fieldDefinitionControlDemandAlternative.ControlWidthPercent = 50;
        	this.fieldDefinitionControlDemandAlternative.ExpandInputControlOverUnitLabel = true;
        	this.fieldDefinitionControlDemandAlternative.FieldDefinition = null;
        	this.fieldDefinitionControlDemandAlternative.FieldDefinitionName = null;
        	this.errorProviderValidation.SetIconAlignment(this.fieldDefinitionControlDemandAlternative, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("fieldDefinitionControlDemandAlternative.IconAlignment"))));
        	this.fieldDefinitionControlDemandAlternative.InputBackColor = System.Drawing.Color.Empty;
        	this.fieldDefinitionControlDemandAlternative.LabelWidthPercent = 50;
        	resources.ApplyResources(this.fieldDefinitionControlDemandAlternative, "fieldDefinitionControlDemandAlternative");
        	this.fieldDefinitionControlDemandAlternative.ManualSizing = true;
        	this.fieldDefinitionControlDemandAlternative.Name = "fieldDefinitionControlDemandAlternative";
        	this.fieldDefinitionControlDemandAlternative.ReadOnlyDelegate = null;
        	this.fieldDefinitionControlDemandAlternative.SupportsTooltips = false;
        	this.fieldDefinitionControlDemandAlternative.TooltipAutoPopDelay = 0;
        	this.fieldDefinitionControlDemandAlternative.UseDropdownButton = false;
        	this.fieldDefinitionControlDemandAlternative.UseExtraEditButton2 = false;
        	// 
        	// fieldDefinitionControlIncludeKnownDemandsInResults
        	// 
        	this.fieldDefinitionControlIncludeKnownDemandsInResults.FieldDefinition = null;
        	this.fieldDefinitionControlIncludeKnownDemandsInResults.FieldDefinitionName = null;
        	this.errorProviderValidation.SetIconAlignment(this.fieldDefinitionControlIncludeKnownDemandsInResults, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("fieldDefinitionControlIncludeKnownDemandsInResults.IconAlignment"))));
        	this.fieldDefinitionControlIncludeKnownDemandsInResults.InputBackColor = System.Drawing.Color.Empty;
        	resources.ApplyResources(this.fieldDefinitionControlIncludeKnownDemandsInResults, "fieldDefinitionControlIncludeKnownDemandsInResults");
        	this.fieldDefinitionControlIncludeKnownDemandsInResults.Name = "fieldDefinitionControlIncludeKnownDemandsInResults";
        	this.fieldDefinitionControlIncludeKnownDemandsInResults.ReadOnlyDelegate = null;
        	this.fieldDefinitionControlIncludeKnownDemandsInResults.SupportsTooltips = false;
        	this.fieldDefinitionControlIncludeKnownDemandsInResults.TooltipAutoPopDelay = 0;
        	this.fieldDefinitionControlIncludeKnownDemandsInResults.UseDropdownButton = false;
        	this.fieldDefinitionControlIncludeKnownDemandsInResults.UseExtraEditButton2 = false;
        	// 
        	// fieldDefinitionControlNodeDomainElementTypes
        	// 
        	this.fieldDefinitionControlNodeDomainElementTypes.BackColor = System.Drawing.SystemColors.Window;
        	this.fieldDefinitionControlNodeDomainElementTypes.ListViewLargeImageList = null;
        	this.fieldDefinitionControlNodeDomainElementTypes.ListViewModel = null;
        	this.fieldDefinitionControlNodeDomainElementTypes.ListViewSmallImageList = null;
        	resources.ApplyResources(this.fieldDefinitionControlNodeDomainElementTypes, "fieldDefinitionControlNodeDomainElementTypes");
        	this.fieldDefinitionControlNodeDomainElementTypes.Name = "fieldDefinitionControlNodeDomainElementTypes";
        	this.fieldDefinitionControlNodeDomainElementTypes.OverrideDoubleClick = false;
        	this.fieldDefinitionControlNodeDomainElementTypes.Position = -1;
        	// 
        	// toolBarUnaccountedForDemands
        	// 
        	resources.ApplyResources(this.toolBarUnaccountedForDemands, "toolBarUnaccountedForDemands");
        	this.toolBarUnaccountedForDemands.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonNew,
            this.toolBarButtonDelete});
        	this.toolBarUnaccountedForDemands.Divider = false;
        	this.toolBarUnaccountedForDemands.Name = "toolBarUnaccountedForDemands";
        	this.toolBarUnaccountedForDemands.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarUnaccountedForDemands_ButtonClick);
        	// 
        	// toolBarButtonNew
        	// 
        	this.toolBarButtonNew.Name = "toolBarButtonNew";
        	this.toolBarButtonNew.Tag = "New";
        	resources.ApplyResources(this.toolBarButtonNew, "toolBarButtonNew");
        	// 
        	// toolBarButtonDelete
        	// 
        	this.toolBarButtonDelete.Name = "toolBarButtonDelete";
        	this.toolBarButtonDelete.Tag = "Delete";
        	resources.ApplyResources(this.toolBarButtonDelete, "toolBarButtonDelete");
        	// 
        	// flexGridControlUnaccountedForDemands
        	// 
        	this.flexGridControlUnaccountedForDemands.AllowGlobalEdit = true;
        	this.flexGridControlUnaccountedForDemands.AllowQueryBasedFiltering = false;
        	resources.ApplyResources(this.flexGridControlUnaccountedForDemands, "flexGridControlUnaccountedForDemands");
        	this.flexGridControlUnaccountedForDemands.ApplicationModel = null;
        	this.flexGridControlUnaccountedForDemands.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        	this.flexGridControlUnaccountedForDemands.CausesValidation = false;
        	this.flexGridControlUnaccountedForDemands.IsDockingWindow = false;
        	this.flexGridControlUnaccountedForDemands.Name = "flexGridControlUnaccountedForDemands";
        	this.flexGridControlUnaccountedForDemands.QueryModelingElementType = Syrofen.Domain.ModelingElementType.SupportElement;
        	this.flexGridControlUnaccountedForDemands.RefreshAfterGlobalEdit = false;
        	this.flexGridControlUnaccountedForDemands.SupportsColumnTooltips = false;
        	this.flexGridControlUnaccountedForDemands.TableModel = null;
        	// 
        	// UnitLineWizardPageControl
        	// 
        	this.Controls.Add(this.fieldDefinitionControlNodeDomainElementTypes);
        	this.Controls.Add(this.flexGridControlUnaccountedForDemands);
        	this.Controls.Add(this.toolBarUnaccountedForDemands);
        	this.Controls.Add(this.fieldDefinitionControlIncludeKnownDemandsInResults);
        	this.Controls.Add(this.fieldDefinitionControlDemandAlternative);
        	this.Controls.Add(this.fieldDefinitionControlKFactorField);
            this.errorProviderValidation.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
            this.Name = "UnitLineWizardPageControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.labelNotVisible, 0);
            this.Controls.SetChildIndex(this.fieldDefinitionControlKFactorField, 0);
            this.Controls.SetChildIndex(this.fieldDefinitionControlDemandAlternative, 0);
            this.Controls.SetChildIndex(this.fieldDefinitionControlIncludeKnownDemandsInResults, 0);
            this.Controls.SetChildIndex(this.toolBarUnaccountedForDemands, 0);
            this.Controls.SetChildIndex(this.flexGridControlUnaccountedForDemands, 0);
            this.Controls.SetChildIndex(this.fieldDefinitionControlNodeDomainElementTypes, 0);
        	((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).EndInit();
        	this.ResumeLayout(false);
        	this.PerformLayout();
        }

        #endregion

		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlKFactorField;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDemandAlternative;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlIncludeKnownDemandsInResults;
		private System.Windows.Forms.ToolBar toolBarUnaccountedForDemands;
		private System.Windows.Forms.ToolBarButton toolBarButtonNew;
		private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlUnaccountedForDemands;
		private Syrofen.Framework.Windows.Forms.Components.ListViewControlEx fieldDefinitionControlNodeDomainElementTypes;
	}
}
