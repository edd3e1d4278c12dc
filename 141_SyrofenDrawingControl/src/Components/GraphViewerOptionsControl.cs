/*
 * Shows three tree panes for scenarios, elements and fields, plus a quick attribute picker that
 * checks fields in the field tree. Tree models passed to Initialize back the panes. Initialize
 * must run after construction: it stores the form model, attaches the trees, syncs the filter menu
 * checks, then builds images, text and event wiring, and finally loads the quick picker. Toolbar
 * clicks dispatch on each button's Tag string, either to expand or collapse the matching tree
 * model or to pop a drop-down menu under the button. Filter and defaults menu items forward to the
 * field tree model and the form model.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms.Components;
using Syrofen.Framework.Windows.Forms.Resources;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Components {
	public class GraphViewerOptionsControl : UserControl {
		private System.Windows.Forms.Panel panelOuter;
		private System.Windows.Forms.Panel panelRight;
		private System.Windows.Forms.GroupBox groupBoxFields;
		private System.Windows.Forms.Panel panel3;
		private QuickAttributeSelectionUserControl quickAttributeSelectionUserControl;
		private TreeViewControl treeViewFields;
        private System.Windows.Forms.ToolBar toolBarFields;
		private System.Windows.Forms.Splitter splitterRight;
		private System.Windows.Forms.Panel panelMiddle;
		private System.Windows.Forms.GroupBox groupBoxElements;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.ToolBar toolBarElements;
		private TreeViewControl treeViewElements;
		private System.Windows.Forms.Splitter splitterLeft;
		private System.Windows.Forms.Panel panelLeft;
		private System.Windows.Forms.GroupBox groupBoxScenarios;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ToolBar toolBarScenarios;
		private TreeViewControl treeViewScenarios;
		private System.Windows.Forms.ToolBarButton toolBarButtonFieldsExpandAll;
		private System.Windows.Forms.ToolBarButton toolBarButtonFieldsCollapseAll;
		private System.Windows.Forms.ToolBarButton toolBarButtonFieldsSeperator;
		private System.Windows.Forms.ToolBarButton toolBarButtonFieldsFilter;
		private System.Windows.Forms.ToolBarButton toolBarButtonElementsExpandAll;
		private System.Windows.Forms.ToolBarButton toolBarButtonElementsCollapseAll;
		private System.Windows.Forms.ToolBarButton toolBarButtonScenariosExpandAll;
		private System.Windows.Forms.ToolBarButton toolBarButtonScenariosCollapseAll;

		/// <summary>
		/// Holds the form model given to Initialize. The quick picker model reads its AppModel, and
		/// the save and reset defaults handlers call it, so it stays null until Initialize runs.
		/// </summary>
		private Syrofen.Framework.Application.GraphOptionsFormModel m_GraphOptionsFormModel;
		private ContextMenu contextMenuFieldFilters;
		private MenuItem menuItemShowInputFields;
		private MenuItem menuItemShowResultsFields;
		
		/// <summary>
		/// The quick picker model most recently built by the
		/// QuickAttributeSelectionUserControlModel getter. The filter menu handlers dereference
		/// this field, so they rely on Initialize having already read that property.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Application.QuickAttributeSelectionUserControlModel m_QuickAttributeSelectionUserControlModel;
		private ToolBarButton toolBarButtonSepSave;
		private ToolBarButton toolBarButtonSaveDefaults;
		private ContextMenu contextMenuSaveAsDefaults;
		private MenuItem menuItemSaveAsDefaults;
		private MenuItem menuItemResetToFactoryDefaults;
        private IContainer components = null;

		/// <summary>
		/// Only builds the designer controls; the trees have no models and no images until
		/// Initialize is called.
		/// </summary>
		public GraphViewerOptionsControl() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();		
		}

		/// <summary>
		/// Same as the full overload with showSaveAsDefaults set to true, so the save defaults
		/// button and its separator are shown.
		/// </summary>
		public void Initialize( GraphOptionsFormModel graphOptionsFormModel, 
                                        GraphOptionsScenarioPickerTreeEditorModel scenarioTreeModel, 
                                        GraphOptionsTreeEditorModelBase elementTreeModel, 
                                        GraphOptionsFieldsPickerTreeEditorModel fieldTreeModel ) {
			Initialize( graphOptionsFormModel, scenarioTreeModel, elementTreeModel, fieldTreeModel, true );
		}

        /// <summary>
        /// fieldTreeModel must not be null, because its filter state is read at once.
        /// elementTreeModel must be one of the two element picker model types that
        /// InitializeVisually tests for. Calling this method twice would subscribe every handler in
        /// InitializeEvents a second time.
        /// </summary>
        public void Initialize( GraphOptionsFormModel graphOptionsFormModel, 
                                        GraphOptionsScenarioPickerTreeEditorModel scenarioTreeModel, 
                                        GraphOptionsTreeEditorModelBase elementTreeModel, 
                                        GraphOptionsFieldsPickerTreeEditorModel fieldTreeModel, 
                                        bool showSaveAsDefaults ) {

            // Set before InitializeVisually, which reads it to show or hide the save button.
            ShowSaveAsDefaults = showSaveAsDefaults;
			m_GraphOptionsFormModel = graphOptionsFormModel;


			// The models are attached before InitializeVisually, because it reads
			// treeViewElements.TreeModel and fills that model's image index map.
			treeViewScenarios.TreeModel = scenarioTreeModel;		
			treeViewElements.TreeModel = elementTreeModel;
			treeViewFields.TreeModel = fieldTreeModel;

			// The check marks mirror the model's current filter state, so the first click in the
			// toggle handlers flips the correct value.
			menuItemShowInputFields.Checked = fieldTreeModel.GetShowInputFields();
			menuItemShowResultsFields.Checked = fieldTreeModel.GetShowResultsFields();

			InitializeVisually();
			
			InitializeText(); //this is after the tree has been populated to refresh tree text

			InitializeEvents();

			// Reading the property builds a new picker model and stores it in
			// m_QuickAttributeSelectionUserControlModel. This is the instance the filter menu
			// handlers later mark dirty.
			quickAttributeSelectionUserControl.LoadUserControl( QuickAttributeSelectionUserControlModel );
		}

		

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// The event unhooking and the container disposal both run only when disposing is true
			// and components is non-null. The base class disposal runs on every call.
			if( disposing ) {
				if (components != null) {
					DisposeEvents();
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds three image lists: one shared by the field and scenario trees, one for element
		/// types, and one shared by all three toolbars.
		/// </summary>
		protected void InitializeVisually() {
            System.Windows.Forms.ImageList fieldsImageList = new System.Windows.Forms.ImageList();

			// The fields list holds four icons, at positions 0 to 3 in the order they are added
			// here. The same ImageList instance is then assigned to the scenario tree as well.
			fieldsImageList.Images.Add( GraphicResourceManager.Current["new"] as System.Drawing.Icon );
			fieldsImageList.Images.Add( GraphicResourceManager.Current["flextableresultfield"] as System.Drawing.Icon );
			fieldsImageList.Images.Add( GraphicResourceManager.Current["folderclosed"] as System.Drawing.Icon );
		    fieldsImageList.Images.Add(GraphicResourceManager.Current["commonfieldsfolder"] as System.Drawing.Icon); 		

			treeViewFields.TreeViewImageList = fieldsImageList;
			treeViewScenarios.TreeViewImageList = fieldsImageList; //one image list for both scenario picker and fields


            System.Windows.Forms.ImageList elementsImageList = new System.Windows.Forms.ImageList();

			// The element model is tested against two picker types with as-casts. The first branch
			// runs when it is the graph options picker; otherwise the profile attribute picker is
			// used.
			GraphOptionsElementsPickerTreeEditorModel elementTreeModel = treeViewElements.TreeModel as GraphOptionsElementsPickerTreeEditorModel;
			ProfileAttributeOptionsElementsPickerTreeEditorModel profileAttributeElementTreeModel = treeViewElements.TreeModel as ProfileAttributeOptionsElementsPickerTreeEditorModel;

			HmIDCollection domainElementTypeIds = null;

			if( elementTreeModel != null ) {
				domainElementTypeIds = elementTreeModel.GetDomainElementTypes();
			    int index = 0;
			    // Each type id's map entry equals the position of the icon added in the same pass.
			    // For example, three ids give map entries 0, 1 and 2, matching the first, second
			    // and third images.
			    foreach( int domainElementTypeId in domainElementTypeIds ) {
			        elementTreeModel.ElementTypeToImageIndexMap[domainElementTypeId] = index;
			        elementsImageList.Images.Add( GraphicResourceManager.Current[StandardGraphicResourceNames.DomainElementTypeIDToGraphicResourceName( domainElementTypeId )] as System.Drawing.Icon );
			        index++;
			    } 
			} else {
			    domainElementTypeIds = profileAttributeElementTreeModel.GetDomainElementTypes();
			    int index = 0;
			    foreach( int domainElementTypeId in domainElementTypeIds ) {
			        profileAttributeElementTreeModel.ElementTypeToImageIndexMap[domainElementTypeId] = index;

			        // In this branch a type with no registered icon still gets an image. That
			        // keeps one image per type id, so the map indexes stay aligned with image
			        // positions.
			        object icon = GraphicResourceManager.Current[StandardGraphicResourceNames.DomainElementTypeIDToGraphicResourceName( domainElementTypeId )];

			        if( icon != null ) {
			            elementsImageList.Images.Add( icon as System.Drawing.Icon );
                    } else {
			            elementsImageList.Images.Add( GraphicResourceManager.Current["blankicon"] as System.Drawing.Icon ); //for legacy network compatibilty options, we'll add a blank image since blockages and force mains are treated as links in many places
                    }

			        index++;
			    } 
		    }
		
		    treeViewElements.TreeViewImageList = elementsImageList;
			
			// The toolbar icon positions are 0 expand all, 1 collapse all, 2 filter and 3 save
			// options. The ImageIndex assignments below rely on this order.
			ImageList toolImageList = new ImageList();
			toolImageList.Images.Add( GraphicResourceManager.Current["expandall"] as System.Drawing.Icon );
			toolImageList.Images.Add( GraphicResourceManager.Current["collapseall"] as System.Drawing.Icon );
			toolImageList.Images.Add( GraphicResourceManager.Current["filter"] as System.Drawing.Icon );
			toolImageList.Images.Add( GraphicResourceManager.Current["saveoptions"] as System.Drawing.Icon );

			toolBarElements.ImageList = toolImageList;
			toolBarButtonElementsExpandAll.ImageIndex = 0;
			toolBarButtonElementsCollapseAll.ImageIndex = 1;
			
			toolBarFields.ImageList = toolImageList;
			toolBarButtonFieldsExpandAll.ImageIndex = 0;
			toolBarButtonFieldsCollapseAll.ImageIndex = 1;
			toolBarButtonFieldsFilter.ImageIndex = 2;
			toolBarButtonSaveDefaults.ImageIndex = 3; 

			toolBarScenarios.ImageList = toolImageList;
			toolBarButtonScenariosExpandAll.ImageIndex = 0;
			toolBarButtonScenariosCollapseAll.ImageIndex = 1;

			// The separator and the save button are shown or hidden together.
			toolBarButtonSepSave.Visible = ShowSaveAsDefaults;
			toolBarButtonSaveDefaults.Visible = ShowSaveAsDefaults;

			if( !ShowSaveAsDefaults ) {
				// With the save button hidden, the quick picker is moved to a fixed left offset.
				quickAttributeSelectionUserControl.Left = 96;
			}
		}

		/// <summary>
		/// Initialize the text for the form, should only be called once at the end of initialization because the treeview text is displayed graph-model specific data
		/// </summary>
		protected void InitializeText() {
			// All three toolbars share the same text keys for their expand and collapse tooltips.
			toolBarButtonElementsExpandAll.ToolTipText = TextManager.Current["buttonExpandAll"];
			toolBarButtonElementsCollapseAll.ToolTipText = TextManager.Current["buttonCollapseAll"];
			toolBarButtonScenariosExpandAll.ToolTipText = TextManager.Current["buttonExpandAll"];
			toolBarButtonScenariosCollapseAll.ToolTipText = TextManager.Current["buttonCollapseAll"];
			
			toolBarButtonFieldsExpandAll.ToolTipText = TextManager.Current["buttonExpandAll"];
			toolBarButtonFieldsCollapseAll.ToolTipText = TextManager.Current["buttonCollapseAll"];
			toolBarButtonFieldsFilter.ToolTipText = TextManager.Current["buttonFieldsFilter"];
			toolBarButtonSaveDefaults.ToolTipText = TextManager.Current["toolBarButtonSaveDefaults"];

			menuItemResetToFactoryDefaults.Text = TextManager.Current["menuItemResetToFactoryDefaults"];
			menuItemSaveAsDefaults.Text = TextManager.Current["menuItemSaveAsDefaults"];
			
			groupBoxScenarios.Text = TextManager.Current["hdwf.GraphViewerOptionsFormScenarios"];
			groupBoxElements.Text = TextManager.Current["hdwf.GraphViewerOptionsFormElements"];
			groupBoxFields.Text = TextManager.Current["hdwf.GraphViewerOptionsFormFields"];

			menuItemShowInputFields.Text = TextManager.Current["ShowInputFields"];
			menuItemShowResultsFields.Text = TextManager.Current["ShowResultsFields"];
		}

		protected void InitializeEvents() {
			// The menu item Click handlers are already wired in InitializeComponent. Only the
			// picker event and the three toolbar ButtonClick events are subscribed here.
			quickAttributeSelectionUserControl.SelectionEnded += new QuickAttributeSelectionEndedEventHandler(quickAttributeSelectionUserControl_SelectionEnded);
			
			toolBarScenarios.ButtonClick += new ToolBarButtonClickEventHandler(toolBarScenarios_ButtonClick);
			toolBarElements.ButtonClick += new ToolBarButtonClickEventHandler(toolBarElements_ButtonClick);
			toolBarFields.ButtonClick += new ToolBarButtonClickEventHandler(toolBarFields_ButtonClick);
		}

		protected void DisposeEvents() {
			// Removing a newly constructed delegate works because delegates compare equal when
			// they have the same target and method. The subscriptions made in InitializeEvents are
			// therefore the ones removed.
			quickAttributeSelectionUserControl.SelectionEnded -= new QuickAttributeSelectionEndedEventHandler(quickAttributeSelectionUserControl_SelectionEnded);

			toolBarScenarios.ButtonClick -= new ToolBarButtonClickEventHandler(toolBarScenarios_ButtonClick);
			toolBarElements.ButtonClick -= new ToolBarButtonClickEventHandler(toolBarElements_ButtonClick);
			toolBarFields.ButtonClick -= new ToolBarButtonClickEventHandler(toolBarFields_ButtonClick);
		}


		#endregion  Dispose

        #region Windows Forms Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphViewerOptionsControl));
            this.panelOuter = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.groupBoxFields = new System.Windows.Forms.GroupBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.quickAttributeSelectionUserControl = new Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl();
            this.treeViewFields = new Syrofen.Framework.Windows.Forms.Components.TreeViewControl();
            this.toolBarFields = new System.Windows.Forms.ToolBar();
            this.toolBarButtonSaveDefaults = new System.Windows.Forms.ToolBarButton();
            this.contextMenuSaveAsDefaults = new System.Windows.Forms.ContextMenu();
            this.menuItemSaveAsDefaults = new System.Windows.Forms.MenuItem();
            this.menuItemResetToFactoryDefaults = new System.Windows.Forms.MenuItem();
            this.toolBarButtonSepSave = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonFieldsExpandAll = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonFieldsCollapseAll = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonFieldsSeperator = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonFieldsFilter = new System.Windows.Forms.ToolBarButton();
            this.contextMenuFieldFilters = new System.Windows.Forms.ContextMenu();
            this.menuItemShowInputFields = new System.Windows.Forms.MenuItem();
            this.menuItemShowResultsFields = new System.Windows.Forms.MenuItem();
            this.splitterRight = new System.Windows.Forms.Splitter();
            this.panelMiddle = new System.Windows.Forms.Panel();
            this.groupBoxElements = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.toolBarElements = new System.Windows.Forms.ToolBar();
            this.toolBarButtonElementsExpandAll = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonElementsCollapseAll = new System.Windows.Forms.ToolBarButton();
            this.treeViewElements = new Syrofen.Framework.Windows.Forms.Components.TreeViewControl();
            this.splitterLeft = new System.Windows.Forms.Splitter();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.groupBoxScenarios = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolBarScenarios = new System.Windows.Forms.ToolBar();
            this.toolBarButtonScenariosExpandAll = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonScenariosCollapseAll = new System.Windows.Forms.ToolBarButton();
            this.treeViewScenarios = new Syrofen.Framework.Windows.Forms.Components.TreeViewControl();
            this.panelOuter.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.groupBoxFields.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panelMiddle.SuspendLayout();
            this.groupBoxElements.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.groupBoxScenarios.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelOuter
            // 
            this.panelOuter.Controls.Add(this.panelRight);
            this.panelOuter.Controls.Add(this.splitterRight);
            this.panelOuter.Controls.Add(this.panelMiddle);
            this.panelOuter.Controls.Add(this.splitterLeft);
            this.panelOuter.Controls.Add(this.panelLeft);
            resources.ApplyResources(this.panelOuter, "panelOuter");
            this.panelOuter.Name = "panelOuter";
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.groupBoxFields);
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Name = "panelRight";
            // 
            // groupBoxFields
            // 
            resources.ApplyResources(this.groupBoxFields, "groupBoxFields");
            this.groupBoxFields.Controls.Add(this.panel3);
            this.groupBoxFields.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxFields.Name = "groupBoxFields";
            this.groupBoxFields.TabStop = false;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.quickAttributeSelectionUserControl);
            this.panel3.Controls.Add(this.treeViewFields);
            this.panel3.Controls.Add(this.toolBarFields);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // quickAttributeSelectionUserControl
            // 
            this.quickAttributeSelectionUserControl.FilterFieldsByActiveSolver = false;
            this.quickAttributeSelectionUserControl.SyrofenContainerControlModel = null;
            resources.ApplyResources(this.quickAttributeSelectionUserControl, "quickAttributeSelectionUserControl");
            this.quickAttributeSelectionUserControl.Name = "quickAttributeSelectionUserControl";
            this.quickAttributeSelectionUserControl.QuickAttributeButtonText = ">";
            // 
            // treeViewFields
            // 
            resources.ApplyResources(this.treeViewFields, "treeViewFields");
            this.treeViewFields.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewFields.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
            this.treeViewFields.EditAfterAdd = true;
            this.treeViewFields.Name = "treeViewFields";
            this.treeViewFields.ReflectChildOrder = false;
            this.treeViewFields.TreeModel = null;
            this.treeViewFields.TreeViewImageList = null;
            // 
            // toolBarFields
            // 
            resources.ApplyResources(this.toolBarFields, "toolBarFields");
            this.toolBarFields.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonSaveDefaults,
            this.toolBarButtonSepSave,
            this.toolBarButtonFieldsExpandAll,
            this.toolBarButtonFieldsCollapseAll,
            this.toolBarButtonFieldsSeperator,
            this.toolBarButtonFieldsFilter});
            this.toolBarFields.Divider = false;
            this.toolBarFields.Name = "toolBarFields";
            // 
            // toolBarButtonSaveDefaults
            // 
            this.toolBarButtonSaveDefaults.DropDownMenu = this.contextMenuSaveAsDefaults;
            this.toolBarButtonSaveDefaults.Name = "toolBarButtonSaveDefaults";
            this.toolBarButtonSaveDefaults.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.toolBarButtonSaveDefaults.Tag = "SaveDefaults";
            // 
            // contextMenuSaveAsDefaults
            // 
            this.contextMenuSaveAsDefaults.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemSaveAsDefaults,
            this.menuItemResetToFactoryDefaults});
            // 
            // menuItemSaveAsDefaults
            // 
            this.menuItemSaveAsDefaults.Index = 0;
            resources.ApplyResources(this.menuItemSaveAsDefaults, "menuItemSaveAsDefaults");
            this.menuItemSaveAsDefaults.Click += new System.EventHandler(this.menuItemSaveAsDefaults_Click);
            // 
            // menuItemResetToFactoryDefaults
            // 
            this.menuItemResetToFactoryDefaults.Index = 1;
            resources.ApplyResources(this.menuItemResetToFactoryDefaults, "menuItemResetToFactoryDefaults");
            this.menuItemResetToFactoryDefaults.Click += new System.EventHandler(this.menuItemResetToFactoryDefaults_Click);
            // 
            // toolBarButtonSepSave
            // 
            this.toolBarButtonSepSave.Name = "toolBarButtonSepSave";
            this.toolBarButtonSepSave.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonFieldsExpandAll
            // 
            this.toolBarButtonFieldsExpandAll.Name = "toolBarButtonFieldsExpandAll";
            this.toolBarButtonFieldsExpandAll.Tag = "ExpandAll";
            // 
            // toolBarButtonFieldsCollapseAll
            // 
            this.toolBarButtonFieldsCollapseAll.Name = "toolBarButtonFieldsCollapseAll";
            this.toolBarButtonFieldsCollapseAll.Tag = "CollapseAll";
            // 
            // toolBarButtonFieldsSeperator
            // 
            this.toolBarButtonFieldsSeperator.Name = "toolBarButtonFieldsSeperator";
            this.toolBarButtonFieldsSeperator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonFieldsFilter
            // 
            this.toolBarButtonFieldsFilter.DropDownMenu = this.contextMenuFieldFilters;
            this.toolBarButtonFieldsFilter.Name = "toolBarButtonFieldsFilter";
            this.toolBarButtonFieldsFilter.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.toolBarButtonFieldsFilter.Tag = "FieldsFilter";
            // 
            // contextMenuFieldFilters
            // 
            this.contextMenuFieldFilters.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemShowInputFields,
            this.menuItemShowResultsFields});
            // 
            // menuItemShowInputFields
            // 
            this.menuItemShowInputFields.Index = 0;
            resources.ApplyResources(this.menuItemShowInputFields, "menuItemShowInputFields");
            this.menuItemShowInputFields.Click += new System.EventHandler(this.menuItemShowInputFields_Click);
            // 
            // menuItemShowResultsFields
            // 
            this.menuItemShowResultsFields.Index = 1;
            resources.ApplyResources(this.menuItemShowResultsFields, "menuItemShowResultsFields");
            this.menuItemShowResultsFields.Click += new System.EventHandler(this.menuItemShowResultsFields_Click);
            // 
            // splitterRight
            // 
            resources.ApplyResources(this.splitterRight, "splitterRight");
            this.splitterRight.Name = "splitterRight";
            this.splitterRight.TabStop = false;
            // 
            // panelMiddle
            // 
            this.panelMiddle.Controls.Add(this.groupBoxElements);
            resources.ApplyResources(this.panelMiddle, "panelMiddle");
            this.panelMiddle.Name = "panelMiddle";
            // 
            // groupBoxElements
            // 
            resources.ApplyResources(this.groupBoxElements, "groupBoxElements");
            this.groupBoxElements.Controls.Add(this.panel2);
            this.groupBoxElements.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxElements.Name = "groupBoxElements";
            this.groupBoxElements.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.toolBarElements);
            this.panel2.Controls.Add(this.treeViewElements);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // toolBarElements
            // 
            resources.ApplyResources(this.toolBarElements, "toolBarElements");
            this.toolBarElements.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonElementsExpandAll,
            this.toolBarButtonElementsCollapseAll});
            this.toolBarElements.Divider = false;
            this.toolBarElements.Name = "toolBarElements";
            // 
            // toolBarButtonElementsExpandAll
            // 
            this.toolBarButtonElementsExpandAll.Name = "toolBarButtonElementsExpandAll";
            this.toolBarButtonElementsExpandAll.Tag = "ExpandAll";
            // 
            // toolBarButtonElementsCollapseAll
            // 
            this.toolBarButtonElementsCollapseAll.Name = "toolBarButtonElementsCollapseAll";
            this.toolBarButtonElementsCollapseAll.Tag = "CollapseAll";
            // 
            // treeViewElements
            // 
            resources.ApplyResources(this.treeViewElements, "treeViewElements");
            this.treeViewElements.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewElements.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
            this.treeViewElements.EditAfterAdd = true;
            this.treeViewElements.Name = "treeViewElements";
            this.treeViewElements.ReflectChildOrder = false;
            this.treeViewElements.TreeModel = null;
            this.treeViewElements.TreeViewImageList = null;
            // 
            // splitterLeft
            // 
            resources.ApplyResources(this.splitterLeft, "splitterLeft");
            this.splitterLeft.Name = "splitterLeft";
            this.splitterLeft.TabStop = false;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.groupBoxScenarios);
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Name = "panelLeft";
            // 
            // groupBoxScenarios
            // 
            resources.ApplyResources(this.groupBoxScenarios, "groupBoxScenarios");
            this.groupBoxScenarios.Controls.Add(this.panel1);
            this.groupBoxScenarios.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxScenarios.Name = "groupBoxScenarios";
            this.groupBoxScenarios.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.toolBarScenarios);
            this.panel1.Controls.Add(this.treeViewScenarios);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // toolBarScenarios
            // 
            resources.ApplyResources(this.toolBarScenarios, "toolBarScenarios");
            this.toolBarScenarios.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonScenariosExpandAll,
            this.toolBarButtonScenariosCollapseAll});
            this.toolBarScenarios.Divider = false;
            this.toolBarScenarios.Name = "toolBarScenarios";
            // 
            // toolBarButtonScenariosExpandAll
            // 
            this.toolBarButtonScenariosExpandAll.Name = "toolBarButtonScenariosExpandAll";
            this.toolBarButtonScenariosExpandAll.Tag = "ExpandAll";
            // 
            // toolBarButtonScenariosCollapseAll
            // 
            this.toolBarButtonScenariosCollapseAll.Name = "toolBarButtonScenariosCollapseAll";
            this.toolBarButtonScenariosCollapseAll.Tag = "CollapseAll";
            // 
            // treeViewScenarios
            // 
            resources.ApplyResources(this.treeViewScenarios, "treeViewScenarios");
            this.treeViewScenarios.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewScenarios.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
            this.treeViewScenarios.EditAfterAdd = true;
            this.treeViewScenarios.Name = "treeViewScenarios";
            this.treeViewScenarios.ReflectChildOrder = false;
            this.treeViewScenarios.TreeModel = null;
            this.treeViewScenarios.TreeViewImageList = null;
            // 
            // GraphViewerOptionsControl
            // 
            this.Controls.Add(this.panelOuter);
            this.Name = "GraphViewerOptionsControl";
            resources.ApplyResources(this, "$this");
            this.panelOuter.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.groupBoxFields.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panelMiddle.ResumeLayout(false);
            this.groupBoxElements.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panelLeft.ResumeLayout(false);
            this.groupBoxScenarios.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
		
		#region Properties
		/// <summary>
		/// Every read builds a new model and overwrites m_QuickAttributeSelectionUserControlModel.
		/// The new model takes the form model's AppModel and the field tree's current field
		/// collection, with numerics always added. It requires Initialize to have set the form
		/// model, and the field tree model must be a GraphOptionsFieldsPickerTreeEditorModel.
		/// </summary>
		private QuickAttributeSelectionUserControlModel QuickAttributeSelectionUserControlModel {
			get {
				m_QuickAttributeSelectionUserControlModel = new QuickAttributeSelectionUserControlModel( 
					GraphOptionsFormModel.AppModel,
					((GraphOptionsFieldsPickerTreeEditorModel)treeViewFields.TreeModel).GetFieldCollection(),
					true //always add numerics
					);
				
				return m_QuickAttributeSelectionUserControlModel;
			}
		}

		private Syrofen.Framework.Application.GraphOptionsFormModel GraphOptionsFormModel {
			get { return m_GraphOptionsFormModel; }
		}

		/// <summary>
		/// Auto-property set only by Initialize. It decides whether the save defaults controls are
		/// visible.
		/// </summary>
		private bool ShowSaveAsDefaults {
			get;
			set;
		}

		#endregion	Properties

		#region Event Handlers
		/// <summary>
		/// Looks for the picked field two levels under the first root: first the folders, then the
		/// fields in each folder. The first node whose field Label equals the picked field's Label
		/// is selected and checked, and the search stops. The tree must have at least one root
		/// node, and every node at field level must carry an IField identifier.
		/// </summary>
		private void quickAttributeSelectionUserControl_SelectionEnded(object sender, QuickAttributeSelectionEventArgs e) {
			
			ITreeNodeModel[] rootNodeModelArray = treeViewFields.TreeModel.GetRootTreeNodeModels();
			ITreeNodeModel rootNodeModel = rootNodeModelArray[0];
			
			ITreeNodeModel[] folderNodeModelArray = treeViewFields.TreeModel.GetChildTreeNodeModels( rootNodeModel );
			for( int i = 0; i < folderNodeModelArray.Length; i++ ) {
				ITreeNodeModel[] fieldNodeModelArray = treeViewFields.TreeModel.GetChildTreeNodeModels( folderNodeModelArray[i] );

				for( int j = 0; j < fieldNodeModelArray.Length; j++ ) {
					if( ((IField)fieldNodeModelArray[j].Identifier).Label == e.Field.Label ) {
						treeViewFields.TreeModel.SelectedNodeModel = fieldNodeModelArray[j];
						((GraphOptionsFieldsPickerTreeEditorModel)treeViewFields.TreeModel).SetChecked( fieldNodeModelArray[j], true );
						return;
					}
				}
			}

			// When no label matches, the selection and the check states are left unchanged.
			return;
		}

		/// <summary>
		/// Each case holds the button pushed while the tree model expands or collapses, then
		/// releases it. A Tag that matches no case, including a null Tag, does nothing. The
		/// scenario model must be castable to ScenarioTreeEditorModel.
		/// </summary>
		private void toolBarScenarios_ButtonClick(object sender, ToolBarButtonClickEventArgs e) {
			string	o = e.Button.Tag as string;
			switch( o ) {
				case "ExpandAll":
					e.Button.Pushed = true;
					((ScenarioTreeEditorModel)treeViewScenarios.TreeModel).ExpandAll();
					e.Button.Pushed = false;
					break;
				case "CollapseAll":
					e.Button.Pushed = true;
					((ScenarioTreeEditorModel)treeViewScenarios.TreeModel).CollapseAll();
					e.Button.Pushed = false;
					break;
			}
		}

		/// <summary>
		/// Same pattern as the scenario toolbar, with the element model cast to
		/// GraphOptionsTreeEditorModelBase.
		/// </summary>
		private void toolBarElements_ButtonClick(object sender, ToolBarButtonClickEventArgs e) {
			string o = e.Button.Tag as string;
			switch( o ) {
				case "ExpandAll":
					e.Button.Pushed = true;
					((GraphOptionsTreeEditorModelBase)treeViewElements.TreeModel).ExpandAll();
					e.Button.Pushed = false;
					break;
				case "CollapseAll":
					e.Button.Pushed = true;
					((GraphOptionsTreeEditorModelBase)treeViewElements.TreeModel).CollapseAll();
					e.Button.Pushed = false;
					break;
			}
		}
		
		/// <summary>
		/// Handles four Tags on the field toolbar. Expand and collapse go to the field tree model;
		/// the filter and save buttons open their drop-down menus.
		/// </summary>
		private void toolBarFields_ButtonClick(object sender, ToolBarButtonClickEventArgs e) {
			string o = e.Button.Tag as string;
			switch( o ) {
				case "ExpandAll":
					e.Button.Pushed = true;
					((GraphOptionsFieldsPickerTreeEditorModel)treeViewFields.TreeModel).ExpandAll();
					e.Button.Pushed = false;
					break;
				case "CollapseAll":
					e.Button.Pushed = true;
					((GraphOptionsFieldsPickerTreeEditorModel)treeViewFields.TreeModel).CollapseAll();
					e.Button.Pushed = false;
					break;
				case "FieldsFilter":
					e.Button.Pushed = true;

					// The menu point adds the offsets of panelRight, panel3 and the button's
					// rectangle, and the Y value also adds the button height so the menu opens
					// below the button. For example, X offsets of 400, 8 and 60 give menuX 468.
					int menuX = panelRight.Location.X + panel3.Location.X + toolBarButtonFieldsFilter.Rectangle.Location.X;
					int menuY = panelRight.Location.Y + panel3.Location.Y + toolBarButtonFieldsFilter.Rectangle.Location.Y + toolBarButtonFieldsFilter.Rectangle.Size.Height;
					System.Drawing.Point menuPoint = new System.Drawing.Point( menuX, menuY );

					e.Button.DropDownMenu.GetContextMenu().Show( this, menuPoint );
					e.Button.Pushed = false;
					break;
				case "SaveDefaults":
					e.Button.Pushed = true;

					// menuX, menuY and menuPoint are declared in the FieldsFilter case. The
					// sections of a C# switch share one scope, so they are only reassigned here.
					menuX = panelRight.Location.X + panel3.Location.X + toolBarButtonSaveDefaults.Rectangle.Location.X;
					menuY = panelRight.Location.Y + panel3.Location.Y + toolBarButtonSaveDefaults.Rectangle.Location.Y + toolBarButtonSaveDefaults.Rectangle.Size.Height;
					menuPoint = new System.Drawing.Point( menuX, menuY );

					e.Button.DropDownMenu.GetContextMenu().Show( this, menuPoint );
					e.Button.Pushed = false;
					break;
			}
		}

		/// <summary>
		/// The check mark flips first, and the new value is passed to the field tree model. The
		/// quick picker model is then marked dirty and given the updated field collection, so the
		/// field list it offers follows the filter.
		/// </summary>
		private void menuItemShowInputFields_Click(object sender, EventArgs e) {
			menuItemShowInputFields.Checked = !menuItemShowInputFields.Checked;
			((GraphOptionsFieldsPickerTreeEditorModel)treeViewFields.TreeModel).ShowInputFields( menuItemShowInputFields.Checked );
            m_QuickAttributeSelectionUserControlModel.IsDirty = true;
            m_QuickAttributeSelectionUserControlModel.CachedFieldCollection = ((GraphOptionsFieldsPickerTreeEditorModel)treeViewFields.TreeModel).GetFieldCollection();            
		}

		/// <summary>
		/// Same sequence as the input fields toggle, applied to result fields.
		/// </summary>
		private void menuItemShowResultsFields_Click(object sender, EventArgs e) {
			menuItemShowResultsFields.Checked = !menuItemShowResultsFields.Checked;
			((GraphOptionsFieldsPickerTreeEditorModel)treeViewFields.TreeModel).ShowResultsFields( menuItemShowResultsFields.Checked );
            m_QuickAttributeSelectionUserControlModel.IsDirty = true;
            m_QuickAttributeSelectionUserControlModel.CachedFieldCollection = ((GraphOptionsFieldsPickerTreeEditorModel)treeViewFields.TreeModel).GetFieldCollection();                        
		}

		/// <summary>
		/// The field tree's defaults are saved first, then the form model saves the graph defaults.
		/// </summary>
		private void menuItemSaveAsDefaults_Click(object sender, EventArgs e) {
			((GraphOptionsFieldsPickerTreeEditorModel)treeViewFields.TreeModel).SaveDefaults();
			
			GraphOptionsFormModel.SaveGraphDefaults();
		}

		/// <summary>
		/// Passes the reset on to the form model only.
		/// </summary>
		private void menuItemResetToFactoryDefaults_Click(object sender, EventArgs e) {
			GraphOptionsFormModel.ResetGraphDefaults();
		}
		#endregion		#region properties
	}
}
