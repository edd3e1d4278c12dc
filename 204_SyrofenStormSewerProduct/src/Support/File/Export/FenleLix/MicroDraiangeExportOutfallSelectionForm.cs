/*
 * Dialog that collects Fenlelix export options: an outfall chosen through a field bound to the
 * editor model, whether pipe numbers are generated automatically, and the MDX or SWS file type.
 * While the model runs a single-element pick, the form re-enables its owner window and hides
 * itself. When the pick ends, it disables the owner and shows itself again. The getter methods
 * read the choices after OK or Cancel has set DialogResult and closed the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.File.Export.FenleLix
{
    public partial class MicroDraiangeExportOutfallSelectionForm : SyrofenForm
    {
        private MicroDraiangeExportOutfallSelectionEditorModel m_outfallSelectionEditorModel;

        public MicroDraiangeExportOutfallSelectionForm(MicroDraiangeExportOutfallSelectionFormModel aoutfallSelectionControlModel)
        {
            m_outfallSelectionEditorModel = aoutfallSelectionControlModel.OutfallSelectionEditorModel;
            // These handlers are wired before InitializeComponent. They drive the hide and show
            // cycle around a pick.
            m_outfallSelectionEditorModel.SingleElementSelectionStarted += new EventHandler(SelectionSinglePick_SelectionStarted);
            m_outfallSelectionEditorModel.SingleElementSelectionEnded += new SelectionEndedEventHandler(SelectionSinglePick_SelectionEnd);
            InitializeComponent();
        }

        protected override void InitializeBindings()
        {
            // The casts assume the model returns a binding definition and that the active input is
            // a ComboBox. Otherwise an InvalidCastException is thrown.
            fdcSelectedOutfall.FieldDefinition = (IBindingFieldDefinition)OutfallSelectionEditorModel.FieldDefinitionNamed("MicroDraiangeExportOutfallSelection.OutfallSelected");
            ((ComboBox)fdcSelectedOutfall.ActiveInputControl).Location = new Point(50, 1);
            ((ComboBox)fdcSelectedOutfall.ActiveInputControl).Size = new Size(230, 20);
            // The combo starts at x 50 and is 230 wide, so it ends at 280. That puts the edit
            // button directly beside it.
            fdcSelectedOutfall.ExtraEditButton.Location = new Point(280, 1);
            fdcSelectedOutfall.ExtraEditButton.Size = new Size(20, 20);
            fdcSelectedOutfall.FieldLabel.AutoSize = true;
            base.InitializeBindings();
        }

        public int GetSelectedOutfallID()
        {
            // Reads the model's element, not the control.
            return OutfallSelectionEditorModel.OutfallSelectionElement.OutfallSelected;
        }

        public bool ShouldGenerateLabels()
        {
            // True selects automatic numbering; false means link labels are used as pipe numbers.
            return radioButtonDefaultLabeling.Checked;
        }

        public string GetFenlelixFileType()
        {
            // MDX is checked by default in the designer. Any other state returns SWS.
            if (radioButtonMDX.Checked)
            {
                return "MDX";
            }
            return "SWS";
        }

        protected override void InitializeVisually()
        {
        }

        protected override void InitializeText()
        {
            // Localized texts replace the designer texts. The file-type group and its radio
            // buttons keep the designer text.
            this.Text = TextManager.Current["MicroDraiangeExportOutfallSelection.Form.Title"];
            groupBoxOutfallSelection.Text = TextManager.Current["MicroDraiangeExportOutfallSelection.labelOutfall"];
            groupBoxBranchLabeling.Text = TextManager.Current["MicroDraiangeExportOutfallSelection.BranchLabeling"];
            buttonOK.Text = TextManager.Current["MicroDraiangeExportOutfallSelection.Button.OK"];
            buttonCancel.Text = TextManager.Current["MicroDraiangeExportOutfallSelection.Button.Cancel"];
            base.InitializeText();
        }

        protected override void InitializeEvents()
        {
            // This is a second handler on the event already hooked in the constructor. It
            // refreshes the outfall field so the picked element shows.
            m_outfallSelectionEditorModel.SingleElementSelectionEnded += new SelectionEndedEventHandler(SingleSelectionEndedl_SingleSelectionEnded);
            base.InitializeEvents();
        }

        private void SingleSelectionEndedl_SingleSelectionEnded(object sender, SelectionEndedEventArgs e)
        {
            fdcSelectedOutfall.Refresh();
            fdcSelectedOutfall.RefreshControls();
        }

        private MicroDraiangeExportOutfallSelectionEditorModel OutfallSelectionEditorModel
        {
            get { return m_outfallSelectionEditorModel; }
        }

        private void SelectionSinglePick_SelectionStarted(object sender, EventArgs e)
        {
            // The owner is re-enabled so the user can pick an element in it while this form is
            // hidden.
            FormLibrary.EnableOwnerWindow(OwnerWindow);
            Hide();
        }

        private void SelectionSinglePick_SelectionEnd(object sender, SelectionEndedEventArgs e)
        {
            // Reverses the selection-start step: the owner is disabled again before the form
            // reappears.
            FormLibrary.DisableOwnerWindow(OwnerWindow);
            this.Refresh();
            Show();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
