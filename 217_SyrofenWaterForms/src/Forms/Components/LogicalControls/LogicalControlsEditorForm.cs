/*
 * Hosts a three-tab modeless editor for logical controls, conditions and actions, all driven by
 * one LogicalControlsEditorFormModel obtained by casting the base FormModel. The controls tab is
 * loaded when the form is first shown. The condition and action tab user controls are created on
 * demand and recorded in the TabLoaded table, which the commit, refresh and unload steps check
 * before touching them. Switching tabs commits the tab being left and then loads or refreshes the
 * one entered, and closing flushes the loaded tabs with LooseFocus before calling the model's Ok.
 * While an embedded editor runs a single selection, or the control wizard is open, the form hides
 * itself and reappears afterwards. Filter counts reported by the tab user controls are shown in
 * the status bar.
 */
namespace Syrofen.Water.Forms.Forms.Components.LogicalControls
{
   using System;
   using System.Collections;
   using System.ComponentModel;
   using System.Data;
   using System.Windows.Forms;

   using Support;
   using UserControls.Components.LogicalControls;

   using Syrofen.Framework.Application;
   using Syrofen.Support.Support;
   using Syrofen.Framework.Windows.Forms.Forms;
   using Syrofen.Framework.Windows.Forms.Library;
   using Syrofen.Framework.Windows.Forms.Support;
   using Syrofen.Support.User;
   using EditorModel.Components.LogicalControls;
   using Syrofen.Domain;

   /// <summary>Logical control editor form.</summary>
   public class LogicalControlsEditorForm : SyrofenModelessForm
   {
      #region Variables

      /// <summary>
      /// Help key passed to InitializeHelpEx for both the help button and the form itself, so
      /// context help from either resolves to the same topic.
      /// </summary>
      private const string HelpKey = "31208";
      /// <summary>
      /// Compared against FormModel.ApplicationDescription.HmiProduct when the form is shown, to
      /// decide whether the informational prompt is displayed.
      /// </summary>
      private const int StormNetworkHmiProduct = 4;

      private System.Windows.Forms.TabControl tabControlLogicalControls;
      private System.Windows.Forms.TabPage tabPageControls;
      private System.Windows.Forms.TabPage tabPageConditions;
      private System.Windows.Forms.TabPage tabPageActions;
      /// <summary>
      /// Not created by InitializeComponent; it stays null until LoadActionTab runs
      /// InitializeControlActionTabPageUserControl, which is why SaveSettings null-checks it and
      /// other callers check TabLoaded[2] first.
      /// </summary>
      private Syrofen.Water.Forms.UserControls.Components.LogicalControls.ControlActionTabPageUserControl controlActionTabPageUserControl;
      private Syrofen.Water.Forms.UserControls.Components.LogicalControls.LogicalControlTabPageUserControl logicalControlTabPageUserControl;
      /// <summary>
      /// Like the action control, this stays null until LoadConditionsTab creates it through
      /// InitializeControlConditionTabPageUserControl.
      /// </summary>
      private Syrofen.Water.Forms.UserControls.Components.LogicalControls.ControlConditionTabPageUserControl controlConditionTabPageUserControl;
      private System.Windows.Forms.StatusBar statusBarFilter;
      private System.Windows.Forms.StatusBarPanel statusBarPanelFilter;
      private System.Windows.Forms.StatusBarPanel statusBarPanelFilterStatus;
      private System.Windows.Forms.Button buttonHelp;
      private System.ComponentModel.Container components = null;
      /// <summary>
      /// Backing store for TabLoaded, created on first access; it maps a tab index to a boxed bool
      /// saying whether that tab's user control has been loaded and wired to the model.
      /// </summary>
      private IDictionary m_dictionaryTabLoaded = null;
      /// <summary>
      /// Defaults to 0, which matches the designer's initial SelectedIndex of 0, so the first tab
      /// change commits the controls tab.
      /// </summary>
      private int m_intPreviouslySelectedIndex;
      /// <summary>
      /// Set only for the duration of the Deactivate handler, so a nested Deactivate raised while
      /// focus is being moved returns early instead of re-entering.
      /// </summary>
      private bool m_boolDeactivating;
      private bool m_boolClosingForm;
      /// <summary>
      /// A value of -1 means no pending filter; LoadLogicalControls applies a filter only when both
      /// this and FilterElementID are above zero.
      /// </summary>
      private int m_intFilterElementTypeID = -1;
      private int m_intFilterElementID = -1;

      #endregion  // Variables

      #region Constructors

      /// <summary>Initializes a new instance of the LogicalControlsEditorForm class.</summary>
      /// <param name="aformModel">Form Model</param>
      public LogicalControlsEditorForm( SyrofenFormModel aformModel ) : base( aformModel )
      {
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();
      }


      /// <summary>Clean up any resources being used.</summary>
      /// <param name="disposing">True to dispose of all resources.</param>
      protected override void Dispose( bool disposing )
      {
         // Only a real Dispose call (disposing true) releases the designer component container; a
         // finalizer pass skips it and goes straight to the base class.
         if ( disposing )
         {
            if ( components != null )
            {
               components.Dispose();
            }
         }

         base.Dispose( disposing );
      }


      /// <summary>Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogicalControlsEditorForm));
         this.tabControlLogicalControls = new System.Windows.Forms.TabControl();
         this.tabPageControls = new System.Windows.Forms.TabPage();
         this.logicalControlTabPageUserControl = new Syrofen.Water.Forms.UserControls.Components.LogicalControls.LogicalControlTabPageUserControl();
         this.buttonHelp = new System.Windows.Forms.Button();
         this.tabPageConditions = new System.Windows.Forms.TabPage();
         this.tabPageActions = new System.Windows.Forms.TabPage();
         this.statusBarFilter = new System.Windows.Forms.StatusBar();
         this.statusBarPanelFilter = new System.Windows.Forms.StatusBarPanel();
         this.statusBarPanelFilterStatus = new System.Windows.Forms.StatusBarPanel();
         this.panelTopLevelClientArea.SuspendLayout();
         this.tabControlLogicalControls.SuspendLayout();
         this.tabPageControls.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFilter)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFilterStatus)).BeginInit();
         this.SuspendLayout();
         // 
         // panelTopLevelClientArea
         // 
         this.panelTopLevelClientArea.Controls.Add(this.tabControlLogicalControls);
         this.panelTopLevelClientArea.Controls.Add(this.statusBarFilter);
         this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
         resources.ApplyResources(this.panelTopLevelClientArea, "panelTopLevelClientArea");
         // 
         // tabControlLogicalControls
         // 
         resources.ApplyResources(this.tabControlLogicalControls, "tabControlLogicalControls");
         this.tabControlLogicalControls.Controls.Add(this.tabPageControls);
         this.tabControlLogicalControls.Controls.Add(this.tabPageConditions);
         this.tabControlLogicalControls.Controls.Add(this.tabPageActions);
         this.tabControlLogicalControls.Name = "tabControlLogicalControls";
         this.tabControlLogicalControls.SelectedIndex = 0;
         this.helpProviderSyrofenForm.SetShowHelp(this.tabControlLogicalControls, ((bool)(resources.GetObject("tabControlLogicalControls.ShowHelp"))));
         this.tabControlLogicalControls.SelectedIndexChanged += new System.EventHandler(this.tabControlLogicalControls_SelectedIndexChanged);
         // 
         // tabPageControls
         // 
         this.tabPageControls.Controls.Add(this.logicalControlTabPageUserControl);
         this.tabPageControls.Controls.Add(this.buttonHelp);
         resources.ApplyResources(this.tabPageControls, "tabPageControls");
         this.tabPageControls.Name = "tabPageControls";
         this.helpProviderSyrofenForm.SetShowHelp(this.tabPageControls, ((bool)(resources.GetObject("tabPageControls.ShowHelp"))));
         // 
         // logicalControlTabPageUserControl
         // 
         resources.ApplyResources(this.logicalControlTabPageUserControl, "logicalControlTabPageUserControl");
         this.logicalControlTabPageUserControl.SyrofenContainerControlModel = null;
         this.logicalControlTabPageUserControl.IsDeactivating = false;
         this.logicalControlTabPageUserControl.Name = "logicalControlTabPageUserControl";
         this.helpProviderSyrofenForm.SetShowHelp(this.logicalControlTabPageUserControl, ((bool)(resources.GetObject("logicalControlTabPageUserControl.ShowHelp"))));
         this.logicalControlTabPageUserControl.ControlsFiltered += new Syrofen.Water.Forms.EditorModel.Components.LogicalControls.ControlsFilteredDelegate(this.logicalControlTabPageUserControl_ControlsFiltered);
         this.logicalControlTabPageUserControl.ControlWizardOpened += new System.EventHandler(this.logicalControlTabPageUserControl_ControlWizardOpened);
         this.logicalControlTabPageUserControl.ControlWizardClosed += new System.EventHandler(this.logicalControlTabPageUserControl_ControlWizardClosed);
         // 
         // buttonHelp
         // 
         resources.ApplyResources(this.buttonHelp, "buttonHelp");
         this.buttonHelp.Name = "buttonHelp";
         this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
         this.buttonHelp.UseVisualStyleBackColor = true;
         // 
         // tabPageConditions
         // 
         resources.ApplyResources(this.tabPageConditions, "tabPageConditions");
         this.tabPageConditions.Name = "tabPageConditions";
         this.helpProviderSyrofenForm.SetShowHelp(this.tabPageConditions, ((bool)(resources.GetObject("tabPageConditions.ShowHelp"))));
         // 
         // tabPageActions
         // 
         resources.ApplyResources(this.tabPageActions, "tabPageActions");
         this.tabPageActions.Name = "tabPageActions";
         this.helpProviderSyrofenForm.SetShowHelp(this.tabPageActions, ((bool)(resources.GetObject("tabPageActions.ShowHelp"))));
         // 
         // statusBarFilter
         // 
         resources.ApplyResources(this.statusBarFilter, "statusBarFilter");
         this.statusBarFilter.Name = "statusBarFilter";
         this.statusBarFilter.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelFilter,
            this.statusBarPanelFilterStatus});
         this.helpProviderSyrofenForm.SetShowHelp(this.statusBarFilter, ((bool)(resources.GetObject("statusBarFilter.ShowHelp"))));
         this.statusBarFilter.ShowPanels = true;
         // 
         // statusBarPanelFilter
         // 
         this.statusBarPanelFilter.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
         resources.ApplyResources(this.statusBarPanelFilter, "statusBarPanelFilter");
         // 
         // statusBarPanelFilterStatus
         // 
         resources.ApplyResources(this.statusBarPanelFilterStatus, "statusBarPanelFilterStatus");
         // 
         // LogicalControlsEditorForm
         // 
         resources.ApplyResources(this, "$this");
         this.Name = "LogicalControlsEditorForm";
         this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
         this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
         this.Deactivate += new System.EventHandler(this.LogicalControlsEditorForm_Deactivate);
         this.Shown += new System.EventHandler(this.LogicalControlsEditorForm_Shown);
         this.Leave += new System.EventHandler(this.LogicalControlsEditorForm_Leave);
         this.panelTopLevelClientArea.ResumeLayout(false);
         this.tabControlLogicalControls.ResumeLayout(false);
         this.tabPageControls.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFilter)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFilterStatus)).EndInit();
         this.ResumeLayout(false);

      }


      /// <summary>Selects the specified element on the correct tab of the Logical Control editor form.</summary>
      /// <param name="aintElementId">Element ID.</param>
      public void SelectElementId( int aintElementId )
      {
         // Ids of zero or below are ignored without any error. For a positive id, the tabs are
         // searched in order (controls, conditions, actions), and each tab's SelectElementId
         // returning -1 means the id was not found there.
         if ( aintElementId > 0 )
         {
            // A match on the controls tab leaves SelectedIndex unchanged, so the method ends here
            // without switching tabs.
            if ( logicalControlTabPageUserControl.SelectElementId( aintElementId ) == -1 )
            {
               // The conditions tab must be built before it can be searched, so it is loaded here
               // even if the user never opened it.
               if ( ! ( bool ) TabLoaded[ 1 /*Logical Control Condition tab*/ ] )
               {
                  LoadConditionsTab();
               }

               // Not found among conditions, so the action tab is loaded on demand and searched
               // next.
               if ( controlConditionTabPageUserControl.SelectElementId( aintElementId ) == -1 )
               {
                  if ( ! ( bool ) TabLoaded[ 2 /*Control Action tab*/ ] )
                  {
                     LoadActionTab();
                  }
               
                  // An id missing from all three tabs raises InvalidOperationException. The
                  // earlier lazy loads have already happened by then and are not undone.
                  if ( controlActionTabPageUserControl.SelectElementId( aintElementId ) == -1 )
                  {
                     string strMessage = "Id not found.";
                     throw new InvalidOperationException( strMessage );
                  }
                  else
                  {
                     // Assigning SelectedIndex raises SelectedIndexChanged when the index actually
                     // changes, which commits the previously shown tab and then filters and
                     // refreshes the action tab.
                     tabControlLogicalControls.SelectedIndex = 2;
                  }
               }
               else
               {
                  tabControlLogicalControls.SelectedIndex = 1;
               }
            }
         }
      }

      /// <summary>
      /// Routes a filter to the controls tab according to the element type. The first group of type
      /// ids clears the action filter and filters conditions by elementID; the second group clears
      /// the condition filter and filters actions by elementID. Any other type id matches no case
      /// and leaves both filters as they were.
      /// </summary>
      public void Filter( int elementTypeID, int elementID )
      {
         // Example: Filter(60, 5) falls into the second group, so SetConditionFilter(0, false)
         // runs and then SetActionFilter(5, true). Filter(12, 5) does the reverse.
         switch ( elementTypeID )
         {
            case 12:
            case 13:
            case 52:
            case 54:
            case 55:
            case 56:
            case 302:
            case 308:
               logicalControlTabPageUserControl.SetActionFilter( 0, false );
               logicalControlTabPageUserControl.SetConditionFilter( elementID, true );
               break;
            case 14:
            case 60:
            case 61:
            case 62:
            case 64:
            case 65:
            case 66:
            case 68:
            case 69:
            case 700:
               logicalControlTabPageUserControl.SetConditionFilter( 0, false );
               logicalControlTabPageUserControl.SetActionFilter( elementID, true );
               break;
         }
      }

      #endregion  // Constructors

      #region Properties


      /// <summary>
      /// Pending filter that callers may set before the form is shown. LoadLogicalControls consumes
      /// it once and then resets both values to -1.
      /// </summary>
      public int FilterElementTypeID
      {
         get
         {
            return m_intFilterElementTypeID;
         }
         set
         {
            m_intFilterElementTypeID = value;
         }
      }

      public int FilterElementID
      {
         get
         {
            return m_intFilterElementID;
         }
         set
         {
            m_intFilterElementID = value;
         }
      }
      #endregion  // Properties

      #region Overridden Methods


      /// <summary>Initialize controls' HTML help.</summary>
      protected override void InitializeBindings()
      {
         // Both the button and the form share HelpKey, so help requested from either control
         // resolves to the same key.
         InitializeHelpEx( buttonHelp, HelpKey );
         InitializeHelpEx( this, HelpKey );
      }


      /// <summary>Initialize text resources for form and controls.</summary>
      protected override void InitializeText()
      {
         // The window title is looked up by form name with the assigned project's label as an
         // argument. AssignedProject is dereferenced here without a null check, so a project must
         // be assigned before text initialization runs.
         this.Text = TextManager.Current[this.Name, LogicalControlsEditorFormModel.AssignedProject.Label];
         tabPageControls.Text = TextManager.Current[ tabPageControls.Name ];
         tabPageConditions.Text = TextManager.Current[ tabPageConditions.Name ];
         tabPageActions.Text = TextManager.Current[ tabPageActions.Name ];
      }


      /// <summary>Initialize graphic resources.</summary>
      protected override void InitializeVisually()
      {
         Icon = ( System.Drawing.Icon ) GraphicResourceManager.Current["logicalcontrol"];
      }


      /// <summary>Default data binding for form and its controls; triggered by Control Model change.</summary>
      /// <param name="aoSender">Reference to model (unused).</param>
      /// <param name="aea">Additional arguments (unused).</param>
      protected override void RefreshBoundControls( object aoSender, EventArgs aea )
      {
      }


      /// <summary>Initialize event handlers.</summary>
      /// <remarks>This event handler should be used sparingly; most events should stem from the model.</remarks>
      protected override void InitializeEvents()
      {
         base.InitializeEvents();
         // KeyPreview lets the form's KeyUp handler see F1 before the focused child control
         // consumes it.
         KeyPreview = true;
         HelpRequested += new System.Windows.Forms.HelpEventHandler(this.LogicalControlsEditorForm_HelpRequested);
         KeyUp += new KeyEventHandler( LogicalControlsEditorForm_KeyUp );
      }


      /// <summary>Remove event handlers.</summary>
      /// <remarks>This event handler should be used sparingly; most events should stem from the model.</remarks>
      protected override void DisposeEvents()
      {
         // Teardown mirrors the subscriptions made in LoadConditionsTab, LoadActionTab and
         // LoadLogicalControls. Removing with a new delegate instance works because C# delegate
         // equality compares target and method. Each lazily loaded tab is unwired and unloaded
         // only if its flag says it was loaded, and the flag is then reset.
         if ( ( bool ) TabLoaded[ 1 /*Logical Control Condition tab*/ ] )
         {
            LogicalControlsEditorFormModel.ControlConditionTabControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.SingleSelectionStarted -= new EventHandler( ControlConditionListViewEditorModel_SingleSelectionStarted );
            LogicalControlsEditorFormModel.ControlConditionTabControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.SingleSelectionEnded -= new EventHandler( ControlConditionListViewEditorModel_SingleSelectionEnded );
            controlConditionTabPageUserControl.UnloadUserControl();
            TabLoaded[ 1 /*Logical Control types tab*/ ] = false;
         }
         // The extra "is bool" test guards the unboxing cast, so a non-bool entry is treated as
         // not loaded instead of throwing.
         if ( TabLoaded[ 2 /*Control Action tab*/ ] is bool && ( bool ) TabLoaded[ 2 /*Control Action tab*/ ] )
         {
            LogicalControlsEditorFormModel.ControlActionTabControlModel.ControlActionListViewControlModel.ControlActionEditorModel.SingleSelectionStarted -= new EventHandler( ControlActionListViewEditorModel_SingleSelectionStarted );
            LogicalControlsEditorFormModel.ControlActionTabControlModel.ControlActionListViewControlModel.ControlActionEditorModel.SingleSelectionEnded -= new EventHandler( ControlActionListViewEditorModel_SingleSelectionEnded );
            LogicalControlsEditorFormModel.ControlActionTabControlModel.ControlActionListViewControlModel.ControlActionEditorModel.ItemsChanged -= new Framework.Adapting.ItemsChangedEventHandler( ControlActionListViewEditorModel_ItemsChanged );
            controlActionTabPageUserControl.UnloadUserControl();
            TabLoaded[ 2 /*Control Action tab*/ ] = false;
         }
         // The embedded editors on the controls tab are unsubscribed only when the assigned
         // project is non-null and open and DomainDataSet is non-null. Otherwise the nested model
         // chain is not walked at all.
         if ( LogicalControlsEditorFormModel.AssignedProject != null && LogicalControlsEditorFormModel.AssignedProject.IsOpen && LogicalControlsEditorFormModel.DomainDataSet != null )
         {
            LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.SingleSelectionStarted -= new EventHandler( ControlActionListViewEditorModel_SingleSelectionStarted );
            LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.SingleSelectionStarted -= new EventHandler( ControlConditionListViewEditorModel_SingleSelectionStarted );
            LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlElseActionEditorUserControlModel.LogicalControlActionEditorModel.SingleSelectionStarted -= new EventHandler( ControlActionListViewEditorModel_SingleSelectionStarted );
            LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.SingleSelectionEnded -= new EventHandler( ControlActionListViewEditorModel_SingleSelectionEnded );
            LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.SingleSelectionEnded -= new EventHandler( ControlConditionListViewEditorModel_SingleSelectionEnded );
            LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlElseActionEditorUserControlModel.LogicalControlActionEditorModel.SingleSelectionEnded -= new EventHandler( ControlActionListViewEditorModel_SingleSelectionEnded );
         }
         // The controls tab user control is unloaded unconditionally, unlike the two lazily loaded
         // tabs.
         logicalControlTabPageUserControl.UnloadUserControl();
      }


      /// <summary>Lock form's UI.</summary>
      /// <param name="aenabled">True to enabled.</param>
      protected override void LockDownForm( bool aenabled )
      {
         base.LockDownForm( aenabled );
      }


      /// <summary>Save form settings.</summary>
      protected override void SaveSettings()
      {
         // Layout settings are gathered only from the condition and action user controls. Either
         // may still be null if its tab was never opened, and then it contributes nothing.
         ArrayList childControlLayoutSettingsList = new ArrayList( 6 );

         if( controlActionTabPageUserControl != null )
         {
            childControlLayoutSettingsList.AddRange( controlActionTabPageUserControl.GetControlLayoutSettings() );  // If control action tab has not been initialized, nothing to loose
         }

         if ( controlConditionTabPageUserControl != null )
         {
            childControlLayoutSettingsList.AddRange( controlConditionTabPageUserControl.GetControlLayoutSettings() );  // If control condition tab has not been initialized, nothing to loose
         }

         // The child layouts are added to FormSettings before SaveFormSettings stores the window
         // bounds and maximized flag. LoadActionTab and LoadConditionsTab later read these same
         // settings back through SetControlLayoutSettings.
         FormModel.FormSettings.AddControls( childControlLayoutSettingsList );
         FormModel.SaveFormSettings( Left, Top, Width, Height, WindowState == FormWindowState.Maximized );
      }


      /// <summary>Load form settings.</summary>
      protected override void LoadSettings()
      {
         LoadFormSettings();
      }


      #endregion  // Overridden Methods

      #region Implementation

      /// <summary>Control settings (i.e. tabs, countries, currencies, etc.) are committed to their backend stores.</summary>
      private void CommitControls()
      {
         // Committing the controls tab means calling the form model's Ok, and only once that tab
         // has been loaded.
         if ( ( bool ) TabLoaded[ 0 /*Logical Control tab*/] )
         {
            LogicalControlsEditorFormModel.Ok();
         }
      }


      /// <summary>Control condition settings are committed to their backend stores.</summary>
      private void CommitConditions()
      {
         // For the conditions tab, committing is done by calling LooseFocus on its user control,
         // guarded by the loaded flag because the control may still be null.
         if ( ( bool ) TabLoaded[ 1 /*Control Condition tab*/ ] )
         {
            controlConditionTabPageUserControl.LooseFocus();
         }
      }


      /// <summary>Control action settings are committed to their backend stores.</summary>
      private void CommitActions()
      {         
         if ( ( bool ) TabLoaded[ 2 /*Action tab*/ ] )
         {
            controlActionTabPageUserControl.LooseFocus();
         }
      }


      /// <summary>
      /// Builds the action tab user control in code rather than in InitializeComponent, so its cost
      /// is paid only when the tab is first needed. The control is added hidden and docked to fill
      /// the page; LoadActionTab shows it once loading is complete.
      /// </summary>
      private void InitializeControlActionTabPageUserControl()
      {
         System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( LogicalControlsEditorForm ) );
         controlActionTabPageUserControl = new Syrofen.Water.Forms.UserControls.Components.LogicalControls.ControlActionTabPageUserControl();
         this.tabPageActions.Controls.Add( this.controlActionTabPageUserControl );
         // Hiding is skipped in design mode, so the designer still displays the control.
         if ( !DesignMode )
         {
            this.controlActionTabPageUserControl.Hide();
         }
         this.controlActionTabPageUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
         this.controlActionTabPageUserControl.Name = "controlActionTabPageUserControl";
      }



      /// <summary>
      /// Condition-tab counterpart of InitializeControlActionTabPageUserControl, with the same
      /// hide-in-runtime and fill-dock steps.
      /// </summary>
      private void InitializeControlConditionTabPageUserControl()
      {
         controlConditionTabPageUserControl = new Syrofen.Water.Forms.UserControls.Components.LogicalControls.ControlConditionTabPageUserControl();
         this.tabPageConditions.Controls.Add( this.controlConditionTabPageUserControl );
         if ( !DesignMode )
         {
            controlConditionTabPageUserControl.Hide();
         }
         controlConditionTabPageUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
         controlConditionTabPageUserControl.Name = "controlConditionTabPageUserControl";
      }


      #endregion  // Implementation

      #region Property Implementation

      /// <summary>Gets form cast as SyrofenFormModel.</summary>
      private Syrofen.Water.Forms.Application.Components.LogicalControls.LogicalControlsEditorFormModel LogicalControlsEditorFormModel
      {
         get
         {
            // A direct cast, so a FormModel of any other type throws InvalidCastException on first
            // use. Every model access in this form goes through this property.
            return ( Syrofen.Water.Forms.Application.Components.LogicalControls.LogicalControlsEditorFormModel ) FormModel;
         }
      }


      /// <summary>Gets storage for lazy-loading tab pages.</summary>
      private IDictionary TabLoaded
      {
         get
         {
            // Lazy creation means the table exists before any caller unboxes an entry.
            if ( m_dictionaryTabLoaded == null )
            {
               m_dictionaryTabLoaded = new System.Collections.Hashtable( 3 );
               // Keys 0 to 3 are seeded with false, so the (bool) casts in callers find a boxed
               // value for every tab index they use rather than a missing key.
               m_dictionaryTabLoaded[ 0 ] = false;
               m_dictionaryTabLoaded[ 1 ] = false;
               m_dictionaryTabLoaded[ 2 ] = false;
               m_dictionaryTabLoaded[ 3 ] = false;
            }
             
            return m_dictionaryTabLoaded;
         }
      }


      /// <summary>Gets and sets the previously selected tab page.</summary>
      /// <value>Any tabpage index.</value>
      private int PreviouslySelectedIndex
      {
         // Read and written only by the tab-change handler, which uses it to decide which tab to
         // commit.
         get { return m_intPreviouslySelectedIndex; }
         set { m_intPreviouslySelectedIndex = value; }
      }


      /// <summary>Gets and sets wether or not the form is in the process of deactivating.</summary>
      private bool IsDeactivating
      {
         get { return m_boolDeactivating; }
         set { m_boolDeactivating = value; }
      }


      /// <summary>Gets and sets wether or not the form is in the process of closing.</summary>
      private bool ClosingForm
      {
         get { return m_boolClosingForm; }
         set { m_boolClosingForm = value; }
      }


      #endregion  // Property Implementation

      #region Event Handlers

      /// <summary>
      /// ClosingForm is raised for the whole close sequence, so the Deactivate handler returns
      /// early if focus changes while tabs are flushed. The finally block clears the flag even when
      /// a commit throws.
      /// </summary>
      protected override void SyrofenForm_Closed( object sender, EventArgs e )
      {
         ClosingForm = true;

         try
         {
            // The action tab is flushed before the conditions tab, and both are flushed before Ok,
            // so edits pending in either list reach the model before it commits. The same order is
            // used in buttonClose_Click and SyrofenForm_Closing.
            if ( ( bool ) TabLoaded[ 2 /*Action tab*/ ] )
            {
               controlActionTabPageUserControl.LooseFocus();
            }
            if ( ( bool ) TabLoaded[ 1 /*Condition tab*/ ] )
            {
               controlConditionTabPageUserControl.LooseFocus();
            }
            
            // Ok is also called from SyrofenForm_Closing, so a normal close commits through the
            // model twice.
            LogicalControlsEditorFormModel.Ok();
            base.SyrofenForm_Closed( sender, e ); // Now necessary in order to save form settings (before associated objects get deleted)!
         } 
         finally
         {
            ClosingForm = false;
         }
      }


      /// <summary>
      /// Flushes any loaded condition and action tab, commits through the model, and then closes.
      /// Close goes on to raise the Closing and Closed handlers below, which repeat the flush.
      /// </summary>
      private void buttonClose_Click( object sender, EventArgs e )
      {
         if ( ( bool ) TabLoaded[ 2 /*Action tab*/ ] )
         {
            controlActionTabPageUserControl.LooseFocus();
         }
         if ( ( bool ) TabLoaded[ 1 /*Condition tab*/ ] )
         {
            controlConditionTabPageUserControl.LooseFocus();
         }

         LogicalControlsEditorFormModel.Ok();
         Close();
      }


      private void tabControlLogicalControls_SelectedIndexChanged( object sender, EventArgs e )
      {
         // The previous tab is committed only on a real change. Example: moving from tab 0 to tab
         // 2 calls CommitPreviousTab(0), records 2, and then loads the action tab if it is new
         // before filtering and refreshing it.
         if ( PreviouslySelectedIndex != tabControlLogicalControls.SelectedIndex )
         {
            CommitPreviousTab( PreviouslySelectedIndex );
         }

         // Updated before the new tab is loaded, so the next change commits the tab being entered
         // now.
         PreviouslySelectedIndex = tabControlLogicalControls.SelectedIndex;

         switch ( tabControlLogicalControls.SelectedIndex )
         {
            case 0:       // Logical Control tab
               // LoadLogicalControls already marks tab 0 as loaded when the form is shown, so
               // returning to this tab normally takes the refresh branch.
               if ( ! ( bool ) TabLoaded[ 0 /*Logical tab*/ ] )
               {
                  logicalControlTabPageUserControl.LoadUserControl( LogicalControlsEditorFormModel.LogicalControlTabControlModel );
                  LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.SingleSelectionStarted += new EventHandler( ControlActionListViewEditorModel_SingleSelectionStarted );
                  LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.SingleSelectionStarted += new EventHandler( ControlConditionListViewEditorModel_SingleSelectionStarted );
                  LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlElseActionEditorUserControlModel.LogicalControlActionEditorModel.SingleSelectionStarted += new EventHandler( ControlActionListViewEditorModel_SingleSelectionStarted );
                  LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.SingleSelectionEnded += new EventHandler( ControlActionListViewEditorModel_SingleSelectionEnded );
                  LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.SingleSelectionEnded += new EventHandler( ControlConditionListViewEditorModel_SingleSelectionEnded );
                  LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlElseActionEditorUserControlModel.LogicalControlActionEditorModel.SingleSelectionEnded += new EventHandler( ControlActionListViewEditorModel_SingleSelectionEnded );
                  TabLoaded[ 0 /*Loical Control tab*/ ] = true;
               }
               else
               {
                  // The wait cursor is restored in finally, so an exception during filtering or
                  // refreshing does not leave it stuck.
                  try
                  {
                     Cursor.Current = Cursors.WaitCursor;

                     logicalControlTabPageUserControl.Filter();
                     logicalControlTabPageUserControl.RefreshUserControl();
                  }
                  finally
                  {
                     Cursor.Current = Cursors.Default;
                  }
               }

               // Runs on both branches, so the controls tab is filtered again after a fresh load
               // as well as after a refresh.
               logicalControlTabPageUserControl.Filter();
               break;
            case 1:       // Control Condition tab
               // The conditions and action tabs are built on first visit and then filtered and
               // refreshed on every visit, including the first.
               if ( ! ( bool ) TabLoaded[ 1 /*Control Condition tab*/ ] )
               {
                  LoadConditionsTab();
               }
               controlConditionTabPageUserControl.Filter();
               controlConditionTabPageUserControl.RefreshUserControl();
               break;
            case 2:       // Action tab
               if ( ! ( bool ) TabLoaded[ 2 /*Action tab*/ ] )
               {
                  LoadActionTab();
               }
               controlActionTabPageUserControl.Filter();
               controlActionTabPageUserControl.RefreshUserControl();
               break;
         }
      }

      #region Tab Events

      /// <summary>
      /// For the tab being left, the editor model's Position is saved, set to -1 and then set back
      /// to the saved value, so the selection ends where it was. After that, the tab's commit
      /// method runs. Example: with position 4 on the conditions tab, Position goes 4, -1, 4, and
      /// then CommitConditions calls LooseFocus if the tab is loaded.
      /// </summary>
      private void CommitPreviousTab( int previouslySelectedIndex )
      {
         int intSelectedPosition = -1;

         // DO NOT Simplify switch to if/else, as it generated odd behavior during Acceptance Test #1-6
         switch ( previouslySelectedIndex )
         {
            case 0:       // Logical Control tab
               // The controls tab uses the list view model's ControlListViewEditorModel, while the
               // other two cases use the tab's editor user control model.
               intSelectedPosition = LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.Position;
               LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.Position = -1;
               LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.Position = intSelectedPosition;
               CommitControls();
               break;
            case 1:       // Control Condition tab
               // The condition and action cases read their tab models without checking TabLoaded,
               // because the commit helpers they call are the ones that check the flag.
               intSelectedPosition = LogicalControlsEditorFormModel.ControlConditionTabControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.Position;
               LogicalControlsEditorFormModel.ControlConditionTabControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.Position = -1;
               LogicalControlsEditorFormModel.ControlConditionTabControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.Position = intSelectedPosition;
               CommitConditions();
               break;
            case 2:       // Control Action tab
               intSelectedPosition = LogicalControlsEditorFormModel.ControlActionTabControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.Position;
               LogicalControlsEditorFormModel.ControlActionTabControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.Position = -1;
               LogicalControlsEditorFormModel.ControlActionTabControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.Position = intSelectedPosition;
               CommitActions();
               break;
         }
      }


      /// <summary>
      /// Builds and wires the action tab on first use. Layout is suspended and the page is hidden
      /// while the control is created, its events are attached, its model is loaded and saved
      /// layout is applied; then layout resumes and the page is shown. The loaded flag is set last,
      /// so it becomes true only if every earlier step completed.
      /// </summary>
      private void LoadActionTab()
      {
         Cursor.Current = Cursors.WaitCursor;

         // Hiding the page and suspending its layout keep the partly built control from being
         // drawn or laid out step by step while it is populated.
         this.tabPageActions.Hide();
         tabPageActions.SuspendLayout();
         InitializeControlActionTabPageUserControl();
         controlActionTabPageUserControl.ToolbarClicked += new EventHandler( controlActionTabPageUserControl_ToolbarClicked );
         controlActionTabPageUserControl.ControlsFiltered += new Syrofen.Water.Forms.EditorModel.Components.LogicalControls.ControlsFilteredDelegate( controlActionTabPageUserControl_ControlsFiltered );
         // The model is loaded into the control before the selection events are attached, and the
         // saved column layout is applied after loading.
         controlActionTabPageUserControl.LoadUserControl( LogicalControlsEditorFormModel.ControlActionTabControlModel );
         LogicalControlsEditorFormModel.ControlActionTabControlModel.ControlActionListViewControlModel.ControlActionEditorModel.SingleSelectionStarted += new EventHandler( ControlActionListViewEditorModel_SingleSelectionStarted );
         LogicalControlsEditorFormModel.ControlActionTabControlModel.ControlActionListViewControlModel.ControlActionEditorModel.SingleSelectionEnded += new EventHandler( ControlActionListViewEditorModel_SingleSelectionEnded );
         // Reads back the layout settings that SaveSettings collected from this control on a
         // previous session.
         controlActionTabPageUserControl.SetControlLayoutSettings( FormModel.FormSettings );
         LogicalControlsEditorFormModel.ControlActionTabControlModel.ControlActionListViewControlModel.ControlActionEditorModel.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler( ControlActionListViewEditorModel_ItemsChanged );
         tabPageActions.ResumeLayout( true );
         controlActionTabPageUserControl.Show();
         this.tabPageActions.Show();

         Cursor.Current = Cursors.Default;

         // From here on, commits, refreshes, SelectElementId and DisposeEvents treat this tab as
         // present.
         TabLoaded[ 2 /*Action tab*/ ] = true;
      }


      /// <summary>
      /// Condition-tab counterpart of LoadActionTab, using the same suspend, create, wire, load,
      /// apply-layout, resume and show order with the condition page, control and model.
      /// </summary>
      private void LoadConditionsTab()
      {
         Cursor.Current = Cursors.WaitCursor;

         tabPageConditions.Hide();
         tabPageConditions.SuspendLayout();
         InitializeControlConditionTabPageUserControl();
         controlConditionTabPageUserControl.ToolbarClicked += new EventHandler( controlConditionTabPageUserControl_ToolbarClicked );
         controlConditionTabPageUserControl.ControlsFiltered += new Syrofen.Water.Forms.EditorModel.Components.LogicalControls.ControlsFilteredDelegate( controlConditionTabPageUserControl_ControlsFiltered );
         controlConditionTabPageUserControl.LoadUserControl( LogicalControlsEditorFormModel.ControlConditionTabControlModel );
         LogicalControlsEditorFormModel.ControlConditionTabControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.SingleSelectionStarted += new EventHandler( ControlConditionListViewEditorModel_SingleSelectionStarted );
         LogicalControlsEditorFormModel.ControlConditionTabControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.SingleSelectionEnded += new EventHandler( ControlConditionListViewEditorModel_SingleSelectionEnded );
         controlConditionTabPageUserControl.SetControlLayoutSettings( FormModel.FormSettings );
         LogicalControlsEditorFormModel.ControlConditionTabControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler( ControlConditionListViewEditorModel_ItemsChanged );
         tabPageConditions.ResumeLayout( true );
         controlConditionTabPageUserControl.Show();
         this.tabPageConditions.Show();

         Cursor.Current = Cursors.Default;

         // Set only after all steps complete, so a failure part way leaves the tab marked as not
         // loaded.
         TabLoaded[ 1 /*Conditions tab*/ ] = true;
      }


      private void ControlConditionListViewEditorModel_SingleSelectionStarted(object sender, EventArgs e)
      {
         // Subscribed both for the conditions tab's own list and for the condition editor embedded
         // in the controls tab. The form hides while the single selection runs and reappears in
         // the matching Ended handler.
         this.Hide();
      }


      private void ControlConditionListViewEditorModel_SingleSelectionEnded(object sender, EventArgs e)
      {
         // The form is shown and brought to the front before the tab refresh, so the refresh
         // happens on the visible form. EndSelection is then called on the model in every case.
         this.Show();
         FormLibrary.BringToFrontAndFocus( this );

         // The soft refresh needs the tab's user control, which exists only once the tab is
         // loaded; selections started from the controls tab may end before then.
         if ( ( bool ) TabLoaded[ 1 /*Condition tab*/ ] )
         {
            controlConditionTabPageUserControl.SoftRefreshUserControl();
         }
         LogicalControlsEditorFormModel.EndSelection();
      }


      private void ControlActionListViewEditorModel_SingleSelectionStarted(object sender, EventArgs e)
      {
         this.Hide();
      }


      private void ControlActionListViewEditorModel_SingleSelectionEnded(object sender, EventArgs e)
      {
         this.Show();
         FormLibrary.BringToFrontAndFocus( this );

         if ( ( bool ) TabLoaded[ 2 /*Action tab*/ ] )
         {
            controlActionTabPageUserControl.SoftRefreshUserControl();
         }
         LogicalControlsEditorFormModel.EndSelection();
      }


      private void ControlConditionListViewEditorModel_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
      {
          // Only deletions matter here, and only while the controls tab is the selected tab,
          // because that is when its user control is refreshed.
          if (e.ItemChangeType == Syrofen.Framework.Adapting.ItemChangeType.Deleting)
          {
              int selectedTabIndex = tabControlLogicalControls.SelectedIndex;

              if (selectedTabIndex == 0)
              {
                  logicalControlTabPageUserControl.RefreshUserControl();
              }
          }
      }


      private void ControlActionListViewEditorModel_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
      {
      }


	  protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
	  {
         // Moving focus makes the focused child editor leave before the tabs are flushed; nested
         // is false here, unlike the toolbar and Deactivate calls. The tabs are then flushed
         // (actions first), the model commits through Ok, and the base Closing logic runs last.
         SelectNextControl( this, true, true, false, true );

         if ( ( bool ) TabLoaded[ 2 /*Action tab*/ ] )
         {
            controlActionTabPageUserControl.LooseFocus();
         }
         if ( ( bool ) TabLoaded[ 1 /*Condition tab*/ ] )
         {
            controlConditionTabPageUserControl.LooseFocus();
         }

		 LogicalControlsEditorFormModel.Ok();
	     base.SyrofenForm_Closing( sender, e );
     }


      private void controlConditionTabPageUserControl_ToolbarClicked(object sender, EventArgs e)
      {
         // Focus is first moved on from the current control and then parked on the help button, so
         // the editor that had focus is left whenever a toolbar button on the conditions tab is
         // clicked.
         SelectNextControl( this, true, true, true, true );
         this.buttonHelp.Select();
      }


      private void controlActionTabPageUserControl_ToolbarClicked( object sender, EventArgs e )
      {
         SelectNextControl( this, true, true, true, true );
         this.buttonHelp.Select();
      }


      /// <summary>
      /// Forces both lazy tabs to exist even if the user never opened them, so that a change on the
      /// controls tab shows up in the condition and action lists. Each tab is refreshed and then
      /// has LooseFocus called on it.
      /// </summary>
      private void logicalControlTabPageUserControl_LogicalControlsRefreshed( object sender, EventArgs e )
      {
         // Refresh Conditions tab
         // ----------------------
         if ( ! ( bool ) TabLoaded[ 1 /*Logical Control condition types tab*/ ] )
         {
            // The same on-demand loading as the tab-change handler, with the same cost of building
            // the control the first time.
            LoadConditionsTab();               
         }
         
         controlConditionTabPageUserControl.RefreshUserControl();
         controlConditionTabPageUserControl.LooseFocus();

         
         // Refresh Action tab
         // ------------------
         if ( ! ( bool ) TabLoaded[ 2 /*Control Action apply types tab*/ ] )
         {
            LoadActionTab();
         }

         controlActionTabPageUserControl.RefreshUserControl();
         controlActionTabPageUserControl.LooseFocus();
      }


      private void controlActionTabPageUserControl_ControlsFiltered( ControlsFilteredEventArgs e )
      {
         UpdateFilterStatus( e );
      }


      private void controlConditionTabPageUserControl_ControlsFiltered( ControlsFilteredEventArgs e )
      {
         UpdateFilterStatus( e );
      }


      private void logicalControlTabPageUserControl_ControlsFiltered( ControlsFilteredEventArgs e )
      {
         UpdateFilterStatus( e );
      }


      private void UpdateFilterStatus( ControlsFilteredEventArgs e )
      {
         // When ShowStatus is false, both panels are cleared. Otherwise the filter text is
         // formatted from the tab name and the two counts; for example, FilterCount 3 and
         // TotalCount 10 pass "3" and "10", written with the invariant culture so digits do not
         // vary by locale.
         if ( e.ShowStatus )
         {
            statusBarPanelFilter.Text = TextManager.Current["ControlsFilter", e.ControlTab.ToString(), e.FilterCount.ToString( System.Globalization.CultureInfo.InvariantCulture ), e.TotalCount.ToString( System.Globalization.CultureInfo.InvariantCulture )];
            statusBarPanelFilterStatus.Text = TextManager.Current["ControlsFilterStatus"];
         }
         else
         {
            statusBarPanelFilter.Text = string.Empty;
            statusBarPanelFilterStatus.Text = string.Empty;
         }
      }


      private void logicalControlTabPageUserControl_ControlWizardOpened( object sender, EventArgs e )
      {
         // The model's UI is locked and the form hidden while the control wizard is open; the
         // Closed handler reverses both steps.
         LogicalControlsEditorFormModel.LockUI();
         Hide();           
      }


      private void logicalControlTabPageUserControl_ControlWizardClosed( object sender, EventArgs e )
      {
         // The UI is unlocked, the owner window is re-enabled and the form is shown, whether or
         // not the wizard was cancelled.
         LogicalControlsEditorFormModel.UnlockUI();
         FormLibrary.EnableOwnerWindow( LogicalControlsEditorFormModel.OwnerWindow );
         Show();         

         // A refresh is skipped only when the arguments are CancelEventArgs with Cancel set. Plain
         // EventArgs, or CancelEventArgs with Cancel false, both refresh the controls tab and then
         // run the refreshed handler, which also refreshes the other two tabs.
         if ( ! ( e is System.ComponentModel.CancelEventArgs ) || ( e is System.ComponentModel.CancelEventArgs && ! ( ( System.ComponentModel.CancelEventArgs ) e ).Cancel ) )
         {
            logicalControlTabPageUserControl.RefreshUserControl();
            logicalControlTabPageUserControl.FullUIRefresh();
            logicalControlTabPageUserControl_LogicalControlsRefreshed( this, EventArgs.Empty );
         }
      }


      #endregion  // Tab events


      private void LogicalControlsEditorForm_Leave( object sender, EventArgs e )
      {
      }


      private void LogicalControlsEditorForm_Deactivate( object sender, EventArgs e )
      {
         // For whatever reason, child control Leave event doesn't get fired when control is off the tabstop.
         if ( Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning() ) { return; }
         if ( ClosingForm ) { return; }                                        // Do not execute if form is closing
         if ( IsDeactivating ) { return; }                                           //   or being deactivated
         if ( this.WindowState != FormWindowState.Normal ) { return; } //   or being minimized or maximized
         if( ApplicationLockType != ApplicationLockType.None ) { return; }    //   or forms cannot be manipulated or closed by the user
         if( Framework.Windows.Forms.Support.AnimationFormManager.Current.IsAnimating ) { return; }    //   or transitioning
         
         try 
         {
            // IsDeactivating is passed to the controls tab user control while focus is moved on,
            // so it can tell this programmatic focus change apart from a user one. The finally
            // block resets both flags even if moving focus throws.
            IsDeactivating = true;
            logicalControlTabPageUserControl.IsDeactivating = IsDeactivating;  // Pass to individual tables, making them historically more aware
            SelectNextControl( this, true, true, true, true );
         }
         finally 
         {
            IsDeactivating = false;
            logicalControlTabPageUserControl.IsDeactivating = IsDeactivating;  // Pass to individual tables, making them historically more aware
         }
      }


      protected override void SyrofenForm_Load( object sender, EventArgs e )
      {
         // Saved settings are loaded before the base load handler runs.
         LoadSettings();
         base.SyrofenForm_Load( sender, e );
      }


      /// <summary>Once the form has been displayed, perform additional lazy-loading of Tabs, etc.</summary>
      private void LogicalControlsEditorForm_Shown( object sender, EventArgs e )
      {
         // The controls tab is loaded here rather than in the constructor, after the form is on
         // screen. The other two tabs wait until they are first needed.
         LoadLogicalControls();

         // The note is shown through the stored-response message box helper keyed by
         // PromptKey.LogicalControlsStormSewerNote, with four engine display names substituted
         // into the prompt text.
         if( FormModel.ApplicationDescription.HmiProduct == StormNetworkHmiProduct )
         {
             Framework.Windows.Forms.Library.MessageBoxLibrary.ShowStoredResponseMessageBox(
                 PromptKey.LogicalControlsStormSewerNote,
                 DialogResult.OK,
                 this,
                 TextManager.Current["Prompt_LogicalControlsStormSewerNote_Prompt", TextManager.Current["hmiactivesubnumericalengine_gvfpressureengine"],
                                                                                    TextManager.Current["hmiactivesubnumericalengine_swmmengine"],
                                                                                    TextManager.Current["hmiactivesubnumericalengine_civilstormdynamicengine"],
                                                                                    TextManager.Current["hmiactivesubnumericalengine_gvfengine"]],
                 TextManager.Current["Prompt_LogicalControlsStormSewerNote_Caption"],
                 MessageBoxButtons.OK,
                 MessageBoxIcon.Information,
                 MessageBoxDefaultButton.Button1,
                 string.Empty,
                 string.Empty);
         }
      }


      /// <summary>Once the form has been displayed, perform additional lazy-loading of Tabs, etc.</summary>
      private void LoadLogicalControls()
      {
         // Control tab
         // -----------
         logicalControlTabPageUserControl.LoadUserControl( LogicalControlsEditorFormModel.LogicalControlTabControlModel );
         // Subscribes the refreshed event that keeps the other tabs in step with the controls tab,
         // and the six selection start and end events of the embedded editors. DisposeEvents
         // removes these again when the project conditions hold.
         logicalControlTabPageUserControl.LogicalControlsRefreshed += new EventHandler( logicalControlTabPageUserControl_LogicalControlsRefreshed );
         LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.SingleSelectionStarted += new EventHandler( ControlActionListViewEditorModel_SingleSelectionStarted );
         LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.SingleSelectionStarted += new EventHandler( ControlConditionListViewEditorModel_SingleSelectionStarted );
         LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlElseActionEditorUserControlModel.LogicalControlActionEditorModel.SingleSelectionStarted += new EventHandler( ControlActionListViewEditorModel_SingleSelectionStarted );
         LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.SingleSelectionEnded += new EventHandler( ControlActionListViewEditorModel_SingleSelectionEnded );
         LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.SingleSelectionEnded += new EventHandler( ControlConditionListViewEditorModel_SingleSelectionEnded );
         LogicalControlsEditorFormModel.LogicalControlTabControlModel.LogicalControlElseActionEditorUserControlModel.LogicalControlActionEditorModel.SingleSelectionEnded += new EventHandler( ControlActionListViewEditorModel_SingleSelectionEnded );

         // Marking the tab loaded here sends later visits to tab 0 down the refresh branch of the
         // tab-change handler instead of loading it again.
         TabLoaded[ 0 /*Logical Control tab*/ ] = true;
         statusBarPanelFilter.Text = string.Empty;

         // The pending filter is applied only when both values are positive; the -1 defaults, or a
         // zero, skip it.
         if (this.FilterElementTypeID > 0 && this.FilterElementID > 0)
         {
             this.Filter(this.FilterElementTypeID, this.FilterElementID);

             // Both values are reset to -1 so that the filter is consumed once and not reapplied.
             this.FilterElementTypeID = -1;
             this.FilterElementID = -1;
         }
      }

      #endregion  // Event Handlers
      private void LogicalControlsEditorForm_KeyUp( object sender, KeyEventArgs e )
      {
         // If user presses F1, respond (even if dialog is disabled and therefore receives no direct Windows messaging.)
         if ( e.KeyCode == Keys.F1 )
         {
            // Opens the help table of contents for this dialog and marks the key handled so that
            // it goes no further.
            HtmlHelp.ShowHelp( this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TOC, ( int ) HtmlHelpKeys.DialogLogicalControlsEditor );
            e.Handled = true;
         }
      }


      private void LogicalControlsEditorForm_HelpRequested( object sender, HelpEventArgs hlpevent )
      {
         // If user presses F1, respond (even if dialog is disabled and therefore receives no direct Windows messaging.)
         HtmlHelp.ShowHelp( this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TOC, ( int ) HtmlHelpKeys.DialogLogicalControlsEditor );
         // Marking the event handled stops the default help handling after the table of contents
         // has been opened.
         hlpevent.Handled = true;
      }

   }
}
