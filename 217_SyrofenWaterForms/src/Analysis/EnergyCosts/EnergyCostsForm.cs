/*
 * Shows energy-cost results for one scenario at a time. The left side has a scenario combo box, a
 * tree and a toolbar; the right side has three user controls, and the type of the selected tree
 * node decides which one is visible. m_orderedScenarioIdsByScenarioIndex holds scenario ids in the
 * same order as the combo items, and m_ScenarioId holds the active id. Changing the combo pushes
 * that id into the form model, the tree editor model, the form editor model and the user controls.
 * Toolbar buttons run the cost engine or open the pricing or carbon-emission dialogs, and the
 * status bar reports how a run ended.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Analysis.EnergyCosts;
using Syrofen.Water.Forms.Components;
using Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts;
using Syrofen.Water.Forms.UserControls.EnergyCosts;

namespace Syrofen.Water.Forms.Analysis.EnergyCosts
{
	public class EnergyCostsForm : SyrofenForm
	{
		#region Controls

		private TreeViewControl treeViewControlEnergyCosts;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.ComboBox comboBoxScenarios;
		private System.Windows.Forms.Label labelScenario;

		private EnergyCostsGraphableTabularUserControl energyCostsGraphableTabularUserControl;
		private EnergyCostsScenarioTabularUserControl energyCostsScenarioTabularUserControl;
        private ToolTip toolTipManager;
        private Panel panelRight;
        private Panel panelLeft;
        private Panel panelMain;
        private Splitter splitterVertical;
        private Panel panelToolbar;
        private ToolBar toolBarEnergyCost;
        private ToolBarButton toolBarButtonCalculate;
        private ToolBarButton toolBarButtonEnergyPricing;
        private StatusBar statusBarMessages;
        private StatusBarPanel statusBarPanelMessage;
        private EnergyCostsUsageTabularUserControl energyCostsUsageTabularUserControl;
		private ToolBarButton toolBarButtonUnitCarbonEmission;

		#endregion

		#region Fields 

		private IContainer components;
		/// <summary>
		/// Scenario ids kept parallel to the combo items: combo index i maps to the id at position
		/// i. Every lookup below goes through comboBoxScenarios.SelectedIndex.
		/// </summary>
		private ArrayList m_orderedScenarioIdsByScenarioIndex;
		/// <summary>
		/// Last node raised by the tree's selection event. It is null until the first selection.
		/// </summary>
		private ITreeNodeModel m_CurrentTreeNodeModel;
		/// <summary>
		/// Id of the scenario currently shown. Several methods re-derive it from the combo
		/// selection before using it.
		/// </summary>
		private int m_ScenarioId;

		#endregion

		#region Constructors 

		/// <summary>
		/// Constructor
		/// </summary>
		public EnergyCostsForm()
		{
			InitializeComponent();
		}

		public EnergyCostsForm( SyrofenFormModel formModel )
			: base(formModel)
		{
			InitializeComponent();

			// InitializeComponent leaves TreeModel null, so the real tree model is attached only
			// here, after the controls exist. The constructor without a model never attaches one.
			treeViewControlEnergyCosts.TreeModel = EnergyCostsTreeEditorModel;
		}
		#endregion

		#region Public Properties 

		public EnergyCostsTreeNodeModel CurrentTreeNodeModel
		{
			// Returns null before any node has been selected, because casting null succeeds.
			get { return ( EnergyCostsTreeNodeModel )m_CurrentTreeNodeModel; }
		}

		#endregion Public Properties

		#region Overridden Methods 

		protected override void InitializeBindings()
		{
			energyCostsGraphableTabularUserControl.LoadUserControl( EnergyCostsFormModel.EnergyCostsGraphableTabularUserControlModel );

			// Fills the id list through the out parameter. The returned display items are added to
			// the combo in that same order.
			ArrayList scenarioList = EnergyCostsFormEditorModel.LoadScenarioList( out m_orderedScenarioIdsByScenarioIndex );

			// Requires at least one scenario. Setting m_ScenarioId to the first id before
			// SelectedIndex becomes 0 means that, if the combo handler is already wired, it sees
			// an unchanged id and returns early.
			m_ScenarioId = ( int )m_orderedScenarioIdsByScenarioIndex[0];
			EnergyCostsFormEditorModel.ScenarioId = m_ScenarioId;			
			comboBoxScenarios.Items.AddRange( scenarioList.ToArray() );

            if ( comboBoxScenarios.Items.Count > 0 )
            {
                comboBoxScenarios.SelectedIndex = 0;
            }

			// The scenario control's model must carry the id before LoadUserControl, so the first
			// load binds the right scenario.
			EnergyCostsFormModel.EnergyCostsScenarioTabularUserControlModel.ScenarioId = m_ScenarioId;
			energyCostsScenarioTabularUserControl.LoadUserControl( EnergyCostsFormModel.EnergyCostsScenarioTabularUserControlModel );

			// This reads comboBoxScenarios.SelectedIndex, so it must run after index 0 is
			// selected. With no node selected yet, it refreshes the graphable control.
			RefreshUserControlsWithSelectedScenario();

			base.InitializeBindings();
			base.InitializeHelpEx( buttonHelp, "9013" );
            ComboBoxLibrary.UpdateDropDownWidth( comboBoxScenarios );
		}		

		protected override void InitializeText()
		{			
			buttonClose.Text = TextManager.Current[ "buttonClose" ];		    
			buttonHelp.Text = TextManager.Current[ "buttonHelp" ];		    			                      
			Text = TextManager.Current[ "energycostsformtitle" ];			
			labelScenario.Text = TextManager.Current[ "labelScenario" ];						
			toolBarButtonCalculate.ToolTipText = TextManager.Current[ "labelCompute" ];			
			toolBarButtonEnergyPricing.ToolTipText = TextManager.Current[ "labelEnergyPricing" ];
			toolBarButtonUnitCarbonEmission.ToolTipText = TextManager.Current[ "hif.tt.UnitCarbonEmission" ];			
            
			base.InitializeText();
		}
        
        protected override void InitializeVisually()
        {                        
            // Each icon's index is its position in this sequence, so reordering the adds changes
            // which icon a given index shows in the tree.
            ImageList treeImageList = new ImageList(); 
            treeImageList.Images.Add( ( Icon )GraphicResourceManager.Current[ "energycosts" ] );
            treeImageList.Images.Add( ( Icon )GraphicResourceManager.Current[ "energycostsopen" ] );
            treeImageList.Images.Add( ( Icon )GraphicResourceManager.Current[ "folderclosed" ] );
            treeImageList.Images.Add( ( Icon )GraphicResourceManager.Current[ "folderopen" ] );
            treeImageList.Images.Add( ( Icon )GraphicResourceManager.Current[ "pump" ] );
            treeImageList.Images.Add( ( Icon )GraphicResourceManager.Current[ "variablespeedpumpbattery" ] );
            treeImageList.Images.Add( ( Icon )GraphicResourceManager.Current[ "idahopumpstation" ] );
            treeImageList.Images.Add( ( Icon )GraphicResourceManager.Current[ "turbine" ] );
            treeViewControlEnergyCosts.TreeViewImageList = treeImageList;
		    
			Icon = ( Icon )GraphicResourceManager.Current[ "energycosts" ];

            ImageList imageListToolbar = new ImageList();
            imageListToolbar.Images.Add( ( Icon )GraphicResourceManager.Current[ "compute" ] );
            imageListToolbar.Images.Add( ( Icon )GraphicResourceManager.Current[ "energypricing" ] );
			imageListToolbar.Images.Add( ( Icon )GraphicResourceManager.Current[ "unitcarbonemission" ] );

            toolBarEnergyCost.ImageList = imageListToolbar;
            // Indexes 0 and 1 follow the add order of imageListToolbar above.
            toolBarButtonCalculate.ImageIndex = 0;
            toolBarButtonEnergyPricing.ImageIndex = 1;

			// The carbon-emission button stays visible only when the metadata supports unit carbon
			// emission factors.
			if( !EnergyCostsFormModel.EnergyCostMetaData.isSupported( DomainElementType.UnitCarbonEmissionFactors ) )
			{
				toolBarButtonUnitCarbonEmission.Visible = false;
			}

            statusBarPanelMessage.Icon = (Icon)GraphicResourceManager.Current[ "blankicon" ];
            statusBarPanelMessage.Text = string.Empty;
            statusBarPanelMessage.ToolTipText = string.Empty;

            base.InitializeVisually();
        }
		
		protected override void InitializeEvents()
		{
			treeViewControlEnergyCosts.TreeNodeSelectionChanged += new TreeNodeSelectionChangedEventHandler( treeViewControlEnergyCosts_TreeNodeSelectionChanged );
			comboBoxScenarios.SelectedIndexChanged += new EventHandler( comboBoxScenarios_SelectedIndexChanged );
			EnergyCostsFormEditorModel.FormatChanged += new FormatChangeHandler( EnergyCostsFormEditorModel_FormatChanged );
     
			base.InitializeEvents();			
		}

		/// <summary>
		/// Removing a freshly created delegate works because delegates compare equal when their
		/// target and method match.
		/// </summary>
		protected override void DisposeEvents()
		{
			treeViewControlEnergyCosts.TreeNodeSelectionChanged -= new TreeNodeSelectionChangedEventHandler( treeViewControlEnergyCosts_TreeNodeSelectionChanged );
			comboBoxScenarios.SelectedIndexChanged -= new EventHandler( comboBoxScenarios_SelectedIndexChanged );
			EnergyCostsFormEditorModel.FormatChanged -= new FormatChangeHandler( EnergyCostsFormEditorModel_FormatChanged );

			base.DisposeEvents();
		}

		#endregion Overridden Methods
        
		#region Private Methods & Properties 

		private EnergyCostsFormModel EnergyCostsFormModel
		{
			// Casts the base form model. The form must have been built with an
			// EnergyCostsFormModel, or every accessor below fails.
			get { return (EnergyCostsFormModel)FormModel; }
		}

		private EnergyCostsTreeEditorModel EnergyCostsTreeEditorModel
		{
			get { return EnergyCostsFormModel.EnergyCostsTreeEditorModel; }
		}

		private EnergyCostsFormEditorModel EnergyCostsFormEditorModel
		{
			get { return EnergyCostsFormModel.EnergyCostsFormEditorModel; }
		}
        
        #region event handlers
		
		private void treeViewControlEnergyCosts_TreeNodeSelectionChanged( object aobject, TreeNodeSelectionChangedEventArgs e )
		{		    
			// Stores the node so RefreshUserControlsWithSelectedScenario can later choose which
			// control to refresh.
			m_CurrentTreeNodeModel = e.Selection;

            // Hidden first; the switch below turns it back on only for node types that use it.
            energyCostsGraphableTabularUserControl.Visible = false;

            RefreshEnergyCostsTablesByTreeNodeModel( m_CurrentTreeNodeModel );
		}

		private void RefreshEnergyCostsTablesByTreeNodeModel( ITreeNodeModel treeNodeModel )
		{
			// Each listed case leaves exactly one of the three right-hand controls visible. A node
			// type with no case leaves visibility as it was, with the graphable control hidden by
			// the selection handler.
			switch( ( ( EnergyCostsTreeNodeModel )treeNodeModel ).EnergyCostsTreeNodeType )
			{
				case EnergyCostsTreeNodeType.PumpUsage:
					energyCostsScenarioTabularUserControl.Visible = false;
					energyCostsGraphableTabularUserControl.Visible = false;
					energyCostsUsageTabularUserControl.Visible = true;
					// The usage control loads the same scenario tabular model that the scenario
					// view uses.
					energyCostsUsageTabularUserControl.LoadUserControl( EnergyCostsFormModel.EnergyCostsScenarioTabularUserControlModel );
					break;
				case EnergyCostsTreeNodeType.TimeDetails:
				case EnergyCostsTreeNodeType.PumpsGroup:
				case EnergyCostsTreeNodeType.VspbsGroup:
					energyCostsScenarioTabularUserControl.Visible = false;
					energyCostsGraphableTabularUserControl.Visible = true;
					energyCostsUsageTabularUserControl.Visible = false;
					energyCostsGraphableTabularUserControl.ShowTimeDetailsResults();
					break;
				case EnergyCostsTreeNodeType.TurbinesGroup:
					energyCostsScenarioTabularUserControl.Visible = false;
					energyCostsGraphableTabularUserControl.Visible = true;
					energyCostsUsageTabularUserControl.Visible = false;
					energyCostsGraphableTabularUserControl.ShowTurbinesDetailsResults();
					break;
				case EnergyCostsTreeNodeType.Pump:
					energyCostsScenarioTabularUserControl.Visible = false;
					energyCostsGraphableTabularUserControl.Visible = true;
					energyCostsUsageTabularUserControl.Visible = false;
					// The node is cast to its concrete model to reach DomainElementId, which
					// selects the single pump. The Vspb, Turbine and PumpStation cases work the
					// same way.
					energyCostsGraphableTabularUserControl.ShowPumpTimeDetailsResults( ( ( EnergyCostsPumpTreeNodeModel )treeNodeModel ).DomainElementId );
					break;
				case EnergyCostsTreeNodeType.Vspb:
					energyCostsScenarioTabularUserControl.Visible = false;
					energyCostsGraphableTabularUserControl.Visible = true;
					energyCostsUsageTabularUserControl.Visible = false;
					energyCostsGraphableTabularUserControl.ShowVspbTimeDetailsResults( ( ( EnergyCostsVspbTreeNodeModel )treeNodeModel ).DomainElementId );
					break;
				case EnergyCostsTreeNodeType.Turbine:
					energyCostsScenarioTabularUserControl.Visible = false;
					energyCostsGraphableTabularUserControl.Visible = true;
					energyCostsUsageTabularUserControl.Visible = false;
					energyCostsGraphableTabularUserControl.ShowTurbineTimeDetailsResults( ( ( EnergyCostsTurbineTreeNodeModel )treeNodeModel ).DomainElementId );
					break;
				case EnergyCostsTreeNodeType.Scenario:
					energyCostsScenarioTabularUserControl.Visible = true;
					energyCostsGraphableTabularUserControl.Visible = false;
					energyCostsUsageTabularUserControl.Visible = false;
					// Fresh editor models, plus the current id set before loading, make the
					// scenario view bind the active scenario rather than cached data.
					EnergyCostsFormModel.EnergyCostsScenarioTabularUserControlModel.ResetEditorModels();
					EnergyCostsFormModel.EnergyCostsScenarioTabularUserControlModel.ScenarioId = m_ScenarioId;
					energyCostsScenarioTabularUserControl.LoadUserControl( EnergyCostsFormModel.EnergyCostsScenarioTabularUserControlModel );
					break;
				case EnergyCostsTreeNodeType.Storage:
					energyCostsScenarioTabularUserControl.Visible = false;
					energyCostsGraphableTabularUserControl.Visible = true;
					energyCostsUsageTabularUserControl.Visible = false;
					energyCostsGraphableTabularUserControl.ShowStorageResults();					
					break;
				case EnergyCostsTreeNodeType.PeakDemands:
					energyCostsScenarioTabularUserControl.Visible = false;
					energyCostsGraphableTabularUserControl.Visible = true;
					energyCostsUsageTabularUserControl.Visible = false;
					energyCostsGraphableTabularUserControl.ShowPeakDemandsResults();
					break;
				case EnergyCostsTreeNodeType.PumpStation:
					energyCostsScenarioTabularUserControl.Visible = false;
					energyCostsGraphableTabularUserControl.Visible = true;
					energyCostsUsageTabularUserControl.Visible = false;
					energyCostsGraphableTabularUserControl.ShowPumpStationTimeDetailsResults( ((EnergyCostsPumpStationTreeNodeModel)treeNodeModel).DomainElementId );
					break;
			}
        }

        private void buttonClose_Click( object sender, System.EventArgs e )
        {
			// Refreshes the active scenario in the form model, then saves the layout settings,
			// before the window closes.
			EnergyCostsFormModel.RefreshScenario( m_ScenarioId, 0 );
            SaveFormSettings();
            Close();
        }

		protected override void SyrofenForm_Closing( object sender, System.ComponentModel.CancelEventArgs e )
		{
			// Saves settings on every way of closing, including the title bar, not only through
			// buttonClose.
			SaveFormSettings();
			base.SyrofenForm_Closing( sender, e );
		}

        private void comboBoxScenarios_SelectedIndexChanged( object sender, System.EventArgs e )
        {            
            int trivialComboScenarioSel = comboBoxScenarios.SelectedIndex;
            // Maps the combo position to a scenario id. For example, selecting item 2 yields the
            // id stored at m_orderedScenarioIdsByScenarioIndex[2].
            int trivialComboScenarioSelIdx = ( int )m_orderedScenarioIdsByScenarioIndex[ trivialComboScenarioSel ];

            if ( m_ScenarioId == trivialComboScenarioSelIdx )
            {
                //no need to refresh if scenario has not changed.
                return;
            }
            else
            {
                m_ScenarioId = trivialComboScenarioSelIdx;
            }

            //reset all editor models embedded in the summary tab. These are passed to the results summary controls
            //which in turn bind to these editor models.. When the user navigates to the summary tab, then these including processing report values
            //need to be reset..
            energyCostsScenarioTabularUserControl.EnergyCostsScenarioTabularUserControlModel.ResetEditorModels();

            //make sure energy cost form model scenario is correctly initialized. Some cached data is scenario specific.            
			EnergyCostsFormModel.SetActiveScenarioId( m_ScenarioId );

			// The tree is rebuilt for the new id and labelled with the selected item's display
			// text.
			EnergyCostsTreeEditorModel.RefreshTreeWithSelectedScenario( m_ScenarioId, comboBoxScenarios.SelectedItem.ToString() );

            //connect decendant user controls with the appropriate data.. Without this line the EnergyCostsTreeEditorModel will be raw..            
            RefreshUserControlsWithSelectedScenario();

			EnergyCostsFormEditorModel.ScenarioId = m_ScenarioId;
            energyCostsScenarioTabularUserControl.ScenarioId = m_ScenarioId;

            treeViewControlEnergyCosts.Refresh();

			EnergyCostsFormEditorModel.ScenarioId = m_ScenarioId;

            statusBarPanelMessage.Icon = (Icon)GraphicResourceManager.Current[ "blankicon" ];
            statusBarPanelMessage.Text = string.Empty;

            // Re-renders bound controls for the new scenario. The scenario control is then
            // refreshed explicitly, whichever control is currently visible.
            RefreshBoundControls( null, null );
            energyCostsScenarioTabularUserControl.RefreshUserControl();

        }

		/// <summary>
		/// Re-derives m_ScenarioId from the combo selection, hands it to both tabular controls and
		/// to the form model's tree, then refreshes only the control that matters for the current
		/// node. A pump-usage or scenario node refreshes the scenario control. Any other node,
		/// including null before the first selection (since `is` is false for null), refreshes the
		/// graphable control.
		/// </summary>
		private void RefreshUserControlsWithSelectedScenario()
		{
			m_ScenarioId = ( int )m_orderedScenarioIdsByScenarioIndex[ comboBoxScenarios.SelectedIndex ];

			energyCostsGraphableTabularUserControl.ScenarioId = m_ScenarioId;
            EnergyCostsFormModel.RefreshTreeWithSelectedScenario( m_ScenarioId );
            energyCostsScenarioTabularUserControl.ScenarioId = m_ScenarioId;

			if( m_CurrentTreeNodeModel is EnergyCostsPumpUsageTreeNodeModel || m_CurrentTreeNodeModel is EnergyCostsScenarioTreeNodeModel )
			{
				energyCostsScenarioTabularUserControl.RefreshUserControl();
			}
			else
			{
				energyCostsGraphableTabularUserControl.RefreshUserControl();
			}
		}

		private void toolBarEnergyCost_ButtonClick( object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e )
		{						   
			// Dispatches on the Tag strings assigned in InitializeComponent. A button whose tag
			// matches no case does nothing.
			switch( ( string )e.Button.Tag )
			{
				case "Calculate":
					// CalculateEnergyCosts returns nothing, so the steps below run even when the
					// user declined the confirmation prompt.
					CalculateEnergyCosts();
					EnergyCostsFormModel.EnergyCostsScenarioTabularUserControlModel.ResetResultsSummaryEditorModel();
					RefreshUserControlsWithSelectedScenario();
					// After a calculation the scenario summary view is forced visible, whatever
					// tree node is selected.
					energyCostsScenarioTabularUserControl.Visible = true;
					energyCostsGraphableTabularUserControl.Visible = false;
					energyCostsUsageTabularUserControl.Visible = false;
					// The control is reloaded with reset editor models and the current id, so its
					// summary reflects the new run.
					EnergyCostsFormModel.EnergyCostsScenarioTabularUserControlModel.ResetEditorModels();
					EnergyCostsFormModel.EnergyCostsScenarioTabularUserControlModel.ScenarioId = m_ScenarioId;
					energyCostsScenarioTabularUserControl.LoadUserControl( EnergyCostsFormModel.EnergyCostsScenarioTabularUserControlModel );
					EnergyCostsFormEditorModel.BeginEdit();
					EnergyCostsFormEditorModel.EndEdit();
					RefreshBoundControls( null, EventArgs.Empty );
					break;
				case "EnergyPricing":
					// The dialog receives the active scenario id. The right panel is rebuilt after
					// it closes, so pricing edits show without a new tree selection.
					EnergyPricingEditorForm energyPricingEditorForm = new EnergyPricingEditorForm( EnergyCostsFormModel.EnergyPricingFormModel, m_ScenarioId );
					
					FormLibrary.ShowDialog( energyPricingEditorForm, this, true );
                    
                    RefreshEnergyCostsTablesByTreeNodeModel( treeViewControlEnergyCosts.TreeModel.SelectedNodeModel );
					break;
				case "UnitCarbonEmission":
					UnitCarbonEmissionsEditorForm carbonEmissionForm = new UnitCarbonEmissionsEditorForm( EnergyCostsFormModel.UnitCarbonEmissionsEditorFormModel );
					// Modal dialog. Unlike the pricing case, nothing is refreshed after it closes.
					FormLibrary.ShowDialog( carbonEmissionForm, this, true );
					break;
			}
		}

        /// <summary>
        /// Runs the cost engine for the combo's scenario. When the pre-run validation returns true,
        /// it supplies a message key and the run goes ahead only if the user answers Yes. The
        /// result is then shown in the status bar: an error with the notifications dialog, an
        /// information hint when notifications exist, or a cleared panel. The tree is refreshed in
        /// all three cases, but not when the user declined.
        /// </summary>
        private void CalculateEnergyCosts()
        {
            string errorMessageKey = string.Empty;

            int comboScenarioSel = comboBoxScenarios.SelectedIndex;
            this.m_ScenarioId = (int)m_orderedScenarioIdsByScenarioIndex[comboScenarioSel];

			if( EnergyCostsFormModel.ValidatePreRunEnergyCostEngine( m_ScenarioId, out errorMessageKey ) )
			{
                // The key comes from the validation call, and the dialog title comes from the
                // application description label.
                DialogResult dlgResult = MessageBoxLibrary.ConfirmYesNo( this, TextManager.Current[ errorMessageKey ], EnergyCostsFormModel.ApplicationDescription.Label );				

				if( dlgResult != DialogResult.Yes ) {return;}
			}


			if( !EnergyCostsFormModel.RunEnergyCostEngine( m_ScenarioId ) )
            {
                statusBarPanelMessage.Icon = ( Icon )GraphicResourceManager.Current[ "error" ];
                statusBarPanelMessage.Text = TextManager.Current[ "H.I.Forms.EnergyCalcFailed" ];                

                // On failure the notification details open at once, without waiting for a
                // status-bar click.
                ShowUserNotifications();
            }
            else if ( EnergyCostsFormModel.UserNotifications != null )
            {
                statusBarPanelMessage.Icon = ( Icon )GraphicResourceManager.Current[ "information" ];
                // Success with notifications only sets the hint. statusBarMessages_PanelClick
                // opens the details when the user clicks the panel.
                statusBarPanelMessage.Text = TextManager.Current[ "H.I.Forms.UserNotificationsAreAvailable" ];
                
            }
            else
            {
                statusBarPanelMessage.Icon = (Icon)GraphicResourceManager.Current[ "blankicon" ];
                statusBarPanelMessage.Text = string.Empty;                                
            }

            EnergyCostsTreeEditorModel.RefreshTreeWithSelectedScenario( m_ScenarioId, (string)comboBoxScenarios.SelectedItem );
        }

		private void EnergyCostsForm_Load( object sender, System.EventArgs e )
		{			
			// Restores settings written by SaveFormSettings in the close paths.
			LoadFormSettings();
		}

        private void EnergyCostsFormEditorModel_FormatChanged( object aobject, FormatChangeEventArgs afea )
        {
            // A format change from the editor model re-renders all bound controls with the new
            // format.
            RefreshBoundControls( aobject, afea );            
        }

        private void statusBarMessages_PanelClick( object sender, StatusBarPanelClickEventArgs e )
        {
            // Only a left click opens the dialog, and only when notifications exist. Any other
            // click is ignored.
            if ( e.Button == MouseButtons.Left && EnergyCostsFormModel.UserNotifications != null )
            {
                ShowUserNotifications();
            }
        }

        private void ShowUserNotifications()
        {
            // A new detail form model is requested from the form model each time the dialog opens.
            UserNotificationDetailEditorForm editorForm = new UserNotificationDetailEditorForm( EnergyCostsFormModel.NewUserNotificationDetailEditorFormModel() );
            FormLibrary.ShowDialog( editorForm, this, true ); 
        }

    	#endregion

		#endregion Private Methods & Properties 

		#region Windows Form Designer generated code
        /// <summary>
        /// Builds the controls and applies layout from the form's resources. It also sets the
        /// toolbar Tag strings that toolBarEnergyCost_ButtonClick switches on, and wires Load, the
        /// close button, the toolbar, the status-bar click and tree selection.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnergyCostsForm));
            this.treeViewControlEnergyCosts = new Syrofen.Framework.Windows.Forms.Components.TreeViewControl();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.comboBoxScenarios = new System.Windows.Forms.ComboBox();
            this.labelScenario = new System.Windows.Forms.Label();
			this.toolTipManager = new System.Windows.Forms.ToolTip(this.components);
            this.panelRight = new System.Windows.Forms.Panel();
			this.energyCostsScenarioTabularUserControl = new Syrofen.Water.Forms.UserControls.EnergyCosts.EnergyCostsScenarioTabularUserControl();
			this.energyCostsUsageTabularUserControl = new Syrofen.Water.Forms.UserControls.EnergyCosts.EnergyCostsUsageTabularUserControl();
			this.energyCostsGraphableTabularUserControl = new Syrofen.Water.Forms.UserControls.EnergyCosts.EnergyCostsGraphableTabularUserControl();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelToolbar = new System.Windows.Forms.Panel();
            this.toolBarEnergyCost = new System.Windows.Forms.ToolBar();
            this.toolBarButtonCalculate = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonEnergyPricing = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonUnitCarbonEmission = new System.Windows.Forms.ToolBarButton();
            this.panelMain = new System.Windows.Forms.Panel();
            this.splitterVertical = new System.Windows.Forms.Splitter();
            this.statusBarMessages = new System.Windows.Forms.StatusBar();
            this.statusBarPanelMessage = new System.Windows.Forms.StatusBarPanel();
            this.panelRight.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panelToolbar.SuspendLayout();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelMessage)).BeginInit();
            this.SuspendLayout();
            // 
            // treeViewControlEnergyCosts
            // 
            resources.ApplyResources(this.treeViewControlEnergyCosts, "treeViewControlEnergyCosts");
            this.treeViewControlEnergyCosts.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewControlEnergyCosts.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
            this.treeViewControlEnergyCosts.EditAfterAdd = true;
            this.treeViewControlEnergyCosts.Name = "treeViewControlEnergyCosts";
            this.treeViewControlEnergyCosts.ReflectChildOrder = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.treeViewControlEnergyCosts, ((bool)(resources.GetObject("treeViewControlEnergyCosts.ShowHelp"))));
            this.treeViewControlEnergyCosts.TreeModel = null;
            this.treeViewControlEnergyCosts.TreeViewImageList = null;
            this.treeViewControlEnergyCosts.TreeNodeSelectionChanged += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.treeViewControlEnergyCosts_TreeNodeSelectionChanged);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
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
            // comboBoxScenarios
            // 
            resources.ApplyResources(this.comboBoxScenarios, "comboBoxScenarios");
            this.comboBoxScenarios.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxScenarios.Name = "comboBoxScenarios";
            this.helpProviderSyrofenForm.SetShowHelp(this.comboBoxScenarios, ((bool)(resources.GetObject("comboBoxScenarios.ShowHelp"))));
            // 
            // labelScenario
            // 
            resources.ApplyResources(this.labelScenario, "labelScenario");
            this.labelScenario.Name = "labelScenario";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelScenario, ((bool)(resources.GetObject("labelScenario.ShowHelp"))));
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.energyCostsScenarioTabularUserControl);
            this.panelRight.Controls.Add(this.energyCostsUsageTabularUserControl);
            this.panelRight.Controls.Add(this.energyCostsGraphableTabularUserControl);
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Name = "panelRight";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelRight, ((bool)(resources.GetObject("panelRight.ShowHelp"))));
            // 
            // energyCostsScenarioTabularUserControl
            // 
            resources.ApplyResources(this.energyCostsScenarioTabularUserControl, "energyCostsScenarioTabularUserControl");
            this.energyCostsScenarioTabularUserControl.SyrofenContainerControlModel = null;
            this.energyCostsScenarioTabularUserControl.Name = "energyCostsScenarioTabularUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.energyCostsScenarioTabularUserControl, ((bool)(resources.GetObject("energyCostsScenarioTabularUserControl.ShowHelp"))));
            // 
            // energyCostsUsageTabularUserControl
            // 
            resources.ApplyResources(this.energyCostsUsageTabularUserControl, "energyCostsUsageTabularUserControl");
            this.energyCostsUsageTabularUserControl.SyrofenContainerControlModel = null;
            this.energyCostsUsageTabularUserControl.Name = "energyCostsUsageTabularUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.energyCostsUsageTabularUserControl, ((bool)(resources.GetObject("energyCostsUsageTabularUserControl.ShowHelp"))));
            // 
            // energyCostsGraphableTabularUserControl
            // 
            resources.ApplyResources(this.energyCostsGraphableTabularUserControl, "energyCostsGraphableTabularUserControl");
            this.energyCostsGraphableTabularUserControl.SyrofenContainerControlModel = null;
            this.energyCostsGraphableTabularUserControl.Name = "energyCostsGraphableTabularUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.energyCostsGraphableTabularUserControl, ((bool)(resources.GetObject("energyCostsGraphableTabularUserControl.ShowHelp"))));
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.comboBoxScenarios);
            this.panelLeft.Controls.Add(this.treeViewControlEnergyCosts);
            this.panelLeft.Controls.Add(this.labelScenario);
            this.panelLeft.Controls.Add(this.panelToolbar);
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Name = "panelLeft";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelLeft, ((bool)(resources.GetObject("panelLeft.ShowHelp"))));
            // 
            // panelToolbar
            // 
            this.panelToolbar.Controls.Add(this.toolBarEnergyCost);
            resources.ApplyResources(this.panelToolbar, "panelToolbar");
            this.panelToolbar.Name = "panelToolbar";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelToolbar, ((bool)(resources.GetObject("panelToolbar.ShowHelp"))));
            // 
            // toolBarEnergyCost
            // 
            resources.ApplyResources(this.toolBarEnergyCost, "toolBarEnergyCost");
            this.toolBarEnergyCost.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonCalculate,
            this.toolBarButtonEnergyPricing,
            this.toolBarButtonUnitCarbonEmission});
            this.toolBarEnergyCost.Divider = false;
            this.toolBarEnergyCost.Name = "toolBarEnergyCost";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarEnergyCost, ((bool)(resources.GetObject("toolBarEnergyCost.ShowHelp"))));
            this.toolBarEnergyCost.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarEnergyCost_ButtonClick);
            // 
            // toolBarButtonCalculate
            // 
            this.toolBarButtonCalculate.Name = "toolBarButtonCalculate";
            this.toolBarButtonCalculate.Tag = "Calculate";
            // 
            // toolBarButtonEnergyPricing
            // 
            this.toolBarButtonEnergyPricing.Name = "toolBarButtonEnergyPricing";
            this.toolBarButtonEnergyPricing.Tag = "EnergyPricing";
            // 
            // toolBarButtonUnitCarbonEmission
            // 
            resources.ApplyResources(this.toolBarButtonUnitCarbonEmission, "toolBarButtonUnitCarbonEmission");
            this.toolBarButtonUnitCarbonEmission.Name = "toolBarButtonUnitCarbonEmission";
            this.toolBarButtonUnitCarbonEmission.Tag = "UnitCarbonEmission";
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.panelRight);
            this.panelMain.Controls.Add(this.splitterVertical);
            this.panelMain.Controls.Add(this.panelLeft);
            this.panelMain.Name = "panelMain";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelMain, ((bool)(resources.GetObject("panelMain.ShowHelp"))));
            // 
            // splitterVertical
            // 
            resources.ApplyResources(this.splitterVertical, "splitterVertical");
            this.splitterVertical.Name = "splitterVertical";
            this.helpProviderSyrofenForm.SetShowHelp(this.splitterVertical, ((bool)(resources.GetObject("splitterVertical.ShowHelp"))));
            this.splitterVertical.TabStop = false;
            // 
            // statusBarMessages
            // 
            resources.ApplyResources(this.statusBarMessages, "statusBarMessages");
            this.statusBarMessages.Name = "statusBarMessages";
            this.statusBarMessages.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelMessage});
            this.helpProviderSyrofenForm.SetShowHelp(this.statusBarMessages, ((bool)(resources.GetObject("statusBarMessages.ShowHelp"))));
            this.statusBarMessages.ShowPanels = true;
            this.statusBarMessages.PanelClick += new System.Windows.Forms.StatusBarPanelClickEventHandler(this.statusBarMessages_PanelClick);
            // 
            // statusBarPanelMessage
            // 
            this.statusBarPanelMessage.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
            resources.ApplyResources(this.statusBarPanelMessage, "statusBarPanelMessage");
            // 
            // EnergyCostsForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.statusBarMessages);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonClose);
            this.MinimizeBox = false;
            this.Name = "EnergyCostsForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.EnergyCostsForm_Load);
            this.panelRight.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.panelToolbar.ResumeLayout(false);
            this.panelToolbar.PerformLayout();
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelMessage)).EndInit();
            this.ResumeLayout(false);

        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container also owns toolTipManager, which was created with this.components, so
			// disposing the container releases it.
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion
	}
}
