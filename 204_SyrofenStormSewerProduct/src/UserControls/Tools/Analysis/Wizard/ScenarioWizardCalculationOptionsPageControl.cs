/*
 * Provides a scenario wizard page for calculation options that binds each field-definition control
 * to a named field of the editor model, which it reaches through the page's wizard model. Before
 * the page is shown, it subscribes to the editor model's FormatChanged and ItemsChanged events,
 * and it unsubscribes when the page is left; both events just re-read the bound controls. Picking
 * a solver swaps which of two stacked time-step controls is on top and shows or hides the SWMM
 * advanced options group. Picking a compatibility value shows or hides two controls inside that
 * group.
 */
namespace Syrofen.StormSewerProduct.UserControls.Tools.Analysis.Wizard
{
   public class ScenarioWizardCalculationOptionsPageControl : Syrofen.Framework.Windows.Forms.Components.WizardPageControlBase
   {
      public ScenarioWizardCalculationOptionsPageControl()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Unsubscribing here pairs with the subscription in OnPreActivate. Without it, each new
      /// activation would add another handler, and one model event would refresh the controls
      /// several times. Returning true always lets the wizard leave the page.
      /// </summary>
      public override bool QueryDeactivate()
      {
         DisposingEvents();

         return true;
         }

      public override void OnPreDeactivate()
      {
      }

      /// <summary>
      /// Events are attached here on each activation rather than in InitializeEvents, which is
      /// empty, so the page listens only while it is shown.
      /// </summary>
      public override void OnPreActivate(bool aboolforward)
      {
         InitializingEvents();
      }

      public override void OnPostActivate( bool aboolforward )
      {
      }

      public override string HelpKeyword
      {
         get
         {
            return "81710";
         }
      }

      protected override void InitializeBindings()
      {
         // Each control gets the field definition looked up by name in the editor model, so these
         // strings must match the model's field names.
         fieldDefinitionControlSolver.FieldDefinition = ScenarioWizardPage3ControlModel.ScenarioWizardEditorModel.BindingFieldDefinitionNamed( "Solver" );

         fieldDefinitionControlCalculationTimeStep.FieldDefinition = ScenarioWizardPage3ControlModel.ScenarioWizardEditorModel.BindingFieldDefinitionNamed( "CalculationTimeStep" );
         fieldDefinitionControlOutputIncrement.FieldDefinition = ScenarioWizardPage3ControlModel.ScenarioWizardEditorModel.BindingFieldDefinitionNamed( "OutputIncrement" );
         fieldDefinitionControlDurationMultiplier.FieldDefinition = ScenarioWizardPage3ControlModel.ScenarioWizardEditorModel.BindingFieldDefinitionNamed( "SimulationDurationMultiplier" );
         fieldDefinitionControlRoutingTimeStep.FieldDefinition = ScenarioWizardPage3ControlModel.ScenarioWizardEditorModel.BindingFieldDefinitionNamed( "RoutingTimeStep" );
         fieldDefinitionControlUseBentleyTransitionEquation.FieldDefinition = ScenarioWizardPage3ControlModel.ScenarioWizardEditorModel.BindingFieldDefinitionNamed( "UseBentleyTransitionEquation" );

         fieldDefinitionControlSpecifyMinimumTimeInterval.FieldDefinition = ScenarioWizardPage3ControlModel.ScenarioWizardEditorModel.BindingFieldDefinitionNamed( "SpecifyMinimumTimeInterval" );
         fieldDefinitionControlMinimumTimeInterval.FieldDefinition = ScenarioWizardPage3ControlModel.ScenarioWizardEditorModel.BindingFieldDefinitionNamed( "MinimumTimeInterval" );
         // This must follow the line above because it reads that FieldDefinition. It replaces the
         // designer's placeholder text with the field's Notes.
         labelMinimumTimeInterval.Text = fieldDefinitionControlMinimumTimeInterval.FieldDefinition.Notes;

         fieldDefinitionControlInletTransitionDepth.FieldDefinition = ScenarioWizardPage3ControlModel.ScenarioWizardEditorModel.BindingFieldDefinitionNamed( "InletTransitionDepth" );
         fieldDefinitionControlSolverCompatibility.FieldDefinition = ScenarioWizardPage3ControlModel.ScenarioWizardEditorModel.BindingFieldDefinitionNamed( "SolverCompatibility" );

         // The routing and calculation time-step controls share location (12, 55), so only the one
         // in front is seen. Routing starts in front, which matches the Explicit branch of the
         // solver handler, and the SWMM panel is visible by default.
         fieldDefinitionControlRoutingTimeStep.BringToFront();
      }

      protected override void InitializeText()
      {
         // The group header's own control name serves as the text lookup key.
         groupBoxOtherOptions.GroupLabel = Syrofen.Support.Support.TextManager.Current[groupBoxOtherOptions.Name];
         labelMultiplierDescription.Text = Syrofen.Support.Support.TextManager.Current[ "ScenarioWizard_MultiplierDescription" ];
         groupBoxSWMMAdvancedOptions.GroupLabel = Syrofen.Support.Support.TextManager.Current[groupBoxSWMMAdvancedOptions.Name];
      }

      /// <summary>
      /// The solver and compatibility controls are refreshed only while visible; every other bound
      /// control is refreshed each time.
      /// </summary>
      protected override void RefreshBoundControls()
      {
         if ( fieldDefinitionControlSolver.Visible )
         {
            fieldDefinitionControlSolver.RefreshControls();
         }

         fieldDefinitionControlCalculationTimeStep.RefreshControls();
         fieldDefinitionControlOutputIncrement.RefreshControls();
         fieldDefinitionControlDurationMultiplier.RefreshControls();

         fieldDefinitionControlRoutingTimeStep.RefreshControls();
         fieldDefinitionControlSpecifyMinimumTimeInterval.RefreshControls();
         fieldDefinitionControlMinimumTimeInterval.RefreshControls();

         if ( fieldDefinitionControlSolverCompatibility.Visible )
         {
            fieldDefinitionControlSolverCompatibility.RefreshControls();
         }
         fieldDefinitionControlUseBentleyTransitionEquation.RefreshControls();
         fieldDefinitionControlInletTransitionDepth.RefreshControls();
      }

      protected override void InitializeEvents()
      {
      }

      /// <summary>
      /// This is kept apart from the overridden InitializeEvents so that it runs per activation
      /// from OnPreActivate, not once at setup.
      /// </summary>
      protected void InitializingEvents()
      {
         ScenarioWizardPage3ControlModel.ScenarioWizardEditorModel.FormatChanged += ScenarioWizardEditorModel_FormatChanged;
         ScenarioWizardPage3ControlModel.ScenarioWizardEditorModel.ItemsChanged += ScenarioWizardEditorModel_ItemsChanged;
      }

      protected override void DisposeEvents()
      {
      }

      /// <summary>
      /// This removes exactly the two handlers added in InitializingEvents.
      /// </summary>
      protected void DisposingEvents()
      {
         ScenarioWizardPage3ControlModel.ScenarioWizardEditorModel.FormatChanged -= ScenarioWizardEditorModel_FormatChanged;
         ScenarioWizardPage3ControlModel.ScenarioWizardEditorModel.ItemsChanged -= ScenarioWizardEditorModel_ItemsChanged;
      }

      #region Properties

      /// <summary>
      /// The `as` cast yields null if the page was given a model of another type, and every
      /// ScenarioWizardEditorModel access above would then throw.
      /// </summary>
      private Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard.ScenarioWizardCalculationOptionsPageControlModel ScenarioWizardPage3ControlModel
      {
         get
         {
            return WizardPageControlModel as Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard.ScenarioWizardCalculationOptionsPageControlModel;
         }
      }

      #endregion


      #region Event Handlers

      /// <summary>
      /// A format change can alter how values are shown, so all bound controls re-read the model.
      /// </summary>
      private void ScenarioWizardEditorModel_FormatChanged( object aobject, 
         Syrofen.Framework.Support.FormatChangeEventArgs afea )
      {
         RefreshBoundControls();
      }

      /// <summary>
      /// When model items change, the displayed values are refreshed the same way as on a format
      /// change.
      /// </summary>
      private void ScenarioWizardEditorModel_ItemsChanged( object aobject, 
         Syrofen.Framework.Adapting.ItemsChangedEventArgs e )
      {
         RefreshBoundControls();
      }

      /// <summary>
      /// If the chosen solver is Explicit, the routing time-step control covers the calculation one
      /// and the SWMM advanced header and panel appear. Any other solver puts the calculation time
      /// step on top and hides both.
      /// </summary>
      private void fieldDefinitionControlSolver_ComboSelectionCommitted( object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e )
      {
         if ( (Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard.ScenarioWizardSolverType)e.Value == Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard.ScenarioWizardSolverType.Explicit )
         {
            fieldDefinitionControlRoutingTimeStep.BringToFront();
            panelSWMMAdvancedOptions.Visible = true;
            groupBoxSWMMAdvancedOptions.Visible = true;
         }
         else
         {
            fieldDefinitionControlCalculationTimeStep.BringToFront();
            panelSWMMAdvancedOptions.Visible = false;
            groupBoxSWMMAdvancedOptions.Visible = false;
         }

      }

      /// <summary>
      /// Only a committed value of exactly 100 shows the transition equation and inlet transition
      /// depth controls; any other value hides them. The byte constant is widened to int for the
      /// comparison.
      /// </summary>
      private void fieldDefinitionControlSolverCompatibility_ComboSelectionCommitted( object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e )
      {
         byte SWMM5_COMPATIBILITY = 100;
         if(( int )e.Value == SWMM5_COMPATIBILITY )
         {
            fieldDefinitionControlUseBentleyTransitionEquation.Visible = true;
            fieldDefinitionControlInletTransitionDepth.Visible = true;
         }
         else
         {
            fieldDefinitionControlUseBentleyTransitionEquation.Visible = false;
            fieldDefinitionControlInletTransitionDepth.Visible = false;
         }
      }
      #endregion

      #region Windows Form Designer generated code
      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>

      protected override void Dispose( bool disposing )
      {
         // The container is disposed only on an explicit Dispose and only when it exists. The base
         // class is disposed in both cases.
         if ( disposing && ( components != null ) )
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.labelMultiplierDescription = new System.Windows.Forms.Label();
         this.fieldDefinitionControlDurationMultiplier = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlOutputIncrement = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlSolver = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlRoutingTimeStep = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlCalculationTimeStep = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlUseBentleyTransitionEquation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlInletTransitionDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlSolverCompatibility = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.groupBoxOtherOptions = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
         this.groupBoxSWMMAdvancedOptions = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
         this.panelSWMMAdvancedOptions = new System.Windows.Forms.Panel();
         this.labelMinimumTimeInterval = new System.Windows.Forms.Label();
         this.fieldDefinitionControlMinimumTimeInterval = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlSpecifyMinimumTimeInterval = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.panelSWMMAdvancedOptions.SuspendLayout();
         this.SuspendLayout();
         // 
         // labelMultiplierDescription
         // 
         this.labelMultiplierDescription.Location = new System.Drawing.Point( 16, 142 );
         this.labelMultiplierDescription.Name = "labelMultiplierDescription";
         this.labelMultiplierDescription.Size = new System.Drawing.Size( 335, 53 );
         this.labelMultiplierDescription.TabIndex = 6;
         this.labelMultiplierDescription.Text = "The Simulation Duration Multiplier is multiplied by the storm event duration to calculate the simulation duration.  This is to give the system enough time to drain down after it stops raining.";
         // 
         // fieldDefinitionControlDurationMultiplier
         // 
         this.fieldDefinitionControlDurationMultiplier.ControlWidthPercent = 50;
         this.fieldDefinitionControlDurationMultiplier.FieldDefinition = null;
         this.fieldDefinitionControlDurationMultiplier.FieldDefinitionName = null;
         this.fieldDefinitionControlDurationMultiplier.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlDurationMultiplier.LabelWidthPercent = 50;
         this.fieldDefinitionControlDurationMultiplier.Location = new System.Drawing.Point( 9, 115 );
         this.fieldDefinitionControlDurationMultiplier.ManualSizing = true;
         this.fieldDefinitionControlDurationMultiplier.Name = "fieldDefinitionControlDurationMultiplier";
         this.fieldDefinitionControlDurationMultiplier.ReadOnlyDelegate = null;
         this.fieldDefinitionControlDurationMultiplier.Size = new System.Drawing.Size( 342, 24 );
         this.fieldDefinitionControlDurationMultiplier.SupportsTooltips = false;
         this.fieldDefinitionControlDurationMultiplier.TabIndex = 5;
         this.fieldDefinitionControlDurationMultiplier.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlDurationMultiplier.UnitWidth = 45;
         this.fieldDefinitionControlDurationMultiplier.UseDropdownButton = false;
         this.fieldDefinitionControlDurationMultiplier.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlOutputIncrement
         // 
         this.fieldDefinitionControlOutputIncrement.ControlWidthPercent = 50;
         this.fieldDefinitionControlOutputIncrement.FieldDefinition = null;
         this.fieldDefinitionControlOutputIncrement.FieldDefinitionName = null;
         this.fieldDefinitionControlOutputIncrement.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlOutputIncrement.LabelWidthPercent = 50;
         this.fieldDefinitionControlOutputIncrement.Location = new System.Drawing.Point( 12, 85 );
         this.fieldDefinitionControlOutputIncrement.ManualSizing = true;
         this.fieldDefinitionControlOutputIncrement.Name = "fieldDefinitionControlOutputIncrement";
         this.fieldDefinitionControlOutputIncrement.ReadOnlyDelegate = null;
         this.fieldDefinitionControlOutputIncrement.Size = new System.Drawing.Size( 339, 24 );
         this.fieldDefinitionControlOutputIncrement.SupportsTooltips = false;
         this.fieldDefinitionControlOutputIncrement.TabIndex = 4;
         this.fieldDefinitionControlOutputIncrement.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlOutputIncrement.UnitWidth = 45;
         this.fieldDefinitionControlOutputIncrement.UseDropdownButton = false;
         this.fieldDefinitionControlOutputIncrement.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlSolver
         // 
         this.fieldDefinitionControlSolver.ControlWidthPercent = 50;
         this.fieldDefinitionControlSolver.FieldDefinition = null;
         this.fieldDefinitionControlSolver.FieldDefinitionName = null;
         this.fieldDefinitionControlSolver.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlSolver.LabelWidthPercent = 50;
         this.fieldDefinitionControlSolver.Location = new System.Drawing.Point( 12, 25 );
         this.fieldDefinitionControlSolver.ManualSizing = true;
         this.fieldDefinitionControlSolver.Name = "fieldDefinitionControlSolver";
         this.fieldDefinitionControlSolver.ReadOnlyDelegate = null;
         this.fieldDefinitionControlSolver.Size = new System.Drawing.Size( 339, 24 );
         this.fieldDefinitionControlSolver.SupportsTooltips = false;
         this.fieldDefinitionControlSolver.TabIndex = 1;
         this.fieldDefinitionControlSolver.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlSolver.UnitsContextMenu = false;
         this.fieldDefinitionControlSolver.UnitWidth = 0;
         this.fieldDefinitionControlSolver.UseDropdownButton = false;
         this.fieldDefinitionControlSolver.UseExtraEditButton2 = false;
         this.fieldDefinitionControlSolver.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlSolver_ComboSelectionCommitted);
         // 
         // fieldDefinitionControlRoutingTimeStep
         // 
         this.fieldDefinitionControlRoutingTimeStep.ControlWidthPercent = 50;
         this.fieldDefinitionControlRoutingTimeStep.FieldDefinition = null;
         this.fieldDefinitionControlRoutingTimeStep.FieldDefinitionName = null;
         this.fieldDefinitionControlRoutingTimeStep.HighReadOnlyColor = true;
         this.fieldDefinitionControlRoutingTimeStep.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlRoutingTimeStep.LabelWidthPercent = 50;
         this.fieldDefinitionControlRoutingTimeStep.Location = new System.Drawing.Point( 12, 55 );
         this.fieldDefinitionControlRoutingTimeStep.ManualSizing = true;
         this.fieldDefinitionControlRoutingTimeStep.Name = "fieldDefinitionControlRoutingTimeStep";
         this.fieldDefinitionControlRoutingTimeStep.ReadOnlyDelegate = null;
         this.fieldDefinitionControlRoutingTimeStep.Size = new System.Drawing.Size( 339, 24 );
         this.fieldDefinitionControlRoutingTimeStep.SupportsTooltips = false;
         this.fieldDefinitionControlRoutingTimeStep.TabIndex = 3;
         this.fieldDefinitionControlRoutingTimeStep.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlRoutingTimeStep.UnitWidth = 45;
         this.fieldDefinitionControlRoutingTimeStep.UseDropdownButton = false;
         this.fieldDefinitionControlRoutingTimeStep.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlCalculationTimeStep
         // 
         this.fieldDefinitionControlCalculationTimeStep.ControlWidthPercent = 50;
         this.fieldDefinitionControlCalculationTimeStep.FieldDefinition = null;
         this.fieldDefinitionControlCalculationTimeStep.FieldDefinitionName = null;
         this.fieldDefinitionControlCalculationTimeStep.HighReadOnlyColor = true;
         this.fieldDefinitionControlCalculationTimeStep.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlCalculationTimeStep.LabelWidthPercent = 50;
         this.fieldDefinitionControlCalculationTimeStep.Location = new System.Drawing.Point( 12, 55 );
         this.fieldDefinitionControlCalculationTimeStep.ManualSizing = true;
         this.fieldDefinitionControlCalculationTimeStep.Name = "fieldDefinitionControlCalculationTimeStep";
         this.fieldDefinitionControlCalculationTimeStep.ReadOnlyDelegate = null;
         this.fieldDefinitionControlCalculationTimeStep.Size = new System.Drawing.Size( 339, 24 );
         this.fieldDefinitionControlCalculationTimeStep.SupportsTooltips = false;
         this.fieldDefinitionControlCalculationTimeStep.TabIndex = 2;
         this.fieldDefinitionControlCalculationTimeStep.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlCalculationTimeStep.UnitWidth = 45;
         this.fieldDefinitionControlCalculationTimeStep.UseDropdownButton = false;
         this.fieldDefinitionControlCalculationTimeStep.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlUseBentleyTransitionEquation
         // 
         this.fieldDefinitionControlUseBentleyTransitionEquation.ControlWidthPercent = 50;
         this.fieldDefinitionControlUseBentleyTransitionEquation.FieldDefinition = null;
         this.fieldDefinitionControlUseBentleyTransitionEquation.FieldDefinitionName = null;
         this.fieldDefinitionControlUseBentleyTransitionEquation.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlUseBentleyTransitionEquation.LabelWidthPercent = 50;
         this.fieldDefinitionControlUseBentleyTransitionEquation.Location = new System.Drawing.Point( 3, 31 );
         this.fieldDefinitionControlUseBentleyTransitionEquation.ManualSizing = true;
         this.fieldDefinitionControlUseBentleyTransitionEquation.Name = "fieldDefinitionControlUseBentleyTransitionEquation";
         this.fieldDefinitionControlUseBentleyTransitionEquation.ReadOnlyDelegate = null;
         this.fieldDefinitionControlUseBentleyTransitionEquation.Size = new System.Drawing.Size( 339, 24 );
         this.fieldDefinitionControlUseBentleyTransitionEquation.SupportsTooltips = false;
         this.fieldDefinitionControlUseBentleyTransitionEquation.TabIndex = 1;
         this.fieldDefinitionControlUseBentleyTransitionEquation.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlUseBentleyTransitionEquation.UnitWidth = 45;
         this.fieldDefinitionControlUseBentleyTransitionEquation.UseDropdownButton = false;
         this.fieldDefinitionControlUseBentleyTransitionEquation.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlInletTransitionDepth
         // 
         this.fieldDefinitionControlInletTransitionDepth.ControlWidthPercent = 50;
         this.fieldDefinitionControlInletTransitionDepth.FieldDefinition = null;
         this.fieldDefinitionControlInletTransitionDepth.FieldDefinitionName = null;
         this.fieldDefinitionControlInletTransitionDepth.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlInletTransitionDepth.LabelWidthPercent = 50;
         this.fieldDefinitionControlInletTransitionDepth.Location = new System.Drawing.Point( 3, 61 );
         this.fieldDefinitionControlInletTransitionDepth.ManualSizing = true;
         this.fieldDefinitionControlInletTransitionDepth.Name = "fieldDefinitionControlInletTransitionDepth";
         this.fieldDefinitionControlInletTransitionDepth.ReadOnlyDelegate = null;
         this.fieldDefinitionControlInletTransitionDepth.Size = new System.Drawing.Size( 339, 24 );
         this.fieldDefinitionControlInletTransitionDepth.SupportsTooltips = false;
         this.fieldDefinitionControlInletTransitionDepth.TabIndex = 2;
         this.fieldDefinitionControlInletTransitionDepth.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlInletTransitionDepth.UnitWidth = 45;
         this.fieldDefinitionControlInletTransitionDepth.UseDropdownButton = false;
         this.fieldDefinitionControlInletTransitionDepth.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlSolverCompatibility
         // 
         this.fieldDefinitionControlSolverCompatibility.ControlWidthPercent = 50;
         this.fieldDefinitionControlSolverCompatibility.FieldDefinition = null;
         this.fieldDefinitionControlSolverCompatibility.FieldDefinitionName = null;
         this.fieldDefinitionControlSolverCompatibility.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlSolverCompatibility.LabelWidthPercent = 50;
         this.fieldDefinitionControlSolverCompatibility.Location = new System.Drawing.Point( 3, 1 );
         this.fieldDefinitionControlSolverCompatibility.ManualSizing = true;
         this.fieldDefinitionControlSolverCompatibility.Name = "fieldDefinitionControlSolverCompatibility";
         this.fieldDefinitionControlSolverCompatibility.ReadOnlyDelegate = null;
         this.fieldDefinitionControlSolverCompatibility.Size = new System.Drawing.Size( 339, 24 );
         this.fieldDefinitionControlSolverCompatibility.SupportsTooltips = false;
         this.fieldDefinitionControlSolverCompatibility.TabIndex = 0;
         this.fieldDefinitionControlSolverCompatibility.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlSolverCompatibility.UnitsContextMenu = false;
         this.fieldDefinitionControlSolverCompatibility.UnitWidth = 0;
         this.fieldDefinitionControlSolverCompatibility.UseDropdownButton = false;
         this.fieldDefinitionControlSolverCompatibility.UseExtraEditButton2 = false;
         this.fieldDefinitionControlSolverCompatibility.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler( this.fieldDefinitionControlSolverCompatibility_ComboSelectionCommitted );
         // 
         // groupBoxOtherOptions
         // 
         this.groupBoxOtherOptions.GroupLabel = "<group label>";
         this.groupBoxOtherOptions.Location = new System.Drawing.Point( 9, 3 );
         this.groupBoxOtherOptions.Name = "groupBoxOtherOptions";
         this.groupBoxOtherOptions.Size = new System.Drawing.Size( 342, 16 );
         this.groupBoxOtherOptions.TabIndex = 0;
         // 
         // groupBoxSWMMAdvancedOptions
         // 
         this.groupBoxSWMMAdvancedOptions.GroupLabel = "<group label>";
         this.groupBoxSWMMAdvancedOptions.Location = new System.Drawing.Point( 9, 300 );
         this.groupBoxSWMMAdvancedOptions.Name = "groupBoxSWMMAdvancedOptions";
         this.groupBoxSWMMAdvancedOptions.Size = new System.Drawing.Size( 342, 18 );
         this.groupBoxSWMMAdvancedOptions.TabIndex = 10;
         // 
         // panelSWMMAdvancedOptions
         // 
         this.panelSWMMAdvancedOptions.Controls.Add( this.fieldDefinitionControlSolverCompatibility );
         this.panelSWMMAdvancedOptions.Controls.Add( this.fieldDefinitionControlInletTransitionDepth );
         this.panelSWMMAdvancedOptions.Controls.Add( this.fieldDefinitionControlUseBentleyTransitionEquation );
         this.panelSWMMAdvancedOptions.Location = new System.Drawing.Point( 9, 324 );
         this.panelSWMMAdvancedOptions.Name = "panelSWMMAdvancedOptions";
         this.panelSWMMAdvancedOptions.Size = new System.Drawing.Size( 355, 93 );
         this.panelSWMMAdvancedOptions.TabIndex = 11;
         // 
         // labelMinimumTimeInterval
         // 
         this.labelMinimumTimeInterval.Location = new System.Drawing.Point( 16, 255 );
         this.labelMinimumTimeInterval.Name = "labelMinimumTimeInterval";
         this.labelMinimumTimeInterval.Size = new System.Drawing.Size( 335, 36 );
         this.labelMinimumTimeInterval.TabIndex = 9;
         this.labelMinimumTimeInterval.Text = "Specify the smallest interval to use for generated storm events.  This is especial" +
    "ly useful when using short durations up to 120 minutes.";
         // 
         // fieldDefinitionControlMinimumTimeInterval
         // 
         this.fieldDefinitionControlMinimumTimeInterval.ControlWidthPercent = 50;
         this.fieldDefinitionControlMinimumTimeInterval.FieldDefinition = null;
         this.fieldDefinitionControlMinimumTimeInterval.FieldDefinitionName = null;
         this.fieldDefinitionControlMinimumTimeInterval.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlMinimumTimeInterval.LabelWidthPercent = 50;
         this.fieldDefinitionControlMinimumTimeInterval.Location = new System.Drawing.Point( 12, 228 );
         this.fieldDefinitionControlMinimumTimeInterval.ManualSizing = true;
         this.fieldDefinitionControlMinimumTimeInterval.Name = "fieldDefinitionControlMinimumTimeInterval";
         this.fieldDefinitionControlMinimumTimeInterval.ReadOnlyDelegate = null;
         this.fieldDefinitionControlMinimumTimeInterval.Size = new System.Drawing.Size( 339, 24 );
         this.fieldDefinitionControlMinimumTimeInterval.SupportsTooltips = false;
         this.fieldDefinitionControlMinimumTimeInterval.TabIndex = 8;
         this.fieldDefinitionControlMinimumTimeInterval.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlMinimumTimeInterval.UnitWidth = 45;
         this.fieldDefinitionControlMinimumTimeInterval.UseDropdownButton = false;
         this.fieldDefinitionControlMinimumTimeInterval.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlSpecifyMinimumTimeInterval
         // 
         this.fieldDefinitionControlSpecifyMinimumTimeInterval.ControlWidthPercent = 50;
         this.fieldDefinitionControlSpecifyMinimumTimeInterval.ExpandInputControlOverUnitLabel = true;
         this.fieldDefinitionControlSpecifyMinimumTimeInterval.FieldDefinition = null;
         this.fieldDefinitionControlSpecifyMinimumTimeInterval.FieldDefinitionName = null;
         this.fieldDefinitionControlSpecifyMinimumTimeInterval.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlSpecifyMinimumTimeInterval.LabelWidthPercent = 50;
         this.fieldDefinitionControlSpecifyMinimumTimeInterval.Location = new System.Drawing.Point( 12, 198 );
         this.fieldDefinitionControlSpecifyMinimumTimeInterval.ManualSizing = true;
         this.fieldDefinitionControlSpecifyMinimumTimeInterval.Name = "fieldDefinitionControlSpecifyMinimumTimeInterval";
         this.fieldDefinitionControlSpecifyMinimumTimeInterval.ReadOnlyDelegate = null;
         this.fieldDefinitionControlSpecifyMinimumTimeInterval.Size = new System.Drawing.Size( 339, 24 );
         this.fieldDefinitionControlSpecifyMinimumTimeInterval.SupportsTooltips = false;
         this.fieldDefinitionControlSpecifyMinimumTimeInterval.TabIndex = 7;
         this.fieldDefinitionControlSpecifyMinimumTimeInterval.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlSpecifyMinimumTimeInterval.UnitsContextMenu = false;
         this.fieldDefinitionControlSpecifyMinimumTimeInterval.UnitWidth = 0;
         this.fieldDefinitionControlSpecifyMinimumTimeInterval.UseDropdownButton = false;
         this.fieldDefinitionControlSpecifyMinimumTimeInterval.UseExtraEditButton2 = false;
         // 
         // ScenarioWizardCalculationOptionsPageControl
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add( this.labelMinimumTimeInterval );
         this.Controls.Add( this.fieldDefinitionControlMinimumTimeInterval );
         this.Controls.Add( this.fieldDefinitionControlSpecifyMinimumTimeInterval );
         this.Controls.Add( this.panelSWMMAdvancedOptions );
         this.Controls.Add( this.groupBoxOtherOptions );
         this.Controls.Add( this.groupBoxSWMMAdvancedOptions );
         this.Controls.Add( this.labelMultiplierDescription );
         this.Controls.Add( this.fieldDefinitionControlDurationMultiplier );
         this.Controls.Add( this.fieldDefinitionControlOutputIncrement );
         this.Controls.Add( this.fieldDefinitionControlSolver );
         this.Controls.Add( this.fieldDefinitionControlRoutingTimeStep );
         this.Controls.Add( this.fieldDefinitionControlCalculationTimeStep );
         this.Name = "ScenarioWizardCalculationOptionsPageControl";
         this.Size = new System.Drawing.Size( 582, 425 );
         this.panelSWMMAdvancedOptions.ResumeLayout( false );
         this.ResumeLayout( false );

      }
      #endregion

      private System.ComponentModel.IContainer components;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDurationMultiplier;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlOutputIncrement;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCalculationTimeStep;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSolver;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlRoutingTimeStep;
      private System.Windows.Forms.Label labelMultiplierDescription;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlUseBentleyTransitionEquation;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlInletTransitionDepth;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSolverCompatibility;
      private Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl groupBoxOtherOptions;
      private Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl groupBoxSWMMAdvancedOptions;
      /// <summary>
      /// The panel holds the compatibility, inlet depth and transition equation controls, so hiding
      /// it in the solver handler hides all three at once.
      /// </summary>
      private System.Windows.Forms.Panel panelSWMMAdvancedOptions;
      private System.Windows.Forms.Label labelMinimumTimeInterval;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMinimumTimeInterval;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSpecifyMinimumTimeInterval;

   }
}
