/*
 * A dialog that lists aquifers in a list-view control beside twelve field controls, each bound to
 * one property of the selected aquifer. The form model exposes a list-view control model, which in
 * turn exposes an editor model, and the form reaches both through that chain of properties. Every
 * format, position or items change on the editor model refreshes all twelve field controls. A
 * position change also writes the current element id back to the form model. On load the editor
 * position is restored from that id, and on closing the editor model commits its edits.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

using Syrofen.StormSewerProduct.Application.Components.SWMM;
using Syrofen.StormSewerProduct.EditorModel.Components.SWMM;
using Syrofen.Framework.Windows.Forms;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;

namespace Syrofen.StormSewerProduct.Forms.Components.SWMM
{
	public class AquiferManagerEditorForm : SyrofenForm
	{
		/// <summary>
		/// Each field control has a null FieldDefinition after InitializeComponent and gets one in
		/// InitializeBindings by its field-definition name.
		/// </summary>
		private FieldDefinitionControl	fieldDefinitionControlPorosity;
		private FieldDefinitionControl	fieldDefinitionControlWiltingPoint;
		private FieldDefinitionControl	fieldDefinitionControlFieldCapacity;
		private FieldDefinitionControl	fieldDefinitionControlAquiferConductivity;
		private FieldDefinitionControl	fieldDefinitionControlConducitivitySlope;
		private FieldDefinitionControl	fieldDefinitionControlTensionSlope;
		private FieldDefinitionControl	fieldDefinitionControlUpperEvaporationFraction;
		private FieldDefinitionControl	fieldDefinitionControlLowerEvaporationDepth;
		private FieldDefinitionControl	fieldDefinitionControlLowerGroundWaterLossRate;
		private FieldDefinitionControl	fieldDefinitionControlBottomElevation;
		private FieldDefinitionControl	fieldDefinitionControlWaterTableElevation;
		private FieldDefinitionControl	fieldDefinitionControlUnsaturatedZoneMoisture;
		private SupportElementListViewControl aquiferElementManagerListViewControl;
		// Required designer variable.
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Only the controls are built here; icon, bindings, events and text are supplied by the
		/// overrides below.
		/// </summary>
		public AquiferManagerEditorForm( SyrofenFormModel aformmodelSyrofen ) : base( aformmodelSyrofen )
		{
			//Required for Windows Form Designer support

			InitializeComponent( );
		}

		protected override void InitializeVisually()
		{
			base.InitializeVisually ();

			// The "as" cast leaves Icon null if the resource under that key is not an Icon.
			this.Icon = GraphicResourceManager.Current[ "aquifer" ] as System.Drawing.Icon;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The form disposes its FormModel, so the model must not be shared with another
				// form that outlives this one.
				if( FormModel != null )
				{
					FormModel.Dispose();
				}


				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AquiferManagerEditorForm));
			this.fieldDefinitionControlPorosity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlWiltingPoint = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlFieldCapacity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlAquiferConductivity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlConducitivitySlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlTensionSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlUpperEvaporationFraction = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlLowerEvaporationDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlLowerGroundWaterLossRate = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlBottomElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlWaterTableElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlUnsaturatedZoneMoisture = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.aquiferElementManagerListViewControl = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
			this.SuspendLayout();
			// 
			// fieldDefinitionControlPorosity
			// 
			this.fieldDefinitionControlPorosity.FieldDefinition = null;
			this.fieldDefinitionControlPorosity.FieldDefinitionName = null;
			this.fieldDefinitionControlPorosity.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlPorosity, "fieldDefinitionControlPorosity");
			this.fieldDefinitionControlPorosity.Name = "fieldDefinitionControlPorosity";
			this.fieldDefinitionControlPorosity.ReadOnlyDelegate = null;
			this.fieldDefinitionControlPorosity.StandardCheckBox = false;
			this.fieldDefinitionControlPorosity.SupportsTooltips = false;
			this.fieldDefinitionControlPorosity.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlPorosity.UseDropdownButton = false;
			this.fieldDefinitionControlPorosity.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlWiltingPoint
			// 
			this.fieldDefinitionControlWiltingPoint.FieldDefinition = null;
			this.fieldDefinitionControlWiltingPoint.FieldDefinitionName = null;
			this.fieldDefinitionControlWiltingPoint.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlWiltingPoint, "fieldDefinitionControlWiltingPoint");
			this.fieldDefinitionControlWiltingPoint.Name = "fieldDefinitionControlWiltingPoint";
			this.fieldDefinitionControlWiltingPoint.ReadOnlyDelegate = null;
			this.fieldDefinitionControlWiltingPoint.StandardCheckBox = false;
			this.fieldDefinitionControlWiltingPoint.SupportsTooltips = false;
			this.fieldDefinitionControlWiltingPoint.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlWiltingPoint.UseDropdownButton = false;
			this.fieldDefinitionControlWiltingPoint.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlFieldCapacity
			// 
			this.fieldDefinitionControlFieldCapacity.FieldDefinition = null;
			this.fieldDefinitionControlFieldCapacity.FieldDefinitionName = null;
			this.fieldDefinitionControlFieldCapacity.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlFieldCapacity, "fieldDefinitionControlFieldCapacity");
			this.fieldDefinitionControlFieldCapacity.Name = "fieldDefinitionControlFieldCapacity";
			this.fieldDefinitionControlFieldCapacity.ReadOnlyDelegate = null;
			this.fieldDefinitionControlFieldCapacity.StandardCheckBox = false;
			this.fieldDefinitionControlFieldCapacity.SupportsTooltips = false;
			this.fieldDefinitionControlFieldCapacity.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlFieldCapacity.UseDropdownButton = false;
			this.fieldDefinitionControlFieldCapacity.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlAquiferConductivity
			// 
			this.fieldDefinitionControlAquiferConductivity.FieldDefinition = null;
			this.fieldDefinitionControlAquiferConductivity.FieldDefinitionName = null;
			this.fieldDefinitionControlAquiferConductivity.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlAquiferConductivity, "fieldDefinitionControlAquiferConductivity");
			this.fieldDefinitionControlAquiferConductivity.Name = "fieldDefinitionControlAquiferConductivity";
			this.fieldDefinitionControlAquiferConductivity.ReadOnlyDelegate = null;
			this.fieldDefinitionControlAquiferConductivity.StandardCheckBox = false;
			this.fieldDefinitionControlAquiferConductivity.SupportsTooltips = false;
			this.fieldDefinitionControlAquiferConductivity.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlAquiferConductivity.UseDropdownButton = false;
			this.fieldDefinitionControlAquiferConductivity.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlConducitivitySlope
			// 
			this.fieldDefinitionControlConducitivitySlope.FieldDefinition = null;
			this.fieldDefinitionControlConducitivitySlope.FieldDefinitionName = null;
			this.fieldDefinitionControlConducitivitySlope.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlConducitivitySlope, "fieldDefinitionControlConducitivitySlope");
			this.fieldDefinitionControlConducitivitySlope.Name = "fieldDefinitionControlConducitivitySlope";
			this.fieldDefinitionControlConducitivitySlope.ReadOnlyDelegate = null;
			this.fieldDefinitionControlConducitivitySlope.StandardCheckBox = false;
			this.fieldDefinitionControlConducitivitySlope.SupportsTooltips = false;
			this.fieldDefinitionControlConducitivitySlope.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlConducitivitySlope.UseDropdownButton = false;
			this.fieldDefinitionControlConducitivitySlope.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlTensionSlope
			// 
			this.fieldDefinitionControlTensionSlope.FieldDefinition = null;
			this.fieldDefinitionControlTensionSlope.FieldDefinitionName = null;
			this.fieldDefinitionControlTensionSlope.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlTensionSlope, "fieldDefinitionControlTensionSlope");
			this.fieldDefinitionControlTensionSlope.Name = "fieldDefinitionControlTensionSlope";
			this.fieldDefinitionControlTensionSlope.ReadOnlyDelegate = null;
			this.fieldDefinitionControlTensionSlope.StandardCheckBox = false;
			this.fieldDefinitionControlTensionSlope.SupportsTooltips = false;
			this.fieldDefinitionControlTensionSlope.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlTensionSlope.UseDropdownButton = false;
			this.fieldDefinitionControlTensionSlope.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlUpperEvaporationFraction
			// 
			this.fieldDefinitionControlUpperEvaporationFraction.FieldDefinition = null;
			this.fieldDefinitionControlUpperEvaporationFraction.FieldDefinitionName = null;
			this.fieldDefinitionControlUpperEvaporationFraction.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlUpperEvaporationFraction, "fieldDefinitionControlUpperEvaporationFraction");
			this.fieldDefinitionControlUpperEvaporationFraction.Name = "fieldDefinitionControlUpperEvaporationFraction";
			this.fieldDefinitionControlUpperEvaporationFraction.ReadOnlyDelegate = null;
			this.fieldDefinitionControlUpperEvaporationFraction.StandardCheckBox = false;
			this.fieldDefinitionControlUpperEvaporationFraction.SupportsTooltips = false;
			this.fieldDefinitionControlUpperEvaporationFraction.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlUpperEvaporationFraction.UseDropdownButton = false;
			this.fieldDefinitionControlUpperEvaporationFraction.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlLowerEvaporationDepth
			// 
			this.fieldDefinitionControlLowerEvaporationDepth.FieldDefinition = null;
			this.fieldDefinitionControlLowerEvaporationDepth.FieldDefinitionName = null;
			this.fieldDefinitionControlLowerEvaporationDepth.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlLowerEvaporationDepth, "fieldDefinitionControlLowerEvaporationDepth");
			this.fieldDefinitionControlLowerEvaporationDepth.Name = "fieldDefinitionControlLowerEvaporationDepth";
			this.fieldDefinitionControlLowerEvaporationDepth.ReadOnlyDelegate = null;
			this.fieldDefinitionControlLowerEvaporationDepth.StandardCheckBox = false;
			this.fieldDefinitionControlLowerEvaporationDepth.SupportsTooltips = false;
			this.fieldDefinitionControlLowerEvaporationDepth.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlLowerEvaporationDepth.UseDropdownButton = false;
			this.fieldDefinitionControlLowerEvaporationDepth.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlLowerGroundWaterLossRate
			// 
			this.fieldDefinitionControlLowerGroundWaterLossRate.FieldDefinition = null;
			this.fieldDefinitionControlLowerGroundWaterLossRate.FieldDefinitionName = null;
			this.fieldDefinitionControlLowerGroundWaterLossRate.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlLowerGroundWaterLossRate, "fieldDefinitionControlLowerGroundWaterLossRate");
			this.fieldDefinitionControlLowerGroundWaterLossRate.Name = "fieldDefinitionControlLowerGroundWaterLossRate";
			this.fieldDefinitionControlLowerGroundWaterLossRate.ReadOnlyDelegate = null;
			this.fieldDefinitionControlLowerGroundWaterLossRate.StandardCheckBox = false;
			this.fieldDefinitionControlLowerGroundWaterLossRate.SupportsTooltips = false;
			this.fieldDefinitionControlLowerGroundWaterLossRate.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlLowerGroundWaterLossRate.UseDropdownButton = false;
			this.fieldDefinitionControlLowerGroundWaterLossRate.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlBottomElevation
			// 
			this.fieldDefinitionControlBottomElevation.FieldDefinition = null;
			this.fieldDefinitionControlBottomElevation.FieldDefinitionName = null;
			this.fieldDefinitionControlBottomElevation.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlBottomElevation, "fieldDefinitionControlBottomElevation");
			this.fieldDefinitionControlBottomElevation.Name = "fieldDefinitionControlBottomElevation";
			this.fieldDefinitionControlBottomElevation.ReadOnlyDelegate = null;
			this.fieldDefinitionControlBottomElevation.StandardCheckBox = false;
			this.fieldDefinitionControlBottomElevation.SupportsTooltips = false;
			this.fieldDefinitionControlBottomElevation.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlBottomElevation.UseDropdownButton = false;
			this.fieldDefinitionControlBottomElevation.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlWaterTableElevation
			// 
			this.fieldDefinitionControlWaterTableElevation.FieldDefinition = null;
			this.fieldDefinitionControlWaterTableElevation.FieldDefinitionName = null;
			this.fieldDefinitionControlWaterTableElevation.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlWaterTableElevation, "fieldDefinitionControlWaterTableElevation");
			this.fieldDefinitionControlWaterTableElevation.Name = "fieldDefinitionControlWaterTableElevation";
			this.fieldDefinitionControlWaterTableElevation.ReadOnlyDelegate = null;
			this.fieldDefinitionControlWaterTableElevation.StandardCheckBox = false;
			this.fieldDefinitionControlWaterTableElevation.SupportsTooltips = false;
			this.fieldDefinitionControlWaterTableElevation.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlWaterTableElevation.UseDropdownButton = false;
			this.fieldDefinitionControlWaterTableElevation.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlUnsaturatedZoneMoisture
			// 
			this.fieldDefinitionControlUnsaturatedZoneMoisture.FieldDefinition = null;
			this.fieldDefinitionControlUnsaturatedZoneMoisture.FieldDefinitionName = null;
			this.fieldDefinitionControlUnsaturatedZoneMoisture.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlUnsaturatedZoneMoisture, "fieldDefinitionControlUnsaturatedZoneMoisture");
			this.fieldDefinitionControlUnsaturatedZoneMoisture.Name = "fieldDefinitionControlUnsaturatedZoneMoisture";
			this.fieldDefinitionControlUnsaturatedZoneMoisture.ReadOnlyDelegate = null;
			this.fieldDefinitionControlUnsaturatedZoneMoisture.StandardCheckBox = false;
			this.fieldDefinitionControlUnsaturatedZoneMoisture.SupportsTooltips = false;
			this.fieldDefinitionControlUnsaturatedZoneMoisture.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlUnsaturatedZoneMoisture.UseDropdownButton = false;
			this.fieldDefinitionControlUnsaturatedZoneMoisture.UseExtraEditButton2 = false;
			// 
			// aquiferElementManagerListViewControl
			// 
			resources.ApplyResources(this.aquiferElementManagerListViewControl, "aquiferElementManagerListViewControl");
			this.aquiferElementManagerListViewControl.CanEditDelegate = null;
			this.aquiferElementManagerListViewControl.ClearContextMenu = true;
			this.aquiferElementManagerListViewControl.SyrofenContainerControlModel = null;
			this.aquiferElementManagerListViewControl.IncludeEditContextMenuItem = true;
			this.aquiferElementManagerListViewControl.IsDuplicable = false;
			this.aquiferElementManagerListViewControl.IsEditable = false;
			this.aquiferElementManagerListViewControl.IsGraphable = false;
			this.aquiferElementManagerListViewControl.IsReportable = true;
			this.aquiferElementManagerListViewControl.IsSynchronizableObject = false;
			this.aquiferElementManagerListViewControl.Name = "aquiferElementManagerListViewControl";
			this.aquiferElementManagerListViewControl.SupportsBatchLibraryImport = false;
			this.aquiferElementManagerListViewControl.SupportsComputations = false;
			this.aquiferElementManagerListViewControl.SupportsHelpButton = true;
			this.aquiferElementManagerListViewControl.SupportsImport = false;
			this.aquiferElementManagerListViewControl.HelpClicked += new System.EventHandler(this.ListViewControl_HelpClicked);
			// 
			// AquiferManagerEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.aquiferElementManagerListViewControl);
			this.Controls.Add(this.fieldDefinitionControlUnsaturatedZoneMoisture);
			this.Controls.Add(this.fieldDefinitionControlWaterTableElevation);
			this.Controls.Add(this.fieldDefinitionControlBottomElevation);
			this.Controls.Add(this.fieldDefinitionControlLowerGroundWaterLossRate);
			this.Controls.Add(this.fieldDefinitionControlLowerEvaporationDepth);
			this.Controls.Add(this.fieldDefinitionControlUpperEvaporationFraction);
			this.Controls.Add(this.fieldDefinitionControlTensionSlope);
			this.Controls.Add(this.fieldDefinitionControlConducitivitySlope);
			this.Controls.Add(this.fieldDefinitionControlAquiferConductivity);
			this.Controls.Add(this.fieldDefinitionControlFieldCapacity);
			this.Controls.Add(this.fieldDefinitionControlWiltingPoint);
			this.Controls.Add(this.fieldDefinitionControlPorosity);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AquiferManagerEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.Tag = "aquiferElementManagerListViewControl";
			this.ResumeLayout(false);

		}
		#endregion

		protected override void InitializeBindings()
		{
			// This topic id is repeated in ListViewControl_HelpClicked; change both together.
			base.InitializeHelpEx( this, "35086" );

			// The list view is loaded with the same control model whose editor model supplies the
			// field definitions below.
			aquiferElementManagerListViewControl.LoadUserControl( AquiferControlModel );
			// The quoted strings are the keys, not the control names: the slope control is spelled
			// "Conducitivity" while its key is "ConductivitySlope", and the loss-rate key uses
			// "Groundwater" in lower case.
			fieldDefinitionControlAquiferConductivity.FieldDefinition = AquiferEditorModel.BindingFieldDefinitionNamed( "Aquifers_AquiferConductivity" );
			fieldDefinitionControlBottomElevation.FieldDefinition = AquiferEditorModel.BindingFieldDefinitionNamed( "Aquifers_BottomElevation" );
			fieldDefinitionControlConducitivitySlope.FieldDefinition = AquiferEditorModel.BindingFieldDefinitionNamed( "Aquifers_ConductivitySlope" );
			fieldDefinitionControlFieldCapacity.FieldDefinition = AquiferEditorModel.BindingFieldDefinitionNamed( "Aquifers_FieldCapacity" );
			fieldDefinitionControlLowerEvaporationDepth.FieldDefinition = AquiferEditorModel.BindingFieldDefinitionNamed( "Aquifers_LowerEvaporationDepth" );
			fieldDefinitionControlLowerGroundWaterLossRate.FieldDefinition = AquiferEditorModel.BindingFieldDefinitionNamed( "Aquifers_LowerGroundwaterLossRate" );
			fieldDefinitionControlPorosity.FieldDefinition = AquiferEditorModel.BindingFieldDefinitionNamed( "Aquifers_Porosity" );
			fieldDefinitionControlTensionSlope.FieldDefinition = AquiferEditorModel.BindingFieldDefinitionNamed( "Aquifers_TensionSlope" );
			fieldDefinitionControlUnsaturatedZoneMoisture.FieldDefinition = AquiferEditorModel.BindingFieldDefinitionNamed( "Aquifers_UnsaturatedZoneMoisture" );
			fieldDefinitionControlUpperEvaporationFraction.FieldDefinition = AquiferEditorModel.BindingFieldDefinitionNamed( "Aquifers_UpperEvaporationFraction" );
			fieldDefinitionControlWaterTableElevation.FieldDefinition = AquiferEditorModel.BindingFieldDefinitionNamed( "Aquifers_WaterTableElevation" );
			fieldDefinitionControlWiltingPoint.FieldDefinition = AquiferEditorModel.BindingFieldDefinitionNamed( "Aquifers_WiltingPoint" );
		}

		protected override void InitializeEvents()
		{
			// Each handler ends in RefreshBoundControls, so any change on the editor model redraws
			// every field control.
			AquiferEditorModel.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(AquiferEditorModel_FormatChanged);
			AquiferEditorModel.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(AquiferEditorModel_PositionChanged);
			AquiferEditorModel.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(AquiferEditorModel_ItemsChanged);
		}

		protected override void InitializeText()
		{
			this.Text = TextManager.Current[ this.Name ];
		}

		protected override void DisposeEvents()
		{
			// These removals must match the subscriptions in InitializeEvents. Delegates built
			// from the same method on the same instance compare equal, so removal works.
			AquiferEditorModel.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler(AquiferEditorModel_FormatChanged);
			AquiferEditorModel.PositionChanged -= new Syrofen.Framework.Adapting.PositionChangeHandler(AquiferEditorModel_PositionChanged);
			AquiferEditorModel.ItemsChanged -= new Syrofen.Framework.Adapting.ItemsChangedEventHandler(AquiferEditorModel_ItemsChanged);

			base.DisposeEvents();
		}

		/// <summary>
		/// A field control added to the form must also be bound in InitializeBindings and refreshed
		/// here, or it will show stale values after a change.
		/// </summary>
		protected override void RefreshBoundControls( object aoSender, EventArgs aea )
		{
			fieldDefinitionControlAquiferConductivity.RefreshControls();
			fieldDefinitionControlBottomElevation.RefreshControls();
			fieldDefinitionControlConducitivitySlope.RefreshControls();
			fieldDefinitionControlFieldCapacity.RefreshControls();
			fieldDefinitionControlLowerEvaporationDepth.RefreshControls();
			fieldDefinitionControlLowerGroundWaterLossRate.RefreshControls();
			fieldDefinitionControlPorosity.RefreshControls();
			fieldDefinitionControlTensionSlope.RefreshControls();
			fieldDefinitionControlUnsaturatedZoneMoisture.RefreshControls();
			fieldDefinitionControlUpperEvaporationFraction.RefreshControls();
			fieldDefinitionControlWaterTableElevation.RefreshControls();
			fieldDefinitionControlWiltingPoint.RefreshControls();
		}

		protected override void SyrofenForm_Closing( object sender, System.ComponentModel.CancelEventArgs e )
		{
			// Focus moves off the field controls to the list view before Commit. Both steps happen
			// before the base closing logic runs.
			aquiferElementManagerListViewControl.Select();
			AquiferEditorModel.Commit();
			base.SyrofenForm_Closing (sender, e);
		}

		private AquiferManagerEditorFormModel		AquiferFormModel
		{
			// This throws InvalidCastException if the form was constructed with a form model of
			// any other type.
			get{ return (AquiferManagerEditorFormModel)FormModel; }
		}

		private AquiferManagerListViewControlModel AquiferControlModel
		{
			get { return AquiferFormModel.AquiferListViewControlModel; }
		}

		private AquiferElementListViewEditorModel AquiferEditorModel
		{
			// The chain is walked again on each access, so a replaced control model or editor
			// model is picked up.
			get { return AquiferControlModel.AquiferListViewEditorModel; }
		}

		protected override void SyrofenForm_Load( object sender, EventArgs e )
		{
			// Settings load before the base load. The position is set after the base load, once
			// the bindings exist.
			LoadFormSettings();

			base.SyrofenForm_Load( sender, e );

			// InitializePositionFromID turns the stored SelectedElementId into a list position for
			// the editor model.
			AquiferFormModel.AquiferListViewControlModel.AquiferListViewEditorModel.Position = AquiferFormModel.AquiferListViewControlModel.AquiferListViewEditorModel
				.InitializePositionFromID( AquiferFormModel.SelectedElementId );			
		}

		private void AquiferEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			RefreshBoundControls( aobject, afea );
		}

		private void AquiferEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
		{
			RefreshBoundControls( aobject, apea );

			// Storing the id here lets the next load restore the same aquifer through
			// InitializePositionFromID.
			AquiferFormModel.SelectedElementId = AquiferFormModel.AquiferListViewControlModel.AquiferListViewEditorModel.ElementId;
		}

		private void AquiferEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			RefreshBoundControls( aobject, e );
		}

		private void ListViewControl_HelpClicked( object sender, EventArgs e )
		{
			// Opens the same help topic as the one registered in InitializeBindings, in a
			// topic-only window.
			HtmlHelp.ShowHelp( this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "35086" );
		}
	}
}
