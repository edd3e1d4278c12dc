using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

using Syrofen.StormSewerProduct.Application.Results.Scenarios;

namespace Syrofen.StormSewerProduct.UserControls.Results.Scenarios
{
    public class ConvexCalcOptionsDetailedSummaryUserControl : SyrofenUserControl
    {
        private System.Windows.Forms.GroupBox groupBoxGeneral;
        private System.Windows.Forms.GroupBox groupBoxHydraulicsAndHydrology;
        private System.Windows.Forms.GroupBox groupBoxInlets;
        private FieldDefinitionControl GVFEngine_NeglectSideFlow;
        private FieldDefinitionControl GVFEngine_MaximumNetworkTraversals;
        private FieldDefinitionControl GVFEngine_FlowConvergenceTest;
        private FieldDefinitionControl ActiveCombinationInletSag;
        private FieldDefinitionControl ActiveCombinationInletGrade;
        private FieldDefinitionControl FlowProfileMethod;
        private FieldDefinitionControl GVFEngine_NumberOfFlowProfileSteps;
        private FieldDefinitionControl GVFEngine_HydraulicGradeConvergenceTest;
        private FieldDefinitionControl AverageVelocityMethod;
        private FieldDefinitionControl GVFEngine_MinimumStructureHeadloss;
        private FieldDefinitionControl GVFEngine_MinimumTimeOfConcentration;
        private FieldDefinitionControl fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow;
        private System.ComponentModel.Container components = null;

        private ConvexCalcOptionsDetailedSummaryUserControlModel MelrevikCalcOptionsDetailedSummaryUserControlModel
        {
            get { return (ConvexCalcOptionsDetailedSummaryUserControlModel)UserControlModel; }
        }

        #region Class Constructors
        public ConvexCalcOptionsDetailedSummaryUserControl()
        {
            InitializeComponent();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvexCalcOptionsDetailedSummaryUserControl));
            this.groupBoxHydraulicsAndHydrology = new System.Windows.Forms.GroupBox();
            this.GVFEngine_MinimumTimeOfConcentration = new FieldDefinitionControl();
            this.GVFEngine_MinimumStructureHeadloss = new FieldDefinitionControl();
            this.AverageVelocityMethod = new FieldDefinitionControl();
            this.GVFEngine_HydraulicGradeConvergenceTest = new FieldDefinitionControl();
            this.GVFEngine_NumberOfFlowProfileSteps = new FieldDefinitionControl();
            this.FlowProfileMethod = new FieldDefinitionControl();
            this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.GVFEngine_FlowConvergenceTest = new FieldDefinitionControl();
            this.GVFEngine_MaximumNetworkTraversals = new FieldDefinitionControl();
            this.groupBoxInlets = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow = new FieldDefinitionControl();
            this.ActiveCombinationInletGrade = new FieldDefinitionControl();
            this.ActiveCombinationInletSag = new FieldDefinitionControl();
            this.GVFEngine_NeglectSideFlow = new FieldDefinitionControl();
            this.groupBoxHydraulicsAndHydrology.SuspendLayout();
            this.groupBoxGeneral.SuspendLayout();
            this.groupBoxInlets.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxHydraulicsAndHydrology
            // 
            this.groupBoxHydraulicsAndHydrology.Controls.Add(this.GVFEngine_MinimumTimeOfConcentration);
            this.groupBoxHydraulicsAndHydrology.Controls.Add(this.GVFEngine_MinimumStructureHeadloss);
            this.groupBoxHydraulicsAndHydrology.Controls.Add(this.AverageVelocityMethod);
            this.groupBoxHydraulicsAndHydrology.Controls.Add(this.GVFEngine_HydraulicGradeConvergenceTest);
            this.groupBoxHydraulicsAndHydrology.Controls.Add(this.GVFEngine_NumberOfFlowProfileSteps);
            this.groupBoxHydraulicsAndHydrology.Controls.Add(this.FlowProfileMethod);
            this.groupBoxHydraulicsAndHydrology.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxHydraulicsAndHydrology, "groupBoxHydraulicsAndHydrology");
            this.groupBoxHydraulicsAndHydrology.Name = "groupBoxHydraulicsAndHydrology";
            this.groupBoxHydraulicsAndHydrology.TabStop = false;
            // 
            // GVFEngine_MinimumTimeOfConcentration
            // 
            this.GVFEngine_MinimumTimeOfConcentration.FieldDefinition = null;
            this.GVFEngine_MinimumTimeOfConcentration.FieldDefinitionName = null;
            this.GVFEngine_MinimumTimeOfConcentration.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.GVFEngine_MinimumTimeOfConcentration, "GVFEngine_MinimumTimeOfConcentration");
            this.GVFEngine_MinimumTimeOfConcentration.Name = "GVFEngine_MinimumTimeOfConcentration";
            this.GVFEngine_MinimumTimeOfConcentration.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.GVFEngine_MinimumTimeOfConcentration, ((bool)(resources.GetObject("GVFEngine_MinimumTimeOfConcentration.ShowHelp"))));
            this.GVFEngine_MinimumTimeOfConcentration.StandardCheckBox = false;
            // 
            // GVFEngine_MinimumStructureHeadloss
            // 
            this.GVFEngine_MinimumStructureHeadloss.FieldDefinition = null;
            this.GVFEngine_MinimumStructureHeadloss.FieldDefinitionName = null;
            this.GVFEngine_MinimumStructureHeadloss.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.GVFEngine_MinimumStructureHeadloss, "GVFEngine_MinimumStructureHeadloss");
            this.GVFEngine_MinimumStructureHeadloss.Name = "GVFEngine_MinimumStructureHeadloss";
            this.GVFEngine_MinimumStructureHeadloss.ReadOnlyDelegate = null;
            this.GVFEngine_MinimumStructureHeadloss.StandardCheckBox = false;
            // 
            // AverageVelocityMethod
            // 
            this.AverageVelocityMethod.ControlWidthPercent = 50;
            this.AverageVelocityMethod.FieldDefinition = null;
            this.AverageVelocityMethod.FieldDefinitionName = null;
            this.AverageVelocityMethod.InputBackColor = System.Drawing.Color.Empty;
            this.AverageVelocityMethod.LabelWidthPercent = 50;
            resources.ApplyResources(this.AverageVelocityMethod, "AverageVelocityMethod");
            this.AverageVelocityMethod.ManualSizing = true;
            this.AverageVelocityMethod.Name = "AverageVelocityMethod";
            this.AverageVelocityMethod.ReadOnlyDelegate = null;
            this.AverageVelocityMethod.StandardCheckBox = false;
            this.AverageVelocityMethod.UnitWidth = 0;
            // 
            // GVFEngine_HydraulicGradeConvergenceTest
            // 
            this.GVFEngine_HydraulicGradeConvergenceTest.FieldDefinition = null;
            this.GVFEngine_HydraulicGradeConvergenceTest.FieldDefinitionName = null;
            this.GVFEngine_HydraulicGradeConvergenceTest.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.GVFEngine_HydraulicGradeConvergenceTest, "GVFEngine_HydraulicGradeConvergenceTest");
            this.GVFEngine_HydraulicGradeConvergenceTest.Name = "GVFEngine_HydraulicGradeConvergenceTest";
            this.GVFEngine_HydraulicGradeConvergenceTest.ReadOnlyDelegate = null;
            this.GVFEngine_HydraulicGradeConvergenceTest.StandardCheckBox = false;
            // 
            // GVFEngine_NumberOfFlowProfileSteps
            // 
            this.GVFEngine_NumberOfFlowProfileSteps.FieldDefinition = null;
            this.GVFEngine_NumberOfFlowProfileSteps.FieldDefinitionName = null;
            this.GVFEngine_NumberOfFlowProfileSteps.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.GVFEngine_NumberOfFlowProfileSteps, "GVFEngine_NumberOfFlowProfileSteps");
            this.GVFEngine_NumberOfFlowProfileSteps.Name = "GVFEngine_NumberOfFlowProfileSteps";
            this.GVFEngine_NumberOfFlowProfileSteps.ReadOnlyDelegate = null;
            this.GVFEngine_NumberOfFlowProfileSteps.StandardCheckBox = false;
            // 
            // FlowProfileMethod
            // 
            this.FlowProfileMethod.ControlWidthPercent = 50;
            this.FlowProfileMethod.FieldDefinition = null;
            this.FlowProfileMethod.FieldDefinitionName = null;
            this.FlowProfileMethod.InputBackColor = System.Drawing.Color.Empty;
            this.FlowProfileMethod.LabelWidthPercent = 50;
            resources.ApplyResources(this.FlowProfileMethod, "FlowProfileMethod");
            this.FlowProfileMethod.ManualSizing = true;
            this.FlowProfileMethod.Name = "FlowProfileMethod";
            this.FlowProfileMethod.ReadOnlyDelegate = null;
            this.FlowProfileMethod.StandardCheckBox = false;
            this.FlowProfileMethod.UnitWidth = 0;
            // 
            // groupBoxGeneral
            // 
            this.groupBoxGeneral.Controls.Add(this.GVFEngine_FlowConvergenceTest);
            this.groupBoxGeneral.Controls.Add(this.GVFEngine_MaximumNetworkTraversals);
            this.groupBoxGeneral.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxGeneral, "groupBoxGeneral");
            this.groupBoxGeneral.Name = "groupBoxGeneral";
            this.groupBoxGeneral.TabStop = false;
            // 
            // GVFEngine_FlowConvergenceTest
            // 
            this.GVFEngine_FlowConvergenceTest.FieldDefinition = null;
            this.GVFEngine_FlowConvergenceTest.FieldDefinitionName = null;
            this.GVFEngine_FlowConvergenceTest.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.GVFEngine_FlowConvergenceTest, "GVFEngine_FlowConvergenceTest");
            this.GVFEngine_FlowConvergenceTest.Name = "GVFEngine_FlowConvergenceTest";
            this.GVFEngine_FlowConvergenceTest.ReadOnlyDelegate = null;
            this.GVFEngine_FlowConvergenceTest.StandardCheckBox = false;
            // 
            // GVFEngine_MaximumNetworkTraversals
            // 
            this.GVFEngine_MaximumNetworkTraversals.FieldDefinition = null;
            this.GVFEngine_MaximumNetworkTraversals.FieldDefinitionName = null;
            this.GVFEngine_MaximumNetworkTraversals.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.GVFEngine_MaximumNetworkTraversals, "GVFEngine_MaximumNetworkTraversals");
            this.GVFEngine_MaximumNetworkTraversals.Name = "GVFEngine_MaximumNetworkTraversals";
            this.GVFEngine_MaximumNetworkTraversals.ReadOnlyDelegate = null;
            this.GVFEngine_MaximumNetworkTraversals.StandardCheckBox = false;
            // 
            // groupBoxInlets
            // 
            this.groupBoxInlets.Controls.Add(this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow);
            this.groupBoxInlets.Controls.Add(this.ActiveCombinationInletGrade);
            this.groupBoxInlets.Controls.Add(this.ActiveCombinationInletSag);
            this.groupBoxInlets.Controls.Add(this.GVFEngine_NeglectSideFlow);
            this.groupBoxInlets.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxInlets, "groupBoxInlets");
            this.groupBoxInlets.Name = "groupBoxInlets";
            this.groupBoxInlets.TabStop = false;
            // 
            // fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow
            // 
            this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.FieldDefinition = null;
            this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.FieldDefinitionName = null;
            this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow, "fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow");
            this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.Name = "fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow";
            this.fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.ReadOnlyDelegate = null;
            // 
            // ActiveCombinationInletGrade
            // 
            this.ActiveCombinationInletGrade.FieldDefinition = null;
            this.ActiveCombinationInletGrade.FieldDefinitionName = null;
            this.ActiveCombinationInletGrade.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.ActiveCombinationInletGrade, "ActiveCombinationInletGrade");
            this.ActiveCombinationInletGrade.Name = "ActiveCombinationInletGrade";
            this.ActiveCombinationInletGrade.ReadOnlyDelegate = null;
            this.ActiveCombinationInletGrade.StandardCheckBox = false;
            // 
            // ActiveCombinationInletSag
            // 
            this.ActiveCombinationInletSag.FieldDefinition = null;
            this.ActiveCombinationInletSag.FieldDefinitionName = null;
            this.ActiveCombinationInletSag.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.ActiveCombinationInletSag, "ActiveCombinationInletSag");
            this.ActiveCombinationInletSag.Name = "ActiveCombinationInletSag";
            this.ActiveCombinationInletSag.ReadOnlyDelegate = null;
            this.ActiveCombinationInletSag.StandardCheckBox = false;
            // 
            // GVFEngine_NeglectSideFlow
            // 
            this.GVFEngine_NeglectSideFlow.FieldDefinition = null;
            this.GVFEngine_NeglectSideFlow.FieldDefinitionName = null;
            this.GVFEngine_NeglectSideFlow.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.GVFEngine_NeglectSideFlow, "GVFEngine_NeglectSideFlow");
            this.GVFEngine_NeglectSideFlow.Name = "GVFEngine_NeglectSideFlow";
            this.GVFEngine_NeglectSideFlow.ReadOnlyDelegate = null;
            // 
            // ConvexCalcOptionsDetailedSummaryUserControl
            // 
            this.Controls.Add(this.groupBoxInlets);
            this.Controls.Add(this.groupBoxGeneral);
            this.Controls.Add(this.groupBoxHydraulicsAndHydrology);
            this.Name = "MelrevikCalcOptionsDetailedSummaryUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.groupBoxHydraulicsAndHydrology.ResumeLayout(false);
            this.groupBoxGeneral.ResumeLayout(false);
            this.groupBoxInlets.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Initialization Methods

        protected override void InitializeBindings()
        {
            /******************
               General group
            ******************/
            GVFEngine_MaximumNetworkTraversals.FieldDefinition = MelrevikCalcOptionsDetailedSummaryUserControlModel.CalculationsOptionsEditorModel.BindingFieldDefinitionNamed("GVFEngine_MaximumNetworkTraversals");
            GVFEngine_FlowConvergenceTest.FieldDefinition = MelrevikCalcOptionsDetailedSummaryUserControlModel.CalculationsOptionsEditorModel.BindingFieldDefinitionNamed("GVFEngine_FlowConvergenceTest");
            
            fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.FieldDefinition = MelrevikCalcOptionsDetailedSummaryUserControlModel.CalculationsOptionsEditorModel.BindingFieldDefinitionNamed("NeglectGutterCrossSlopeForSideFlow");

   
            /******************
               Inlet group
            ******************/
            ActiveCombinationInletSag.FieldDefinition = MelrevikCalcOptionsDetailedSummaryUserControlModel.CalculationsOptionsEditorModel.BindingFieldDefinitionNamed("ActiveCombinationInletSag");
            ActiveCombinationInletGrade.FieldDefinition = MelrevikCalcOptionsDetailedSummaryUserControlModel.CalculationsOptionsEditorModel.BindingFieldDefinitionNamed("ActiveCombinationInletGrade");

            //the input control overlaps the unit label
            ActiveCombinationInletSag.ActiveInputControl.Width += 20;
            ActiveCombinationInletSag.ActiveInputControl.Left += (ActiveCombinationInletSag.UnitLabel.Right - ActiveCombinationInletSag.ActiveInputControl.Right - 5);
            ActiveCombinationInletSag.FieldLabel.Width = ActiveCombinationInletSag.ActiveInputControl.Left - 3;

            //the input control overlaps the unit label
            ActiveCombinationInletGrade.ActiveInputControl.Width += 20;
            ActiveCombinationInletGrade.ActiveInputControl.Left += (ActiveCombinationInletGrade.UnitLabel.Right - ActiveCombinationInletGrade.ActiveInputControl.Right - 5);
            ActiveCombinationInletGrade.FieldLabel.Width = ActiveCombinationInletGrade.ActiveInputControl.Left - 3;


            /********************************
               HydraulicsAndHydrology group
            ********************************/
            FlowProfileMethod.FieldDefinition = MelrevikCalcOptionsDetailedSummaryUserControlModel.CalculationsOptionsEditorModel.BindingFieldDefinitionNamed("FlowProfileMethod");
            FlowProfileMethod.ActiveInputControl.Width += FlowProfileMethod.UnitLabel.Width;

            GVFEngine_NumberOfFlowProfileSteps.FieldDefinition = MelrevikCalcOptionsDetailedSummaryUserControlModel.CalculationsOptionsEditorModel.BindingFieldDefinitionNamed("GVFEngine_NumberOfFlowProfileSteps");
            GVFEngine_HydraulicGradeConvergenceTest.FieldDefinition = MelrevikCalcOptionsDetailedSummaryUserControlModel.CalculationsOptionsEditorModel.BindingFieldDefinitionNamed("GVFEngine_HydraulicGradeConvergenceTest");

            AverageVelocityMethod.FieldDefinition = MelrevikCalcOptionsDetailedSummaryUserControlModel.CalculationsOptionsEditorModel.BindingFieldDefinitionNamed("AverageVelocityMethod");
            AverageVelocityMethod.ActiveInputControl.Width += AverageVelocityMethod.UnitLabel.Width;

            
            GVFEngine_MinimumStructureHeadloss.FieldDefinition = MelrevikCalcOptionsDetailedSummaryUserControlModel.CalculationsOptionsEditorModel.BindingFieldDefinitionNamed("GVFEngine_MinimumStructureHeadloss");
            GVFEngine_MinimumTimeOfConcentration.FieldDefinition = MelrevikCalcOptionsDetailedSummaryUserControlModel.CalculationsOptionsEditorModel.BindingFieldDefinitionNamed("GVFEngine_MinimumTimeOfConcentration");
            GVFEngine_NeglectSideFlow.FieldDefinition = MelrevikCalcOptionsDetailedSummaryUserControlModel.CalculationsOptionsEditorModel.BindingFieldDefinitionNamed("GVFEngine_NeglectSideFlow");

        }

        protected override void InitializeEvents()
        {
            MelrevikCalcOptionsDetailedSummaryUserControlModel.CalculationsOptionsEditorModel.FormatChanged += new FormatChangeHandler(CalculationsOptionsEditorModel_FormatChanged);
        }

        protected override void DisposeEvents()
        {
            MelrevikCalcOptionsDetailedSummaryUserControlModel.CalculationsOptionsEditorModel.FormatChanged -= new FormatChangeHandler(CalculationsOptionsEditorModel_FormatChanged);
        }

        protected override void InitializeText()
        {
            /******************
               General group
            ******************/
            groupBoxGeneral.Text = TextManager.Current["groupBoxGeneral"];
        
            /**********************************
               HydraulicsAndHydrology group
            **********************************/
            groupBoxHydraulicsAndHydrology.Text = TextManager.Current["groupBoxHydraulicsAndHydrology"];
            
            /******************
               Inlet group
            ******************/
            groupBoxInlets.Text = TextManager.Current["groupBoxInlets"];
        }

        protected override void InitializeVisually()
        {
        }

        #endregion

        #region GUI

        protected override void RefreshBoundControls()
        {
            /******************
               General group
            ******************/
            fieldDefinitionControlNeglectGutterCrossSlopeForSideFlow.RefreshControls();
            GVFEngine_MaximumNetworkTraversals.RefreshControls();
            GVFEngine_FlowConvergenceTest.RefreshControls();

            /********************************
               HydraulicsAndHydrology group
            ********************************/
            FlowProfileMethod.RefreshControls();
            GVFEngine_NumberOfFlowProfileSteps.RefreshControls();
            GVFEngine_HydraulicGradeConvergenceTest.RefreshControls();
            AverageVelocityMethod.RefreshControls();
            GVFEngine_MinimumStructureHeadloss.RefreshControls();
            GVFEngine_MinimumTimeOfConcentration.RefreshControls();
            GVFEngine_NeglectSideFlow.RefreshControls();

            /******************
               Inlet group
            ******************/
            ActiveCombinationInletSag.RefreshControls();
            ActiveCombinationInletGrade.RefreshControls();
        }
        #endregion

        #region Event Handlers

        private void CalculationsOptionsEditorModel_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
        {
            RefreshBoundControls();
        }

        #endregion
    }
}
