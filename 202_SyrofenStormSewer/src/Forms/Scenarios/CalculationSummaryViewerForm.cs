/*
 * Displays a calculation summary for a storm sewer scenario, with all data coming from the form
 * model passed to the constructor. The first tab holds field definition controls. Each control is
 * bound by name to a field of the model's CalculationOptionsSummary. Four other tabs hold grids
 * bound to the catchment, general, node and gutter table models. A FormatChanged handler on the
 * options summary re-renders the field controls. It is attached in InitializeEvents and detached
 * in DisposeEvents, which Dispose calls. The Report button hands the model a text-measuring
 * delegate tied to this form's Graphics.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Support;
using Syrofen.Framework.Windows;

using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.StormSewer.Application.Scenarios;

namespace Syrofen.StormSewer.Forms.Scenarios
{
	/// <summary>
	/// Holds no data of its own besides its controls. Everything it shows is read through
	/// FormModel, cast to CalculationSummaryViewerFormModelBase.
	/// </summary>
	public class CalculationSummaryViewerForm : SyrofenForm
	{
		#region Controls
		/// <summary>
		/// The only protected control, so derived forms can reach the tab control to add or remove
		/// pages.
		/// </summary>
		protected System.Windows.Forms.TabControl tabControlCaclculationSummary;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.TabPage tabPageCalculationOptions;
		private System.Windows.Forms.TabPage tabPageCatchmentSummary;
		private System.Windows.Forms.TabPage tabPageGeneralSummary;
		private System.Windows.Forms.TabPage tabPageGutterSummary;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlCatchmentSummary;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCalculationOptionsTotalSimulation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCalculationOptionsCalculationTimeStep;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCalculationOptionsOutputIncrement;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCalculationOptionsHydrologicTimeStep;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCalculationOptionsYIterationTolerance;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCalculationOptionsLPICoefficient;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCalculationOptionsNRWeightingCoefficient;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCalculationOptionsComputationDistance;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlGeneralSummary;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCalculationOptionsLabel;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlGutterSummary;
		private TabPage tabPageNodeSummary;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlNodeSummary;
		private Button buttonReport;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlVirtualFlowDepth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlActiveCombinationInletSag;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNeglectSideFlow;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlActiveCombinationInletGrade;
		#endregion
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The form model goes to the base form, which keeps it as FormModel. Dispose later
		/// disposes it, so this form owns it from here on.
		/// </summary>
		public CalculationSummaryViewerForm( SyrofenFormModel aformmodel )
			: base( aformmodel )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// InitializeBindings calls InitializeHelpEx again on the same button with a different
			// topic, so the topic in effect depends on which call runs last.
			base.InitializeHelpEx( buttonHelp, "35092" );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed cleanup runs only when called through Dispose(), not from a finalizer.
			if( disposing )
			{
				//Free all the event stuff
				DisposeEvents();
				
				// DisposeEvents has already run by this point. It reads the options summary
				// through FormModel, so it must come before the model is disposed.
				if( FormModel != null )
					FormModel.Dispose();

				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base form is disposed on both the managed and finalizer paths.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalculationSummaryViewerForm));
			this.tabControlCaclculationSummary = new System.Windows.Forms.TabControl();
			this.tabPageCalculationOptions = new System.Windows.Forms.TabPage();
			this.fieldDefinitionControlActiveCombinationInletGrade = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlActiveCombinationInletSag = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlNeglectSideFlow = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlVirtualFlowDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlCalculationOptionsYIterationTolerance = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlCalculationOptionsComputationDistance = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlCalculationOptionsNRWeightingCoefficient = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlCalculationOptionsLPICoefficient = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlCalculationOptionsLabel = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlCalculationOptionsHydrologicTimeStep = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlCalculationOptionsOutputIncrement = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlCalculationOptionsCalculationTimeStep = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlCalculationOptionsTotalSimulation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.tabPageCatchmentSummary = new System.Windows.Forms.TabPage();
			this.flexGridControlCatchmentSummary = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageGeneralSummary = new System.Windows.Forms.TabPage();
			this.flexGridControlGeneralSummary = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageNodeSummary = new System.Windows.Forms.TabPage();
			this.flexGridControlNodeSummary = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageGutterSummary = new System.Windows.Forms.TabPage();
			this.flexGridControlGutterSummary = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonReport = new System.Windows.Forms.Button();
			this.tabControlCaclculationSummary.SuspendLayout();
			this.tabPageCalculationOptions.SuspendLayout();
			this.tabPageCatchmentSummary.SuspendLayout();
			this.tabPageGeneralSummary.SuspendLayout();
			this.tabPageNodeSummary.SuspendLayout();
			this.tabPageGutterSummary.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControlCaclculationSummary
			// 
			resources.ApplyResources(this.tabControlCaclculationSummary, "tabControlCaclculationSummary");
			this.tabControlCaclculationSummary.Controls.Add(this.tabPageCalculationOptions);
			this.tabControlCaclculationSummary.Controls.Add(this.tabPageCatchmentSummary);
			this.tabControlCaclculationSummary.Controls.Add(this.tabPageGeneralSummary);
			this.tabControlCaclculationSummary.Controls.Add(this.tabPageNodeSummary);
			this.tabControlCaclculationSummary.Controls.Add(this.tabPageGutterSummary);
			this.tabControlCaclculationSummary.Name = "tabControlCaclculationSummary";
			this.tabControlCaclculationSummary.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlCaclculationSummary, ((bool)(resources.GetObject("tabControlCaclculationSummary.ShowHelp"))));
			// 
			// tabPageCalculationOptions
			// 
			this.tabPageCalculationOptions.Controls.Add(this.fieldDefinitionControlActiveCombinationInletGrade);
			this.tabPageCalculationOptions.Controls.Add(this.fieldDefinitionControlActiveCombinationInletSag);
			this.tabPageCalculationOptions.Controls.Add(this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow);
			this.tabPageCalculationOptions.Controls.Add(this.fieldDefinitionControlNeglectSideFlow);
			this.tabPageCalculationOptions.Controls.Add(this.fieldDefinitionControlVirtualFlowDepth);
			this.tabPageCalculationOptions.Controls.Add(this.fieldDefinitionControlCalculationOptionsYIterationTolerance);
			this.tabPageCalculationOptions.Controls.Add(this.fieldDefinitionControlCalculationOptionsComputationDistance);
			this.tabPageCalculationOptions.Controls.Add(this.fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient);
			this.tabPageCalculationOptions.Controls.Add(this.fieldDefinitionControlCalculationOptionsNRWeightingCoefficient);
			this.tabPageCalculationOptions.Controls.Add(this.fieldDefinitionControlCalculationOptionsLPICoefficient);
			this.tabPageCalculationOptions.Controls.Add(this.fieldDefinitionControlCalculationOptionsLabel);
			this.tabPageCalculationOptions.Controls.Add(this.fieldDefinitionControlCalculationOptionsHydrologicTimeStep);
			this.tabPageCalculationOptions.Controls.Add(this.fieldDefinitionControlCalculationOptionsOutputIncrement);
			this.tabPageCalculationOptions.Controls.Add(this.fieldDefinitionControlCalculationOptionsCalculationTimeStep);
			this.tabPageCalculationOptions.Controls.Add(this.fieldDefinitionControlCalculationOptionsTotalSimulation);
			resources.ApplyResources(this.tabPageCalculationOptions, "tabPageCalculationOptions");
			this.tabPageCalculationOptions.Name = "tabPageCalculationOptions";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageCalculationOptions, ((bool)(resources.GetObject("tabPageCalculationOptions.ShowHelp"))));
			// 
			// fieldDefinitionControlActiveCombinationInletGrade
			// 
			this.fieldDefinitionControlActiveCombinationInletGrade.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlActiveCombinationInletGrade.FieldDefinition = null;
			this.fieldDefinitionControlActiveCombinationInletGrade.FieldDefinitionName = null;
			this.fieldDefinitionControlActiveCombinationInletGrade.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlActiveCombinationInletGrade, "fieldDefinitionControlActiveCombinationInletGrade");
			this.fieldDefinitionControlActiveCombinationInletGrade.Name = "fieldDefinitionControlActiveCombinationInletGrade";
			this.fieldDefinitionControlActiveCombinationInletGrade.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlActiveCombinationInletGrade, ((bool)(resources.GetObject("fieldDefinitionControlActiveCombinationInletGrade.ShowHelp"))));
			this.fieldDefinitionControlActiveCombinationInletGrade.StandardCheckBox = false;
			this.fieldDefinitionControlActiveCombinationInletGrade.SupportsTooltips = false;
			this.fieldDefinitionControlActiveCombinationInletGrade.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlActiveCombinationInletGrade.UseDropdownButton = false;
			this.fieldDefinitionControlActiveCombinationInletGrade.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlActiveCombinationInletSag
			// 
			this.fieldDefinitionControlActiveCombinationInletSag.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlActiveCombinationInletSag.FieldDefinition = null;
			this.fieldDefinitionControlActiveCombinationInletSag.FieldDefinitionName = null;
			this.fieldDefinitionControlActiveCombinationInletSag.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlActiveCombinationInletSag, "fieldDefinitionControlActiveCombinationInletSag");
			this.fieldDefinitionControlActiveCombinationInletSag.Name = "fieldDefinitionControlActiveCombinationInletSag";
			this.fieldDefinitionControlActiveCombinationInletSag.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlActiveCombinationInletSag, ((bool)(resources.GetObject("fieldDefinitionControlActiveCombinationInletSag.ShowHelp"))));
			this.fieldDefinitionControlActiveCombinationInletSag.StandardCheckBox = false;
			this.fieldDefinitionControlActiveCombinationInletSag.SupportsTooltips = false;
			this.fieldDefinitionControlActiveCombinationInletSag.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlActiveCombinationInletSag.UseDropdownButton = false;
			this.fieldDefinitionControlActiveCombinationInletSag.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow
			// 
			this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.FieldDefinition = null;
			this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.FieldDefinitionName = null;
			this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow, "fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow");
			this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.Name = "fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow";
			this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow, ((bool)(resources.GetObject("fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.ShowHelp"))));
			this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.StandardCheckBox = false;
			this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.SupportsTooltips = false;
			this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.UseDropdownButton = false;
			this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlNeglectSideFlow
			// 
			this.fieldDefinitionControlNeglectSideFlow.FieldDefinition = null;
			this.fieldDefinitionControlNeglectSideFlow.FieldDefinitionName = null;
			this.fieldDefinitionControlNeglectSideFlow.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlNeglectSideFlow, "fieldDefinitionControlNeglectSideFlow");
			this.fieldDefinitionControlNeglectSideFlow.Name = "fieldDefinitionControlNeglectSideFlow";
			this.fieldDefinitionControlNeglectSideFlow.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlNeglectSideFlow, ((bool)(resources.GetObject("fieldDefinitionControlNeglectSideFlow.ShowHelp"))));
			this.fieldDefinitionControlNeglectSideFlow.StandardCheckBox = false;
			this.fieldDefinitionControlNeglectSideFlow.SupportsTooltips = false;
			this.fieldDefinitionControlNeglectSideFlow.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlNeglectSideFlow.UseDropdownButton = false;
			this.fieldDefinitionControlNeglectSideFlow.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlVirtualFlowDepth
			// 
			this.fieldDefinitionControlVirtualFlowDepth.FieldDefinition = null;
			this.fieldDefinitionControlVirtualFlowDepth.FieldDefinitionName = null;
			this.fieldDefinitionControlVirtualFlowDepth.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlVirtualFlowDepth, "fieldDefinitionControlVirtualFlowDepth");
			this.fieldDefinitionControlVirtualFlowDepth.Name = "fieldDefinitionControlVirtualFlowDepth";
			this.fieldDefinitionControlVirtualFlowDepth.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlVirtualFlowDepth, ((bool)(resources.GetObject("fieldDefinitionControlVirtualFlowDepth.ShowHelp"))));
			this.fieldDefinitionControlVirtualFlowDepth.StandardCheckBox = false;
			this.fieldDefinitionControlVirtualFlowDepth.SupportsTooltips = false;
			this.fieldDefinitionControlVirtualFlowDepth.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlVirtualFlowDepth.UseDropdownButton = false;
			this.fieldDefinitionControlVirtualFlowDepth.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlCalculationOptionsYIterationTolerance
			// 
			this.fieldDefinitionControlCalculationOptionsYIterationTolerance.FieldDefinition = null;
			this.fieldDefinitionControlCalculationOptionsYIterationTolerance.FieldDefinitionName = null;
			this.fieldDefinitionControlCalculationOptionsYIterationTolerance.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlCalculationOptionsYIterationTolerance, "fieldDefinitionControlCalculationOptionsYIterationTolerance");
			this.fieldDefinitionControlCalculationOptionsYIterationTolerance.Name = "fieldDefinitionControlCalculationOptionsYIterationTolerance";
			this.fieldDefinitionControlCalculationOptionsYIterationTolerance.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCalculationOptionsYIterationTolerance, ((bool)(resources.GetObject("fieldDefinitionControlCalculationOptionsYIterationTolerance.ShowHelp"))));
			this.fieldDefinitionControlCalculationOptionsYIterationTolerance.StandardCheckBox = false;
			this.fieldDefinitionControlCalculationOptionsYIterationTolerance.SupportsTooltips = false;
			this.fieldDefinitionControlCalculationOptionsYIterationTolerance.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlCalculationOptionsYIterationTolerance.UseDropdownButton = false;
			this.fieldDefinitionControlCalculationOptionsYIterationTolerance.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlCalculationOptionsComputationDistance
			// 
			this.fieldDefinitionControlCalculationOptionsComputationDistance.FieldDefinition = null;
			this.fieldDefinitionControlCalculationOptionsComputationDistance.FieldDefinitionName = null;
			this.fieldDefinitionControlCalculationOptionsComputationDistance.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlCalculationOptionsComputationDistance, "fieldDefinitionControlCalculationOptionsComputationDistance");
			this.fieldDefinitionControlCalculationOptionsComputationDistance.Name = "fieldDefinitionControlCalculationOptionsComputationDistance";
			this.fieldDefinitionControlCalculationOptionsComputationDistance.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCalculationOptionsComputationDistance, ((bool)(resources.GetObject("fieldDefinitionControlCalculationOptionsComputationDistance.ShowHelp"))));
			this.fieldDefinitionControlCalculationOptionsComputationDistance.StandardCheckBox = false;
			this.fieldDefinitionControlCalculationOptionsComputationDistance.SupportsTooltips = false;
			this.fieldDefinitionControlCalculationOptionsComputationDistance.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlCalculationOptionsComputationDistance.UseDropdownButton = false;
			this.fieldDefinitionControlCalculationOptionsComputationDistance.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient
			// 
			this.fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient.FieldDefinition = null;
			this.fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient.FieldDefinitionName = null;
			this.fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient, "fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient");
			this.fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient.Name = "fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient";
			this.fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient, ((bool)(resources.GetObject("fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient.ShowHelp"))));
			this.fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient.StandardCheckBox = false;
			this.fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient.SupportsTooltips = false;
			this.fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient.UseDropdownButton = false;
			this.fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlCalculationOptionsNRWeightingCoefficient
			// 
			this.fieldDefinitionControlCalculationOptionsNRWeightingCoefficient.FieldDefinition = null;
			this.fieldDefinitionControlCalculationOptionsNRWeightingCoefficient.FieldDefinitionName = null;
			this.fieldDefinitionControlCalculationOptionsNRWeightingCoefficient.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlCalculationOptionsNRWeightingCoefficient, "fieldDefinitionControlCalculationOptionsNRWeightingCoefficient");
			this.fieldDefinitionControlCalculationOptionsNRWeightingCoefficient.Name = "fieldDefinitionControlCalculationOptionsNRWeightingCoefficient";
			this.fieldDefinitionControlCalculationOptionsNRWeightingCoefficient.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCalculationOptionsNRWeightingCoefficient, ((bool)(resources.GetObject("fieldDefinitionControlCalculationOptionsNRWeightingCoefficient.ShowHelp"))));
			this.fieldDefinitionControlCalculationOptionsNRWeightingCoefficient.StandardCheckBox = false;
			this.fieldDefinitionControlCalculationOptionsNRWeightingCoefficient.SupportsTooltips = false;
			this.fieldDefinitionControlCalculationOptionsNRWeightingCoefficient.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlCalculationOptionsNRWeightingCoefficient.UseDropdownButton = false;
			this.fieldDefinitionControlCalculationOptionsNRWeightingCoefficient.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlCalculationOptionsLPICoefficient
			// 
			this.fieldDefinitionControlCalculationOptionsLPICoefficient.FieldDefinition = null;
			this.fieldDefinitionControlCalculationOptionsLPICoefficient.FieldDefinitionName = null;
			this.fieldDefinitionControlCalculationOptionsLPICoefficient.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlCalculationOptionsLPICoefficient, "fieldDefinitionControlCalculationOptionsLPICoefficient");
			this.fieldDefinitionControlCalculationOptionsLPICoefficient.Name = "fieldDefinitionControlCalculationOptionsLPICoefficient";
			this.fieldDefinitionControlCalculationOptionsLPICoefficient.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCalculationOptionsLPICoefficient, ((bool)(resources.GetObject("fieldDefinitionControlCalculationOptionsLPICoefficient.ShowHelp"))));
			this.fieldDefinitionControlCalculationOptionsLPICoefficient.StandardCheckBox = false;
			this.fieldDefinitionControlCalculationOptionsLPICoefficient.SupportsTooltips = false;
			this.fieldDefinitionControlCalculationOptionsLPICoefficient.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlCalculationOptionsLPICoefficient.UseDropdownButton = false;
			this.fieldDefinitionControlCalculationOptionsLPICoefficient.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlCalculationOptionsLabel
			// 
			this.fieldDefinitionControlCalculationOptionsLabel.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlCalculationOptionsLabel.FieldDefinition = null;
			this.fieldDefinitionControlCalculationOptionsLabel.FieldDefinitionName = null;
			this.fieldDefinitionControlCalculationOptionsLabel.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlCalculationOptionsLabel, "fieldDefinitionControlCalculationOptionsLabel");
			this.fieldDefinitionControlCalculationOptionsLabel.Name = "fieldDefinitionControlCalculationOptionsLabel";
			this.fieldDefinitionControlCalculationOptionsLabel.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCalculationOptionsLabel, ((bool)(resources.GetObject("fieldDefinitionControlCalculationOptionsLabel.ShowHelp"))));
			this.fieldDefinitionControlCalculationOptionsLabel.StandardCheckBox = false;
			this.fieldDefinitionControlCalculationOptionsLabel.SupportsTooltips = false;
			this.fieldDefinitionControlCalculationOptionsLabel.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlCalculationOptionsLabel.UseDropdownButton = false;
			this.fieldDefinitionControlCalculationOptionsLabel.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlCalculationOptionsHydrologicTimeStep
			// 
			this.fieldDefinitionControlCalculationOptionsHydrologicTimeStep.FieldDefinition = null;
			this.fieldDefinitionControlCalculationOptionsHydrologicTimeStep.FieldDefinitionName = null;
			this.fieldDefinitionControlCalculationOptionsHydrologicTimeStep.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlCalculationOptionsHydrologicTimeStep, "fieldDefinitionControlCalculationOptionsHydrologicTimeStep");
			this.fieldDefinitionControlCalculationOptionsHydrologicTimeStep.Name = "fieldDefinitionControlCalculationOptionsHydrologicTimeStep";
			this.fieldDefinitionControlCalculationOptionsHydrologicTimeStep.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCalculationOptionsHydrologicTimeStep, ((bool)(resources.GetObject("fieldDefinitionControlCalculationOptionsHydrologicTimeStep.ShowHelp"))));
			this.fieldDefinitionControlCalculationOptionsHydrologicTimeStep.StandardCheckBox = false;
			this.fieldDefinitionControlCalculationOptionsHydrologicTimeStep.SupportsTooltips = false;
			this.fieldDefinitionControlCalculationOptionsHydrologicTimeStep.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlCalculationOptionsHydrologicTimeStep.UseDropdownButton = false;
			this.fieldDefinitionControlCalculationOptionsHydrologicTimeStep.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlCalculationOptionsOutputIncrement
			// 
			this.fieldDefinitionControlCalculationOptionsOutputIncrement.FieldDefinition = null;
			this.fieldDefinitionControlCalculationOptionsOutputIncrement.FieldDefinitionName = null;
			this.fieldDefinitionControlCalculationOptionsOutputIncrement.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlCalculationOptionsOutputIncrement, "fieldDefinitionControlCalculationOptionsOutputIncrement");
			this.fieldDefinitionControlCalculationOptionsOutputIncrement.Name = "fieldDefinitionControlCalculationOptionsOutputIncrement";
			this.fieldDefinitionControlCalculationOptionsOutputIncrement.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCalculationOptionsOutputIncrement, ((bool)(resources.GetObject("fieldDefinitionControlCalculationOptionsOutputIncrement.ShowHelp"))));
			this.fieldDefinitionControlCalculationOptionsOutputIncrement.StandardCheckBox = false;
			this.fieldDefinitionControlCalculationOptionsOutputIncrement.SupportsTooltips = false;
			this.fieldDefinitionControlCalculationOptionsOutputIncrement.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlCalculationOptionsOutputIncrement.UseDropdownButton = false;
			this.fieldDefinitionControlCalculationOptionsOutputIncrement.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlCalculationOptionsCalculationTimeStep
			// 
			this.fieldDefinitionControlCalculationOptionsCalculationTimeStep.FieldDefinition = null;
			this.fieldDefinitionControlCalculationOptionsCalculationTimeStep.FieldDefinitionName = null;
			this.fieldDefinitionControlCalculationOptionsCalculationTimeStep.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlCalculationOptionsCalculationTimeStep, "fieldDefinitionControlCalculationOptionsCalculationTimeStep");
			this.fieldDefinitionControlCalculationOptionsCalculationTimeStep.Name = "fieldDefinitionControlCalculationOptionsCalculationTimeStep";
			this.fieldDefinitionControlCalculationOptionsCalculationTimeStep.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCalculationOptionsCalculationTimeStep, ((bool)(resources.GetObject("fieldDefinitionControlCalculationOptionsCalculationTimeStep.ShowHelp"))));
			this.fieldDefinitionControlCalculationOptionsCalculationTimeStep.StandardCheckBox = false;
			this.fieldDefinitionControlCalculationOptionsCalculationTimeStep.SupportsTooltips = false;
			this.fieldDefinitionControlCalculationOptionsCalculationTimeStep.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlCalculationOptionsCalculationTimeStep.UseDropdownButton = false;
			this.fieldDefinitionControlCalculationOptionsCalculationTimeStep.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlCalculationOptionsTotalSimulation
			// 
			this.fieldDefinitionControlCalculationOptionsTotalSimulation.FieldDefinition = null;
			this.fieldDefinitionControlCalculationOptionsTotalSimulation.FieldDefinitionName = null;
			this.fieldDefinitionControlCalculationOptionsTotalSimulation.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlCalculationOptionsTotalSimulation, "fieldDefinitionControlCalculationOptionsTotalSimulation");
			this.fieldDefinitionControlCalculationOptionsTotalSimulation.Name = "fieldDefinitionControlCalculationOptionsTotalSimulation";
			this.fieldDefinitionControlCalculationOptionsTotalSimulation.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCalculationOptionsTotalSimulation, ((bool)(resources.GetObject("fieldDefinitionControlCalculationOptionsTotalSimulation.ShowHelp"))));
			this.fieldDefinitionControlCalculationOptionsTotalSimulation.StandardCheckBox = false;
			this.fieldDefinitionControlCalculationOptionsTotalSimulation.SupportsTooltips = false;
			this.fieldDefinitionControlCalculationOptionsTotalSimulation.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlCalculationOptionsTotalSimulation.UseDropdownButton = false;
			this.fieldDefinitionControlCalculationOptionsTotalSimulation.UseExtraEditButton2 = false;
			// 
			// tabPageCatchmentSummary
			// 
			this.tabPageCatchmentSummary.Controls.Add(this.flexGridControlCatchmentSummary);
			resources.ApplyResources(this.tabPageCatchmentSummary, "tabPageCatchmentSummary");
			this.tabPageCatchmentSummary.Name = "tabPageCatchmentSummary";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageCatchmentSummary, ((bool)(resources.GetObject("tabPageCatchmentSummary.ShowHelp"))));
			// 
			// flexGridControlCatchmentSummary
			// 
			this.flexGridControlCatchmentSummary.AllowGlobalEdit = true;
			this.flexGridControlCatchmentSummary.AllowQueryBasedFiltering = false;
			this.flexGridControlCatchmentSummary.ApplicationModel = null;
			this.flexGridControlCatchmentSummary.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlCatchmentSummary.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlCatchmentSummary, "flexGridControlCatchmentSummary");
			this.flexGridControlCatchmentSummary.IsDockingWindow = false;
			this.flexGridControlCatchmentSummary.Name = "flexGridControlCatchmentSummary";
			this.flexGridControlCatchmentSummary.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlCatchmentSummary.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlCatchmentSummary, ((bool)(resources.GetObject("flexGridControlCatchmentSummary.ShowHelp"))));
			this.flexGridControlCatchmentSummary.SupportsColumnTooltips = false;
			this.flexGridControlCatchmentSummary.TableModel = null;
			// 
			// tabPageGeneralSummary
			// 
			this.tabPageGeneralSummary.Controls.Add(this.flexGridControlGeneralSummary);
			resources.ApplyResources(this.tabPageGeneralSummary, "tabPageGeneralSummary");
			this.tabPageGeneralSummary.Name = "tabPageGeneralSummary";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageGeneralSummary, ((bool)(resources.GetObject("tabPageGeneralSummary.ShowHelp"))));
			// 
			// flexGridControlGeneralSummary
			// 
			this.flexGridControlGeneralSummary.AllowGlobalEdit = true;
			this.flexGridControlGeneralSummary.AllowQueryBasedFiltering = false;
			this.flexGridControlGeneralSummary.ApplicationModel = null;
			this.flexGridControlGeneralSummary.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlGeneralSummary.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlGeneralSummary, "flexGridControlGeneralSummary");
			this.flexGridControlGeneralSummary.IsDockingWindow = false;
			this.flexGridControlGeneralSummary.Name = "flexGridControlGeneralSummary";
			this.flexGridControlGeneralSummary.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlGeneralSummary.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlGeneralSummary, ((bool)(resources.GetObject("flexGridControlGeneralSummary.ShowHelp"))));
			this.flexGridControlGeneralSummary.SupportsColumnTooltips = false;
			this.flexGridControlGeneralSummary.TableModel = null;
			// 
			// tabPageNodeSummary
			// 
			this.tabPageNodeSummary.Controls.Add(this.flexGridControlNodeSummary);
			resources.ApplyResources(this.tabPageNodeSummary, "tabPageNodeSummary");
			this.tabPageNodeSummary.Name = "tabPageNodeSummary";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageNodeSummary, ((bool)(resources.GetObject("tabPageNodeSummary.ShowHelp"))));
			// 
			// flexGridControlNodeSummary
			// 
			this.flexGridControlNodeSummary.AllowGlobalEdit = true;
			this.flexGridControlNodeSummary.AllowQueryBasedFiltering = false;
			this.flexGridControlNodeSummary.ApplicationModel = null;
			this.flexGridControlNodeSummary.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlNodeSummary.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlNodeSummary, "flexGridControlNodeSummary");
			this.flexGridControlNodeSummary.IsDockingWindow = false;
			this.flexGridControlNodeSummary.Name = "flexGridControlNodeSummary";
			this.flexGridControlNodeSummary.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlNodeSummary.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlNodeSummary, ((bool)(resources.GetObject("flexGridControlNodeSummary.ShowHelp"))));
			this.flexGridControlNodeSummary.SupportsColumnTooltips = false;
			this.flexGridControlNodeSummary.TableModel = null;
			// 
			// tabPageGutterSummary
			// 
			this.tabPageGutterSummary.Controls.Add(this.flexGridControlGutterSummary);
			resources.ApplyResources(this.tabPageGutterSummary, "tabPageGutterSummary");
			this.tabPageGutterSummary.Name = "tabPageGutterSummary";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageGutterSummary, ((bool)(resources.GetObject("tabPageGutterSummary.ShowHelp"))));
			// 
			// flexGridControlGutterSummary
			// 
			this.flexGridControlGutterSummary.AllowGlobalEdit = true;
			this.flexGridControlGutterSummary.AllowQueryBasedFiltering = false;
			this.flexGridControlGutterSummary.ApplicationModel = null;
			this.flexGridControlGutterSummary.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlGutterSummary.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlGutterSummary, "flexGridControlGutterSummary");
			this.flexGridControlGutterSummary.IsDockingWindow = false;
			this.flexGridControlGutterSummary.Name = "flexGridControlGutterSummary";
			this.flexGridControlGutterSummary.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlGutterSummary.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlGutterSummary, ((bool)(resources.GetObject("flexGridControlGutterSummary.ShowHelp"))));
			this.flexGridControlGutterSummary.SupportsColumnTooltips = false;
			this.flexGridControlGutterSummary.TableModel = null;
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Name = "buttonClose";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// buttonReport
			// 
			resources.ApplyResources(this.buttonReport, "buttonReport");
			this.buttonReport.Name = "buttonReport";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonReport, ((bool)(resources.GetObject("buttonReport.ShowHelp"))));
			this.buttonReport.Click += new System.EventHandler(this.buttonReport_Click);
			// 
			// CalculationSummaryViewerForm
			// 
			this.AcceptButton = this.buttonClose;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonClose;
			this.Controls.Add(this.buttonReport);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.tabControlCaclculationSummary);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CalculationSummaryViewerForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.tabControlCaclculationSummary.ResumeLayout(false);
			this.tabPageCalculationOptions.ResumeLayout(false);
			this.tabPageCatchmentSummary.ResumeLayout(false);
			this.tabPageGeneralSummary.ResumeLayout(false);
			this.tabPageNodeSummary.ResumeLayout(false);
			this.tabPageGutterSummary.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region Initializing
		/// <summary>
		/// Binds each options control to a field looked up by name on the options summary. Each
		/// string must match a field name that summary exposes. The grids then receive their table
		/// models.
		/// </summary>
		protected override void InitializeBindings()
		{
			base.InitializeHelpEx( buttonHelp, "35113" );
			
			fieldDefinitionControlCalculationOptionsLabel.FieldDefinition = 
				CalculationSummaryFormModel.CalculationOptionsSummary.BindingFieldDefinitionNamed( "Label" );
			fieldDefinitionControlCalculationOptionsCalculationTimeStep.FieldDefinition =CalculationSummaryFormModel.CalculationOptionsSummary.BindingFieldDefinitionNamed( "CivilStormDynamicEngine_CalcTimeStep" );
			fieldDefinitionControlCalculationOptionsComputationDistance.FieldDefinition = CalculationSummaryFormModel.CalculationOptionsSummary.BindingFieldDefinitionNamed( "FloodwaveOptionsType_ComputationDistance" );
			// The hydrologic time step control is hidden and gets no field definition, so it keeps
			// the null set by the designer.
			fieldDefinitionControlCalculationOptionsHydrologicTimeStep.Visible = false;
			fieldDefinitionControlCalculationOptionsLPICoefficient.FieldDefinition = CalculationSummaryFormModel.CalculationOptionsSummary.BindingFieldDefinitionNamed( "FloodwaveOptionsType_LPICoefficient" );
			fieldDefinitionControlCalculationOptionsNRWeightingCoefficient.FieldDefinition = CalculationSummaryFormModel.CalculationOptionsSummary.BindingFieldDefinitionNamed( "FloodwaveOptionsType_NRWeightingCoefficient" );
			fieldDefinitionControlCalculationOptionsOutputIncrement.FieldDefinition = CalculationSummaryFormModel.CalculationOptionsSummary.BindingFieldDefinitionNamed( "CivilStormDynamicEngine_OutputIncrement" );
			fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient.FieldDefinition =
				CalculationSummaryFormModel.CalculationOptionsSummary.BindingFieldDefinitionNamed( "FloodwaveOptionsType_RelaxationWeightingCoefficient" );
			fieldDefinitionControlCalculationOptionsTotalSimulation.FieldDefinition =
				CalculationSummaryFormModel.CalculationOptionsSummary.BindingFieldDefinitionNamed( "EpsType_Duration" );
			fieldDefinitionControlCalculationOptionsYIterationTolerance.FieldDefinition = CalculationSummaryFormModel.CalculationOptionsSummary.BindingFieldDefinitionNamed( "FloodwaveOptionsType_YIterationTolerance" );
			fieldDefinitionControlVirtualFlowDepth.FieldDefinition =
				CalculationSummaryFormModel.CalculationOptionsSummary.BindingFieldDefinitionNamed( "CivilStormDynamicEngine_VirtualFlowDepth" );
			fieldDefinitionControlNeglectSideFlow.FieldDefinition =
				CalculationSummaryFormModel.CalculationOptionsSummary.BindingFieldDefinitionNamed( "GVFEngine_NeglectSideFlow" );
			fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.FieldDefinition =
				CalculationSummaryFormModel.CalculationOptionsSummary.BindingFieldDefinitionNamed( "NeglectGutterCrossSlopeForSideFlow" );
			fieldDefinitionControlActiveCombinationInletSag.FieldDefinition =
				CalculationSummaryFormModel.CalculationOptionsSummary.BindingFieldDefinitionNamed( "ActiveCombinationInletSag" );
			fieldDefinitionControlActiveCombinationInletGrade.FieldDefinition =
				CalculationSummaryFormModel.CalculationOptionsSummary.BindingFieldDefinitionNamed( "ActiveCombinationInletGrade" );

			// Each grid takes its rows and columns from the table model assigned here. The
			// designer leaves TableModel null until this point.
			flexGridControlCatchmentSummary.TableModel=CalculationSummaryFormModel.CatchmentSummary;
			flexGridControlGeneralSummary.TableModel=CalculationSummaryFormModel.GeneralSummary;
			flexGridControlNodeSummary.TableModel=CalculationSummaryFormModel.NodeSummary;
			flexGridControlGutterSummary.TableModel=CalculationSummaryFormModel.GutterSummary;
		}

		/// <summary>
		/// Exactly one subscription is made here. DisposeEvents must remove the same handler so the
		/// summary holds no reference to a disposed form.
		/// </summary>
		protected override void InitializeEvents()
		{
			CalculationSummaryFormModel.CalculationOptionsSummary.FormatChanged +=new FormatChangeHandler(CalculationOptionsSummary_FormatChanged);
		}

		/// <summary>
		/// Captions are looked up in TextManager.Current using each control's Name as the key.
		/// Renaming a control in the designer therefore changes which text it gets.
		/// </summary>
		protected override void InitializeText()
		{
			Text = Syrofen.Support.Support.TextManager.Current[Name];
			buttonReport.Text = Syrofen.Support.Support.TextManager.Current[buttonReport.Name];
			buttonClose.Text = Syrofen.Support.Support.TextManager.Current[buttonClose.Name];
			buttonHelp.Text = Syrofen.Support.Support.TextManager.Current[buttonHelp.Name];
			tabPageCalculationOptions.Text = Syrofen.Support.Support.TextManager.Current[tabPageCalculationOptions.Name];
			tabPageCatchmentSummary.Text = Syrofen.Support.Support.TextManager.Current[tabPageCatchmentSummary.Name];
			tabPageGeneralSummary.Text = Syrofen.Support.Support.TextManager.Current[tabPageGeneralSummary.Name];
			tabPageNodeSummary.Text = Syrofen.Support.Support.TextManager.Current[tabPageNodeSummary.Name];
			tabPageGutterSummary.Text = Syrofen.Support.Support.TextManager.Current[tabPageGutterSummary.Name];
		}

		/// <summary>
		/// The Report button is shown only when the model reports CanReport. The window icon is
		/// fetched from the graphic resources by key.
		/// </summary>
		protected override void InitializeVisually()
		{
			buttonReport.Visible=CalculationSummaryFormModel.CanReport;
			Icon=(System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["detailedsummary"];
		}
		#endregion
		#region IDisposable
		/// <summary>
		/// Unsubscribing with a new delegate instance works because delegates compare equal when
		/// they share the same target and method.
		/// </summary>
		protected override void DisposeEvents()
		{
			CalculationSummaryFormModel.CalculationOptionsSummary.FormatChanged-=new FormatChangeHandler(CalculationOptionsSummary_FormatChanged);
		}
		#endregion
		#region Refresh
		/// <summary>
		/// Re-renders each field definition control from its bound field, for example after a unit
		/// or format change. The grids are not touched here.
		/// </summary>
		protected override void RefreshBoundControls( object aoSender, EventArgs aea )
		{
			fieldDefinitionControlCalculationOptionsCalculationTimeStep.RefreshControls();
			fieldDefinitionControlCalculationOptionsComputationDistance.RefreshControls();
			// This control is hidden and unbound, yet it is still refreshed along with the others.
			fieldDefinitionControlCalculationOptionsHydrologicTimeStep.RefreshControls();
			fieldDefinitionControlCalculationOptionsLPICoefficient.RefreshControls();
			fieldDefinitionControlCalculationOptionsNRWeightingCoefficient.RefreshControls();
			fieldDefinitionControlCalculationOptionsOutputIncrement.RefreshControls();
			fieldDefinitionControlCalculationOptionsRelaxationWeightingCoefficient.RefreshControls();
			fieldDefinitionControlCalculationOptionsTotalSimulation.RefreshControls();
			fieldDefinitionControlCalculationOptionsYIterationTolerance.RefreshControls();
			fieldDefinitionControlVirtualFlowDepth.RefreshControls();
			fieldDefinitionControlActiveCombinationInletGrade.RefreshControls();
			fieldDefinitionControlActiveCombinationInletSag.RefreshControls();
			fieldDefinitionControlNeglectSideFlow.RefreshControls();
			fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.RefreshControls();
		}
		#endregion
		/// <summary>
		/// The base load logic runs first, then the saved form settings, such as size and position,
		/// are restored on top of it.
		/// </summary>
		protected override void SyrofenForm_Load( object sender, EventArgs e )
		{
			base.SyrofenForm_Load( sender, e );
			LoadSettings();		   
		}
		/// <summary>
		/// Both settings hooks defer to the base form's own storage.
		/// </summary>
		protected override void SaveSettings() { SaveFormSettings(); }		
		protected override void LoadSettings() { LoadFormSettings(); }

		#region Properties

		/// <summary>
		/// The cast runs on every access and throws InvalidCastException if the constructor was
		/// given a model of another type.
		/// </summary>
		private Syrofen.StormSewer.Application.Scenarios.CalculationSummaryViewerFormModelBase CalculationSummaryFormModel
		{
			get{return (Syrofen.StormSewer.Application.Scenarios.CalculationSummaryViewerFormModelBase)FormModel;}
		}
		#endregion
		#region Events
		/// <summary>
		/// The designer gives this button DialogResult.Cancel and also makes it both AcceptButton
		/// and CancelButton. Enter and Escape therefore click it too, and this handler overrides
		/// the result to OK before closing.
		/// </summary>
		private void buttonClose_Click( object sender, EventArgs e )
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Fires when the options summary's display format changes. The sender and arguments are
		/// passed straight to RefreshBoundControls, which ignores them.
		/// </summary>
		private void CalculationOptionsSummary_FormatChanged( object aobject, FormatChangeEventArgs afea)
		{
			RefreshBoundControls( aobject, afea);
		}
		#endregion

		/// <summary>
		/// Creates a Graphics for this form so the report can measure text in the form's context.
		/// </summary>
		private void buttonReport_Click( object sender, EventArgs e )
		{
			Graphics graphics=CreateGraphics();
			try
			{
				// The MeasureString delegate is bound to this Graphics object, so it is valid only
				// until the finally block disposes it. ShowReport must not keep it after
				// returning.
				CalculationSummaryFormModel.ShowReport( this, new MeasureStringDelegate(graphics.MeasureString) );
			}
			finally
			{
				// Disposed even if ShowReport throws, so a failed report does not leak the device
				// context.
				graphics.Dispose();
			}
		}
	}
}
