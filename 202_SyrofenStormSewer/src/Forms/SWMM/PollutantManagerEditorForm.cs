/*
 * Implements a Windows Forms dialog for editing pollutant elements: a list view on the left
 * selects the current pollutant, and eight field-definition controls on the right show and edit
 * that pollutant's fields. Every model is reached through one chain: the form model is cast to the
 * pollutant form model, which yields the list view control model, which yields the editor model.
 * InitializeBindings subscribes to the editor model's position, format and items events, loads the
 * list view and binds each field control by name. Each of those events refreshes all eight
 * controls. The stored selected element id sets the position on load, is written back on every
 * position change, and edits are committed on closing.
 */
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.StormSewer.Forms.SWMM
{
    public class PollutantManagerEditorForm : SyrofenForm
    {
        /// <summary>
        /// Each field control starts with a null FieldDefinition and shows nothing until
        /// InitializeBindings assigns one by name.
        /// </summary>
        private FieldDefinitionControl fieldDefinitionControlGroundWaterConcentration;
        private FieldDefinitionControl fieldDefinitionControlRainConcentration;
        private FieldDefinitionControl fieldDefinitionControlPollutantDecayCoefficient;
        private FieldDefinitionControl fieldDefinitionControlCoFraction;
        private FieldDefinitionControl fieldDefinitionControlCoPollutant;
        /// <summary>
        /// Picks the current pollutant; editing, duplicating, import and computations are turned
        /// off here, while reporting and the help button are on.
        /// </summary>
        private SupportElementListViewControl pollutantElementManagerListViewControl;
        private FieldDefinitionControl fieldDefinitionControlIAndIConcentration;
        private FieldDefinitionControl fieldDefinitionControlComputationUnits;
        private FieldDefinitionControl fieldDefinitionControlPollutantSnowOnly;
        private System.ComponentModel.Container components = null;

        public PollutantManagerEditorForm( Syrofen.Framework.Application.SyrofenFormModel aformmodelSyrofen )
            : base( aformmodelSyrofen )
        {
            InitializeComponent();
        }

        /// <summary>
        /// DisposeEvents runs first because it reaches the editor model through FormModel, which is
        /// disposed on the next step.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                DisposeEvents();

                if( FormModel != null )
                {
                    FormModel.Dispose();
                }

                if( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.fieldDefinitionControlCoFraction = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCoPollutant = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlPollutantDecayCoefficient = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlGroundWaterConcentration = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlRainConcentration = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.pollutantElementManagerListViewControl = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
            this.fieldDefinitionControlIAndIConcentration = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlComputationUnits = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlPollutantSnowOnly = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.SuspendLayout();
            // 
            // fieldDefinitionControlCoFraction
            // 
            this.fieldDefinitionControlCoFraction.FieldDefinition = null;
            this.fieldDefinitionControlCoFraction.FieldDefinitionName = null;
            this.fieldDefinitionControlCoFraction.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlCoFraction.Location = new System.Drawing.Point( 242, 102 );
            this.fieldDefinitionControlCoFraction.Name = "fieldDefinitionControlCoFraction";
            this.fieldDefinitionControlCoFraction.ReadOnlyDelegate = null;
            this.fieldDefinitionControlCoFraction.Size = new System.Drawing.Size( 377, 22 );
            this.fieldDefinitionControlCoFraction.TabIndex = 6;
            // 
            // fieldDefinitionControlCoPollutant
            // 
            this.fieldDefinitionControlCoPollutant.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlCoPollutant.FieldDefinition = null;
            this.fieldDefinitionControlCoPollutant.FieldDefinitionName = null;
            this.fieldDefinitionControlCoPollutant.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlCoPollutant.Location = new System.Drawing.Point( 242, 78 );
            this.fieldDefinitionControlCoPollutant.Name = "fieldDefinitionControlCoPollutant";
            this.fieldDefinitionControlCoPollutant.ReadOnlyDelegate = null;
            this.fieldDefinitionControlCoPollutant.Size = new System.Drawing.Size( 377, 22 );
            this.fieldDefinitionControlCoPollutant.TabIndex = 5;
            // 
            // fieldDefinitionControlPollutantDecayCoefficient
            // 
            this.fieldDefinitionControlPollutantDecayCoefficient.FieldDefinition = null;
            this.fieldDefinitionControlPollutantDecayCoefficient.FieldDefinitionName = null;
            this.fieldDefinitionControlPollutantDecayCoefficient.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlPollutantDecayCoefficient.Location = new System.Drawing.Point( 242, 54 );
            this.fieldDefinitionControlPollutantDecayCoefficient.Name = "fieldDefinitionControlPollutantDecayCoefficient";
            this.fieldDefinitionControlPollutantDecayCoefficient.ReadOnlyDelegate = null;
            this.fieldDefinitionControlPollutantDecayCoefficient.Size = new System.Drawing.Size( 377, 22 );
            this.fieldDefinitionControlPollutantDecayCoefficient.TabIndex = 4;
            // 
            // fieldDefinitionControlGroundWaterConcentration
            // 
            this.fieldDefinitionControlGroundWaterConcentration.FieldDefinition = null;
            this.fieldDefinitionControlGroundWaterConcentration.FieldDefinitionName = null;
            this.fieldDefinitionControlGroundWaterConcentration.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlGroundWaterConcentration.Location = new System.Drawing.Point( 242, 30 );
            this.fieldDefinitionControlGroundWaterConcentration.Name = "fieldDefinitionControlGroundWaterConcentration";
            this.fieldDefinitionControlGroundWaterConcentration.ReadOnlyDelegate = null;
            this.fieldDefinitionControlGroundWaterConcentration.Size = new System.Drawing.Size( 377, 22 );
            this.fieldDefinitionControlGroundWaterConcentration.TabIndex = 3;
            // 
            // fieldDefinitionControlRainConcentration
            // 
            this.fieldDefinitionControlRainConcentration.FieldDefinition = null;
            this.fieldDefinitionControlRainConcentration.FieldDefinitionName = null;
            this.fieldDefinitionControlRainConcentration.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlRainConcentration.Location = new System.Drawing.Point( 242, 6 );
            this.fieldDefinitionControlRainConcentration.Name = "fieldDefinitionControlRainConcentration";
            this.fieldDefinitionControlRainConcentration.ReadOnlyDelegate = null;
            this.fieldDefinitionControlRainConcentration.Size = new System.Drawing.Size( 377, 22 );
            this.fieldDefinitionControlRainConcentration.TabIndex = 2;
            // 
            // pollutantElementManagerListViewControl
            // 
            this.pollutantElementManagerListViewControl.Anchor =((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.pollutantElementManagerListViewControl.CanEditDelegate = null;
            this.pollutantElementManagerListViewControl.ClearContextMenu = true;
            this.pollutantElementManagerListViewControl.SyrofenContainerControlModel = null;
            this.pollutantElementManagerListViewControl.IsDuplicable = false;
            this.pollutantElementManagerListViewControl.IsEditable = false;
            this.pollutantElementManagerListViewControl.IsGraphable = false;
            this.pollutantElementManagerListViewControl.IsReportable = true;
            this.pollutantElementManagerListViewControl.IsSynchronizableObject = false;
            this.pollutantElementManagerListViewControl.Location = new System.Drawing.Point( 0, 0 );
            this.pollutantElementManagerListViewControl.Name = "pollutantElementManagerListViewControl";
            this.pollutantElementManagerListViewControl.Size = new System.Drawing.Size( 236, 227 );
            this.pollutantElementManagerListViewControl.SupportsBatchLibraryImport = false;
            this.pollutantElementManagerListViewControl.SupportsComputations = false;
            this.pollutantElementManagerListViewControl.SupportsHelpButton = true;
            this.pollutantElementManagerListViewControl.SupportsImport = false;
            this.pollutantElementManagerListViewControl.TabIndex = 1;
            this.pollutantElementManagerListViewControl.HelpClicked += new System.EventHandler( this.pollutantElementManagerListViewControl_HelpClicked );
            // 
            // fieldDefinitionControlIAndIConcentration
            // 
            this.fieldDefinitionControlIAndIConcentration.FieldDefinition = null;
            this.fieldDefinitionControlIAndIConcentration.FieldDefinitionName = null;
            this.fieldDefinitionControlIAndIConcentration.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlIAndIConcentration.Location = new System.Drawing.Point( 242, 126 );
            this.fieldDefinitionControlIAndIConcentration.Name = "fieldDefinitionControlIAndIConcentration";
            this.fieldDefinitionControlIAndIConcentration.ReadOnlyDelegate = null;
            this.fieldDefinitionControlIAndIConcentration.Size = new System.Drawing.Size( 377, 22 );
            this.fieldDefinitionControlIAndIConcentration.TabIndex = 7;
            // 
            // fieldDefinitionControlComputationUnits
            // 
            this.fieldDefinitionControlComputationUnits.FieldDefinition = null;
            this.fieldDefinitionControlComputationUnits.FieldDefinitionName = null;
            this.fieldDefinitionControlComputationUnits.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlComputationUnits.Location = new System.Drawing.Point( 242, 154 );
            this.fieldDefinitionControlComputationUnits.Name = "fieldDefinitionControlComputationUnits";
            this.fieldDefinitionControlComputationUnits.ReadOnlyDelegate = null;
            this.fieldDefinitionControlComputationUnits.Size = new System.Drawing.Size( 377, 22 );
            this.fieldDefinitionControlComputationUnits.TabIndex = 8;
            // 
            // fieldDefinitionControlPollutantSnowOnly
            // 
            this.fieldDefinitionControlPollutantSnowOnly.FieldDefinition = null;
            this.fieldDefinitionControlPollutantSnowOnly.FieldDefinitionName = null;
            this.fieldDefinitionControlPollutantSnowOnly.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlPollutantSnowOnly.Location = new System.Drawing.Point( 242, 182 );
            this.fieldDefinitionControlPollutantSnowOnly.Name = "fieldDefinitionControlPollutantSnowOnly";
            this.fieldDefinitionControlPollutantSnowOnly.ReadOnlyDelegate = null;
            this.fieldDefinitionControlPollutantSnowOnly.Size = new System.Drawing.Size( 377, 22 );
            this.fieldDefinitionControlPollutantSnowOnly.TabIndex = 9;
            // 
            // PollutantManagerEditorForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
            this.ClientSize = new System.Drawing.Size( 625, 228 );
            this.Controls.Add( this.fieldDefinitionControlPollutantSnowOnly );
            this.Controls.Add( this.fieldDefinitionControlComputationUnits );
            this.Controls.Add( this.fieldDefinitionControlIAndIConcentration );
            this.Controls.Add( this.pollutantElementManagerListViewControl );
            this.Controls.Add( this.fieldDefinitionControlCoFraction );
            this.Controls.Add( this.fieldDefinitionControlCoPollutant );
            this.Controls.Add( this.fieldDefinitionControlPollutantDecayCoefficient );
            this.Controls.Add( this.fieldDefinitionControlGroundWaterConcentration );
            this.Controls.Add( this.fieldDefinitionControlRainConcentration );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PollutantManagerEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp( this, false );
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PollutantManagerEditorForm";
            this.ResumeLayout( false );

        }
        #endregion

        /// <summary>
        /// The binding names are passed exactly as written; the computation units name has no
        /// underscore, unlike the other seven.
        /// </summary>
        protected override void InitializeBindings()
        {
            EditorModel.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler( EditorModel_PositionChanged );
            EditorModel.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler( EditorModel_FormatChanged );
            EditorModel.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler( EditorModel_ItemsChanged );

            // The same topic id is used again by the list view's help button handler.
            InitializeHelpEx( this, "35087" );

            // The list view gets the list view control model, which owns the editor model whose
            // fields are bound below.
            pollutantElementManagerListViewControl.LoadUserControl( this.ListViewControlModel );

            fieldDefinitionControlCoFraction.FieldDefinition = EditorModel.BindingFieldDefinitionNamed( "Pollutant_CoFraction" );
            fieldDefinitionControlCoPollutant.FieldDefinition = EditorModel.BindingFieldDefinitionNamed( "Pollutant_CoPollutant" );
            fieldDefinitionControlComputationUnits.FieldDefinition = EditorModel.BindingFieldDefinitionNamed( "PollutantComputationUnits" );
            fieldDefinitionControlGroundWaterConcentration.FieldDefinition = EditorModel.BindingFieldDefinitionNamed( "Pollutant_GroundWaterConcentration" );
            fieldDefinitionControlPollutantDecayCoefficient.FieldDefinition = EditorModel.BindingFieldDefinitionNamed( "Pollutant_PollutantDecayCoefficient" );
            fieldDefinitionControlRainConcentration.FieldDefinition = EditorModel.BindingFieldDefinitionNamed( "Pollutant_RainConcentration" );
            fieldDefinitionControlIAndIConcentration.FieldDefinition = EditorModel.BindingFieldDefinitionNamed( "Pollutant_IAndIConcentration" );
            fieldDefinitionControlPollutantSnowOnly.FieldDefinition = EditorModel.BindingFieldDefinitionNamed( "Pollutant_SnowOnly" );
        }

        /// <summary>
        /// Nothing is added here; the editor model subscriptions are made in InitializeBindings so
        /// that DisposeEvents can remove the same three.
        /// </summary>
        protected override void InitializeEvents()
        {
        }

		protected override void InitializeText()
		{
			// The title is looked up with the form's Name, which the designer sets to the class
			// name.
			Text = Syrofen.Support.Support.TextManager.Current[Name];
		}

		protected override void InitializeVisually()
		{
			base.InitializeVisually();

			Icon = (System.Drawing.Icon)(Syrofen.Support.Support.GraphicResourceManager.Current["pollutant"]);
		}

        /// <summary>
        /// Removing a newly built delegate works because delegate equality compares target and
        /// method, so each line cancels its matching subscription.
        /// </summary>
        protected override void DisposeEvents()
        {
            EditorModel.PositionChanged -= new Syrofen.Framework.Adapting.PositionChangeHandler( EditorModel_PositionChanged );
            EditorModel.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler( EditorModel_FormatChanged );
            EditorModel.ItemsChanged -= new Syrofen.Framework.Adapting.ItemsChangedEventHandler( EditorModel_ItemsChanged );
            base.DisposeEvents();
        }

        /// <summary>
        /// Handles position, format and items changes alike by redrawing every bound field from the
        /// editor model.
        /// </summary>
        protected override void RefreshBoundControls( object aoSender, System.EventArgs aea )
        {
            fieldDefinitionControlCoFraction.RefreshControls();
            fieldDefinitionControlCoPollutant.RefreshControls();
            fieldDefinitionControlComputationUnits.RefreshControls();
            fieldDefinitionControlGroundWaterConcentration.RefreshControls();
            fieldDefinitionControlPollutantDecayCoefficient.RefreshControls();
            fieldDefinitionControlRainConcentration.RefreshControls();
            fieldDefinitionControlIAndIConcentration.RefreshControls();
            fieldDefinitionControlPollutantSnowOnly.RefreshControls();
        }

        protected override void SyrofenForm_Closing( object sender, System.ComponentModel.CancelEventArgs e )
        {
            // Moving focus to the list view makes any field control being left go through its
            // leave and validation handling before Commit.
            pollutantElementManagerListViewControl.Select();
			EditorModel.Commit();
            base.SyrofenForm_Closing( sender, e );
        }

        private Application.Support.SWMM.PollutantManagerEditorFormModel EditorFormModel
        {
            // Throws InvalidCastException if the form was built with a different form model type.
            get { return (Application.Support.SWMM.PollutantManagerEditorFormModel)FormModel; }
        }

        private Application.Support.SWMM.PollutantManagerListViewControlModel ListViewControlModel
        {
            get { return EditorFormModel.PollutantListViewControlModel; }
        }

        /// <summary>
        /// Each access walks the whole chain again, so it always follows the list view control
        /// model currently held by the form model.
        /// </summary>
        private EditorModel.Support.SWMM.PollutantElementListViewEditorModel EditorModel
        {
            get { return ListViewControlModel.PollutantListViewEditorModel; }
        }

		/// <summary>
		/// Event invoked when SyrofenForm.Load event is fired.
		/// </summary>
		protected override void SyrofenForm_Load( object sender, System.EventArgs e )
		{
			base.SyrofenForm_Load( sender, e );

			// Turns the remembered element id into a list position, so the dialog reopens on the
			// last selected pollutant.
			EditorModel.Position = EditorModel.InitializePositionFromID( EditorFormModel.SelectedElementId );
		}

		private void EditorModel_PositionChanged( object aobject, Syrofen.Framework.Adapting.PositionEventArgs apea )
		{
			RefreshBoundControls( aobject, apea );
				// Stores the new element's id so that the next load can restore this selection.
				EditorFormModel.SelectedElementId = EditorModel.ElementId;
		}

		private void EditorModel_FormatChanged( object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea )
		{
			RefreshBoundControls( aobject, afea );
		}

        private void EditorModel_ItemsChanged( object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e )
        {
            RefreshBoundControls( aobject, e );
        }

        private void pollutantElementManagerListViewControl_HelpClicked( object sender, System.EventArgs e )
        {
            // Opens the same help topic id registered in InitializeBindings, as a topic-only
            // window.
            this.HtmlHelp.ShowHelp( this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "35087" );
        }
	}
}
