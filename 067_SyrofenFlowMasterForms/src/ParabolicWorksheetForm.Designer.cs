using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.FlowMaster.Forms.Components;

namespace Syrofen.FlowMaster.Forms
{
	partial class ParabolicWorksheetForm : WorksheetChannelForm
	{
		#region Designer components
		/// <summary>
		/// Required User Defined Code for Form Controls
		/// </summary>

		private void InitializeComponent()
		{
			this.panel1 = new Panel();
			this.fdcFlowType = new FieldDefinitionControl();
			this.fdcFroudeNumber = new FieldDefinitionControl();
			this.fdcSpecificEnergy = new FieldDefinitionControl();
			this.fdcVelocityHead = new FieldDefinitionControl();
			this.fdcVelocity = new FieldDefinitionControl();
			this.fdcCriticalSlope = new FieldDefinitionControl();
			this.fdcCriticalDepth = new FieldDefinitionControl();
			this.fdcWettedPerimeter = new FieldDefinitionControl();
			this.fdcFlowArea = new FieldDefinitionControl();
			this.fdcFrictionFactor = new FieldDefinitionControl();
			this.fdcReynoldsNumber = new FieldDefinitionControl();
			this.fdcTopWidth = new FieldDefinitionControl();
			this.panel2 = new Panel();
			this.fdcConstructedTopWidth = new FieldDefinitionControl();
			this.fdcConstructedDepth = new FieldDefinitionControl();
			this.fdcDischarge = new FieldDefinitionControl();
			this.fdcDepth = new FieldDefinitionControl();
			this.fdcRoughness = new FieldDefinitionControl();
			this.fdcSlope = new FieldDefinitionControl();
			this.fdcKinematicViscosity = new FieldDefinitionControl();
			this.panel4 = new Panel();
			this.fdcGVFCriticalSlope = new FieldDefinitionControl();
			this.fdcGVFChannelSlope = new FieldDefinitionControl();
			this.fdcGVFCriticalDepth = new FieldDefinitionControl();
			this.fdcGVFNormalDepth = new FieldDefinitionControl();
			this.fdcProfileDescription = new FieldDefinitionControl();
			this.fdcUpstreamVelocity = new FieldDefinitionControl();
			this.fdcProfileHeadloss = new FieldDefinitionControl();
			this.fdcDownstreamVelocity = new FieldDefinitionControl();
			this.panel3 = new Panel();
			this.fdcLength = new FieldDefinitionControl();
			this.fdcNumberOfSteps = new FieldDefinitionControl();
			this.fdcUpstreamDepth = new FieldDefinitionControl();
			this.fdcDownstreamDepth = new FieldDefinitionControl();
			this.tabControlExtWorksheet = new TabControl();
			this.tabPageExtUF = new TabPage();
			this.solveButtonControl = new SolveButtonControl();
			this.fdcFrictionMethod = new FieldDefinitionControl();
			this.fdcSolveFor = new FieldDefinitionControl();
			this.tabPageExtGVF = new TabPage();
			this.solveGVFButtonControl = new SolveButtonControl();
			this.fdcGVFBackwater = new FieldDefinitionControl();
			this.tabPageExtMessages = new TabPage();
			this.worksheetMessagesControl = new WorksheetMessagesControl();
			this.fdcHydraulicRadius = new FieldDefinitionControl();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel3.SuspendLayout();
			this.tabControlExtWorksheet.SuspendLayout();
			this.tabPageExtUF.SuspendLayout();
			this.tabPageExtGVF.SuspendLayout();
			this.tabPageExtMessages.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusBarAdvWorksheet
			// 
			this.statusBarAdvWorksheet.DockPadding.All = 3;
			this.statusBarAdvWorksheet.Location = new System.Drawing.Point( 0, 410 );
			this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
			this.helpProviderSyrofenForm.SetShowHelp( this.statusBarAdvWorksheet, false );
			this.statusBarAdvWorksheet.Size = new System.Drawing.Size( 666, 22 );
			// 
			// statusBarAdvPanelWorksheet
			// 
			this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
			this.statusBarAdvPanelWorksheet.Size = new System.Drawing.Size( 608, 14 );
			// 
			// panel1
			// 
			this.panel1.BorderStyle = BorderStyle.Fixed3D;
			this.panel1.Controls.Add( this.fdcHydraulicRadius );
			this.panel1.Controls.Add(this.fdcFlowType);
			this.panel1.Controls.Add(this.fdcFroudeNumber);
			this.panel1.Controls.Add(this.fdcSpecificEnergy);
			this.panel1.Controls.Add(this.fdcVelocityHead);
			this.panel1.Controls.Add(this.fdcVelocity);
			this.panel1.Controls.Add(this.fdcCriticalSlope);
			this.panel1.Controls.Add(this.fdcCriticalDepth);
			this.panel1.Controls.Add(this.fdcWettedPerimeter);
			this.panel1.Controls.Add(this.fdcFlowArea);
			this.panel1.Controls.Add(this.fdcFrictionFactor);
			this.panel1.Controls.Add(this.fdcReynoldsNumber);
			this.panel1.Controls.Add(this.fdcTopWidth);
			this.panel1.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.panel1.Location = new System.Drawing.Point( 328, 45 );
			this.panel1.Name = "panel1";
			this.helpProviderSyrofenForm.SetShowHelp( this.panel1, false );
			this.panel1.Size = new Size( 328, 328 );
			this.panel1.TabIndex = 5;
			// 
			// fdcFlowType
			// 
			this.fdcFlowType.FieldDefinition = null;
			this.fdcFlowType.FieldDefinitionName = null;
			this.fdcFlowType.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcFlowType.HighReadOnlyColor = false;
			this.fdcFlowType.InputBackColor = System.Drawing.Color.Empty;
			this.fdcFlowType.Location = new System.Drawing.Point( 8, 248 );
			this.fdcFlowType.Name = "fdcFlowType";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcFlowType, false );
			this.fdcFlowType.Size = new System.Drawing.Size( 344, 22 );
			this.fdcFlowType.StandardCheckBox = false;
			this.fdcFlowType.TabIndex = 9;
			this.fdcFlowType.TabStop = false;
			this.fdcFlowType.UnitsContextMenu = true;
			// 
			// fdcFroudeNumber
			// 
			this.fdcFroudeNumber.FieldDefinition = null;
			this.fdcFroudeNumber.FieldDefinitionName = null;
			this.fdcFroudeNumber.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcFroudeNumber.HighReadOnlyColor = false;
			this.fdcFroudeNumber.InputBackColor = System.Drawing.Color.Empty;
			this.fdcFroudeNumber.Location = new System.Drawing.Point( 8, 224 );
			this.fdcFroudeNumber.Name = "fdcFroudeNumber";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcFroudeNumber, false );
			this.fdcFroudeNumber.Size = new System.Drawing.Size( 344, 22 );
			this.fdcFroudeNumber.StandardCheckBox = false;
			this.fdcFroudeNumber.TabIndex = 8;
			this.fdcFroudeNumber.TabStop = false;
			this.fdcFroudeNumber.UnitsContextMenu = true;
			// 
			// fdcSpecificEnergy
			// 
			this.fdcSpecificEnergy.FieldDefinition = null;
			this.fdcSpecificEnergy.FieldDefinitionName = null;
			this.fdcSpecificEnergy.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcSpecificEnergy.HighReadOnlyColor = false;
			this.fdcSpecificEnergy.InputBackColor = System.Drawing.Color.Empty;
			this.fdcSpecificEnergy.Location = new System.Drawing.Point( 8, 200 );
			this.fdcSpecificEnergy.Name = "fdcSpecificEnergy";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcSpecificEnergy, false );
			this.fdcSpecificEnergy.Size = new System.Drawing.Size( 344, 22 );
			this.fdcSpecificEnergy.StandardCheckBox = false;
			this.fdcSpecificEnergy.TabIndex = 7;
			this.fdcSpecificEnergy.TabStop = false;
			this.fdcSpecificEnergy.UnitsContextMenu = true;
			// 
			// fdcVelocityHead
			// 
			this.fdcVelocityHead.FieldDefinition = null;
			this.fdcVelocityHead.FieldDefinitionName = null;
			this.fdcVelocityHead.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcVelocityHead.HighReadOnlyColor = false;
			this.fdcVelocityHead.InputBackColor = System.Drawing.Color.Empty;
			this.fdcVelocityHead.Location = new System.Drawing.Point( 8, 176 );
			this.fdcVelocityHead.Name = "fdcVelocityHead";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcVelocityHead, false );
			this.fdcVelocityHead.Size = new System.Drawing.Size( 344, 22 );
			this.fdcVelocityHead.StandardCheckBox = false;
			this.fdcVelocityHead.TabIndex = 6;
			this.fdcVelocityHead.TabStop = false;
			this.fdcVelocityHead.UnitsContextMenu = true;
			// 
			// fdcVelocity
			// 
			this.fdcVelocity.FieldDefinition = null;
			this.fdcVelocity.FieldDefinitionName = null;
			this.fdcVelocity.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcVelocity.HighReadOnlyColor = false;
			this.fdcVelocity.InputBackColor = System.Drawing.Color.Empty;
			this.fdcVelocity.Location = new System.Drawing.Point( 8, 152 );
			this.fdcVelocity.Name = "fdcVelocity";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcVelocity, false );
			this.fdcVelocity.Size = new System.Drawing.Size( 344, 22 );
			this.fdcVelocity.StandardCheckBox = false;
			this.fdcVelocity.TabIndex = 5;
			this.fdcVelocity.TabStop = false;
			this.fdcVelocity.UnitsContextMenu = true;
			// 
			// fdcCriticalSlope
			// 
			this.fdcCriticalSlope.FieldDefinition = null;
			this.fdcCriticalSlope.FieldDefinitionName = null;
			this.fdcCriticalSlope.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcCriticalSlope.HighReadOnlyColor = false;
			this.fdcCriticalSlope.InputBackColor = System.Drawing.Color.Empty;
			this.fdcCriticalSlope.Location = new System.Drawing.Point( 8, 128 );
			this.fdcCriticalSlope.Name = "fdcCriticalSlope";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcCriticalSlope, false );
			this.fdcCriticalSlope.Size = new System.Drawing.Size( 344, 22 );
			this.fdcCriticalSlope.StandardCheckBox = false;
			this.fdcCriticalSlope.TabIndex = 4;
			this.fdcCriticalSlope.TabStop = false;
			this.fdcCriticalSlope.UnitsContextMenu = true;
			// 
			// fdcCriticalDepth
			// 
			this.fdcCriticalDepth.FieldDefinition = null;
			this.fdcCriticalDepth.FieldDefinitionName = null;
			this.fdcCriticalDepth.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcCriticalDepth.HighReadOnlyColor = false;
			this.fdcCriticalDepth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcCriticalDepth.Location = new System.Drawing.Point( 8, 104 );
			this.fdcCriticalDepth.Name = "fdcCriticalDepth";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcCriticalDepth, false );
			this.fdcCriticalDepth.Size = new System.Drawing.Size( 344, 22 );
			this.fdcCriticalDepth.StandardCheckBox = false;
			this.fdcCriticalDepth.TabIndex = 3;
			this.fdcCriticalDepth.TabStop = false;
			this.fdcCriticalDepth.UnitsContextMenu = true;
			// 
			// fdcWettedPerimeter
			// 
			this.fdcWettedPerimeter.FieldDefinition = null;
			this.fdcWettedPerimeter.FieldDefinitionName = null;
			this.fdcWettedPerimeter.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcWettedPerimeter.HighReadOnlyColor = false;
			this.fdcWettedPerimeter.InputBackColor = System.Drawing.Color.Empty;
			this.fdcWettedPerimeter.Location = new System.Drawing.Point( 8, 32 );
			this.fdcWettedPerimeter.Name = "fdcWettedPerimeter";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcWettedPerimeter, false );
			this.fdcWettedPerimeter.Size = new System.Drawing.Size( 344, 22 );
			this.fdcWettedPerimeter.StandardCheckBox = false;
			this.fdcWettedPerimeter.TabIndex = 1;
			this.fdcWettedPerimeter.TabStop = false;
			this.fdcWettedPerimeter.UnitsContextMenu = true;
			// 
			// fdcFlowArea
			// 
			this.fdcFlowArea.FieldDefinition = null;
			this.fdcFlowArea.FieldDefinitionName = null;
			this.fdcFlowArea.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcFlowArea.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcFlowArea.HighReadOnlyColor = false;
			this.fdcFlowArea.InputBackColor = System.Drawing.Color.Empty;
			this.fdcFlowArea.Location = new System.Drawing.Point( 8, 8 );
			this.fdcFlowArea.Name = "fdcFlowArea";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcFlowArea, false );
			this.fdcFlowArea.Size = new System.Drawing.Size( 344, 22 );
			this.fdcFlowArea.StandardCheckBox = false;
			this.fdcFlowArea.TabIndex = 0;
			this.fdcFlowArea.TabStop = false;
			this.fdcFlowArea.UnitsContextMenu = true;
			// 
			// fdcFrictionFactor
			// 
			this.fdcFrictionFactor.FieldDefinition = null;
			this.fdcFrictionFactor.FieldDefinitionName = null;
			this.fdcFrictionFactor.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcFrictionFactor.HighReadOnlyColor = false;
			this.fdcFrictionFactor.InputBackColor = System.Drawing.Color.Empty;
			this.fdcFrictionFactor.Location = new System.Drawing.Point( 8, 272 );
			this.fdcFrictionFactor.Name = "fdcFrictionFactor";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcFrictionFactor, false );
			this.fdcFrictionFactor.Size = new System.Drawing.Size( 344, 22 );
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
			this.fdcReynoldsNumber.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcReynoldsNumber.HighReadOnlyColor = false;
			this.fdcReynoldsNumber.InputBackColor = System.Drawing.Color.Empty;
			this.fdcReynoldsNumber.Location = new System.Drawing.Point( 8, 296 );
			this.fdcReynoldsNumber.Name = "fdcReynoldsNumber";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcReynoldsNumber, false );
			this.fdcReynoldsNumber.Size = new System.Drawing.Size( 344, 22 );
			this.fdcReynoldsNumber.StandardCheckBox = false;
			this.fdcReynoldsNumber.TabIndex = 11;
			this.fdcReynoldsNumber.TabStop = false;
			this.fdcReynoldsNumber.UnitsContextMenu = true;
			this.fdcReynoldsNumber.Visible = false;
			// 
			// fdcTopWidth
			// 
			this.fdcTopWidth.FieldDefinition = null;
			this.fdcTopWidth.FieldDefinitionName = null;
			this.fdcTopWidth.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcTopWidth.HighReadOnlyColor = false;
			this.fdcTopWidth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcTopWidth.Location = new System.Drawing.Point( 8, 80 );
			this.fdcTopWidth.Name = "fdcTopWidth";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcTopWidth, false );
			this.fdcTopWidth.Size = new System.Drawing.Size( 344, 22 );
			this.fdcTopWidth.StandardCheckBox = false;
			this.fdcTopWidth.TabIndex = 2;
			this.fdcTopWidth.TabStop = false;
			this.fdcTopWidth.UnitsContextMenu = true;
			// 
			// panel2
			// 
			this.panel2.BorderStyle = BorderStyle.Fixed3D;
			this.panel2.Controls.Add(this.fdcConstructedTopWidth);
			this.panel2.Controls.Add(this.fdcConstructedDepth);
			this.panel2.Controls.Add(this.fdcDischarge);
			this.panel2.Controls.Add(this.fdcDepth);
			this.panel2.Controls.Add(this.fdcRoughness);
			this.panel2.Controls.Add(this.fdcSlope);
			this.panel2.Controls.Add(this.fdcKinematicViscosity);
			this.panel2.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.panel2.Location = new System.Drawing.Point( 0, 45 );
			this.panel2.Name = "panel2";
			this.helpProviderSyrofenForm.SetShowHelp( this.panel2, false );
			this.panel2.Size = new Size( 328, 328 );
			this.panel2.TabIndex = 4;
			// 
			// fdcConstructedTopWidth
			// 
			this.fdcConstructedTopWidth.FieldDefinition = null;
			this.fdcConstructedTopWidth.FieldDefinitionName = null;
			this.fdcConstructedTopWidth.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcConstructedTopWidth.HighReadOnlyColor = true;
			this.fdcConstructedTopWidth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcConstructedTopWidth.Location = new System.Drawing.Point( 8, 104 );
			this.fdcConstructedTopWidth.Name = "fdcConstructedTopWidth";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcConstructedTopWidth, false );
			this.fdcConstructedTopWidth.Size = new System.Drawing.Size( 344, 22 );
			this.fdcConstructedTopWidth.StandardCheckBox = false;
			this.fdcConstructedTopWidth.TabIndex = 4;
			this.fdcConstructedTopWidth.UnitsContextMenu = true;
			// 
			// fdcConstructedDepth
			// 
			this.fdcConstructedDepth.FieldDefinition = null;
			this.fdcConstructedDepth.FieldDefinitionName = null;
			this.fdcConstructedDepth.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcConstructedDepth.HighReadOnlyColor = true;
			this.fdcConstructedDepth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcConstructedDepth.Location = new System.Drawing.Point( 8, 56 );
			this.fdcConstructedDepth.Name = "fdcConstructedDepth";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcConstructedDepth, false );
			this.fdcConstructedDepth.Size = new System.Drawing.Size( 344, 22 );
			this.fdcConstructedDepth.StandardCheckBox = false;
			this.fdcConstructedDepth.TabIndex = 2;
			this.fdcConstructedDepth.UnitsContextMenu = true;
			// 
			// fdcDischarge
			// 
			this.fdcDischarge.FieldDefinition = null;
			this.fdcDischarge.FieldDefinitionName = null;
			this.fdcDischarge.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcDischarge.HighReadOnlyColor = true;
			this.fdcDischarge.InputBackColor = System.Drawing.Color.Empty;
			this.fdcDischarge.Location = new System.Drawing.Point( 8, 128 );
			this.fdcDischarge.Name = "fdcDischarge";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcDischarge, false );
			this.fdcDischarge.Size = new System.Drawing.Size( 344, 22 );
			this.fdcDischarge.StandardCheckBox = false;
			this.fdcDischarge.TabIndex = 5;
			this.fdcDischarge.UnitsContextMenu = true;
			this.fdcDischarge.Load += new System.EventHandler(this.fdcDischarge_Load);
			// 
			// fdcDepth
			// 
			this.fdcDepth.FieldDefinition = null;
			this.fdcDepth.FieldDefinitionName = null;
			this.fdcDepth.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcDepth.HighReadOnlyColor = true;
			this.fdcDepth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcDepth.Location = new System.Drawing.Point( 8, 80 );
			this.fdcDepth.Name = "fdcDepth";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcDepth, false );
			this.fdcDepth.Size = new System.Drawing.Size( 344, 22 );
			this.fdcDepth.StandardCheckBox = false;
			this.fdcDepth.TabIndex = 3;
			this.fdcDepth.UnitsContextMenu = true;
			// 
			// fdcRoughness
			// 
			this.fdcRoughness.FieldDefinition = null;
			this.fdcRoughness.FieldDefinitionName = null;
			this.fdcRoughness.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcRoughness.HighReadOnlyColor = true;
			this.fdcRoughness.InputBackColor = System.Drawing.Color.Empty;
			this.fdcRoughness.Location = new System.Drawing.Point( 8, 8 );
			this.fdcRoughness.Name = "fdcRoughness";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcRoughness, false );
			this.fdcRoughness.Size = new System.Drawing.Size( 344, 22 );
			this.fdcRoughness.StandardCheckBox = false;
			this.fdcRoughness.TabIndex = 0;
			this.fdcRoughness.UnitsContextMenu = true;
			// 
			// fdcSlope
			// 
			this.fdcSlope.FieldDefinition = null;
			this.fdcSlope.FieldDefinitionName = null;
			this.fdcSlope.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcSlope.HighReadOnlyColor = true;
			this.fdcSlope.InputBackColor = System.Drawing.Color.Empty;
			this.fdcSlope.Location = new System.Drawing.Point( 8, 32 );
			this.fdcSlope.Name = "fdcSlope";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcSlope, false );
			this.fdcSlope.Size = new System.Drawing.Size( 344, 22 );
			this.fdcSlope.StandardCheckBox = false;
			this.fdcSlope.TabIndex = 1;
			this.fdcSlope.UnitsContextMenu = true;
			// 
			// fdcKinematicViscosity
			// 
			this.fdcKinematicViscosity.FieldDefinition = null;
			this.fdcKinematicViscosity.FieldDefinitionName = null;
			this.fdcKinematicViscosity.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcKinematicViscosity.HighReadOnlyColor = true;
			this.fdcKinematicViscosity.InputBackColor = System.Drawing.Color.Empty;
			this.fdcKinematicViscosity.Location = new System.Drawing.Point( 8, 152 );
			this.fdcKinematicViscosity.Name = "fdcKinematicViscosity";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcKinematicViscosity, false );
			this.fdcKinematicViscosity.Size = new System.Drawing.Size( 344, 22 );
			this.fdcKinematicViscosity.StandardCheckBox = false;
			this.fdcKinematicViscosity.TabIndex = 6;
			this.fdcKinematicViscosity.UnitsContextMenu = true;
			this.fdcKinematicViscosity.Visible = false;
			// 
			// panel4
			// 
			this.panel4.BorderStyle = BorderStyle.Fixed3D;
			this.panel4.Controls.Add(this.fdcGVFCriticalSlope);
			this.panel4.Controls.Add(this.fdcGVFChannelSlope);
			this.panel4.Controls.Add(this.fdcGVFCriticalDepth);
			this.panel4.Controls.Add(this.fdcGVFNormalDepth);
			this.panel4.Controls.Add(this.fdcProfileDescription);
			this.panel4.Controls.Add(this.fdcUpstreamVelocity);
			this.panel4.Controls.Add(this.fdcProfileHeadloss);
			this.panel4.Controls.Add(this.fdcDownstreamVelocity);
			this.panel4.Location = new System.Drawing.Point( 328, 45 );
			this.panel4.Name = "panel4";
			this.helpProviderSyrofenForm.SetShowHelp( this.panel4, false );
			this.panel4.Size = new System.Drawing.Size( 328, 328 );
			this.panel4.TabIndex = 5;
			// 
			// fdcGVFCriticalSlope
			// 
			this.fdcGVFCriticalSlope.FieldDefinition = null;
			this.fdcGVFCriticalSlope.FieldDefinitionName = null;
			this.fdcGVFCriticalSlope.HighReadOnlyColor = false;
			this.fdcGVFCriticalSlope.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGVFCriticalSlope.Location = new System.Drawing.Point( 8, 176 );
			this.fdcGVFCriticalSlope.Name = "fdcGVFCriticalSlope";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcGVFCriticalSlope, false );
			this.fdcGVFCriticalSlope.Size = new System.Drawing.Size( 344, 22 );
			this.fdcGVFCriticalSlope.StandardCheckBox = false;
			this.fdcGVFCriticalSlope.TabIndex = 9;
			this.fdcGVFCriticalSlope.TabStop = false;
			this.fdcGVFCriticalSlope.UnitsContextMenu = true;
			// 
			// fdcGVFChannelSlope
			// 
			this.fdcGVFChannelSlope.FieldDefinition = null;
			this.fdcGVFChannelSlope.FieldDefinitionName = null;
			this.fdcGVFChannelSlope.HighReadOnlyColor = false;
			this.fdcGVFChannelSlope.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGVFChannelSlope.Location = new System.Drawing.Point( 8, 152 );
			this.fdcGVFChannelSlope.Name = "fdcGVFChannelSlope";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcGVFChannelSlope, false );
			this.fdcGVFChannelSlope.Size = new System.Drawing.Size( 344, 22 );
			this.fdcGVFChannelSlope.StandardCheckBox = false;
			this.fdcGVFChannelSlope.TabIndex = 8;
			this.fdcGVFChannelSlope.TabStop = false;
			this.fdcGVFChannelSlope.UnitsContextMenu = true;
			// 
			// fdcGVFCriticalDepth
			// 
			this.fdcGVFCriticalDepth.FieldDefinition = null;
			this.fdcGVFCriticalDepth.FieldDefinitionName = null;
			this.fdcGVFCriticalDepth.HighReadOnlyColor = false;
			this.fdcGVFCriticalDepth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGVFCriticalDepth.Location = new System.Drawing.Point( 8, 128 );
			this.fdcGVFCriticalDepth.Name = "fdcGVFCriticalDepth";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcGVFCriticalDepth, false );
			this.fdcGVFCriticalDepth.Size = new System.Drawing.Size( 344, 22 );
			this.fdcGVFCriticalDepth.StandardCheckBox = false;
			this.fdcGVFCriticalDepth.TabIndex = 7;
			this.fdcGVFCriticalDepth.TabStop = false;
			this.fdcGVFCriticalDepth.UnitsContextMenu = true;
			// 
			// fdcGVFNormalDepth
			// 
			this.fdcGVFNormalDepth.FieldDefinition = null;
			this.fdcGVFNormalDepth.FieldDefinitionName = null;
			this.fdcGVFNormalDepth.HighReadOnlyColor = false;
			this.fdcGVFNormalDepth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGVFNormalDepth.Location = new System.Drawing.Point( 8, 104 );
			this.fdcGVFNormalDepth.Name = "fdcGVFNormalDepth";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcGVFNormalDepth, false );
			this.fdcGVFNormalDepth.Size = new System.Drawing.Size( 344, 22 );
			this.fdcGVFNormalDepth.StandardCheckBox = false;
			this.fdcGVFNormalDepth.TabIndex = 6;
			this.fdcGVFNormalDepth.TabStop = false;
			this.fdcGVFNormalDepth.UnitsContextMenu = true;
			// 
			// fdcProfileDescription
			// 
			this.fdcProfileDescription.FieldDefinition = null;
			this.fdcProfileDescription.FieldDefinitionName = null;
			this.fdcProfileDescription.HighReadOnlyColor = false;
			this.fdcProfileDescription.InputBackColor = System.Drawing.Color.Empty;
			this.fdcProfileDescription.Location = new System.Drawing.Point( 8, 8 );
			this.fdcProfileDescription.Name = "fdcProfileDescription";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcProfileDescription, false );
			this.fdcProfileDescription.Size = new System.Drawing.Size( 344, 22 );
			this.fdcProfileDescription.StandardCheckBox = false;
			this.fdcProfileDescription.TabIndex = 0;
			this.fdcProfileDescription.TabStop = false;
			this.fdcProfileDescription.UnitsContextMenu = true;
			// 
			// fdcUpstreamVelocity
			// 
			this.fdcUpstreamVelocity.FieldDefinition = null;
			this.fdcUpstreamVelocity.FieldDefinitionName = null;
			this.fdcUpstreamVelocity.HighReadOnlyColor = false;
			this.fdcUpstreamVelocity.InputBackColor = System.Drawing.Color.Empty;
			this.fdcUpstreamVelocity.Location = new System.Drawing.Point( 8, 80 );
			this.fdcUpstreamVelocity.Name = "fdcUpstreamVelocity";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcUpstreamVelocity, false );
			this.fdcUpstreamVelocity.Size = new System.Drawing.Size( 344, 22 );
			this.fdcUpstreamVelocity.StandardCheckBox = false;
			this.fdcUpstreamVelocity.TabIndex = 5;
			this.fdcUpstreamVelocity.TabStop = false;
			this.fdcUpstreamVelocity.UnitsContextMenu = true;
			// 
			// fdcProfileHeadloss
			// 
			this.fdcProfileHeadloss.FieldDefinition = null;
			this.fdcProfileHeadloss.FieldDefinitionName = null;
			this.fdcProfileHeadloss.HighReadOnlyColor = false;
			this.fdcProfileHeadloss.InputBackColor = System.Drawing.Color.Empty;
			this.fdcProfileHeadloss.Location = new System.Drawing.Point( 8, 32 );
			this.fdcProfileHeadloss.Name = "fdcProfileHeadloss";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcProfileHeadloss, false );
			this.fdcProfileHeadloss.Size = new System.Drawing.Size( 344, 22 );
			this.fdcProfileHeadloss.StandardCheckBox = false;
			this.fdcProfileHeadloss.TabIndex = 1;
			this.fdcProfileHeadloss.TabStop = false;
			this.fdcProfileHeadloss.UnitsContextMenu = true;
			// 
			// fdcDownstreamVelocity
			// 
			this.fdcDownstreamVelocity.FieldDefinition = null;
			this.fdcDownstreamVelocity.FieldDefinitionName = null;
			this.fdcDownstreamVelocity.HighReadOnlyColor = false;
			this.fdcDownstreamVelocity.InputBackColor = System.Drawing.Color.Empty;
			this.fdcDownstreamVelocity.Location = new System.Drawing.Point( 8, 56 );
			this.fdcDownstreamVelocity.Name = "fdcDownstreamVelocity";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcDownstreamVelocity, false );
			this.fdcDownstreamVelocity.Size = new System.Drawing.Size( 344, 22 );
			this.fdcDownstreamVelocity.StandardCheckBox = false;
			this.fdcDownstreamVelocity.TabIndex = 4;
			this.fdcDownstreamVelocity.TabStop = false;
			this.fdcDownstreamVelocity.UnitsContextMenu = true;
			// 
			// panel3
			// 
			this.panel3.BorderStyle = BorderStyle.Fixed3D;
			this.panel3.Controls.Add(this.fdcLength);
			this.panel3.Controls.Add(this.fdcNumberOfSteps);
			this.panel3.Controls.Add(this.fdcUpstreamDepth);
			this.panel3.Controls.Add(this.fdcDownstreamDepth);
			this.panel3.Location = new System.Drawing.Point( 0, 45 );
			this.panel3.Name = "panel3";
			this.helpProviderSyrofenForm.SetShowHelp( this.panel3, false );
			this.panel3.Size = new Size( 328, 328 );
			this.panel3.TabIndex = 4;
			// 
			// fdcLength
			// 
			this.fdcLength.FieldDefinition = null;
			this.fdcLength.FieldDefinitionName = null;
			this.fdcLength.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcLength.HighReadOnlyColor = true;
			this.fdcLength.InputBackColor = System.Drawing.Color.Empty;
			this.fdcLength.Location = new System.Drawing.Point( 8, 56 );
			this.fdcLength.Name = "fdcLength";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcLength, false );
			this.fdcLength.Size = new System.Drawing.Size( 344, 22 );
			this.fdcLength.StandardCheckBox = false;
			this.fdcLength.TabIndex = 2;
			this.fdcLength.UnitsContextMenu = true;
			// 
			// fdcNumberOfSteps
			// 
			this.fdcNumberOfSteps.FieldDefinition = null;
			this.fdcNumberOfSteps.FieldDefinitionName = null;
			this.fdcNumberOfSteps.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcNumberOfSteps.HighReadOnlyColor = true;
			this.fdcNumberOfSteps.InputBackColor = System.Drawing.Color.Empty;
			this.fdcNumberOfSteps.Location = new System.Drawing.Point( 8, 80 );
			this.fdcNumberOfSteps.Name = "fdcNumberOfSteps";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcNumberOfSteps, false );
			this.fdcNumberOfSteps.Size = new System.Drawing.Size( 344, 22 );
			this.fdcNumberOfSteps.StandardCheckBox = false;
			this.fdcNumberOfSteps.TabIndex = 3;
			this.fdcNumberOfSteps.UnitsContextMenu = true;
			// 
			// fdcUpstreamDepth
			// 
			this.fdcUpstreamDepth.FieldDefinition = null;
			this.fdcUpstreamDepth.FieldDefinitionName = null;
			this.fdcUpstreamDepth.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcUpstreamDepth.HighReadOnlyColor = true;
			this.fdcUpstreamDepth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcUpstreamDepth.Location = new System.Drawing.Point( 8, 32 );
			this.fdcUpstreamDepth.Name = "fdcUpstreamDepth";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcUpstreamDepth, false );
			this.fdcUpstreamDepth.Size = new System.Drawing.Size( 344, 22 );
			this.fdcUpstreamDepth.StandardCheckBox = false;
			this.fdcUpstreamDepth.TabIndex = 1;
			this.fdcUpstreamDepth.UnitsContextMenu = true;
			// 
			// fdcDownstreamDepth
			// 
			this.fdcDownstreamDepth.FieldDefinition = null;
			this.fdcDownstreamDepth.FieldDefinitionName = null;
			this.fdcDownstreamDepth.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcDownstreamDepth.HighReadOnlyColor = true;
			this.fdcDownstreamDepth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcDownstreamDepth.Location = new System.Drawing.Point( 8, 8 );
			this.fdcDownstreamDepth.Name = "fdcDownstreamDepth";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcDownstreamDepth, false );
			this.fdcDownstreamDepth.Size = new System.Drawing.Size( 344, 22 );
			this.fdcDownstreamDepth.StandardCheckBox = false;
			this.fdcDownstreamDepth.TabIndex = 0;
			this.fdcDownstreamDepth.UnitsContextMenu = true;
			// 
			// tabControlExtWorksheet
			// 
			this.tabControlExtWorksheet.Controls.Add(this.tabPageExtUF);
			this.tabControlExtWorksheet.Controls.Add(this.tabPageExtGVF);
			this.tabControlExtWorksheet.Controls.Add(this.tabPageExtMessages);
			this.tabControlExtWorksheet.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.tabControlExtWorksheet.HotTrack = true;
			this.tabControlExtWorksheet.Location = new System.Drawing.Point( 0, 8 );
			this.tabControlExtWorksheet.Name = "tabControlExtWorksheet";
			this.tabControlExtWorksheet.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp( this.tabControlExtWorksheet, false );
			this.tabControlExtWorksheet.Size = new System.Drawing.Size( 664, 400 );
			this.tabControlExtWorksheet.TabIndex = 1;
			this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
			// 
			// tabPageExtUF
			// 
			this.tabPageExtUF.Controls.Add(this.solveButtonControl);
			this.tabPageExtUF.Controls.Add(this.fdcFrictionMethod);
			this.tabPageExtUF.Controls.Add(this.fdcSolveFor);
			this.tabPageExtUF.Controls.Add(this.panel2);
			this.tabPageExtUF.Controls.Add(this.panel1);
			this.tabPageExtUF.Location = new System.Drawing.Point( 4, 23 );
			this.tabPageExtUF.Name = "tabPageExtUF";
			this.helpProviderSyrofenForm.SetShowHelp( this.tabPageExtUF, false );
			this.tabPageExtUF.Size = new System.Drawing.Size( 656, 373 );
			this.tabPageExtUF.TabIndex = 0;
			this.tabPageExtUF.Text = "Uniform Flow";
			// 
			// solveButtonControl
			// 
			this.solveButtonControl.Location = new System.Drawing.Point( 256, 12 );
			this.solveButtonControl.Name = "solveButtonControl";
			this.solveButtonControl.Size = new System.Drawing.Size( 24, 22 );
			this.solveButtonControl.TabIndex = 6;

			// 
			// fdcFrictionMethod
			// 
			this.fdcFrictionMethod.FieldDefinition = null;
			this.fdcFrictionMethod.FieldDefinitionName = null;
			this.fdcFrictionMethod.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcFrictionMethod.HighReadOnlyColor = true;
			this.fdcFrictionMethod.InputBackColor = System.Drawing.Color.Empty;
			this.fdcFrictionMethod.Location = new System.Drawing.Point( 336, 12 );
			this.fdcFrictionMethod.Name = "fdcFrictionMethod";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcFrictionMethod, false );
			this.fdcFrictionMethod.Size = new System.Drawing.Size( 304, 22 );
			this.fdcFrictionMethod.StandardCheckBox = false;
			this.fdcFrictionMethod.TabIndex = 2;
			this.fdcFrictionMethod.UnitsContextMenu = true;
			// 
			// fdcSolveFor
			// 
			this.fdcSolveFor.FieldDefinition = null;
			this.fdcSolveFor.FieldDefinitionName = null;
			this.fdcSolveFor.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcSolveFor.HighReadOnlyColor = true;
			this.fdcSolveFor.InputBackColor = System.Drawing.Color.Empty;
			this.fdcSolveFor.Location = new System.Drawing.Point( 8, 12 );
			this.fdcSolveFor.Name = "fdcSolveFor";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcSolveFor, false );
			this.fdcSolveFor.Size = new System.Drawing.Size( 272, 22 );
			this.fdcSolveFor.StandardCheckBox = false;
			this.fdcSolveFor.TabIndex = 1;
			this.fdcSolveFor.UnitsContextMenu = true;
			// 
			// tabPageExtGVF
			// 
			this.tabPageExtGVF.Controls.Add(this.solveGVFButtonControl);
			this.tabPageExtGVF.Controls.Add(this.fdcGVFBackwater);
			this.tabPageExtGVF.Controls.Add(this.panel4);
			this.tabPageExtGVF.Controls.Add(this.panel3);
			this.tabPageExtGVF.Location = new System.Drawing.Point( 4, 23 );
			this.tabPageExtGVF.Name = "tabPageExtGVF";
			this.helpProviderSyrofenForm.SetShowHelp( this.tabPageExtGVF, false );
			this.tabPageExtGVF.Size = new System.Drawing.Size( 656, 373 );
			this.tabPageExtGVF.TabIndex = 1;
			this.tabPageExtGVF.Text = "Gradually Varied Flow";
			// 
			// solveGVFButtonControl
			// 
			this.solveGVFButtonControl.Location = new System.Drawing.Point( 256, 12 );
			this.solveGVFButtonControl.Name = "solveGVFButtonControl";
			this.solveGVFButtonControl.Size = new System.Drawing.Size( 24, 22 );
			this.solveGVFButtonControl.TabIndex = 6;

			// 
			// fdcGVFBackwater
			// 
			this.fdcGVFBackwater.FieldDefinition = null;
			this.fdcGVFBackwater.FieldDefinitionName = null;
			this.fdcGVFBackwater.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcGVFBackwater.HighReadOnlyColor = true;
			this.fdcGVFBackwater.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGVFBackwater.Location = new System.Drawing.Point( 8, 12 );
			this.fdcGVFBackwater.Name = "fdcGVFBackwater";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcGVFBackwater, false );
			this.fdcGVFBackwater.Size = new System.Drawing.Size( 272, 22 );
			this.fdcGVFBackwater.StandardCheckBox = false;
			this.fdcGVFBackwater.TabIndex = 0;
			this.fdcGVFBackwater.UnitsContextMenu = true;
			// 
			// tabPageExtMessages
			// 
			this.tabPageExtMessages.Controls.Add(this.worksheetMessagesControl);
			this.tabPageExtMessages.Location = new System.Drawing.Point( 4, 23 );
			this.tabPageExtMessages.Name = "tabPageExtMessages";
			this.helpProviderSyrofenForm.SetShowHelp( this.tabPageExtMessages, false );
			this.tabPageExtMessages.Size = new System.Drawing.Size( 656, 373 );
			this.tabPageExtMessages.TabIndex = 2;
			this.tabPageExtMessages.Text = "Messages";
			// 
			// worksheetMessagesControl
			// 
			this.worksheetMessagesControl.Location = new System.Drawing.Point( 8, 16 );
			this.worksheetMessagesControl.Name = "worksheetMessagesControl";
			this.helpProviderSyrofenForm.SetShowHelp( this.worksheetMessagesControl, false );
			this.worksheetMessagesControl.Size = new System.Drawing.Size( 648, 344 );
			this.worksheetMessagesControl.TabIndex = 0;
			// 
			// fdcHydraulicRadius
			// 
			this.fdcHydraulicRadius.FieldDefinition = null;
			this.fdcHydraulicRadius.FieldDefinitionName = null;
			this.fdcHydraulicRadius.Font = new System.Drawing.Font( "Arial", 8.25F );
			this.fdcHydraulicRadius.HighReadOnlyColor = false;
			this.fdcHydraulicRadius.InputBackColor = System.Drawing.Color.Empty;
			this.fdcHydraulicRadius.Location = new System.Drawing.Point( 8, 56 );
			this.fdcHydraulicRadius.Name = "fdcHydraulicRadius";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcHydraulicRadius, false );
			this.fdcHydraulicRadius.Size = new System.Drawing.Size( 344, 22 );
			this.fdcHydraulicRadius.StandardCheckBox = false;
			this.fdcHydraulicRadius.TabIndex = 12;
			this.fdcHydraulicRadius.TabStop = false;
			this.fdcHydraulicRadius.UnitsContextMenu = true;
			// 
			// ParabolicWorksheetForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.ClientSize = new System.Drawing.Size( 666, 432 );
			this.Controls.Add(this.tabControlExtWorksheet);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "ParabolicWorksheetForm";
			this.helpProviderSyrofenForm.SetShowHelp( this, false );
			this.Text = "Parabolic Channel Worksheet";
			this.Controls.SetChildIndex( this.statusBarAdvWorksheet, 0 );
			this.Controls.SetChildIndex( this.tabControlExtWorksheet, 0 );
			this.panel1.ResumeLayout( false );
			this.panel2.ResumeLayout( false );
			this.panel4.ResumeLayout( false );
			this.panel3.ResumeLayout( false );
			this.tabControlExtWorksheet.ResumeLayout( false );
			this.tabPageExtUF.ResumeLayout( false );
			this.tabPageExtGVF.ResumeLayout( false );
			this.tabPageExtMessages.ResumeLayout( false );
			this.ResumeLayout( false );
		}
		#endregion
	}
}
