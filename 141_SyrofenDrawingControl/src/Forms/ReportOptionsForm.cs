using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;

namespace Syrofen.Drawing.Control.Forms
{
	/// <summary>
	/// Dialog for editing the report header, footer and default margin options.
	/// </summary>
	public class ReportOptionsForm : SyrofenForm
	{
		private System.Windows.Forms.TabControl reportOptionsTabControl;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonFooterFont;
		private System.Windows.Forms.TabPage tabPageHeader;
		private System.Windows.Forms.TabPage tabPageFooter;
		private FlexGridControl flexGridControlCustomHeader;
		private System.Windows.Forms.Button buttonHeaderFont;
		private System.Windows.Forms.ToolBar toolBarReportOptions;
		private System.Windows.Forms.ToolBarButton toolBarButtonFactoryDefaults;
		private System.Windows.Forms.ToolBarButton toolBarButtonLoadGlobalSettings;
		private System.Windows.Forms.ToolBarButton toolBarButtonSaveGlobalSettings;
		private System.Windows.Forms.ToolBar toolBarHeader;
		private System.Windows.Forms.ToolBarButton toolBarButtonHeaderNew;
		private System.Windows.Forms.ToolBarButton toolBarButtonHeaderDelete;
		private System.Windows.Forms.ToolBar toolBarFooter;
		private System.Windows.Forms.ToolBarButton toolBarButtonFooterNew;
		private System.Windows.Forms.ToolBarButton toolBarButtonFooterDelete;
		private System.Windows.Forms.TabPage tabPageMargins;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlLeftMargin;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlRightMargin;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTopMargin;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlBottomMargin;
        private CheckBox checkBoxUseSingleHeaderColumn;
		private FlexGridControl flexGridControlCustomFooter;
		private bool m_boolIgnoreValidation;

        public ReportOptionsForm(ReportOptionsFormModel formModel)
            : base(formModel)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Starts the model's edit session, which ends in Ok or Cancel.
			ReportOptionsFormModel.Begin();

            // Cancel is the starting result, so any close other than OK counts as a cancel and
            // makes the Closing handler call ReportOptionsFormModel.Cancel.
            base.DialogResult = DialogResult.Cancel;
        }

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

        private System.ComponentModel.Container components = null;

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportOptionsForm));
            this.flexGridControlCustomHeader = new FlexGridControl();
            this.flexGridControlCustomFooter = new FlexGridControl();
            this.reportOptionsTabControl = new System.Windows.Forms.TabControl();
            this.tabPageHeader = new System.Windows.Forms.TabPage();
            this.checkBoxUseSingleHeaderColumn = new System.Windows.Forms.CheckBox();
            this.toolBarHeader = new System.Windows.Forms.ToolBar();
            this.toolBarButtonHeaderNew = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonHeaderDelete = new System.Windows.Forms.ToolBarButton();
            this.buttonHeaderFont = new System.Windows.Forms.Button();
            this.tabPageFooter = new System.Windows.Forms.TabPage();
            this.toolBarFooter = new System.Windows.Forms.ToolBar();
            this.toolBarButtonFooterNew = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonFooterDelete = new System.Windows.Forms.ToolBarButton();
            this.buttonFooterFont = new System.Windows.Forms.Button();
            this.tabPageMargins = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlBottomMargin = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlTopMargin = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlRightMargin = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlLeftMargin = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.toolBarReportOptions = new System.Windows.Forms.ToolBar();
            this.toolBarButtonFactoryDefaults = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonLoadGlobalSettings = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSaveGlobalSettings = new System.Windows.Forms.ToolBarButton();
            this.reportOptionsTabControl.SuspendLayout();
            this.tabPageHeader.SuspendLayout();
            this.tabPageFooter.SuspendLayout();
            this.tabPageMargins.SuspendLayout();
            this.SuspendLayout();
            // 
            // flexGridControlCustomHeader
            // 
            this.flexGridControlCustomHeader.AllowGlobalEdit = true;
            this.flexGridControlCustomHeader.AllowQueryBasedFiltering = false;
            this.flexGridControlCustomHeader.ApplicationModel = null;
            this.flexGridControlCustomHeader.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlCustomHeader.CausesValidation = false;
            this.flexGridControlCustomHeader.IsDockingWindow = false;
            resources.ApplyResources(this.flexGridControlCustomHeader, "flexGridControlCustomHeader");
            this.flexGridControlCustomHeader.Name = "flexGridControlCustomHeader";
            this.flexGridControlCustomHeader.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Pipe;
            this.flexGridControlCustomHeader.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlCustomHeader, ((bool)(resources.GetObject("flexGridControlCustomHeader.ShowHelp"))));
            this.flexGridControlCustomHeader.SupportsColumnTooltips = false;
            this.flexGridControlCustomHeader.TableModel = null;
            this.flexGridControlCustomHeader.Tag = "0, 26;372, 283";
            // 
            // flexGridControlCustomFooter
            // 
            this.flexGridControlCustomFooter.AllowGlobalEdit = true;
            this.flexGridControlCustomFooter.AllowQueryBasedFiltering = false;
            this.flexGridControlCustomFooter.ApplicationModel = null;
            this.flexGridControlCustomFooter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlCustomFooter.CausesValidation = false;
            this.flexGridControlCustomFooter.IsDockingWindow = false;
            resources.ApplyResources(this.flexGridControlCustomFooter, "flexGridControlCustomFooter");
            this.flexGridControlCustomFooter.Name = "flexGridControlCustomFooter";
            this.flexGridControlCustomFooter.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Pipe;
            this.flexGridControlCustomFooter.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlCustomFooter, ((bool)(resources.GetObject("flexGridControlCustomFooter.ShowHelp"))));
            this.flexGridControlCustomFooter.SupportsColumnTooltips = false;
            this.flexGridControlCustomFooter.TableModel = null;
            this.flexGridControlCustomFooter.Tag = "372, 283";
            // 
            // reportOptionsTabControl
            // 
            this.reportOptionsTabControl.Controls.Add(this.tabPageHeader);
            this.reportOptionsTabControl.Controls.Add(this.tabPageFooter);
            this.reportOptionsTabControl.Controls.Add(this.tabPageMargins);
            resources.ApplyResources(this.reportOptionsTabControl, "reportOptionsTabControl");
            this.reportOptionsTabControl.Name = "reportOptionsTabControl";
            this.reportOptionsTabControl.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.reportOptionsTabControl, ((bool)(resources.GetObject("reportOptionsTabControl.ShowHelp"))));
            // 
            // tabPageHeader
            // 
            this.tabPageHeader.Controls.Add(this.checkBoxUseSingleHeaderColumn);
            this.tabPageHeader.Controls.Add(this.toolBarHeader);
            this.tabPageHeader.Controls.Add(this.flexGridControlCustomHeader);
            this.tabPageHeader.Controls.Add(this.buttonHeaderFont);
            resources.ApplyResources(this.tabPageHeader, "tabPageHeader");
            this.tabPageHeader.Name = "tabPageHeader";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageHeader, ((bool)(resources.GetObject("tabPageHeader.ShowHelp"))));
            // 
            // checkBoxUseSingleHeaderColumn
            // 
            resources.ApplyResources(this.checkBoxUseSingleHeaderColumn, "checkBoxUseSingleHeaderColumn");
            this.checkBoxUseSingleHeaderColumn.Name = "checkBoxUseSingleHeaderColumn";
            this.helpProviderSyrofenForm.SetShowHelp(this.checkBoxUseSingleHeaderColumn, ((bool)(resources.GetObject("checkBoxUseSingleHeaderColumn.ShowHelp"))));
            this.checkBoxUseSingleHeaderColumn.CheckedChanged += new System.EventHandler(this.checkBoxUseSingleHeaderColumn_CheckedChanged);
            // 
            // toolBarHeader
            // 
            resources.ApplyResources(this.toolBarHeader, "toolBarHeader");
            this.toolBarHeader.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonHeaderNew,
            this.toolBarButtonHeaderDelete});
            this.toolBarHeader.Divider = false;
            this.toolBarHeader.Name = "toolBarHeader";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarHeader, ((bool)(resources.GetObject("toolBarHeader.ShowHelp"))));
            this.toolBarHeader.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarHeader_ButtonClick);
            // 
            // toolBarButtonHeaderNew
            // 
            this.toolBarButtonHeaderNew.Name = "toolBarButtonHeaderNew";
            this.toolBarButtonHeaderNew.Tag = "New";
            // 
            // toolBarButtonHeaderDelete
            // 
            this.toolBarButtonHeaderDelete.Name = "toolBarButtonHeaderDelete";
            this.toolBarButtonHeaderDelete.Tag = "Delete";
            // 
            // buttonHeaderFont
            // 
            resources.ApplyResources(this.buttonHeaderFont, "buttonHeaderFont");
            this.buttonHeaderFont.Name = "buttonHeaderFont";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHeaderFont, ((bool)(resources.GetObject("buttonHeaderFont.ShowHelp"))));
            this.buttonHeaderFont.Click += new System.EventHandler(this.buttonHeaderFont_Click);
            // 
            // tabPageFooter
            // 
            this.tabPageFooter.Controls.Add(this.toolBarFooter);
            this.tabPageFooter.Controls.Add(this.flexGridControlCustomFooter);
            this.tabPageFooter.Controls.Add(this.buttonFooterFont);
            resources.ApplyResources(this.tabPageFooter, "tabPageFooter");
            this.tabPageFooter.Name = "tabPageFooter";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageFooter, ((bool)(resources.GetObject("tabPageFooter.ShowHelp"))));
            // 
            // toolBarFooter
            // 
            resources.ApplyResources(this.toolBarFooter, "toolBarFooter");
            this.toolBarFooter.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonFooterNew,
            this.toolBarButtonFooterDelete});
            this.toolBarFooter.Divider = false;
            this.toolBarFooter.Name = "toolBarFooter";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarFooter, ((bool)(resources.GetObject("toolBarFooter.ShowHelp"))));
            this.toolBarFooter.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarFooter_ButtonClick);
            // 
            // toolBarButtonFooterNew
            // 
            this.toolBarButtonFooterNew.Name = "toolBarButtonFooterNew";
            this.toolBarButtonFooterNew.Tag = "New";
            // 
            // toolBarButtonFooterDelete
            // 
            this.toolBarButtonFooterDelete.Name = "toolBarButtonFooterDelete";
            this.toolBarButtonFooterDelete.Tag = "Delete";
            // 
            // buttonFooterFont
            // 
            resources.ApplyResources(this.buttonFooterFont, "buttonFooterFont");
            this.buttonFooterFont.Name = "buttonFooterFont";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonFooterFont, ((bool)(resources.GetObject("buttonFooterFont.ShowHelp"))));
            this.buttonFooterFont.Click += new System.EventHandler(this.buttonFooterFont_Click);
            // 
            // tabPageMargins
            // 
            this.tabPageMargins.Controls.Add(this.fieldDefinitionControlBottomMargin);
            this.tabPageMargins.Controls.Add(this.fieldDefinitionControlTopMargin);
            this.tabPageMargins.Controls.Add(this.fieldDefinitionControlRightMargin);
            this.tabPageMargins.Controls.Add(this.fieldDefinitionControlLeftMargin);
            resources.ApplyResources(this.tabPageMargins, "tabPageMargins");
            this.tabPageMargins.Name = "tabPageMargins";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageMargins, ((bool)(resources.GetObject("tabPageMargins.ShowHelp"))));
            // 
            // fieldDefinitionControlBottomMargin
            // 
            this.fieldDefinitionControlBottomMargin.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlBottomMargin.FieldDefinition = null;
            this.fieldDefinitionControlBottomMargin.FieldDefinitionName = null;
            this.fieldDefinitionControlBottomMargin.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlBottomMargin, "fieldDefinitionControlBottomMargin");
            this.fieldDefinitionControlBottomMargin.Name = "fieldDefinitionControlBottomMargin";
            this.fieldDefinitionControlBottomMargin.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlBottomMargin, ((bool)(resources.GetObject("fieldDefinitionControlBottomMargin.ShowHelp"))));
            this.fieldDefinitionControlBottomMargin.StandardCheckBox = false;
            this.fieldDefinitionControlBottomMargin.SupportsTooltips = false;
            this.fieldDefinitionControlBottomMargin.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlBottomMargin.UseDropdownButton = false;
            this.fieldDefinitionControlBottomMargin.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlTopMargin
            // 
            this.fieldDefinitionControlTopMargin.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlTopMargin.FieldDefinition = null;
            this.fieldDefinitionControlTopMargin.FieldDefinitionName = null;
            this.fieldDefinitionControlTopMargin.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlTopMargin, "fieldDefinitionControlTopMargin");
            this.fieldDefinitionControlTopMargin.Name = "fieldDefinitionControlTopMargin";
            this.fieldDefinitionControlTopMargin.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlTopMargin, ((bool)(resources.GetObject("fieldDefinitionControlTopMargin.ShowHelp"))));
            this.fieldDefinitionControlTopMargin.StandardCheckBox = false;
            this.fieldDefinitionControlTopMargin.SupportsTooltips = false;
            this.fieldDefinitionControlTopMargin.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlTopMargin.UseDropdownButton = false;
            this.fieldDefinitionControlTopMargin.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlRightMargin
            // 
            this.fieldDefinitionControlRightMargin.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlRightMargin.FieldDefinition = null;
            this.fieldDefinitionControlRightMargin.FieldDefinitionName = null;
            this.fieldDefinitionControlRightMargin.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlRightMargin, "fieldDefinitionControlRightMargin");
            this.fieldDefinitionControlRightMargin.Name = "fieldDefinitionControlRightMargin";
            this.fieldDefinitionControlRightMargin.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlRightMargin, ((bool)(resources.GetObject("fieldDefinitionControlRightMargin.ShowHelp"))));
            this.fieldDefinitionControlRightMargin.StandardCheckBox = false;
            this.fieldDefinitionControlRightMargin.SupportsTooltips = false;
            this.fieldDefinitionControlRightMargin.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlRightMargin.UseDropdownButton = false;
            this.fieldDefinitionControlRightMargin.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlLeftMargin
            // 
            this.fieldDefinitionControlLeftMargin.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlLeftMargin.FieldDefinition = null;
            this.fieldDefinitionControlLeftMargin.FieldDefinitionName = null;
            this.fieldDefinitionControlLeftMargin.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlLeftMargin, "fieldDefinitionControlLeftMargin");
            this.fieldDefinitionControlLeftMargin.Name = "fieldDefinitionControlLeftMargin";
            this.fieldDefinitionControlLeftMargin.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlLeftMargin, ((bool)(resources.GetObject("fieldDefinitionControlLeftMargin.ShowHelp"))));
            this.fieldDefinitionControlLeftMargin.StandardCheckBox = false;
            this.fieldDefinitionControlLeftMargin.SupportsTooltips = false;
            this.fieldDefinitionControlLeftMargin.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlLeftMargin.UseDropdownButton = false;
            this.fieldDefinitionControlLeftMargin.UseExtraEditButton2 = false;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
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
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // toolBarReportOptions
            // 
            resources.ApplyResources(this.toolBarReportOptions, "toolBarReportOptions");
            this.toolBarReportOptions.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonFactoryDefaults,
            this.toolBarButtonLoadGlobalSettings,
            this.toolBarButtonSaveGlobalSettings});
            this.toolBarReportOptions.Divider = false;
            this.toolBarReportOptions.Name = "toolBarReportOptions";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarReportOptions, ((bool)(resources.GetObject("toolBarReportOptions.ShowHelp"))));
            this.toolBarReportOptions.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarReportOptions_ButtonClick);
            // 
            // toolBarButtonFactoryDefaults
            // 
            this.toolBarButtonFactoryDefaults.Name = "toolBarButtonFactoryDefaults";
            this.toolBarButtonFactoryDefaults.Tag = "FactoryDefaults";
            resources.ApplyResources(this.toolBarButtonFactoryDefaults, "toolBarButtonFactoryDefaults");
            // 
            // toolBarButtonLoadGlobalSettings
            // 
            this.toolBarButtonLoadGlobalSettings.Name = "toolBarButtonLoadGlobalSettings";
            this.toolBarButtonLoadGlobalSettings.Tag = "LoadGlobalSettings";
            resources.ApplyResources(this.toolBarButtonLoadGlobalSettings, "toolBarButtonLoadGlobalSettings");
            // 
            // toolBarButtonSaveGlobalSettings
            // 
            this.toolBarButtonSaveGlobalSettings.Name = "toolBarButtonSaveGlobalSettings";
            this.toolBarButtonSaveGlobalSettings.Tag = "SaveGlobalSettings";
            resources.ApplyResources(this.toolBarButtonSaveGlobalSettings, "toolBarButtonSaveGlobalSettings");
            // 
            // ReportOptionsForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.toolBarReportOptions);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.reportOptionsTabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReportOptionsForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.reportOptionsTabControl.ResumeLayout(false);
            this.tabPageHeader.ResumeLayout(false);
            this.tabPageHeader.PerformLayout();
            this.tabPageFooter.ResumeLayout(false);
            this.tabPageFooter.PerformLayout();
            this.tabPageMargins.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region Base Class Overrides

		/// <summary>
		/// Initializes the bindings.
		/// </summary>
		protected override void InitializeBindings()
		{
			if (DesignMode)
				return;

            this.RefreshViewModeButtons();
            this.RefreshViewModeTables();

            buttonHelp.Enabled = true;

            fieldDefinitionControlLeftMargin.FieldDefinition = ReportOptionsFormModel.ReportOptionsEditorModel.BindingFieldDefinitionNamed("LeftMargin");
            fieldDefinitionControlRightMargin.FieldDefinition = ReportOptionsFormModel.ReportOptionsEditorModel.BindingFieldDefinitionNamed("RightMargin");
            fieldDefinitionControlTopMargin.FieldDefinition = ReportOptionsFormModel.ReportOptionsEditorModel.BindingFieldDefinitionNamed("TopMargin");
            fieldDefinitionControlBottomMargin.FieldDefinition = ReportOptionsFormModel.ReportOptionsEditorModel.BindingFieldDefinitionNamed("BottomMargin");

            // The count check makes sure the margins tab is removed once only, even if bindings
            // are set up again.
            if (!this.ReportOptionsFormModel.SupportsDefaultMargins && reportOptionsTabControl.TabPages.Count == 3)
            {
                reportOptionsTabControl.TabPages.RemoveAt(2);
                // Removing a tab can leave no valid selection, so the first tab is selected.
                reportOptionsTabControl.SelectedIndex = 0;
            }

            if (!ReportOptionsFormModel.SupportsSingleHeaderColumn)
                checkBoxUseSingleHeaderColumn.Visible = false;
            else
            {
                checkBoxUseSingleHeaderColumn.Visible = true;
                // The checkbox starts from the stored setting. Setting Checked raises
                // CheckedChanged only when the value changes, and that rebuilds the header
                // columns.
                checkBoxUseSingleHeaderColumn.Checked = ReportOptionsFormModel.CurrentViewOptions.HeaderTableElementManager.UseSingleHeaderColumn;
            }

			// Runs after the margin controls have their field definitions, so the base bindings
			// see them.
			base.InitializeBindings();

            base.InitializeHelpEx(buttonHelp, "9019");
		}

		/// <summary>
		/// Sets properties of controls that aren't already being set by the Windows Designer or Bindings.
		/// </summary>
		protected override void InitializeText()
		{
			if (DesignMode)
				return;

			//Set control properties which don't have a 
			//designer friendly property
            RefreshFormTitle();

			// Both font buttons share one caption key, and so do the New and Delete tooltips.
			buttonOK.Text = TextManager.Current["buttonOk.Text"];
			buttonCancel.Text = TextManager.Current["buttonCancel.Text"];
			buttonHelp.Text = TextManager.Current["buttonHelp.Text"];
			buttonHeaderFont.Text = TextManager.Current["buttonFont.Text"];
			buttonFooterFont.Text = TextManager.Current["buttonFont.Text"];

            tabPageHeader.Text = TextManager.Current["tabPageHeader"];
            tabPageFooter.Text = TextManager.Current["tabPageFooter"];
            tabPageMargins.Text = TextManager.Current["tabPageMargins"];

            toolBarButtonFactoryDefaults.ToolTipText = TextManager.Current["toolBarButtonFactoryDefaults.ToolTipText"];
            toolBarButtonLoadGlobalSettings.ToolTipText = TextManager.Current["toolBarButtonLoadGlobalSettings.ToolTipText"];
            toolBarButtonSaveGlobalSettings.ToolTipText = TextManager.Current["toolBarButtonSaveGlobalSettings.ToolTipText"];
            toolBarButtonHeaderNew.ToolTipText = TextManager.Current["toolTipNew"];
            toolBarButtonHeaderDelete.ToolTipText = TextManager.Current["toolTipDelete"];
            toolBarButtonFooterNew.ToolTipText = TextManager.Current["toolTipNew"];
            toolBarButtonFooterDelete.ToolTipText = TextManager.Current["toolTipDelete"];
        }

        /// <summary>
        /// Initializes the model-to-control events.
        /// </summary>
        protected override void InitializeEvents()
        {
            if (DesignMode)
                return;

            base.InitializeEvents();

            this.ReportOptionsFormModel.ImageSelectionRequested += ReportOptionsFormModel_ImageSelectionRequested;
            this.ReportOptionsFormModel.ReportOptionsEditorModel.FormatChanged += this.ReportOptionsEditorModel_FormatChanged;
        }

        /// <summary>
        /// Removes event handlers to prevent memory leaks
        /// </summary>
        protected override void DisposeEvents()
        {
            this.ReportOptionsFormModel.ReportOptionsEditorModel.FormatChanged -= this.ReportOptionsEditorModel_FormatChanged;
        }

        /// <summary>
        /// Initializes the visual elements like images
        /// </summary>
        protected override void InitializeVisually()
        {
            if (DesignMode)
                return;

            base.InitializeVisually();

            // The container may still be null here. Creating it lets the header image list be
            // disposed together with the form.
            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }

            ImageList imageListToolbarHeader = new ImageList(this.components);
            imageListToolbarHeader.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["new"]);
            imageListToolbarHeader.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["delete"]);
            toolBarHeader.ImageList = imageListToolbarHeader;
            toolBarButtonHeaderNew.ImageIndex = 0;
            toolBarButtonHeaderDelete.ImageIndex = 1;

            // The footer toolbar uses the header image list, so both toolbars depend on "new"
            // sitting at index 0 and "delete" at index 1.
            toolBarFooter.ImageList = imageListToolbarHeader;
            toolBarButtonFooterNew.ImageIndex = 0;
            toolBarButtonFooterDelete.ImageIndex = 1;

            ImageList imageListReportOptions = new ImageList();
            imageListReportOptions.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["loadfactorydefaults"]);
            imageListReportOptions.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["loadglobaloptions"]);
            imageListReportOptions.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["save"]);
            // These indices must follow the order in which the icons were added above.
            toolBarButtonFactoryDefaults.ImageIndex = 0;
            toolBarButtonLoadGlobalSettings.ImageIndex = 1;
            toolBarButtonSaveGlobalSettings.ImageIndex = 2;
            toolBarReportOptions.ImageList = imageListReportOptions;
        }

		/// <summary>
		/// Refreshes the bound controls.
		/// </summary>
		/// <param name="aoSender">The ao sender.</param>
		/// <param name="aea">The ea.</param>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			// Only the four margin controls are bound fields. The grids are refreshed through
			// their table models.
			fieldDefinitionControlLeftMargin.RefreshControls();
			fieldDefinitionControlRightMargin.RefreshControls();
			fieldDefinitionControlTopMargin.RefreshControls();
			fieldDefinitionControlBottomMargin.RefreshControls();
		}

        private void SaveMargins()
        {
            // Moving focus to the next control ends any edit still open in the focused control, so
            // the typed value reaches the editor model before it is committed.
            SelectNextControl(this, true, true, true, true);
            this.ReportOptionsFormModel.ReportOptionsEditorModel.Commit();

            // The editor model holds margins as decimals, and the page setup library takes whole
            // numbers of hundredths, so each value is multiplied by 100 (0.75 becomes 75).
            // Convert.ToInt32 rounds a half to the nearest even number instead of truncating.
            XtraReportsPageSetupLibrary.Current.DefaultBottomMargin = Convert.ToInt32(ReportOptionsFormModel.ReportOptionsEditorModel.BottomMargin * 100);
            XtraReportsPageSetupLibrary.Current.DefaultLeftMargin = Convert.ToInt32(ReportOptionsFormModel.ReportOptionsEditorModel.LeftMargin * 100);
            XtraReportsPageSetupLibrary.Current.DefaultRightMargin = Convert.ToInt32(ReportOptionsFormModel.ReportOptionsEditorModel.RightMargin * 100);
            XtraReportsPageSetupLibrary.Current.DefaultTopMargin = Convert.ToInt32(ReportOptionsFormModel.ReportOptionsEditorModel.TopMargin * 100);
            XtraReportsPageSetupLibrary.Current.UseDefaults = true;
            XtraReportsPageSetupLibrary.Current.ResetDefaultMargins();
        }

        private bool ValidateMargins(bool showMessage)
        {
            bool retValue = true;

            // Focus is moved first so that an edit still open in a margin field is checked too,
            // not just the last committed value.
            SelectNextControl(this, true, true, true, true);

            if (!this.ReportOptionsFormModel.ReportOptionsEditorModel.ValidateMargins(showMessage))
            {
                retValue = false;

                if (showMessage)
                {
                    ShowWarning(TextManager.Current["InvalidMargins"]);
                }
            }
            
            return retValue;
        }

        private void RefreshViewMode()
        {
            RefreshViewModeButtons();
            RefreshViewModeTables();
            RefreshFormTitle();
        }

        private void RefreshViewModeButtons()
        {
            // Loading from and saving to global settings only make sense while local settings are
            // being edited, so these buttons are hidden in any other view mode.
            toolBarButtonLoadGlobalSettings.Visible = ReportOptionsFormModel.CurrentViewMode == ReportOptionsViewMode.None;
            toolBarButtonSaveGlobalSettings.Visible = ReportOptionsFormModel.CurrentViewMode == ReportOptionsViewMode.None;
        }

        private void RefreshViewModeTables()
        {
            // Both grids are pointed at the model's current header and footer editors, which can
            // differ by view mode.
            this.flexGridControlCustomHeader.TableModel = this.ReportOptionsFormModel.HeaderTableEditorModel;
            this.flexGridControlCustomFooter.TableModel = this.ReportOptionsFormModel.FooterTableEditorModel;
            this.flexGridControlCustomHeader.Refresh();
            this.flexGridControlCustomFooter.Refresh();
        }

        private void RefreshFormTitle()
        {
            // ReportOptionsViewMode.None means the local settings are being edited, and any other
            // mode means the global ones.
            string subTitle = ReportOptionsFormModel.CurrentViewMode == ReportOptionsViewMode.None ? TextManager.Current["ReportOptionsForm.SubHeader.Local"] : TextManager.Current["ReportOptionsForm.SubHeader.Global"];
            this.Text = TextManager.Current["ReportOptionsForm.Text", subTitle];
        }

		#endregion

		#region Properties

        /// <summary>
        /// The form model passed to the constructor, seen through its concrete type.
        /// </summary>
        private ReportOptionsFormModel ReportOptionsFormModel
        {
            get { return (ReportOptionsFormModel)this.FormModel; }
        }

		/// <summary>
		/// True when the close comes from Cancel, and margin checking should then be skipped.
		/// </summary>
		private bool IgnoreValidation
		{
			get
			{
				return m_boolIgnoreValidation;
			}
			set
			{
				m_boolIgnoreValidation = value;
			}
		}
		#endregion

		#region Event Handlers

		private void buttonFooterFont_Click(object sender, System.EventArgs e)
		{
			FontDialog dlgFontPicker = new FontDialog();
            dlgFontPicker.AllowScriptChange = false;
            dlgFontPicker.ShowApply = false;
            dlgFontPicker.ShowColor = false;
            dlgFontPicker.ShowEffects = false;

            // The model stores the font style as an int, which is cast to FontStyle here and cast
            // back when saved.
            dlgFontPicker.Font = new Font(ReportOptionsFormModel.FooterFontFamilyName, ReportOptionsFormModel.FooterFontSize, (System.Drawing.FontStyle)ReportOptionsFormModel.FooterFontStyle);

			if (dlgFontPicker.ShowDialog(this) == DialogResult.OK)
			{
                ReportOptionsFormModel.FooterFontFamilyName = dlgFontPicker.Font.FontFamily.Name;
                ReportOptionsFormModel.FooterFontSize = dlgFontPicker.Font.Size;
                // The values are written back only when the font dialog returns OK, so cancelling
                // it leaves the model unchanged.
                ReportOptionsFormModel.FooterFontStyle = (int)dlgFontPicker.Font.Style;
			}
		}

		private void buttonHeaderFont_Click(object sender, System.EventArgs e)
		{
            FontDialog dlgFontPicker = new FontDialog();
            dlgFontPicker.AllowScriptChange = false;
            dlgFontPicker.ShowApply = false;
            dlgFontPicker.ShowColor = false;
            dlgFontPicker.ShowEffects = false;

            dlgFontPicker.Font = new Font(ReportOptionsFormModel.HeaderFontFamilyName, ReportOptionsFormModel.HeaderFontSize, (System.Drawing.FontStyle)ReportOptionsFormModel.HeaderFontStyle);

            if (dlgFontPicker.ShowDialog(this) == DialogResult.OK)
            {
                ReportOptionsFormModel.HeaderFontFamilyName = dlgFontPicker.Font.FontFamily.Name;
                ReportOptionsFormModel.HeaderFontSize = dlgFontPicker.Font.Size;
                ReportOptionsFormModel.HeaderFontStyle = (int)dlgFontPicker.Font.Style;
            }
		}

        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
			// Cancel sets IgnoreValidation to true so that invalid margins cannot stop the dialog
			// from closing. OK and closing from the title bar leave it false, so the margins are
			// checked and the close is stopped if they are invalid.
			if (!IgnoreValidation)
			{
				if (!ValidateMargins(true))
				{
					e.Cancel = true;
					return;
				}
			}
            //Cancel is the default.. always turn this into a cancel so it restores the undo list
            if (DialogResult == DialogResult.Cancel)
                ReportOptionsFormModel.Cancel();

			base.SyrofenForm_Closing(sender, e);
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			IgnoreValidation = false;

			// This check shows no message and only decides whether margins are pushed to the page
			// setup library. The Closing handler then runs the check again with a message.
			if (ValidateMargins(false))
				SaveMargins();
			
            ReportOptionsFormModel.Ok();

			Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			IgnoreValidation = true;
            ReportOptionsFormModel.Cancel();
		}


        private void toolBarReportOptions_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // Focus moves to the toolbar before the model is changed, taking it away from any grid
            // cell or margin field being edited.
            toolBarReportOptions.Focus();
            // The button stays shown as pressed while the action runs and is released afterwards.
            e.Button.Pushed = true;

            // The Tag strings set in the designer pick the action. A button with any other tag
            // does nothing.
            switch ((string)e.Button.Tag)
            {
                case "FactoryDefaults":
                    ReportOptionsFormModel.LoadFactoryDefaults();
                    // Factory defaults can change rows and columns, so both grids are fully
                    // rebuilt rather than just repainted.
                    this.flexGridControlCustomHeader.FullRefresh();
                    this.flexGridControlCustomFooter.FullRefresh();
                    RefreshBoundControls(this, EventArgs.Empty);
                    break;

                case "LoadGlobalSettings":
                    ReportOptionsFormModel.LoadGlobalSettingsToLocalSettings();
                    this.flexGridControlCustomHeader.FullRefresh();
                    this.flexGridControlCustomFooter.FullRefresh();
                    // Loading global settings also pushes the loaded margins into the page setup
                    // library straight away, before OK is pressed.
                    SaveMargins();
                    RefreshBoundControls(this, EventArgs.Empty);
                    break;

                case "SaveGlobalSettings":
                    ReportOptionsFormModel.SaveGlobalSettingsFromLocalSettings();
                    // Saving to global settings leaves the local tables as they are, so only the
                    // bound margin controls are refreshed.
                    RefreshBoundControls(this, EventArgs.Empty);
                    break;
            }

            e.Button.Pushed = false;
        }

        private void toolBarHeader_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            e.Button.Pushed = true;

            switch ((string)e.Button.Tag)
            {
                case "New":
                    ReportOptionsFormModel.HeaderTableAddNew();
                    break;

                case "Delete":
                    ReportOptionsFormModel.HeaderTableDelete();
                    break;
            }

            e.Button.Pushed = false;
        }

        private void toolBarFooter_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            e.Button.Pushed = true;

            switch ((string)e.Button.Tag)
            {
                case "New":
                    ReportOptionsFormModel.FooterTableAddNew();
                    break;

                case "Delete":
                    ReportOptionsFormModel.FooterTableDelete();
                    break;
            }

            e.Button.Pushed = false;
        }

        private void ReportOptionsFormModel_ImageSelectionRequested(object aobject, ImageSelectionRequestedEventArgs e)
        {
            using (OpenFileWrapper openFileDialog = new OpenFileWrapper())
            {
                DialogResult dialogResult = DialogResult.Cancel;
                string ImageExtension = TextManager.Current["ReportOptionsDefaultImageExtension"];

                openFileDialog.CheckFileExists = true;
                openFileDialog.CheckPathExists = true;
                openFileDialog.DefaultExt = ImageExtension;
                openFileDialog.Filter = TextManager.Current["OpenImageFileDialog.Filter"];
                openFileDialog.ShowReadOnly = false;
                openFileDialog.Title = TextManager.Current["OpenImageFileDialog.Title"];

                dialogResult = openFileDialog.ShowPrompt(null, false);

                // The sender of this event is taken to be the header or footer table editor that
                // asked for an image.
                ReportHeaderFooterTableEditorModel editor = (ReportHeaderFooterTableEditorModel) aobject;
                // A cancelled file dialog writes an empty string into the field rather than
                // leaving it unchanged, so cancelling clears any image already chosen for that
                // cell. A chosen file is stored as an image token built from its path, not as the
                // raw path.
                ((IBindingFieldDefinition)editor.FieldDefinitionNamed(e.FieldDefinitionName)).Value = dialogResult == DialogResult.OK ? ReportOptionsDynamicVariableTokens.ImageFromPath(openFileDialog.FileProxy.ToString()) : String.Empty;
            }
        }

        private void checkBoxUseSingleHeaderColumn_CheckedChanged(object sender, System.EventArgs e)
        {
            // The grid is detached while the header columns are rebuilt and reattached afterwards,
            // so it never shows a table model whose column set is changing.
            this.flexGridControlCustomHeader.TableModel = null;
            this.ReportOptionsFormModel.HeaderTableEditorModel.ResetColumns(checkBoxUseSingleHeaderColumn.Checked);
            this.flexGridControlCustomHeader.TableModel = this.ReportOptionsFormModel.HeaderTableEditorModel;
            // A plain Refresh would repaint only, while the column layout itself has changed.
            this.flexGridControlCustomHeader.FullRefresh();
        }


        /// <summary>
        /// A format change in the margins editor needs the margin fields to show the new
        /// formatting.
        /// </summary>
        private void ReportOptionsEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            RefreshBoundControls(this, EventArgs.Empty);
        }

		#endregion

    }
}
