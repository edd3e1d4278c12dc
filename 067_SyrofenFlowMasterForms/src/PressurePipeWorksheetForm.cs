/*
 * Presents a pressure pipe worksheet. Field-definition controls on the Calculations tab are bound
 * by field name to the element editor model: inputs sit in the left panel, results in the right,
 * and the solve-for and friction-method pickers sit above them. Notes and messages are on the
 * Messages tab. The friction method decides whether roughness binds to RoughnessHeight or
 * RoughnessCoefficient and whether four extra fields show, both at binding time and on every later
 * change. Solving goes through the base class and also gates the rating table and curve dialogs,
 * which work on a fresh editor model. Every control starts with a null FieldDefinition, so copying
 * needs bindings first.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.FlowMaster.Forms.Components;
using Syrofen.Framework.Adapting;
using Syrofen.FlowMaster.Adapting.Pipes;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Images;
using Syrofen.FlowMaster.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Application.Pipes;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;

namespace Syrofen.FlowMaster.Forms
{
    /// <summary>
    /// Extends WorksheetForm and overrides its hooks for bindings, events, refresh, solving, copy,
    /// report types and rating setup. Each of these reaches the element through the
    /// PressurePipeElementEditorModel property at the bottom of the class.
    /// </summary>
    public class PressurePipeWorksheetForm : WorksheetForm
    {
        /// <summary>
        /// Bordered results panel on the right. Every control in it has TabStop turned off, so
        /// tabbing skips these read-out fields.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Friction factor and Reynolds number start hidden in the designer and are shown only
        /// while one of the two Darcy-Weisbach friction methods is selected.
        /// </summary>
        private FieldDefinitionControl fdcFrictionFactor;
        private FieldDefinitionControl fdcReynoldsNumber;
        /// <summary>
        /// Left panel holding the input fields. These keep their tab stops, ordered pressure 1 and
        /// 2, elevation 1 and 2, length, roughness, diameter, discharge, kinematic viscosity, then
        /// specific weight.
        /// </summary>
        private System.Windows.Forms.Panel panel2;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLength;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcElevation2;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcElevation1;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcPressure1;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcPressure2;
        /// <summary>
        /// Rebound at runtime between the RoughnessCoefficient and RoughnessHeight fields, so any
        /// code reading its FieldDefinition gets whichever field the friction method chose.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRoughness;
        /// <summary>
        /// Kinematic viscosity and specific weight start hidden and follow the same Darcy-Weisbach
        /// visibility switch as friction factor and Reynolds number.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcKinematicViscosity;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDiameter;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFrictionSlope;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocityHead;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocity;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcWettedPerimeter;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowArea;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHydraulicGrade2;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHydraulicGrade1;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcEnergyGrade2;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcEnergyGrade1;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHeadLoss;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischarge;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fdcSpecificWeight;
        /// <summary>
        /// Kept as a field only for the rating curve dialog; the rating table dialog is held in a
        /// local variable instead.
        /// </summary>
        private RatingCurveSetupForm ratingCurveSetupForm;
        /// <summary>
        /// Set by casting the constructor's model. The rest of the class reads the model through
        /// the PressurePipeWorksheetFormModel property, which casts FormModel instead.
        /// </summary>
        private PressurePipeWorksheetEditorFormModel m_PressurePipeWorksheetFormModel;
        /// <summary>
        /// Calculations is page 0 and Messages is page 1, by the order the pages are added. The
        /// selection handler relies on Messages being index 1.
        /// </summary>
        private System.Windows.Forms.TabControl tabControlExtWorksheet;
        private System.Windows.Forms.TabPage tabPageExtCalculations;
        private System.Windows.Forms.TabPage tabPageExtMessages;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSolveFor;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFrictionMethod;
        /// <summary>
        /// Sits just left of the friction-method picker, beside the solve-for picker. Its lazy
        /// visual setup runs in InitializeVisually.
        /// </summary>
        private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;
        private Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl worksheetMessagesControl;
        /// <summary>
        /// Designer component container; Dispose releases it only when it is non-null.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region Construction and Disposal

        /// <summary>
        /// InitializeComponent must run before anything else, because InitializeIcons sets images
        /// on the tab control and page it creates. The cast of amodel throws InvalidCastException
        /// for any other form model type.
        /// </summary>
        public PressurePipeWorksheetForm(Framework.Application.SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel)
            : base(amodel, aIdentifier, nodeModel)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Associate the correct worksheet form model
            m_PressurePipeWorksheetFormModel = (PressurePipeWorksheetEditorFormModel)amodel;

            // Assign the appropriate element id to the form model for tracking purposes.
            m_ElementID = PressurePipeElementEditorModel.ElementId;

            // Must follow InitializeComponent, since it touches tabControlExtWorksheet and
            // tabPageExtMessages.
            InitializeIcons();

            FeatureType = OtherCompanyNameFeatureType.Pipes;
        }

        /// <summary>
        /// Does no setup: InitializeComponent is not called, so every control field stays null, and
        /// members that touch controls would dereference null on an instance made this way.
        /// </summary>
        public PressurePipeWorksheetForm()
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // disposing is true for an explicit Dispose call. The component container is released
            // only then, while base.Dispose is called in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
 
		#region Required Methods
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.fdcFrictionSlope = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcVelocityHead = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcVelocity = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcWettedPerimeter = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcFlowArea = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcHydraulicGrade2 = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcHydraulicGrade1 = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcEnergyGrade2 = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcEnergyGrade1 = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcHeadLoss = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcFrictionFactor = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcReynoldsNumber = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.fdcDischarge = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDiameter = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcKinematicViscosity = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcLength = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcElevation2 = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcElevation1 = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcPressure1 = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcPressure2 = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcRoughness = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSpecificWeight = new Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabControlExtWorksheet = new System.Windows.Forms.TabControl();
            this.tabPageExtCalculations = new System.Windows.Forms.TabPage();
            this.fdcFrictionMethod = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageExtMessages = new System.Windows.Forms.TabPage();
            this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
            this.solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
            this.statusBarAdvWorksheet.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabControlExtWorksheet.SuspendLayout();
            this.tabPageExtCalculations.SuspendLayout();
            this.tabPageExtMessages.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusBarAdvWorksheet
            // 
            this.statusBarAdvWorksheet.DockPadding.All = 3;
            this.statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 386);
            this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
            this.helpProviderSyrofenForm.SetShowHelp(this.statusBarAdvWorksheet, false);
            this.statusBarAdvWorksheet.Size = new System.Drawing.Size(658, 22);
            // 
            // statusBarAdvPanelWorksheet
            // 
            this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.fdcFrictionSlope);
            this.panel1.Controls.Add(this.fdcVelocityHead);
            this.panel1.Controls.Add(this.fdcVelocity);
            this.panel1.Controls.Add(this.fdcWettedPerimeter);
            this.panel1.Controls.Add(this.fdcFlowArea);
            this.panel1.Controls.Add(this.fdcHydraulicGrade2);
            this.panel1.Controls.Add(this.fdcHydraulicGrade1);
            this.panel1.Controls.Add(this.fdcEnergyGrade2);
            this.panel1.Controls.Add(this.fdcEnergyGrade1);
            this.panel1.Controls.Add(this.fdcHeadLoss);
            this.panel1.Controls.Add(this.fdcFrictionFactor);
            this.panel1.Controls.Add(this.fdcReynoldsNumber);
            this.panel1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.panel1.Location = new System.Drawing.Point(328, 48);
            this.panel1.Name = "panel1";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel1, false);
            this.panel1.Size = new System.Drawing.Size(360, 304);
            this.panel1.TabIndex = 5;
            // 
            // fdcFrictionSlope
            // 
            this.fdcFrictionSlope.FieldDefinition = null;
            this.fdcFrictionSlope.FieldDefinitionName = null;
            this.fdcFrictionSlope.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcFrictionSlope.HighReadOnlyColor = false;
            this.fdcFrictionSlope.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFrictionSlope.Location = new System.Drawing.Point(8, 224);
            this.fdcFrictionSlope.Name = "fdcFrictionSlope";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcFrictionSlope, false);
            this.fdcFrictionSlope.Size = new System.Drawing.Size(328, 22);
            this.fdcFrictionSlope.StandardCheckBox = false;
            this.fdcFrictionSlope.TabIndex = 9;
            this.fdcFrictionSlope.TabStop = false;
            this.fdcFrictionSlope.UnitsContextMenu = true;
            // 
            // fdcVelocityHead
            // 
            this.fdcVelocityHead.FieldDefinition = null;
            this.fdcVelocityHead.FieldDefinitionName = null;
            this.fdcVelocityHead.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcVelocityHead.HighReadOnlyColor = false;
            this.fdcVelocityHead.InputBackColor = System.Drawing.Color.Empty;
            this.fdcVelocityHead.Location = new System.Drawing.Point(8, 200);
            this.fdcVelocityHead.Name = "fdcVelocityHead";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcVelocityHead, false);
            this.fdcVelocityHead.Size = new System.Drawing.Size(328, 22);
            this.fdcVelocityHead.StandardCheckBox = false;
            this.fdcVelocityHead.TabIndex = 8;
            this.fdcVelocityHead.TabStop = false;
            this.fdcVelocityHead.UnitsContextMenu = true;
            // 
            // fdcVelocity
            // 
            this.fdcVelocity.FieldDefinition = null;
            this.fdcVelocity.FieldDefinitionName = null;
            this.fdcVelocity.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcVelocity.HighReadOnlyColor = false;
            this.fdcVelocity.InputBackColor = System.Drawing.Color.Empty;
            this.fdcVelocity.Location = new System.Drawing.Point(8, 176);
            this.fdcVelocity.Name = "fdcVelocity";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcVelocity, false);
            this.fdcVelocity.Size = new System.Drawing.Size(328, 22);
            this.fdcVelocity.StandardCheckBox = false;
            this.fdcVelocity.TabIndex = 7;
            this.fdcVelocity.TabStop = false;
            this.fdcVelocity.UnitsContextMenu = true;
            // 
            // fdcWettedPerimeter
            // 
            this.fdcWettedPerimeter.FieldDefinition = null;
            this.fdcWettedPerimeter.FieldDefinitionName = null;
            this.fdcWettedPerimeter.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcWettedPerimeter.HighReadOnlyColor = false;
            this.fdcWettedPerimeter.InputBackColor = System.Drawing.Color.Empty;
            this.fdcWettedPerimeter.Location = new System.Drawing.Point(8, 152);
            this.fdcWettedPerimeter.Name = "fdcWettedPerimeter";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcWettedPerimeter, false);
            this.fdcWettedPerimeter.Size = new System.Drawing.Size(328, 22);
            this.fdcWettedPerimeter.StandardCheckBox = false;
            this.fdcWettedPerimeter.TabIndex = 6;
            this.fdcWettedPerimeter.TabStop = false;
            this.fdcWettedPerimeter.UnitsContextMenu = true;
            // 
            // fdcFlowArea
            // 
            this.fdcFlowArea.FieldDefinition = null;
            this.fdcFlowArea.FieldDefinitionName = null;
            this.fdcFlowArea.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcFlowArea.HighReadOnlyColor = false;
            this.fdcFlowArea.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFlowArea.Location = new System.Drawing.Point(8, 128);
            this.fdcFlowArea.Name = "fdcFlowArea";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcFlowArea, false);
            this.fdcFlowArea.Size = new System.Drawing.Size(328, 22);
            this.fdcFlowArea.StandardCheckBox = false;
            this.fdcFlowArea.TabIndex = 5;
            this.fdcFlowArea.TabStop = false;
            this.fdcFlowArea.UnitsContextMenu = true;
            // 
            // fdcHydraulicGrade2
            // 
            this.fdcHydraulicGrade2.FieldDefinition = null;
            this.fdcHydraulicGrade2.FieldDefinitionName = null;
            this.fdcHydraulicGrade2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcHydraulicGrade2.HighReadOnlyColor = false;
            this.fdcHydraulicGrade2.InputBackColor = System.Drawing.Color.Empty;
            this.fdcHydraulicGrade2.Location = new System.Drawing.Point(8, 104);
            this.fdcHydraulicGrade2.Name = "fdcHydraulicGrade2";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcHydraulicGrade2, false);
            this.fdcHydraulicGrade2.Size = new System.Drawing.Size(328, 22);
            this.fdcHydraulicGrade2.StandardCheckBox = false;
            this.fdcHydraulicGrade2.TabIndex = 4;
            this.fdcHydraulicGrade2.TabStop = false;
            this.fdcHydraulicGrade2.UnitsContextMenu = true;
            // 
            // fdcHydraulicGrade1
            // 
            this.fdcHydraulicGrade1.FieldDefinition = null;
            this.fdcHydraulicGrade1.FieldDefinitionName = null;
            this.fdcHydraulicGrade1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcHydraulicGrade1.HighReadOnlyColor = false;
            this.fdcHydraulicGrade1.InputBackColor = System.Drawing.Color.Empty;
            this.fdcHydraulicGrade1.Location = new System.Drawing.Point(8, 80);
            this.fdcHydraulicGrade1.Name = "fdcHydraulicGrade1";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcHydraulicGrade1, false);
            this.fdcHydraulicGrade1.Size = new System.Drawing.Size(328, 22);
            this.fdcHydraulicGrade1.StandardCheckBox = false;
            this.fdcHydraulicGrade1.TabIndex = 3;
            this.fdcHydraulicGrade1.TabStop = false;
            this.fdcHydraulicGrade1.UnitsContextMenu = true;
            // 
            // fdcEnergyGrade2
            // 
            this.fdcEnergyGrade2.FieldDefinition = null;
            this.fdcEnergyGrade2.FieldDefinitionName = null;
            this.fdcEnergyGrade2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcEnergyGrade2.HighReadOnlyColor = false;
            this.fdcEnergyGrade2.InputBackColor = System.Drawing.Color.Empty;
            this.fdcEnergyGrade2.Location = new System.Drawing.Point(8, 56);
            this.fdcEnergyGrade2.Name = "fdcEnergyGrade2";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcEnergyGrade2, false);
            this.fdcEnergyGrade2.Size = new System.Drawing.Size(328, 22);
            this.fdcEnergyGrade2.StandardCheckBox = false;
            this.fdcEnergyGrade2.TabIndex = 2;
            this.fdcEnergyGrade2.TabStop = false;
            this.fdcEnergyGrade2.UnitsContextMenu = true;
            // 
            // fdcEnergyGrade1
            // 
            this.fdcEnergyGrade1.FieldDefinition = null;
            this.fdcEnergyGrade1.FieldDefinitionName = null;
            this.fdcEnergyGrade1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcEnergyGrade1.HighReadOnlyColor = false;
            this.fdcEnergyGrade1.InputBackColor = System.Drawing.Color.Empty;
            this.fdcEnergyGrade1.Location = new System.Drawing.Point(8, 32);
            this.fdcEnergyGrade1.Name = "fdcEnergyGrade1";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcEnergyGrade1, false);
            this.fdcEnergyGrade1.Size = new System.Drawing.Size(328, 22);
            this.fdcEnergyGrade1.StandardCheckBox = false;
            this.fdcEnergyGrade1.TabIndex = 1;
            this.fdcEnergyGrade1.TabStop = false;
            this.fdcEnergyGrade1.UnitsContextMenu = true;
            // 
            // fdcHeadLoss
            // 
            this.fdcHeadLoss.FieldDefinition = null;
            this.fdcHeadLoss.FieldDefinitionName = null;
            this.fdcHeadLoss.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcHeadLoss.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcHeadLoss.HighReadOnlyColor = false;
            this.fdcHeadLoss.InputBackColor = System.Drawing.Color.Empty;
            this.fdcHeadLoss.Location = new System.Drawing.Point(8, 8);
            this.fdcHeadLoss.Name = "fdcHeadLoss";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcHeadLoss, false);
            this.fdcHeadLoss.Size = new System.Drawing.Size(328, 22);
            this.fdcHeadLoss.StandardCheckBox = false;
            this.fdcHeadLoss.TabIndex = 0;
            this.fdcHeadLoss.TabStop = false;
            this.fdcHeadLoss.UnitsContextMenu = true;
            // 
            // fdcFrictionFactor
            // 
            this.fdcFrictionFactor.FieldDefinition = null;
            this.fdcFrictionFactor.FieldDefinitionName = null;
            this.fdcFrictionFactor.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcFrictionFactor.HighReadOnlyColor = false;
            this.fdcFrictionFactor.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFrictionFactor.Location = new System.Drawing.Point(8, 248);
            this.fdcFrictionFactor.Name = "fdcFrictionFactor";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcFrictionFactor, false);
            this.fdcFrictionFactor.Size = new System.Drawing.Size(328, 22);
            this.fdcFrictionFactor.StandardCheckBox = false;
            this.fdcFrictionFactor.TabIndex = 10;
            this.fdcFrictionFactor.TabStop = false;
            this.fdcFrictionFactor.UnitsContextMenu = true;
            this.fdcFrictionFactor.Visible = false;
            // 
            // fdcReynoldsNumber
            // 
            this.fdcReynoldsNumber.FieldDefinition = null;
            this.fdcReynoldsNumber.FieldDefinitionName = null;
            this.fdcReynoldsNumber.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcReynoldsNumber.HighReadOnlyColor = false;
            this.fdcReynoldsNumber.InputBackColor = System.Drawing.Color.Empty;
            this.fdcReynoldsNumber.Location = new System.Drawing.Point(8, 272);
            this.fdcReynoldsNumber.Name = "fdcReynoldsNumber";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcReynoldsNumber, false);
            this.fdcReynoldsNumber.Size = new System.Drawing.Size(328, 22);
            this.fdcReynoldsNumber.StandardCheckBox = false;
            this.fdcReynoldsNumber.TabIndex = 11;
            this.fdcReynoldsNumber.TabStop = false;
            this.fdcReynoldsNumber.UnitsContextMenu = true;
            this.fdcReynoldsNumber.Visible = false;
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.fdcDischarge);
            this.panel2.Controls.Add(this.fdcDiameter);
            this.panel2.Controls.Add(this.fdcKinematicViscosity);
            this.panel2.Controls.Add(this.fdcLength);
            this.panel2.Controls.Add(this.fdcElevation2);
            this.panel2.Controls.Add(this.fdcElevation1);
            this.panel2.Controls.Add(this.fdcPressure1);
            this.panel2.Controls.Add(this.fdcPressure2);
            this.panel2.Controls.Add(this.fdcRoughness);
            this.panel2.Controls.Add(this.fdcSpecificWeight);
            this.panel2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.panel2.Location = new System.Drawing.Point(0, 48);
            this.panel2.Name = "panel2";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
            this.panel2.Size = new System.Drawing.Size(328, 304);
            this.panel2.TabIndex = 4;
            // 
            // fdcDischarge
            // 
            this.fdcDischarge.FieldDefinition = null;
            this.fdcDischarge.FieldDefinitionName = null;
            this.fdcDischarge.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcDischarge.HighReadOnlyColor = true;
            this.fdcDischarge.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDischarge.Location = new System.Drawing.Point(8, 176);
            this.fdcDischarge.Name = "fdcDischarge";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDischarge, false);
            this.fdcDischarge.Size = new System.Drawing.Size(344, 22);
            this.fdcDischarge.StandardCheckBox = false;
            this.fdcDischarge.TabIndex = 7;
            this.fdcDischarge.UnitsContextMenu = true;
            // 
            // fdcDiameter
            // 
            this.fdcDiameter.FieldDefinition = null;
            this.fdcDiameter.FieldDefinitionName = null;
            this.fdcDiameter.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcDiameter.HighReadOnlyColor = true;
            this.fdcDiameter.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDiameter.Location = new System.Drawing.Point(8, 152);
            this.fdcDiameter.Name = "fdcDiameter";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDiameter, false);
            this.fdcDiameter.Size = new System.Drawing.Size(344, 22);
            this.fdcDiameter.StandardCheckBox = false;
            this.fdcDiameter.TabIndex = 6;
            this.fdcDiameter.UnitsContextMenu = true;
            // 
            // fdcKinematicViscosity
            // 
            this.fdcKinematicViscosity.FieldDefinition = null;
            this.fdcKinematicViscosity.FieldDefinitionName = null;
            this.fdcKinematicViscosity.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcKinematicViscosity.HighReadOnlyColor = true;
            this.fdcKinematicViscosity.InputBackColor = System.Drawing.Color.Empty;
            this.fdcKinematicViscosity.Location = new System.Drawing.Point(8, 200);
            this.fdcKinematicViscosity.Name = "fdcKinematicViscosity";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcKinematicViscosity, false);
            this.fdcKinematicViscosity.Size = new System.Drawing.Size(344, 22);
            this.fdcKinematicViscosity.StandardCheckBox = false;
            this.fdcKinematicViscosity.TabIndex = 8;
            this.fdcKinematicViscosity.UnitsContextMenu = true;
            this.fdcKinematicViscosity.Visible = false;
            // 
            // fdcLength
            // 
            this.fdcLength.FieldDefinition = null;
            this.fdcLength.FieldDefinitionName = null;
            this.fdcLength.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcLength.HighReadOnlyColor = true;
            this.fdcLength.InputBackColor = System.Drawing.Color.Empty;
            this.fdcLength.Location = new System.Drawing.Point(8, 104);
            this.fdcLength.Name = "fdcLength";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcLength, false);
            this.fdcLength.Size = new System.Drawing.Size(344, 22);
            this.fdcLength.StandardCheckBox = false;
            this.fdcLength.TabIndex = 4;
            this.fdcLength.UnitsContextMenu = true;
            // 
            // fdcElevation2
            // 
            this.fdcElevation2.FieldDefinition = null;
            this.fdcElevation2.FieldDefinitionName = null;
            this.fdcElevation2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcElevation2.HighReadOnlyColor = true;
            this.fdcElevation2.InputBackColor = System.Drawing.Color.Empty;
            this.fdcElevation2.Location = new System.Drawing.Point(8, 80);
            this.fdcElevation2.Name = "fdcElevation2";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcElevation2, false);
            this.fdcElevation2.Size = new System.Drawing.Size(344, 22);
            this.fdcElevation2.StandardCheckBox = false;
            this.fdcElevation2.TabIndex = 3;
            this.fdcElevation2.UnitsContextMenu = true;
            // 
            // fdcElevation1
            // 
            this.fdcElevation1.FieldDefinition = null;
            this.fdcElevation1.FieldDefinitionName = null;
            this.fdcElevation1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcElevation1.HighReadOnlyColor = true;
            this.fdcElevation1.InputBackColor = System.Drawing.Color.Empty;
            this.fdcElevation1.Location = new System.Drawing.Point(8, 56);
            this.fdcElevation1.Name = "fdcElevation1";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcElevation1, false);
            this.fdcElevation1.Size = new System.Drawing.Size(344, 22);
            this.fdcElevation1.StandardCheckBox = false;
            this.fdcElevation1.TabIndex = 2;
            this.fdcElevation1.UnitsContextMenu = true;
            // 
            // fdcPressure1
            // 
            this.fdcPressure1.FieldDefinition = null;
            this.fdcPressure1.FieldDefinitionName = null;
            this.fdcPressure1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcPressure1.HighReadOnlyColor = true;
            this.fdcPressure1.InputBackColor = System.Drawing.Color.Empty;
            this.fdcPressure1.Location = new System.Drawing.Point(8, 8);
            this.fdcPressure1.Name = "fdcPressure1";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcPressure1, false);
            this.fdcPressure1.Size = new System.Drawing.Size(344, 22);
            this.fdcPressure1.StandardCheckBox = false;
            this.fdcPressure1.TabIndex = 0;
            this.fdcPressure1.UnitsContextMenu = true;
            // 
            // fdcPressure2
            // 
            this.fdcPressure2.FieldDefinition = null;
            this.fdcPressure2.FieldDefinitionName = null;
            this.fdcPressure2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcPressure2.HighReadOnlyColor = true;
            this.fdcPressure2.InputBackColor = System.Drawing.Color.Empty;
            this.fdcPressure2.Location = new System.Drawing.Point(8, 32);
            this.fdcPressure2.Name = "fdcPressure2";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcPressure2, false);
            this.fdcPressure2.Size = new System.Drawing.Size(344, 22);
            this.fdcPressure2.StandardCheckBox = false;
            this.fdcPressure2.TabIndex = 1;
            this.fdcPressure2.UnitsContextMenu = true;
            // 
            // fdcRoughness
            // 
            this.fdcRoughness.FieldDefinition = null;
            this.fdcRoughness.FieldDefinitionName = null;
            this.fdcRoughness.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcRoughness.HighReadOnlyColor = true;
            this.fdcRoughness.InputBackColor = System.Drawing.Color.Empty;
            this.fdcRoughness.Location = new System.Drawing.Point(8, 128);
            this.fdcRoughness.Name = "fdcRoughness";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcRoughness, false);
            this.fdcRoughness.Size = new System.Drawing.Size(344, 22);
            this.fdcRoughness.StandardCheckBox = false;
            this.fdcRoughness.TabIndex = 5;
            this.fdcRoughness.UnitsContextMenu = true;
            // 
            // fdcSpecificWeight
            // 
            this.fdcSpecificWeight.FieldDefinition = null;
            this.fdcSpecificWeight.FieldDefinitionName = null;
            this.fdcSpecificWeight.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcSpecificWeight.HighReadOnlyColor = true;
            this.fdcSpecificWeight.InputBackColor = System.Drawing.Color.Empty;
            this.fdcSpecificWeight.Location = new System.Drawing.Point(8, 224);
            this.fdcSpecificWeight.Name = "fdcSpecificWeight";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcSpecificWeight, false);
            this.fdcSpecificWeight.Size = new System.Drawing.Size(344, 22);
            this.fdcSpecificWeight.StandardCheckBox = false;
            this.fdcSpecificWeight.TabIndex = 9;
            this.fdcSpecificWeight.UnitsContextMenu = true;
            this.fdcSpecificWeight.Visible = false;
            // 
            // tabControlExtWorksheet
            // 
            this.tabControlExtWorksheet.Controls.Add(this.tabPageExtCalculations);
            this.tabControlExtWorksheet.Controls.Add(this.tabPageExtMessages);
            this.tabControlExtWorksheet.Font = new System.Drawing.Font("Arial", 8.25F);
            this.tabControlExtWorksheet.HotTrack = true;
            this.tabControlExtWorksheet.Location = new System.Drawing.Point(0, 8);
            this.tabControlExtWorksheet.Name = "tabControlExtWorksheet";
            this.tabControlExtWorksheet.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlExtWorksheet, false);
            this.tabControlExtWorksheet.Size = new System.Drawing.Size(656, 376);
            this.tabControlExtWorksheet.TabIndex = 6;
            this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
            // 
            // tabPageExtCalculations
            // 
            this.tabPageExtCalculations.Controls.Add(this.solveButtonControl);
            this.tabPageExtCalculations.Controls.Add(this.fdcFrictionMethod);
            this.tabPageExtCalculations.Controls.Add(this.panel2);
            this.tabPageExtCalculations.Controls.Add(this.panel1);
            this.tabPageExtCalculations.Controls.Add(this.fdcSolveFor);
            this.tabPageExtCalculations.Location = new System.Drawing.Point(4, 23);
            this.tabPageExtCalculations.Name = "tabPageExtCalculations";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtCalculations, false);
            this.tabPageExtCalculations.Size = new System.Drawing.Size(648, 349);
            this.tabPageExtCalculations.TabIndex = 0;
            this.tabPageExtCalculations.Text = "Calculations";
            // 
            // fdcFrictionMethod
            // 
            this.fdcFrictionMethod.FieldDefinition = null;
            this.fdcFrictionMethod.FieldDefinitionName = null;
            this.fdcFrictionMethod.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcFrictionMethod.HighReadOnlyColor = true;
            this.fdcFrictionMethod.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFrictionMethod.Location = new System.Drawing.Point(320, 12);
            this.fdcFrictionMethod.Name = "fdcFrictionMethod";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcFrictionMethod, false);
            this.fdcFrictionMethod.Size = new System.Drawing.Size(304, 22);
            this.fdcFrictionMethod.StandardCheckBox = false;
            this.fdcFrictionMethod.TabIndex = 2;
            this.fdcFrictionMethod.UnitsContextMenu = true;
            // 
            // fdcSolveFor
            // 
            this.fdcSolveFor.FieldDefinition = null;
            this.fdcSolveFor.FieldDefinitionName = null;
            this.fdcSolveFor.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcSolveFor.HighReadOnlyColor = true;
            this.fdcSolveFor.InputBackColor = System.Drawing.Color.Empty;
            this.fdcSolveFor.Location = new System.Drawing.Point(8, 12);
            this.fdcSolveFor.Name = "fdcSolveFor";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcSolveFor, false);
            this.fdcSolveFor.Size = new System.Drawing.Size(272, 22);
            this.fdcSolveFor.StandardCheckBox = false;
            this.fdcSolveFor.TabIndex = 1;
            this.fdcSolveFor.UnitsContextMenu = true;
            // 
            // tabPageExtMessages
            // 
            this.tabPageExtMessages.Controls.Add(this.worksheetMessagesControl);
            this.tabPageExtMessages.Location = new System.Drawing.Point(4, 23);
            this.tabPageExtMessages.Name = "tabPageExtMessages";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtMessages, false);
            this.tabPageExtMessages.Size = new System.Drawing.Size(648, 349);
            this.tabPageExtMessages.TabIndex = 1;
            this.tabPageExtMessages.Text = "Messages";
            // 
            // worksheetMessagesControl
            // 
            this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
            this.worksheetMessagesControl.Name = "worksheetMessagesControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
            this.worksheetMessagesControl.Size = new System.Drawing.Size(640, 320);
            this.worksheetMessagesControl.TabIndex = 0;
            // 
            // solveButtonControl
            // 
            this.solveButtonControl.Location = new System.Drawing.Point(256, 12);
            this.solveButtonControl.Name = "solveButtonControl";
            this.solveButtonControl.Size = new System.Drawing.Size(24, 22);
            this.solveButtonControl.TabIndex = 6;
            // 
            // PressurePipeWorksheetForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(658, 408);
            this.Controls.Add(this.tabControlExtWorksheet);
            this.Font = new System.Drawing.Font("Arial", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "PressurePipeWorksheetForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Text = "PressurePipeWorksheetForm";
            this.Controls.SetChildIndex(this.statusBarAdvWorksheet, 0);
            this.Controls.SetChildIndex(this.tabControlExtWorksheet, 0);
            this.statusBarAdvWorksheet.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tabControlExtWorksheet.ResumeLayout(false);
            this.tabPageExtCalculations.ResumeLayout(false);
            this.tabPageExtMessages.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        #region Copy Functionality

        /// <summary>
        /// Builds a text snapshot of the worksheet and places it on the clipboard. Each line joins
        /// a field's form label, value and display unit with single spaces; for example, a field
        /// labelled Length holding 100 yields "Length 100 " followed by its unit. Every control's
        /// FieldDefinition must already be set by InitializeBindings, or these property reads
        /// throw.
        /// </summary>
        public override void CopyWorksheetData()
        {
            // Aggregate a concatenated string of all of the worksheet fields for the current worksheet.
            string sPressure1String = fdcPressure1.FieldDefinition.FormLabel + " " + fdcPressure1.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcPressure1.FieldDefinition);
            string sPressure2String = fdcPressure2.FieldDefinition.FormLabel + " " + fdcPressure2.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcPressure2.FieldDefinition);
            string sElevation1String = fdcElevation1.FieldDefinition.FormLabel + " " + fdcElevation1.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcElevation1.FieldDefinition);
            string sElevation2String = fdcElevation2.FieldDefinition.FormLabel + " " + fdcElevation2.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcElevation2.FieldDefinition);
            string sLengthString = fdcLength.FieldDefinition.FormLabel + " " + fdcLength.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcLength.FieldDefinition);
            string sRoughnessString = fdcRoughness.FieldDefinition.FormLabel + " " + fdcRoughness.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcRoughness.FieldDefinition);
            string sDiameterString = fdcDiameter.FieldDefinition.FormLabel + " " + fdcDiameter.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDiameter.FieldDefinition);
            string sDischargeString = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDischarge.FieldDefinition);
            // The advanced strings are always built, even when the friction method drops them
            // below, so those four controls must be bound as well.
            string sKinematicViscosityString = fdcKinematicViscosity.FieldDefinition.FormLabel + " " + fdcKinematicViscosity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcKinematicViscosity.FieldDefinition);
            string sSpecificWeightString = fdcSpecificWeight.FieldDefinition.FormLabel + " " + fdcSpecificWeight.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcSpecificWeight.FieldDefinition);
            string sHeadLossString = fdcHeadLoss.FieldDefinition.FormLabel + " " + fdcHeadLoss.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcHeadLoss.FieldDefinition);
            string sEnergyGrade1String = fdcEnergyGrade1.FieldDefinition.FormLabel + " " + fdcEnergyGrade1.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcEnergyGrade1.FieldDefinition);
            string sEnergyGrade2String = fdcEnergyGrade2.FieldDefinition.FormLabel + " " + fdcEnergyGrade2.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcEnergyGrade2.FieldDefinition);
            string sHydraulicGrade1String = fdcHydraulicGrade1.FieldDefinition.FormLabel + " " + fdcHydraulicGrade1.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcHydraulicGrade1.FieldDefinition);
            string sHydraulicGrade2String = fdcHydraulicGrade2.FieldDefinition.FormLabel + " " + fdcHydraulicGrade2.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcHydraulicGrade2.FieldDefinition);
            string sFlowAreaString = fdcFlowArea.FieldDefinition.FormLabel + " " + fdcFlowArea.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFlowArea.FieldDefinition);
            string sWettedPerimeterString = fdcWettedPerimeter.FieldDefinition.FormLabel + " " + fdcWettedPerimeter.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcWettedPerimeter.FieldDefinition);
            string sVelocityString = fdcVelocity.FieldDefinition.FormLabel + " " + fdcVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcVelocity.FieldDefinition);
            string sVelocityHeadString = fdcVelocityHead.FieldDefinition.FormLabel + " " + fdcVelocityHead.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcVelocityHead.FieldDefinition);
            string sFrictionSlopeString = fdcFrictionSlope.FieldDefinition.FormLabel + " " + fdcFrictionSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFrictionSlope.FieldDefinition);
            string sFrictionFactorString = fdcFrictionFactor.FieldDefinition.FormLabel + " " + fdcFrictionFactor.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFrictionFactor.FieldDefinition);
            string sReynoldsNumberString = fdcReynoldsNumber.FieldDefinition.FormLabel + " " + fdcReynoldsNumber.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcReynoldsNumber.FieldDefinition);
            // Messages and notes carry only label and value, with no unit.
            string sMessagesString = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();
            string sNotesString = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();
            // Taken from the current element's SelectedFrictionMethod; this value decides which
            // extra lines are added.
            SelectedFrictionMethod selectedFrictionMethod = PressurePipeElementEditorModel.CurrentElement.SelectedFrictionMethod;

            // Input block of eight lines, each ending in NewLine. The clipboard text is this
            // block, an empty line, the result block, another empty line, then the messages line
            // and the notes line, because each block already ends in NewLine.
            string sFinalString1 = sPressure1String + NewLine + sPressure2String + NewLine + sElevation1String +
                NewLine + sElevation2String + NewLine + sLengthString + NewLine + sRoughnessString +
                NewLine + sDiameterString + NewLine + sDischargeString + NewLine;
            // Result block of ten lines, in the order the result panel shows them.
            string sFinalString2 = sHeadLossString + NewLine + sEnergyGrade1String + NewLine + sEnergyGrade2String +
                NewLine + sHydraulicGrade1String + NewLine + sHydraulicGrade2String + NewLine + sFlowAreaString +
                NewLine + sWettedPerimeterString + NewLine + sVelocityString + NewLine + sVelocityHeadString +
                NewLine + sFrictionSlopeString + NewLine;

            // Adjust for the friction method if applicable.
            if (selectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite || selectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
            {
                // For both Darcy-Weisbach methods, viscosity and specific weight extend the input
                // block, and friction factor and Reynolds number extend the result block. This
                // matches the controls made visible for those methods.
                sFinalString1 += sKinematicViscosityString + NewLine;
                sFinalString1 += sSpecificWeightString + NewLine;
                sFinalString2 += sFrictionFactorString + NewLine;
                sFinalString2 += sReynoldsNumberString + NewLine;
            }

            // Put the final string into the clipboard
            Clipboard.SetDataObject(sFinalString1 + NewLine + sFinalString2 + NewLine + sMessagesString + NewLine + sNotesString);
        }

        #endregion

        #region Rating Table Setup

        /// <summary>
        /// Open Worksheet Setup form needed for a rating table.
        /// </summary>
        public override void OpenRatingTableSetupForm()
        {
            // The dialog opens only when HandleSolveWorksheet reports that the solve completed; a
            // cancelled solve shows nothing.
            if (HandleSolveWorksheet())
            {
                // Ten current element values in a fixed order: both pressures, both elevations,
                // length, roughness coefficient, diameter, discharge, kinematic viscosity and
                // specific weight. The setup form receives this list.
                ArrayList aElementIDList = new ArrayList();

                // First, load up the array list with the element values from this worksheet
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.Pressure1);
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.Pressure2);
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.Elevation1);
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.Elevation2);
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.Length);
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.RoughnessCoefficient);
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.Diameter);
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.Discharge);
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.KinematicViscosity);
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.SpecificWeight);

                // Then create the pipe editor model and pass the relevant info to create the rating table editor model
                PressurePipeElementEditorModel tempPressurePipeElementEditorModel = (PressurePipeElementEditorModel)PressurePipeElementEditorModel.NewElementEditorModel();

                // The dialog works on a fresh editor model from NewElementEditorModel, not on this
                // worksheet's own model. Its rating table model takes the worksheet model's
                // selectable field IDs, a fixed name, 0 and the current solve-for choice.
                tempPressurePipeElementEditorModel.RatingTableElementEditorModel = new PressurePipeRatingTableElementEditorModel(
                    PressurePipeElementEditorModel.GetRatingElementSelectableFieldIDs(),
                    "PressurePipeRatingTableElementEditorModel",
                    0,
                    PressurePipeElementEditorModel.CurrentElement.WorksheetSolveFor,
                    tempPressurePipeElementEditorModel);

                // Copies the worksheet model's Position onto the temporary model before the dialog
                // sees it.
                tempPressurePipeElementEditorModel.Position = PressurePipeElementEditorModel.Position;

                // Seeds the temporary setup with the current element's stored rating table setup
                // collection.
                tempPressurePipeElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(
                    PressurePipeElementEditorModel.CurrentElement.RatingTableSetupCollection);

                // Passes a new form model from NewFlowMasterFormModel, the temporary editor model,
                // the value list, the MDI parent and the project explorer node.
                RatingTableSetupForm ratingTableSetupForm = new RatingTableSetupForm(
                        m_formModel.NewFlowMasterFormModel(), tempPressurePipeElementEditorModel, aElementIDList, MdiParent, ProjectExplorerTreeNodeModel);

                // Modal with this form as owner, so the method returns only once the dialog
                // closes.
                ratingTableSetupForm.ShowDialog(this);
            }
        }

        #endregion

        #region Rating Curve Setup

        public override void OpenRatingCurveSetupForm()
        {
            // Same gate as the rating table: nothing opens unless the solve completed.
            if (HandleSolveWorksheet())
            {
                // The fixed-values list carries only the solve-for choice, cast to int.
                ArrayList aFixedValuesList = new ArrayList();
                ArrayList aElementIDList = new ArrayList();

                aFixedValuesList.Add((int)PressurePipeElementEditorModel.CurrentElement.WorksheetSolveFor);

                // Same ten values, in the same order, as the rating table path.
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.Pressure1);
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.Pressure2);
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.Elevation1);
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.Elevation2);
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.Length);
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.RoughnessCoefficient);
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.Diameter);
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.Discharge);
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.KinematicViscosity);
                aElementIDList.Add(PressurePipeElementEditorModel.CurrentElement.SpecificWeight);

                PressurePipeElementEditorModel tempPressurePipeElementEditorModel = 
                    (PressurePipeElementEditorModel)PressurePipeElementEditorModel.NewElementEditorModel();

                // The manager must be assigned before the curve model is built, because the
                // constructor below reads it back from the temporary model.
                tempPressurePipeElementEditorModel.PressurePipeRatingCurveElementManager = new RatingCurveElementManager();

                // Built from the temporary model's selectable field IDs, its new element manager,
                // its numeric presentation manager, event channel and undo manager, plus the
                // current solve-for and friction method.
                tempPressurePipeElementEditorModel.RatingCurveEditorModel =
                    new PressurePipeRatingCurveElementEditorModel(tempPressurePipeElementEditorModel, aFixedValuesList, tempPressurePipeElementEditorModel.GetRatingElementSelectableFieldIDs(),
                    "PressurePipeRatingCurveElementEditorModel", 0, tempPressurePipeElementEditorModel.PressurePipeRatingCurveElementManager,
                    tempPressurePipeElementEditorModel.NumericPresentationManager, tempPressurePipeElementEditorModel.EventChannel, tempPressurePipeElementEditorModel.UndoManager,
                    PressurePipeElementEditorModel.CurrentElement.WorksheetSolveFor, PressurePipeElementEditorModel.CurrentElement.SelectedFrictionMethod);

                // Copies the worksheet model's Position onto the temporary model.
                tempPressurePipeElementEditorModel.Position = PressurePipeElementEditorModel.Position;

                // Seeds the temporary setup with the current element's stored rating curve setup
                // collection.
                tempPressurePipeElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(
                    PressurePipeElementEditorModel.CurrentElement.RatingCurveSetupCollection);

                // Assigned to the field before ShowDialog blocks until the dialog is closed.
                ratingCurveSetupForm = new RatingCurveSetupForm(
                        m_formModel.NewFlowMasterFormModel(), tempPressurePipeElementEditorModel, aElementIDList, MdiParent, ProjectExplorerTreeNodeModel);

                ratingCurveSetupForm.ShowDialog(this);
            }
        }

        #endregion

        #region Reporting

        /// <summary>
        /// Tells the base class which detailed report editor model type to use for this worksheet.
        /// </summary>
        protected override Type DetailedReportEditorModelType
        {
            get
            {
                return typeof(PressurePipeDetailedReportEditorModel);
            }
        }

        /// <summary>
        /// Tells the base class which cross-section drawing type to use for this worksheet.
        /// </summary>
        protected override Type CrossSectionType
        {
            get
            {
                return typeof(Drawing.PressurePipeCrossSection);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Casts the element model's rating table model to the pressure pipe type; this throws
        /// InvalidCastException if it holds any other type.
        /// </summary>
        public RatingTableSetupElementEditorModel RatingTableSetupElementEditorModel
        {
            get
            {
                return ((PressurePipeRatingTableElementEditorModel)
                            PressurePipeElementEditorModel.RatingTableElementEditorModel).RatingTableSetupElementEditorModel;
            }
        }
         
        #endregion
        
        #region Setup Controls

        /// <summary>
        /// Allows the form to make lengthy InitializeVisually() calls after rendering the form.
        /// </summary>
        protected override void InitializeVisually()
        {
            // The solve button's lazy setup runs before the base class's visual initialization.
            solveButtonControl.LazyInitializeVisually();
            base.InitializeVisually();
        }

        /// <summary>
        /// Called from the base class to establish data bindings for the form.
        /// </summary>
        protected override void InitializeBindings()
        {
            // Pumps pending window messages before the wait cursor is set and the binding work
            // starts.
            System.Windows.Forms.Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;

            // Each control binds by field name, so the names must match the element model's field
            // definitions. The cast throws if a returned definition does not implement
            // IBindingFieldDefinition.
            fdcSolveFor.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("WorksheetSolveFor");
            fdcFrictionMethod.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("SelectedFrictionMethod");

            // Inputs
            fdcPressure1.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Pressure1");
            fdcPressure2.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Pressure2");
            fdcElevation1.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Elevation1");
            fdcElevation2.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Elevation2");
            fdcLength.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Length");
            // Bound to RoughnessCoefficient here, then rebound below according to the friction
            // method.
            fdcRoughness.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient");
            fdcDiameter.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Diameter");
            fdcDischarge.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Discharge");

            // Outputs
            fdcHeadLoss.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Headloss");
            fdcVelocity.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Velocity");
            fdcEnergyGrade1.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("EnergyGrade1");
            fdcEnergyGrade2.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("EnergyGrade2");
            fdcHydraulicGrade1.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("HydraulicGrade1");
            fdcHydraulicGrade2.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("HydraulicGrade2");
            fdcFlowArea.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("FlowArea");
            fdcWettedPerimeter.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("WettedPerimeter");
            fdcVelocityHead.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("VelocityHead");
            fdcFrictionSlope.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("FrictionSlope");

            // Advanced Features
            fdcKinematicViscosity.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("KinematicViscosity");
            fdcSpecificWeight.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("SpecificWeight");
            fdcFrictionFactor.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("FrictionFactor");
            fdcReynoldsNumber.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("ReynoldsNumber");

            // For appropriate friction types, use the absolute roughness in place of roughness coefficients, and 
            // add the extra fields (kinematic viscosity, friction factor and reynolds number)
            if ((SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachColebrookWhite ||
                (SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
            {
                // Same switch as HandleFrictionMethodSet, which repeats it whenever the method
                // changes; the two branches must stay in step.
                fdcRoughness.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("RoughnessHeight");   

                fdcKinematicViscosity.Visible = true;
                fdcFrictionFactor.Visible = true;
                fdcSpecificWeight.Visible = true;
                fdcReynoldsNumber.Visible = true;
            }
            else
            {
                fdcRoughness.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient");   
 
                fdcKinematicViscosity.Visible = false;
                fdcFrictionFactor.Visible = false;
                fdcSpecificWeight.Visible = false;
                fdcReynoldsNumber.Visible = false;
            }

            // The Messages tab's two inner controls bind to Notes and Messages; CopyWorksheetData
            // reads them back through the same properties.
            worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition =
                (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Notes");

            worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition =
                (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Messages");

            // The cursor is restored before the combo widths are set.
            Cursor.Current = Cursors.Default;

            // Make the controls wide enough to handle text display.
            ((ComboBox)fdcSolveFor.ActiveInputControl).Width = 175;
            ((ComboBox)fdcFrictionMethod.ActiveInputControl).Width = 175;
        }

        /// <summary>
        /// Re-reads every bound control from its field definition, hidden advanced ones included.
        /// Any exception from the solve-for refresh is discarded so the remaining refreshes still
        /// run.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            try
            {
                fdcSolveFor.RefreshControls();
            }
            catch
            {
            }
            fdcPressure1.RefreshControls();
            fdcPressure2.RefreshControls();
            fdcElevation1.RefreshControls();
            fdcElevation2.RefreshControls();
            fdcLength.RefreshControls();
            fdcRoughness.RefreshControls();
            fdcDiameter.RefreshControls();
            fdcDischarge.RefreshControls();
            fdcHeadLoss.RefreshControls();
            fdcVelocity.RefreshControls();
            fdcEnergyGrade1.RefreshControls();
            fdcEnergyGrade2.RefreshControls();
            fdcHydraulicGrade1.RefreshControls();
            fdcHydraulicGrade2.RefreshControls();
            fdcFlowArea.RefreshControls();
            fdcWettedPerimeter.RefreshControls();
            fdcVelocityHead.RefreshControls();
            fdcFrictionSlope.RefreshControls();

            fdcKinematicViscosity.RefreshControls();
            fdcSpecificWeight.RefreshControls();
            fdcFrictionFactor.RefreshControls();
            fdcReynoldsNumber.RefreshControls();

            worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
            worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
        }

        /// <summary>
        /// Subscribes HandleFrictionMethodSet to the friction method field's ValueSet event before
        /// the base class wires its own events.
        /// </summary>
        protected override void InitializeEvents()
        {
            ((DomainFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("SelectedFrictionMethod")).ValueSet +=
                new EventHandler(HandleFrictionMethodSet);
            base.InitializeEvents();
        }

        /// <summary>
        /// Removes the same handler. A new delegate to the same method on this instance compares
        /// equal, so the removal matches the subscription.
        /// </summary>
        protected override void DisposeEvents()
        {
            ((DomainFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("SelectedFrictionMethod")).ValueSet -=
                new EventHandler(HandleFrictionMethodSet);
            base.DisposeEvents();    // We must dispose the above-mentioned event BEFORE calling the base method to dispose all events. 
        }

        /// <summary>
        /// Overriden to refresh tab images for Messages tab after calculation is performed.
        /// </summary>
        /// <returns>True, if the solving process was completed; false, if it was cancelled.</returns>
        protected override bool HandleSolveWorksheet()
        {
            // The base solve runs first; the Messages tab image is updated afterwards, whether the
            // solve completed or not.
            bool bSolved = base.HandleSolveWorksheet();

            // Index 36 is used when CalculationMessages equals the empty string, and 35 otherwise.
            if (((FlowMasterFormModel)FormModel).ElementEditorModel.CurrentElement.CalculationMessages == "")
            {
                this.tabPageExtMessages.ImageIndex = 36;
            }
            else
            {
                this.tabPageExtMessages.ImageIndex = 35;
            }

            return bSolved;
        }

        #endregion

        #region Initialize Icons

        /// <summary>
        /// Requires the tab control from InitializeComponent. The tab images come from the shared
        /// ToolbarMenuImages list, and the starting index 36 matches the empty-messages state set
        /// after a solve.
        /// </summary>
        private void InitializeIcons()
        {
            Icon = (Icon)GraphicResourceManager.Current["worksheetpressurepipe"];

            tabControlExtWorksheet.ImageList = ToolbarMenuImages.Images;

            this.tabPageExtMessages.ImageIndex = 36;
        }

        #endregion

        #region GUI event handling
        
        /// <summary>
        /// Runs on every ValueSet of the friction method field. It reads the value through
        /// fdcFrictionMethod, which is bound to that same field, then forwards the sender and
        /// arguments to HandleValueSet.
        /// </summary>
        private void HandleFrictionMethodSet(object sender, EventArgs e)
        {
            if ((SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachColebrookWhite ||
                (SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
            {
                fdcRoughness.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("RoughnessHeight");

                fdcKinematicViscosity.Visible = true;
                fdcFrictionFactor.Visible = true;
                fdcReynoldsNumber.Visible = true;
                fdcSpecificWeight.Visible = true;
            }
            else
            {
                fdcRoughness.FieldDefinition = (IBindingFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient");

                fdcKinematicViscosity.Visible = false;
                fdcFrictionFactor.Visible = false;
                fdcReynoldsNumber.Visible = false;
                fdcSpecificWeight.Visible = false;
            }

            HandleValueSet(sender, e);
        }

        /// <summary>
        /// Selecting Calculations (index 0) triggers a solve; selecting Messages (index 1) does
        /// not.
        /// </summary>
        private void tabControlExtWorksheet_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (tabControlExtWorksheet.SelectedIndex != 1)
            {
                HandleSolveWorksheet();
            }
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Casts FormModel on each access and throws if it is not a
        /// PressurePipeWorksheetEditorFormModel.
        /// </summary>
        private PressurePipeWorksheetEditorFormModel PressurePipeWorksheetFormModel
        {
            get
            {
                return (PressurePipeWorksheetEditorFormModel)FormModel;
            }
        }

        /// <summary>
        /// Every binding, event and rating setup above reaches the element editor model through
        /// this property.
        /// </summary>
        private PressurePipeElementEditorModel PressurePipeElementEditorModel
        {
            get
            {
                return PressurePipeWorksheetFormModel.PressurePipeElementEditorModel;
            }
        }

        #endregion
    }
}
