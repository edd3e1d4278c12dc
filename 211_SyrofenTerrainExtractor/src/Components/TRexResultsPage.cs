/*
 * A wizard page that shows terrain elevation results in a grid, takes a name for a physical
 * alternative, and exports the results to a text file. All its data comes from a results control
 * model, which it gets by casting the base class's UserControlModel, so that model must be loaded
 * before these members run. Entering the page resets the grid from its table model. Leaving it
 * stores the typed alternative name in the model, then applies elevations to the terrain model
 * points while a progress form is shown. The export button opens a save dialog whose callback
 * picks a delimiter from the chosen file's extension.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.TerrainExtractor.Application;
using Syrofen.TerrainExtractor.Adapting;
using Syrofen.TerrainExtractor.Support;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.TerrainExtractor.Components
{
    public partial class TRexResultsPage : SyrofenUserControl, IWizardPageControl
    {
        #region Component Designer generated code

        private System.Windows.Forms.RadioButton m_radioButtonNewAlternative;
        private System.Windows.Forms.RadioButton m_radioButtonUseExistingAlternative;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fieldDefinitionControlAlternatives;
        private System.Windows.Forms.GroupBox groupBoxAlternative;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl m_fgcElevationResults;
        private System.Windows.Forms.Button m_buttonExportData;
        private System.Windows.Forms.Label labelFinish;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fieldDefinitionControlParentAlternative;
        private System.Windows.Forms.TextBox m_textBoxPhysicalAlternativeName;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

        public TRexResultsPage()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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

        #region IWizardPageControl Interface

        /// <summary>
        /// Runs before the page is shown, whether the wizard moves forward or back. The type test
        /// skips the reset when the grid has no table model, as the designer leaves it, or has a
        /// model of another type.
        /// </summary>
        public void OnPreActivate(bool aboolforward)
        {
            // Synchronize internals to Model.
            //
            if (m_fgcElevationResults.TableModel is TRexElevationResultsTableEditorModel)
            ((TRexElevationResultsTableEditorModel)m_fgcElevationResults.TableModel).NotifyItemsReset();
        }

        public void OnPostActivate(bool aboolforward)
        {

        }

        public void OnPreDeactivate()
        {

        }

        /// <summary>
        /// Runs as the page is left. The text box value is copied into the model before the
        /// elevation update starts, so the model already holds the name during that update. The
        /// method returns true unless the update throws.
        /// </summary>
        public bool QueryDeactivate()
        {
            // Synchronize internals to Model
            //
            TRexResultsControlModel.TRexResultsEditorModel.NewPhysicalAlternativeName = 
                m_textBoxPhysicalAlternativeName.Text;

            //
            // Update elevations of terrain model points.
            //
            ProgressIndicatorForm pi = new ProgressIndicatorForm(true);
            // The task caption is looked up in the TextManager, so the shown text follows the
            // current language resources.
            pi.AddTask(TextManager.Current["ht.ElevationUpdateProgressTask"]);

            // The finally block closes the progress form even if UpdateModelElevations throws. In
            // that case the exception still propagates and no value is returned.
            try
            {
                TRexResultsControlModel.UpdateModelElevations(pi);
            }
            finally
            {
                // Close the Model Progress Indicator
                //
                pi.Close();
            }

            return true;
        }

        public bool QueryBackButtonEnable()
        {
            return true;
        }

        /// <summary>
        /// The wizard gets the same results control model that the page itself casts from
        /// UserControlModel.
        /// </summary>
        public IWizardPageControlModel WizardPageControlModel
        {
            get
            {
                return TRexResultsControlModel;
            }
        }

        public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
        {
            base.LoadUserControl(amodelUserControl);
        }

        public string HelpKeyword
        {
            get
            {
                return "33112";
            }
        }

		/// <summary>
		/// Only the two alternative field controls are refreshed here. The grid is brought up to
		/// date through NotifyItemsReset in OnPreActivate instead.
		/// </summary>
		protected override void RefreshBoundControls()
		{
            m_fieldDefinitionControlAlternatives.RefreshControls();
            m_fieldDefinitionControlParentAlternative.RefreshControls();
		}

        #endregion

        #region attributes

        TRexElevationResultsTableEditorModel TRexElevationResultsTableEditorModel
        {
            get
            {
                return TRexResultsControlModel.TRexElevationResultsTableEditorModel;
            }
        }

        /// <summary>
        /// A direct cast, so a model of any other type throws InvalidCastException, and a null
        /// model gives null.
        /// </summary>
        TRexResultsControlModel TRexResultsControlModel
        {
            get
            {
                return (TRexResultsControlModel)this.UserControlModel;
            }
        }


        #endregion

        #region InitializeComponent

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TRexResultsPage));
            this.groupBoxAlternative = new System.Windows.Forms.GroupBox();
            this.m_textBoxPhysicalAlternativeName = new System.Windows.Forms.TextBox();
            this.m_fieldDefinitionControlParentAlternative = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.m_fieldDefinitionControlAlternatives = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.m_radioButtonUseExistingAlternative = new System.Windows.Forms.RadioButton();
            this.m_radioButtonNewAlternative = new System.Windows.Forms.RadioButton();
            this.m_fgcElevationResults = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.m_buttonExportData = new System.Windows.Forms.Button();
            this.labelFinish = new System.Windows.Forms.Label();
            this.groupBoxAlternative.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxAlternative
            // 
            this.groupBoxAlternative.AccessibleDescription = ((string)(resources.GetObject("groupBoxAlternative.AccessibleDescription")));
            this.groupBoxAlternative.AccessibleName = ((string)(resources.GetObject("groupBoxAlternative.AccessibleName")));
            this.groupBoxAlternative.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxAlternative.Anchor")));
            this.groupBoxAlternative.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxAlternative.BackgroundImage")));
            this.groupBoxAlternative.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                               this.m_textBoxPhysicalAlternativeName,
                                                                                               this.m_fieldDefinitionControlParentAlternative,
                                                                                               this.m_fieldDefinitionControlAlternatives,
                                                                                               this.m_radioButtonUseExistingAlternative,
                                                                                               this.m_radioButtonNewAlternative});
            this.groupBoxAlternative.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxAlternative.Dock")));
            this.groupBoxAlternative.Enabled = ((bool)(resources.GetObject("groupBoxAlternative.Enabled")));
            this.groupBoxAlternative.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxAlternative.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxAlternative.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.groupBoxAlternative, resources.GetString("groupBoxAlternative.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.groupBoxAlternative, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxAlternative.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.groupBoxAlternative, resources.GetString("groupBoxAlternative.HelpString"));
            this.groupBoxAlternative.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxAlternative.ImeMode")));
            this.groupBoxAlternative.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxAlternative.Location")));
            this.groupBoxAlternative.Name = "groupBoxAlternative";
            this.groupBoxAlternative.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxAlternative.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxAlternative, ((bool)(resources.GetObject("groupBoxAlternative.ShowHelp"))));
            this.groupBoxAlternative.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxAlternative.Size")));
            this.groupBoxAlternative.TabIndex = ((int)(resources.GetObject("groupBoxAlternative.TabIndex")));
            this.groupBoxAlternative.TabStop = false;
            this.groupBoxAlternative.Text = resources.GetString("groupBoxAlternative.Text");
            this.groupBoxAlternative.Visible = ((bool)(resources.GetObject("groupBoxAlternative.Visible")));
            // 
            // m_textBoxPhysicalAlternativeName
            // 
            this.m_textBoxPhysicalAlternativeName.AccessibleDescription = ((string)(resources.GetObject("m_textBoxPhysicalAlternativeName.AccessibleDescription")));
            this.m_textBoxPhysicalAlternativeName.AccessibleName = ((string)(resources.GetObject("m_textBoxPhysicalAlternativeName.AccessibleName")));
            this.m_textBoxPhysicalAlternativeName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_textBoxPhysicalAlternativeName.Anchor")));
            this.m_textBoxPhysicalAlternativeName.AutoSize = ((bool)(resources.GetObject("m_textBoxPhysicalAlternativeName.AutoSize")));
            this.m_textBoxPhysicalAlternativeName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_textBoxPhysicalAlternativeName.BackgroundImage")));
            this.m_textBoxPhysicalAlternativeName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_textBoxPhysicalAlternativeName.Dock")));
            this.m_textBoxPhysicalAlternativeName.Enabled = ((bool)(resources.GetObject("m_textBoxPhysicalAlternativeName.Enabled")));
            this.m_textBoxPhysicalAlternativeName.Font = ((System.Drawing.Font)(resources.GetObject("m_textBoxPhysicalAlternativeName.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.m_textBoxPhysicalAlternativeName, resources.GetString("m_textBoxPhysicalAlternativeName.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.m_textBoxPhysicalAlternativeName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_textBoxPhysicalAlternativeName.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.m_textBoxPhysicalAlternativeName, resources.GetString("m_textBoxPhysicalAlternativeName.HelpString"));
            this.m_textBoxPhysicalAlternativeName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_textBoxPhysicalAlternativeName.ImeMode")));
            this.m_textBoxPhysicalAlternativeName.Location = ((System.Drawing.Point)(resources.GetObject("m_textBoxPhysicalAlternativeName.Location")));
            this.m_textBoxPhysicalAlternativeName.MaxLength = ((int)(resources.GetObject("m_textBoxPhysicalAlternativeName.MaxLength")));
            this.m_textBoxPhysicalAlternativeName.Multiline = ((bool)(resources.GetObject("m_textBoxPhysicalAlternativeName.Multiline")));
            this.m_textBoxPhysicalAlternativeName.Name = "m_textBoxPhysicalAlternativeName";
            this.m_textBoxPhysicalAlternativeName.PasswordChar = ((char)(resources.GetObject("m_textBoxPhysicalAlternativeName.PasswordChar")));
            this.m_textBoxPhysicalAlternativeName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_textBoxPhysicalAlternativeName.RightToLeft")));
            this.m_textBoxPhysicalAlternativeName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("m_textBoxPhysicalAlternativeName.ScrollBars")));
            this.helpProviderSyrofenForm.SetShowHelp(this.m_textBoxPhysicalAlternativeName, ((bool)(resources.GetObject("m_textBoxPhysicalAlternativeName.ShowHelp"))));
            this.m_textBoxPhysicalAlternativeName.Size = ((System.Drawing.Size)(resources.GetObject("m_textBoxPhysicalAlternativeName.Size")));
            this.m_textBoxPhysicalAlternativeName.TabIndex = ((int)(resources.GetObject("m_textBoxPhysicalAlternativeName.TabIndex")));
            this.m_textBoxPhysicalAlternativeName.Text = resources.GetString("m_textBoxPhysicalAlternativeName.Text");
            this.m_textBoxPhysicalAlternativeName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_textBoxPhysicalAlternativeName.TextAlign")));
            this.m_textBoxPhysicalAlternativeName.Visible = ((bool)(resources.GetObject("m_textBoxPhysicalAlternativeName.Visible")));
            this.m_textBoxPhysicalAlternativeName.WordWrap = ((bool)(resources.GetObject("m_textBoxPhysicalAlternativeName.WordWrap")));
            // 
            // m_fieldDefinitionControlParentAlternative
            // 
            this.m_fieldDefinitionControlParentAlternative.AccessibleDescription = ((string)(resources.GetObject("m_fieldDefinitionControlParentAlternative.AccessibleDescription")));
            this.m_fieldDefinitionControlParentAlternative.AccessibleName = ((string)(resources.GetObject("m_fieldDefinitionControlParentAlternative.AccessibleName")));
            this.m_fieldDefinitionControlParentAlternative.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_fieldDefinitionControlParentAlternative.Anchor")));
            this.m_fieldDefinitionControlParentAlternative.AutoScroll = ((bool)(resources.GetObject("m_fieldDefinitionControlParentAlternative.AutoScroll")));
            this.m_fieldDefinitionControlParentAlternative.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_fieldDefinitionControlParentAlternative.AutoScrollMargin")));
            this.m_fieldDefinitionControlParentAlternative.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_fieldDefinitionControlParentAlternative.AutoScrollMinSize")));
            this.m_fieldDefinitionControlParentAlternative.BackColor = System.Drawing.SystemColors.Control;
            this.m_fieldDefinitionControlParentAlternative.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_fieldDefinitionControlParentAlternative.BackgroundImage")));
            this.m_fieldDefinitionControlParentAlternative.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_fieldDefinitionControlParentAlternative.Dock")));
            this.m_fieldDefinitionControlParentAlternative.Enabled = ((bool)(resources.GetObject("m_fieldDefinitionControlParentAlternative.Enabled")));
            this.m_fieldDefinitionControlParentAlternative.FieldDefinition = null;
            this.m_fieldDefinitionControlParentAlternative.FieldDefinitionName = "";
            this.m_fieldDefinitionControlParentAlternative.Font = ((System.Drawing.Font)(resources.GetObject("m_fieldDefinitionControlParentAlternative.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.m_fieldDefinitionControlParentAlternative, resources.GetString("m_fieldDefinitionControlParentAlternative.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.m_fieldDefinitionControlParentAlternative, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_fieldDefinitionControlParentAlternative.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.m_fieldDefinitionControlParentAlternative, resources.GetString("m_fieldDefinitionControlParentAlternative.HelpString"));
            this.m_fieldDefinitionControlParentAlternative.HighReadOnlyColor = false;
            this.m_fieldDefinitionControlParentAlternative.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_fieldDefinitionControlParentAlternative.ImeMode")));
            this.m_fieldDefinitionControlParentAlternative.InputBackColor = System.Drawing.Color.Empty;
            this.m_fieldDefinitionControlParentAlternative.Location = ((System.Drawing.Point)(resources.GetObject("m_fieldDefinitionControlParentAlternative.Location")));
            this.m_fieldDefinitionControlParentAlternative.Name = "m_fieldDefinitionControlParentAlternative";
            this.m_fieldDefinitionControlParentAlternative.OverrideExtraEditButton = false;
            this.m_fieldDefinitionControlParentAlternative.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_fieldDefinitionControlParentAlternative.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fieldDefinitionControlParentAlternative, ((bool)(resources.GetObject("m_fieldDefinitionControlParentAlternative.ShowHelp"))));
            this.m_fieldDefinitionControlParentAlternative.Size = ((System.Drawing.Size)(resources.GetObject("m_fieldDefinitionControlParentAlternative.Size")));
            this.m_fieldDefinitionControlParentAlternative.StandardCheckBox = false;
            this.m_fieldDefinitionControlParentAlternative.TabIndex = ((int)(resources.GetObject("m_fieldDefinitionControlParentAlternative.TabIndex")));
            this.m_fieldDefinitionControlParentAlternative.UnitsContextMenu = true;
            this.m_fieldDefinitionControlParentAlternative.Visible = ((bool)(resources.GetObject("m_fieldDefinitionControlParentAlternative.Visible")));
            // 
            // m_fieldDefinitionControlAlternatives
            // 
            this.m_fieldDefinitionControlAlternatives.AccessibleDescription = ((string)(resources.GetObject("m_fieldDefinitionControlAlternatives.AccessibleDescription")));
            this.m_fieldDefinitionControlAlternatives.AccessibleName = ((string)(resources.GetObject("m_fieldDefinitionControlAlternatives.AccessibleName")));
            this.m_fieldDefinitionControlAlternatives.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_fieldDefinitionControlAlternatives.Anchor")));
            this.m_fieldDefinitionControlAlternatives.AutoScroll = ((bool)(resources.GetObject("m_fieldDefinitionControlAlternatives.AutoScroll")));
            this.m_fieldDefinitionControlAlternatives.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_fieldDefinitionControlAlternatives.AutoScrollMargin")));
            this.m_fieldDefinitionControlAlternatives.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_fieldDefinitionControlAlternatives.AutoScrollMinSize")));
            this.m_fieldDefinitionControlAlternatives.BackColor = System.Drawing.SystemColors.Control;
            this.m_fieldDefinitionControlAlternatives.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_fieldDefinitionControlAlternatives.BackgroundImage")));
            this.m_fieldDefinitionControlAlternatives.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_fieldDefinitionControlAlternatives.Dock")));
            this.m_fieldDefinitionControlAlternatives.Enabled = ((bool)(resources.GetObject("m_fieldDefinitionControlAlternatives.Enabled")));
            this.m_fieldDefinitionControlAlternatives.FieldDefinition = null;
            this.m_fieldDefinitionControlAlternatives.FieldDefinitionName = null;
            this.m_fieldDefinitionControlAlternatives.Font = ((System.Drawing.Font)(resources.GetObject("m_fieldDefinitionControlAlternatives.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.m_fieldDefinitionControlAlternatives, resources.GetString("m_fieldDefinitionControlAlternatives.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.m_fieldDefinitionControlAlternatives, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_fieldDefinitionControlAlternatives.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.m_fieldDefinitionControlAlternatives, resources.GetString("m_fieldDefinitionControlAlternatives.HelpString"));
            this.m_fieldDefinitionControlAlternatives.HighReadOnlyColor = false;
            this.m_fieldDefinitionControlAlternatives.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_fieldDefinitionControlAlternatives.ImeMode")));
            this.m_fieldDefinitionControlAlternatives.InputBackColor = System.Drawing.Color.Empty;
            this.m_fieldDefinitionControlAlternatives.Location = ((System.Drawing.Point)(resources.GetObject("m_fieldDefinitionControlAlternatives.Location")));
            this.m_fieldDefinitionControlAlternatives.Name = "m_fieldDefinitionControlAlternatives";
            this.m_fieldDefinitionControlAlternatives.OverrideExtraEditButton = false;
            this.m_fieldDefinitionControlAlternatives.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_fieldDefinitionControlAlternatives.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fieldDefinitionControlAlternatives, ((bool)(resources.GetObject("m_fieldDefinitionControlAlternatives.ShowHelp"))));
            this.m_fieldDefinitionControlAlternatives.Size = ((System.Drawing.Size)(resources.GetObject("m_fieldDefinitionControlAlternatives.Size")));
            this.m_fieldDefinitionControlAlternatives.StandardCheckBox = false;
            this.m_fieldDefinitionControlAlternatives.TabIndex = ((int)(resources.GetObject("m_fieldDefinitionControlAlternatives.TabIndex")));
            this.m_fieldDefinitionControlAlternatives.UnitsContextMenu = true;
            this.m_fieldDefinitionControlAlternatives.Visible = ((bool)(resources.GetObject("m_fieldDefinitionControlAlternatives.Visible")));
            // 
            // m_radioButtonUseExistingAlternative
            // 
            this.m_radioButtonUseExistingAlternative.AccessibleDescription = ((string)(resources.GetObject("m_radioButtonUseExistingAlternative.AccessibleDescription")));
            this.m_radioButtonUseExistingAlternative.AccessibleName = ((string)(resources.GetObject("m_radioButtonUseExistingAlternative.AccessibleName")));
            this.m_radioButtonUseExistingAlternative.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_radioButtonUseExistingAlternative.Anchor")));
            this.m_radioButtonUseExistingAlternative.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_radioButtonUseExistingAlternative.Appearance")));
            this.m_radioButtonUseExistingAlternative.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_radioButtonUseExistingAlternative.BackgroundImage")));
            this.m_radioButtonUseExistingAlternative.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_radioButtonUseExistingAlternative.CheckAlign")));
            this.m_radioButtonUseExistingAlternative.Checked = true;
            this.m_radioButtonUseExistingAlternative.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_radioButtonUseExistingAlternative.Dock")));
            this.m_radioButtonUseExistingAlternative.Enabled = ((bool)(resources.GetObject("m_radioButtonUseExistingAlternative.Enabled")));
            this.m_radioButtonUseExistingAlternative.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_radioButtonUseExistingAlternative.FlatStyle")));
            this.m_radioButtonUseExistingAlternative.Font = ((System.Drawing.Font)(resources.GetObject("m_radioButtonUseExistingAlternative.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.m_radioButtonUseExistingAlternative, resources.GetString("m_radioButtonUseExistingAlternative.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.m_radioButtonUseExistingAlternative, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_radioButtonUseExistingAlternative.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.m_radioButtonUseExistingAlternative, resources.GetString("m_radioButtonUseExistingAlternative.HelpString"));
            this.m_radioButtonUseExistingAlternative.Image = ((System.Drawing.Image)(resources.GetObject("m_radioButtonUseExistingAlternative.Image")));
            this.m_radioButtonUseExistingAlternative.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_radioButtonUseExistingAlternative.ImageAlign")));
            this.m_radioButtonUseExistingAlternative.ImageIndex = ((int)(resources.GetObject("m_radioButtonUseExistingAlternative.ImageIndex")));
            this.m_radioButtonUseExistingAlternative.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_radioButtonUseExistingAlternative.ImeMode")));
            this.m_radioButtonUseExistingAlternative.Location = ((System.Drawing.Point)(resources.GetObject("m_radioButtonUseExistingAlternative.Location")));
            this.m_radioButtonUseExistingAlternative.Name = "m_radioButtonUseExistingAlternative";
            this.m_radioButtonUseExistingAlternative.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_radioButtonUseExistingAlternative.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.m_radioButtonUseExistingAlternative, ((bool)(resources.GetObject("m_radioButtonUseExistingAlternative.ShowHelp"))));
            this.m_radioButtonUseExistingAlternative.Size = ((System.Drawing.Size)(resources.GetObject("m_radioButtonUseExistingAlternative.Size")));
            this.m_radioButtonUseExistingAlternative.TabIndex = ((int)(resources.GetObject("m_radioButtonUseExistingAlternative.TabIndex")));
            this.m_radioButtonUseExistingAlternative.TabStop = true;
            this.m_radioButtonUseExistingAlternative.Text = resources.GetString("m_radioButtonUseExistingAlternative.Text");
            this.m_radioButtonUseExistingAlternative.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_radioButtonUseExistingAlternative.TextAlign")));
            this.m_radioButtonUseExistingAlternative.Visible = ((bool)(resources.GetObject("m_radioButtonUseExistingAlternative.Visible")));
            this.m_radioButtonUseExistingAlternative.Click += new System.EventHandler(this.radioButtonAlternative_Click);
            // 
            // m_radioButtonNewAlternative
            // 
            this.m_radioButtonNewAlternative.AccessibleDescription = ((string)(resources.GetObject("m_radioButtonNewAlternative.AccessibleDescription")));
            this.m_radioButtonNewAlternative.AccessibleName = ((string)(resources.GetObject("m_radioButtonNewAlternative.AccessibleName")));
            this.m_radioButtonNewAlternative.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_radioButtonNewAlternative.Anchor")));
            this.m_radioButtonNewAlternative.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_radioButtonNewAlternative.Appearance")));
            this.m_radioButtonNewAlternative.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_radioButtonNewAlternative.BackgroundImage")));
            this.m_radioButtonNewAlternative.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_radioButtonNewAlternative.CheckAlign")));
            this.m_radioButtonNewAlternative.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_radioButtonNewAlternative.Dock")));
            this.m_radioButtonNewAlternative.Enabled = ((bool)(resources.GetObject("m_radioButtonNewAlternative.Enabled")));
            this.m_radioButtonNewAlternative.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_radioButtonNewAlternative.FlatStyle")));
            this.m_radioButtonNewAlternative.Font = ((System.Drawing.Font)(resources.GetObject("m_radioButtonNewAlternative.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.m_radioButtonNewAlternative, resources.GetString("m_radioButtonNewAlternative.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.m_radioButtonNewAlternative, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_radioButtonNewAlternative.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.m_radioButtonNewAlternative, resources.GetString("m_radioButtonNewAlternative.HelpString"));
            this.m_radioButtonNewAlternative.Image = ((System.Drawing.Image)(resources.GetObject("m_radioButtonNewAlternative.Image")));
            this.m_radioButtonNewAlternative.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_radioButtonNewAlternative.ImageAlign")));
            this.m_radioButtonNewAlternative.ImageIndex = ((int)(resources.GetObject("m_radioButtonNewAlternative.ImageIndex")));
            this.m_radioButtonNewAlternative.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_radioButtonNewAlternative.ImeMode")));
            this.m_radioButtonNewAlternative.Location = ((System.Drawing.Point)(resources.GetObject("m_radioButtonNewAlternative.Location")));
            this.m_radioButtonNewAlternative.Name = "m_radioButtonNewAlternative";
            this.m_radioButtonNewAlternative.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_radioButtonNewAlternative.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.m_radioButtonNewAlternative, ((bool)(resources.GetObject("m_radioButtonNewAlternative.ShowHelp"))));
            this.m_radioButtonNewAlternative.Size = ((System.Drawing.Size)(resources.GetObject("m_radioButtonNewAlternative.Size")));
            this.m_radioButtonNewAlternative.TabIndex = ((int)(resources.GetObject("m_radioButtonNewAlternative.TabIndex")));
            this.m_radioButtonNewAlternative.Text = resources.GetString("m_radioButtonNewAlternative.Text");
            this.m_radioButtonNewAlternative.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_radioButtonNewAlternative.TextAlign")));
            this.m_radioButtonNewAlternative.Visible = ((bool)(resources.GetObject("m_radioButtonNewAlternative.Visible")));
            this.m_radioButtonNewAlternative.Click += new System.EventHandler(this.radioButtonAlternative_Click);
            // 
            // m_fgcElevationResults
            // 
            this.m_fgcElevationResults.AccessibleDescription = ((string)(resources.GetObject("m_fgcElevationResults.AccessibleDescription")));
            this.m_fgcElevationResults.AccessibleName = ((string)(resources.GetObject("m_fgcElevationResults.AccessibleName")));
            this.m_fgcElevationResults.AllowGlobalEdit = true;
            this.m_fgcElevationResults.AllowQueryBasedFiltering = false;
            this.m_fgcElevationResults.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_fgcElevationResults.Anchor")));
            this.m_fgcElevationResults.ApplicationModel = null;
            this.m_fgcElevationResults.AutoScroll = ((bool)(resources.GetObject("m_fgcElevationResults.AutoScroll")));
            this.m_fgcElevationResults.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_fgcElevationResults.AutoScrollMargin")));
            this.m_fgcElevationResults.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_fgcElevationResults.AutoScrollMinSize")));
            this.m_fgcElevationResults.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_fgcElevationResults.BackgroundImage")));
            this.m_fgcElevationResults.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_fgcElevationResults.Dock")));
            this.m_fgcElevationResults.Enabled = ((bool)(resources.GetObject("m_fgcElevationResults.Enabled")));
            this.m_fgcElevationResults.Font = ((System.Drawing.Font)(resources.GetObject("m_fgcElevationResults.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.m_fgcElevationResults, resources.GetString("m_fgcElevationResults.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.m_fgcElevationResults, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_fgcElevationResults.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.m_fgcElevationResults, resources.GetString("m_fgcElevationResults.HelpString"));
            this.m_fgcElevationResults.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_fgcElevationResults.ImeMode")));
            this.m_fgcElevationResults.Location = ((System.Drawing.Point)(resources.GetObject("m_fgcElevationResults.Location")));
            this.m_fgcElevationResults.Name = "m_fgcElevationResults";
            this.m_fgcElevationResults.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_fgcElevationResults.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fgcElevationResults, ((bool)(resources.GetObject("m_fgcElevationResults.ShowHelp"))));
            this.m_fgcElevationResults.Size = ((System.Drawing.Size)(resources.GetObject("m_fgcElevationResults.Size")));
            this.m_fgcElevationResults.TabIndex = ((int)(resources.GetObject("m_fgcElevationResults.TabIndex")));
            this.m_fgcElevationResults.TableModel = null;
            this.m_fgcElevationResults.Visible = ((bool)(resources.GetObject("m_fgcElevationResults.Visible")));
            // 
            // m_buttonExportData
            // 
            this.m_buttonExportData.AccessibleDescription = ((string)(resources.GetObject("m_buttonExportData.AccessibleDescription")));
            this.m_buttonExportData.AccessibleName = ((string)(resources.GetObject("m_buttonExportData.AccessibleName")));
            this.m_buttonExportData.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_buttonExportData.Anchor")));
            this.m_buttonExportData.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_buttonExportData.BackgroundImage")));
            this.m_buttonExportData.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_buttonExportData.Dock")));
            this.m_buttonExportData.Enabled = ((bool)(resources.GetObject("m_buttonExportData.Enabled")));
            this.m_buttonExportData.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_buttonExportData.FlatStyle")));
            this.m_buttonExportData.Font = ((System.Drawing.Font)(resources.GetObject("m_buttonExportData.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.m_buttonExportData, resources.GetString("m_buttonExportData.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.m_buttonExportData, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_buttonExportData.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.m_buttonExportData, resources.GetString("m_buttonExportData.HelpString"));
            this.m_buttonExportData.Image = ((System.Drawing.Image)(resources.GetObject("m_buttonExportData.Image")));
            this.m_buttonExportData.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_buttonExportData.ImageAlign")));
            this.m_buttonExportData.ImageIndex = ((int)(resources.GetObject("m_buttonExportData.ImageIndex")));
            this.m_buttonExportData.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_buttonExportData.ImeMode")));
            this.m_buttonExportData.Location = ((System.Drawing.Point)(resources.GetObject("m_buttonExportData.Location")));
            this.m_buttonExportData.Name = "m_buttonExportData";
            this.m_buttonExportData.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_buttonExportData.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.m_buttonExportData, ((bool)(resources.GetObject("m_buttonExportData.ShowHelp"))));
            this.m_buttonExportData.Size = ((System.Drawing.Size)(resources.GetObject("m_buttonExportData.Size")));
            this.m_buttonExportData.TabIndex = ((int)(resources.GetObject("m_buttonExportData.TabIndex")));
            this.m_buttonExportData.Text = resources.GetString("m_buttonExportData.Text");
            this.m_buttonExportData.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_buttonExportData.TextAlign")));
            this.m_buttonExportData.Visible = ((bool)(resources.GetObject("m_buttonExportData.Visible")));
            this.m_buttonExportData.Click += new System.EventHandler(this.buttonExportData_Click);
            // 
            // labelFinish
            // 
            this.labelFinish.AccessibleDescription = ((string)(resources.GetObject("labelFinish.AccessibleDescription")));
            this.labelFinish.AccessibleName = ((string)(resources.GetObject("labelFinish.AccessibleName")));
            this.labelFinish.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelFinish.Anchor")));
            this.labelFinish.AutoSize = ((bool)(resources.GetObject("labelFinish.AutoSize")));
            this.labelFinish.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelFinish.Dock")));
            this.labelFinish.Enabled = ((bool)(resources.GetObject("labelFinish.Enabled")));
            this.labelFinish.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelFinish.Font = ((System.Drawing.Font)(resources.GetObject("labelFinish.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.labelFinish, resources.GetString("labelFinish.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.labelFinish, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelFinish.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.labelFinish, resources.GetString("labelFinish.HelpString"));
            this.labelFinish.Image = ((System.Drawing.Image)(resources.GetObject("labelFinish.Image")));
            this.labelFinish.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFinish.ImageAlign")));
            this.labelFinish.ImageIndex = ((int)(resources.GetObject("labelFinish.ImageIndex")));
            this.labelFinish.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelFinish.ImeMode")));
            this.labelFinish.Location = ((System.Drawing.Point)(resources.GetObject("labelFinish.Location")));
            this.labelFinish.Name = "labelFinish";
            this.labelFinish.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelFinish.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.labelFinish, ((bool)(resources.GetObject("labelFinish.ShowHelp"))));
            this.labelFinish.Size = ((System.Drawing.Size)(resources.GetObject("labelFinish.Size")));
            this.labelFinish.TabIndex = ((int)(resources.GetObject("labelFinish.TabIndex")));
            this.labelFinish.Text = resources.GetString("labelFinish.Text");
            this.labelFinish.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFinish.TextAlign")));
            this.labelFinish.Visible = ((bool)(resources.GetObject("labelFinish.Visible")));
            // 
            // TRexResultsPage
            // 
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.labelFinish,
                                                                          this.m_buttonExportData,
                                                                          this.groupBoxAlternative,
                                                                          this.m_fgcElevationResults});
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "TRexResultsPage";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.groupBoxAlternative.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Export to Disc

        /// <summary>
        /// Builds a save dialog limited to tab-delimited .txt and comma-delimited .csv files. The
        /// actual writing happens in SaveResults, which the wrapper calls back with the chosen file
        /// name.
        /// </summary>
        private void buttonExportData_Click(object sender, System.EventArgs e) 
        {
            SaveFileWrapper sd = new SaveFileWrapper();

            // Define SaveFileWrapper properties
            //
            sd.CheckPathExists = true;
            sd.AddExtension = true;
            sd.Title = TextManager.Current["eewExportCaption"];

            // Define SaveFileWrapper filter.
            // This currently supports only txt and csv files.
            //
            string str = TextManager.Current["ht.TabDelimitedFileDescription"] + " (*.txt)|*.txt|" + 
                         TextManager.Current["ht.CommaDelimitedFileDescription"] + " (*.csv)|*.csv";

            // Attach TextManager string filter to SaveFileWrapper.
            //
            sd.Filter = str;
            // The default extension comes from resources, so it can differ from either of the two
            // filter entries.
            sd.DefaultExt = TextManager.Current["eewExportDefaultFormat"];

            // Show Save File Wrapper Dialog.
            //
            sd.ShowPrompt(new SaveDelegate(SaveResults),null);
        }

		/// <summary>
		/// Picks the export format from the file extension, then has the elevation results model
		/// write the file using the control model's elevation formatter.
		/// </summary>
		private bool SaveResults(ref string filename, object param, SaveOptions options)
		{
            // Determine file format from extension.
            //
            ExportFormat exportFormat = ExportFormat.CommaDelimited;
            // The extension is lowercased before matching, so "Out.TXT" gives ".txt" and
            // tab-delimited output. A name with no extension, or any other extension, gives an
            // empty or unmatched string and keeps the comma-delimited default.
            switch (Path.GetExtension(filename).ToLowerInvariant())
            {
                case ".csv":
                case "csv":
                    exportFormat = ExportFormat.CommaDelimited;
                    break;
                case "txt":
                case ".txt":
                    exportFormat = ExportFormat.TabDelimited;
                    break;
            }

            // Perform an export of the TRexResults to text file.
            //
            TRexElevationResultsTableEditorModel.ExportResults(
                filename,
                exportFormat,
                TRexResultsControlModel.TRexElevationResultsTableEditorModel.ElevationFormatter);

			// Returns true whenever ExportResults completes without throwing.
			return true;
		}

        #endregion
    }
}
