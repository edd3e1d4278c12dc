using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Framework.Windows.Forms.RadControls.Support;
using Telerik.WinControls.UI;
using Syrofen.Drawing.Control;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.ProjectWiseFacade;
using Telerik.WinControls;
using Syrofen.Water.Forms.UserControls.SCADA.UI;
using Syrofen.Water.Forms.EditorModel.SCADA;
using Syrofen.Water.Forms.EditorModel.SCADA.UI;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;


namespace Syrofen.Water.Forms.Forms.SCADA
{
	/// <summary>
	/// 	<para>
	///         Represents the main SCADA Connect Simulator form.
	/// 	</para>
	/// </summary>
	public class SCADAWaterSimulatorForm : SyrofenModelessForm
	{
        #region Private Members

        // Fields

        private IContainer components = null;

		private RibbonBuilder m_ribbonBuilder = null;

		private System.Windows.Forms.ImageList m_scadaComputeImageList = null;

		private const string TAB_HOME = "tabHome";
		private const string TAB_EMERGENCY_RESPONSE = "tabEmergencyResponse";
		private const string TAB_CONFIGURE = "tabConfigure";

		private const string RIBBON_GROUP_HOME_SCADA_SIMULATION = "ribbonGroupHomeSCADASimulation";
		private const string RIBBON_GROUP_HOME_EMERGENCY_RESPONSE = "ribbonGroupHomeEmergencyResponse";

		private const string RIBBON_GROUP_ER_EMERGENCY_RESPONSE = "ribbonGroupEREmergencyResponse";

		private const string RIBBON_GROUP_CONFIGURE_CONFIGURATION = "ribbonGroupConfigureConfiguration";
        private const string RIBBON_GROUP_CONFIGURE_SCADA = "ribbonGroupConfigureSCADA";
        private const string RIBBON_GROUP_CONFIGURE_UNNAMED = "ribbonGroupConfigureUnamed";

		private const string BUTTON_GROUP_HOME_SCADA_SIMULATION_ONE = "buttonGroupHomeSCADASimulationOne";
		private const string BUTTON_GROUP_HOME_SCADA_SIMULATION_TWO = "buttonGroupHomeSCADASimulationTwo";
		private const string BUTTON_GROUP_HOME_EMERGENCY_RESPONSE_MEDIUM_ONE = "buttonGroupHomeEmergencyResponseMediumOne";
		private const string BUTTON_GROUP_HOME_EMERGENCY_RESPONSE_MEDIUM_TWO = "buttonGroupHomeEmergencyResponseMediumTwo";
		private const string BUTTON_GROUP_HOME_EMERGENCY_RESPONSE_SMALL_ONE = "buttonGroupHomeEmergencyResponseSmallOne";
		private const string BUTTON_GROUP_HOME_SCADA = "buttonGroupHomeSCADA";
        private const string BUTTON_GROUP_HOME_UNAMED = "buttonGroupUnnamedHome";

		private const string BUTTON_GROUP_ER_EMERGENCY_RESPONSE_MEDIUM_ONE = "buttonGroupEREmergencyResponseMediumOne";
		private const string BUTTON_GROUP_ER_EMERGENCY_RESPONSE_MEDIUM_TWO = "buttonGroupEREmergencyResponseMediumTwo";
		private const string BUTTON_GROUP_ER_EMERGENCY_RESPONSE_MEDIUM_THREE = "buttonGroupEREmergencyResponseMediumThree";
		private const string BUTTON_GROUP_ER_EMERGENCY_RESPONSE_SMALL_ONE = "buttonGroupEREmergencyResponseSmallOne";
		private const string BUTTON_GROUP_ER_EMERGENCY_RESPONSE_SMALL_TWO = "buttonGroupEREmergencyResponseSmallTwo";

		private const string BUTTON_GROUP_CONFIGURE_CONFIGURATION = "buttonGroupConfigureConfiguration";
        private const string BUTTON_GROUP_CONFIGURE_SCADA = "buttonGroupConfigureSCADA";
        private const string BUTTON_GROUP_CONFIGURE_UNAMED = "buttonGroupUnnamedConfigure";
        private const string BUTTON_ALERTS = "buttonAlerts";
        private const string BUTTON_DELETE_ONE = "buttonDeleteOne";
        private const string BUTTON_DELETE_TWO = "buttonDeleteTwo";
        private const string BUTTON_EDIT_ONE = "buttonEditOne";
        private const string BUTTON_EDIT_TWO = "buttonEditTwo";
        private const string BUTTON_EXPAND_COLLAPSE_ONE = "buttonExpandCollapse";
        private const string BUTTON_EXPAND_COLLAPSE_TWO = "buttonExpandCollapseTwo";
        private const string BUTTON_GRAPHS = "buttonGraphs";
        private const string BUTTON_HELP = "buttonHelp";
        private const string BUTTON_HIGHLIGHT_ONE = "buttonHighlightOne";
        private const string BUTTON_HIGHLIGHT_TWO = "buttonHighlightTwo";
        private const string BUTTON_IMPORT_INITIAL_SETTINGS = "buttonImportInitialSettings";
        private const string BUTTON_IMPORT_HISTORICAL_OVERRIDES = "buttonImportHistoricalOverrides";
        private const string BUTTON_ISOLATE_BREAK_ONE = "buttonIsolateBreakOne";
        private const string BUTTON_ISOLATE_BREAK_TWO = "buttonIsolateBreakTwo";
        private const string BUTTON_NAMED_VIEWS = "buttonNamedViews";
        private const string BUTTON_NEW = "buttonNew";
        private const string BUTTON_NEW_FIRE_RESPONSE = "buttonNewFireResponse";
        private const string BUTTON_NEW_PIPE_BREAK_RESPONSE = "buttonNewPipeBreakResponse";
        private const string BUTTON_NEW_POWER_OUTAGE_RESPONSE = "buttonNewPowerOutageResponse";
        private const string BUTTON_NEW_SHUTDOWN = "buttonNewShutdown";
        private const string BUTTON_RESULTS_PUBLISHING = "buttonResultsPublishing";
        private const string BUTTON_SCADA_CONNECT = "buttonSCADAConnect";
        private const string BUTTON_SCADA_ELEMENTS = "buttonSCADAElements";
        private const string BUTTON_SCADA_SIGNALS = "buttonSCADASignals";
        private const string BUTTON_SEARCH_ONE = "buttonSearchOne";
        private const string BUTTON_SEARCH_TWO = "buttonSearchTwo";
        private const string BUTTON_TIME_BROWSER = "buttonTimeBrowser";
        private const string BUTTON_USER_NOTIFICATIONS = "buttonUserNotifications";
        private const string BUTTON_VIEW_LOG = "buttonViewLog";
        private const string BUTTON_ZOOM_TO_ONE = "buttonZoomToOne";
        private const string BUTTON_ZOOM_TO_TWO = "buttonZoomToTwo";

        private const string MENU_ITEM_NEW_PIPE_BREAK = "menunItemNewPipeBreak";
        private const string MENU_ITEM_NEW_POWER_OUTAGE = "menuItemNewPowerOutage";
        private const string MENU_ITEM_NEW_FIRE = "menuItemNewFire";
        private const string MENU_ITEM_NEW_SHUTDOWN = "menuItemNewShutdown";

        private const string MENU_ITEM_EXPAND_ALL = "menuItemExpandAll";
        private const string MENU_ITEM_COLLAPSE_ALL = "menuItemCollapseAll";
        private const string MENU_ITEM_EXPAND_ALL_TWO = "menuItemExpandAllTwo";
        private const string MENU_ITEM_COLLAPSE_ALL_TWO = "menuItemCollapseAllTwo";

        // Constructors

		/// <summary>
		/// </summary>
		public SCADAWaterSimulatorForm(Syrofen.Framework.Application.SyrofenFormModel formModel)
			: base(formModel)
		{
			InitializeComponent();

			SCADASimulatorFormModel.OwnerFormDelegate = this.GetOwnerForm;

			Cursor = Cursors.WaitCursor;
			Cursor.Current = Cursors.WaitCursor;

			SCADASimulatorFormModel.LoadQuickAddDefaults();
            SCADASimulatorFormModel.ResetQuickAdd();

			DrawingSelectionLockContext = null;
		}

	    #endregion

		#region Syrofen.Framework.Windows.Forms.Forms.FormBase Methods

		protected override void HandleApplicationLock(object newsender, Syrofen.Framework.Application.ApplicationLockEventArgs e)
		{
            switch (e.ApplicationLockType)
            {
                case Syrofen.Framework.Application.ApplicationLockType.DrawingSelection:
                    if (Visible)
                    {
                        // hack
                        if(e.OriginalSender is PipeBreakCollectionTableModel && !SCADASimulatorFormModel.TreeViewControlModel.SCADAConnectSimulatorTreeModel.IsEditing)
                        {
                            // Yes, I have no idea why this would be necessary.
                            // it came into play when I turned a TableMvpModel into a
                            // CollectionEditorModel.
                            treeViewControlSCADA.Commit();
                        }
                        DrawingSelectionLockContext = e.OriginalSender;
                        Visible = false;
                    }
                    break;
                case Syrofen.Framework.Application.ApplicationLockType.DrawingTransaction:
                    Visible = false;
                    break;

                case Syrofen.Framework.Application.ApplicationLockType.DataModification:
                case Syrofen.Framework.Application.ApplicationLockType.ModalDialog:
                case Syrofen.Framework.Application.ApplicationLockType.CannotInteractWithUI:
                    if (ApplicationLockContext != null)
                        return;
                    ApplicationLockContext = e.OriginalSender;
                    Enabled = false;
                    break;
            }
        }

        protected override void HandleApplicationUnlock(object newsender, Syrofen.Framework.Application.ApplicationLockEventArgs e)
        {
            switch (e.ApplicationLockType)
            {
                case Syrofen.Framework.Application.ApplicationLockType.DrawingSelection:
                    if (DrawingSelectionLockContext == e.OriginalSender)
                    {
                        DrawingSelectionLockContext = null;
                        Visible = true;
                    }
                    HandleUnlockDrawingSelection();
                    break;
                case Syrofen.Framework.Application.ApplicationLockType.DrawingTransaction:
                    Visible = true;
                    break;

                case Syrofen.Framework.Application.ApplicationLockType.DataModification:
                case Syrofen.Framework.Application.ApplicationLockType.ModalDialog:
                case Syrofen.Framework.Application.ApplicationLockType.CannotInteractWithUI:
                    if (ApplicationLockContext != e.OriginalSender)
                        return;
                    ApplicationLockContext = null;
                    Enabled = true;
                    break;
            }
        }

		private void HandleUnlockDrawingSelection()
		{
			if (SCADASimulatorFormModel.CurrentlyExecutingQuickAddType == QuickAddType.None)
			{
				return;
			}

			switch (SCADASimulatorFormModel.CurrentlyExecutingQuickAddType)
            {
                case QuickAddType.Fire:
					if (SCADASimulatorFormModel.QuickAddFireSelectionStatus.WasSelectionMade)
						ShowQuickAddGenericCollectionDefaultsForm_Fire();
                    break;

                case QuickAddType.PipeBreak:
                    if (SCADASimulatorFormModel.QuickAddPipeBreakSelectionStatus.WasSelectionMade)
						ShowQuickAddGenericCollectionDefaultsForm_PipeBreak();
                    break;

                case QuickAddType.Shutdown:
					if (SCADASimulatorFormModel.QuickAddShutdownSelectionStatus.WasSelectionMade)
						ShowQuickAddGenericCollectionDefaultsForm_Shutdown();
                    break;

                case QuickAddType.Outage:
					if (SCADASimulatorFormModel.QuickAddOutageSelectionStatus.WasSelectionMade)
                        ShowQuickAddGenericCollectionDefaultsForm_Outage();
                    break;

                default:
                    throw new InvalidOperationException("not yet handled");
            }

			SCADASimulatorFormModel.ResetQuickAdd();
		}

		protected override void InitializeBindings()
		{
			InitializeSCADAConnectClassicEntryPoint();
			BindBaselineScenario();
            
            if(treeViewControlSCADA.SyrofenContainerControlModel == null)
			{
				treeViewControlSCADA.LoadUserControl(SCADASimulatorFormModel.TreeViewControlModel);
			}

			AfterScenarioChanged();
		}

		protected override void InitializeEvents()
		{
            SCADASimulatorFormModel.SCADAConnectSimulatorEditorModel.ItemsChanged += SCADAConnectSimulatorEditorModel_ItemsChanged;

			SCADASimulatorFormModel.ProjectEventChannel.ProjectOpened += ProjectEventChannel_ProjectOpened;
			SCADASimulatorFormModel.ProjectEventChannel.ProjectChanged += ProjectEventChannel_ProjectChanged;
			SCADASimulatorFormModel.ProjectEventChannel.ProjectClosing += ProjectEventChannel_ProjectClosing;
			SCADASimulatorFormModel.ProjectEventChannel.ProjectClosed += ProjectEventChannel_ProjectClosed;
			SCADASimulatorFormModel.ScenarioEventChannel.AfterScenarioChanged += ScenarioEventChannel_AfterScenarioChanged;

			SCADASimulatorFormModel.ModelingElementEventChannel.ElementsChanged += this.ModelingElementEventChannel_ElementsChanged;

			fieldDefinitionControlBaselineScenario.ExtraEditButton.Click += ExtraEditButton_Click;
			fieldDefinitionControlBaselineScenario.ExtraEditButton.EnabledChanged += fieldDefinitionControlBaselineScenario_ExtraEditButton_EnabledChanged;

			radRibbonBarSCADA.SizeChanged += radRibbonBarSCADA_SizeChanged;

			treeViewControlSCADA.TreeNodeSelectionChanged += treeViewControlSCADA_TreeNodeSelectionChanged;
		}

		protected override void DisposeEvents()
		{

            SCADASimulatorFormModel.SCADAConnectSimulatorEditorModel.ItemsChanged -= SCADAConnectSimulatorEditorModel_ItemsChanged;

			SCADASimulatorFormModel.ProjectEventChannel.ProjectOpened -= ProjectEventChannel_ProjectOpened;
			SCADASimulatorFormModel.ProjectEventChannel.ProjectChanged -= ProjectEventChannel_ProjectChanged;
			SCADASimulatorFormModel.ProjectEventChannel.ProjectClosing -= ProjectEventChannel_ProjectClosing;
			SCADASimulatorFormModel.ProjectEventChannel.ProjectClosed -= ProjectEventChannel_ProjectClosed;
			SCADASimulatorFormModel.ScenarioEventChannel.AfterScenarioChanged -= ScenarioEventChannel_AfterScenarioChanged;

			SCADASimulatorFormModel.ModelingElementEventChannel.ElementsChanged -= this.ModelingElementEventChannel_ElementsChanged;

			fieldDefinitionControlBaselineScenario.ExtraEditButton.Click -= ExtraEditButton_Click;
			fieldDefinitionControlBaselineScenario.ExtraEditButton.EnabledChanged -= fieldDefinitionControlBaselineScenario_ExtraEditButton_EnabledChanged;

			radRibbonBarSCADA.SizeChanged -= radRibbonBarSCADA_SizeChanged;

			treeViewControlSCADA.TreeNodeSelectionChanged -= treeViewControlSCADA_TreeNodeSelectionChanged;
		}

		protected override void InitializeText()
		{
			Text = TextManager.Current[Name];

			richTextBoxWelcome.Text = TextManager.Current["SCADASimWelcome"];
		}

		protected override void InitializeVisually()
		{
			Icon = (Icon)GraphicResourceManager.Current["controlroom"];

			// DO NOT CHANGE THE FOLLOWING ORDER
			InitializeRibbon();

            InitializeScenarioFieldDefinitionControl();

            InitializeHelpButton();

			TurnOnHighlight();
		}

		#endregion

		#region Bound Controls Code

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			if (fieldDefinitionControlBaselineScenario.FieldDefinition != null)
			{
				fieldDefinitionControlBaselineScenario.RefreshControls();
			}

			propertyGridControl.ElementEditorModel = ((this.SCADASimulatorFormModel.GetSCADAConnectSimulatorProperties(propertyGridControl.ElementEditorModel as Syrofen.Framework.Adapting.IPropertyGridEditorModel, this.GetOwnerForm)));
		}

		private System.Windows.Forms.Form GetOwnerForm()
		{
			return this;
		}

		#endregion

		#region EventHandlers

		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			LoadFormSettings();

			base.SyrofenForm_Load(sender, e);

			ToggleRibbonSimulatorScenarioDependentButtonStatus();
			treeViewControlSCADA.TriggerTreeNodeSelectionChanged();
		}

		private void SCADAWaterSimulatorForm_Shown(object sender, EventArgs e)
		{
			Cursor = Cursors.Default;
			Cursor.Current = Cursors.Default;
		}

		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			CommitSCADASimulator();

			SaveFormSettings();

			base.SyrofenForm_Closing(sender, e);
		}

		protected override void SyrofenForm_Closed(object sender, EventArgs e)
		{
			FormModel.End();

			base.SyrofenForm_Closed(sender, e);
		}

		private void SCADAWaterSimulatorForm_Activated(object sender, EventArgs e)
		{
            if (this.Enabled && !SCADASimulatorFormModel.TreeViewControlModel.SCADAConnectSimulatorTreeModel.IsEditing &&
                !Syrofen.Framework.Windows.Forms.Support.AnimationFormManager.Current.IsAnimating &&
				!SCADASimulatorFormModel.TreeViewControlModel.SCADAConnectSimulatorTreeModel.IsAddingFireOrBreak &&
				!SCADASimulatorFormModel.TreeViewControlModel.SCADAConnectSimulatorTreeModel.IsAddingDemandAdjustment)
			{
				RefreshBoundControls(this, EventArgs.Empty);
                UpdateWelcomeState();
			}
		}

		private void SCADAWaterSimulatorForm_Deactivate(object sender, EventArgs e)
		{
            if (this.Enabled && !SCADASimulatorFormModel.TreeViewControlModel.SCADAConnectSimulatorTreeModel.IsEditing &&
                !Syrofen.Framework.Windows.Forms.Support.AnimationFormManager.Current.IsAnimating &&
                !SCADASimulatorFormModel.TreeViewControlModel.SCADAConnectSimulatorTreeModel.IsAddingFireOrBreak &&
				!SCADASimulatorFormModel.TreeViewControlModel.SCADAConnectSimulatorTreeModel.IsAddingDemandAdjustment)
			{
				treeViewControlSCADA.Commit();
			}
		}

        private void SCADAConnectSimulatorEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
			
			if (e.ItemChangeType != ItemChangeType.ItemsAdded)
			{
				AfterScenarioChanged();
			}
        }

		private void ScenarioEventChannel_AfterScenarioChanged(object sender, AfterScenarioChangedEventArgs e)
		{
			switch (e.ScenarioChangeType)
			{
				case ScenarioChangeType.Added:
				case ScenarioChangeType.CreateStaged:
				case ScenarioChangeType.Renamed:
				case ScenarioChangeType.SetCurrent:
				case ScenarioChangeType.AlternativesChanged:
				case ScenarioChangeType.Undo:

					RefreshBoundControls(this, EventArgs.Empty);
					RefreshHighlight();
					UpdateWelcomeState();

					break;
			}
			AfterScenarioChanged();
		}

		private void ProjectEventChannel_ProjectOpened(object aobject, Syrofen.Framework.Application.ProjectEventArgs apea)
		{
			InitializeBindings();
			LockDownForm(true);
			RefreshHighlight();
		}

		private void ProjectEventChannel_ProjectChanged(object aobject, Syrofen.Framework.Application.ProjectEventArgs apea)
        {
			if (apea.Project == null || (apea.Project != null && !apea.Project.IsOpen))
			{
				propertyGridControl.ElementEditorModel = null;
				UnhookFieldDefinitionControlBaselineScenarioHandlerAndSetToNull();
				LockDownForm(false);
			}
			else
			{
				propertyGridControl.ElementEditorModel = null;
				SCADASimulatorFormModel.SCADAConnectSimulatorEditorModel.HandleProjectChanged(apea);
				InitializeBindings();
				LockDownForm(true);
				RefreshHighlight();
			}

			UpdateWelcomeState(apea.Project != null && apea.Project.IsOpen);
		}

		private void ProjectEventChannel_ProjectClosing(object aobject, Syrofen.Framework.Application.ProjectEventArgs apea)
		{
			if (apea.Project != null && apea.Project.IsOpen)
			{
				CommitSCADASimulator();
			}

			propertyGridControl.ElementEditorModel = null;
			UnhookFieldDefinitionControlBaselineScenarioHandlerAndSetToNull();
		}

		private void ProjectEventChannel_ProjectClosed(object aobject, Syrofen.Framework.Application.ProjectEventArgs apea)
		{
			LockDownForm(false);
		}

		private void ModelingElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
		{
            RefreshBoundControls(this, EventArgs.Empty);
            UpdateWelcomeState();

            if (SCADAPropertyGridEditorModel != null && e.ElementChangeType == ElementChangeType.ElementsModified && e.AttributeIds != null)
                RefreshHighlight();
            
            ToggleRibbonSimulatorScenarioDependentButtonStatus();
			UpdateScenarioFieldDefinitionControlExtraEditButtonImage();
		}

        void treeViewControlSCADA_TreeNodeSelectionChanged(object aobject, TreeNodeSelectionChangedEventArgs e)
        {
            if (!RibbonInitialized)
                return;

            if (e.Selection is SCADAConnectSimulatorTreeNodeModelBase)
            {
                SCADAConnectSimulatorTreeNodeModelBase node = (SCADAConnectSimulatorTreeNodeModelBase)e.Selection;
                SCADAConnectNodeType type = node.SCADAConnectNodeType;
                ((RadElement)RibbonBuilder.GetButton(BUTTON_ZOOM_TO_ONE)).Enabled = ((RadElement)RibbonBuilder.GetButton(BUTTON_ZOOM_TO_TWO)).Enabled = CanZoomTo(type);
                ((RadElement)RibbonBuilder.GetButton(BUTTON_ISOLATE_BREAK_ONE)).Enabled = ((RadElement)RibbonBuilder.GetButton(BUTTON_ISOLATE_BREAK_TWO)).Enabled = CanIsolate(type);
                ((RadElement)RibbonBuilder.GetButton(BUTTON_DELETE_ONE)).Enabled = ((RadElement)RibbonBuilder.GetButton(BUTTON_DELETE_TWO)).Enabled = CanDelete(type);
                ((RadElement)RibbonBuilder.GetButton(BUTTON_EDIT_ONE)).Enabled = ((RadElement)RibbonBuilder.GetButton(BUTTON_EDIT_TWO)).Enabled = true;
            }
            else
            {
                ((RadElement)RibbonBuilder.GetButton(BUTTON_ZOOM_TO_ONE)).Enabled = ((RadElement)RibbonBuilder.GetButton(BUTTON_ZOOM_TO_TWO)).Enabled = false;
                ((RadElement)RibbonBuilder.GetButton(BUTTON_ISOLATE_BREAK_ONE)).Enabled = ((RadElement)RibbonBuilder.GetButton(BUTTON_ISOLATE_BREAK_TWO)).Enabled = false;
                ((RadElement)RibbonBuilder.GetButton(BUTTON_DELETE_ONE)).Enabled = ((RadElement)RibbonBuilder.GetButton(BUTTON_DELETE_TWO)).Enabled = false;
                ((RadElement)RibbonBuilder.GetButton(BUTTON_EDIT_ONE)).Enabled = ((RadElement)RibbonBuilder.GetButton(BUTTON_EDIT_TWO)).Enabled = false;
            }
        }

		private void radRibbonBarSCADA_SizeChanged(object sender, EventArgs e)
		{
			panelRibbon.Size = radRibbonBarSCADA.Size;
		}

		private void fieldDefinitionControlBaselineScenario_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
			try
			{
				Cursor = Cursors.WaitCursor;

				SCADASimulatorFormModel.SCADAConnectSimulatorEditorModel.Commit();
				SCADASimulatorFormModel.SetSelectedScenarioActive((int)e.Value);

				AfterScenarioChanged();
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

        private void fieldDefinitionControlBaselineScenario_ExtraEditButton_EnabledChanged(object sender, EventArgs e)
        {
			ToggleRibbonSimulatorScenarioDependentButtonStatus();
        }

		private void ExtraEditButton_Click(object sender, EventArgs e)
		{
			OnSimulateClick(sender, e);
		}

		private void BaselineScenario_ValueSet(object sender, EventArgs e)
		{
			RefreshBoundControls(sender, e);
		}

		private void OnAlertsClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.OpenAlerts();
		}

		private void OnCollapseAllClick(object sender, EventArgs e)
		{
			treeViewControlSCADA.CollapseAll();
		}

		private void OnControlOverridesClick(object sender, EventArgs e)
        {	
			if(SCADAPropertyGridEditorModel != null)
			{
                IFieldDefinition field = SCADAPropertyGridEditorModel.FieldDefinitionNamed("ControlOverridesCollection");
                field.ExtraEditCommands[0].Execute();
			}
		}

		private void OnDeleteClick(object sender, EventArgs e)
		{
			treeViewControlSCADA.DeleteSelectedNode();
		}

		private void OnShutdownClick(object sender, EventArgs e)
        {	
            if (propertyGridControl.ElementEditorModel != null)
            {
                var field = propertyGridControl.ElementEditorModel.FieldDefinitionNamed("ShutdownCollection");
                field.ExtraEditCommands[0].Execute();
            }
		}

		private void OnDemandAdjustmentsClick(object sender, EventArgs e)
        {	
            if (propertyGridControl.ElementEditorModel != null)
            {
                var field = propertyGridControl.ElementEditorModel.FieldDefinitionNamed("SCADANormalDemandAdjustmentsCollection");
				field.ExtraEditCommands[0].Execute();
            }
		}

		private void OnEditClick(object sender, EventArgs e)
		{
			treeViewControlSCADA.EditSelectedNode();
		}

		private void OnExpandAllClick(object sender, EventArgs e)
		{
			treeViewControlSCADA.ExpandAll();
		}

		private void OnGraphsClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.OpenGraphs();
		}

		private void OnHighlightToggle(object sender, StateChangedEventArgs e)
		{
			RadToggleButtonElement radToggleButtonElement = (RadToggleButtonElement)sender;

            if (radToggleButtonElement.Name == BUTTON_HIGHLIGHT_ONE)
				((RadToggleButtonElement)RibbonBuilder.GetButton(BUTTON_HIGHLIGHT_TWO)).ToggleState = e.ToggleState;
			else
				((RadToggleButtonElement)RibbonBuilder.GetButton(BUTTON_HIGHLIGHT_ONE)).ToggleState = e.ToggleState;

			RefreshHighlight();
		}

		private void OnIsolatePipeClick(object sender, EventArgs e)
		{
			treeViewControlSCADA.IsolatePipeForSelectedNode();
		}

		private void OnInitialSettingsImportClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.OpenInitialSettingsImport();
		}

		private void OnHistoricalOverridesImportClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.OpenHistoricalOverridesImport();
		}

		private void OnNamedViewsClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.OpenNamedViews();
		}

		private void OnOPCPublishClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.OpenOPCPublishing(this);
		}

		private void OnQuickAddFireClick(object sender, EventArgs e)
		{
			if (SCADAPropertyGridEditorModel != null)
			{
                SCADASimulatorFormModel.TreeViewControlModel.SCADAConnectSimulatorTreeModel.IsAddingFireOrBreak = true;
				SCADASimulatorFormModel.SetQuickAddType(QuickAddType.Fire);
                SCADASimulatorFormModel.ResetQuickAddFireSelectionStatus();
				SCADASimulatorFormModel.SetQuickAddTableEditorModel(SCADAPropertyGridEditorModel.OnQuickAddFireClick(SCADASimulatorFormModel.QuickAddFireSelectionStatus));
                SCADAPropertyGridEditorModel.ExecuteQuickAddCommand();
			}
		}

		private void OnQuickAddPipeBreakClick(object sender, EventArgs e)
		{
			if (SCADAPropertyGridEditorModel != null)
			{
                SCADASimulatorFormModel.TreeViewControlModel.SCADAConnectSimulatorTreeModel.IsAddingFireOrBreak = true;
				SCADASimulatorFormModel.SetQuickAddType(QuickAddType.PipeBreak);
                SCADASimulatorFormModel.ResetQuickAddPipeBreakSelectionStatus();
                SCADASimulatorFormModel.SetQuickAddTableEditorModel(SCADAPropertyGridEditorModel.OnQuickAddPipeBreakClick(SCADASimulatorFormModel.QuickAddPipeBreakSelectionStatus));
                SCADAPropertyGridEditorModel.ExecuteQuickAddCommand();
			}
		}

		private void OnQuickAddShutdownClick(object sender, EventArgs e)
		{
			if (SCADAPropertyGridEditorModel != null)
			{
                SCADASimulatorFormModel.TreeViewControlModel.SCADAConnectSimulatorTreeModel.IsAddingFireOrBreak = true;
				SCADASimulatorFormModel.SetQuickAddType(QuickAddType.Shutdown);
                SCADASimulatorFormModel.ResetQuickAddShutdownSelectionStatus();
                SCADASimulatorFormModel.SetQuickAddTableEditorModel(SCADAPropertyGridEditorModel.OnQuickAddShutdownClick(SCADASimulatorFormModel.QuickAddShutdownSelectionStatus));
                SCADAPropertyGridEditorModel.ExecuteQuickAddCommand();
			}
		}

		private void OnQuickAddPowerOutageClick(object sender, EventArgs e)
		{
			if (SCADAPropertyGridEditorModel != null)
			{
                SCADASimulatorFormModel.TreeViewControlModel.SCADAConnectSimulatorTreeModel.IsAddingFireOrBreak = true;
                SCADASimulatorFormModel.SetQuickAddType(QuickAddType.Outage);
                SCADASimulatorFormModel.ResetQuickAddOutageSelectionStatus();
                SCADASimulatorFormModel.SetQuickAddTableEditorModel(SCADAPropertyGridEditorModel.OnQuickAddOutageClick(SCADASimulatorFormModel.QuickAddOutageSelectionStatus));
                SCADAPropertyGridEditorModel.ExecuteQuickAddCommand();
			}
		}

		private void OnSCADASignalsClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.OpenSCADASignals();
		}

		private void OnSCADAConnectClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.OpenSCADAConnect();
		}

		private void OnSCADAElementsClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.OpenSCADAElementFlexTable();
		}

		private void OnSCADALogClick(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			SCADASimulatorFormModel.OpenSCADALog();
			Cursor.Current = Cursors.Default;
		}

		private void OnSearchClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.ShowElementFind();
		}

		private void OnSimulateClick(object sender, EventArgs e)
		{
			if (SCADASimulatorFormModel.IsAutoCompute(propertyGridControl.ElementEditorModel as IDomainElementEditorModel))
			{
				// show simulate form
				if (SCADASimulatorFormModel.IsAutoComputeSupported())
				{
					SCADASimulatorFormModel.OpenAutoComputeForm();
				}
				else
				{
					ShowWarning(TextManager.Current["AutoComputeNotSupportedOnThisPlatform"]);
				}
			}
			else if (SCADASimulatorFormModel.IsTrainingAutoCompute(propertyGridControl.ElementEditorModel as IDomainElementEditorModel))
			{
				// show simulate form
				if (SCADASimulatorFormModel.IsAutoComputeSupported())
				{
					SCADASimulatorFormModel.OpenTrainingAutoComputeForm();
				}
				else
				{
					ShowWarning(TextManager.Current["AutoComputeNotSupportedOnThisPlatform"]);
				}
			}
			else
			{
				SCADASimulatorFormModel.CalculateSelectedScenario();
			}
		}

		private void OnTimeBrowserClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.ShowTimeBrowser();
		}

		private void OnUserNotificationsClick(object sender, EventArgs e)
		{
			SCADASimulatorFormModel.ShowUserNotifications();
		}

		private void OnZoomToClick(object sender, EventArgs e)
		{
			treeViewControlSCADA.ZoomToSelectedNode();
		}

        #endregion

        #region Private Methods

        private void BindBaselineScenario()
		{
			UnhookFieldDefinitionControlBaselineScenarioHandlerAndSetToNull();

			IBindingFieldDefinition definition = SCADASimulatorFormModel.SCADAConnectSimulatorEditorModel.BindingFieldDefinitionNamed("SCADAConnectSimulator_BaselineScenario");
			
			definition.ValueSet += BaselineScenario_ValueSet;

			if (definition.Value != null && (int)definition.Value > 0)
			{
				SCADASimulatorFormModel.SetSelectedScenarioActive((int)definition.Value);
			}

			fieldDefinitionControlBaselineScenario.FieldDefinition = definition;
		}

        private void ShowQuickAddGenericCollectionDefaultsForm_Fire()
        {
			QuickAddFireDemandCollectionDefaultsFormModel formModel = SCADASimulatorFormModel.NewQuickAddFireDemandCollectionDefaultsFormModel(SCADASimulatorFormModel.CurrentlyPickingCollectionTableEditorModel as IDomainElementEditorModel, SCADASimulatorFormModel.GetQuickAddFireDefaultFieldValues());
			QuickAddFireDemandCollectionDefaultsForm form = new QuickAddFireDemandCollectionDefaultsForm(formModel);
			FormLibrary.ShowDialog(form, this, true);

			SCADASimulatorFormModel.UpdateQuickAddDefaults();
			RefreshHighlight();
        }

		private void ShowQuickAddGenericCollectionDefaultsForm_Outage()
		{
			QuickAddPowerOutageCollectionDefaultsFormModel formModel = SCADASimulatorFormModel.NewQuickAddPowerOutageCollectionDefaultsFormModel(SCADASimulatorFormModel.CurrentlyPickingCollectionTableEditorModel as IDomainElementEditorModel, SCADASimulatorFormModel.GetQuickAddPowerOutageDefaultFieldValues());
			QuickAddPowerOutageCollectionDefaultsForm form = new QuickAddPowerOutageCollectionDefaultsForm(formModel);
			FormLibrary.ShowDialog(form, this, true);

			SCADASimulatorFormModel.UpdateQuickAddDefaults();
			RefreshHighlight();
		}

        private void ShowQuickAddGenericCollectionDefaultsForm_Shutdown()
        {
            if (ModelessFormRegistry.Current.IsFormOpen(SCADASimulatorFormModel.GetCurrentProject(), typeof(QuickAddShutdownCollectionDefaultsForm)))
            {
                return;
            }

			QuickAddShutdownCollectionDefaultsFormModel formModel = SCADASimulatorFormModel.NewQuickAddShutdownCollectionDefaultsFormModel(SCADASimulatorFormModel.CurrentlyPickingCollectionTableEditorModel as IDomainElementEditorModel, SCADASimulatorFormModel.GetQuickAddShutdownDefaultFieldValues());

            FormLibrary.DisableOwnerWindow(this);								// Without this if you click the map then the value would revert and not hold.
            FormLibrary.DisableOwnerWindow(this.SCADASimulatorFormModel.GetOwnerWindow());

			ModelessFormRegistry.Current.ShowForm(SCADASimulatorFormModel.GetCurrentProject(), typeof(QuickAddShutdownCollectionDefaultsForm),
				delegate()
				{
					QuickAddShutdownCollectionDefaultsForm form = new QuickAddShutdownCollectionDefaultsForm(formModel);

					form.FormClosed += delegate(object sender, FormClosedEventArgs e)
					{
						SCADASimulatorFormModel.UpdateQuickAddDefaults();
						if (!FormLibrary.IsWindowEnabled(this))
						{
							// undo our previous disabling of the form in ShopQuickAddGenericCollectionDefaultsForm_Shutdown()
							FormLibrary.EnableOwnerWindow(this);
						}

                        if (!FormLibrary.IsWindowEnabled(this.SCADASimulatorFormModel.GetOwnerWindow()))
                        {
                            // undo the previous hack of disabling in ShowQuickAddGenericCollectionDefaultsForm_Shutdown() part 2
                            FormLibrary.EnableOwnerWindow(this.SCADASimulatorFormModel.GetOwnerWindow());
                        }

						// Yes this needs to be called in case our hacks stop the auto commit from
						// occurring
						SCADAPropertyGridEditorModel.Commit();

						RefreshHighlight();

						// force this window into focus
						// this needs to be done because we ever so often
						// get click through that causes us to click
						// the parent form under us, which puts us way back in the z order
						// and makes the user confused.
						Select();
						Focus();
					};

					return form;
				}, this);
        }
        
		private void ShowQuickAddGenericCollectionDefaultsForm_PipeBreak()
        {
            if (ModelessFormRegistry.Current.IsFormOpen(SCADASimulatorFormModel.GetCurrentProject(), typeof(QuickAddPipeBreakCollectionDefaultsForm)))
            {
                return;
            }

			QuickAddPipeBreakCollectionDefaultsFormModel formModel = SCADASimulatorFormModel.NewQuickAddPipeBreakCollectionDefaultsFormModel(SCADASimulatorFormModel.CurrentlyPickingCollectionTableEditorModel as IDomainElementEditorModel, SCADASimulatorFormModel.GetQuickAddPipeBreakDefaultFieldValues());

            FormLibrary.DisableOwnerWindow(this);								// Without this if you click the map then the value would revert and not hold.
            FormLibrary.DisableOwnerWindow(this.SCADASimulatorFormModel.GetOwnerWindow());

            ModelessFormRegistry.Current.ShowForm(SCADASimulatorFormModel.GetCurrentProject(), typeof(QuickAddPipeBreakCollectionDefaultsForm),
                delegate()
                {
					QuickAddPipeBreakCollectionDefaultsForm form = new QuickAddPipeBreakCollectionDefaultsForm(formModel);

                    form.FormClosed += delegate(object sender, FormClosedEventArgs e)
                    {
						SCADASimulatorFormModel.UpdateQuickAddDefaults();
                        if (!FormLibrary.IsWindowEnabled(this))
                        {
                            // undo our previous disabling of the form in ShopQuickAddGenericCollectionDefaultsForm_PipeBreak()
                            FormLibrary.EnableOwnerWindow(this);
                        }
                        
                        if (!FormLibrary.IsWindowEnabled(this.SCADASimulatorFormModel.GetOwnerWindow()))
                        {
                            // undo the previous hack of disabling in ShowQuickAddGenericCollectionDefaultsForm_PipeBreak()
                            FormLibrary.EnableOwnerWindow(this.SCADASimulatorFormModel.GetOwnerWindow());
                        }

						// Yes this needs to be called in case our hacks stop the auto commit from
						// occurring
						SCADAPropertyGridEditorModel.Commit();

						RefreshHighlight();

						// force this window into focus
						// this needs to be done because we ever so often
						// get click through that causes us to click
						// the parent form under us, which puts us way back in the z order
						// and makes the user confused.
						Select();
						Focus();
                    };

                    return form;

                }, this);
        }
        
		private void ShowQuickAddGenericCollectionDefaultsForm(string[] bindableDefaultFieldNames, string[] initializableDefaultFieldNames, IDictionary<string, object> defaultFieldValues, string prompt)
		{
			QuickAddGenericCollectionDefaultsFormModel formModel = SCADASimulatorFormModel.NewQuickAddGenericCollectionDefaultsFormModel(SCADASimulatorFormModel.CurrentlyPickingCollectionTableEditorModel as IElementEditorModel, bindableDefaultFieldNames, initializableDefaultFieldNames, defaultFieldValues);

			QuickAddGenericCollectionDefaultsForm form = new QuickAddGenericCollectionDefaultsForm(formModel, prompt);

			FormLibrary.ShowDialog(form, this, true);

			SCADASimulatorFormModel.UpdateQuickAddDefaults();
		}

		private void InitializeRibbon()
		{
			LayoutRibbonTabs();
			
			LayoutHomeTab();
			LayoutEmergencyResponseTab();
			LayoutConfigureTab();

			RibbonBuilder.EndRibbonLayout();

			radRibbonBarSCADA_SizeChanged(this, new EventArgs());
            
			RibbonInitialized = true;
		}

		private void LayoutRibbonTabs()
		{
			// TABS
			RibbonBuilder.AddTabToRibbonBar(TAB_HOME, TextManager.Current[@"scada_wsf_HomeCaps"]);
			RibbonBuilder.AddTabToRibbonBar(TAB_EMERGENCY_RESPONSE, TextManager.Current[@"scada_wsf_EmergencyResponseCaps"]);
			RibbonBuilder.AddTabToRibbonBar(TAB_CONFIGURE, TextManager.Current[@"scada_wsf_ConfigureCaps"]);
		}

		private void LayoutHomeTab()
		{
			LayoutSCADASimulationGroup_Home();
			LoadEmergencyResponseGroup_Home();
		}

		private void LayoutSCADASimulationGroup_Home()
		{
            // GROUP

			RibbonBuilder.AddRibbonGroupToTab(TAB_HOME, RIBBON_GROUP_HOME_SCADA_SIMULATION, TextManager.Current["scada_wsf_ribbonGroupScadaSimulation"]);

            // BUTTON GROUP ONE

			RibbonBuilder.AddButtonGroupToRibbonGroup(RIBBON_GROUP_HOME_SCADA_SIMULATION, BUTTON_GROUP_HOME_SCADA_SIMULATION_ONE, Syrofen.Framework.Windows.Forms.RadControls.Support.RibbonBuilder.ButtonGroupOrientation.Vertical);

			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_HOME_SCADA_SIMULATION_ONE, BUTTON_TIME_BROWSER, TextManager.Current["scada_wsf_buttonTimeBrowser"], TextManager.Current["scada_wsf_buttonTimeBrowserToolTip"], "animationcontrol", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnTimeBrowserClick));
            RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_HOME_SCADA_SIMULATION_ONE, BUTTON_USER_NOTIFICATIONS, TextManager.Current["scada_wsf_buttonUserNotifications"], TextManager.Current["scada_wsf_buttonUserNotificationsToolTip"], "usernotifications", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnUserNotificationsClick));
			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_HOME_SCADA_SIMULATION_ONE, BUTTON_SCADA_ELEMENTS, TextManager.Current["scada_wsf_buttonScadaElements"], TextManager.Current["scada_wsf_buttonScadaElementsToolTip"], "flextable", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnSCADAElementsClick));

            // BUTTON GROUP TWO

			RibbonBuilder.AddButtonGroupToRibbonGroup(RIBBON_GROUP_HOME_SCADA_SIMULATION, BUTTON_GROUP_HOME_SCADA_SIMULATION_TWO, Syrofen.Framework.Windows.Forms.RadControls.Support.RibbonBuilder.ButtonGroupOrientation.Vertical);

			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_HOME_SCADA_SIMULATION_TWO, BUTTON_GRAPHS, TextManager.Current["scada_wsf_buttonGraphs"], TextManager.Current["scada_wsf_buttonGraphsToolTip"], "graph", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnGraphsClick));
			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_HOME_SCADA_SIMULATION_TWO, BUTTON_NAMED_VIEWS, TextManager.Current["scada_wsf_buttonNamedViews"], TextManager.Current["scada_wsf_buttonNamedViewsToolTip"], "namedview", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnNamedViewsClick));
		}

		private void LoadEmergencyResponseGroup_Home()
		{
			// GROUP
			RibbonBuilder.AddRibbonGroupToTab(TAB_HOME, RIBBON_GROUP_HOME_EMERGENCY_RESPONSE, TextManager.Current["scada_wsf_ribbonGroupEmergencyResponse"]);

			// LARGE BUTTON

			RibbonBuilder.AddButtonToRibbonGroup(RIBBON_GROUP_HOME_EMERGENCY_RESPONSE, BUTTON_NEW, TextManager.Current["scada_wsf_buttonNew"], TextManager.Current["scada_wsf_buttonNewToolTip"], "ScadaSimNew32", RibbonBuilder.ButtonSize.Large, RibbonBuilder.ButtonStyle.SplitSmall, null);
            RibbonBuilder.AddMenuItemToDropDownButton(BUTTON_NEW, MENU_ITEM_NEW_PIPE_BREAK, TextManager.Current["scada_wsf_menuItemNewPipeBreak"], "PipeBreak2", OnQuickAddPipeBreakClick);
            RibbonBuilder.AddMenuItemToDropDownButton(BUTTON_NEW, MENU_ITEM_NEW_FIRE, TextManager.Current["scada_wsf_menuItemNewFire"], "Fire6", OnQuickAddFireClick);
            RibbonBuilder.AddMenuItemToDropDownButton(BUTTON_NEW, MENU_ITEM_NEW_SHUTDOWN, TextManager.Current["scada_wsf_menuItemNewShutdown"], "pipeshutdown", OnQuickAddShutdownClick);
            RibbonBuilder.AddMenuItemToDropDownButton(BUTTON_NEW, MENU_ITEM_NEW_POWER_OUTAGE, TextManager.Current["scada_wsf_menuItemNewPowerOutage"], "outage", OnQuickAddPowerOutageClick);

			// BUTTON GROUP ONE

			RibbonBuilder.AddButtonGroupToRibbonGroup(RIBBON_GROUP_HOME_EMERGENCY_RESPONSE, BUTTON_GROUP_HOME_EMERGENCY_RESPONSE_MEDIUM_ONE, Syrofen.Framework.Windows.Forms.RadControls.Support.RibbonBuilder.ButtonGroupOrientation.Vertical);

            RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_HOME_EMERGENCY_RESPONSE_MEDIUM_ONE, BUTTON_EDIT_ONE, TextManager.Current["scada_wsf_buttonEdit"], TextManager.Current["scada_wsf_buttonEditToolTip"], "edit", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnEditClick));
			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_HOME_EMERGENCY_RESPONSE_MEDIUM_ONE, BUTTON_DELETE_ONE, TextManager.Current["scada_wsf_buttonDelete"], TextManager.Current["scada_wsf_buttonDeleteToolTip"], "delete", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnDeleteClick));

			// BUTTON GROUP TWO

			RibbonBuilder.AddButtonGroupToRibbonGroup(RIBBON_GROUP_HOME_EMERGENCY_RESPONSE, BUTTON_GROUP_HOME_EMERGENCY_RESPONSE_MEDIUM_TWO, Syrofen.Framework.Windows.Forms.RadControls.Support.RibbonBuilder.ButtonGroupOrientation.Vertical);
			
            RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_HOME_EMERGENCY_RESPONSE_MEDIUM_TWO, BUTTON_HIGHLIGHT_ONE, TextManager.Current["scada_wsf_buttonHighlight"], TextManager.Current["scada_wsf_buttonHighlightToolTip"], "afterdraw", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Toggle, new StateChangedEventHandler(OnHighlightToggle));
			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_HOME_EMERGENCY_RESPONSE_MEDIUM_TWO, BUTTON_ISOLATE_BREAK_ONE, TextManager.Current["scada_wsf_buttonIsolate"], TextManager.Current["scada_wsf_buttonIsolateToolTip"], "isolate", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnIsolatePipeClick));

			// SMALL BUTTON GROUP

			RibbonBuilder.AddButtonGroupToRibbonGroup(RIBBON_GROUP_HOME_EMERGENCY_RESPONSE, BUTTON_GROUP_HOME_EMERGENCY_RESPONSE_SMALL_ONE, Syrofen.Framework.Windows.Forms.RadControls.Support.RibbonBuilder.ButtonGroupOrientation.Vertical);

			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_HOME_EMERGENCY_RESPONSE_SMALL_ONE, BUTTON_SEARCH_ONE, TextManager.Current["scada_wsf_buttonSearch"], TextManager.Current["scada_wsf_buttonSearchToolTip"], "find", RibbonBuilder.ButtonSize.Small, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnSearchClick));
			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_HOME_EMERGENCY_RESPONSE_SMALL_ONE, BUTTON_ZOOM_TO_ONE, TextManager.Current["scada_wsf_buttonZoomTo"], TextManager.Current["scada_wsf_buttonZoomToToolTip"], "zoomin", RibbonBuilder.ButtonSize.Small, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnZoomToClick));
            RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_HOME_EMERGENCY_RESPONSE_SMALL_ONE, BUTTON_EXPAND_COLLAPSE_ONE, TextManager.Current["scada_wsf_buttonExpandCollapse"], TextManager.Current["scada_wsf_buttonExpandCollapseToolTip"], "expandall", RibbonBuilder.ButtonSize.Small, RibbonBuilder.ButtonStyle.SplitSmall, null);
            
            RibbonBuilder.AddMenuItemToDropDownButton(BUTTON_EXPAND_COLLAPSE_ONE, MENU_ITEM_EXPAND_ALL, TextManager.Current[@"scada_wsf_menuItemExpandAll"], OnExpandAllClick, true);
            RibbonBuilder.AddMenuItemToDropDownButton(BUTTON_EXPAND_COLLAPSE_ONE, MENU_ITEM_COLLAPSE_ALL, TextManager.Current[@"scada_wsf_menuItemCollapseAll"], OnCollapseAllClick);
		}

		private void LayoutEmergencyResponseTab()
		{
			// GROUP
			RibbonBuilder.AddRibbonGroupToTab(TAB_EMERGENCY_RESPONSE, RIBBON_GROUP_ER_EMERGENCY_RESPONSE, TextManager.Current["scada_wsf_ribbonGroupEmergencyResponse"]);

			// LARGE BUTTONS

			RibbonBuilder.AddButtonToRibbonGroup(RIBBON_GROUP_ER_EMERGENCY_RESPONSE, BUTTON_NEW_PIPE_BREAK_RESPONSE, TextManager.Current["scada_wsf_buttonNewPipeBreakResponse"], TextManager.Current["scada_wsf_buttonNewPipeBreakResponseToolTip"], "Pipebreak2_32_Plus", RibbonBuilder.ButtonSize.Large, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnQuickAddPipeBreakClick));
			RibbonBuilder.AddButtonToRibbonGroup(RIBBON_GROUP_ER_EMERGENCY_RESPONSE, BUTTON_NEW_FIRE_RESPONSE, TextManager.Current["scada_wsf_buttonNewFireResponse"], TextManager.Current["scada_wsf_buttonNewFireResponseToolTip"], "Fire6_32_Plus", RibbonBuilder.ButtonSize.Large, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnQuickAddFireClick));
			RibbonBuilder.AddButtonToRibbonGroup(RIBBON_GROUP_ER_EMERGENCY_RESPONSE, BUTTON_NEW_SHUTDOWN, TextManager.Current["scada_wsf_buttonNewShutdown"], TextManager.Current["scada_wsf_buttonNewShutdownToolTip"], "pipeshutdown32_plus", RibbonBuilder.ButtonSize.Large, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnQuickAddShutdownClick));
			RibbonBuilder.AddButtonToRibbonGroup(RIBBON_GROUP_ER_EMERGENCY_RESPONSE, BUTTON_NEW_POWER_OUTAGE_RESPONSE, TextManager.Current["scada_wsf_buttonNewOutage"], TextManager.Current["scada_wsf_buttonNewOutageToolTip"], "Outage_32_Plus", RibbonBuilder.ButtonSize.Large, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnQuickAddPowerOutageClick));

			// MEDIUM BUTTON GROUP ONE

			RibbonBuilder.AddButtonGroupToRibbonGroup(RIBBON_GROUP_ER_EMERGENCY_RESPONSE, BUTTON_GROUP_ER_EMERGENCY_RESPONSE_MEDIUM_TWO, Syrofen.Framework.Windows.Forms.RadControls.Support.RibbonBuilder.ButtonGroupOrientation.Vertical);

			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_ER_EMERGENCY_RESPONSE_MEDIUM_TWO, BUTTON_EDIT_TWO, TextManager.Current["scada_wsf_buttonEdit"], TextManager.Current["scada_wsf_buttonEditToolTip"], "edit", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnEditClick));
			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_ER_EMERGENCY_RESPONSE_MEDIUM_TWO, BUTTON_DELETE_TWO, TextManager.Current["scada_wsf_buttonDelete"], TextManager.Current["scada_wsf_buttonDeleteToolTip"], "delete", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnDeleteClick));

			// MEDIUM BUTTON GROUP TWO

			RibbonBuilder.AddButtonGroupToRibbonGroup(RIBBON_GROUP_ER_EMERGENCY_RESPONSE, BUTTON_GROUP_ER_EMERGENCY_RESPONSE_MEDIUM_THREE, Syrofen.Framework.Windows.Forms.RadControls.Support.RibbonBuilder.ButtonGroupOrientation.Vertical);

            RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_ER_EMERGENCY_RESPONSE_MEDIUM_THREE, BUTTON_HIGHLIGHT_TWO, TextManager.Current["scada_wsf_buttonHighlight"], TextManager.Current["scada_wsf_buttonHighlightToolTip"], "afterdraw", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Toggle, new StateChangedEventHandler(OnHighlightToggle));
            RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_ER_EMERGENCY_RESPONSE_MEDIUM_THREE, BUTTON_ISOLATE_BREAK_TWO, TextManager.Current["scada_wsf_buttonIsolate"], TextManager.Current["scada_wsf_buttonIsolateToolTip"], "isolate", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnIsolatePipeClick));
            
            // SMALL BUTTON GROUP

			RibbonBuilder.AddButtonGroupToRibbonGroup(RIBBON_GROUP_ER_EMERGENCY_RESPONSE, BUTTON_GROUP_ER_EMERGENCY_RESPONSE_SMALL_ONE, Syrofen.Framework.Windows.Forms.RadControls.Support.RibbonBuilder.ButtonGroupOrientation.Vertical);

			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_ER_EMERGENCY_RESPONSE_SMALL_ONE, BUTTON_SEARCH_TWO, TextManager.Current["scada_wsf_buttonSearch"], TextManager.Current["scada_wsf_buttonSearchToolTip"], "find", RibbonBuilder.ButtonSize.Small, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnSearchClick));
			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_ER_EMERGENCY_RESPONSE_SMALL_ONE, BUTTON_ZOOM_TO_TWO, TextManager.Current["scada_wsf_buttonZoomTo"], TextManager.Current["scada_wsf_buttonZoomToToolTip"], "zoomin", RibbonBuilder.ButtonSize.Small, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnZoomToClick));
            RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_ER_EMERGENCY_RESPONSE_SMALL_ONE, BUTTON_EXPAND_COLLAPSE_TWO, TextManager.Current["scada_wsf_buttonExpandCollapse"], TextManager.Current["scada_wsf_buttonExpandCollapseToolTip"], "expandall", RibbonBuilder.ButtonSize.Small, RibbonBuilder.ButtonStyle.SplitSmall, null);
            
            RibbonBuilder.AddMenuItemToDropDownButton(BUTTON_EXPAND_COLLAPSE_TWO, MENU_ITEM_EXPAND_ALL_TWO, TextManager.Current[@"scada_wsf_menuItemExpandAll"], OnExpandAllClick, true);
            RibbonBuilder.AddMenuItemToDropDownButton(BUTTON_EXPAND_COLLAPSE_TWO, MENU_ITEM_COLLAPSE_ALL_TWO, TextManager.Current[@"scada_wsf_menuItemCollapseAll"], OnCollapseAllClick);
		}

		private void LayoutConfigureTab()
		{
			LayoutConfigurationGroup();
			LayoutSCADAGroup_Configure();
			LayoutUnnamedGroup_Configure();
		}

		private void LayoutConfigurationGroup()
		{
			// GROUP
			RibbonBuilder.AddRibbonGroupToTab(TAB_CONFIGURE, RIBBON_GROUP_CONFIGURE_CONFIGURATION, TextManager.Current["scada_wsf_ribbonGroupConfigureConfiguration"]);

			// LARGE BUTTONS

			RibbonBuilder.AddButtonToRibbonGroup(RIBBON_GROUP_CONFIGURE_CONFIGURATION, BUTTON_SCADA_SIGNALS, TextManager.Current["scada_wsf_buttonScadaSignals"], TextManager.Current["scada_wsf_buttonScadaSignalsToolTip"], "Signal32", RibbonBuilder.ButtonSize.Large, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnSCADASignalsClick));

			// BUTTON GROUP ONE

			RibbonBuilder.AddButtonGroupToRibbonGroup(RIBBON_GROUP_CONFIGURE_CONFIGURATION, BUTTON_GROUP_CONFIGURE_CONFIGURATION, Syrofen.Framework.Windows.Forms.RadControls.Support.RibbonBuilder.ButtonGroupOrientation.Vertical);

			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_CONFIGURE_CONFIGURATION, BUTTON_VIEW_LOG, TextManager.Current["scada_wsf_buttonViewLog"], TextManager.Current["scada_wsf_buttonViewLogToolTip"], "log", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnSCADALogClick));
			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_CONFIGURE_CONFIGURATION, BUTTON_ALERTS, TextManager.Current["scada_wsf_buttonAlerts"], TextManager.Current["scada_wsf_buttonAlertsToolTip"], "alerts", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnAlertsClick));
		}

        private void LayoutSCADAGroup_Configure()
        {
            // GROUP
			RibbonBuilder.AddRibbonGroupToTab(TAB_CONFIGURE, RIBBON_GROUP_CONFIGURE_SCADA, TextManager.Current["scada_wsf_ribbonGroupConfigureScada"]);

            // BUTTON GROUP
			RibbonBuilder.AddButtonGroupToRibbonGroup(RIBBON_GROUP_CONFIGURE_SCADA, BUTTON_GROUP_CONFIGURE_SCADA, Syrofen.Framework.Windows.Forms.RadControls.Support.RibbonBuilder.ButtonGroupOrientation.Vertical);

			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_CONFIGURE_SCADA, BUTTON_IMPORT_INITIAL_SETTINGS, TextManager.Current["scada_wsf_buttonImportInitialSettings"], TextManager.Current["scada_wsf_buttonImportInitialSettingsToolTip"], "initialconditionscopy", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnInitialSettingsImportClick));
			RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_CONFIGURE_SCADA, BUTTON_IMPORT_HISTORICAL_OVERRIDES, TextManager.Current["scada_wsf_buttonImportHistoricalOverrides"], TextManager.Current["scada_wsf_buttonImportHistoricalOverridesToolTip"], "initialconditionscopy", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnHistoricalOverridesImportClick));
            RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_CONFIGURE_SCADA, BUTTON_RESULTS_PUBLISHING, TextManager.Current["scada_wsf_buttonResultsPublishing"], TextManager.Current["scada_wsf_buttonResultsPublishingToolTip"], "scadapublishtoopc", RibbonBuilder.ButtonSize.Medium, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnOPCPublishClick));
        }

        private void LayoutUnnamedGroup_Configure()
        {
            // GROUP
			RibbonBuilder.AddRibbonGroupToTab(TAB_CONFIGURE, RIBBON_GROUP_CONFIGURE_UNNAMED, string.Empty);

            // BUTTON GROUP
            RibbonBuilder.AddButtonGroupToRibbonGroup(RIBBON_GROUP_CONFIGURE_UNNAMED, BUTTON_GROUP_CONFIGURE_UNAMED, Syrofen.Framework.Windows.Forms.RadControls.Support.RibbonBuilder.ButtonGroupOrientation.Vertical);

            RibbonBuilder.AddButtonToButtonGroup(BUTTON_GROUP_CONFIGURE_UNAMED, BUTTON_SCADA_CONNECT, TextManager.Current["scada_wsf_buttonScadaConnect"], TextManager.Current["scada_wsf_buttonScadaConnectToolTip"], "scada", RibbonBuilder.ButtonSize.Small, RibbonBuilder.ButtonStyle.Normal, new EventHandler(OnSCADAConnectClick));
        }

		#endregion

        private object DrawingSelectionLockContext
        {
            get;
            set;
        }

        // The sender of the lock that disabled the form (the lock handlers above read and set it):
        // only its unlock enables the form again.
        private object ApplicationLockContext
        {
            get;
            set;
        }

		private bool RibbonInitialized
		{
			get;
			set;
		}

		private SCADAConnectSimulatorOptionsPropertyGridEditorModel SCADAPropertyGridEditorModel
		{
			get
			{
				return propertyGridControl.ElementEditorModel as SCADAConnectSimulatorOptionsPropertyGridEditorModel;
			}
		}

		private SCADAWaterSimulatorFormModel SCADASimulatorFormModel
		{
			get
			{
				return this.FormModel as SCADAWaterSimulatorFormModel;
			}
		}

		private RibbonBuilder RibbonBuilder
		{
			get
			{
				if (m_ribbonBuilder == null)
				{
					Telerik.WinControls.Themes.Office2010SilverTheme theme = new Telerik.WinControls.Themes.Office2010SilverTheme();
					this.m_ribbonBuilder = new RibbonBuilder(radRibbonBarSCADA, true, true, false, theme, this.Font);
				}
				return this.m_ribbonBuilder;
			}
		}

		private void AfterScenarioChanged()
		{
			RefreshBoundControls(this, EventArgs.Empty);
			UpdateScenarioFieldDefinitionControlExtraEditButtonImage();
            UpdateWelcomeState();
		}

        private void UpdateWelcomeState()
        {
            UpdateWelcomeState(true);
            ToggleRibbonSimulatorScenarioDependentButtonStatus();
        }

        private void UpdateWelcomeState(bool projectOpen)
        {
            if (projectOpen)
            {
				if (fieldDefinitionControlBaselineScenario.FieldDefinition != null)
				{
					IList scenarioChoices = ((IChoiceFieldDefinition)fieldDefinitionControlBaselineScenario.FieldDefinition).Choices;

					if (scenarioChoices.Count == 0)
					{
						SCADASimulatorFormModel.TreeViewControlModel.SCADAConnectSimulatorTreeModel.SelectedNodeModel = null;

						splitContainerSCADA.SendToBack();
						richTextBoxWelcome.BringToFront();
					}
					else
					{
						richTextBoxWelcome.SendToBack();
						splitContainerSCADA.BringToFront();
					}
				}
            }
            else
            {
				SCADASimulatorFormModel.TreeViewControlModel.SCADAConnectSimulatorTreeModel.SelectedNodeModel = null;

                splitContainerSCADA.SendToBack();
                richTextBoxWelcome.BringToFront();
            }
        }

        private ImageList ScadaComputeImageList
        {
            get
            {
                if (m_scadaComputeImageList == null)
                {
                    m_scadaComputeImageList = new ImageList();
                    m_scadaComputeImageList.ImageSize = new Size(32, 32);
                    m_scadaComputeImageList.ColorDepth = ColorDepth.Depth32Bit;

                    m_scadaComputeImageList.Images.Add((Icon)GraphicResourceManager.Current["ScadaComputePast32"]);
                    m_scadaComputeImageList.Images.Add((Icon)GraphicResourceManager.Current["ScadaComputeNeutral32"]);
                    m_scadaComputeImageList.Images.Add((Icon)GraphicResourceManager.Current["ScadaComputeFuture32"]);
                }

                return m_scadaComputeImageList;
            }
        }

        private void InitializeScenarioFieldDefinitionControl()
        {
			fieldDefinitionControlBaselineScenario.ExtraEditButton.FlatStyle = FlatStyle.Standard;
			fieldDefinitionControlBaselineScenario.ExtraEditButton.Size = new Size(44, 44);
			fieldDefinitionControlBaselineScenario.ExtraEditButton.Text = string.Empty;

			fieldDefinitionControlBaselineScenario.ActiveInputControl.Top += fieldDefinitionControlBaselineScenario.ExtraEditButton.Height / 4;
			fieldDefinitionControlBaselineScenario.ActiveInputControl.Width -= 12;
            fieldDefinitionControlBaselineScenario.FieldLabel.Top = fieldDefinitionControlBaselineScenario.ActiveInputControl.Top;
            
			fieldDefinitionControlBaselineScenario.ExtraEditButton.ImageList = ScadaComputeImageList;

			UpdateScenarioFieldDefinitionControlExtraEditButtonImage();
		}

		private void UpdateScenarioFieldDefinitionControlExtraEditButtonImage()
		{
			switch (SCADASimulatorFormModel.GetSimulationTimeType())
			{
				case SimulationTimeType.Past:
					fieldDefinitionControlBaselineScenario.ExtraEditButton.ImageIndex = 0;
					break;
				case SimulationTimeType.Present:
					fieldDefinitionControlBaselineScenario.ExtraEditButton.ImageIndex = 1;
					break;
				case SimulationTimeType.Future:
					fieldDefinitionControlBaselineScenario.ExtraEditButton.ImageIndex = 2;
					break;
			}
		}

		private void InitializeHelpButton()
        {
            ImageList helpButtonImageList = new ImageList();
            helpButtonImageList.Images.Add((Icon)GraphicResourceManager.Current["help"]);
            buttonHelp.ImageList = helpButtonImageList;
            buttonHelp.ImageIndex = 0;

            InitializeHelpEx(buttonHelp, FormModel.HelpId);
        }

        private void UnhookFieldDefinitionControlBaselineScenarioHandlerAndSetToNull()
        {
			if (fieldDefinitionControlBaselineScenario.FieldDefinition != null)
			{
				fieldDefinitionControlBaselineScenario.FieldDefinition.ValueSet -= BaselineScenario_ValueSet;
                fieldDefinitionControlBaselineScenario.FieldDefinition = null;
			}
        }

		private void InitializeSCADAConnectClassicEntryPoint()
		{
			if (!SCADASimulatorFormModel.GetShouldShowClassicSCADAConnect())
			{
				RibbonBuilder.GetRibbonGroup(RIBBON_GROUP_CONFIGURE_UNNAMED).Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
			}
			else
			{
				RibbonBuilder.GetRibbonGroup(RIBBON_GROUP_CONFIGURE_UNNAMED).Visibility = Telerik.WinControls.ElementVisibility.Visible;
			}
		}

		private void ToggleRibbonSimulatorScenarioDependentButtonStatus()
		{
			if (!RibbonInitialized)
				return;

			bool isEnabled = fieldDefinitionControlBaselineScenario.ExtraEditButton.Enabled;

			RibbonBuilder.GetButton(BUTTON_EXPAND_COLLAPSE_ONE).Enabled = isEnabled;

			RibbonBuilder.GetButton(BUTTON_EXPAND_COLLAPSE_TWO).Enabled = isEnabled;

            RibbonBuilder.GetButton(BUTTON_HIGHLIGHT_ONE).Enabled = isEnabled;

            RibbonBuilder.GetButton(BUTTON_HIGHLIGHT_TWO).Enabled = isEnabled;

			// Large Buttons
			RibbonBuilder.GetButton(BUTTON_NEW).Enabled = isEnabled;
            
            RibbonBuilder.GetButton(BUTTON_NEW_FIRE_RESPONSE).Enabled = isEnabled;
            RibbonBuilder.GetButton(BUTTON_NEW_PIPE_BREAK_RESPONSE).Enabled = isEnabled;
            RibbonBuilder.GetButton(BUTTON_NEW_SHUTDOWN).Enabled = isEnabled;
            RibbonBuilder.GetButton(BUTTON_NEW_POWER_OUTAGE_RESPONSE).Enabled = isEnabled;

			// Small Buttons
			RibbonBuilder.GetButton(BUTTON_SEARCH_ONE).Enabled = isEnabled;
			RibbonBuilder.GetButton(BUTTON_SEARCH_TWO).Enabled = isEnabled;

			RibbonBuilder.GetButton(BUTTON_IMPORT_HISTORICAL_OVERRIDES).Enabled = isEnabled;

			RibbonBuilder.GetButton(BUTTON_RESULTS_PUBLISHING).Enabled = isEnabled;

			radRibbonBarSCADA.Refresh();
		}

		private void RefreshHighlight()
		{
			bool highlight = ((RadToggleButtonElement)RibbonBuilder.GetButton(BUTTON_HIGHLIGHT_ONE)).ToggleState == Telerik.WinControls.Enumerations.ToggleState.On && this.propertyGridControl.ElementEditorModel != null;

            this.SCADASimulatorFormModel.HighlightFireDemands(highlight);
            this.SCADASimulatorFormModel.HighlightPipeBreaks(highlight);
            this.SCADASimulatorFormModel.HighlightShutdowns(highlight);
            this.SCADASimulatorFormModel.HighlightPowerOutages(highlight);
		}

		private void CommitSCADASimulator()
		{
			((Syrofen.Framework.Application.SyrofenContainerControlModel)SCADASimulatorFormModel).Ok();
			SCADASimulatorFormModel.SaveQuickAddDefaults();
		}

		private bool CanZoomTo(SCADAConnectNodeType nodeType)
		{
			switch (nodeType)
			{
				case SCADAConnectNodeType.ControlOverride:
				case SCADAConnectNodeType.PipeBreak:
				case SCADAConnectNodeType.Fire:
				case SCADAConnectNodeType.Shutdown:
				case SCADAConnectNodeType.PowerOutage:
					return true;
				default:
					return false;
			}
		}

		private bool CanDelete(SCADAConnectNodeType nodeType)
		{
			switch (nodeType)
			{
				case SCADAConnectNodeType.DailyDemandAdjustment:
				case SCADAConnectNodeType.DailyUnitDemandAdjustment:
				case SCADAConnectNodeType.ControlOverride:
				case SCADAConnectNodeType.PipeBreak:
                case SCADAConnectNodeType.Fire:
				case SCADAConnectNodeType.Shutdown:
                case SCADAConnectNodeType.PowerOutage:
					return true;
				default:
					return false;
			}
		}

		private bool CanIsolate(SCADAConnectNodeType nodeType)
		{
			if(nodeType == SCADAConnectNodeType.PipeBreak || nodeType == SCADAConnectNodeType.Shutdown)
			{
				return true;
			}

			return false;
		}

		private void TurnOnHighlight()
		{
			((RadToggleButtonElement)RibbonBuilder.GetButton(BUTTON_HIGHLIGHT_ONE)).ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
		}
		
		#region Initialization Methods

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SCADAWaterSimulatorForm));
			this.panelRibbon = new System.Windows.Forms.Panel();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.radRibbonBarSCADA = new Telerik.WinControls.UI.RadRibbonBar();
			this.panelAreaBelowRibbon = new System.Windows.Forms.Panel();
			this.panelWelcome = new System.Windows.Forms.Panel();
			this.richTextBoxWelcome = new System.Windows.Forms.RichTextBox();
			this.splitContainerSCADA = new System.Windows.Forms.SplitContainer();
			this.treeViewControlSCADA = new Syrofen.Water.Forms.UserControls.SCADA.UI.SCADAConnectSimulatorTreeViewControl();
			this.fieldDefinitionControlBaselineScenario = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.propertyGridControl = new Syrofen.Framework.Windows.Forms.Components.PropertyGridControl();
			this.panelTopLevelClientArea.SuspendLayout();
			this.panelRibbon.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radRibbonBarSCADA)).BeginInit();
			this.panelAreaBelowRibbon.SuspendLayout();
			this.panelWelcome.SuspendLayout();
			this.splitContainerSCADA.Panel1.SuspendLayout();
			this.splitContainerSCADA.Panel2.SuspendLayout();
			this.splitContainerSCADA.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTopLevelClientArea
			// 
			this.panelTopLevelClientArea.Controls.Add(this.panelAreaBelowRibbon);
			this.panelTopLevelClientArea.Controls.Add(this.panelRibbon);
			this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
			resources.ApplyResources(this.panelTopLevelClientArea, "panelTopLevelClientArea");
			// 
			// panelRibbon
			// 
			this.panelRibbon.Controls.Add(this.buttonHelp);
			this.panelRibbon.Controls.Add(this.radRibbonBarSCADA);
			resources.ApplyResources(this.panelRibbon, "panelRibbon");
			this.panelRibbon.Name = "panelRibbon";
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.UseVisualStyleBackColor = true;
			// 
			// radRibbonBarSCADA
			// 
			this.radRibbonBarSCADA.BackColor = System.Drawing.SystemColors.ControlLightLight;
			resources.ApplyResources(this.radRibbonBarSCADA, "radRibbonBarSCADA");
			this.radRibbonBarSCADA.Name = "radRibbonBarSCADA";
			this.radRibbonBarSCADA.RootElement.AccessibleDescription = resources.GetString("radRibbonBarSCADA.RootElement.AccessibleDescription");
			this.radRibbonBarSCADA.RootElement.AccessibleName = resources.GetString("radRibbonBarSCADA.RootElement.AccessibleName");
			this.radRibbonBarSCADA.RootElement.ControlBounds = new System.Drawing.Rectangle(0, 0, 400, 108);
			this.radRibbonBarSCADA.RootElement.StretchVertically = true;
			// 
			// panelAreaBelowRibbon
			// 
			this.panelAreaBelowRibbon.Controls.Add(this.panelWelcome);
			this.panelAreaBelowRibbon.Controls.Add(this.splitContainerSCADA);
			resources.ApplyResources(this.panelAreaBelowRibbon, "panelAreaBelowRibbon");
			this.panelAreaBelowRibbon.Name = "panelAreaBelowRibbon";
			// 
			// panelWelcome
			// 
			this.panelWelcome.Controls.Add(this.richTextBoxWelcome);
			resources.ApplyResources(this.panelWelcome, "panelWelcome");
			this.panelWelcome.Name = "panelWelcome";
			// 
			// richTextBoxWelcome
			// 
			resources.ApplyResources(this.richTextBoxWelcome, "richTextBoxWelcome");
			this.richTextBoxWelcome.Name = "richTextBoxWelcome";
			this.richTextBoxWelcome.ReadOnly = true;
			// 
			// splitContainerSCADA
			// 
			resources.ApplyResources(this.splitContainerSCADA, "splitContainerSCADA");
			this.splitContainerSCADA.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainerSCADA.Name = "splitContainerSCADA";
			// 
			// splitContainerSCADA.Panel1
			// 
			this.splitContainerSCADA.Panel1.Controls.Add(this.treeViewControlSCADA);
			// 
			// splitContainerSCADA.Panel2
			// 
			this.splitContainerSCADA.Panel2.Controls.Add(this.fieldDefinitionControlBaselineScenario);
			this.splitContainerSCADA.Panel2.Controls.Add(this.propertyGridControl);
			// 
			// treeViewControlSCADA
			// 
			resources.ApplyResources(this.treeViewControlSCADA, "treeViewControlSCADA");
			this.treeViewControlSCADA.SyrofenContainerControlModel = null;
			this.treeViewControlSCADA.Name = "treeViewControlSCADA";
			this.treeViewControlSCADA.SelectPipeBreakRequested += new System.EventHandler(this.OnQuickAddPipeBreakClick);
			this.treeViewControlSCADA.SelectFireDemandRequested += new System.EventHandler(this.OnQuickAddFireClick);
			this.treeViewControlSCADA.SelectControlOverrideRequested += new System.EventHandler(this.OnControlOverridesClick);
			this.treeViewControlSCADA.SelectDemandAdjustmentRequested += new System.EventHandler(this.OnDemandAdjustmentsClick);
			this.treeViewControlSCADA.SelectShutdownRequested += new System.EventHandler(this.OnQuickAddShutdownClick);
			this.treeViewControlSCADA.SelectPowerOutageRequested += new System.EventHandler(this.OnQuickAddPowerOutageClick);
			// 
			// fieldDefinitionControlBaselineScenario
			// 
			this.fieldDefinitionControlBaselineScenario.ControlWidthPercent = 60;
			this.fieldDefinitionControlBaselineScenario.FieldDefinition = null;
			this.fieldDefinitionControlBaselineScenario.FieldDefinitionName = null;
			this.fieldDefinitionControlBaselineScenario.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlBaselineScenario.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlBaselineScenario, "fieldDefinitionControlBaselineScenario");
			this.fieldDefinitionControlBaselineScenario.ManualSizing = true;
			this.fieldDefinitionControlBaselineScenario.Name = "fieldDefinitionControlBaselineScenario";
			this.fieldDefinitionControlBaselineScenario.OverrideExtraEditButton = true;
			this.fieldDefinitionControlBaselineScenario.ReadOnlyDelegate = null;
			this.fieldDefinitionControlBaselineScenario.SupportsTooltips = false;
			this.fieldDefinitionControlBaselineScenario.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlBaselineScenario.UnitsContextMenu = false;
			this.fieldDefinitionControlBaselineScenario.UnitWidth = 0;
			this.fieldDefinitionControlBaselineScenario.UseDropdownButton = false;
			this.fieldDefinitionControlBaselineScenario.UseExtraEditButton2 = false;
			this.fieldDefinitionControlBaselineScenario.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlBaselineScenario_ComboSelectionCommitted);
			// 
			// propertyGridControl
			// 
			this.propertyGridControl.AllowModelChange = true;
			this.propertyGridControl.AmbiguousSelectionLabel = "";
			resources.ApplyResources(this.propertyGridControl, "propertyGridControl");
			this.propertyGridControl.ElementEditorModel = null;
			this.propertyGridControl.HasUserDefinedAmbiguousSelectionLabel = true;
			this.propertyGridControl.IgnoreEqualCheck = false;
			this.propertyGridControl.Name = "propertyGridControl";
			this.propertyGridControl.PropertyGridHelpVisible = false;
			this.propertyGridControl.PropertyGridToolbarVisible = false;
			this.propertyGridControl.ShowCustomizations = false;
			this.propertyGridControl.ShowToolbar = false;
			// 
			// SCADAWaterSimulatorForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.MaximizeBox = false;
			this.Name = "SCADAWaterSimulatorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.Activated += new System.EventHandler(this.SCADAWaterSimulatorForm_Activated);
			this.Deactivate += new System.EventHandler(this.SCADAWaterSimulatorForm_Deactivate);
			this.Shown += new System.EventHandler(this.SCADAWaterSimulatorForm_Shown);
			this.panelTopLevelClientArea.ResumeLayout(false);
			this.panelRibbon.ResumeLayout(false);
			this.panelRibbon.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.radRibbonBarSCADA)).EndInit();
			this.panelAreaBelowRibbon.ResumeLayout(false);
			this.panelWelcome.ResumeLayout(false);
			this.splitContainerSCADA.Panel1.ResumeLayout(false);
			this.splitContainerSCADA.Panel2.ResumeLayout(false);
			this.splitContainerSCADA.ResumeLayout(false);
			this.ResumeLayout(false);
		}

        private RadRibbonBar radRibbonBarSCADA;
		private System.Windows.Forms.Panel panelAreaBelowRibbon;

		private Syrofen.Framework.Windows.Forms.Components.PropertyGridControl propertyGridControl;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlBaselineScenario;
		private System.Windows.Forms.Panel panelRibbon;
        private System.Windows.Forms.SplitContainer splitContainerSCADA;
		private Syrofen.Water.Forms.UserControls.SCADA.UI.SCADAConnectSimulatorTreeViewControl treeViewControlSCADA;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Panel panelWelcome;
        private System.Windows.Forms.RichTextBox richTextBoxWelcome;
        #endregion
    }
}
