using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Water.Forms.Forms.Components.Patterns
{
	partial class GasPatternEditorForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof( GasPatternEditorForm ));
			this.fieldDefinitionControlMinPressure = new FieldDefinitionControl();
			this.fieldDefinitionControlMaxPressure = new FieldDefinitionControl();
			this.tabPageValveRelativeClosureMonthlyPattern.SuspendLayout();
			this.tabPageValveRelativeClosureDailyPattern.SuspendLayout();
			this.panelRightBottom.SuspendLayout();
			this.panelPatternUI.SuspendLayout();
			this.panelRightTop.SuspendLayout();
			this.tabControlPattern.SuspendLayout();
			this.tabPagePattern.SuspendLayout();
			this.tabControlPatterns.SuspendLayout();
			this.tabPageHourlyPattern.SuspendLayout();
			this.panelPatternStandard.SuspendLayout();
			this.tabPageDailyPattern.SuspendLayout();
			this.tabPageMonthlyPattern.SuspendLayout();
			this.tabControlOperationalPatterns.SuspendLayout();
			this.tabPageOperationalPattern.SuspendLayout();
			this.panelPatternOperationalTurbine.SuspendLayout();
			this.panelPatternOperationalPump.SuspendLayout();
			this.panelPatternOperationalValve.SuspendLayout();
			this.tabControlValveRelativeClosurePatterns.SuspendLayout();
			this.tabPageValveRelativeClosurePattern.SuspendLayout();
			this.panelPatternValveRelativeClosure.SuspendLayout();
			this.tabPageLibrary.SuspendLayout();
			this.tabPageNotes.SuspendLayout();
			this.panelLeft.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)( this.statusBarPanelErrors )).BeginInit();
			this.SuspendLayout();
			// 
			// flexGridControlValveRelativeClosureMonthly
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.flexGridControlValveRelativeClosureMonthly, ( (bool)( resources.GetObject( "flexGridControlValveRelativeClosureMonthly.ShowHelp" ) ) ) );
			// 
			// tabPageValveRelativeClosureMonthlyPattern
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.tabPageValveRelativeClosureMonthlyPattern, ( (bool)( resources.GetObject( "tabPageValveRelativeClosureMonthlyPattern.ShowHelp" ) ) ) );
			resources.ApplyResources( this.tabPageValveRelativeClosureMonthlyPattern, "tabPageValveRelativeClosureMonthlyPattern" );
			// 
			// flexGridControlValveRelativeClosureDaily
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.flexGridControlValveRelativeClosureDaily, ( (bool)( resources.GetObject( "flexGridControlValveRelativeClosureDaily.ShowHelp" ) ) ) );
			// 
			// tabPageValveRelativeClosureDailyPattern
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.tabPageValveRelativeClosureDailyPattern, ( (bool)( resources.GetObject( "tabPageValveRelativeClosureDailyPattern.ShowHelp" ) ) ) );
			resources.ApplyResources( this.tabPageValveRelativeClosureDailyPattern, "tabPageValveRelativeClosureDailyPattern" );
			// 
			// buttonClose
			// 
			resources.ApplyResources( this.buttonClose, "buttonClose" );
			this.helpProviderSyrofenForm.SetShowHelp( this.buttonClose, ( (bool)( resources.GetObject( "buttonClose.ShowHelp" ) ) ) );
			// 
			// buttonHelp
			// 
			resources.ApplyResources( this.buttonHelp, "buttonHelp" );
			this.helpProviderSyrofenForm.SetShowHelp( this.buttonHelp, ( (bool)( resources.GetObject( "buttonHelp.ShowHelp" ) ) ) );
			// 
			// splitterVertical
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.splitterVertical, ( (bool)( resources.GetObject( "splitterVertical.ShowHelp" ) ) ) );
			resources.ApplyResources( this.splitterVertical, "splitterVertical" );
			// 
			// splitterHorizontal
			// 
			resources.ApplyResources( this.splitterHorizontal, "splitterHorizontal" );
			this.helpProviderSyrofenForm.SetShowHelp( this.splitterHorizontal, ( (bool)( resources.GetObject( "splitterHorizontal.ShowHelp" ) ) ) );
			// 
			// panelRightBottom
			// 
			resources.ApplyResources( this.panelRightBottom, "panelRightBottom" );
			this.helpProviderSyrofenForm.SetShowHelp( this.panelRightBottom, ( (bool)( resources.GetObject( "panelRightBottom.ShowHelp" ) ) ) );
			// 
			// chartControlPattern
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.chartControlPattern, ( (bool)( resources.GetObject( "chartControlPattern.ShowHelp" ) ) ) );
			resources.ApplyResources( this.chartControlPattern, "chartControlPattern" );
			// 
			// dailyMonthlyPatternChartControl
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.dailyMonthlyPatternChartControl, ( (bool)( resources.GetObject( "dailyMonthlyPatternChartControl.ShowHelp" ) ) ) );
			resources.ApplyResources( this.dailyMonthlyPatternChartControl, "dailyMonthlyPatternChartControl" );
			// 
			// panelPatternUI
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.panelPatternUI, ( (bool)( resources.GetObject( "panelPatternUI.ShowHelp" ) ) ) );
			resources.ApplyResources( this.panelPatternUI, "panelPatternUI" );
			// 
			// panelRightTop
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.panelRightTop, ( (bool)( resources.GetObject( "panelRightTop.ShowHelp" ) ) ) );
			resources.ApplyResources( this.panelRightTop, "panelRightTop" );
			// 
			// tabControlPattern
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.tabControlPattern, ( (bool)( resources.GetObject( "tabControlPattern.ShowHelp" ) ) ) );
			resources.ApplyResources( this.tabControlPattern, "tabControlPattern" );
			// 
			// tabPagePattern
			// 
			this.tabPagePattern.Controls.Add( this.fieldDefinitionControlMaxPressure );
			this.tabPagePattern.Controls.Add( this.fieldDefinitionControlMinPressure );
			this.helpProviderSyrofenForm.SetShowHelp( this.tabPagePattern, ( (bool)( resources.GetObject( "tabPagePattern.ShowHelp" ) ) ) );
			resources.ApplyResources( this.tabPagePattern, "tabPagePattern" );
            this.tabPagePattern.Controls.SetChildIndex( this.fieldDefinitionControlPatternStartingMultiplerValveClosure, 0 );
            this.tabPagePattern.Controls.SetChildIndex( this.fieldDefinitionControlPatternStartingMultiplierGateOpening, 0 );
            this.tabPagePattern.Controls.SetChildIndex( this.fieldDefinitionControlStartingMultiplier, 0 );
            this.tabPagePattern.Controls.SetChildIndex( this.fieldDefinitionControlPatternType, 0 );
            this.tabPagePattern.Controls.SetChildIndex( this.tabControlValveRelativeClosurePatterns, 0 );
            this.tabPagePattern.Controls.SetChildIndex( this.tabControlOperationalPatterns, 0 );
            this.tabPagePattern.Controls.SetChildIndex( this.tabControlPatterns, 0 );
            this.tabPagePattern.Controls.SetChildIndex( this.fieldDefinitionControlStartTime, 0 );
            this.tabPagePattern.Controls.SetChildIndex(this.fieldDefinitionControlMinPressure, 0);
            this.tabPagePattern.Controls.SetChildIndex(this.fieldDefinitionControlMaxPressure, 0);
			// 
			// fieldDefinitionControlStartingMultiplier
			// 
			resources.ApplyResources( this.fieldDefinitionControlStartingMultiplier, "fieldDefinitionControlStartingMultiplier" );
			this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlStartingMultiplier, ( (bool)( resources.GetObject( "fieldDefinitionControlStartingMultiplier.ShowHelp" ) ) ) );
			// 
			// fieldDefinitionControlStartTime
			// 
			resources.ApplyResources( this.fieldDefinitionControlStartTime, "fieldDefinitionControlStartTime" );
			this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlStartTime, ( (bool)( resources.GetObject( "fieldDefinitionControlStartTime.ShowHelp" ) ) ) );
			// 
			// fieldDefinitionControlPatternType
			// 
			resources.ApplyResources( this.fieldDefinitionControlPatternType, "fieldDefinitionControlPatternType" );
			this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlPatternType, ( (bool)( resources.GetObject( "fieldDefinitionControlPatternType.ShowHelp" ) ) ) );
			// 
			// tabControlPatterns
			// 
			resources.ApplyResources( this.tabControlPatterns, "tabControlPatterns" );
			this.helpProviderSyrofenForm.SetShowHelp( this.tabControlPatterns, ( (bool)( resources.GetObject( "tabControlPatterns.ShowHelp" ) ) ) );
			// 
			// tabPageHourlyPattern
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.tabPageHourlyPattern, ( (bool)( resources.GetObject( "tabPageHourlyPattern.ShowHelp" ) ) ) );
			resources.ApplyResources( this.tabPageHourlyPattern, "tabPageHourlyPattern" );
			// 
			// panelPatternStandard
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.panelPatternStandard, ( (bool)( resources.GetObject( "panelPatternStandard.ShowHelp" ) ) ) );
			resources.ApplyResources( this.panelPatternStandard, "panelPatternStandard" );
			// 
			// collectionFieldDefinitionControlPatterns
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.collectionFieldDefinitionControlPatterns, ( (bool)( resources.GetObject( "collectionFieldDefinitionControlPatterns.ShowHelp" ) ) ) );
			resources.ApplyResources( this.collectionFieldDefinitionControlPatterns, "collectionFieldDefinitionControlPatterns" );
			// 
			// toolBarHourlyPattern
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.toolBarHourlyPattern, ( (bool)( resources.GetObject( "toolBarHourlyPattern.ShowHelp" ) ) ) );
			resources.ApplyResources( this.toolBarHourlyPattern, "toolBarHourlyPattern" );
			// 
			// toolBarButtonNew
			// 
			resources.ApplyResources( this.toolBarButtonNew, "toolBarButtonNew" );
			// 
			// toolBarButtonDelete
			// 
			resources.ApplyResources( this.toolBarButtonDelete, "toolBarButtonDelete" );
			// 
			// tabPageDailyPattern
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.tabPageDailyPattern, ( (bool)( resources.GetObject( "tabPageDailyPattern.ShowHelp" ) ) ) );
			resources.ApplyResources( this.tabPageDailyPattern, "tabPageDailyPattern" );
			// 
			// flexGridControlDaily
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.flexGridControlDaily, ( (bool)( resources.GetObject( "flexGridControlDaily.ShowHelp" ) ) ) );
			resources.ApplyResources( this.flexGridControlDaily, "flexGridControlDaily" );
			// 
			// tabPageMonthlyPattern
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.tabPageMonthlyPattern, ( (bool)( resources.GetObject( "tabPageMonthlyPattern.ShowHelp" ) ) ) );
			resources.ApplyResources( this.tabPageMonthlyPattern, "tabPageMonthlyPattern" );
			// 
			// flexGridControlMonthly
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.flexGridControlMonthly, ( (bool)( resources.GetObject( "flexGridControlMonthly.ShowHelp" ) ) ) );
			resources.ApplyResources( this.flexGridControlMonthly, "flexGridControlMonthly" );
			// 
			// fieldDefinitionControlPatternStartingMultiplierGateOpening
			// 
			resources.ApplyResources( this.fieldDefinitionControlPatternStartingMultiplierGateOpening, "fieldDefinitionControlPatternStartingMultiplierGateOpening" );
			this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlPatternStartingMultiplierGateOpening, ( (bool)( resources.GetObject( "fieldDefinitionControlPatternStartingMultiplierGateOpening.ShowHelp" ) ) ) );
			// 
			// fieldDefinitionControlPatternStartingMultiplerValveClosure
			// 
			resources.ApplyResources( this.fieldDefinitionControlPatternStartingMultiplerValveClosure, "fieldDefinitionControlPatternStartingMultiplerValveClosure" );
			this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlPatternStartingMultiplerValveClosure, ( (bool)( resources.GetObject( "fieldDefinitionControlPatternStartingMultiplerValveClosure.ShowHelp" ) ) ) );
			// 
			// tabControlOperationalPatterns
			// 
			resources.ApplyResources( this.tabControlOperationalPatterns, "tabControlOperationalPatterns" );
			this.helpProviderSyrofenForm.SetShowHelp( this.tabControlOperationalPatterns, ( (bool)( resources.GetObject( "tabControlOperationalPatterns.ShowHelp" ) ) ) );
			// 
			// tabPageOperationalPattern
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.tabPageOperationalPattern, ( (bool)( resources.GetObject( "tabPageOperationalPattern.ShowHelp" ) ) ) );
			resources.ApplyResources( this.tabPageOperationalPattern, "tabPageOperationalPattern" );
			// 
			// panelPatternOperationalTurbine
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.panelPatternOperationalTurbine, ( (bool)( resources.GetObject( "panelPatternOperationalTurbine.ShowHelp" ) ) ) );
			resources.ApplyResources( this.panelPatternOperationalTurbine, "panelPatternOperationalTurbine" );
			// 
			// collectionFieldDefinitionControlOperationalTurbine
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.collectionFieldDefinitionControlOperationalTurbine, ( (bool)( resources.GetObject( "collectionFieldDefinitionControlOperationalTurbine.ShowHelp" ) ) ) );
			resources.ApplyResources( this.collectionFieldDefinitionControlOperationalTurbine, "collectionFieldDefinitionControlOperationalTurbine" );
			// 
			// toolBarOperationalTurbine
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.toolBarOperationalTurbine, ( (bool)( resources.GetObject( "toolBarOperationalTurbine.ShowHelp" ) ) ) );
			resources.ApplyResources( this.toolBarOperationalTurbine, "toolBarOperationalTurbine" );
			// 
			// toolBarButtonNewTurbine
			// 
			resources.ApplyResources( this.toolBarButtonNewTurbine, "toolBarButtonNewTurbine" );
			// 
			// panelPatternOperationalPump
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.panelPatternOperationalPump, ( (bool)( resources.GetObject( "panelPatternOperationalPump.ShowHelp" ) ) ) );
			resources.ApplyResources( this.panelPatternOperationalPump, "panelPatternOperationalPump" );
			// 
			// collectionFieldDefinitionControlOperationalPump
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.collectionFieldDefinitionControlOperationalPump, ( (bool)( resources.GetObject( "collectionFieldDefinitionControlOperationalPump.ShowHelp" ) ) ) );
			resources.ApplyResources( this.collectionFieldDefinitionControlOperationalPump, "collectionFieldDefinitionControlOperationalPump" );
			// 
			// toolBarOperationalPump
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.toolBarOperationalPump, ( (bool)( resources.GetObject( "toolBarOperationalPump.ShowHelp" ) ) ) );
			resources.ApplyResources( this.toolBarOperationalPump, "toolBarOperationalPump" );
			// 
			// toolBarButtonNewPump
			// 
			resources.ApplyResources( this.toolBarButtonNewPump, "toolBarButtonNewPump" );
			// 
			// toolBarButtonDeletePump
			// 
			resources.ApplyResources( this.toolBarButtonDeletePump, "toolBarButtonDeletePump" );
			// 
			// panelPatternOperationalValve
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.panelPatternOperationalValve, ( (bool)( resources.GetObject( "panelPatternOperationalValve.ShowHelp" ) ) ) );
			resources.ApplyResources( this.panelPatternOperationalValve, "panelPatternOperationalValve" );
			// 
			// collectionFieldDefinitionControlOperationalValve
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.collectionFieldDefinitionControlOperationalValve, ( (bool)( resources.GetObject( "collectionFieldDefinitionControlOperationalValve.ShowHelp" ) ) ) );
			resources.ApplyResources( this.collectionFieldDefinitionControlOperationalValve, "collectionFieldDefinitionControlOperationalValve" );
			// 
			// toolBarOperationalValve
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.toolBarOperationalValve, ( (bool)( resources.GetObject( "toolBarOperationalValve.ShowHelp" ) ) ) );
			resources.ApplyResources( this.toolBarOperationalValve, "toolBarOperationalValve" );
			// 
			// toolBarButtonNewValve
			// 
			resources.ApplyResources( this.toolBarButtonNewValve, "toolBarButtonNewValve" );
			// 
			// toolBarButtonDeleteValve
			// 
			resources.ApplyResources( this.toolBarButtonDeleteValve, "toolBarButtonDeleteValve" );
			// 
			// tabControlValveRelativeClosurePatterns
			// 
			resources.ApplyResources( this.tabControlValveRelativeClosurePatterns, "tabControlValveRelativeClosurePatterns" );
			this.helpProviderSyrofenForm.SetShowHelp( this.tabControlValveRelativeClosurePatterns, ( (bool)( resources.GetObject( "tabControlValveRelativeClosurePatterns.ShowHelp" ) ) ) );
			// 
			// tabPageValveRelativeClosurePattern
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.tabPageValveRelativeClosurePattern, ( (bool)( resources.GetObject( "tabPageValveRelativeClosurePattern.ShowHelp" ) ) ) );
			resources.ApplyResources( this.tabPageValveRelativeClosurePattern, "tabPageValveRelativeClosurePattern" );
			// 
			// panelPatternValveRelativeClosure
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.panelPatternValveRelativeClosure, ( (bool)( resources.GetObject( "panelPatternValveRelativeClosure.ShowHelp" ) ) ) );
			resources.ApplyResources( this.panelPatternValveRelativeClosure, "panelPatternValveRelativeClosure" );
			// 
			// collectionFieldDefinitionControlValveRelativeClosure
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.collectionFieldDefinitionControlValveRelativeClosure, ( (bool)( resources.GetObject( "collectionFieldDefinitionControlValveRelativeClosure.ShowHelp" ) ) ) );
			resources.ApplyResources( this.collectionFieldDefinitionControlValveRelativeClosure, "collectionFieldDefinitionControlValveRelativeClosure" );
			// 
			// toolBarValveRelativeClosure
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.toolBarValveRelativeClosure, ( (bool)( resources.GetObject( "toolBarValveRelativeClosure.ShowHelp" ) ) ) );
			resources.ApplyResources( this.toolBarValveRelativeClosure, "toolBarValveRelativeClosure" );
			// 
			// toolBarButtonNewValveRelativeClosure
			// 
			resources.ApplyResources( this.toolBarButtonNewValveRelativeClosure, "toolBarButtonNewValveRelativeClosure" );
			// 
			// toolBarButtonDeleteValveRelativeClosure
			// 
			resources.ApplyResources( this.toolBarButtonDeleteValveRelativeClosure, "toolBarButtonDeleteValveRelativeClosure" );
			// 
			// tabPageLibrary
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.tabPageLibrary, ( (bool)( resources.GetObject( "tabPageLibrary.ShowHelp" ) ) ) );
			resources.ApplyResources( this.tabPageLibrary, "tabPageLibrary" );
			// 
			// listViewControlLibrary
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.listViewControlLibrary, ( (bool)( resources.GetObject( "listViewControlLibrary.ShowHelp" ) ) ) );
			resources.ApplyResources( this.listViewControlLibrary, "listViewControlLibrary" );
			// 
			// tabPageNotes
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.tabPageNotes, ( (bool)( resources.GetObject( "tabPageNotes.ShowHelp" ) ) ) );
			resources.ApplyResources( this.tabPageNotes, "tabPageNotes" );
			// 
			// notesFieldDefinitionControlNotes
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.notesFieldDefinitionControlNotes, ( (bool)( resources.GetObject( "notesFieldDefinitionControlNotes.ShowHelp" ) ) ) );
			resources.ApplyResources( this.notesFieldDefinitionControlNotes, "notesFieldDefinitionControlNotes" );
			// 
			// panelLeft
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.panelLeft, ( (bool)( resources.GetObject( "panelLeft.ShowHelp" ) ) ) );
			resources.ApplyResources( this.panelLeft, "panelLeft" );
			// 
			// patternTreeViewUserControl
			// 
			this.helpProviderSyrofenForm.SetShowHelp( this.patternTreeViewUserControl, ( (bool)( resources.GetObject( "patternTreeViewUserControl.ShowHelp" ) ) ) );
			resources.ApplyResources( this.patternTreeViewUserControl, "patternTreeViewUserControl" );
			this.patternTreeViewUserControl.SynchronizationCompleted += new System.EventHandler( this.patternTreeViewUserControl_SynchronizationCompleted );
			// 
			// statusBarPanelErrors
			// 
			resources.ApplyResources( this.statusBarPanelErrors, "statusBarPanelErrors" );
			// 
			// statusBarErrors
			// 
			resources.ApplyResources( this.statusBarErrors, "statusBarErrors" );
			this.helpProviderSyrofenForm.SetShowHelp( this.statusBarErrors, ( (bool)( resources.GetObject( "statusBarErrors.ShowHelp" ) ) ) );
			// 
			// toolBarButtonDeleteTurbine
			// 
			resources.ApplyResources( this.toolBarButtonDeleteTurbine, "toolBarButtonDeleteTurbine" );
			// 
			// fieldDefinitionControlMinPressure
			// 
			this.fieldDefinitionControlMinPressure.FieldDefinition = null;
			this.fieldDefinitionControlMinPressure.FieldDefinitionName = null;
			this.fieldDefinitionControlMinPressure.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources( this.fieldDefinitionControlMinPressure, "fieldDefinitionControlMinPressure" );
			this.fieldDefinitionControlMinPressure.Name = "fieldDefinitionControlMinPressure";
			this.fieldDefinitionControlMinPressure.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlMinPressure, ( (bool)( resources.GetObject( "fieldDefinitionControlMinPressure.ShowHelp" ) ) ) );
			this.fieldDefinitionControlMinPressure.StandardCheckBox = false;
			this.fieldDefinitionControlMinPressure.SupportsTooltips = false;
			this.fieldDefinitionControlMinPressure.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlMinPressure.UseDropdownButton = false;
			this.fieldDefinitionControlMinPressure.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlMaxPressure
			// 
			this.fieldDefinitionControlMaxPressure.FieldDefinition = null;
			this.fieldDefinitionControlMaxPressure.FieldDefinitionName = null;
			this.fieldDefinitionControlMaxPressure.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources( this.fieldDefinitionControlMaxPressure, "fieldDefinitionControlMaxPressure" );
			this.fieldDefinitionControlMaxPressure.Name = "fieldDefinitionControlMaxPressure";
			this.fieldDefinitionControlMaxPressure.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlMaxPressure, ( (bool)( resources.GetObject( "fieldDefinitionControlMaxPressure.ShowHelp" ) ) ) );
			this.fieldDefinitionControlMaxPressure.StandardCheckBox = false;
			this.fieldDefinitionControlMaxPressure.SupportsTooltips = false;
			this.fieldDefinitionControlMaxPressure.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlMaxPressure.UseDropdownButton = false;
			this.fieldDefinitionControlMaxPressure.UseExtraEditButton2 = false;
			// 
			// $this
			// 
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "GasPatternEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp( this, ( (bool)( resources.GetObject( "$this.ShowHelp" ) ) ) );
			this.tabPageValveRelativeClosureMonthlyPattern.ResumeLayout( false );
			this.tabPageValveRelativeClosureDailyPattern.ResumeLayout( false );
			this.panelRightBottom.ResumeLayout( false );
			this.panelPatternUI.ResumeLayout( false );
			this.panelRightTop.ResumeLayout( false );
			this.tabControlPattern.ResumeLayout( false );
			this.tabPagePattern.ResumeLayout( false );
			this.tabControlPatterns.ResumeLayout( false );
			this.tabPageHourlyPattern.ResumeLayout( false );
			this.panelPatternStandard.ResumeLayout( false );
			this.panelPatternStandard.PerformLayout();
			this.tabPageDailyPattern.ResumeLayout( false );
			this.tabPageMonthlyPattern.ResumeLayout( false );
			this.tabControlOperationalPatterns.ResumeLayout( false );
			this.tabPageOperationalPattern.ResumeLayout( false );
			this.panelPatternOperationalTurbine.ResumeLayout( false );
			this.panelPatternOperationalTurbine.PerformLayout();
			this.panelPatternOperationalPump.ResumeLayout( false );
			this.panelPatternOperationalPump.PerformLayout();
			this.panelPatternOperationalValve.ResumeLayout( false );
			this.panelPatternOperationalValve.PerformLayout();
			this.tabControlValveRelativeClosurePatterns.ResumeLayout( false );
			this.tabPageValveRelativeClosurePattern.ResumeLayout( false );
			this.panelPatternValveRelativeClosure.ResumeLayout( false );
			this.panelPatternValveRelativeClosure.PerformLayout();
			this.tabPageLibrary.ResumeLayout( false );
			this.tabPageNotes.ResumeLayout( false );
			this.panelLeft.ResumeLayout( false );
			((System.ComponentModel.ISupportInitialize)( this.statusBarPanelErrors )).EndInit();
			this.ResumeLayout( false );

		}
		#endregion
		
		private FieldDefinitionControl fieldDefinitionControlMinPressure;
		private FieldDefinitionControl fieldDefinitionControlMaxPressure;

	}
	
}
