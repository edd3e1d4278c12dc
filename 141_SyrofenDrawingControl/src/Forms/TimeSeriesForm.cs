/*
 * Lets the user edit time series picked from a tree. The right-hand panel binds start date/time,
 * data storage unit, associated domain element, notes and a grid of data rows to the editor model
 * of the selected node. On each selection change the previous entry's model may be committed, and
 * `InitializeOn` then rebinds every field. `m_TimeSeriesTreeNodeIsSelected` is the shared state
 * that enables or disables the toolbar buttons and the extra edit button. The associated element
 * can be chosen in a search dialog or by picking in the drawing, which hides this form and locks
 * its model until the pick ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain.ModelingObjects;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Mapping.Forms;

using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.EditorModel.Support;

using Syrofen.Mapping.Support;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Forms
{
	public class TimeSeriesForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
	{
		#region Fields

		/// <summary>
		/// Pixels added to the width of an input box. `InitializeBindings` widens the associated
		/// element box once; `InitializeOn` widens the start date/time box on every call.
		/// </summary>
		private const int EXTRABUTTONWIDTH = 50;

		private Syrofen.Drawing.Control.Components.TimeSeriesTreeControl timeSeriesTreeControl;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcStartDateTime;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcAssociatedDomainElementId;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDataStorageUnit;
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlTimeSeriesData;
		private System.Windows.Forms.ToolBar toolBarCollection;
		private System.Windows.Forms.ToolBarButton toolBarButtonNew;
		private System.Windows.Forms.ToolBarButton toolBarButtonRemove;
		private System.Windows.Forms.ToolBarButton toolBarButtonGraph;
		private System.Windows.Forms.Panel panelRight;
		private System.Windows.Forms.Panel panelMain;
		private System.Windows.Forms.Splitter splitterVertical;
		private System.Windows.Forms.Panel panelTopRight;
		private System.Windows.Forms.Panel panelBottomRight;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPageMain;
		private System.Windows.Forms.TabPage tabPageNotes;
		private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl notesFieldDefinitionControl;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonClose;

		/// <summary>
		/// Editor model saved when a drawing pick starts; `DomainElementID_SelectionEnded` writes
		/// the picked id through it and then sets it back to null.
		/// </summary>
		private TimeSeriesEditorModel m_editorModelTimeSeries;
		/// <summary>
		/// Identifier of the node whose element is being picked. It is held between the button
		/// click and `SelectionEnded`, then reset to -1.
		/// </summary>
		private int m_intTimeSeriesID;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Keyed by root node identifier; a key is present once editor model handlers were attached
		/// for that root, so they are not attached twice.
		/// </summary>
		private System.Collections.IDictionary m_eventMap = new System.Collections.Hashtable();
		/// <summary>
		/// True when the selected node's identifier is above zero. It gates New, Remove, Graph and
		/// the associated element's extra edit button.
		/// </summary>
		private bool m_TimeSeriesTreeNodeIsSelected = false;

		#endregion

		#region Public methods
		
		/// <summary>
		/// The form model passed here is read back through the `TimeSeriesFormModel` property,
		/// which casts `FormModel`.
		/// </summary>
		public TimeSeriesForm( TimeSeriesFormModel formModel ) : base( formModel )
		{
			InitializeComponent();
		}
		
		#endregion
		
		#region Private methods

        /// <summary>
        /// Only the `components` container is disposed here; the base class handles the rest when
        /// `base.Dispose` runs.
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

		/// <summary>
		/// Sizes and positions come from the resource file through `ApplyResources`. The button
		/// `Tag` strings "New", "Delete" and "Graph" are the values `toolBarCollection_ButtonClick`
		/// switches on.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeSeriesForm));
            this.panelRight = new System.Windows.Forms.Panel();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageMain = new System.Windows.Forms.TabPage();
            this.panelBottomRight = new System.Windows.Forms.Panel();
            this.collectionFieldDefinitionControlTimeSeriesData = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolBarCollection = new System.Windows.Forms.ToolBar();
            this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonRemove = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonGraph = new System.Windows.Forms.ToolBarButton();
            this.panelTopRight = new System.Windows.Forms.Panel();
            this.fdcDataStorageUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcAssociatedDomainElementId = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcStartDateTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageNotes = new System.Windows.Forms.TabPage();
            this.notesFieldDefinitionControl = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
            this.panelMain = new System.Windows.Forms.Panel();
            this.splitterVertical = new System.Windows.Forms.Splitter();
            this.timeSeriesTreeControl = new Syrofen.Drawing.Control.Components.TimeSeriesTreeControl();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.panelRight.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageMain.SuspendLayout();
            this.panelBottomRight.SuspendLayout();
            this.panelTopRight.SuspendLayout();
            this.tabPageNotes.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.tabControl);
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Name = "panelRight";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelRight, ((bool)(resources.GetObject("panelRight.ShowHelp"))));
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageMain);
            this.tabControl.Controls.Add(this.tabPageNotes);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControl, ((bool)(resources.GetObject("tabControl.ShowHelp"))));
            // 
            // tabPageMain
            // 
            this.tabPageMain.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageMain.Controls.Add(this.panelBottomRight);
            this.tabPageMain.Controls.Add(this.panelTopRight);
            resources.ApplyResources(this.tabPageMain, "tabPageMain");
            this.tabPageMain.Name = "tabPageMain";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageMain, ((bool)(resources.GetObject("tabPageMain.ShowHelp"))));
            // 
            // panelBottomRight
            // 
            this.panelBottomRight.Controls.Add(this.collectionFieldDefinitionControlTimeSeriesData);
            this.panelBottomRight.Controls.Add(this.toolBarCollection);
            resources.ApplyResources(this.panelBottomRight, "panelBottomRight");
            this.panelBottomRight.Name = "panelBottomRight";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelBottomRight, ((bool)(resources.GetObject("panelBottomRight.ShowHelp"))));
            // 
            // collectionFieldDefinitionControlTimeSeriesData
            // 
            this.collectionFieldDefinitionControlTimeSeriesData.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.collectionFieldDefinitionControlTimeSeriesData, "collectionFieldDefinitionControlTimeSeriesData");
            this.collectionFieldDefinitionControlTimeSeriesData.Name = "collectionFieldDefinitionControlTimeSeriesData";
            this.collectionFieldDefinitionControlTimeSeriesData.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlTimeSeriesData, ((bool)(resources.GetObject("collectionFieldDefinitionControlTimeSeriesData.ShowHelp"))));
            this.collectionFieldDefinitionControlTimeSeriesData.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.collectionFieldDefinitionControlTimeSeriesData_PositionChanged);
            // 
            // toolBarCollection
            // 
            resources.ApplyResources(this.toolBarCollection, "toolBarCollection");
            this.toolBarCollection.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonNew,
            this.toolBarButtonRemove,
            this.toolBarButtonGraph});
            this.toolBarCollection.Name = "toolBarCollection";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarCollection, ((bool)(resources.GetObject("toolBarCollection.ShowHelp"))));
            this.toolBarCollection.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarCollection_ButtonClick);
            // 
            // toolBarButtonNew
            // 
            this.toolBarButtonNew.Name = "toolBarButtonNew";
            this.toolBarButtonNew.Tag = "New";
            // 
            // toolBarButtonRemove
            // 
            this.toolBarButtonRemove.Name = "toolBarButtonRemove";
            this.toolBarButtonRemove.Tag = "Delete";
            // 
            // toolBarButtonGraph
            // 
            this.toolBarButtonGraph.Name = "toolBarButtonGraph";
            this.toolBarButtonGraph.Tag = "Graph";
            // 
            // panelTopRight
            // 
            this.panelTopRight.Controls.Add(this.fdcDataStorageUnit);
            this.panelTopRight.Controls.Add(this.fdcAssociatedDomainElementId);
            this.panelTopRight.Controls.Add(this.fdcStartDateTime);
            resources.ApplyResources(this.panelTopRight, "panelTopRight");
            this.panelTopRight.Name = "panelTopRight";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopRight, ((bool)(resources.GetObject("panelTopRight.ShowHelp"))));
            // 
            // fdcDataStorageUnit
            // 
            this.fdcDataStorageUnit.BackColor = System.Drawing.SystemColors.Control;
            this.fdcDataStorageUnit.FieldDefinition = null;
            this.fdcDataStorageUnit.FieldDefinitionName = null;
            this.fdcDataStorageUnit.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcDataStorageUnit, "fdcDataStorageUnit");
            this.fdcDataStorageUnit.Name = "fdcDataStorageUnit";
            this.fdcDataStorageUnit.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDataStorageUnit, ((bool)(resources.GetObject("fdcDataStorageUnit.ShowHelp"))));
            this.fdcDataStorageUnit.StandardCheckBox = false;
            this.fdcDataStorageUnit.SupportsTooltips = false;
            this.fdcDataStorageUnit.TooltipAutoPopDelay = 0;
            this.fdcDataStorageUnit.UnitsContextMenu = false;
            this.fdcDataStorageUnit.UseDropdownButton = false;
            this.fdcDataStorageUnit.UseExtraEditButton2 = false;
            // 
            // fdcAssociatedDomainElementId
            // 
            this.fdcAssociatedDomainElementId.BackColor = System.Drawing.SystemColors.Control;
            this.fdcAssociatedDomainElementId.FieldDefinition = null;
            this.fdcAssociatedDomainElementId.FieldDefinitionName = null;
            this.fdcAssociatedDomainElementId.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcAssociatedDomainElementId, "fdcAssociatedDomainElementId");
            this.fdcAssociatedDomainElementId.Name = "fdcAssociatedDomainElementId";
            this.fdcAssociatedDomainElementId.OverrideExtraEditButton = true;
            this.fdcAssociatedDomainElementId.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcAssociatedDomainElementId, ((bool)(resources.GetObject("fdcAssociatedDomainElementId.ShowHelp"))));
            this.fdcAssociatedDomainElementId.StandardCheckBox = false;
            this.fdcAssociatedDomainElementId.SupportsTooltips = false;
            this.fdcAssociatedDomainElementId.TooltipAutoPopDelay = 0;
            this.fdcAssociatedDomainElementId.UnitsContextMenu = false;
            this.fdcAssociatedDomainElementId.UseDropdownButton = false;
            this.fdcAssociatedDomainElementId.UseExtraEditButton2 = false;
            this.fdcAssociatedDomainElementId.ExtraEditCommandExecuted += new System.EventHandler(this.fdcAssociatedDomainElementId_ExtraEditCommandExecuted);
            // 
            // fdcStartDateTime
            // 
            this.fdcStartDateTime.BackColor = System.Drawing.SystemColors.Control;
            this.fdcStartDateTime.FieldDefinition = null;
            this.fdcStartDateTime.FieldDefinitionName = null;
            this.fdcStartDateTime.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcStartDateTime, "fdcStartDateTime");
            this.fdcStartDateTime.Name = "fdcStartDateTime";
            this.fdcStartDateTime.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcStartDateTime, ((bool)(resources.GetObject("fdcStartDateTime.ShowHelp"))));
            this.fdcStartDateTime.StandardCheckBox = false;
            this.fdcStartDateTime.SupportsTooltips = false;
            this.fdcStartDateTime.TooltipAutoPopDelay = 0;
            this.fdcStartDateTime.UnitsContextMenu = false;
            this.fdcStartDateTime.UseDropdownButton = false;
            this.fdcStartDateTime.UseExtraEditButton2 = false;
            // 
            // tabPageNotes
            // 
            this.tabPageNotes.Controls.Add(this.notesFieldDefinitionControl);
            resources.ApplyResources(this.tabPageNotes, "tabPageNotes");
            this.tabPageNotes.Name = "tabPageNotes";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageNotes, ((bool)(resources.GetObject("tabPageNotes.ShowHelp"))));
            this.tabPageNotes.UseVisualStyleBackColor = true;
            // 
            // notesFieldDefinitionControl
            // 
            resources.ApplyResources(this.notesFieldDefinitionControl, "notesFieldDefinitionControl");
            this.notesFieldDefinitionControl.FieldDefinition = null;
            this.notesFieldDefinitionControl.Name = "notesFieldDefinitionControl";
            this.notesFieldDefinitionControl.NotesLabel = "<label>";
            this.helpProviderSyrofenForm.SetShowHelp(this.notesFieldDefinitionControl, ((bool)(resources.GetObject("notesFieldDefinitionControl.ShowHelp"))));
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.panelRight);
            this.panelMain.Controls.Add(this.splitterVertical);
            this.panelMain.Controls.Add(this.timeSeriesTreeControl);
            this.panelMain.Name = "panelMain";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelMain, ((bool)(resources.GetObject("panelMain.ShowHelp"))));
            // 
            // splitterVertical
            // 
            resources.ApplyResources(this.splitterVertical, "splitterVertical");
            this.splitterVertical.Name = "splitterVertical";
            this.helpProviderSyrofenForm.SetShowHelp(this.splitterVertical, ((bool)(resources.GetObject("splitterVertical.ShowHelp"))));
            this.splitterVertical.TabStop = false;
            // 
            // timeSeriesTreeControl
            // 
            resources.ApplyResources(this.timeSeriesTreeControl, "timeSeriesTreeControl");
            this.timeSeriesTreeControl.SyrofenContainerControlModel = null;
            this.timeSeriesTreeControl.Name = "timeSeriesTreeControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.timeSeriesTreeControl, ((bool)(resources.GetObject("timeSeriesTreeControl.ShowHelp"))));
            this.timeSeriesTreeControl.TreeNodeMenuRequested += new Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuRequestedHandler(this.timeSeriesTreeControl_TreeNodeMenuRequested);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Name = "buttonClose";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // TimeSeriesForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.panelMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TimeSeriesForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.panelRight.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPageMain.ResumeLayout(false);
            this.panelBottomRight.ResumeLayout(false);
            this.panelBottomRight.PerformLayout();
            this.panelTopRight.ResumeLayout(false);
            this.tabPageNotes.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);

		}

        /// <summary>
        /// `SelectDefaultNode` runs after the selection handler is attached, so any selection
        /// change it raises reaches `HandleTreeNodeSelectionChanged` and binds the fields.
        /// </summary>
        protected override void InitializeEvents()
        {
            timeSeriesTreeControl.TreeNodeSelectionChanged += HandleTreeNodeSelectionChanged;
            timeSeriesTreeControl.ReportClicked += HandleReportClicked;
            timeSeriesTreeControl.SelectDefaultNode();
            fdcAssociatedDomainElementId.ExtraEditButton.Click += new EventHandler( fdcAssociatedDomainElementId_ExtraEditButtonClicked );
        }

        protected override void DisposeEvents()
        {
            timeSeriesTreeControl.TreeNodeSelectionChanged -= HandleTreeNodeSelectionChanged;
            timeSeriesTreeControl.ReportClicked -= HandleReportClicked;
            // Removing a newly built delegate still works, because delegate equality compares the
            // target object and the method.
            fdcAssociatedDomainElementId.ExtraEditButton.Click -= new EventHandler( fdcAssociatedDomainElementId_ExtraEditButtonClicked );
        }

        /// <summary>
        /// Refreshes each bound control and then sets the buttons. Example: a selected node with
        /// zero rows enables New but disables Remove and Graph. With no selected node, all three
        /// are disabled.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            fdcStartDateTime.RefreshControls();
            fdcDataStorageUnit.RefreshControls();
            fdcAssociatedDomainElementId.RefreshControls();
            fdcAssociatedDomainElementId.ExtraEditButton.Enabled = m_TimeSeriesTreeNodeIsSelected;

            collectionFieldDefinitionControlTimeSeriesData.RefeshControls();
            collectionFieldDefinitionControlTimeSeriesData.ForceRefreshBindings();
            notesFieldDefinitionControl.RefreshControls();

            toolBarButtonNew.Enabled = m_TimeSeriesTreeNodeIsSelected;
            // `CollectionTableModel` is read here without a null check.
            bool enabled = m_TimeSeriesTreeNodeIsSelected && collectionFieldDefinitionControlTimeSeriesData.CollectionTableModel.Count > 0;
            toolBarButtonRemove.Enabled = enabled;
            toolBarButtonGraph.Enabled = enabled;
            
        }

        protected override void InitializeText()
        {
            //
            // Initialize text.
            //
            Text = TextManager.Current[ "TimeSeriesFormTitle" ];

            toolBarButtonNew.ToolTipText = TextManager.Current[ "new" ];
            toolBarButtonRemove.ToolTipText = TextManager.Current[ "delete" ];
            toolBarButtonGraph.ToolTipText = TextManager.Current[ "graph" ];
            buttonHelp.Text = TextManager.Current[ "buttonHelp" ];
            buttonClose.Text = TextManager.Current[ "buttonClose" ];    

            base.InitializeText();
        }

        /// <summary>
        /// The images are added in the order new, delete, graph. That order must match the image
        /// indexes 0, 1 and 2 assigned below.
        /// </summary>
        protected override void InitializeVisually()
        {
            //
            // Initialize images.
            //
            System.Windows.Forms.ImageList imageList = new ImageList();
            imageList.Images.Add((Icon)GraphicResourceManager.Current["new"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["graph"]);
            toolBarCollection.ImageList = imageList;

            toolBarButtonNew.ImageIndex = 0;
            toolBarButtonRemove.ImageIndex = 1;
            toolBarButtonGraph.ImageIndex = 2;

            Icon = GraphicResourceManager.Current["timeseriesdata"] as Icon;
        }

        protected override void InitializeBindings()
        {
            // The help id is copied to the tree model before `LoadUserControl`, so the tree is
            // loaded with it already set.
            TimeSeriesFormModel.TimeSeriesTreeControlModel.HelpId = FormModel.HelpId;
            InitializeHelpEx( buttonHelp, FormModel.HelpId.ToString() );
            
            timeSeriesTreeControl.LoadUserControl( TimeSeriesFormModel.TimeSeriesTreeControlModel );

            // The input box is widened first and the extra edit button is then placed at its new
            // right edge, so the two stay side by side.
            fdcAssociatedDomainElementId.ActiveInputControl.Width += EXTRABUTTONWIDTH;
            fdcAssociatedDomainElementId.ExtraEditButton.Left = fdcAssociatedDomainElementId.ActiveInputControl.Right;

        }
       
        /// <summary>
        /// Intercept the closing event, so the Ok method may be called on all editors.  This 
        /// is required by some editors that may do some processing when closing (e.g. saving
        /// unbound text from a mutliline text box).
        /// </summary>
        protected override void SyrofenForm_Closing(Object sender, CancelEventArgs e)
        {
            // Order on close: the tree control's `Ok`, then the form model's `Ok`, then the parent
            // is re-enabled, then settings are saved, and only after that the base closing logic
            // runs.
            timeSeriesTreeControl.Ok();
            FormModel.Ok();
            TimeSeriesFormModel.EnableParent();

            SaveFormSettings();

            base.SyrofenForm_Closing(sender, e);
        } 

        /// <summary>
        /// Load previous form settings, if applicable.
        /// </summary>
        protected override void SyrofenForm_Load(Object sender, EventArgs e)
        {
            LoadFormSettings();
            base.SyrofenForm_Load(sender, e);
        }

        /// <summary>
        /// Rebinds every field to `editorModel`. The element id is set to -1 while the field
        /// definitions are swapped. The real node identifier is applied only after layout resumes,
        /// and then the controls are refreshed.
        /// </summary>
        private void InitializeOn( TimeSeriesEditorModel editorModel, TimeSeriesTreeNodeModelBase selectedNode )
        {
            // Attaches the editor model's events at most once per root, using `EventMap`.
            InitializePerEditorModelEvents( editorModel, selectedNode );
            editorModel.SetTimeSeriesElementId( -1 );

            SuspendLayout();

            //
            // Turn off Control display for changes until finished. 
            // Also blocks individual control event processing which can cause errors.
            //
            try
            {
                fdcStartDateTime.FieldDefinition = editorModel.BindingFieldDefinitionNamed( "TimeSeries_StartDateTime" );
                fdcDataStorageUnit.FieldDefinition = editorModel.BindingFieldDefinitionNamed( "TimeSeries_ImportDataUnit" );

                // A root node has no parent, so its storage unit field is disabled; the field is
                // editable only for nodes below the root.
                if (selectedNode.Parent != null)
                    fdcDataStorageUnit.Enabled = true;
                else
                    fdcDataStorageUnit.Enabled = false;

                fdcAssociatedDomainElementId.FieldDefinition = editorModel.BindingFieldDefinitionNamed( "TimeSeries_DomainElementID" );  

                fdcStartDateTime.ActiveInputControl.Width += EXTRABUTTONWIDTH;

                //
                // Collection field definition needs to be reset before new definition assigned.
                //
                collectionFieldDefinitionControlTimeSeriesData.CollectionDomainFieldDefinition = null;
                // The cast throws if the definition named "DataTimeSeries" is not a
                // `CollectionDomainFieldDefinition`; the `finally` block still resumes layout.
                collectionFieldDefinitionControlTimeSeriesData.CollectionDomainFieldDefinition = 
                    (CollectionDomainFieldDefinition)editorModel.FieldDefinitionNamed( "DataTimeSeries" );

                notesFieldDefinitionControl.FieldDefinition = editorModel.BindingFieldDefinitionNamed( "Notes" );
            }
            finally
            {
                ResumeLayout();
            }

            // The node identifier is narrowed to int before it is applied to the model.
            editorModel.SetTimeSeriesElementId( ( int )selectedNode.Identifier );

            RefreshBoundControls( this, EventArgs.Empty );
        } 

        private void InitializePerEditorModelEvents( TimeSeriesEditorModel editorModel, ITreeNodeModel selectedNode )
        {
            // Climbs from the selected node to its root, whose identifier is the key in
            // `EventMap`.
            ITreeNodeModel rootNode = ((TimeSeriesTreeNodeModelBase)selectedNode).GetRootParent();

            if( !EventMap.Contains( rootNode.Identifier ) )
            {
                editorModel.PositionChanged += EditorModel_PositionChanged;
                editorModel.SelectElementForTimeSeries += SelectElementForTimeSeries;

                EventMap[ rootNode.Identifier ] = true;
            }
        }

        /// <summary>
        /// Opens the domain element search limited to one element type. It returns the chosen id,
        /// or -1 when the dialog ends with anything other than OK.
        /// </summary>
        private int FindElement( int elementType )
        {
            HmIDCollection domainElementTypes = new HmIDCollection( new int[] { elementType } );
            DomainElementSearchFormModel formModel = new DomainElementSearchFormModel( domainElementTypes ); 
            
            int elementId = -1;
            using( DomainElementSearchForm dlg = new DomainElementSearchForm( formModel ) )
            {
                if( FormLibrary.ShowDialog( dlg, this, false ) == DialogResult.OK )
                {
                    elementId = formModel.SelectedItem;
                }
            }

            return elementId;
        }

        private System.Collections.IDictionary EventMap 
        {
            get
            {
                return m_eventMap;
            }
        }

        private TimeSeriesFormModel TimeSeriesFormModel 
        {
            get
            {
                return (TimeSeriesFormModel)FormModel;
            }
        }
        #endregion

        #region Eventhandler

        /// <summary>
        /// Before rebinding, commits the previous selection's editor model when the previous
        /// selection was an entry node. The identifier it is compared with is the new entry's
        /// parent, or the new root itself. Example: moving from entry 7 to root 3 commits, since 7
        /// ≠ 3; moving from entry 7 to an entry whose parent is 7 does not.
        /// </summary>
        private void HandleTreeNodeSelectionChanged( object sender, TreeNodeSelectionChangedEventArgs args )
        {
            if (args.PreviousSelection != null)
            {
                if (args.PreviousSelection.Type == (int)TreeNodeType.TimeSeriesEntryNode)
                {
                    TimeSeriesTreeNodeModelBase previousSelectionParent = null;
                    TimeSeriesTreeNodeModelBase previousSelection = (TimeSeriesTreeNodeModelBase)args.PreviousSelection;
                    switch ((TreeNodeType)args.Selection.Type)
                    {
                        case TreeNodeType.TimeSeriesEntryNode:
                            previousSelectionParent = ((TimeSeriesTreeNodeModelBase)args.Selection).Parent;
                            break;
                        case TreeNodeType.RootNode:
                            previousSelectionParent = (TimeSeriesTreeNodeModelBase)args.Selection;
                            break;
                    }

                    if (previousSelection.Identifier != previousSelectionParent.Identifier)
                    {
                        ((TimeSeriesTreeNodeModelBase)args.PreviousSelection).TimeSeriesEditorModel.Commit();
                    }
                }
            }

            TimeSeriesEditorModel editorModelTimeSeries = ((TimeSeriesTreeNodeModelBase)args.Selection).TimeSeriesEditorModel;
            // A zero or negative identifier leaves the form in its not-selected state, which
            // disables the toolbar buttons.
            m_TimeSeriesTreeNodeIsSelected = (int)args.Selection.Identifier > 0;

            InitializeOn( editorModelTimeSeries, (TimeSeriesTreeNodeModelBase)args.Selection );
        }  

        private void HandleReportClicked( object sender, EventArgs args )
        {
            // Because of when this is called from TimeSeriesTreeComponentOfModelTree, the editor
            // hasn't been commited yet.
            TimeSeriesFormModel.TimeSeriesTreeControlModel.CurrentEditorModel.Commit();
            
            // The report is launched only after the current editor model is committed, so it sees
            // the latest edits.
            TimeSeriesFormModel.LaunchReport( this );
        }

        /// <summary>
        /// Runs when the editor model raises `SelectElementForTimeSeries`.
        /// </summary>
        private void SelectElementForTimeSeries( SelectElementForTimeSeriesEventArgs args )
        {
            int elementId = FindElement( args.TimeSeriesEditorModel.DomainElementTypeID );
                
            // A cancelled search gives -1 and changes nothing. The controls are still refreshed
            // below either way.
            if( elementId > 0 )
            {
                args.TimeSeriesEditorModel.SetSelectedDomainElementId( elementId );

                // `EndEdit` followed by `BeginEdit` closes the current edit with the new element
                // id and opens a fresh one.
                args.TimeSeriesEditorModel.EndEdit();
                args.TimeSeriesEditorModel.BeginEdit();
            }

            RefreshBoundControls( null, EventArgs.Empty );
        }

        #endregion 

        private void buttonClose_Click( object sender, EventArgs e )
        {
            Close();
        }

        private void EditorModel_PositionChanged( object aobject, PositionEventArgs apea )
        {
        }

        /// <summary>
        /// Dispatches on the clicked button's `Tag` string.
        /// </summary>
        private void toolBarCollection_ButtonClick( object sender, ToolBarButtonClickEventArgs e )
        {
            if( collectionFieldDefinitionControlTimeSeriesData != null )
            {
                // Leaves the grid first so a cell edit in progress is finished before rows are
                // added, deleted or graphed.
                collectionFieldDefinitionControlTimeSeriesData.HandleLeave();
            }

            switch( ( string )e.Button.Tag )
            {
                case "New":
                    if( collectionFieldDefinitionControlTimeSeriesData != null )
                    {
                        // `AddNew` returns the new row's position. The table moves to it only if
                        // it is not already there, so no extra position change is raised.
                        int position = collectionFieldDefinitionControlTimeSeriesData.AddNew();

                        if( collectionFieldDefinitionControlTimeSeriesData.CollectionTableModel.Position != position )
                        {
                            collectionFieldDefinitionControlTimeSeriesData.CollectionTableModel.Position = position;
                        }
                    }
                    break;
                case "Delete":
                    if( collectionFieldDefinitionControlTimeSeriesData != null )
                    {
                        // Pass request to delete selected rows onto TableControl.
                        collectionFieldDefinitionControlTimeSeriesData.FlexGridControl.DeleteSelectedItems();
                    }
                    break;
                // Commits the selected node's model and refreshes the bindings so the graph is
                // built from current data. After the modal viewer closes, the sort and filter are
                // applied again.
                case "Graph":
                    TimeSeriesCollectionTableEditorModel timeSeriesEditorModel = 
                        ( TimeSeriesCollectionTableEditorModel )collectionFieldDefinitionControlTimeSeriesData.CollectionTableModel;

                    if( timeSeriesEditorModel.Count > 0 )
                    {
                        TimeSeriesTreeNodeModelBase selectedNode = (TimeSeriesTreeNodeModelBase)
                            timeSeriesTreeControl.TimeSeriesTreeControlModel.TimeSeriesTreeEditorModel.SelectedNodeModel;

                        selectedNode.TimeSeriesEditorModel.Commit();
                        collectionFieldDefinitionControlTimeSeriesData.ForceRefreshBindings();

                        GraphModelBase graphModel = ( GraphModelBase )timeSeriesEditorModel.GraphModel();
                        // The graph title is the text for "TimeSeriesGraphLabel" filled with the
                        // selected node's label from the tree editor model.
                        string title = TextManager.Current[ "TimeSeriesGraphLabel", timeSeriesTreeControl.TimeSeriesTreeControlModel.TimeSeriesTreeEditorModel.GetLabel( selectedNode ) ];

                        GenericGraphViewerFormModel formModel = new GenericGraphViewerFormModel("TimeSeriesDataGraph", title, graphModel);
                       
                        GenericGraphViewerForm dlg = new GenericGraphViewerForm( formModel );
                        FormLibrary.ShowDialog( dlg, this, false );

                        timeSeriesEditorModel.ApplySortFilter();
                    }
                    break;
                default:
                    break;
            }
        }

        #region Associated Element Id

        private void fdcAssociatedDomainElementId_ExtraEditCommandExecuted(object sender, EventArgs e)
        {
            // Shows a warning with a fixed caption and an empty message.
            MessageBoxLibrary.ShowWarning("Extra Edit Command Executed", string.Empty);
        }

        /// <summary>
        /// Starts a pick of the associated element in the drawing. The selected node's model and id
        /// are saved for the completion handler. The form hides, and the assistance form opens with
        /// its find limited to the node's element type. The owner window is enabled for picking and
        /// the form model is locked.
        /// </summary>
        private void fdcAssociatedDomainElementId_ExtraEditButtonClicked( object sender, EventArgs e )
        {
            TimeSeriesTreeNodeModelBase selectedNode = (TimeSeriesTreeNodeModelBase)TimeSeriesFormModel.TimeSeriesTreeControlModel.TimeSeriesTreeEditorModel.SelectedNodeModel;
            m_editorModelTimeSeries = selectedNode.DomainTypeEditorModel;
            m_intTimeSeriesID = (int)selectedNode.Identifier;

            ISinglePick pick = TimeSeriesFormModel.NewSinglePick( selectedNode.DomainTypeEditorModel, 
                ( int )selectedNode.Identifier, ( int )selectedNode.DomainElementType );

            Hide();

            SelectFromDrawingAssistanceForm dlg = 
                new SelectFromDrawingAssistanceForm( pick, TimeSeriesFormModel.FeatureManager );

            dlg.UseFind( new int[] { (int)selectedNode.DomainElementType } );

            FormLibrary.Show( dlg, TimeSeriesFormModel.OwnerWindow );
            FormLibrary.EnableOwnerWindow( TimeSeriesFormModel.OwnerWindow );

            TimeSeriesFormModel.Lock();
            // The handler is attached before `DoSinglePick` starts the pick, so completion is
            // never missed.
            pick.SelectionEnded += DomainElementID_SelectionEnded;
            TimeSeriesFormModel.FeatureManager.DoSinglePick( pick, false, string.Empty );
        }


        /// <summary>
        /// Reverses the hiding and owner-window changes from the button click. Only a non-cancelled
        /// pick with an id above zero writes the field and calls `SetElementID`. The unlock and
        /// refresh run in every case.
        /// </summary>
        private void DomainElementID_SelectionEnded(object sender, SelectionEndedEventArgs e)
        {
            Show();
            FormLibrary.DisableOwnerWindow( TimeSeriesFormModel.OwnerWindow );

            
            if( !e.Cancelled && e.Id > 0 )
            {
                fdcAssociatedDomainElementId.FieldDefinition.Value = e.Id;

                TimeSeriesTreeNodeModelBase parentNode = ( TimeSeriesTreeNodeModelBase )TimeSeriesFormModel.TimeSeriesTreeControlModel.TimeSeriesTreeEditorModel.SelectedNodeModel;

                m_editorModelTimeSeries.SetElementID( m_intTimeSeriesID, e.Id );
                // Clearing the saved id and model ties them to a single pick.
                m_intTimeSeriesID = -1;
                m_editorModelTimeSeries = null;
                
                this.timeSeriesTreeControl.Focus();
                
            }
            
            TimeSeriesFormModel.UnLock();
            RefreshBoundControls( this, EventArgs.Empty );
            Select();
            Focus();
        }

        #endregion

        /// <summary>
        /// A position of zero or below may still come with rows, so the row count is checked.
        /// Example: position 0 with 4 rows enables Remove and Graph when a node is selected; any
        /// position above zero assumes rows exist.
        /// </summary>
        private void collectionFieldDefinitionControlTimeSeriesData_PositionChanged( object aobject, PositionEventArgs apea )
        {
            bool hasChildren = true;
            if( apea.Position <= 0 )
            {
                hasChildren = collectionFieldDefinitionControlTimeSeriesData.CollectionTableModel.Count > 0;
            }

            // Both operands are plain bools, so `&` gives the same result as `&&` here.
            toolBarButtonRemove.Enabled = m_TimeSeriesTreeNodeIsSelected & hasChildren;
            toolBarButtonGraph.Enabled = m_TimeSeriesTreeNodeIsSelected & hasChildren;           
        }

        /// <summary>
        /// Adds "change storage unit" to a node's context menu. Nodes with a negative identifier
        /// get nothing.
        /// </summary>
        private void timeSeriesTreeControl_TreeNodeMenuRequested( object aobject, TreeNodeMenuEventArgs e )
        {
            if( ( int )e.Node.Identifier < 0 )
                return;
            
            // A separator is added only when other items are already in the menu.
            if( e.ContextMenu.MenuItems.Count > 0){
                e.ContextMenu.MenuItems.Add("-");}
            MenuItem mi = new MenuItem(TextManager.Current["changeTimeSeriesDataStorageUnit"] + "...", 
                                new EventHandler(HandleChangeDataStorageUnit));
            // The event args are stored on the item so `HandleChangeDataStorageUnit` can recover
            // the node that was clicked.
            mi.Tag = e;
            e.ContextMenu.MenuItems.Add(mi);
        }

        /// <summary>
        /// Shows the node's current storage unit in a chooser. On OK, the encoded unit is written
        /// through the "TimeSeries_ImportDataUnit" field definition and committed. The associated
        /// attribute is reinitialized and the form is rebound to the node.
        /// </summary>
        private void HandleChangeDataStorageUnit(object sender, EventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            TreeNodeMenuEventArgs eventArgs = (TreeNodeMenuEventArgs)mi.Tag;
            TimeSeriesTreeNodeModelBase selectedNode = (TimeSeriesTreeNodeModelBase)eventArgs.Node;
            TimeSeriesEditorModel editorModelTimeSeries = selectedNode.TimeSeriesEditorModel;
            int elementId = (int)selectedNode.Identifier;

            Unit unit = editorModelTimeSeries.GetDataStorageUnit(elementId);
            using (UnitChooserForm dlg = new UnitChooserForm(unit))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    IDomainFieldDefinition fieldDefinition = 
                        (IDomainFieldDefinition)editorModelTimeSeries.FieldDefinitionNamed("TimeSeries_ImportDataUnit");
                    // `DataUnitEncoder` turns the unit's enum value into the stored field value.
                    fieldDefinition.SetValue(elementId,DataUnitEncoder.EncodeValue(dlg.SelectedUnit.EnumValue));

                    editorModelTimeSeries.Commit();
                    selectedNode.TimeSeriesEditorModel.InitializeAssociatedAttribute(elementId);
                    InitializeOn( selectedNode.TimeSeriesEditorModel, selectedNode );   
                }
            }
        }
    }
}
