/*
 * A Windows form for managing control sets. A support element list view sits in the first panel of
 * a split container, and the second panel holds the unit system field above the controls text in a
 * notes field. InitializeBindings binds both field controls to named field definitions of the list
 * view editor model. The model's position and item change events refresh those controls. The
 * selected element ID is written to the form model whenever the position changes, and on load it
 * is turned back into a list position. Pending edits are committed when the form closes and
 * whenever a unit system is picked from the combo.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
using Syrofen.StormSewerProduct.Application.Components.SWMM;
using Syrofen.StormSewerProduct.EditorModel.Components.SWMM;

namespace Syrofen.StormSewerProduct.Forms.Components.SWMM
{
	public class ControlSetManagerEditorForm : SyrofenForm
	{
		private Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl supportElementListViewControlControlSet;
		private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl notesFieldDefinitionControlControlSet;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.SplitContainer splitContainer2;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSetUnits;
		private System.ComponentModel.Container components = null;

		#region Constructors and Destructors

        public ControlSetManagerEditorForm(SyrofenFormModel aformmodelSyrofen)
            : base(aformmodelSyrofen)
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Events are unsubscribed before the form model is disposed, because DisposeEvents
				// reaches the editor model through FormModel.
				DisposeEvents();

				if( FormModel != null )
				{
					// The form disposes the model passed to its constructor, so callers should not
					// reuse that model after the form is disposed.
					FormModel.Dispose();
				}

				if( components != null )
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSetManagerEditorForm));
			this.supportElementListViewControlControlSet = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
			this.notesFieldDefinitionControlControlSet = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.fieldDefinitionControlSetUnits = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.SuspendLayout();
			//
			// supportElementListViewControlControlSet
			//
			this.supportElementListViewControlControlSet.CanEditDelegate = null;
			this.supportElementListViewControlControlSet.ClearContextMenu = true;
			resources.ApplyResources(this.supportElementListViewControlControlSet, "supportElementListViewControlControlSet");
			this.supportElementListViewControlControlSet.SyrofenContainerControlModel = null;
			this.supportElementListViewControlControlSet.IncludeEditContextMenuItem = true;
			this.supportElementListViewControlControlSet.IsDuplicable = false;
			this.supportElementListViewControlControlSet.IsEditable = false;
			this.supportElementListViewControlControlSet.IsGraphable = false;
			this.supportElementListViewControlControlSet.IsReportable = true;
			this.supportElementListViewControlControlSet.IsSynchronizableObject = false;
			this.supportElementListViewControlControlSet.Name = "supportElementListViewControlControlSet";
			this.supportElementListViewControlControlSet.SupportsBatchLibraryImport = false;
			this.supportElementListViewControlControlSet.SupportsComputations = false;
			this.supportElementListViewControlControlSet.SupportsHelpButton = true;
			this.supportElementListViewControlControlSet.SupportsImport = false;
			this.supportElementListViewControlControlSet.HelpClicked += new System.EventHandler(this.ListViewControl_HelpClicked);
			//
			// notesFieldDefinitionControlControlSet
			//
			resources.ApplyResources(this.notesFieldDefinitionControlControlSet, "notesFieldDefinitionControlControlSet");
			this.notesFieldDefinitionControlControlSet.FieldDefinition = null;
			this.notesFieldDefinitionControlControlSet.Name = "notesFieldDefinitionControlControlSet";
			this.notesFieldDefinitionControlControlSet.NotesLabel = "<label>";
			//
			// splitContainer1
			//
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			//
			// splitContainer1.Panel1
			//
			this.splitContainer1.Panel1.Controls.Add(this.supportElementListViewControlControlSet);
			//
			// splitContainer1.Panel2
			//
			this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
			//
			// splitContainer2
			//
			resources.ApplyResources(this.splitContainer2, "splitContainer2");
			this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer2.Name = "splitContainer2";
			//
			// splitContainer2.Panel1
			//
			this.splitContainer2.Panel1.Controls.Add(this.fieldDefinitionControlSetUnits);
			//
			// splitContainer2.Panel2
			//
			this.splitContainer2.Panel2.Controls.Add(this.notesFieldDefinitionControlControlSet);
			//
			// fieldDefinitionControlSetUnits
			//
			this.fieldDefinitionControlSetUnits.ControlWidthPercent = 60;
			this.fieldDefinitionControlSetUnits.Cursor = System.Windows.Forms.Cursors.Arrow;
			resources.ApplyResources(this.fieldDefinitionControlSetUnits, "fieldDefinitionControlSetUnits");
			this.fieldDefinitionControlSetUnits.FieldDefinition = null;
			this.fieldDefinitionControlSetUnits.FieldDefinitionName = null;
			this.fieldDefinitionControlSetUnits.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlSetUnits.LabelWidthPercent = 40;
			this.fieldDefinitionControlSetUnits.ManualSizing = true;
			this.fieldDefinitionControlSetUnits.Name = "fieldDefinitionControlSetUnits";
			this.fieldDefinitionControlSetUnits.ReadOnlyDelegate = null;
			this.fieldDefinitionControlSetUnits.StandardCheckBox = false;
			this.fieldDefinitionControlSetUnits.SupportsTooltips = false;
			this.fieldDefinitionControlSetUnits.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlSetUnits.UnitsContextMenu = false;
			this.fieldDefinitionControlSetUnits.UnitWidth = 30;
			this.fieldDefinitionControlSetUnits.UseDropdownButton = false;
			this.fieldDefinitionControlSetUnits.UseExtraEditButton2 = false;
			this.fieldDefinitionControlSetUnits.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlSetUnits_ComboSelectionCommitted);
			//
			// ControlSetManagerEditorForm
			//
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.splitContainer1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ControlSetManagerEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Initialization Methods

		protected override void InitializeBindings()
		{
			// Uses the same help topic as the list view's help button handler.
			base.InitializeHelpEx( this, "35090" );

			supportElementListViewControlControlSet.LoadUserControl( ListViewControlModel );

			// The notes control edits the "ControlSet_ControlsText" field of the current row, and
			// the units control edits "ControlSet_UnitSystem".
			notesFieldDefinitionControlControlSet.FieldDefinition =
				ListViewEditorModel.BindingFieldDefinitionNamed( "ControlSet_ControlsText" );

            fieldDefinitionControlSetUnits.FieldDefinition =
				ListViewEditorModel.BindingFieldDefinitionNamed( "ControlSet_UnitSystem" );
		}

		protected override void InitializeEvents()
		{
			// DisposeEvents removes these handlers with new delegates; that works because
			// delegates for the same target and method compare equal.
			ListViewEditorModel.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler( ListViewEditorModel_PositionChanged );
			ListViewEditorModel.ItemsChanged +=new Syrofen.Framework.Adapting.ItemsChangedEventHandler( ListViewEditorModel_ItemsChanged );
		}

		protected override void InitializeText()
		{
			this.Text = Syrofen.Support.Support.TextManager.Current[ Name ];
		}

		protected override void InitializeVisually()
		{
			base.InitializeVisually();

			Icon = ( Icon )Syrofen.Support.Support.GraphicResourceManager.Current[ "controlset" ];
		}

		#endregion

		#region Disposal Methods

		protected override void DisposeEvents()
		{
			ListViewEditorModel.PositionChanged -=	new Syrofen.Framework.Adapting.PositionChangeHandler( ListViewEditorModel_PositionChanged );
			ListViewEditorModel.ItemsChanged -=	new Syrofen.Framework.Adapting.ItemsChangedEventHandler( ListViewEditorModel_ItemsChanged );
		}

		#endregion

		#region Programmatic Support Methods

		protected override void RefreshBoundControls( object aoSender, EventArgs aea )
		{
			// Only the two field controls are refreshed; the list view is left to its own control
			// model.
			notesFieldDefinitionControlControlSet.RefreshControls();
			fieldDefinitionControlSetUnits.RefreshControls();
		}

		#endregion

		#region Event Handlers

		protected override void SyrofenForm_Closing( object sender, CancelEventArgs e )
		{
            // Focus is moved off the field controls onto the list view before the commit and
            // before the base closing logic runs.
            supportElementListViewControlControlSet.Select();

			ListViewEditorModel.Commit();

			base.SyrofenForm_Closing( sender,e );
		}

		#endregion

		#region Support Properties

		/// <summary>
		/// These casts throw InvalidCastException if the form model or the list view editor model
		/// is of another type.
		/// </summary>
		private ControlSetManagerEditorFormModel EditorFormModel { get { return ( ControlSetManagerEditorFormModel )this.FormModel; } }
		private ControlSetManagerListViewControlModel ListViewControlModel { get { return EditorFormModel.ControlSetListViewControlModel; } }
		private ControlSetElementListViewEditorModel ListViewEditorModel { get { return ( ControlSetElementListViewEditorModel )ListViewControlModel.ListViewEditorModel; } }
		#endregion

		#region Event Handlers

		protected override void SyrofenForm_Load( object sender, System.EventArgs e )
		{
			// Saved form settings are loaded before the base load logic runs.
			base.LoadFormSettings();

			base.SyrofenForm_Load( sender, e );

			// The SelectedElementId kept by the position handler is converted to a row position,
			// so the form reopens on the last selected control set.
			EditorFormModel.ControlSetListViewControlModel.ListViewEditorModel.Position = 
				EditorFormModel.ControlSetListViewControlModel.ControlSetElementListViewEditorModel.InitializePositionFromID( EditorFormModel.SelectedElementId );
		}

		private void ListViewEditorModel_PositionChanged( object aobject, Syrofen.Framework.Adapting.PositionEventArgs apea )
		{
			RefreshBoundControls( aobject, apea );
			// Keeps SelectedElementId in step with the current row, so the load handler can
			// restore it.
			EditorFormModel.SelectedElementId = ListViewEditorModel.ElementId;
		}

		private void ListViewEditorModel_ItemsChanged( object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e )
		{
			RefreshBoundControls( aobject, e );
		}

		//
		// This handler is invoked when the HelpClicked event is fired.
		// Change the HTML Help topic shown to match the "Help Anchor" for 
		// this control.
		//
		private void ListViewControl_HelpClicked( object sender, EventArgs e )
		{
			HtmlHelp.ShowHelp( this,Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly,"35090" );
		}

		#endregion

        private void fieldDefinitionControlSetUnits_ComboSelectionCommitted( object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e )
        {
            // A unit system choice is committed as soon as it is made, rather than waiting for the
            // form to close.
            EditorFormModel.ControlSetListViewControlModel.ControlSetElementListViewEditorModel.Commit();
        }
	}
}
