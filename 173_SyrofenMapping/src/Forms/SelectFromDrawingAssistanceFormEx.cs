/*
 * Shows a small always-on-top tool window that prompts the user to pick an element in a drawing
 * through an ISinglePick, with an optional search dialog and optional editable fields. The main
 * constructor stores the pick, feature manager, texts and additional-field data, builds the
 * designer controls, adds one FieldDefinitionControl per additional field name, then places the
 * window near the mouse. The InitializeEvents and DisposeEvents overrides attach and detach the
 * pick's SelectionEnded handler, which closes the window, and the editor model's FormatChanged
 * handler, which refreshes the field controls. Any close cancels the pick's selection and, off the
 * web platform, the feature manager's user interaction. UseFind turns on the Find button, which
 * runs a search dialog and passes a chosen id to the pick.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;

using Syrofen.Mapping.Support;
using System.Collections.Generic;

namespace Syrofen.Mapping.Forms {
    public class SelectFromDrawingAssistanceFormEx : SyrofenForm {
        /// <summary>
        /// Null until UseFind is called; while null the Find button's click does nothing.
        /// </summary>
        private HmIDCollection     m_validElementTypeIds;
        private bool               m_boolUseFindButton;
        private Label              m_label;
        private Button             buttonFind;
        /// <summary>
        /// Created on first access through FieldDefinitionControlsAdded; entries are kept in the
        /// order of AdditionalFieldNames, and that order is used to index AdditionalFieldDefaults.
        /// </summary>
        private IList<FieldDefinitionControl> m_fieldDefinitionControlsAdded;

        #region Public.Constructors

        /// <remarks> This ctor to support the WinForms Designer only.  Do not attempt to use this ctor otherwise. </remarks> 
        protected SelectFromDrawingAssistanceFormEx( SyrofenFormModel formModel ) : base( formModel ) {
            // Leaves SinglePick, FeatureManager and the texts unset, so the closing and event
            // handlers have no pick or feature manager to work with.
            InitializeComponent() ;
        }

        public SelectFromDrawingAssistanceFormEx( SyrofenFormModel formModel, ISinglePick singlePick, IFeatureManager featureManager ) : this( formModel, singlePick, featureManager, string.Empty, string.Empty ) { }

        /// <summary>
        /// Passes no additional field names, so SupportsAdditionalFields is false and no extra
        /// controls are built.
        /// </summary>
        public SelectFromDrawingAssistanceFormEx( SyrofenFormModel formModel, ISinglePick singlePick, IFeatureManager featureManager, string title, string prompt ) : this( formModel, singlePick, featureManager, title, prompt, string.Empty, new string[0], new object[0] ) { }

        /// <summary>
        /// The properties must be assigned before InitializeAdditionalFields, which reads
        /// AdditionalFieldNames, SinglePick and Width; additionalFieldNames must not be null
        /// because its Length is read.
        /// </summary>
        public SelectFromDrawingAssistanceFormEx( SyrofenFormModel formModel, ISinglePick singlePick, IFeatureManager featureManager, string title, string prompt, string additionalFieldNamePrompt, string[] additionalFieldNames, object[] additionalFieldDefaults ) : base( formModel ) {
            SinglePick                        = singlePick;
            FeatureManager                    = featureManager;
            Title                             = title;
            Prompt                            = prompt;
            AdditionalFieldNamePrompt         = additionalFieldNamePrompt;
            AdditionalFieldNames              = additionalFieldNames;
            AdditionalFieldDefaults           = additionalFieldDefaults;

            InitializeComponent();
            InitializeAdditionalFields();

            // Positioning runs after the additional fields are added, so the enlarged height is
            // used.
            Point mouseLocation = Control.MousePosition;
            Screen screen        = Screen.FromPoint( mouseLocation );

            // Centres the window horizontally on the cursor and puts it half its height below;
            // e.g. mouse (500,300) with a 200x100 form gives (400,350).
            var newLocation = new Point( mouseLocation.X - this.Width / 2, mouseLocation.Y + this.Height / 2 );
            // Each axis is clamped to the screen under the cursor; with a mouse X of 50 the raw X
            // of -50 becomes the screen's left edge. The Min clamp runs last, so a form wider than
            // the screen is aligned to the right edge.
            newLocation.X = Math.Max( newLocation.X, screen.Bounds.Left );
            newLocation.X = Math.Min( newLocation.X, screen.Bounds.Right - this.Width );
            newLocation.Y = Math.Max( newLocation.Y, screen.Bounds.Top );
            newLocation.Y = Math.Min( newLocation.Y, screen.Bounds.Bottom - this.Height );
            this.Location = newLocation;
        }

        #endregion

        #region Private.Methods

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectFromDrawingAssistanceFormEx));
            this.m_label = new System.Windows.Forms.Label();
            this.buttonFind = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_label
            // 
            resources.ApplyResources(this.m_label, "m_label");
            this.m_label.Name = "m_label";
            // 
            // buttonFind
            // 
            resources.ApplyResources(this.buttonFind, "buttonFind");
            this.buttonFind.Name = "buttonFind";
            this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
            // 
            // SelectFromDrawingAssistanceFormEx
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Info;
            this.Controls.Add(this.buttonFind);
            this.Controls.Add(this.m_label);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectFromDrawingAssistanceFormEx";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SelectFromDrawingAssistanceForm_Closing);
            this.ResumeLayout(false);
        }

        #endregion

        #region Public.Event.Handlers

		private void HandleSinglePick_SelectionEnded( Object sender, SelectionEndedEventArgs e ) {
            // Posts Close to the form's message queue so it runs after this handler returns, not
            // during the pick's raising of SelectionEnded.
            BeginInvoke(new MethodInvoker(this.Close));
        }

        private void SelectFromDrawingAssistanceForm_Closing( object sender, System.ComponentModel.CancelEventArgs e ) {
            // Runs on every close, including the one posted after SelectionEnded, as well as a
            // close by the user.
            SinglePick.CancelSelection();
            
            if( FeatureManager.PlatformType != Syrofen.Framework.Support.PlatformType.Web ) {
                FeatureManager.CancelUserInteraction();
            }
        }

        private void buttonFind_Click( object sender, EventArgs e ) {
            if( ValidElementTypeIds != null ) {
                DomainElementSearchFormModel searchFormModel = new DomainElementSearchFormModel( ValidElementTypeIds );
                DomainElementSearchForm searchForm           = new DomainElementSearchForm( searchFormModel );
                searchForm.AutoSelectOnSingleResult          = true;
                // -1 stays as the id unless the dialog returns OK with a positive selection.
                int selectedId = -1;
                bool successfulThirdPartySelection = false;

                // Dialog goes away! Important!
                if( FormLibrary.ShowDialog( searchForm, this, false ) == DialogResult.OK ) {
                    // Only ids greater than zero count as a selection; zero or negative leaves the
                    // pick untouched.
                    if( searchFormModel.SelectedItem > 0 ) {
                        successfulThirdPartySelection = true;
                        selectedId = searchFormModel.SelectedItem;
                    }
                }

                // The selected id has already been copied out of the model, so the dialog can be
                // disposed before the pick is driven.
                searchForm.Dispose();

                if( successfulThirdPartySelection ) {
                    if( FeatureManager.PlatformType == Syrofen.Framework.Support.PlatformType.Web ) {
                        // On the web platform pending window messages are pumped before the
                        // element is selected.
                        System.Windows.Forms.Application.DoEvents();
                    }

                    SinglePick.SelectElement( selectedId );

                    // Don't do this at any time web for a few reasons. First,
                    // the method doesn't currently support the web and would need
                    // some additional logic to do so. Second, the second select
                    // should bring up further dialogs so this is a problem.
                    if( FeatureManager.PlatformType != Syrofen.Framework.Support.PlatformType.Web ) {
                        FeatureManager.CancelUserInteraction();
                    }
                }
            }
        }

        private void ElementEditorModelBase_FormatChanged(object aobject, FormatChangeEventArgs afea) {
            // A format change re-reads all added field controls through the same path as the base
            // refresh.
            RefreshBoundControls(aobject, EventArgs.Empty); 
        }

        #endregion

        
        #region Public.Methods

        //------------------------------------------------------------------------------------------

        public void UseFind( int[] validElementTypeIds ) {
            // Wraps the raw ids in an HmIDCollection and defers to the overload below.
            UseFind( new HmIDCollection( validElementTypeIds ) );
        }

        //------------------------------------------------------------------------------------------

        public virtual void UseFind( HmIDCollection validElementTypeIds ) {
            // Setting UseFindButton also makes the Find button visible.
            m_validElementTypeIds = validElementTypeIds;
            UseFindButton         = true;
        }

        //------------------------------------------------------------------------------------------
        // Protected.Methods
        //------------------------------------------------------------------------------------------

        #region Protected.Event.Handlers

        protected override void RefreshBoundControls(object aoSender, EventArgs aea) {
            // Iterates an empty list when no additional fields were built.
            foreach( FieldDefinitionControl fieldDefinitionControl in FieldDefinitionControlsAdded ) {
                fieldDefinitionControl.RefreshControls();
            }
        }

        #endregion

        #region Protected.Methods

        protected override void InitializeEvents() {
            SinglePick.SelectionEnded += new SelectionEndedEventHandler( HandleSinglePick_SelectionEnded );

            // FormatChanged is only hooked when the pick's editor model is an
            // ElementEditorModelBase; reading EditorModel here throws when the pick has both or
            // neither editor model set.
            if( SupportsAdditionalFields && ( ElementEditorModelBase != null ) ) {
                ElementEditorModelBase.FormatChanged += ElementEditorModelBase_FormatChanged;
            }
        }

        //------------------------------------------------------------------------------------------
        
        protected override void DisposeEvents() {
            SinglePick.SelectionEnded -= HandleSinglePick_SelectionEnded;

            // Uses the same condition as InitializeEvents so only a handler that was attached is
            // removed.
            if( SupportsAdditionalFields && ( ElementEditorModelBase != null ) ) {
                ElementEditorModelBase.FormatChanged -= ElementEditorModelBase_FormatChanged;
            }
        }

        //------------------------------------------------------------------------------------------

        protected override void InitializeText() {
            // Blank title or prompt falls back to localized default text from TextManager.
            if( StringLibrary.IsBlank( Title ) ) {
                Text = DefaultTitle;
            }
            else {
                Text = Title;
            }

            if( StringLibrary.IsBlank( Prompt ) ) {
                m_label.Text = DefaultPrompt;
            }
            else {
                m_label.Text = Prompt;
            }
        }

        //------------------------------------------------------------------------------------------

        private void InitializeAdditionalFields() {
            if( SupportsAdditionalFields) {
                SuspendLayout();

                Label additionalFieldsLabel = new Label();
                Controls.Add(additionalFieldsLabel);
                additionalFieldsLabel.Text = AdditionalFieldNamePrompt;
                // The prompt label sits 6 pixels under the main label and spans the form width
                // minus a 2-pixel margin on each side.
                additionalFieldsLabel.Location = new Point(2, m_label.Location.Y + m_label.Height + 6);
                additionalFieldsLabel.Width = Width - 4;
                additionalFieldsLabel.TextAlign = ContentAlignment.BottomLeft;
                additionalFieldsLabel.PerformLayout();

                // Running total of the heights of the field controls placed so far; each new
                // control is stacked below the previous ones with a 2-pixel gap under the prompt
                // label.
                int currentLocationY = 0;

                foreach( string fieldName in AdditionalFieldNames ) {
                    FieldDefinitionControl fieldDefinitionControl = new FieldDefinitionControl();
                    fieldDefinitionControl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    Controls.Add(fieldDefinitionControl);

                    FieldDefinitionControlsAdded.Add(fieldDefinitionControl);
                    // The field definition is looked up by name in whichever editor model the pick
                    // carries.
                    fieldDefinitionControl.FieldDefinition = EditorModel.FieldDefinitionNamed(fieldName) as IBindingFieldDefinition;
                    // Count - 1 is the position of the current name, so AdditionalFieldDefaults
                    // needs at least as many entries as AdditionalFieldNames.
                    fieldDefinitionControl.FieldDefinition.Value = AdditionalFieldDefaults[FieldDefinitionControlsAdded.Count - 1];

                    fieldDefinitionControl.Location = new Point(2, additionalFieldsLabel.Location.Y + additionalFieldsLabel.Height + currentLocationY + 2);
                    fieldDefinitionControl.Width = Width - 4;
                    fieldDefinitionControl.PerformLayout();
                    currentLocationY += fieldDefinitionControl.Height;
                }

                // Grows the form to fit; e.g. a 23-pixel label and two 20-pixel controls give
                // currentLocationY 40 and add 23 + 40 + 8 = 71 pixels.
                Height = Height + additionalFieldsLabel.Height + currentLocationY + 8;

                ResumeLayout(true);
            }
        }

        #endregion

        #endregion

        #region Private.Properties

        private IList<FieldDefinitionControl> FieldDefinitionControlsAdded {
            get {
                if( m_fieldDefinitionControlsAdded == null ) {
                    m_fieldDefinitionControlsAdded = new List<FieldDefinitionControl>();
                }

                return m_fieldDefinitionControlsAdded;
            }
        }

        /// <summary>
        /// True only with at least one additional field name and a pick that is a
        /// SelectionSinglePick.
        /// </summary>
        private bool             SupportsAdditionalFields { get { return(( AdditionalFieldNames.Length > 0 ) && ( SelectionSinglePick != null )); } }
        private SelectionSinglePick SelectionSinglePick { get { return SinglePick as SelectionSinglePick; } }

        private IElementEditorModel EditorModel {
            get {
                // Exactly one of the two editor models must be set; the connected model is used
                // when only it is present.
                if((SelectionSinglePick.EditorModel != null) && (SelectionSinglePick.DisconnectedEditorModel == null)) {
                    return SelectionSinglePick.EditorModel;
                }
                else if((SelectionSinglePick.EditorModel == null) && (SelectionSinglePick.DisconnectedEditorModel != null)) {
                    return SelectionSinglePick.DisconnectedEditorModel;
                }
                else {
                    // Also reached when both editor models are set, not only when both are null.
                    throw new Exception("SelectionSinglePick both editor models are null.");
                }
            }
        }

        /// <summary>
        /// Null when the editor model is not an ElementEditorModelBase, which turns off the
        /// FormatChanged subscription.
        /// </summary>
        private ElementEditorModelBase ElementEditorModelBase { get { return EditorModel as ElementEditorModelBase; } }
        
        //------------------------------------------------------------------------------------------

        private string DefaultTitle                 { get { return TextManager.Current[     "selectFromDrawingTitle"  ]; } }
        private string          DefaultPrompt               { get { return TextManager.Current[     "selectFromDrawingPrompt" ]; } }
        
        private string          Title                       { get; set; }
        private string          Prompt                      { get; set; }
        private string          AdditionalFieldNamePrompt   { get; set; }
        private string[]        AdditionalFieldNames        { get; set; }
        private object[]        AdditionalFieldDefaults     { get; set; }
        /// <summary>
        /// The setter keeps the Find button's visibility in step with the flag.
        /// </summary>
        private bool            UseFindButton               { get { return m_boolUseFindButton; } set { m_boolUseFindButton = value; buttonFind.Visible = value; } }
        
        //------------------------------------------------------------------------------------------
        
        private HmIDCollection  ValidElementTypeIds         { get { return m_validElementTypeIds;   } }
        /// <summary>
        /// Set only by the main constructor; the designer constructor leaves it null.
        /// </summary>
        private ISinglePick       SinglePick                  { get; set; }
        private IFeatureManager   FeatureManager              { get; set; }

        #endregion
    }
}
