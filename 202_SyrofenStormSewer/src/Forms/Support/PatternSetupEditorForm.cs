/*
 * Edits pattern setups in a fixed-size dialog. A list control shows the setup elements, and a grid
 * shows the "PatternSetupCollection" field of the element that is selected. On each position
 * change, the grid's table model is repopulated and redrawn, and the selected element id is copied
 * to the form model; the load handler uses that id to restore the position. The close button and
 * toolbar clicks end any grid edit with HandleLeave before committing the editor model. Closing
 * moves focus to the close button, ends the grid edit and calls the form model's Ok before the
 * base closing logic runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Application.Support;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;


namespace Syrofen.StormSewer.Forms.Support
{
	public class PatternSetupEditorForm : SyrofenForm
	{
		#region Fields
		protected System.Windows.Forms.Button buttonClose;
		protected Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl supportElementListViewControlPatternSetup;
		protected Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlPatternSetup;
		protected System.Windows.Forms.Button buttonHelp;
		private System.ComponentModel.Container components;
		#endregion

		#region Constructors
		/// <summary>
		/// Passes a null form model to the other constructor, so the layout is built without any
		/// model attached.
		/// </summary>
		public PatternSetupEditorForm() : this(null)
		{
		}

		public PatternSetupEditorForm(SyrofenFormModel aformmodel) : base(aformmodel)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatternSetupEditorForm));
            this.supportElementListViewControlPatternSetup = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
            this.collectionFieldDefinitionControlPatternSetup = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // supportElementListViewControlPatternSetup
            // 
            this.supportElementListViewControlPatternSetup.CanEditDelegate = null;
            this.supportElementListViewControlPatternSetup.ClearContextMenu = true;
            this.supportElementListViewControlPatternSetup.SyrofenContainerControlModel = null;
            this.supportElementListViewControlPatternSetup.IsDuplicable = false;
            this.supportElementListViewControlPatternSetup.IsEditable = false;
            this.supportElementListViewControlPatternSetup.IsGraphable = false;
            this.supportElementListViewControlPatternSetup.IsReportable = true;
            this.supportElementListViewControlPatternSetup.IsSynchronizableObject = false;
            resources.ApplyResources(this.supportElementListViewControlPatternSetup, "supportElementListViewControlPatternSetup");
            this.supportElementListViewControlPatternSetup.Name = "supportElementListViewControlPatternSetup";
            this.supportElementListViewControlPatternSetup.SupportsBatchLibraryImport = false;
            this.supportElementListViewControlPatternSetup.SupportsComputations = false;
            this.supportElementListViewControlPatternSetup.SupportsHelpButton = false;
            this.supportElementListViewControlPatternSetup.SupportsImport = false;
            this.supportElementListViewControlPatternSetup.ToolbarClicked += new System.EventHandler(this.supportElementListViewControlPatternSetup_ToolbarClicked);
            this.supportElementListViewControlPatternSetup.ReportClicked += new System.EventHandler(this.supportElementListViewControlPatternSetup_ReportClicked);
            this.supportElementListViewControlPatternSetup.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.supportElementListViewControlPatternSetup_ItemsChanged);
            // 
            // collectionFieldDefinitionControlPatternSetup
            // 
            this.collectionFieldDefinitionControlPatternSetup.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.collectionFieldDefinitionControlPatternSetup, "collectionFieldDefinitionControlPatternSetup");
            this.collectionFieldDefinitionControlPatternSetup.Name = "collectionFieldDefinitionControlPatternSetup";
            this.collectionFieldDefinitionControlPatternSetup.NoCollectionDisplayText = "<No Collection>";
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            // 
            // PatternSetupEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.collectionFieldDefinitionControlPatternSetup);
            this.Controls.Add(this.supportElementListViewControlPatternSetup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PatternSetupEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
		}
		#endregion

		#region Wired methods
		protected override void InitializeBindings()
		{
            // The explicit cast throws if the field definition with this name is not a
            // CollectionDomainFieldDefinition.
            this.collectionFieldDefinitionControlPatternSetup.CollectionDomainFieldDefinition = 
                (CollectionDomainFieldDefinition)PatternSetupEditorFormModel.PatternSetupEditorModel.FieldDefinitionNamed ("PatternSetupCollection");
            this.supportElementListViewControlPatternSetup.PositionChanged += new PositionChangeHandler(PatternSetupEditorModel_PositionChanged);
            // PositionChanged is attached before the list is loaded, so the handler receives
            // position changes from that point on.
            this.supportElementListViewControlPatternSetup.LoadUserControl(PatternSetupEditorFormModel.PatternSetupListViewControlModel);
            InitializeHelpEx(buttonHelp, FormModel.HelpId);
        }

		/// <summary>
		/// This form wires no extra events; the list control's events are attached in
		/// InitializeComponent.
		/// </summary>
		protected override void InitializeEvents()
		{
		}

		protected override void InitializeText()
		{
			this.Text = TextManager.Current[this.Name];
			this.buttonClose.Text = TextManager.Current[this.buttonClose.Name];
            this.buttonHelp.Text = TextManager.Current[this.buttonHelp.Name];
		}

		protected override void InitializeVisually()
		{
			// The base visual setup runs first, and then the form's own icon is set.
			base.InitializeVisually ();
			this.Icon = (System.Drawing.Icon) GraphicResourceManager.Current ["patternsetup"];
		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			this.collectionFieldDefinitionControlPatternSetup.RefeshControls();
		}

		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Selecting the close button moves focus off the grid, so the cell being edited can
			// finish before HandleLeave and Ok run.
			this.buttonClose.Select();
			this.collectionFieldDefinitionControlPatternSetup.HandleLeave();
			PatternSetupEditorFormModel.Ok();
			base.SyrofenForm_Closing(sender,e);
		}
		#endregion

		#region Local members
		private PatternSetupEditorFormModel PatternSetupEditorFormModel
		{
			// Returns null if FormModel is null, and throws if FormModel is some other model type.
			get {return (PatternSetupEditorFormModel) FormModel;}
		}
		#endregion

		#region Framework Events
		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			base.SyrofenForm_Load (sender, e);
			// Restores the element whose id the PositionChanged handler stored last.
			this.PatternSetupEditorFormModel.PatternSetupEditorModel.Position = this.PatternSetupEditorFormModel.PatternSetupEditorModel.InitializePositionFromID(this.PatternSetupEditorFormModel.SelectedElementId);
		}
		#endregion

		#region Event Handling Methods
		private void supportElementListViewControlPatternSetup_ToolbarClicked(object sender, System.EventArgs e)
		{
			this.collectionFieldDefinitionControlPatternSetup.HandleLeave();
			// Calling HandleLeave first ends any open cell edit, so its value is included in the
			// commit.
			this.PatternSetupEditorFormModel.PatternSetupEditorModel.Commit();
		}

		private void supportElementListViewControlPatternSetup_ReportClicked(object sender, System.EventArgs e)
		{
			// Commits the editor model before the report is produced.
			this.PatternSetupEditorFormModel.PatternSetupEditorModel.Commit();
		}
		private void buttonClose_Click(object sender, System.EventArgs e)
		{
            this.collectionFieldDefinitionControlPatternSetup.HandleLeave();
            // Ends the grid edit and commits before the close, which also triggers the closing
            // sequence above.
            this.PatternSetupEditorFormModel.PatternSetupEditorModel.Commit();
			this.Close();
		}

		/// <summary>
		/// Rebuilds the grid's table model with Populate(false) before the redraw, so the rows
		/// match the newly selected element. The cast throws if the table model is some other type.
		/// </summary>
		private void PatternSetupEditorModel_PositionChanged (object aobject, PositionEventArgs apea)
		{
            ((PatternSetupCollectionTableEditorModel)(object)(this.collectionFieldDefinitionControlPatternSetup.FlexGridControl.TableModel)).Populate(false);
            this.RefreshBoundControls (this, new System.EventArgs());
			// Keeps the form model's id in step with the list so the next load can restore the
			// same element.
			this.PatternSetupEditorFormModel.SelectedElementId = this.PatternSetupEditorFormModel.PatternSetupEditorModel.ElementId;
		}

        private void supportElementListViewControlPatternSetup_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
        {
            // Only removals redraw the grid; other kinds of change leave it as it is.
            if (e.ItemChangeType == ItemChangeType.ItemsRemoved)
            {
                RefreshBoundControls(this, EventArgs.Empty);
             }
        }
		#endregion
	}
}
