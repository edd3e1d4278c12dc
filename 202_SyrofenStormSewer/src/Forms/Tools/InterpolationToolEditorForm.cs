/*
 * Binds each field-definition control to a named field of the form model's EditorModel, lets the
 * user pick the upstream or downstream node from the drawing, then validates and runs Interpolate
 * and shows the resulting status. A node pick starts in DoSelection, which stores the pick in
 * m_singlePick, subscribes SinglePick_SelectionEnded, hides this form and hands the pick to the
 * model. SinglePick_SelectionEnded then unsubscribes, tells the model the selection ended and
 * shows the form again. Changes to layout type, node IDs, create-new-scenario and
 * override-alternative-label all route through RefreshBoundControls so every bound control is
 * redrawn from the current field values.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.Application.Tools;
using Syrofen.StormSewer.Support.Tools;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using System.Windows.Forms;


namespace Syrofen.StormSewer.Forms.Tools
{

    public partial class InterpolationToolEditorForm : SyrofenForm
    {

        #region Fields

        /// <summary>
        /// The pick in progress; DoSelection replaces it on each selection and
        /// SinglePick_SelectionEnded reads it to detach its own handler.
        /// </summary>
        private ISinglePick m_singlePick;

        #endregion

        #region Constructors

        /// <summary>
        /// Only builds the designer controls; field bindings, sizing and extra-edit commands are
        /// attached in the InitializeBindings override.
        /// </summary>
        public InterpolationToolEditorForm(SyrofenFormModel formModel) : base(formModel)
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The as-cast yields null for any other model type, and every handler dereferences this
        /// property, so the form must be built with an InterpolationToolEditorFormModel.
        /// </summary>
        private InterpolationToolEditorFormModel InterpolationToolEditorFormModel => FormModel as InterpolationToolEditorFormModel;

        private ISinglePick SinglePick => m_singlePick;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Registered as the extra-edit command of the upstream node control; the string passed to
        /// DoSelection is both the model field name and the suffix of the text keys for the
        /// assistance form.
        /// </summary>
        private void HandleSelectUpstreamNode()
        {
            DoSelection("UpstreamNodeID");            
        }

        /// <summary>
        /// Same flow as the upstream handler, targeting the DownstreamNodeID field.
        /// </summary>
        private void HandleSelectDownstreamNode()
        {
            DoSelection("DownstreamNodeID");
        }

    /// <summary>
    /// Ends the pick that DoSelection started, so it runs once per selection.
    /// </summary>
    private void SinglePick_SelectionEnded(object sender, SelectionEndedEventArgs e)
    {
      // Unsubscribing first means the next DoSelection, which subscribes again on a new pick,
      // never leaves a stale handler attached here.
      SinglePick.SelectionEnded -= SinglePick_SelectionEnded;
      InterpolationToolEditorFormModel.SelectionEnded();
      FormLibrary.DisableOwnerWindow(InterpolationToolEditorFormModel.OwnerWindow);
            // FindForm resolves to this form, so Show undoes the Hide done in DoSelection.
            Form textManager = FindForm();
            textManager.Show();
    }

    /// <summary>
    /// Handles ValueSet for the layout type, create-new-scenario and override-alternative-label
    /// fields; refreshing all controls lets any control whose state depends on those values redraw.
    /// </summary>
    private void InterpolationToolEditorForm_ValueSet(object sender, EventArgs e)
    {
      RefreshBoundControls(this, EventArgs.Empty);
    }

    private void buttonClose_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void UpstreamNodeID_ValueSet(object sender, EventArgs e)
    {
      RefreshBoundControls(this, EventArgs.Empty);
    }

    private void DownstreamNodeID_ValueSet(object sender, EventArgs e)
    {
      RefreshBoundControls(this, EventArgs.Empty);
    }

        /// <summary>
        /// Runs only when Validate returns null; any other string is treated as the error text and
        /// shown as a warning while the form stays open.
        /// </summary>
        private void buttonInterpolate_Click(object sender, EventArgs e)
        {
            string errorMessage = InterpolationToolEditorFormModel.Validate();
            if (errorMessage == null)
            {
                // The progress indicator is owned by this form and handed to Interpolate, which
                // reports through it.
                IProgressIndicator progressIndicator = new ProgressIndicatorForm(false, this);
                // A null result means no status to show, and the form simply closes.
                StatusManager statusManager = (StatusManager)InterpolationToolEditorFormModel.Interpolate(progressIndicator);
                if (statusManager != null)
                {
                    // We must show the StatusManagerForm with DialogResult since we need to refresh and such
                    StatusManagerForm statusMangerForm = null;
                    // The help passed to the status form depends on the chosen layout type; any
                    // value outside the two handled cases throws rather than showing a status
                    // form.
                    switch ((LayoutTypeEnum)fieldDefinitionControlLayoutType.FieldDefinition.Value)
                    {
                        case LayoutTypeEnum.FollowExistingPath:
                            // For FollowExistingPath the status form also receives a specific help
                            // topic id.
                            statusMangerForm = new StatusManagerForm(statusManager, HtmlHelp, "60077");
                            break;
                        case LayoutTypeEnum.LayoutNewElements:
                            statusMangerForm = new StatusManagerForm(statusManager, HtmlHelp);
                            break;
                        default:
                            throw new InvalidOperationException("Unknown layout type");
                    }

                    // Shown modally so the interpolation results are reviewed before the
                    // close-or-stay decision below.
                    FormLibrary.ShowDialog(statusMangerForm, this, true);

                    // Close if no errors else allow use to refine selection
                    if (!statusManager.MessageManager.HasErrorMessages)
                    {
                        Close();
                    }
                    else
                    {
                        // Just in case the user forgot enable the owner window
                        FormLibrary.EnableOwnerWindow(this);
                    }
                }
                else
                {
                    // No status manager was returned, so there is nothing to review and the form
                    // closes.
                    Close();
                }
            }
            else
            {
                ShowWarning(errorMessage);
            }
        }

        /// <summary>
        /// Fires on every keystroke in the new scenario label text box, not on the field's
        /// ValueSet.
        /// </summary>
        private void ScenarioLabel_TextChanged(object sender, EventArgs e)
        {
            // The model recomputes the alternative label from the scenario text, so only the
            // alternative label control needs refreshing afterwards.
            InterpolationToolEditorFormModel.EditorModel.ResetAlternativeLabel(((TextBox)sender).Text);
            this.fieldDefinitionControlNewAlternativeLabel.RefreshControls();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Takes the model field name such as "UpstreamNodeID"; the same name forms the text keys
        /// "InterpolationTool_Select" + name and "InterpolationTool_" + name for the assistance
        /// form.
        /// </summary>
        private void DoSelection(string fieldName)
        {
            // Shouldn't get here but just in case
            FormLibrary.EnableOwnerWindow(this.InterpolationToolEditorFormModel.OwnerWindow);

            // Set up the selecter - no snapping
            m_singlePick = InterpolationToolEditorFormModel.NewSinglePick(fieldName);

            // Shouldn't get here but just in case
            FormLibrary.EnableOwnerWindow(this.InterpolationToolEditorFormModel.OwnerWindow);

            // Show a modeless information Form
            SelectFromDrawingAssistanceForm modelessInformationForm = new SelectFromDrawingAssistanceForm(SinglePick, InterpolationToolEditorFormModel.FeatureManager, Syrofen.Support.Support.TextManager.Current["InterpolationTool_Select" + fieldName], Syrofen.Support.Support.TextManager.Current["InterpolationTool_" + fieldName]);
            // Limits the assistance form's find to conduit and manhole element types, given as
            // their integer ids.
            modelessInformationForm.UseFind(new HmIDCollection(new int[] { (int)Syrofen.Domain.DomainElementType.ConduitElementManager, (int)Syrofen.Domain.DomainElementType.ManholeElementManager}));

            // Show the modeless information Form and let the Owner window bask in peacefulness since we don't want the information Form to obstruct it
            FormLibrary.Show(modelessInformationForm, InterpolationToolEditorFormModel.OwnerWindow);
            // Subscribed before Hide and DoSinglePick so the end of the pick always reaches
            // SinglePick_SelectionEnded, which re-shows this form.
            SinglePick.SelectionEnded += new SelectionEndedEventHandler(SinglePick_SelectionEnded);
            Hide();

            // Do it - when this returns the modeless information Form will be gone
            InterpolationToolEditorFormModel.DoSinglePick(SinglePick);
        }

        /// <summary>
        /// Refreshes every field-definition control declared on the form, thirteen in all; a
        /// control added in the designer must be added here or it will not redraw after value
        /// changes.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            this.fieldDefinitionControlCreateNewScenario.RefreshControls();
            this.fieldDefinitionControlDownstreamNodeID.RefreshControls();
            this.fieldDefinitionControlInterpolateGround.RefreshControls();
            this.fieldDefinitionControlInterpolateInvert.RefreshControls();
            this.fieldDefinitionControlLayoutType.RefreshControls();
            this.fieldDefinitionControlNewAlternativeLabel.RefreshControls();
            this.fieldDefinitionControlNewScenarioLabel.RefreshControls();
            this.fieldDefinitionControlNumberOfManholes.RefreshControls();
            this.fieldDefinitionControlOverrideAlternativeLabel.RefreshControls();
            this.fieldDefinitionControlOverwritePipeProperties.RefreshControls();
            this.fieldDefinitionControlParentScenarioID.RefreshControls();
            this.fieldDefinitionControlUpstreamNodeID.RefreshControls();
            this.fieldDefinitionControlDownstreamPipeID.RefreshControls();
        }

        /// <summary>
        /// Binds each control to its EditorModel field by name and adjusts layout; input positions
        /// must be adjusted before the extra edit button is placed, since the button's Left is
        /// computed from them.
        /// </summary>
        protected override void InitializeBindings()
        {
            // Widening added to most input controls.
            const int EXTRA_LEFT = 75;
            // Larger widening used for the scenario and alternative text inputs.
            const int WIDE_TEXTBOX_EXTRA_LARGE_WIDTH = 85;
            // Input controls move left by this much, so with EXTRA_LEFT an input at Left 120,
            // Width 100 ends at Left 110, Width 175.
            const int EXTRA_LEFT_SHIFT = 10;

            this.fieldDefinitionControlLayoutType.FieldDefinition = InterpolationToolEditorFormModel.EditorModel.BindingFieldDefinitionNamed("LayoutType");
            this.fieldDefinitionControlLayoutType.FieldLabel.AutoSize = true;
            this.fieldDefinitionControlLayoutType.ActiveInputControl.Left -= EXTRA_LEFT_SHIFT;
            // The layout type ValueSet handler below refreshes all controls when the layout type
            // changes.
            this.fieldDefinitionControlLayoutType.ActiveInputControl.Width += EXTRA_LEFT;
            ((FieldDefinitionBase)this.fieldDefinitionControlLayoutType.FieldDefinition).ValueSet += InterpolationToolEditorForm_ValueSet;

            this.fieldDefinitionControlUpstreamNodeID.FieldDefinition = InterpolationToolEditorFormModel.EditorModel.BindingFieldDefinitionNamed("UpstreamNodeID");
            this.fieldDefinitionControlUpstreamNodeID.FieldLabel.AutoSize = true;
            ((FieldDefinition)this.fieldDefinitionControlUpstreamNodeID.FieldDefinition).ValueSet += UpstreamNodeID_ValueSet;
            this.fieldDefinitionControlUpstreamNodeID.ActiveInputControl.Left -= EXTRA_LEFT_SHIFT;
            this.fieldDefinitionControlUpstreamNodeID.ActiveInputControl.Width += EXTRA_LEFT;
            // Places the button 6 pixels right of the input's new right edge; with the example
            // input at Left 110, Width 175, the button goes to Left 291.
            this.fieldDefinitionControlUpstreamNodeID.ExtraEditButton.Left = this.fieldDefinitionControlUpstreamNodeID.ActiveInputControl.Left + this.fieldDefinitionControlUpstreamNodeID.ActiveInputControl.Width + 6;
            this.fieldDefinitionControlUpstreamNodeID.ExtraEditButton.Visible = true;
            this.fieldDefinitionControlUpstreamNodeID.ExtraEditButton.Enabled = true;
            // The command label comes from TextManager; choosing it runs HandleSelectUpstreamNode,
            // which starts the drawing pick.
            this.fieldDefinitionControlUpstreamNodeID.FieldDefinition.ExtraEditCommands.Add(new CommandItem(Syrofen.Support.Support.TextManager.Current["SelectUpstreamNode"], new SimpleCommand(new CommandDelegate(HandleSelectUpstreamNode))));

            this.fieldDefinitionControlDownstreamNodeID.FieldDefinition = InterpolationToolEditorFormModel.EditorModel.BindingFieldDefinitionNamed("DownstreamNodeID");
            this.fieldDefinitionControlDownstreamNodeID.FieldLabel.AutoSize = true;
            ((FieldDefinition)this.fieldDefinitionControlDownstreamNodeID.FieldDefinition).ValueSet += new EventHandler(DownstreamNodeID_ValueSet);
            this.fieldDefinitionControlDownstreamNodeID.ActiveInputControl.Left -= EXTRA_LEFT_SHIFT;
            this.fieldDefinitionControlDownstreamNodeID.ActiveInputControl.Width += EXTRA_LEFT;
            this.fieldDefinitionControlDownstreamNodeID.ExtraEditButton.Visible = true;
            this.fieldDefinitionControlDownstreamNodeID.ExtraEditButton.Enabled = true;
            // Computed after the Left and Width changes above, the same placement rule as the
            // upstream button.
            this.fieldDefinitionControlDownstreamNodeID.ExtraEditButton.Left = this.fieldDefinitionControlDownstreamNodeID.ActiveInputControl.Left + this.fieldDefinitionControlDownstreamNodeID.ActiveInputControl.Width + 6;
            this.fieldDefinitionControlDownstreamNodeID.FieldDefinition.ExtraEditCommands.Add(new CommandItem(Syrofen.Support.Support.TextManager.Current["SelectUpstreamNode"], new SimpleCommand(new CommandDelegate(HandleSelectDownstreamNode))));

            // Bound and resized like the node fields, but with no ValueSet handler or extra edit
            // command.
            this.fieldDefinitionControlDownstreamPipeID.FieldDefinition = InterpolationToolEditorFormModel.EditorModel.BindingFieldDefinitionNamed("DownstreamPipeID");
            this.fieldDefinitionControlDownstreamPipeID.FieldLabel.AutoSize = true;
            this.fieldDefinitionControlDownstreamPipeID.ActiveInputControl.Left -= EXTRA_LEFT_SHIFT;
            this.fieldDefinitionControlDownstreamPipeID.ActiveInputControl.Width += EXTRA_LEFT;

            // Changing this field refreshes all controls through
            // InterpolationToolEditorForm_ValueSet.
            this.fieldDefinitionControlCreateNewScenario.FieldDefinition = InterpolationToolEditorFormModel.EditorModel.BindingFieldDefinitionNamed("CreateNewScenario");
            ((FieldDefinitionBase)this.fieldDefinitionControlCreateNewScenario.FieldDefinition).ValueSet += InterpolationToolEditorForm_ValueSet;

            this.fieldDefinitionControlParentScenarioID.FieldDefinition = InterpolationToolEditorFormModel.EditorModel.BindingFieldDefinitionNamed("ParentScenarioID");
            this.fieldDefinitionControlParentScenarioID.FieldLabel.AutoSize = true;
            this.fieldDefinitionControlParentScenarioID.ActiveInputControl.Left -= EXTRA_LEFT_SHIFT;
            this.fieldDefinitionControlParentScenarioID.ActiveInputControl.Width += WIDE_TEXTBOX_EXTRA_LARGE_WIDTH;

            // The input is cast to TextBox below to hook TextChanged, so this field's active input
            // is expected to be a text box.
            this.fieldDefinitionControlNewScenarioLabel.FieldDefinition = InterpolationToolEditorFormModel.EditorModel.BindingFieldDefinitionNamed("ScenarioLabel");
            this.fieldDefinitionControlNewScenarioLabel.FieldLabel.AutoSize = true;
            this.fieldDefinitionControlNewScenarioLabel.ActiveInputControl.Left -= EXTRA_LEFT_SHIFT;
            this.fieldDefinitionControlNewScenarioLabel.ActiveInputControl.Width += WIDE_TEXTBOX_EXTRA_LARGE_WIDTH;
            (this.fieldDefinitionControlNewScenarioLabel.ActiveInputControl as TextBox).TextChanged += ScenarioLabel_TextChanged;

            // Changing this field refreshes all controls through
            // InterpolationToolEditorForm_ValueSet.
            this.fieldDefinitionControlOverrideAlternativeLabel.FieldDefinition = InterpolationToolEditorFormModel.EditorModel.BindingFieldDefinitionNamed("OverrideAlternativeLabel");
            ((FieldDefinitionBase)this.fieldDefinitionControlOverrideAlternativeLabel.FieldDefinition).ValueSet += InterpolationToolEditorForm_ValueSet;

            this.fieldDefinitionControlNewAlternativeLabel.FieldDefinition = InterpolationToolEditorFormModel.EditorModel.BindingFieldDefinitionNamed("AlternativeLabel");
            this.fieldDefinitionControlNewAlternativeLabel.FieldLabel.AutoSize = true;
            this.fieldDefinitionControlNewAlternativeLabel.ActiveInputControl.Left -= EXTRA_LEFT_SHIFT;
            this.fieldDefinitionControlNewAlternativeLabel.ActiveInputControl.Width += WIDE_TEXTBOX_EXTRA_LARGE_WIDTH;

            // These three fields are bound with their designer layout unchanged.
            this.fieldDefinitionControlInterpolateGround.FieldDefinition = InterpolationToolEditorFormModel.EditorModel.BindingFieldDefinitionNamed("InterpolateGroundElevation");
            this.fieldDefinitionControlInterpolateInvert.FieldDefinition = InterpolationToolEditorFormModel.EditorModel.BindingFieldDefinitionNamed("InterpolateInvertElevation");
            this.fieldDefinitionControlOverwritePipeProperties.FieldDefinition = InterpolationToolEditorFormModel.EditorModel.BindingFieldDefinitionNamed("OverwritePipeProperties");
            this.fieldDefinitionControlNumberOfManholes.FieldDefinition = InterpolationToolEditorFormModel.EditorModel.BindingFieldDefinitionNamed("NumberOfNodes");
            this.fieldDefinitionControlNumberOfManholes.FieldLabel.AutoSize = true;
            this.fieldDefinitionControlNumberOfManholes.ActiveInputControl.Left -= EXTRA_LEFT_SHIFT;
            // Unlike the other inputs this one is narrowed, by 50 pixels.
            this.fieldDefinitionControlNumberOfManholes.ActiveInputControl.Width -= 50;
        
            // Wires the help button to a fixed help topic id.
            InitializeHelpEx(this.buttonHelp, "50000");
        }

        protected override void InitializeText()
        {
            // The window title is looked up from TextManager rather than set in the designer
            // resources.
            this.Text = Syrofen.Support.Support.TextManager.Current["InterpolationTool_Title"];
        }
        #endregion

    }

}
