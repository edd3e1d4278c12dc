/*
 * Lets the user set a date/time window, a relative change tolerance and a questionable-values
 * option, preview the historical overrides these produce, and then import or cancel. The filter
 * fields are bound by name to the editor model, and the list view is bound to the form model's
 * list model. Selecting a row runs a preview for that position and shows the preview control; any
 * change to the list items hides and resets the preview. The Refresh button reruns the preview
 * without a position. Import calls the model's Ok and Cancel calls its Cancel, and each then
 * closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Forms.Application.Import;
using Syrofen.SCADA.Forms.EditorModel.Import;
using Syrofen.SCADA.Forms.UserControls.Import;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Forms.Forms.Import
{
    public partial class OverridesImportForm : SyrofenForm
    {
        #region Ctor

        /// <summary>
        /// The form model must be a HistoricalOverridesImportFormModel, because the private
        /// properties cast it with "as"; any other type makes them null, and the later calls on
        /// them throw.
        /// </summary>
        public OverridesImportForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            HandleSelectionChanged = true;
            // Begin is paired with End in SyrofenForm_Closed. It runs before InitializeComponent
            // so the model is active before any control binds to it.
            formModel.Begin();

            InitializeComponent();
            // Help for this form is tied to buttonHelp through the model's HelpId.
            InitializeHelpEx(buttonHelp, FormModel.HelpId);
        }

        #endregion

        #region Initialization Functions

        /// <summary>
        /// Each field control gets its binding from the editor model by name, so these strings must
        /// match that model's field definitions. The casts assume each bound date or time field
        /// uses a DateTimePicker as its input control; any other control throws
        /// InvalidCastException.
        /// </summary>
        protected override void InitializeBindings()
        {
            //Start Date/Time
            fieldDefinitionControlHistoricalStartTime.FieldDefinition = BindingFieldDefinition("HistoricalStartTime");
            ((DateTimePicker)fieldDefinitionControlHistoricalStartTime.ActiveInputControl).Format = DateTimePickerFormat.Custom;
            ((DateTimePicker)fieldDefinitionControlHistoricalStartTime.ActiveInputControl).CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
            ((DateTimePicker)fieldDefinitionControlHistoricalStartTime.ActiveInputControl).ShowUpDown = true;

            // The date pickers use the culture's short date pattern and keep the default drop-down
            // calendar, while the time pickers use a spinner.
            fieldDefinitionControlHistoricalStartDate.FieldDefinition = BindingFieldDefinition("HistoricalStartDate");
            ((DateTimePicker)fieldDefinitionControlHistoricalStartDate.ActiveInputControl).Format = DateTimePickerFormat.Custom;
            ((DateTimePicker)fieldDefinitionControlHistoricalStartDate.ActiveInputControl).CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

            // End Date/Time
            fieldDefinitionControlHistoricalEndTime.FieldDefinition = BindingFieldDefinition("HistoricalEndTime");
            ((DateTimePicker)fieldDefinitionControlHistoricalEndTime.ActiveInputControl).Format = DateTimePickerFormat.Custom;
            ((DateTimePicker)fieldDefinitionControlHistoricalEndTime.ActiveInputControl).CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
            ((DateTimePicker)fieldDefinitionControlHistoricalEndTime.ActiveInputControl).ShowUpDown = true;

            fieldDefinitionControlHistoricalEndDate.FieldDefinition = BindingFieldDefinition("HistoricalEndDate");
            ((DateTimePicker)fieldDefinitionControlHistoricalEndDate.ActiveInputControl).Format = DateTimePickerFormat.Custom;
            ((DateTimePicker)fieldDefinitionControlHistoricalEndDate.ActiveInputControl).CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

            //Tolerance
            fieldDefinitionControlRelativeChangeTolerance.FieldDefinition = BindingFieldDefinition("RelativeChangeTolerance");

            fieldDefinitionUseQuestionableValues.FieldDefinition = BindingFieldDefinition("UseQuestionableValues");

            //HistoricalOverridePreview user control with a model
            historicalOverridePreviewUserControl.LoadUserControl(OverridesImportFormModel.NewHistoricalOverridePreviewUserControlModel());

            // The first preview runs with the bound filter values before the list view is attached
            // to its model.
            OverridesImportFormModel.PreviewImport();

            historicalOverridesListViewControl.ListViewModel = OverridesImportFormModel.HistoricalOverridesListViewEditorModel;
            // ListViewModel has to be assigned before BindToListViewModel is called.
            historicalOverridesListViewControl.BindToListViewModel();
        }

        protected override void InitializeText()
        {
            
            // The group header shows its text through GroupLabel, not Text, so it is looked up
            // here instead of through Textify.
            labelFilter.GroupLabel = TextManager.Current[labelFilter.Name];
            this.Textify(labelHistoricalStart);
            this.Textify(labelHistoricalEnd);
            this.Textify(labelRelativeChangeTolerance);
            
            this.Textify(buttonRefresh);
            this.Textify(buttonImport);
            this.Textify(buttonCancel);
            this.Textify(buttonHelp);

            // The form caption is looked up by the form's Name, "OverridesImportForm".
            this.Textify(this);
        }

        protected override void InitializeEvents()
        {
            // Every subscription here must have a matching unsubscribe in DisposeEvents.
            historicalOverridesListViewControl.ItemsChanged += (listViewControl_ItemsChanged);
            historicalOverridesListViewControl.PositionChanged += (listViewControl_PositionChanged);
        }

        protected override void DisposeEvents()
        {
            historicalOverridesListViewControl.ItemsChanged -= (listViewControl_ItemsChanged);
            historicalOverridesListViewControl.PositionChanged -= (listViewControl_PositionChanged);
        }

        protected override void InitializeVisually()
        {
            this.Icon = (Icon)GraphicResourceManager.Current["scadasignal"];
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The preview is hidden and the form repainted first, so stale preview content is not
        /// visible while the preview refreshes. Passing true shows the preview, brings it to the
        /// front and reloads it; passing false hides it and resets it. The finally block restores
        /// the cursor even if the refresh throws.
        /// </summary>
        private void ShowEditor(bool showPreview)
        {
            this.Cursor = Cursors.WaitCursor;
            historicalOverridePreviewUserControl.Visible = false;
            Refresh();

            try
            {
                if (showPreview)
                {
                    historicalOverridePreviewUserControl.Visible = true;
                    historicalOverridePreviewUserControl.BringToFront();

                    historicalOverridePreviewUserControl.RefreshUserControl();
                    historicalOverridePreviewUserControl.Refresh();
                }
                else
                {
                    historicalOverridePreviewUserControl.Visible = false;
                    historicalOverridePreviewUserControl.ResetUI();
                }
                Refresh();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// A null sender always hides the preview. Otherwise a position of 0 or more shows it and a
        /// negative position hides it. For example, ItemsChanged passes -1, so ShowEditor(false)
        /// runs.
        /// </summary>
        private void UpdatePreview(object aobject, int position)
        {
            if (aobject != null)
            {
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    ShowEditor(position >= 0);
                    
                    this.Cursor = Cursors.WaitCursor;
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }
            }
            else
            {
                ShowEditor(false);
            }
        }

        /// <summary>
        /// Negative positions, which mean no row is selected, are ignored. The preview is computed
        /// for the selected row before it is displayed.
        /// </summary>
        private void listViewControl_PositionChanged(object aobject, PositionEventArgs e)
        {
            if (e.Position >= 0)
            {
                UpdateCurrentOverride(e.Position);
                UpdatePreview(aobject, e.Position);
            }
        }

        private void listViewControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            UpdatePreview(aobject, -1);
        }

        /// <summary>
        /// The text key is the control's Name, so renaming a control in the designer changes which
        /// text is looked up.
        /// </summary>
        private void Textify(Control control)
        {
            control.Text = TextManager.Current[control.Name];
        }

        private IBindingFieldDefinition BindingFieldDefinition(string fieldDefinitionName)
        {
            return HistoricalOverridesImportEditorModel.BindingFieldDefinitionNamed(fieldDefinitionName);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Returns null if the form model is not a HistoricalOverridesImportFormModel.
        /// </summary>
        private HistoricalOverridesImportFormModel OverridesImportFormModel
        {
            get { return FormModel as HistoricalOverridesImportFormModel; }
        }

        private HistoricalOverridesImportEditorModel HistoricalOverridesImportEditorModel
        {
            get { return OverridesImportFormModel.HistoricalOverridesImportEditorModel; }
        }

        private bool HandleSelectionChanged
        {
            get;
            set;
        }

        #endregion

        #region Saving

        /// <summary>
        /// Saved form settings are loaded before the base load handler runs.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            LoadFormSettings();
            base.SyrofenForm_Load(sender, e);
        }

        /// <summary>
        /// Settings are saved first, then End closes the model session opened in the constructor,
        /// and only then does the base handler run.
        /// </summary>
        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            SaveFormSettings();
            FormModel.End();
            base.SyrofenForm_Closed(sender, e);
        }

        /// <summary>
        /// This button is also the AcceptButton, so pressing Enter runs this handler too.
        /// DialogResult is set before Ok runs and the form closes.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            FormModel.Ok();
            Close();
        }

        /// <summary>
        /// The button is also the CancelButton, so Escape runs this handler. The preview is reset
        /// before the model cancels.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            ShowEditor(false);
            
            DialogResult = DialogResult.Cancel;
            FormModel.Cancel();
            Close();
        }

        /// <summary>
        /// Reruns the preview without a position using the current filter values, then shows the
        /// preview control.
        /// </summary>
        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            UpdateOverrides();
            ShowEditor(true);
        }


        /// <summary>
        /// At load, the preview is shown only if the list model already has a selected position.
        /// </summary>
        private void OverridesImportForm_Load(object sender, EventArgs e)
        {
            if (OverridesImportFormModel.HistoricalOverridesListViewEditorModel.Position >= 0)
            {
                ShowEditor(true);
            }
        }

        /// <summary>
        /// Calls PreviewImport for a single row; the cast behaves the same as in
        /// OverridesImportFormModel.
        /// </summary>
        private void UpdateCurrentOverride(int position)
        {
            var c = FormModel as HistoricalOverridesImportFormModel;
            c.PreviewImport(position);
        }

        private void UpdateOverrides()
        {
            var c = FormModel as HistoricalOverridesImportFormModel;
            c.PreviewImport();
        }
        #endregion
    }
}
