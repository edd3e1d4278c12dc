using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.StormSewer.Forms.SWMM
{
	/// <summary>
	/// Provides a collection manipulation form to perform actions on LID Controls.
	/// </summary>
	public class LIDControlEditorForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
	{
		private PropertyGridControl propertyGridControl;
		private SupportElementListViewControl LIDControlListViewControl;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.TabControl tabControlSupportElement;
		private System.Windows.Forms.TabPage tabPageSupportElementFields;
		private System.Windows.Forms.TabPage tabPageLibrary;
		private System.Windows.Forms.TabPage tabPageNotes;
		private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl notesFieldDefinitionControlNotes;
		private Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlLibrary;
		private SplitContainer splitContainer1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LIDControlEditorForm"/> class.
        /// </summary>
        /// <param name="aformmodelSyrofen">The aformmodel syrofen.</param>
        public LIDControlEditorForm(Framework.Application.SyrofenFormModel aformmodelSyrofen)
			: base(aformmodelSyrofen)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit dispose, not during finalization.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Windows Forms designer support. 
		/// Do not modify the contents of this method with the code 
		/// editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LIDControlEditorForm));
			this.tabControlSupportElement = new System.Windows.Forms.TabControl();
			this.tabPageSupportElementFields = new System.Windows.Forms.TabPage();
			this.propertyGridControl = new Syrofen.Framework.Windows.Forms.Components.PropertyGridControl();
			this.tabPageLibrary = new System.Windows.Forms.TabPage();
			this.listViewControlLibrary = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
			this.tabPageNotes = new System.Windows.Forms.TabPage();
			this.notesFieldDefinitionControlNotes = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.LIDControlListViewControl = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.tabControlSupportElement.SuspendLayout();
			this.tabPageSupportElementFields.SuspendLayout();
			this.tabPageLibrary.SuspendLayout();
			this.tabPageNotes.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControlSupportElement
			// 
			this.tabControlSupportElement.Controls.Add(this.tabPageSupportElementFields);
			this.tabControlSupportElement.Controls.Add(this.tabPageLibrary);
			this.tabControlSupportElement.Controls.Add(this.tabPageNotes);
			resources.ApplyResources(this.tabControlSupportElement, "tabControlSupportElement");
			this.tabControlSupportElement.Name = "tabControlSupportElement";
			this.tabControlSupportElement.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlSupportElement, ((bool)(resources.GetObject("tabControlSupportElement.ShowHelp"))));
			// 
			// tabPageSupportElementFields
			// 
			this.tabPageSupportElementFields.Controls.Add(this.propertyGridControl);
			resources.ApplyResources(this.tabPageSupportElementFields, "tabPageSupportElementFields");
			this.tabPageSupportElementFields.Name = "tabPageSupportElementFields";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageSupportElementFields, ((bool)(resources.GetObject("tabPageSupportElementFields.ShowHelp"))));
			// 
			// propertyGridControl
			// 
			this.propertyGridControl.AllowModelChange = true;
			this.propertyGridControl.AmbiguousSelectionLabel = "Ambiguous selection.  Select a single element.";
			resources.ApplyResources(this.propertyGridControl, "propertyGridControl");
			this.propertyGridControl.ElementEditorModel = null;
			this.propertyGridControl.HasUserDefinedAmbiguousSelectionLabel = false;
			this.propertyGridControl.IgnoreEqualCheck = false;
			this.propertyGridControl.Name = "propertyGridControl";
			this.propertyGridControl.PropertyGridHelpVisible = true;
			this.propertyGridControl.PropertyGridToolbarVisible = true;
			this.propertyGridControl.ShowCustomizations = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.propertyGridControl, ((bool)(resources.GetObject("propertyGridControl.ShowHelp"))));
			this.propertyGridControl.ShowToolbar = false;
			// 
			// tabPageLibrary
			// 
			this.tabPageLibrary.Controls.Add(this.listViewControlLibrary);
			resources.ApplyResources(this.tabPageLibrary, "tabPageLibrary");
			this.tabPageLibrary.Name = "tabPageLibrary";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageLibrary, ((bool)(resources.GetObject("tabPageLibrary.ShowHelp"))));
			// 
			// listViewControlLibrary
			// 
			this.listViewControlLibrary.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.listViewControlLibrary, "listViewControlLibrary");
			this.listViewControlLibrary.ListViewLargeImageList = null;
			this.listViewControlLibrary.ListViewModel = null;
			this.listViewControlLibrary.ListViewSmallImageList = null;
			this.listViewControlLibrary.Name = "listViewControlLibrary";
			this.listViewControlLibrary.OverrideDoubleClick = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlLibrary, ((bool)(resources.GetObject("listViewControlLibrary.ShowHelp"))));
			// 
			// tabPageNotes
			// 
			this.tabPageNotes.Controls.Add(this.notesFieldDefinitionControlNotes);
			resources.ApplyResources(this.tabPageNotes, "tabPageNotes");
			this.tabPageNotes.Name = "tabPageNotes";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageNotes, ((bool)(resources.GetObject("tabPageNotes.ShowHelp"))));
			// 
			// notesFieldDefinitionControlNotes
			// 
			resources.ApplyResources(this.notesFieldDefinitionControlNotes, "notesFieldDefinitionControlNotes");
			this.notesFieldDefinitionControlNotes.FieldDefinition = null;
			this.notesFieldDefinitionControlNotes.Name = "notesFieldDefinitionControlNotes";
			this.notesFieldDefinitionControlNotes.NotesLabel = "<label>";
			this.helpProviderSyrofenForm.SetShowHelp(this.notesFieldDefinitionControlNotes, ((bool)(resources.GetObject("notesFieldDefinitionControlNotes.ShowHelp"))));
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.Name = "buttonClose";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// LIDControlListViewControl
			// 
			this.LIDControlListViewControl.CanEditDelegate = null;
			this.LIDControlListViewControl.ClearContextMenu = true;
			resources.ApplyResources(this.LIDControlListViewControl, "LIDControlListViewControl");
			this.LIDControlListViewControl.SyrofenContainerControlModel = null;
			this.LIDControlListViewControl.IsDuplicable = false;
			this.LIDControlListViewControl.IsEditable = false;
			this.LIDControlListViewControl.IsGraphable = false;
			this.LIDControlListViewControl.IsReportable = true;
			this.LIDControlListViewControl.IsSynchronizableObject = true;
			this.LIDControlListViewControl.Name = "LIDControlListViewControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.LIDControlListViewControl, ((bool)(resources.GetObject("LIDControlListViewControl.ShowHelp"))));
			this.LIDControlListViewControl.SupportsBatchLibraryImport = true;
			this.LIDControlListViewControl.SupportsComputations = false;
			this.LIDControlListViewControl.SupportsHelpButton = false;
			this.LIDControlListViewControl.SupportsImport = false;
			this.LIDControlListViewControl.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(ListViewEditorModel_PositionChanged);
			this.LIDControlListViewControl.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(ListViewEditorModel_ItemsChanged);
			// 
			// splitContainer1
			// 
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.LIDControlListViewControl);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.tabControlSupportElement);
			// 
			// LIDControlEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonHelp);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LIDControlEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.tabControlSupportElement.ResumeLayout(false);
			this.tabPageSupportElementFields.ResumeLayout(false);
			this.tabPageLibrary.ResumeLayout(false);
			this.tabPageNotes.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

        #endregion

        #region Properties
        /// <summary>
        /// Gets the LID Control Editor model.
        /// </summary>
        /// <value>The LID Control Editor model.</value>
        public Syrofen.StormSewer.Application.Support.SWMM.LIDControlEditorFormModel LIDControlEditorFormModel
		{
			// This cast throws InvalidCastException if the form was built with any other form
			// model type.
			get { return (Syrofen.StormSewer.Application.Support.SWMM.LIDControlEditorFormModel)FormModel; }
		}

        #endregion

        #region Overrides
        /// <summary>
        /// Initializes the bindings.
        /// </summary>
        protected override void InitializeBindings()
		{
			LIDControlListViewControl.LoadUserControl( LIDControlEditorFormModel.LIDControlListViewControlModel );

			this.propertyGridControl.ElementEditorModel = 
				LIDControlEditorFormModel.LIDControlListViewControlModel.LIDControlElementListViewEditorModel;

			// The library tab lists the synchronization details of the element editor model.
			listViewControlLibrary.ListViewModel = 
				( LIDControlEditorFormModel.LIDControlListViewControlModel.SynchronizableElementEditorModel).SynchronizationDetails;

			// The notes control edits the field named "Notes"; that name must match the field name
			// in the element editor model.
			notesFieldDefinitionControlNotes.FieldDefinition = 
				LIDControlEditorFormModel.LIDControlElementEditorModel.BindingFieldDefinitionNamed( "Notes" );

			// This bind must follow the ListViewModel assignment above, or the list would bind to
			// nothing.
			listViewControlLibrary.BindToListViewModel();

			InitializeHelpEx( buttonHelp, LIDControlEditorFormModel.HelpId );
		}

        /// <summary>
        /// Initializes the events.
        /// </summary>
        protected override void InitializeEvents()
		{
			// Base events are wired first, then the close button handler.
			base.InitializeEvents();

			buttonClose.Click += new EventHandler(buttonClose_Click);
		}

		/// <summary>
		/// Initialize visual components
		/// </summary>
		protected override void InitializeVisually()
		{
			Icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "lid" ];
		}

		/// <summary>
		/// When the form loads, call into the base class and update the position in the list view.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void SyrofenForm_Load( object sender, System.EventArgs e )
		{
			LoadFormSettings();

			// The model position is set from the stored selected id before the base load runs, so
			// the list starts on that element rather than on the first item.
			this.LIDControlEditorFormModel.LIDControlElementEditorModel.Position = this.LIDControlEditorFormModel.LIDControlElementEditorModel.InitializePositionFromID
				( LIDControlEditorFormModel.SelectedElementId );

			base.SyrofenForm_Load( sender, e );
		}

		/// <summary>
		/// When the form is closed, call into the base class and commit the propertyGridControl's edits.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void SyrofenForm_Closed( object sender, System.EventArgs e )
		{
			// The grid's model stays null until bindings or a refresh assign it, so commit only
			// when one is bound. This commit runs on every close, including closes not made
			// through the Close button.
			if ( propertyGridControl.ElementEditorModel != null )
				propertyGridControl.ElementEditorModel.Commit();

			// This flag is set before the base closed handler runs, so it is already in place when
			// that handler runs.
			LIDControlEditorFormModel.LIDControlElementEditorModel.ShouldDispose = true;

			base.SyrofenForm_Closed( sender, e );

			// Form settings are saved after the base closed handling has run.
			SaveFormSettings();
		}

		/// <summary>
		/// When the close button is clicked, set the dialog result to ok, commit the edit on
		/// the element editor model, and then close the form.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonClose_Click( object sender, System.EventArgs e )
		{
			// The result is set before Close so the caller reads OK once the dialog returns. The
			// element is committed before Close so the edits are saved before the closed handler
			// runs.
			DialogResult = DialogResult.OK;
			LIDControlEditorFormModel.LIDControlElementEditorModel.Commit();
			Close();
		}

		/// <summary>
		/// When the position in the LID Control list view control changes, set the selected LID Control id,
		/// and pass the update to the bound controls via the RefreshBoundControls method.
		/// </summary>
		/// <param name="aobject"></param>
		/// <param name="apea"></param>
		private void ListViewEditorModel_PositionChanged( object aobject, Framework.Adapting.PositionEventArgs apea )
		{
			// The current element id is stored back on the form model so the selection is kept in
			// step with the list. The next load restores position from this id.
			LIDControlEditorFormModel.SelectedElementId = LIDControlEditorFormModel.LIDControlElementEditorModel.ElementId;
			RefreshBoundControls( this, apea );
		}

		/// <summary>
		/// When the user performs an action that will change the number of items in the LID Control list view,
		/// set the selected element id, and pass the update to the bound controls via the RefreshBoundControls method.
		/// </summary>
		/// <param name="aobject"></param>
		/// <param name="e"></param>
		private void ListViewEditorModel_ItemsChanged( object aobject, Framework.Adapting.ItemsChangedEventArgs e )
		{
			// Adding or removing items can move the current element, so the id is read again here
			// rather than kept from before.
			LIDControlEditorFormModel.SelectedElementId = LIDControlEditorFormModel.LIDControlElementEditorModel.ElementId;
			RefreshBoundControls( this, e );
		}

		/// <summary>
		/// Refreshes all controls that are dependent on the list view editor models.
		/// </summary>
		/// <param name="aoSender"></param>
		/// <param name="aea"></param>
		protected override void RefreshBoundControls( object aoSender, EventArgs aea )
		{
			// The grid model is restored if it was cleared, so the refresh below always has a
			// source.
			if( propertyGridControl.ElementEditorModel == null )
				propertyGridControl.ElementEditorModel =  LIDControlEditorFormModel.LIDControlListViewControlModel.LIDControlElementListViewEditorModel;

			propertyGridControl.RefreshControls();

			notesFieldDefinitionControlNotes.RefreshControls();
		}
        #endregion
    }
}
