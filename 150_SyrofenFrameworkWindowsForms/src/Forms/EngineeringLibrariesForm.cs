/*
 * Lets the user browse engineering libraries in a tree, with a property grid beside it, and either
 * pick an element with Select (DialogResult OK) or leave with Close (Cancel). The
 * application-model constructors build an EngineeringLibraryEditorFormModel and chain to the
 * form-model constructor. That constructor calls InitializeBindings, which runs InitializeControl
 * once, guarded by Bound. InitializeControl loads the tree control and subscribes to selection
 * changes. HandleTreeNodeSelectionChanged decides whether Select is shown and stores the chosen
 * element and library in the form model, where the public properties read them. Element-change
 * events from two support channels refresh the property grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Forms
{
    /// <summary>
    /// This form will be used to edit engineering libraries.
    /// </summary>
    public class EngineeringLibrariesForm : SyrofenForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        protected void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( EngineeringLibrariesForm ) );
            this.engineeringLibraryControl = new Syrofen.Framework.Windows.Forms.Components.EngineeringLibraryControl();
            this.propertyGridControl = new Syrofen.Framework.Windows.Forms.Components.PropertyGridControl();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonSelect = new System.Windows.Forms.Button();
            this.panelParent = new System.Windows.Forms.Panel();
            this.splitterVertical = new System.Windows.Forms.Splitter();
            this.panelRight = new System.Windows.Forms.Panel();
            this.panelParent.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // engineeringLibraryControl
            // 
            resources.ApplyResources( this.engineeringLibraryControl, "engineeringLibraryControl" );
            this.engineeringLibraryControl.SyrofenContainerControlModel = null;
            this.engineeringLibraryControl.Name = "engineeringLibraryControl";
            this.helpProviderSyrofenForm.SetShowHelp( this.engineeringLibraryControl, ( (bool)( resources.GetObject( "engineeringLibraryControl.ShowHelp" ) ) ) );
            this.engineeringLibraryControl.TreeNodeChanged += new Syrofen.Framework.Adapting.TreeNodeChangedEventHandler( this.engineeringLibraryControl_TreeNodeChanged );
            // 
            // propertyGridControl
            // 
            this.propertyGridControl.AllowModelChange = true;
            this.propertyGridControl.AmbiguousSelectionLabel = "Ambiguous selection.  Select a single element.";
            resources.ApplyResources( this.propertyGridControl, "propertyGridControl" );
            this.propertyGridControl.ElementEditorModel = null;
            this.propertyGridControl.IgnoreEqualCheck = true;
            this.propertyGridControl.Name = "propertyGridControl";
            this.propertyGridControl.PropertyGridHelpVisible = true;
            this.propertyGridControl.PropertyGridToolbarVisible = true;
            this.propertyGridControl.ShowCustomizations = false;
            this.helpProviderSyrofenForm.SetShowHelp( this.propertyGridControl, ( (bool)( resources.GetObject( "propertyGridControl.ShowHelp" ) ) ) );
            this.propertyGridControl.ShowToolbar = false;
            // 
            // buttonClose
            // 
            resources.ApplyResources( this.buttonClose, "buttonClose" );
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.helpProviderSyrofenForm.SetShowHelp( this.buttonClose, ( (bool)( resources.GetObject( "buttonClose.ShowHelp" ) ) ) );
            this.buttonClose.Click += new System.EventHandler( this.buttonClose_Click );
            // 
            // buttonHelp
            // 
            resources.ApplyResources( this.buttonHelp, "buttonHelp" );
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp( this.buttonHelp, ( (bool)( resources.GetObject( "buttonHelp.ShowHelp" ) ) ) );
            // 
            // buttonSelect
            // 
            resources.ApplyResources( this.buttonSelect, "buttonSelect" );
            this.buttonSelect.Name = "buttonSelect";
            this.helpProviderSyrofenForm.SetShowHelp( this.buttonSelect, ( (bool)( resources.GetObject( "buttonSelect.ShowHelp" ) ) ) );
            this.buttonSelect.Click += new System.EventHandler( this.buttonSelect_Click );
            // 
            // panelParent
            // 
            resources.ApplyResources( this.panelParent, "panelParent" );
            this.panelParent.Controls.Add( this.propertyGridControl );
            this.panelParent.Controls.Add( this.splitterVertical );
            this.panelParent.Controls.Add( this.panelRight );
            this.panelParent.Name = "panelParent";
            this.helpProviderSyrofenForm.SetShowHelp( this.panelParent, ( (bool)( resources.GetObject( "panelParent.ShowHelp" ) ) ) );
            // 
            // splitterVertical
            // 
            resources.ApplyResources( this.splitterVertical, "splitterVertical" );
            this.splitterVertical.Name = "splitterVertical";
            this.helpProviderSyrofenForm.SetShowHelp( this.splitterVertical, ( (bool)( resources.GetObject( "splitterVertical.ShowHelp" ) ) ) );
            this.splitterVertical.TabStop = false;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add( this.engineeringLibraryControl );
            resources.ApplyResources( this.panelRight, "panelRight" );
            this.panelRight.Name = "panelRight";
            this.helpProviderSyrofenForm.SetShowHelp( this.panelRight, ( (bool)( resources.GetObject( "panelRight.ShowHelp" ) ) ) );
            // 
            // EngineeringLibrariesForm
            // 
            this.AcceptButton = this.buttonSelect;
            resources.ApplyResources( this, "$this" );
            this.CancelButton = this.buttonClose;
            this.Controls.Add( this.buttonSelect );
            this.Controls.Add( this.buttonHelp );
            this.Controls.Add( this.buttonClose );
            this.Controls.Add( this.panelParent );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EngineeringLibrariesForm";
            this.helpProviderSyrofenForm.SetShowHelp( this, ( (bool)( resources.GetObject( "$this.ShowHelp" ) ) ) );
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.panelParent.ResumeLayout( false );
            this.panelRight.ResumeLayout( false );
            this.ResumeLayout( false );

        }
        #endregion

        /// <summary>
        /// Fields marked protected are available to derived forms that override InitializeControl
        /// or LibraryFormModel.
        /// </summary>
        protected Syrofen.Framework.Windows.Forms.Components.EngineeringLibraryControl engineeringLibraryControl;
        private Button buttonClose;
        private Button buttonHelp;
        protected Button buttonSelect;
        protected PropertyGridControl propertyGridControl;
        private Panel panelParent;
        private Splitter splitterVertical;
        private Panel panelRight;

        #region Properties

        /// <summary>
        /// Returns whatever HandleTreeNodeSelectionChanged last stored in the form model. It is
        /// null until a selectable node whose library source is available has been chosen.
        /// </summary>
        public object SelectedEngineeringElement
        {
            get { return LibraryFormModel.SelectedEngineeringElement; }
        }

        public IEngineeringLibrary SelectedEngineeringLibrary
        {
            get { return LibraryFormModel.SelectedEngineeringLibrary; }
        }

        /// <summary>
        /// Builds the dictionary from the tree model's checked items at the moment of the call.
        /// </summary>
        public IDictionary<object, ICheckedEngineeringLibraryItem> CheckedEngineeringLibraryItems
        {
            get { return LibraryFormModel.EngineeringLibraryControlModel.TreeEditorModel.CheckedItems(); }
        }

        /// <summary>
        /// Write-only. It only toggles checkbox support on the tree model, so the form model must
        /// already exist, as it does in the constructor bodies below.
        /// </summary>
        public bool SupportsBatchLibraryImport
        {
            set { LibraryFormModel.EngineeringLibraryControlModel.TreeEditorModel.SetSupportsCheckBoxes( value ); }
        }
        #endregion

        /// <summary>
        /// Defaults to true, so the libraries are reloaded unless the refreshLibraries constructor
        /// passes false.
        /// </summary>
        private bool m_boolRefreshLibraries = true;

        /// <summary>
        /// Parameterless constructor for the designer. It creates no form model, and no bindings
        /// run.
        /// </summary>
        public EngineeringLibrariesForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A form constructor.
        /// </summary>
        /// <param name="aformmodel">The form model.</param>
        /// <param name="refreshLibraries">If True, the engineering libraries are reloaded from the datastore.
        ///                                If False, the engineering libraries have already been loaded.</param>
        public EngineeringLibrariesForm( SyrofenFormModel aformmodel, bool refreshLibraries )
            : base( aformmodel )
        {
            InitializeComponent();
            // Set before InitializeBindings, so InitializeControl passes the chosen value on to
            // LoadUserControl.
            this.RefreshLibraries = refreshLibraries;
            this.Text = TextManager.Current["engineeringlibrarytype"];
            // Binding happens here in the constructor. The Bound flag makes any later call to
            // InitializeBindings do nothing.
            this.InitializeBindings();
        }


        /// <summary>
        /// A form constructor.
        /// </summary>
        /// <param name="aformmodel">The form model.</param>
        public EngineeringLibrariesForm( SyrofenFormModel aformmodel )
            : base( aformmodel )
        {
            InitializeComponent();
            this.Text = TextManager.Current["engineeringlibrarytype"];
            this.InitializeBindings();
        }

        /// <summary>
        /// For example, the chain is this one, then the three-argument one with (false, null), then
        /// the four-argument string one, which wraps the name as {null} with an empty node-type
        /// array. With no node types, only checked items can enable Select.
        /// </summary>
        public EngineeringLibrariesForm( IApplicationModel applicationModel )
            : this( applicationModel, false, null )
        {
        }

        public EngineeringLibrariesForm( IApplicationModel applicationModel, bool isReadOnly, string engineeringLibraryTypeName )
            : this( applicationModel, isReadOnly, engineeringLibraryTypeName, new EngineeringLibraryExplorerTreeNodeType[ 0 ] )
        {
        }

        /// <summary>
        /// Passes string.Empty as the label to preselect.
        /// </summary>
        public EngineeringLibrariesForm( IApplicationModel applicationModel, bool isReadOnly, string[] engineeringLibraryTypeNames, EngineeringLibraryExplorerTreeNodeType[] nodeTypesToSelect )
            : this( new EngineeringLibraryEditorFormModel( applicationModel,
                                                           isReadOnly,
                                                           engineeringLibraryTypeNames,
                                                           nodeTypesToSelect,
                                                           string.Empty ) )
        {
        }

        public EngineeringLibrariesForm( IApplicationModel applicationModel, bool isReadOnly, string[] engineeringLibraryTypeNames, EngineeringLibraryExplorerTreeNodeType[] nodeTypesToSelect, string engineeringReferenceLabelToPreselect )
            : this( new EngineeringLibraryEditorFormModel( applicationModel,
                                                           isReadOnly,
                                                           engineeringLibraryTypeNames,
                                                           nodeTypesToSelect,
                                                           engineeringReferenceLabelToPreselect ) )
        {
        }

        /// <summary>
        /// Checkbox support is turned on only after the chained constructor has already loaded the
        /// tree in InitializeControl.
        /// </summary>
        public EngineeringLibrariesForm( IApplicationModel applicationModel, bool isReadOnly, string[] engineeringLibraryTypeNames, EngineeringLibraryExplorerTreeNodeType[] nodeTypesToSelect, bool supportsBatchLibraryImport )
            : this( new EngineeringLibraryEditorFormModel( applicationModel,
                                                           isReadOnly,
                                                           engineeringLibraryTypeNames,
                                                           nodeTypesToSelect ) )
        {
            this.SupportsBatchLibraryImport = supportsBatchLibraryImport;
        }

        public EngineeringLibrariesForm( IApplicationModel applicationModel, bool isReadOnly, string engineeringLibraryTypeName, EngineeringLibraryExplorerTreeNodeType[] nodeTypesToSelect )
            : this( new EngineeringLibraryEditorFormModel( applicationModel,
                                                           isReadOnly, 
                                                           new string[] { engineeringLibraryTypeName },
                                                           nodeTypesToSelect ) )
        {
        }

        /// <summary>
        /// Same as the string[] overload above, but it also sets UseCheckboxes after the chained
        /// constructor has run.
        /// </summary>
        public EngineeringLibrariesForm( IApplicationModel applicationModel, bool isReadOnly, string engineeringLibraryTypeName, EngineeringLibraryExplorerTreeNodeType[] nodeTypesToSelect, bool supportsBatchLibraryImport )
            : this( new EngineeringLibraryEditorFormModel( applicationModel,
                                                           isReadOnly,
                                                           new string[] { engineeringLibraryTypeName },
                                                           nodeTypesToSelect ) )
        {
            this.SupportsBatchLibraryImport = supportsBatchLibraryImport;
            this.UseCheckboxes = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <remarks>
        /// Generated on: 7/25/2006
        /// </remarks>
        protected override void Dispose( bool disposing )
        {
            // On disposing, events are unhooked first while LibraryFormModel is still usable. The
            // form then disposes its own form model.
            if( disposing )
            {
                DisposeEvents();

                if( this.FormModel != null )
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

        public bool RefreshLibraries
        {
            get { return m_boolRefreshLibraries; }
            set { m_boolRefreshLibraries = value; }
        }

        public bool UseCheckboxes { get; set; }

        protected virtual void InitializeControl()
        {
            // The last argument is true only when the model is read-only and UseCheckboxes is set.
            this.engineeringLibraryControl.LoadUserControl( LibraryFormModel.EngineeringLibraryControlModel, this.propertyGridControl, this.RefreshLibraries, ( ( LibraryFormModel.IsReadOnly ) && ( UseCheckboxes ) ) );
            this.LibraryFormModel.EngineeringLibraryControlModel.TreeEditorModel.TreeNodeSelectionChanged += new TreeNodeSelectionChangedEventHandler( HandleTreeNodeSelectionChanged );
            // If the tree already has a selected node, for instance a preselected reference, the
            // handler runs at once so Select matches it. Otherwise Select starts disabled and
            // hidden.
            if( LibraryFormModel.EngineeringLibraryControlModel.TreeEditorModel.SelectedNodeModel != null )
            {
                HandleTreeNodeSelectionChanged( this, new TreeNodeSelectionChangedEventArgs( LibraryFormModel.EngineeringLibraryControlModel.TreeEditorModel.SelectedNodeModel ) );
            }
            else
            {
                this.buttonSelect.Enabled = false;
                this.buttonSelect.Hide();
            }

            //leave in case HelpVisible for PropertyGrid is turned back on.
            this.propertyGridControl.PropertyGrid.HelpVisible = false;
        }

        protected override void SyrofenForm_Load( object sender, EventArgs e )
        {
            // In the designer there is no form model, so loading stops before the base load and
            // the settings.
            if( this.DesignMode )
            {
                return;
            }
            base.SyrofenForm_Load( sender, e );
            // Saved form settings are applied after the base load.
            LoadSettings();
        }

        protected override void SyrofenForm_Closing( object sender, CancelEventArgs e )
        {
            // Settings are saved before the base closing logic runs.
            SaveSettings();
            base.SyrofenForm_Closing( sender, e );
        }

        #region Save, Load, Initialize

        protected override void LoadSettings()
        {
            LoadFormSettings();
        }

        protected override void SaveSettings()
        {
            SaveFormSettings();
        }

        /// <summary>
        /// Initializes the bindings.
        /// </summary>
        protected override void InitializeBindings()
        {
            // InitializeControl subscribes an event handler, so running it twice would attach the
            // handler twice.
            if( this.Bound == false )
            {
                this.InitializeControl();
                // Uses a fixed help id instead of the form model's HelpId.
                InitializeHelpEx( this.buttonHelp, "35005" );
                this.Bound = true;
            }
        }

        /// <summary>
        /// Initializes the visuals.
        /// </summary>
        protected override void InitializeVisually()
        {
            this.Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["engineeringlibrary"];
        }

        /// <summary>
        /// Initializes the text.
        /// </summary>
        protected override void InitializeText()
        {
        }

        protected override void InitializeEvents()
        {
            // The same handler listens on both the form model's channel and the application
            // model's channel. DisposeEvents must remove both.
            LibraryFormModel.SupportElementEventChannel.ElementsChanged += new DomainElementsChangeHandler( this.SupportElementEventChannel_ElementsChanged );
            LibraryFormModel.EngineeringLibraryControlModel.AppModel.SupportElementEventChannel.ElementsChanged += new DomainElementsChangeHandler( this.SupportElementEventChannel_ElementsChanged );
        }

        protected override void DisposeEvents()
        {
            LibraryFormModel.SupportElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler( this.SupportElementEventChannel_ElementsChanged );
            LibraryFormModel.EngineeringLibraryControlModel.AppModel.SupportElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler( this.SupportElementEventChannel_ElementsChanged );
        }

        protected override void RefreshBoundControls( object aoSender, EventArgs aea )
        {
            this.propertyGridControl.RefreshControls();
        }

        #endregion

        private bool m_boolBound;

        private bool Bound
        {
            get { return m_boolBound; }
            set { m_boolBound = value; }
        }

        /// <summary>
        /// Enabling starts as false. It becomes true when checkboxes are on and at least one item
        /// is checked, or when the selected node's Type equals any entry of NodeTypeToSelect. For
        /// example, with NodeTypeToSelect = {T} and a selected node of type T, enable is true.
        /// Select is then usable only in read-only mode.
        /// </summary>
        protected void HandleTreeNodeSelectionChanged( object aobject, TreeNodeSelectionChangedEventArgs e )
        {
            if( this.engineeringLibraryControl.TreeEditorModel == null )
            {
                return;
            }

            bool enable = false;
            
            if( this.engineeringLibraryControl.TreeEditorModel.SupportsCheckBoxes &&
                this.engineeringLibraryControl.TreeEditorModel.CheckedItems().Count > 0 )
            {
                enable = true;
            }

            for( int i = 0; i < LibraryFormModel.NodeTypeToSelect.Length; i++ )
            {
                // The enum values are cast to int to compare them with the node model's integer
                // Type.
                enable = enable || ( e.Selection.Type == (int)LibraryFormModel.NodeTypeToSelect[ i ] );
            }

            // This first pass sets the button before library source availability is checked. The
            // second pass below gives the final state.
            this.buttonSelect.Enabled = enable && LibraryFormModel.IsReadOnly;

            //fix visuals
            if( !buttonSelect.Enabled )
            {
                buttonSelect.Hide();
            }
            else
            {
                buttonSelect.Show();
            }

            if( enable )
            {
                // For reference, folder and library nodes, a selection also needs the library
                // source to be available. Only then are the element and library stored. When it
                // fails, the previously stored values are kept.
                if( e.Selection is EngineeringReferenceNodeModel )
                {
                    enable = enable && ( (EngineeringReferenceNodeModel)e.Selection ).Library.IsSourceAvailable();
                    if( enable )
                    {
                        this.LibraryFormModel.SelectedEngineeringElement = ( (EngineeringReferenceNodeModel)e.Selection ).EngineeringReference;
                        this.LibraryFormModel.SelectedEngineeringLibrary = ( (EngineeringReferenceNodeModel)e.Selection ).EngineeringReference.EngineeringLibrary;
                    }
                }
                if( e.Selection is LibraryFolderNodeModel )
                {
                    enable = enable && ( (LibraryFolderNodeModel)e.Selection ).Library.IsSourceAvailable();
                    if( enable )
                    {
                        this.LibraryFormModel.SelectedEngineeringElement = ( (LibraryFolderNodeModel)e.Selection ).FolderElement;
                        this.LibraryFormModel.SelectedEngineeringLibrary = ( (LibraryFolderNodeModel)e.Selection ).Library;
                    }
                }
                if( e.Selection is LibraryNodeModel )
                {
                    enable = enable && ( (LibraryNodeModel)e.Selection ).Library.IsSourceAvailable();
                    if( enable )
                    {
                        // A library node is both the selected element and the selected library, so
                        // the stored element is cast back to IEngineeringLibrary.
                        this.LibraryFormModel.SelectedEngineeringElement = ( (LibraryNodeModel)e.Selection ).Library;
                        this.LibraryFormModel.SelectedEngineeringLibrary = (IEngineeringLibrary)this.LibraryFormModel.SelectedEngineeringElement;
                    }
                }
            }

            // The final button state, now including the source-availability check.
            this.buttonSelect.Enabled = enable && LibraryFormModel.IsReadOnly;
            //fix visuals
            if( !buttonSelect.Enabled )
            {
                buttonSelect.Hide();
            }
            else
            {
                buttonSelect.Show();
            }
        }

        #region Properties

        /// <summary>
        /// An alternate model that allows the parameterization of the engineering library tree.
        /// </summary>
        protected virtual EngineeringLibraryEditorFormModel LibraryFormModel
        {
            // The direct cast throws if FormModel is not an EngineeringLibraryEditorFormModel. It
            // is virtual so derived forms can supply their own model.
            get { return (EngineeringLibraryEditorFormModel)FormModel; }
        }

        #endregion

        #region Event Handlers

        private void buttonClose_Click( object sender, EventArgs e )
        {
            try
            {
                // The tree edits are committed before closing. On failure the error is shown, and
                // DialogResult is reset to None so the button's designer-set Cancel result does
                // not close the dialog.
                LibraryFormModel.EngineeringLibraryControlModel.TreeEditorModel.Commit();
            }
            catch( Exception ex )
            {
                MessageBox.Show( this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
                this.DialogResult = DialogResult.None;
                return;
            }

            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        
        private void buttonSelect_Click( object sender, EventArgs e )
        {
            // In checkbox mode, Select with nothing checked shows a warning and leaves the dialog
            // open.
            if( engineeringLibraryControl.TreeEditorModel.SupportsCheckBoxes &&
                engineeringLibraryControl.TreeEditorModel.CheckedItems().Count == 0 )
            {
                this.ShowWarning( TextManager.Current[ "EngLibraries_NoCheckedItems" ] );
                return;
            }

            // The Select button has no DialogResult of its own, so OK is set here before closing.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void SupportElementEventChannel_ElementsChanged( object sender, DomainElementsChangedEventArgs e )
        {
            // Any element change on either subscribed channel refreshes the property grid.
            RefreshBoundControls( sender, e );
        }

        private void engineeringLibraryControl_TreeNodeChanged( object aobject, TreeNodeChangedEventArgs e )
        {
            // Only check-state changes in read-only mode matter here. Select becomes visible and
            // enabled exactly when at least one item is checked.
            if( e.TreeNodeChangedType == TreeNodeChangedType.CheckChanged &&
                LibraryFormModel.IsReadOnly )
            {
                buttonSelect.Visible = LibraryFormModel.EngineeringLibraryControlModel.TreeEditorModel.CheckedItems().Count > 0;
                buttonSelect.Enabled = buttonSelect.Visible;
            }
        }
        #endregion
    }
}
