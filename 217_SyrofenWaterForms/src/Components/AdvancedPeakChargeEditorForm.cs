/*
 * A dialog for editing peak charges: a combo picks the peak charge type, and two grids, each with
 * its own toolbar, hold clock-time and simulation-time peak charges. Every binding comes from the
 * EnergyPricingEditorModel, reached by casting the form model. Committing a combo choice re-reads
 * the bound type and shows only the matching grid panel. A toolbar delete first ends any open cell
 * edit and then removes the selected grid rows. Closing flushes both grids, commits the editor
 * model and then runs the base closing logic.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.EditorModel.Components;

namespace Syrofen.Water.Forms.Components
{
	#region AdvancedPeakChargeEditorForm

	public class AdvancedPeakChargeEditorForm : SyrofenForm
	{
		#region Fields (13) 

        /// <summary>
        /// Disposed in Dispose only when it is non-null.
        /// </summary>
        private IContainer components;
		private Panel panelTop;
		private Panel panelMain;
		/// <summary>
		/// Bound to the "PeakChargeType" field, the same field GetCurrentPeakChargeType reads.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcPeakChargeType;
		private Panel panelButtons;
		private Button buttonHelp;
        private Button buttonClose;
		/// <summary>
		/// Shown or hidden by RefreshPeakChargeType, always the opposite of panelClockTimes.
		/// </summary>
		private Panel panelSimulationTimes;
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl cfdcSimulationTimePeaks;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl cetucSimulationTimes;
		private Panel panelClockTimes;
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl cfdcClockTimePeaks;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl cetucClockTimes;

		#endregion Fields 

		#region Constructors (2) 

		/// <summary>
		/// Constructor required for form designer - don't use.
		/// </summary>
		public AdvancedPeakChargeEditorForm()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// The model passed here is what AdvancedPeakChargeEditorFormModel casts, so it must be of
		/// that type, or every model-backed member throws InvalidCastException.
		/// </summary>
		public AdvancedPeakChargeEditorForm( Syrofen.Framework.Application.SyrofenFormModel formModel ) : base( formModel )
		{
			InitializeComponent();
		}

		#endregion Constructors 

		#region Events (6) 

        #region EventHandlers (3) 

        private void fdcPeakChargeType_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            // Switching the type only changes which panel is visible; both collections keep their
            // rows.
            RefreshPeakChargeType();
        }

        private void cetucClockTimes_Delete(object sender, System.EventArgs e)
        {
            // Force a grid cell edit completion
            try
            {
                // Any exception from ending the edit is discarded, so HandleLeave and the deletion
                // still run.
                cfdcClockTimePeaks.FlexGridControl.GridEndEdit();
            }
            catch { }

            cfdcClockTimePeaks.HandleLeave();
            cfdcClockTimePeaks.FlexGridControl.DeleteSelectedItems();
        }

		/// <summary>
		/// Same steps as the clock-time handler, applied to the simulation-time grid and its
		/// toolbar.
		/// </summary>
		private void cetucSimulationTimes_Delete( object sender, System.EventArgs e )
		{
            // Force a grid cell edit completion
            try
            {
                cfdcSimulationTimePeaks.FlexGridControl.GridEndEdit();
            }
            catch { }

            cfdcSimulationTimePeaks.HandleLeave();
            cfdcSimulationTimePeaks.FlexGridControl.DeleteSelectedItems();
		}

        #endregion EventHandlers 

        #region EventHooks (1) 

		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
            // Ensure final edits complete
            cfdcClockTimePeaks.HandleLeave();
            // Both grids are flushed whatever panel is visible, and this happens before Commit, so
            // the last cell edits are part of what is committed.
            cfdcSimulationTimePeaks.HandleLeave();

            EnergyPricingEditorModel.Commit();

			base.SyrofenForm_Closing (sender, e);
		}

        #endregion EventHooks 

        #region Eventing Infrastructure (2) 

        protected override void DisposeEvents()
        {
            // Removal works with a fresh delegate because delegates compare equal on target and
            // method, so these must name the same handlers that InitializeEvents adds.
            fdcPeakChargeType.ComboSelectionCommitted -= new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(fdcPeakChargeType_ComboSelectionCommitted);
            cetucClockTimes.DeleteClicked -= new System.EventHandler(this.cetucClockTimes_Delete);
            cetucSimulationTimes.DeleteClicked -= new System.EventHandler(this.cetucSimulationTimes_Delete);
        }

        protected override void InitializeEvents()
        {
            fdcPeakChargeType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(fdcPeakChargeType_ComboSelectionCommitted);
            cetucClockTimes.DeleteClicked += new System.EventHandler(this.cetucClockTimes_Delete);
            cetucSimulationTimes.DeleteClicked += new System.EventHandler( this.cetucSimulationTimes_Delete );
        }

        #endregion Eventing Infrastructure 
		#endregion Events 

		#region Methods (10) 

        #region SyrofenFormOverrides (5) 

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                {
                    components.Dispose();
                }
            }

            base.Dispose( disposing );
        }

        protected override void InitializeBindings()
		{
            // The other fields are read through FieldDefinitionNamed, but this one uses
            // BindingFieldDefinitionNamed, whose Value GetCurrentPeakChargeType reads.
            fdcPeakChargeType.FieldDefinition = this.EnergyPricingEditorModel.BindingFieldDefinitionNamed( "PeakChargeType" );

            // An explicit cast, so a field of another type throws InvalidCastException.
            cfdcClockTimePeaks.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition) EnergyPricingEditorModel.FieldDefinitionNamed("ClockTimePeakCharges");
            cfdcClockTimePeaks.FlexGridControl.AllowGlobalEdit = false;


            cfdcSimulationTimePeaks.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)EnergyPricingEditorModel.FieldDefinitionNamed("SimulationTimePeakCharges");
            cfdcSimulationTimePeaks.FlexGridControl.AllowGlobalEdit = false;

            // Runs after both grids receive their field definitions, since each toolbar is loaded
            // from its grid's CollectionTableModel.
            cetucClockTimes.LoadToolbar(cfdcClockTimePeaks.CollectionTableModel, true, true);
            cetucSimulationTimes.LoadToolbar(cfdcSimulationTimePeaks.CollectionTableModel, true, true);

            // Sets the starting panel visibility from the bound value before the user touches the
            // combo.
            RefreshPeakChargeType();

            InitializeHelpEx(buttonHelp, "9014");
		}

		protected override void InitializeText()
		{
            // Title
            this.Text = Syrofen.Support.Support.TextManager.Current[ "Idaho.Forms.Support.AdvancedPeakChargeEditorForm.Title" ];

            // Buttons
            buttonClose.Text = Syrofen.Support.Support.TextManager.Current[buttonClose.Name];
            // Button captions are looked up by control Name, so renaming a button changes its text
            // key.
            buttonHelp.Text = Syrofen.Support.Support.TextManager.Current[buttonHelp.Name];
		}

        protected override void InitializeVisually()
        {
            // Form
            this.Icon = (Icon) Syrofen.Support.Support.GraphicResourceManager.Current[ "energypricing" ];

            // Field definition
            fdcPeakChargeType.ManualSizing = true;
            // With ManualSizing on, the input takes 60 percent of the control's width.
            fdcPeakChargeType.ControlWidthPercent = 60;
            fdcPeakChargeType.ExpandInputControlOverUnitLabel = true;

            // Button panel
            buttonClose.Left = buttonHelp.Left;
            // Close takes the hidden help button's horizontal position.
            buttonHelp.Visible = false;

            base.InitializeVisually();
        }

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            // Refreshes only the combo; the grids are not refreshed here.
            fdcPeakChargeType.RefreshControls();
        }

        #endregion SyrofenFormOverrides 

        #region Infrastructure (2) 

        private PeakChargeType GetCurrentPeakChargeType()
        {
            object poppedValue = EnergyPricingEditorModel.BindingFieldDefinitionNamed("PeakChargeType").Value;

            // An unset value counts as clock time, so a new model opens on the clock-time panel.
            if (poppedValue == null)
            {
                poppedValue = PeakChargeType.ClockTimeType;
            }

            // An unboxing cast, so a boxed value of any type other than PeakChargeType throws
            // InvalidCastException.
            return (PeakChargeType)poppedValue;            
        }

        /// <summary>
        /// Called on initialize and whenever the mode changes.
        /// </summary>
        private void RefreshPeakChargeType()
        {
            PeakChargeType poppedPeakChargeType = GetCurrentPeakChargeType();

            // A value matching neither case leaves both panels exactly as they were.
            switch (poppedPeakChargeType)
            {
            case PeakChargeType.ClockTimeType:
                panelClockTimes.Visible = true;
                panelSimulationTimes.Visible = false;
                break;
            case PeakChargeType.SimulationTimeType:
                panelClockTimes.Visible = false;
                panelSimulationTimes.Visible = true;
                break;
            }            
        }
        #endregion Infrastructure 

        #region Properties (2) 


        private Syrofen.Water.Forms.Application.Components.AdvancedPeakChargeEditorFormModel AdvancedPeakChargeEditorFormModel
		{
			get
			{
				return ( Syrofen.Water.Forms.Application.Components.AdvancedPeakChargeEditorFormModel )FormModel;
			}
		}
        private EnergyPricingEditorModel EnergyPricingEditorModel
        {
            get
            {
                // Resolved through the form model on every access, never cached.
                return AdvancedPeakChargeEditorFormModel.EnergyPricingEditorModel;
            }
        }

        #endregion Properties 

        #region Windows Form Designer generated code (1) 

        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedPeakChargeEditorForm));
            this.panelTop = new System.Windows.Forms.Panel();
            this.fdcPeakChargeType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.panelClockTimes = new System.Windows.Forms.Panel();
            this.cfdcClockTimePeaks = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.cetucClockTimes = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
            this.panelSimulationTimes = new System.Windows.Forms.Panel();
            this.cfdcSimulationTimePeaks = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.cetucSimulationTimes = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
            this.panelTop.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.panelClockTimes.SuspendLayout();
            this.panelSimulationTimes.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.fdcPeakChargeType);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // fdcPeakChargeType
            // 
            resources.ApplyResources(this.fdcPeakChargeType, "fdcPeakChargeType");
            this.fdcPeakChargeType.FieldDefinition = null;
            this.fdcPeakChargeType.FieldDefinitionName = null;
            this.fdcPeakChargeType.InputBackColor = System.Drawing.Color.Empty;
            this.fdcPeakChargeType.Name = "fdcPeakChargeType";
            this.fdcPeakChargeType.ReadOnlyDelegate = null;
            this.fdcPeakChargeType.SupportsTooltips = false;
            this.fdcPeakChargeType.TooltipAutoPopDelay = 0;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.panelSimulationTimes);
            this.panelMain.Controls.Add(this.panelClockTimes);
            this.panelMain.Controls.Add(this.panelButtons);
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonHelp);
            this.panelButtons.Controls.Add(this.buttonClose);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Name = "buttonClose";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
            // 
            // panelClockTimes
            // 
            resources.ApplyResources(this.panelClockTimes, "panelClockTimes");
            this.panelClockTimes.Controls.Add(this.cfdcClockTimePeaks);
            this.panelClockTimes.Controls.Add(this.cetucClockTimes);
            this.panelClockTimes.Name = "panelClockTimes";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelClockTimes, ((bool)(resources.GetObject("panelClockTimes.ShowHelp"))));
            // 
            // cfdcClockTimePeaks
            // 
            this.cfdcClockTimePeaks.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.cfdcClockTimePeaks, "cfdcClockTimePeaks");
            this.cfdcClockTimePeaks.Name = "cfdcClockTimePeaks";
            this.cfdcClockTimePeaks.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.cfdcClockTimePeaks, ((bool)(resources.GetObject("cfdcClockTimePeaks.ShowHelp"))));
            // 
            // cetucClockTimes
            // 
            this.cetucClockTimes.DeleteStatusDelegate = null;
            resources.ApplyResources(this.cetucClockTimes, "cetucClockTimes");
            this.cetucClockTimes.SyrofenContainerControlModel = null;
            this.cetucClockTimes.IsGraphable = false;
            this.cetucClockTimes.IsReportable = false;
            this.cetucClockTimes.IsTablable = false;
            this.cetucClockTimes.Name = "cetucClockTimes";
            this.helpProviderSyrofenForm.SetShowHelp(this.cetucClockTimes, ((bool)(resources.GetObject("cetucClockTimes.ShowHelp"))));
            // 
            // panelSimulationTimes
            // 
            resources.ApplyResources(this.panelSimulationTimes, "panelSimulationTimes");
            this.panelSimulationTimes.Controls.Add(this.cfdcSimulationTimePeaks);
            this.panelSimulationTimes.Controls.Add(this.cetucSimulationTimes);
            this.panelSimulationTimes.Name = "panelSimulationTimes";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelSimulationTimes, ((bool)(resources.GetObject("panelSimulationTimes.ShowHelp"))));
            // 
            // cfdcSimulationTimePeaks
            // 
            this.cfdcSimulationTimePeaks.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.cfdcSimulationTimePeaks, "cfdcSimulationTimePeaks");
            this.cfdcSimulationTimePeaks.Name = "cfdcSimulationTimePeaks";
            this.cfdcSimulationTimePeaks.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.cfdcSimulationTimePeaks, ((bool)(resources.GetObject("cfdcSimulationTimePeaks.ShowHelp"))));
            // 
            // cetucSimulationTimes
            // 
            this.cetucSimulationTimes.DeleteStatusDelegate = null;
            resources.ApplyResources(this.cetucSimulationTimes, "cetucSimulationTimes");
            this.cetucSimulationTimes.SyrofenContainerControlModel = null;
            this.cetucSimulationTimes.IsGraphable = false;
            this.cetucSimulationTimes.IsReportable = false;
            this.cetucSimulationTimes.IsTablable = false;
            this.cetucSimulationTimes.Name = "cetucSimulationTimes";
            this.helpProviderSyrofenForm.SetShowHelp(this.cetucSimulationTimes, ((bool)(resources.GetObject("cetucSimulationTimes.ShowHelp"))));
            // 
            // AdvancedPeakChargeEditorForm
            // 
            this.AcceptButton = this.buttonClose;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvancedPeakChargeEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.panelTop.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.panelClockTimes.ResumeLayout(false);
            this.panelSimulationTimes.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code 

		#endregion Methods 
	}

	#endregion AdvancedPeakChargeEditorForm
}
