namespace Syrofen.Water.Forms.Forms.Alternatives
{
	partial class DemandAlternativeEditorForm
	{
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DemandAlternativeEditorForm));
			this.tabControlDemands = new System.Windows.Forms.TabControl();
			this.tabPageJunction = new System.Windows.Forms.TabPage();
			this.panelOuterJunction = new System.Windows.Forms.Panel();
			this.tabControlJunction = new System.Windows.Forms.TabControl();
			this.tabPageJunctionDemands = new System.Windows.Forms.TabPage();
			this.panelRightJunction = new System.Windows.Forms.Panel();
			this.collectionFieldDefinitionControlJunctionDemands = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.collectionEditorToolbarUserControlJunctionDemands = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
			this.tabPageJunctionUnitDemands = new System.Windows.Forms.TabPage();
			this.collectionFieldDefinitionControlJunctionUnitDemands = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.collectionEditorToolbarUserControlJunctionUnitDemands = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
			this.tabPageJunctionCustomerDemands = new System.Windows.Forms.TabPage();
			this.flexGridControlJunctionCustomerDemands = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageJunctionCustomerUnitDemands = new System.Windows.Forms.TabPage();
			this.flexGridControlJunctionCustomerUnitDemands = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.splitterVerticalJunction = new System.Windows.Forms.Splitter();
			this.panelLeftJunction = new System.Windows.Forms.Panel();
			this.flexGridControlJunction = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageHydrant = new System.Windows.Forms.TabPage();
			this.panelOuterHydrant = new System.Windows.Forms.Panel();
			this.tabControlHydrant = new System.Windows.Forms.TabControl();
			this.tabPageHydrantDemands = new System.Windows.Forms.TabPage();
			this.panelRightHydrant = new System.Windows.Forms.Panel();
			this.collectionFieldDefinitionControlHydrantDemands = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.collectionEditorToolbarUserControlHydrantDemands = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
			this.tabPageHydrantUnitDemands = new System.Windows.Forms.TabPage();
			this.collectionFieldDefinitionControlHydrantUnitDemands = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.collectionEditorToolbarUserControlHydrantUnitDemands = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
			this.tabPageHydrantCustomerDemands = new System.Windows.Forms.TabPage();
			this.flexGridControlHydrantCustomerDemands = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageHydrantCustomerUnitDemands = new System.Windows.Forms.TabPage();
			this.flexGridControlHydrantCustomerUnitDemands = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.splitterVerticalHydrant = new System.Windows.Forms.Splitter();
			this.panelLeftHydrant = new System.Windows.Forms.Panel();
			this.flexGridControlHydrant = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageTank = new System.Windows.Forms.TabPage();
			this.panelOuterTank = new System.Windows.Forms.Panel();
			this.tabControlTank = new System.Windows.Forms.TabControl();
			this.tabPageTankDemands = new System.Windows.Forms.TabPage();
			this.panelRightTank = new System.Windows.Forms.Panel();
			this.collectionFieldDefinitionControlTankDemands = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.collectionEditorToolbarUserControlTankDemands = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
			this.tabPageTankUnitDemands = new System.Windows.Forms.TabPage();
			this.collectionFieldDefinitionControlTankUnitDemands = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.collectionEditorToolbarUserControlTankUnitDemands = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
			this.tabPageTankCustomerDemands = new System.Windows.Forms.TabPage();
			this.flexGridControlTankCustomerDemands = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageTankCustomerUnitDemands = new System.Windows.Forms.TabPage();
			this.flexGridControlTankCustomerUnitDemands = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.splitterVerticalTank = new System.Windows.Forms.Splitter();
			this.panelLeftTank = new System.Windows.Forms.Panel();
			this.flexGridControlTank = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageSurgeTank = new System.Windows.Forms.TabPage();
			this.panelOuterSurgeTank = new System.Windows.Forms.Panel();
			this.panelRightSurgeTank = new System.Windows.Forms.Panel();
			this.tabControlSurgeTank = new System.Windows.Forms.TabControl();
			this.tabPageSurgeTankDemands = new System.Windows.Forms.TabPage();
			this.collectionFieldDefinitionControlSurgeTankDemands = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.collectionEditorToolbarUserControlSurgeTankDemands = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
			this.tabPageSurgeTankUnitDemands = new System.Windows.Forms.TabPage();
			this.collectionFieldDefinitionControlSurgeTankUnitDemands = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.collectionEditorToolbarUserControlSurgeTankUnitDemands = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
			this.tabPageSurgeTankCustomerDemands = new System.Windows.Forms.TabPage();
			this.flexGridControlSurgeTankCustomerDemands = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageSurgeTankCustomerUnitDemands = new System.Windows.Forms.TabPage();
			this.flexGridControlSurgeTankCustomerUnitDemands = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.splitterVerticalSurgeTank = new System.Windows.Forms.Splitter();
			this.panelLeftSurgeTank = new System.Windows.Forms.Panel();
			this.flexGridControlSurgeTank = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageCustomer = new System.Windows.Forms.TabPage();
			this.panelLeftCustomer = new System.Windows.Forms.Panel();
			this.flexGridControlCustomer = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.labelAsterisk = new System.Windows.Forms.Label();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.toolBarAlternative = new System.Windows.Forms.ToolBar();
			this.toolBarButtonSelectionSet = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSelection = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonReport = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonHelp = new System.Windows.Forms.ToolBarButton();
			this.tabControlDemands.SuspendLayout();
			this.tabPageJunction.SuspendLayout();
			this.panelOuterJunction.SuspendLayout();
			this.tabControlJunction.SuspendLayout();
			this.tabPageJunctionDemands.SuspendLayout();
			this.panelRightJunction.SuspendLayout();
			this.tabPageJunctionUnitDemands.SuspendLayout();
			this.tabPageJunctionCustomerDemands.SuspendLayout();
			this.tabPageJunctionCustomerUnitDemands.SuspendLayout();
			this.panelLeftJunction.SuspendLayout();
			this.tabPageHydrant.SuspendLayout();
			this.panelOuterHydrant.SuspendLayout();
			this.tabControlHydrant.SuspendLayout();
			this.tabPageHydrantDemands.SuspendLayout();
			this.panelRightHydrant.SuspendLayout();
			this.tabPageHydrantUnitDemands.SuspendLayout();
			this.tabPageHydrantCustomerDemands.SuspendLayout();
			this.tabPageHydrantCustomerUnitDemands.SuspendLayout();
			this.panelLeftHydrant.SuspendLayout();
			this.tabPageTank.SuspendLayout();
			this.panelOuterTank.SuspendLayout();
			this.tabControlTank.SuspendLayout();
			this.tabPageTankDemands.SuspendLayout();
			this.panelRightTank.SuspendLayout();
			this.tabPageTankUnitDemands.SuspendLayout();
			this.tabPageTankCustomerDemands.SuspendLayout();
			this.tabPageTankCustomerUnitDemands.SuspendLayout();
			this.panelLeftTank.SuspendLayout();
			this.tabPageSurgeTank.SuspendLayout();
			this.panelOuterSurgeTank.SuspendLayout();
			this.panelRightSurgeTank.SuspendLayout();
			this.tabControlSurgeTank.SuspendLayout();
			this.tabPageSurgeTankDemands.SuspendLayout();
			this.tabPageSurgeTankUnitDemands.SuspendLayout();
			this.tabPageSurgeTankCustomerDemands.SuspendLayout();
			this.tabPageSurgeTankCustomerUnitDemands.SuspendLayout();
			this.panelLeftSurgeTank.SuspendLayout();
			this.tabPageCustomer.SuspendLayout();
			this.panelLeftCustomer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControlDemands
			// 
			resources.ApplyResources(this.tabControlDemands, "tabControlDemands");
			this.tabControlDemands.Controls.Add(this.tabPageJunction);
			this.tabControlDemands.Controls.Add(this.tabPageHydrant);
			this.tabControlDemands.Controls.Add(this.tabPageTank);
			this.tabControlDemands.Controls.Add(this.tabPageSurgeTank);
			this.tabControlDemands.Controls.Add(this.tabPageCustomer);
			this.tabControlDemands.Name = "tabControlDemands";
			this.tabControlDemands.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlDemands, ((bool)(resources.GetObject("tabControlDemands.ShowHelp"))));
			// 
			// tabPageJunction
			// 
			this.tabPageJunction.Controls.Add(this.panelOuterJunction);
			resources.ApplyResources(this.tabPageJunction, "tabPageJunction");
			this.tabPageJunction.Name = "tabPageJunction";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageJunction, ((bool)(resources.GetObject("tabPageJunction.ShowHelp"))));
			// 
			// panelOuterJunction
			// 
			this.panelOuterJunction.Controls.Add(this.tabControlJunction);
			this.panelOuterJunction.Controls.Add(this.splitterVerticalJunction);
			this.panelOuterJunction.Controls.Add(this.panelLeftJunction);
			resources.ApplyResources(this.panelOuterJunction, "panelOuterJunction");
			this.panelOuterJunction.Name = "panelOuterJunction";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelOuterJunction, ((bool)(resources.GetObject("panelOuterJunction.ShowHelp"))));
			// 
			// tabControlJunction
			// 
			this.tabControlJunction.Controls.Add(this.tabPageJunctionDemands);
			this.tabControlJunction.Controls.Add(this.tabPageJunctionUnitDemands);
			this.tabControlJunction.Controls.Add(this.tabPageJunctionCustomerDemands);
			this.tabControlJunction.Controls.Add(this.tabPageJunctionCustomerUnitDemands);
			resources.ApplyResources(this.tabControlJunction, "tabControlJunction");
			this.tabControlJunction.Name = "tabControlJunction";
			this.tabControlJunction.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlJunction, ((bool)(resources.GetObject("tabControlJunction.ShowHelp"))));
			this.tabControlJunction.SelectedIndexChanged += new System.EventHandler(this.tabControlJunction_SelectedIndexChanged);
			// 
			// tabPageJunctionDemands
			// 
			this.tabPageJunctionDemands.Controls.Add(this.panelRightJunction);
			resources.ApplyResources(this.tabPageJunctionDemands, "tabPageJunctionDemands");
			this.tabPageJunctionDemands.Name = "tabPageJunctionDemands";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageJunctionDemands, ((bool)(resources.GetObject("tabPageJunctionDemands.ShowHelp"))));
			// 
			// panelRightJunction
			// 
			this.panelRightJunction.Controls.Add(this.collectionFieldDefinitionControlJunctionDemands);
			this.panelRightJunction.Controls.Add(this.collectionEditorToolbarUserControlJunctionDemands);
			resources.ApplyResources(this.panelRightJunction, "panelRightJunction");
			this.panelRightJunction.Name = "panelRightJunction";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelRightJunction, ((bool)(resources.GetObject("panelRightJunction.ShowHelp"))));
			// 
			// collectionFieldDefinitionControlJunctionDemands
			// 
			this.collectionFieldDefinitionControlJunctionDemands.CollectionDomainFieldDefinition = null;
			resources.ApplyResources(this.collectionFieldDefinitionControlJunctionDemands, "collectionFieldDefinitionControlJunctionDemands");
			this.collectionFieldDefinitionControlJunctionDemands.Name = "collectionFieldDefinitionControlJunctionDemands";
			this.collectionFieldDefinitionControlJunctionDemands.NoCollectionDisplayText = "<No Collection>";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlJunctionDemands, ((bool)(resources.GetObject("collectionFieldDefinitionControlJunctionDemands.ShowHelp"))));
			// 
			// collectionEditorToolbarUserControlJunctionDemands
			// 
			this.collectionEditorToolbarUserControlJunctionDemands.DeleteStatusDelegate = null;
			resources.ApplyResources(this.collectionEditorToolbarUserControlJunctionDemands, "collectionEditorToolbarUserControlJunctionDemands");
			this.collectionEditorToolbarUserControlJunctionDemands.SyrofenContainerControlModel = null;
			this.collectionEditorToolbarUserControlJunctionDemands.IsGraphable = false;
			this.collectionEditorToolbarUserControlJunctionDemands.IsReportable = false;
			this.collectionEditorToolbarUserControlJunctionDemands.IsTablable = false;
			this.collectionEditorToolbarUserControlJunctionDemands.Name = "collectionEditorToolbarUserControlJunctionDemands";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionEditorToolbarUserControlJunctionDemands, ((bool)(resources.GetObject("collectionEditorToolbarUserControlJunctionDemands.ShowHelp"))));
			this.collectionEditorToolbarUserControlJunctionDemands.ToolbarHasFocus += new System.EventHandler(this.collectionEditorToolbarUserControlJunctionsDemands_ToolbarHasFocus);
			this.collectionEditorToolbarUserControlJunctionDemands.DeleteClicked += new System.EventHandler(this.JunctionDemands_Delete);
			// 
			// tabPageJunctionUnitDemands
			// 
			this.tabPageJunctionUnitDemands.Controls.Add(this.collectionFieldDefinitionControlJunctionUnitDemands);
			this.tabPageJunctionUnitDemands.Controls.Add(this.collectionEditorToolbarUserControlJunctionUnitDemands);
			resources.ApplyResources(this.tabPageJunctionUnitDemands, "tabPageJunctionUnitDemands");
			this.tabPageJunctionUnitDemands.Name = "tabPageJunctionUnitDemands";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageJunctionUnitDemands, ((bool)(resources.GetObject("tabPageJunctionUnitDemands.ShowHelp"))));
			// 
			// collectionFieldDefinitionControlJunctionUnitDemands
			// 
			this.collectionFieldDefinitionControlJunctionUnitDemands.CollectionDomainFieldDefinition = null;
			resources.ApplyResources(this.collectionFieldDefinitionControlJunctionUnitDemands, "collectionFieldDefinitionControlJunctionUnitDemands");
			this.collectionFieldDefinitionControlJunctionUnitDemands.Name = "collectionFieldDefinitionControlJunctionUnitDemands";
			this.collectionFieldDefinitionControlJunctionUnitDemands.NoCollectionDisplayText = "<No Collection>";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlJunctionUnitDemands, ((bool)(resources.GetObject("collectionFieldDefinitionControlJunctionUnitDemands.ShowHelp"))));
			// 
			// collectionEditorToolbarUserControlJunctionUnitDemands
			// 
			this.collectionEditorToolbarUserControlJunctionUnitDemands.DeleteStatusDelegate = null;
			resources.ApplyResources(this.collectionEditorToolbarUserControlJunctionUnitDemands, "collectionEditorToolbarUserControlJunctionUnitDemands");
			this.collectionEditorToolbarUserControlJunctionUnitDemands.SyrofenContainerControlModel = null;
			this.collectionEditorToolbarUserControlJunctionUnitDemands.IsGraphable = false;
			this.collectionEditorToolbarUserControlJunctionUnitDemands.IsReportable = false;
			this.collectionEditorToolbarUserControlJunctionUnitDemands.IsTablable = false;
			this.collectionEditorToolbarUserControlJunctionUnitDemands.Name = "collectionEditorToolbarUserControlJunctionUnitDemands";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionEditorToolbarUserControlJunctionUnitDemands, ((bool)(resources.GetObject("collectionEditorToolbarUserControlJunctionUnitDemands.ShowHelp"))));
			this.collectionEditorToolbarUserControlJunctionUnitDemands.ToolbarHasFocus += new System.EventHandler(this.collectionEditorToolbarUserControlJunctionsUnitDemands_ToolbarHasFocus);
			this.collectionEditorToolbarUserControlJunctionUnitDemands.DeleteClicked += new System.EventHandler(this.JunctionUnitDemands_Delete);
			// 
			// tabPageJunctionCustomerDemands
			// 
			this.tabPageJunctionCustomerDemands.Controls.Add(this.flexGridControlJunctionCustomerDemands);
			resources.ApplyResources(this.tabPageJunctionCustomerDemands, "tabPageJunctionCustomerDemands");
			this.tabPageJunctionCustomerDemands.Name = "tabPageJunctionCustomerDemands";
			this.tabPageJunctionCustomerDemands.UseVisualStyleBackColor = true;
			// 
			// flexGridControlJunctionCustomerDemands
			// 
			this.flexGridControlJunctionCustomerDemands.AllowGlobalEdit = true;
			this.flexGridControlJunctionCustomerDemands.AllowQueryBasedFiltering = false;
			this.flexGridControlJunctionCustomerDemands.ApplicationModel = null;
			this.flexGridControlJunctionCustomerDemands.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlJunctionCustomerDemands.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlJunctionCustomerDemands, "flexGridControlJunctionCustomerDemands");
			this.flexGridControlJunctionCustomerDemands.IsDockingWindow = false;
			this.flexGridControlJunctionCustomerDemands.ListViewMode = false;
			this.flexGridControlJunctionCustomerDemands.Name = "flexGridControlJunctionCustomerDemands";
			this.flexGridControlJunctionCustomerDemands.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlJunctionCustomerDemands.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlJunctionCustomerDemands, ((bool)(resources.GetObject("flexGridControlJunctionCustomerDemands.ShowHelp"))));
			this.flexGridControlJunctionCustomerDemands.SupportsColumnTooltips = false;
			this.flexGridControlJunctionCustomerDemands.TableModel = null;
			// 
			// tabPageJunctionCustomerUnitDemands
			// 
			this.tabPageJunctionCustomerUnitDemands.Controls.Add(this.flexGridControlJunctionCustomerUnitDemands);
			resources.ApplyResources(this.tabPageJunctionCustomerUnitDemands, "tabPageJunctionCustomerUnitDemands");
			this.tabPageJunctionCustomerUnitDemands.Name = "tabPageJunctionCustomerUnitDemands";
			this.tabPageJunctionCustomerUnitDemands.UseVisualStyleBackColor = true;
			// 
			// flexGridControlJunctionCustomerUnitDemands
			// 
			this.flexGridControlJunctionCustomerUnitDemands.AllowGlobalEdit = true;
			this.flexGridControlJunctionCustomerUnitDemands.AllowQueryBasedFiltering = false;
			this.flexGridControlJunctionCustomerUnitDemands.ApplicationModel = null;
			this.flexGridControlJunctionCustomerUnitDemands.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlJunctionCustomerUnitDemands.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlJunctionCustomerUnitDemands, "flexGridControlJunctionCustomerUnitDemands");
			this.flexGridControlJunctionCustomerUnitDemands.IsDockingWindow = false;
			this.flexGridControlJunctionCustomerUnitDemands.ListViewMode = false;
			this.flexGridControlJunctionCustomerUnitDemands.Name = "flexGridControlJunctionCustomerUnitDemands";
			this.flexGridControlJunctionCustomerUnitDemands.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlJunctionCustomerUnitDemands.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlJunctionCustomerUnitDemands, ((bool)(resources.GetObject("flexGridControlJunctionCustomerUnitDemands.ShowHelp"))));
			this.flexGridControlJunctionCustomerUnitDemands.SupportsColumnTooltips = false;
			this.flexGridControlJunctionCustomerUnitDemands.TableModel = null;
			// 
			// splitterVerticalJunction
			// 
			resources.ApplyResources(this.splitterVerticalJunction, "splitterVerticalJunction");
			this.splitterVerticalJunction.Name = "splitterVerticalJunction";
			this.helpProviderSyrofenForm.SetShowHelp(this.splitterVerticalJunction, ((bool)(resources.GetObject("splitterVerticalJunction.ShowHelp"))));
			this.splitterVerticalJunction.TabStop = false;
			// 
			// panelLeftJunction
			// 
			this.panelLeftJunction.Controls.Add(this.flexGridControlJunction);
			resources.ApplyResources(this.panelLeftJunction, "panelLeftJunction");
			this.panelLeftJunction.Name = "panelLeftJunction";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelLeftJunction, ((bool)(resources.GetObject("panelLeftJunction.ShowHelp"))));
			// 
			// flexGridControlJunction
			// 
			this.flexGridControlJunction.AllowGlobalEdit = true;
			this.flexGridControlJunction.AllowQueryBasedFiltering = false;
			this.flexGridControlJunction.ApplicationModel = null;
			this.flexGridControlJunction.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlJunction.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlJunction, "flexGridControlJunction");
			this.flexGridControlJunction.IsDockingWindow = false;
			this.flexGridControlJunction.ListViewMode = false;
			this.flexGridControlJunction.Name = "flexGridControlJunction";
			this.flexGridControlJunction.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlJunction.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlJunction, ((bool)(resources.GetObject("flexGridControlJunction.ShowHelp"))));
			this.flexGridControlJunction.SupportsColumnTooltips = false;
			this.flexGridControlJunction.TableModel = null;
			this.flexGridControlJunction.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlJunctions_ItemsChanged);
			this.flexGridControlJunction.FlexGridRowMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridRowMenuRequestedHandler(this.flexGridControlJunctions_FlexGridRowMenuRequested);
			// 
			// tabPageHydrant
			// 
			this.tabPageHydrant.Controls.Add(this.panelOuterHydrant);
			resources.ApplyResources(this.tabPageHydrant, "tabPageHydrant");
			this.tabPageHydrant.Name = "tabPageHydrant";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageHydrant, ((bool)(resources.GetObject("tabPageHydrant.ShowHelp"))));
			// 
			// panelOuterHydrant
			// 
			this.panelOuterHydrant.Controls.Add(this.tabControlHydrant);
			this.panelOuterHydrant.Controls.Add(this.splitterVerticalHydrant);
			this.panelOuterHydrant.Controls.Add(this.panelLeftHydrant);
			resources.ApplyResources(this.panelOuterHydrant, "panelOuterHydrant");
			this.panelOuterHydrant.Name = "panelOuterHydrant";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelOuterHydrant, ((bool)(resources.GetObject("panelOuterHydrant.ShowHelp"))));
			// 
			// tabControlHydrant
			// 
			this.tabControlHydrant.Controls.Add(this.tabPageHydrantDemands);
			this.tabControlHydrant.Controls.Add(this.tabPageHydrantUnitDemands);
			this.tabControlHydrant.Controls.Add(this.tabPageHydrantCustomerDemands);
			this.tabControlHydrant.Controls.Add(this.tabPageHydrantCustomerUnitDemands);
			resources.ApplyResources(this.tabControlHydrant, "tabControlHydrant");
			this.tabControlHydrant.Name = "tabControlHydrant";
			this.tabControlHydrant.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlHydrant, ((bool)(resources.GetObject("tabControlHydrant.ShowHelp"))));
			this.tabControlHydrant.SelectedIndexChanged += new System.EventHandler(this.tabControlHydrant_SelectedIndexChanged);
			// 
			// tabPageHydrantDemands
			// 
			this.tabPageHydrantDemands.Controls.Add(this.panelRightHydrant);
			resources.ApplyResources(this.tabPageHydrantDemands, "tabPageHydrantDemands");
			this.tabPageHydrantDemands.Name = "tabPageHydrantDemands";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageHydrantDemands, ((bool)(resources.GetObject("tabPageHydrantDemands.ShowHelp"))));
			// 
			// panelRightHydrant
			// 
			this.panelRightHydrant.Controls.Add(this.collectionFieldDefinitionControlHydrantDemands);
			this.panelRightHydrant.Controls.Add(this.collectionEditorToolbarUserControlHydrantDemands);
			resources.ApplyResources(this.panelRightHydrant, "panelRightHydrant");
			this.panelRightHydrant.Name = "panelRightHydrant";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelRightHydrant, ((bool)(resources.GetObject("panelRightHydrant.ShowHelp"))));
			// 
			// collectionFieldDefinitionControlHydrantDemands
			// 
			this.collectionFieldDefinitionControlHydrantDemands.CollectionDomainFieldDefinition = null;
			resources.ApplyResources(this.collectionFieldDefinitionControlHydrantDemands, "collectionFieldDefinitionControlHydrantDemands");
			this.collectionFieldDefinitionControlHydrantDemands.Name = "collectionFieldDefinitionControlHydrantDemands";
			this.collectionFieldDefinitionControlHydrantDemands.NoCollectionDisplayText = "<No Collection>";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlHydrantDemands, ((bool)(resources.GetObject("collectionFieldDefinitionControlHydrantDemands.ShowHelp"))));
			// 
			// collectionEditorToolbarUserControlHydrantDemands
			// 
			this.collectionEditorToolbarUserControlHydrantDemands.DeleteStatusDelegate = null;
			resources.ApplyResources(this.collectionEditorToolbarUserControlHydrantDemands, "collectionEditorToolbarUserControlHydrantDemands");
			this.collectionEditorToolbarUserControlHydrantDemands.SyrofenContainerControlModel = null;
			this.collectionEditorToolbarUserControlHydrantDemands.IsGraphable = false;
			this.collectionEditorToolbarUserControlHydrantDemands.IsReportable = false;
			this.collectionEditorToolbarUserControlHydrantDemands.IsTablable = false;
			this.collectionEditorToolbarUserControlHydrantDemands.Name = "collectionEditorToolbarUserControlHydrantDemands";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionEditorToolbarUserControlHydrantDemands, ((bool)(resources.GetObject("collectionEditorToolbarUserControlHydrantDemands.ShowHelp"))));
			this.collectionEditorToolbarUserControlHydrantDemands.ToolbarHasFocus += new System.EventHandler(this.collectionEditorToolbarUserControlHydrantsDemands_ToolbarHasFocus);
			this.collectionEditorToolbarUserControlHydrantDemands.DeleteClicked += new System.EventHandler(this.HydrantDemands_Delete);
			// 
			// tabPageHydrantUnitDemands
			// 
			this.tabPageHydrantUnitDemands.Controls.Add(this.collectionFieldDefinitionControlHydrantUnitDemands);
			this.tabPageHydrantUnitDemands.Controls.Add(this.collectionEditorToolbarUserControlHydrantUnitDemands);
			resources.ApplyResources(this.tabPageHydrantUnitDemands, "tabPageHydrantUnitDemands");
			this.tabPageHydrantUnitDemands.Name = "tabPageHydrantUnitDemands";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageHydrantUnitDemands, ((bool)(resources.GetObject("tabPageHydrantUnitDemands.ShowHelp"))));
			// 
			// collectionFieldDefinitionControlHydrantUnitDemands
			// 
			this.collectionFieldDefinitionControlHydrantUnitDemands.CollectionDomainFieldDefinition = null;
			resources.ApplyResources(this.collectionFieldDefinitionControlHydrantUnitDemands, "collectionFieldDefinitionControlHydrantUnitDemands");
			this.collectionFieldDefinitionControlHydrantUnitDemands.Name = "collectionFieldDefinitionControlHydrantUnitDemands";
			this.collectionFieldDefinitionControlHydrantUnitDemands.NoCollectionDisplayText = "<No Collection>";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlHydrantUnitDemands, ((bool)(resources.GetObject("collectionFieldDefinitionControlHydrantUnitDemands.ShowHelp"))));
			// 
			// collectionEditorToolbarUserControlHydrantUnitDemands
			// 
			this.collectionEditorToolbarUserControlHydrantUnitDemands.DeleteStatusDelegate = null;
			resources.ApplyResources(this.collectionEditorToolbarUserControlHydrantUnitDemands, "collectionEditorToolbarUserControlHydrantUnitDemands");
			this.collectionEditorToolbarUserControlHydrantUnitDemands.SyrofenContainerControlModel = null;
			this.collectionEditorToolbarUserControlHydrantUnitDemands.IsGraphable = false;
			this.collectionEditorToolbarUserControlHydrantUnitDemands.IsReportable = false;
			this.collectionEditorToolbarUserControlHydrantUnitDemands.IsTablable = false;
			this.collectionEditorToolbarUserControlHydrantUnitDemands.Name = "collectionEditorToolbarUserControlHydrantUnitDemands";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionEditorToolbarUserControlHydrantUnitDemands, ((bool)(resources.GetObject("collectionEditorToolbarUserControlHydrantUnitDemands.ShowHelp"))));
			this.collectionEditorToolbarUserControlHydrantUnitDemands.ToolbarHasFocus += new System.EventHandler(this.collectionEditorToolbarUserControlHydrantsUnitDemands_ToolbarHasFocus);
			this.collectionEditorToolbarUserControlHydrantUnitDemands.DeleteClicked += new System.EventHandler(this.HydrantUnitLoads_Delete);
			// 
			// tabPageHydrantCustomerDemands
			// 
			this.tabPageHydrantCustomerDemands.Controls.Add(this.flexGridControlHydrantCustomerDemands);
			resources.ApplyResources(this.tabPageHydrantCustomerDemands, "tabPageHydrantCustomerDemands");
			this.tabPageHydrantCustomerDemands.Name = "tabPageHydrantCustomerDemands";
			this.tabPageHydrantCustomerDemands.UseVisualStyleBackColor = true;
			// 
			// flexGridControlHydrantCustomerDemands
			// 
			this.flexGridControlHydrantCustomerDemands.AllowGlobalEdit = true;
			this.flexGridControlHydrantCustomerDemands.AllowQueryBasedFiltering = false;
			this.flexGridControlHydrantCustomerDemands.ApplicationModel = null;
			this.flexGridControlHydrantCustomerDemands.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlHydrantCustomerDemands.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlHydrantCustomerDemands, "flexGridControlHydrantCustomerDemands");
			this.flexGridControlHydrantCustomerDemands.IsDockingWindow = false;
			this.flexGridControlHydrantCustomerDemands.ListViewMode = false;
			this.flexGridControlHydrantCustomerDemands.Name = "flexGridControlHydrantCustomerDemands";
			this.flexGridControlHydrantCustomerDemands.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlHydrantCustomerDemands.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlHydrantCustomerDemands, ((bool)(resources.GetObject("flexGridControlHydrantCustomerDemands.ShowHelp"))));
			this.flexGridControlHydrantCustomerDemands.SupportsColumnTooltips = false;
			this.flexGridControlHydrantCustomerDemands.TableModel = null;
			// 
			// tabPageHydrantCustomerUnitDemands
			// 
			this.tabPageHydrantCustomerUnitDemands.Controls.Add(this.flexGridControlHydrantCustomerUnitDemands);
			resources.ApplyResources(this.tabPageHydrantCustomerUnitDemands, "tabPageHydrantCustomerUnitDemands");
			this.tabPageHydrantCustomerUnitDemands.Name = "tabPageHydrantCustomerUnitDemands";
			this.tabPageHydrantCustomerUnitDemands.UseVisualStyleBackColor = true;
			// 
			// flexGridControlHydrantCustomerUnitDemands
			// 
			this.flexGridControlHydrantCustomerUnitDemands.AllowGlobalEdit = true;
			this.flexGridControlHydrantCustomerUnitDemands.AllowQueryBasedFiltering = false;
			this.flexGridControlHydrantCustomerUnitDemands.ApplicationModel = null;
			this.flexGridControlHydrantCustomerUnitDemands.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlHydrantCustomerUnitDemands.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlHydrantCustomerUnitDemands, "flexGridControlHydrantCustomerUnitDemands");
			this.flexGridControlHydrantCustomerUnitDemands.IsDockingWindow = false;
			this.flexGridControlHydrantCustomerUnitDemands.ListViewMode = false;
			this.flexGridControlHydrantCustomerUnitDemands.Name = "flexGridControlHydrantCustomerUnitDemands";
			this.flexGridControlHydrantCustomerUnitDemands.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlHydrantCustomerUnitDemands.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlHydrantCustomerUnitDemands, ((bool)(resources.GetObject("flexGridControlHydrantCustomerUnitDemands.ShowHelp"))));
			this.flexGridControlHydrantCustomerUnitDemands.SupportsColumnTooltips = false;
			this.flexGridControlHydrantCustomerUnitDemands.TableModel = null;
			// 
			// splitterVerticalHydrant
			// 
			resources.ApplyResources(this.splitterVerticalHydrant, "splitterVerticalHydrant");
			this.splitterVerticalHydrant.Name = "splitterVerticalHydrant";
			this.helpProviderSyrofenForm.SetShowHelp(this.splitterVerticalHydrant, ((bool)(resources.GetObject("splitterVerticalHydrant.ShowHelp"))));
			this.splitterVerticalHydrant.TabStop = false;
			// 
			// panelLeftHydrant
			// 
			this.panelLeftHydrant.Controls.Add(this.flexGridControlHydrant);
			resources.ApplyResources(this.panelLeftHydrant, "panelLeftHydrant");
			this.panelLeftHydrant.Name = "panelLeftHydrant";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelLeftHydrant, ((bool)(resources.GetObject("panelLeftHydrant.ShowHelp"))));
			// 
			// flexGridControlHydrant
			// 
			this.flexGridControlHydrant.AllowGlobalEdit = true;
			this.flexGridControlHydrant.AllowQueryBasedFiltering = false;
			this.flexGridControlHydrant.ApplicationModel = null;
			this.flexGridControlHydrant.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlHydrant.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlHydrant, "flexGridControlHydrant");
			this.flexGridControlHydrant.IsDockingWindow = false;
			this.flexGridControlHydrant.ListViewMode = false;
			this.flexGridControlHydrant.Name = "flexGridControlHydrant";
			this.flexGridControlHydrant.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlHydrant.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlHydrant, ((bool)(resources.GetObject("flexGridControlHydrant.ShowHelp"))));
			this.flexGridControlHydrant.SupportsColumnTooltips = false;
			this.flexGridControlHydrant.TableModel = null;
			this.flexGridControlHydrant.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlHydrant_ItemsChanged);
			this.flexGridControlHydrant.FlexGridRowMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridRowMenuRequestedHandler(this.flexGridControlHydrant_FlexGridRowMenuRequested);
			// 
			// tabPageTank
			// 
			this.tabPageTank.Controls.Add(this.panelOuterTank);
			resources.ApplyResources(this.tabPageTank, "tabPageTank");
			this.tabPageTank.Name = "tabPageTank";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageTank, ((bool)(resources.GetObject("tabPageTank.ShowHelp"))));
			// 
			// panelOuterTank
			// 
			this.panelOuterTank.Controls.Add(this.tabControlTank);
			this.panelOuterTank.Controls.Add(this.splitterVerticalTank);
			this.panelOuterTank.Controls.Add(this.panelLeftTank);
			resources.ApplyResources(this.panelOuterTank, "panelOuterTank");
			this.panelOuterTank.Name = "panelOuterTank";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelOuterTank, ((bool)(resources.GetObject("panelOuterTank.ShowHelp"))));
			// 
			// tabControlTank
			// 
			this.tabControlTank.Controls.Add(this.tabPageTankDemands);
			this.tabControlTank.Controls.Add(this.tabPageTankUnitDemands);
			this.tabControlTank.Controls.Add(this.tabPageTankCustomerDemands);
			this.tabControlTank.Controls.Add(this.tabPageTankCustomerUnitDemands);
			resources.ApplyResources(this.tabControlTank, "tabControlTank");
			this.tabControlTank.Name = "tabControlTank";
			this.tabControlTank.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlTank, ((bool)(resources.GetObject("tabControlTank.ShowHelp"))));
			this.tabControlTank.SelectedIndexChanged += new System.EventHandler(this.tabControlTank_SelectedIndexChanged);
			// 
			// tabPageTankDemands
			// 
			this.tabPageTankDemands.Controls.Add(this.panelRightTank);
			resources.ApplyResources(this.tabPageTankDemands, "tabPageTankDemands");
			this.tabPageTankDemands.Name = "tabPageTankDemands";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageTankDemands, ((bool)(resources.GetObject("tabPageTankDemands.ShowHelp"))));
			// 
			// panelRightTank
			// 
			this.panelRightTank.Controls.Add(this.collectionFieldDefinitionControlTankDemands);
			this.panelRightTank.Controls.Add(this.collectionEditorToolbarUserControlTankDemands);
			resources.ApplyResources(this.panelRightTank, "panelRightTank");
			this.panelRightTank.Name = "panelRightTank";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelRightTank, ((bool)(resources.GetObject("panelRightTank.ShowHelp"))));
			// 
			// collectionFieldDefinitionControlTankDemands
			// 
			this.collectionFieldDefinitionControlTankDemands.CollectionDomainFieldDefinition = null;
			resources.ApplyResources(this.collectionFieldDefinitionControlTankDemands, "collectionFieldDefinitionControlTankDemands");
			this.collectionFieldDefinitionControlTankDemands.Name = "collectionFieldDefinitionControlTankDemands";
			this.collectionFieldDefinitionControlTankDemands.NoCollectionDisplayText = "<No Collection>";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlTankDemands, ((bool)(resources.GetObject("collectionFieldDefinitionControlTankDemands.ShowHelp"))));
			// 
			// collectionEditorToolbarUserControlTankDemands
			// 
			this.collectionEditorToolbarUserControlTankDemands.DeleteStatusDelegate = null;
			resources.ApplyResources(this.collectionEditorToolbarUserControlTankDemands, "collectionEditorToolbarUserControlTankDemands");
			this.collectionEditorToolbarUserControlTankDemands.SyrofenContainerControlModel = null;
			this.collectionEditorToolbarUserControlTankDemands.IsGraphable = false;
			this.collectionEditorToolbarUserControlTankDemands.IsReportable = false;
			this.collectionEditorToolbarUserControlTankDemands.IsTablable = false;
			this.collectionEditorToolbarUserControlTankDemands.Name = "collectionEditorToolbarUserControlTankDemands";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionEditorToolbarUserControlTankDemands, ((bool)(resources.GetObject("collectionEditorToolbarUserControlTankDemands.ShowHelp"))));
			this.collectionEditorToolbarUserControlTankDemands.ToolbarHasFocus += new System.EventHandler(this.collectionEditorToolbarUserControlTankDemands_ToolbarHasFocus);
			this.collectionEditorToolbarUserControlTankDemands.DeleteClicked += new System.EventHandler(this.collectionEditorToolbarUserControlTankDemands_DeleteClicked);
			// 
			// tabPageTankUnitDemands
			// 
			this.tabPageTankUnitDemands.Controls.Add(this.collectionFieldDefinitionControlTankUnitDemands);
			this.tabPageTankUnitDemands.Controls.Add(this.collectionEditorToolbarUserControlTankUnitDemands);
			resources.ApplyResources(this.tabPageTankUnitDemands, "tabPageTankUnitDemands");
			this.tabPageTankUnitDemands.Name = "tabPageTankUnitDemands";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageTankUnitDemands, ((bool)(resources.GetObject("tabPageTankUnitDemands.ShowHelp"))));
			// 
			// collectionFieldDefinitionControlTankUnitDemands
			// 
			this.collectionFieldDefinitionControlTankUnitDemands.CollectionDomainFieldDefinition = null;
			resources.ApplyResources(this.collectionFieldDefinitionControlTankUnitDemands, "collectionFieldDefinitionControlTankUnitDemands");
			this.collectionFieldDefinitionControlTankUnitDemands.Name = "collectionFieldDefinitionControlTankUnitDemands";
			this.collectionFieldDefinitionControlTankUnitDemands.NoCollectionDisplayText = "<No Collection>";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlTankUnitDemands, ((bool)(resources.GetObject("collectionFieldDefinitionControlTankUnitDemands.ShowHelp"))));
			// 
			// collectionEditorToolbarUserControlTankUnitDemands
			// 
			this.collectionEditorToolbarUserControlTankUnitDemands.DeleteStatusDelegate = null;
			resources.ApplyResources(this.collectionEditorToolbarUserControlTankUnitDemands, "collectionEditorToolbarUserControlTankUnitDemands");
			this.collectionEditorToolbarUserControlTankUnitDemands.SyrofenContainerControlModel = null;
			this.collectionEditorToolbarUserControlTankUnitDemands.IsGraphable = false;
			this.collectionEditorToolbarUserControlTankUnitDemands.IsReportable = false;
			this.collectionEditorToolbarUserControlTankUnitDemands.IsTablable = false;
			this.collectionEditorToolbarUserControlTankUnitDemands.Name = "collectionEditorToolbarUserControlTankUnitDemands";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionEditorToolbarUserControlTankUnitDemands, ((bool)(resources.GetObject("collectionEditorToolbarUserControlTankUnitDemands.ShowHelp"))));
			this.collectionEditorToolbarUserControlTankUnitDemands.ToolbarHasFocus += new System.EventHandler(this.collectionEditorToolbarUserControlTankUnitDemands_ToolbarHasFocus);
			this.collectionEditorToolbarUserControlTankUnitDemands.DeleteClicked += new System.EventHandler(this.collectionEditorToolbarUserControlTankUnitDemands_DeleteClicked);
			// 
			// tabPageTankCustomerDemands
			// 
			this.tabPageTankCustomerDemands.Controls.Add(this.flexGridControlTankCustomerDemands);
			resources.ApplyResources(this.tabPageTankCustomerDemands, "tabPageTankCustomerDemands");
			this.tabPageTankCustomerDemands.Name = "tabPageTankCustomerDemands";
			this.tabPageTankCustomerDemands.UseVisualStyleBackColor = true;
			// 
			// flexGridControlTankCustomerDemands
			// 
			this.flexGridControlTankCustomerDemands.AllowGlobalEdit = true;
			this.flexGridControlTankCustomerDemands.AllowQueryBasedFiltering = false;
			this.flexGridControlTankCustomerDemands.ApplicationModel = null;
			this.flexGridControlTankCustomerDemands.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlTankCustomerDemands.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlTankCustomerDemands, "flexGridControlTankCustomerDemands");
			this.flexGridControlTankCustomerDemands.IsDockingWindow = false;
			this.flexGridControlTankCustomerDemands.ListViewMode = false;
			this.flexGridControlTankCustomerDemands.Name = "flexGridControlTankCustomerDemands";
			this.flexGridControlTankCustomerDemands.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlTankCustomerDemands.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlTankCustomerDemands, ((bool)(resources.GetObject("flexGridControlTankCustomerDemands.ShowHelp"))));
			this.flexGridControlTankCustomerDemands.SupportsColumnTooltips = false;
			this.flexGridControlTankCustomerDemands.TableModel = null;
			// 
			// tabPageTankCustomerUnitDemands
			// 
			this.tabPageTankCustomerUnitDemands.Controls.Add(this.flexGridControlTankCustomerUnitDemands);
			resources.ApplyResources(this.tabPageTankCustomerUnitDemands, "tabPageTankCustomerUnitDemands");
			this.tabPageTankCustomerUnitDemands.Name = "tabPageTankCustomerUnitDemands";
			this.tabPageTankCustomerUnitDemands.UseVisualStyleBackColor = true;
			// 
			// flexGridControlTankCustomerUnitDemands
			// 
			this.flexGridControlTankCustomerUnitDemands.AllowGlobalEdit = true;
			this.flexGridControlTankCustomerUnitDemands.AllowQueryBasedFiltering = false;
			this.flexGridControlTankCustomerUnitDemands.ApplicationModel = null;
			this.flexGridControlTankCustomerUnitDemands.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlTankCustomerUnitDemands.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlTankCustomerUnitDemands, "flexGridControlTankCustomerUnitDemands");
			this.flexGridControlTankCustomerUnitDemands.IsDockingWindow = false;
			this.flexGridControlTankCustomerUnitDemands.ListViewMode = false;
			this.flexGridControlTankCustomerUnitDemands.Name = "flexGridControlTankCustomerUnitDemands";
			this.flexGridControlTankCustomerUnitDemands.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlTankCustomerUnitDemands.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlTankCustomerUnitDemands, ((bool)(resources.GetObject("flexGridControlTankCustomerUnitDemands.ShowHelp"))));
			this.flexGridControlTankCustomerUnitDemands.SupportsColumnTooltips = false;
			this.flexGridControlTankCustomerUnitDemands.TableModel = null;
			// 
			// splitterVerticalTank
			// 
			resources.ApplyResources(this.splitterVerticalTank, "splitterVerticalTank");
			this.splitterVerticalTank.Name = "splitterVerticalTank";
			this.helpProviderSyrofenForm.SetShowHelp(this.splitterVerticalTank, ((bool)(resources.GetObject("splitterVerticalTank.ShowHelp"))));
			this.splitterVerticalTank.TabStop = false;
			// 
			// panelLeftTank
			// 
			this.panelLeftTank.Controls.Add(this.flexGridControlTank);
			resources.ApplyResources(this.panelLeftTank, "panelLeftTank");
			this.panelLeftTank.Name = "panelLeftTank";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelLeftTank, ((bool)(resources.GetObject("panelLeftTank.ShowHelp"))));
			// 
			// flexGridControlTank
			// 
			this.flexGridControlTank.AllowGlobalEdit = true;
			this.flexGridControlTank.AllowQueryBasedFiltering = false;
			this.flexGridControlTank.ApplicationModel = null;
			this.flexGridControlTank.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlTank.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlTank, "flexGridControlTank");
			this.flexGridControlTank.IsDockingWindow = false;
			this.flexGridControlTank.ListViewMode = false;
			this.flexGridControlTank.Name = "flexGridControlTank";
			this.flexGridControlTank.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlTank.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlTank, ((bool)(resources.GetObject("flexGridControlTank.ShowHelp"))));
			this.flexGridControlTank.SupportsColumnTooltips = false;
			this.flexGridControlTank.TableModel = null;
			this.flexGridControlTank.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlTank_ItemsChanged);
			this.flexGridControlTank.FlexGridRowMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridRowMenuRequestedHandler(this.flexGridControlTank_FlexGridRowMenuRequested);
			// 
			// tabPageSurgeTank
			// 
			this.tabPageSurgeTank.Controls.Add(this.panelOuterSurgeTank);
			resources.ApplyResources(this.tabPageSurgeTank, "tabPageSurgeTank");
			this.tabPageSurgeTank.Name = "tabPageSurgeTank";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageSurgeTank, ((bool)(resources.GetObject("tabPageSurgeTank.ShowHelp"))));
			// 
			// panelOuterSurgeTank
			// 
			this.panelOuterSurgeTank.Controls.Add(this.panelRightSurgeTank);
			this.panelOuterSurgeTank.Controls.Add(this.splitterVerticalSurgeTank);
			this.panelOuterSurgeTank.Controls.Add(this.panelLeftSurgeTank);
			resources.ApplyResources(this.panelOuterSurgeTank, "panelOuterSurgeTank");
			this.panelOuterSurgeTank.Name = "panelOuterSurgeTank";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelOuterSurgeTank, ((bool)(resources.GetObject("panelOuterSurgeTank.ShowHelp"))));
			// 
			// panelRightSurgeTank
			// 
			this.panelRightSurgeTank.Controls.Add(this.tabControlSurgeTank);
			resources.ApplyResources(this.panelRightSurgeTank, "panelRightSurgeTank");
			this.panelRightSurgeTank.Name = "panelRightSurgeTank";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelRightSurgeTank, ((bool)(resources.GetObject("panelRightSurgeTank.ShowHelp"))));
			// 
			// tabControlSurgeTank
			// 
			this.tabControlSurgeTank.Controls.Add(this.tabPageSurgeTankDemands);
			this.tabControlSurgeTank.Controls.Add(this.tabPageSurgeTankUnitDemands);
			this.tabControlSurgeTank.Controls.Add(this.tabPageSurgeTankCustomerDemands);
			this.tabControlSurgeTank.Controls.Add(this.tabPageSurgeTankCustomerUnitDemands);
			resources.ApplyResources(this.tabControlSurgeTank, "tabControlSurgeTank");
			this.tabControlSurgeTank.Name = "tabControlSurgeTank";
			this.tabControlSurgeTank.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlSurgeTank, ((bool)(resources.GetObject("tabControlSurgeTank.ShowHelp"))));
			this.tabControlSurgeTank.SelectedIndexChanged += new System.EventHandler(this.tabControlSurgeTank_SelectedIndexChanged);
			// 
			// tabPageSurgeTankDemands
			// 
			this.tabPageSurgeTankDemands.Controls.Add(this.collectionFieldDefinitionControlSurgeTankDemands);
			this.tabPageSurgeTankDemands.Controls.Add(this.collectionEditorToolbarUserControlSurgeTankDemands);
			resources.ApplyResources(this.tabPageSurgeTankDemands, "tabPageSurgeTankDemands");
			this.tabPageSurgeTankDemands.Name = "tabPageSurgeTankDemands";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageSurgeTankDemands, ((bool)(resources.GetObject("tabPageSurgeTankDemands.ShowHelp"))));
			// 
			// collectionFieldDefinitionControlSurgeTankDemands
			// 
			this.collectionFieldDefinitionControlSurgeTankDemands.CollectionDomainFieldDefinition = null;
			resources.ApplyResources(this.collectionFieldDefinitionControlSurgeTankDemands, "collectionFieldDefinitionControlSurgeTankDemands");
			this.collectionFieldDefinitionControlSurgeTankDemands.Name = "collectionFieldDefinitionControlSurgeTankDemands";
			this.collectionFieldDefinitionControlSurgeTankDemands.NoCollectionDisplayText = "<No Collection>";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlSurgeTankDemands, ((bool)(resources.GetObject("collectionFieldDefinitionControlSurgeTankDemands.ShowHelp"))));
			// 
			// collectionEditorToolbarUserControlSurgeTankDemands
			// 
			this.collectionEditorToolbarUserControlSurgeTankDemands.DeleteStatusDelegate = null;
			resources.ApplyResources(this.collectionEditorToolbarUserControlSurgeTankDemands, "collectionEditorToolbarUserControlSurgeTankDemands");
			this.collectionEditorToolbarUserControlSurgeTankDemands.SyrofenContainerControlModel = null;
			this.collectionEditorToolbarUserControlSurgeTankDemands.IsGraphable = false;
			this.collectionEditorToolbarUserControlSurgeTankDemands.IsReportable = false;
			this.collectionEditorToolbarUserControlSurgeTankDemands.IsTablable = false;
			this.collectionEditorToolbarUserControlSurgeTankDemands.Name = "collectionEditorToolbarUserControlSurgeTankDemands";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionEditorToolbarUserControlSurgeTankDemands, ((bool)(resources.GetObject("collectionEditorToolbarUserControlSurgeTankDemands.ShowHelp"))));
			this.collectionEditorToolbarUserControlSurgeTankDemands.ToolbarHasFocus += new System.EventHandler(this.collectionEditorToolbarUserControlSurgeTankDemands_ToolbarHasFocus);
			this.collectionEditorToolbarUserControlSurgeTankDemands.DeleteClicked += new System.EventHandler(this.collectionEditorToolbarUserControlSurgeTankDemands_DeleteClicked);
			// 
			// tabPageSurgeTankUnitDemands
			// 
			this.tabPageSurgeTankUnitDemands.Controls.Add(this.collectionFieldDefinitionControlSurgeTankUnitDemands);
			this.tabPageSurgeTankUnitDemands.Controls.Add(this.collectionEditorToolbarUserControlSurgeTankUnitDemands);
			resources.ApplyResources(this.tabPageSurgeTankUnitDemands, "tabPageSurgeTankUnitDemands");
			this.tabPageSurgeTankUnitDemands.Name = "tabPageSurgeTankUnitDemands";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageSurgeTankUnitDemands, ((bool)(resources.GetObject("tabPageSurgeTankUnitDemands.ShowHelp"))));
			// 
			// collectionFieldDefinitionControlSurgeTankUnitDemands
			// 
			this.collectionFieldDefinitionControlSurgeTankUnitDemands.CollectionDomainFieldDefinition = null;
			resources.ApplyResources(this.collectionFieldDefinitionControlSurgeTankUnitDemands, "collectionFieldDefinitionControlSurgeTankUnitDemands");
			this.collectionFieldDefinitionControlSurgeTankUnitDemands.Name = "collectionFieldDefinitionControlSurgeTankUnitDemands";
			this.collectionFieldDefinitionControlSurgeTankUnitDemands.NoCollectionDisplayText = "<No Collection>";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlSurgeTankUnitDemands, ((bool)(resources.GetObject("collectionFieldDefinitionControlSurgeTankUnitDemands.ShowHelp"))));
			// 
			// collectionEditorToolbarUserControlSurgeTankUnitDemands
			// 
			this.collectionEditorToolbarUserControlSurgeTankUnitDemands.DeleteStatusDelegate = null;
			resources.ApplyResources(this.collectionEditorToolbarUserControlSurgeTankUnitDemands, "collectionEditorToolbarUserControlSurgeTankUnitDemands");
			this.collectionEditorToolbarUserControlSurgeTankUnitDemands.SyrofenContainerControlModel = null;
			this.collectionEditorToolbarUserControlSurgeTankUnitDemands.IsGraphable = false;
			this.collectionEditorToolbarUserControlSurgeTankUnitDemands.IsReportable = false;
			this.collectionEditorToolbarUserControlSurgeTankUnitDemands.IsTablable = false;
			this.collectionEditorToolbarUserControlSurgeTankUnitDemands.Name = "collectionEditorToolbarUserControlSurgeTankUnitDemands";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionEditorToolbarUserControlSurgeTankUnitDemands, ((bool)(resources.GetObject("collectionEditorToolbarUserControlSurgeTankUnitDemands.ShowHelp"))));
			this.collectionEditorToolbarUserControlSurgeTankUnitDemands.ToolbarHasFocus += new System.EventHandler(this.collectionEditorToolbarUserControlSurgeTankUnitDemands_ToolbarHasFocus);
			this.collectionEditorToolbarUserControlSurgeTankUnitDemands.DeleteClicked += new System.EventHandler(this.collectionEditorToolbarUserControlSurgeTankUnitDemands_DeleteClicked);
			// 
			// tabPageSurgeTankCustomerDemands
			// 
			this.tabPageSurgeTankCustomerDemands.Controls.Add(this.flexGridControlSurgeTankCustomerDemands);
			resources.ApplyResources(this.tabPageSurgeTankCustomerDemands, "tabPageSurgeTankCustomerDemands");
			this.tabPageSurgeTankCustomerDemands.Name = "tabPageSurgeTankCustomerDemands";
			this.tabPageSurgeTankCustomerDemands.UseVisualStyleBackColor = true;
			// 
			// flexGridControlSurgeTankCustomerDemands
			// 
			this.flexGridControlSurgeTankCustomerDemands.AllowGlobalEdit = true;
			this.flexGridControlSurgeTankCustomerDemands.AllowQueryBasedFiltering = false;
			this.flexGridControlSurgeTankCustomerDemands.ApplicationModel = null;
			this.flexGridControlSurgeTankCustomerDemands.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlSurgeTankCustomerDemands.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlSurgeTankCustomerDemands, "flexGridControlSurgeTankCustomerDemands");
			this.flexGridControlSurgeTankCustomerDemands.IsDockingWindow = false;
			this.flexGridControlSurgeTankCustomerDemands.ListViewMode = false;
			this.flexGridControlSurgeTankCustomerDemands.Name = "flexGridControlSurgeTankCustomerDemands";
			this.flexGridControlSurgeTankCustomerDemands.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlSurgeTankCustomerDemands.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlSurgeTankCustomerDemands, ((bool)(resources.GetObject("flexGridControlSurgeTankCustomerDemands.ShowHelp"))));
			this.flexGridControlSurgeTankCustomerDemands.SupportsColumnTooltips = false;
			this.flexGridControlSurgeTankCustomerDemands.TableModel = null;
			// 
			// tabPageSurgeTankCustomerUnitDemands
			// 
			this.tabPageSurgeTankCustomerUnitDemands.Controls.Add(this.flexGridControlSurgeTankCustomerUnitDemands);
			resources.ApplyResources(this.tabPageSurgeTankCustomerUnitDemands, "tabPageSurgeTankCustomerUnitDemands");
			this.tabPageSurgeTankCustomerUnitDemands.Name = "tabPageSurgeTankCustomerUnitDemands";
			this.tabPageSurgeTankCustomerUnitDemands.UseVisualStyleBackColor = true;
			// 
			// flexGridControlSurgeTankCustomerUnitDemands
			// 
			this.flexGridControlSurgeTankCustomerUnitDemands.AllowGlobalEdit = true;
			this.flexGridControlSurgeTankCustomerUnitDemands.AllowQueryBasedFiltering = false;
			this.flexGridControlSurgeTankCustomerUnitDemands.ApplicationModel = null;
			this.flexGridControlSurgeTankCustomerUnitDemands.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlSurgeTankCustomerUnitDemands.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlSurgeTankCustomerUnitDemands, "flexGridControlSurgeTankCustomerUnitDemands");
			this.flexGridControlSurgeTankCustomerUnitDemands.IsDockingWindow = false;
			this.flexGridControlSurgeTankCustomerUnitDemands.ListViewMode = false;
			this.flexGridControlSurgeTankCustomerUnitDemands.Name = "flexGridControlSurgeTankCustomerUnitDemands";
			this.flexGridControlSurgeTankCustomerUnitDemands.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlSurgeTankCustomerUnitDemands.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlSurgeTankCustomerUnitDemands, ((bool)(resources.GetObject("flexGridControlSurgeTankCustomerUnitDemands.ShowHelp"))));
			this.flexGridControlSurgeTankCustomerUnitDemands.SupportsColumnTooltips = false;
			this.flexGridControlSurgeTankCustomerUnitDemands.TableModel = null;
			// 
			// splitterVerticalSurgeTank
			// 
			resources.ApplyResources(this.splitterVerticalSurgeTank, "splitterVerticalSurgeTank");
			this.splitterVerticalSurgeTank.Name = "splitterVerticalSurgeTank";
			this.helpProviderSyrofenForm.SetShowHelp(this.splitterVerticalSurgeTank, ((bool)(resources.GetObject("splitterVerticalSurgeTank.ShowHelp"))));
			this.splitterVerticalSurgeTank.TabStop = false;
			// 
			// panelLeftSurgeTank
			// 
			this.panelLeftSurgeTank.Controls.Add(this.flexGridControlSurgeTank);
			resources.ApplyResources(this.panelLeftSurgeTank, "panelLeftSurgeTank");
			this.panelLeftSurgeTank.Name = "panelLeftSurgeTank";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelLeftSurgeTank, ((bool)(resources.GetObject("panelLeftSurgeTank.ShowHelp"))));
			// 
			// flexGridControlSurgeTank
			// 
			this.flexGridControlSurgeTank.AllowGlobalEdit = true;
			this.flexGridControlSurgeTank.AllowQueryBasedFiltering = false;
			this.flexGridControlSurgeTank.ApplicationModel = null;
			this.flexGridControlSurgeTank.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlSurgeTank.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlSurgeTank, "flexGridControlSurgeTank");
			this.flexGridControlSurgeTank.IsDockingWindow = false;
			this.flexGridControlSurgeTank.ListViewMode = false;
			this.flexGridControlSurgeTank.Name = "flexGridControlSurgeTank";
			this.flexGridControlSurgeTank.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlSurgeTank.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlSurgeTank, ((bool)(resources.GetObject("flexGridControlSurgeTank.ShowHelp"))));
			this.flexGridControlSurgeTank.SupportsColumnTooltips = false;
			this.flexGridControlSurgeTank.TableModel = null;
			this.flexGridControlSurgeTank.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlSurgeTank_ItemsChanged);
			this.flexGridControlSurgeTank.FlexGridColumnMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridColumnMenuRequestedHandler(this.flexGridControlSurgeTank_FlexGridColumnMenuRequested);
			// 
			// tabPageCustomer
			// 
			resources.ApplyResources(this.tabPageCustomer, "tabPageCustomer");
			this.tabPageCustomer.Controls.Add(this.panelLeftCustomer);
			this.tabPageCustomer.Name = "tabPageCustomer";
			// 
			// panelLeftCustomer
			// 
			this.panelLeftCustomer.Controls.Add(this.flexGridControlCustomer);
			resources.ApplyResources(this.panelLeftCustomer, "panelLeftCustomer");
			this.panelLeftCustomer.Name = "panelLeftCustomer";
			// 
			// flexGridControlCustomer
			// 
			this.flexGridControlCustomer.AllowGlobalEdit = true;
			this.flexGridControlCustomer.AllowQueryBasedFiltering = false;
			this.flexGridControlCustomer.ApplicationModel = null;
			this.flexGridControlCustomer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlCustomer.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlCustomer, "flexGridControlCustomer");
			this.flexGridControlCustomer.IsDockingWindow = false;
			this.flexGridControlCustomer.ListViewMode = false;
			this.flexGridControlCustomer.Name = "flexGridControlCustomer";
			this.flexGridControlCustomer.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlCustomer.RefreshAfterGlobalEdit = true;
			this.flexGridControlCustomer.SupportsColumnTooltips = false;
			this.flexGridControlCustomer.TableModel = null;
			this.flexGridControlCustomer.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlCustomers_ItemsChanged);
			this.flexGridControlCustomer.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.flexGridControlCustomers_PositionChanged);
			this.flexGridControlCustomer.FlexGridRowMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridRowMenuRequestedHandler(this.flexGridControlCustomers_FlexGridColumnMenuRequested);
			// 
			// labelAsterisk
			// 
			resources.ApplyResources(this.labelAsterisk, "labelAsterisk");
			this.labelAsterisk.Name = "labelAsterisk";
			this.helpProviderSyrofenForm.SetShowHelp(this.labelAsterisk, ((bool)(resources.GetObject("labelAsterisk.ShowHelp"))));
			// 
			// pictureBox3
			// 
			resources.ApplyResources(this.pictureBox3, "pictureBox3");
			this.pictureBox3.Name = "pictureBox3";
			this.helpProviderSyrofenForm.SetShowHelp(this.pictureBox3, ((bool)(resources.GetObject("pictureBox3.ShowHelp"))));
			this.pictureBox3.TabStop = false;
			// 
			// pictureBox2
			// 
			resources.ApplyResources(this.pictureBox2, "pictureBox2");
			this.pictureBox2.Name = "pictureBox2";
			this.helpProviderSyrofenForm.SetShowHelp(this.pictureBox2, ((bool)(resources.GetObject("pictureBox2.ShowHelp"))));
			this.pictureBox2.TabStop = false;
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.helpProviderSyrofenForm.SetShowHelp(this.pictureBox1, ((bool)(resources.GetObject("pictureBox1.ShowHelp"))));
			this.pictureBox1.TabStop = false;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			this.helpProviderSyrofenForm.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			this.helpProviderSyrofenForm.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.helpProviderSyrofenForm.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
			// 
			// toolBarAlternative
			// 
			resources.ApplyResources(this.toolBarAlternative, "toolBarAlternative");
			this.toolBarAlternative.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonSelectionSet,
            this.toolBarButtonSelection,
            this.toolBarButtonReport,
            this.toolBarButtonHelp});
			this.toolBarAlternative.Divider = false;
			this.toolBarAlternative.Name = "toolBarAlternative";
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarAlternative, ((bool)(resources.GetObject("toolBarAlternative.ShowHelp"))));
			this.toolBarAlternative.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarAlternative_ButtonClick);
			this.toolBarAlternative.ButtonDropDown += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarAlternative_ButtonDropDown);
			// 
			// toolBarButtonSelectionSet
			// 
			this.toolBarButtonSelectionSet.Name = "toolBarButtonSelectionSet";
			this.toolBarButtonSelectionSet.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.toolBarButtonSelectionSet.Tag = "SelectionSet";
			// 
			// toolBarButtonSelection
			// 
			this.toolBarButtonSelection.Name = "toolBarButtonSelection";
			this.toolBarButtonSelection.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.toolBarButtonSelection.Tag = "Selection";
			// 
			// toolBarButtonReport
			// 
			this.toolBarButtonReport.Name = "toolBarButtonReport";
			this.toolBarButtonReport.Tag = "Report";
			resources.ApplyResources(this.toolBarButtonReport, "toolBarButtonReport");
			// 
			// toolBarButtonHelp
			// 
			this.toolBarButtonHelp.Name = "toolBarButtonHelp";
			this.toolBarButtonHelp.Tag = "Help";
			resources.ApplyResources(this.toolBarButtonHelp, "toolBarButtonHelp");
			// 
			// DemandAlternativeEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.toolBarAlternative);
			this.Controls.Add(this.labelAsterisk);
			this.Controls.Add(this.pictureBox3);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tabControlDemands);
			this.Name = "DemandAlternativeEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Activated += new System.EventHandler(this.IdahoDemandAlternativeEditorForm_Activated);
			this.Deactivate += new System.EventHandler(this.IdahoDemandAlternativeEditorForm_Deactivate);
			this.tabControlDemands.ResumeLayout(false);
			this.tabPageJunction.ResumeLayout(false);
			this.panelOuterJunction.ResumeLayout(false);
			this.tabControlJunction.ResumeLayout(false);
			this.tabPageJunctionDemands.ResumeLayout(false);
			this.panelRightJunction.ResumeLayout(false);
			this.tabPageJunctionUnitDemands.ResumeLayout(false);
			this.tabPageJunctionCustomerDemands.ResumeLayout(false);
			this.tabPageJunctionCustomerUnitDemands.ResumeLayout(false);
			this.panelLeftJunction.ResumeLayout(false);
			this.tabPageHydrant.ResumeLayout(false);
			this.panelOuterHydrant.ResumeLayout(false);
			this.tabControlHydrant.ResumeLayout(false);
			this.tabPageHydrantDemands.ResumeLayout(false);
			this.panelRightHydrant.ResumeLayout(false);
			this.tabPageHydrantUnitDemands.ResumeLayout(false);
			this.tabPageHydrantCustomerDemands.ResumeLayout(false);
			this.tabPageHydrantCustomerUnitDemands.ResumeLayout(false);
			this.panelLeftHydrant.ResumeLayout(false);
			this.tabPageTank.ResumeLayout(false);
			this.panelOuterTank.ResumeLayout(false);
			this.tabControlTank.ResumeLayout(false);
			this.tabPageTankDemands.ResumeLayout(false);
			this.panelRightTank.ResumeLayout(false);
			this.tabPageTankUnitDemands.ResumeLayout(false);
			this.tabPageTankCustomerDemands.ResumeLayout(false);
			this.tabPageTankCustomerUnitDemands.ResumeLayout(false);
			this.panelLeftTank.ResumeLayout(false);
			this.tabPageSurgeTank.ResumeLayout(false);
			this.panelOuterSurgeTank.ResumeLayout(false);
			this.panelRightSurgeTank.ResumeLayout(false);
			this.tabControlSurgeTank.ResumeLayout(false);
			this.tabPageSurgeTankDemands.ResumeLayout(false);
			this.tabPageSurgeTankUnitDemands.ResumeLayout(false);
			this.tabPageSurgeTankCustomerDemands.ResumeLayout(false);
			this.tabPageSurgeTankCustomerUnitDemands.ResumeLayout(false);
			this.panelLeftSurgeTank.ResumeLayout(false);
			this.tabPageCustomer.ResumeLayout(false);
			this.panelLeftCustomer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
