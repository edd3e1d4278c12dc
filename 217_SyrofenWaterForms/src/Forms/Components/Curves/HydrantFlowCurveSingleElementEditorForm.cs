/*
 * A Windows Forms editor for one hydrant flow curve, built on the general curve editor it derives
 * from. It binds three field controls and a time-range list to a typed form model, and sets the
 * window title, icon and help topic. Before the inherited computation runs, it records use of the
 * hydrant flow curve feature, and it supplies its own failure text. Most overrides do their own
 * setup first and then call the base version.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Mixed;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;

using Syrofen.Water.Forms.Application.Components.Curves;
using Syrofen.Water.Forms.Application.Components;


namespace Syrofen.Water.Forms.Forms.Components.Curves
{
    public class HydrantFlowCurveSingleElementEditorForm : GeneralCurveSingleElementEditorForm
    {
        ///<summary>
        ///Required designer variable.
        ///</summary>
        private System.ComponentModel.Container components = null;

        public HydrantFlowCurveSingleElementEditorForm()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The typed accessor at the bottom casts FormModel, so the model given here is expected to
        /// be a HydrantFlowCurveSingleElementEditorFormModel.
        /// </summary>
        public HydrantFlowCurveSingleElementEditorForm(SyrofenFormModel formModel) : base(formModel)
        {
            InitializeComponent();
        }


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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HydrantFlowCurveSingleElementEditorForm));
            this.tabControlGeneralCurve.SuspendLayout();
            this.tabPageGCGraph.SuspendLayout();
            this.tabPageGCDataTable.SuspendLayout();
            this.panelOuter.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewControlTimes
            // 
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlTimes, ((bool)(resources.GetObject("listViewControlTimes.ShowHelp"))));
            // 
            // fieldDefinitionControlNumberOfIntervals
            // 
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlNumberOfIntervals, ((bool)(resources.GetObject("fieldDefinitionControlNumberOfIntervals.ShowHelp"))));
            // 
            // fieldDefinitionControlElementId
            // 
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlElementId, ((bool)(resources.GetObject("fieldDefinitionControlElementId.ShowHelp"))));
            // 
            // tabControlGeneralCurve
            // 
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlGeneralCurve, ((bool)(resources.GetObject("tabControlGeneralCurve.ShowHelp"))));
            // 
            // tabPageGCGraph
            // 
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageGCGraph, ((bool)(resources.GetObject("tabPageGCGraph.ShowHelp"))));
            // 
            // tabPageGCDataTable
            // 
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageGCDataTable, ((bool)(resources.GetObject("tabPageGCDataTable.ShowHelp"))));
            // 
            // fieldDefinitionControlFlow
            // 
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlFlow, ((bool)(resources.GetObject("fieldDefinitionControlFlow.ShowHelp"))));
            // 
            // lineChartControlGeneralCurve
            // 
            this.helpProviderSyrofenForm.SetShowHelp(this.lineChartControlGeneralCurve, ((bool)(resources.GetObject("lineChartControlGeneralCurve.ShowHelp"))));
            // 
            // flexGridControlCurveData
            // 
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlCurveData, ((bool)(resources.GetObject("flexGridControlCurveData.ShowHelp"))));
            // 
            // panelOuter
            // 
            this.helpProviderSyrofenForm.SetShowHelp(this.panelOuter, ((bool)(resources.GetObject("panelOuter.ShowHelp"))));
            // 
            // splitterHorizontal
            // 
            this.helpProviderSyrofenForm.SetShowHelp(this.splitterHorizontal, ((bool)(resources.GetObject("splitterHorizontal.ShowHelp"))));
            // 
            // panelTop
            // 
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTop, ((bool)(resources.GetObject("panelTop.ShowHelp"))));
            // 
            // panelBottom
            // 
            this.helpProviderSyrofenForm.SetShowHelp(this.panelBottom, ((bool)(resources.GetObject("panelBottom.ShowHelp"))));
            // 
            // toolBarGeneralCurve
            // 
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarGeneralCurve, ((bool)(resources.GetObject("toolBarGeneralCurve.ShowHelp"))));
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
            // 
            // buttonReport
            // 
            resources.ApplyResources(this.buttonReport, "buttonReport");
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonReport, ((bool)(resources.GetObject("buttonReport.ShowHelp"))));
            // 
            // HydrantFlowCurveSingleElementEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "HydrantFlowCurveSingleElementEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.tabControlGeneralCurve.ResumeLayout(false);
            this.tabPageGCGraph.ResumeLayout(false);
            this.tabPageGCDataTable.ResumeLayout(false);
            this.panelOuter.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion


        protected override void InitializeBindings()
        {
            // Field definitions are looked up by name on the curve editor model, so these strings
            // must match that model's binding field names.
            fieldDefinitionControlElementId.FieldDefinition = HydrantFlowCurveSingleElementEditorFormModel.HydrantFlowCurveEditorModel.BindingFieldDefinitionNamed("ElementId");
            fieldDefinitionControlFlow.FieldDefinition = HydrantFlowCurveSingleElementEditorFormModel.HydrantFlowCurveEditorModel.BindingFieldDefinitionNamed("NominalHydrantFlow");
            fieldDefinitionControlNumberOfIntervals.FieldDefinition = HydrantFlowCurveSingleElementEditorFormModel.HydrantFlowCurveEditorModel.BindingFieldDefinitionNamed("NumberOfIntervals");

            // The list model is assigned before BindToListViewModel, which fills the list view
            // from it.
            listViewControlTimes.ListViewModel = HydrantFlowCurveSingleElementEditorFormModel.TimeRangeListViewModel;
            listViewControlTimes.BindToListViewModel();
            listViewControlTimes.ListView.FullRowSelect = true;

            //if there is only 1 Time Range, check it by default
            if (listViewControlTimes.ListViewModel.Count == 1)
                listViewControlTimes.ListView.Items[0].Checked = true;

            // The base bindings run only after the controls above have been given their
            // definitions and list model.
            base.InitializeBindings();

            InitializeHelpEx(buttonHelp, "9029");
        }


        protected override void InitializeEvents()
        {
            
            base.InitializeEvents();
        }


        protected override void DisposeEvents()
        {            
            base.DisposeEvents();
        }



        protected override void InitializeText()
        {
            // The title text is looked up under the form's Name, with the curve's label passed as
            // an argument to the text lookup.
            Text = TextManager.Current[Name, new string[] { HydrantFlowCurveSingleElementEditorFormModel.HydrantFlowCurve.Label }];

            base.InitializeText();
        }


        protected override void InitializeVisually()
        {
            this.Icon = (Icon)GraphicResourceManager.Current[@"hydrantflowcurve"];

            base.InitializeVisually();
        }


        protected override void Compute()
        {
            // The feature mark is recorded before the base computation, so it is recorded even if
            // the computation then fails.
            FormModel.LicensedFeatureSet.FeatureTrackingMark(Syrofen.Framework.Application.FeatureTrackingGUIDs.AnalysisHydrantFlowCurves);
            base.Compute();
        }


        /// <summary>
        /// Replaces the base class's failure text with a hydrant-specific message from the text
        /// manager.
        /// </summary>
        protected override string GeneralCurveFailureMsg
        {
            get
            {
                return TextManager.Current["idaho.error.HydrantCurveFailed"];
            }
        }
        
        /// <summary>
        /// A direct cast, so if FormModel is of any other type, each access throws
        /// InvalidCastException.
        /// </summary>
        private HydrantFlowCurveSingleElementEditorFormModel HydrantFlowCurveSingleElementEditorFormModel
        {
            get
            {
                return (HydrantFlowCurveSingleElementEditorFormModel)FormModel;
            }
        }

    }
}
