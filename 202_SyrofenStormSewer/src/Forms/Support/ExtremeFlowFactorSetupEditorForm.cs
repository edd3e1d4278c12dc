/*
 * Edits extreme flow factor setups in a resizable window. A split container holds the list of
 * setup elements in a fixed-size left panel and, on the right, a grid showing the
 * "ExtremeFlowSetupCollection" field of whichever element is selected. When the selection changes,
 * the PositionChanged handler redraws the grid and stores the new element id on the form model.
 * Load uses that id to restore the position. The close button, toolbar clicks and report clicks
 * each call HandleLeave on the grid before committing the editor model. Window settings are loaded
 * when the form loads and saved when it closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Application.Support;
using Syrofen.Framework.Application;
using Syrofen.Calculations.StormSewer;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.Forms.Support
{
	public class ExtremeFlowFactorSetupEditorForm : SyrofenForm
	{
		#region Fields
		protected System.Windows.Forms.Button buttonClose;
		protected System.Windows.Forms.Button buttonHelp;
		protected Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlUnitLoads;
		protected Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl extremeFlowFactorSetupListViewControl;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.ComponentModel.Container components;
		#endregion

		#region Constructors

		/// <summary>
		/// Passes a null form model to the other constructor, so the layout is built without any
		/// model attached.
		/// </summary>
		public ExtremeFlowFactorSetupEditorForm() : this(null)
		{
		}

		public ExtremeFlowFactorSetupEditorForm(SyrofenFormModel aformmodel) : base(aformmodel)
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
		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose ();
			}
			base.Dispose (disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtremeFlowFactorSetupEditorForm));
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.collectionFieldDefinitionControlUnitLoads = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.extremeFlowFactorSetupListViewControl = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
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
            // collectionFieldDefinitionControlUnitLoads
            // 
            this.collectionFieldDefinitionControlUnitLoads.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.collectionFieldDefinitionControlUnitLoads, "collectionFieldDefinitionControlUnitLoads");
            this.collectionFieldDefinitionControlUnitLoads.Name = "collectionFieldDefinitionControlUnitLoads";
            this.collectionFieldDefinitionControlUnitLoads.NoCollectionDisplayText = "<No Collection>";
            // 
            // extremeFlowFactorSetupListViewControl
            // 
            this.extremeFlowFactorSetupListViewControl.CanEditDelegate = null;
            this.extremeFlowFactorSetupListViewControl.ClearContextMenu = true;
            resources.ApplyResources(this.extremeFlowFactorSetupListViewControl, "extremeFlowFactorSetupListViewControl");
            this.extremeFlowFactorSetupListViewControl.SyrofenContainerControlModel = null;
            this.extremeFlowFactorSetupListViewControl.IsDuplicable = true;
            this.extremeFlowFactorSetupListViewControl.IsEditable = false;
            this.extremeFlowFactorSetupListViewControl.IsGraphable = false;
            this.extremeFlowFactorSetupListViewControl.IsReportable = true;
            this.extremeFlowFactorSetupListViewControl.IsSynchronizableObject = false;
            this.extremeFlowFactorSetupListViewControl.Name = "extremeFlowFactorSetupListViewControl";
            this.extremeFlowFactorSetupListViewControl.SupportsBatchLibraryImport = false;
            this.extremeFlowFactorSetupListViewControl.SupportsComputations = false;
            this.extremeFlowFactorSetupListViewControl.SupportsHelpButton = false;
            this.extremeFlowFactorSetupListViewControl.SupportsImport = false;
            this.extremeFlowFactorSetupListViewControl.ToolbarClicked += new System.EventHandler(this.extremeFlowFactorSetupListViewControl_ToolbarClicked);
            this.extremeFlowFactorSetupListViewControl.ReportClicked += new System.EventHandler(this.extremeFlowFactorSetupListViewControl_ReportClicked);
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.extremeFlowFactorSetupListViewControl);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.collectionFieldDefinitionControlUnitLoads);
            // 
            // ExtremeFlowFactorSetupEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonClose);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExtremeFlowFactorSetupEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region Private Methods
		protected override void InitializeBindings()
		{
			// The explicit cast throws InvalidCastException if the field definition with this name
			// is some other type.
			CollectionDomainFieldDefinition extremeflowfactorSetupCollectionDomainFieldDefinition = (CollectionDomainFieldDefinition) ExtremeFlowFactorSetupEditorFormModel.ExtremeFlowFactorSetupEditorModel.FieldDefinitionNamed ("ExtremeFlowSetupCollection");

			this.collectionFieldDefinitionControlUnitLoads.CollectionDomainFieldDefinition = extremeflowfactorSetupCollectionDomainFieldDefinition;
            // Global edits are allowed here, and the AfterGlobalEdit handler wired in
            // InitializeEvents redraws the grid after each one.
            this.collectionFieldDefinitionControlUnitLoads.FlexGridControl.AllowGlobalEdit = true;
			// The handler is attached before LoadUserControl, so it also receives any position
			// change raised from that point on.
			this.extremeFlowFactorSetupListViewControl.PositionChanged += new PositionChangeHandler (ExtremeFlowFactorSetupEditorModel_PositionChanged);
            this.extremeFlowFactorSetupListViewControl.LoadUserControl(ExtremeFlowFactorSetupEditorFormModel.ExtremeFlowFactorSetupListViewControlModel);
            InitializeHelpEx(buttonHelp, FormModel.HelpId);
			}

		protected override void InitializeEvents()
		{
			this.collectionFieldDefinitionControlUnitLoads.FlexGridControl.AfterGlobalEdit += new GlobalEditEventHandler(FlexGridControl_AfterGlobalEdit);
		}

		protected override void InitializeText()
		{
			this.buttonClose.Text = TextManager.Current[this.buttonClose.Name];
			this.buttonHelp.Text = TextManager.Current[this.buttonHelp.Name];
			this.Text = TextManager.Current [this.Name];
		}

		protected override void InitializeVisually()
		{
			this.Icon = (System.Drawing.Icon) GraphicResourceManager.Current ["extremeflowsetup"];
		}

		protected override void DisposeEvents()
		{
			this.ExtremeFlowFactorSetupEditorFormModel.ExtremeFlowFactorSetupEditorModel.PositionChanged -= new PositionChangeHandler (ExtremeFlowFactorSetupEditorModel_PositionChanged);
			// Removes the AfterGlobalEdit handler that InitializeEvents attached.
			this.collectionFieldDefinitionControlUnitLoads.FlexGridControl.AfterGlobalEdit -= new GlobalEditEventHandler(FlexGridControl_AfterGlobalEdit);
		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			this.collectionFieldDefinitionControlUnitLoads.RefeshControls();
		}

		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Settings are saved before the base closing logic runs.
			base.SaveFormSettings();
			base.SyrofenForm_Closing(sender,e);
		}

        private ExtremeFlowFactorSetupEditorFormModel ExtremeFlowFactorSetupEditorFormModel
		{
			// Returns null if FormModel is null, and throws if FormModel is some other model type.
			get {return (ExtremeFlowFactorSetupEditorFormModel) FormModel;}
		}

		protected override void SyrofenForm_Load(object sender, System.EventArgs e)
		{
			base.LoadFormSettings();
			base.SyrofenForm_Load (sender, e);
            // Restores the selection from SelectedElementId, which the PositionChanged handler
            // keeps current. The position is set after the base load logic has run.
            this.ExtremeFlowFactorSetupEditorFormModel.ExtremeFlowFactorSetupEditorModel.Position = this.ExtremeFlowFactorSetupEditorFormModel.ExtremeFlowFactorSetupEditorModel.InitializePositionFromID(this.ExtremeFlowFactorSetupEditorFormModel.SelectedElementId);
		}
		#endregion

		#region Event Handling Methods
		private void extremeFlowFactorSetupListViewControl_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
		{
			if (e.ItemChangeType == ItemChangeType.ItemsRemoved)
			{
				this.RefreshBoundControls(this, EventArgs.Empty);
			}
		}

		private void ExtremeFlowFactorSetupEditorModel_PositionChanged (object aobject, PositionEventArgs apea)
		{
			this.RefreshBoundControls (this, new System.EventArgs());
			// Keeps the form model's id in step with the list so the next load can restore the
			// same element.
			this.ExtremeFlowFactorSetupEditorFormModel.SelectedElementId = this.ExtremeFlowFactorSetupEditorFormModel.ExtremeFlowFactorSetupEditorModel.ElementId;
		}

        private void buttonClose_Click(object sender, System.EventArgs e)
		{
            // Calling HandleLeave first ends any cell edit still open in the grid, so the pending
            // value is included when Commit runs.
            this.collectionFieldDefinitionControlUnitLoads.HandleLeave();
            this.ExtremeFlowFactorSetupEditorFormModel.ExtremeFlowFactorSetupEditorModel.Commit();
			this.Close();
		}

		private void extremeFlowFactorSetupListViewControl_ToolbarClicked(object sender, System.EventArgs e)
		{
            // Ends any open grid edit and commits before the list carries out its toolbar action.
            this.collectionFieldDefinitionControlUnitLoads.HandleLeave();
            this.ExtremeFlowFactorSetupEditorFormModel.ExtremeFlowFactorSetupEditorModel.Commit();
        }

		private void extremeFlowFactorSetupListViewControl_ReportClicked(object sender, System.EventArgs e)
		{
            // Same sequence as the toolbar handler: end the grid edit, then commit, before the
            // report is produced.
            this.collectionFieldDefinitionControlUnitLoads.HandleLeave();
            this.ExtremeFlowFactorSetupEditorFormModel.ExtremeFlowFactorSetupEditorModel.Commit();
        }

		private void FlexGridControl_AfterGlobalEdit(Syrofen.Framework.Adapting.GlobalEditEventArgs e)
		{
			// A global edit can change many rows at once, so the whole grid is redrawn instead of
			// a single cell.
			RefreshBoundControls(this, EventArgs.Empty);
		}
		#endregion
	}
}
