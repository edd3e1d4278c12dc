/*
 * A modal dialog where the user picks an engineering library to export to, or points at a library
 * file on disk. InitializeComponent builds the layout from resources. The SyrofenForm override
 * hooks then bind the field control to the model's "EngineeringLibraryGuidField" definition, set
 * localized texts and wire the control's extra edit button. That button opens a save-file dialog
 * whose callback, ExtraEditPrompt, reads or creates a library file at the chosen path and
 * registers it with the product if needed. Select closes the dialog with OK, and Cancel closes it
 * with Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Forms 
{
	public class ExportToLibraryOperationEditorForm : SyrofenForm
	{
		private Button buttonCancel;
		private Button buttonSelect;
		private FieldDefinitionControl fieldDefinitionControlEngineeringLibraries;
		private Container components;

		public ExportToLibraryOperationEditorForm(SyrofenFormModel formModel) : base(formModel)
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ExportToLibraryOperationEditorForm));
			this.fieldDefinitionControlEngineeringLibraries = new FieldDefinitionControl();
			this.buttonSelect = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			// 
			// fieldDefinitionControlEngineeringLibraries
			// 
			this.fieldDefinitionControlEngineeringLibraries.FieldDefinition = null;
			this.fieldDefinitionControlEngineeringLibraries.FieldDefinitionName = null;
			this.fieldDefinitionControlEngineeringLibraries.HighReadOnlyColor = false;
			this.fieldDefinitionControlEngineeringLibraries.InputBackColor = Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlEngineeringLibraries, "fieldDefinitionControlEngineeringLibraries");
			this.fieldDefinitionControlEngineeringLibraries.Name = "fieldDefinitionControlEngineeringLibraries";
			this.fieldDefinitionControlEngineeringLibraries.OverrideExtraEdit2Button = false;
			this.fieldDefinitionControlEngineeringLibraries.OverrideExtraEditButton = false;
			this.fieldDefinitionControlEngineeringLibraries.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlEngineeringLibraries, (bool)resources.GetObject("fieldDefinitionControlEngineeringLibraries.ShowHelp"));
			this.fieldDefinitionControlEngineeringLibraries.StandardCheckBox = false;
			this.fieldDefinitionControlEngineeringLibraries.UnitsContextMenu = true;
			// 
			// buttonSelect
			// 
			resources.ApplyResources(this.buttonSelect, "buttonSelect");
			this.buttonSelect.Name = "buttonSelect";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonSelect, (bool)resources.GetObject("buttonSelect.ShowHelp"));
			this.buttonSelect.Click += new EventHandler(this.buttonSelect_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, (bool)resources.GetObject("buttonCancel.ShowHelp"));
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			// 
			// ExportToLibraryOperationEditorForm
			// 
			this.AcceptButton = this.buttonSelect;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonSelect);
			this.Controls.Add(this.fieldDefinitionControlEngineeringLibraries);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportToLibraryOperationEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}

        protected override void InitializeBindings()
        {
            fieldDefinitionControlEngineeringLibraries.FieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)ExportToLibraryOperationEditorFormModel.ExportToLibraryOperationEditorModel.FieldDefinitionNamed("EngineeringLibraryGuidField");

            //Set up the row to make combobox as wide as possible
            fieldDefinitionControlEngineeringLibraries.FieldLabel.AutoSize = true;
            // The label is auto-sized for a moment so that its width matches its text. The input
            // is then placed 6 pixels to the right of it, and auto-sizing is switched off again so
            // the label keeps that width.
            fieldDefinitionControlEngineeringLibraries.ActiveInputControl.Left = fieldDefinitionControlEngineeringLibraries.FieldLabel.Left + fieldDefinitionControlEngineeringLibraries.FieldLabel.Width + 6;
            fieldDefinitionControlEngineeringLibraries.FieldLabel.AutoSize = false;
            ((ComboBox)fieldDefinitionControlEngineeringLibraries.ActiveInputControl).Width = fieldDefinitionControlEngineeringLibraries.ActiveInputControl.Width +
                                                                                             (fieldDefinitionControlEngineeringLibraries.UnitLabel.Width - 12);
            // The combo box above takes over the space of the hidden unit label, less 12 pixels.
            // For example, a 40-pixel unit label widens the combo by 28 pixels.
            fieldDefinitionControlEngineeringLibraries.UnitLabel.Visible = false;

            fieldDefinitionControlEngineeringLibraries.ExtraEditButton.Visible = true;
            // The button is placed 6 pixels right of the widened combo box and brought to the
            // front so that overlapping sibling controls do not cover it.
            fieldDefinitionControlEngineeringLibraries.ExtraEditButton.Left = fieldDefinitionControlEngineeringLibraries.ActiveInputControl.Left + fieldDefinitionControlEngineeringLibraries.ActiveInputControl.Width +
                                                                              6;
            fieldDefinitionControlEngineeringLibraries.ExtraEditButton.BringToFront();

            // The drop-down width is sized to the choices available at bind time.
            UpdateComboboxWidth();
        }

        protected override void InitializeText()
        {
            this.Text = TextManager.Current[this.Name];
            buttonSelect.Text = TextManager.Current[buttonSelect.Name];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];
        }

		protected override void InitializeEvents()
		{
            fieldDefinitionControlEngineeringLibraries.ExtraEditButton.Click += ExtraEditButton_Click;
		}

		protected override void DisposeEvents()
		{
		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
		}

		protected override void InitializeVisually()
		{
		}

        private void UpdateComboboxWidth()
        {
            // Both casts assume a combo input control and a choice field definition. Any other
            // type throws InvalidCastException.
            ComboBoxLibrary.UpdateDropDownWidth((ComboBox)fieldDefinitionControlEngineeringLibraries.ActiveInputControl, (Syrofen.Framework.Adapting.IChoiceFieldDefinition)fieldDefinitionControlEngineeringLibraries.FieldDefinition);
        }

	    /// <summary>
	    /// The form must be built with an ExportToLibraryOperationEditorFormModel, otherwise this
	    /// cast throws.
	    /// </summary>
	    private ExportToLibraryOperationEditorFormModel ExportToLibraryOperationEditorFormModel
	    {
            get { return (ExportToLibraryOperationEditorFormModel)FormModel; }
	    }

		private void buttonSelect_Click(object sender, EventArgs e)
		{
            // Because this button is the AcceptButton, pressing Enter also reaches this handler.
            this.DialogResult = DialogResult.OK;
            this.Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}


        private void ExtraEditButton_Click(object sender, EventArgs e)
        {
            // The dialog appends ".xml" when no extension is given, accepts paths to files that do
            // not exist yet, and asks before overwriting. The chosen name is handed to
            // ExtraEditPrompt.
            ProjectWiseFacade.SaveFileWrapper libsaver = new ProjectWiseFacade.SaveFileWrapper();
            libsaver.AddExtension = true;
            libsaver.CheckFileExists = false;
            libsaver.CheckPathExists = true;
            libsaver.CreatePrompt = false;
            libsaver.DefaultExt = "xml";
            libsaver.Filter = TextManager.Current["EngineeringLibraryFilter"] + "|*.xml";
            libsaver.OverwritePrompt = true;
            libsaver.ShowHelp = false;
            libsaver.Title = TextManager.Current["EngineeringLibraryExportTitle"];
            libsaver.ShowPrompt(this, ExtraEditPrompt, null);
        }

        /// <summary>
        /// Returns true when the path is already a readable library, and false when a new library
        /// had to be created there.
        /// </summary>
        private bool ExtraEditPrompt(ref string filename, object param, ProjectWiseFacade.SaveOptions options)
        {
            string filePath = filename;
            bool retValue = false;

            bool isExportableLib = File.Exists(filePath);
            Guid libGuid = Guid.Empty;
            try
            {
                // Only the first library type name is used. Any exception, such as a missing or
                // malformed file, marks the path as not an existing library.
                libGuid = Syrofen.Domain.LibraryObjects.EngineeringLibraryService.GetEngineeringLibraryGuid(filePath, ExportToLibraryOperationEditorFormModel.EngineeringLibraryTypeName[0], ExportToLibraryOperationEditorFormModel.Product);
                isExportableLib = true;
            }
            catch
            {
                isExportableLib = false;
            }

            if (isExportableLib)
            {
                // A readable library is registered only when its guid is not yet known for the
                // product, which avoids registering it twice.
                if (!Syrofen.Domain.LibraryObjects.EngineeringLibraryService.Exists(libGuid, ExportToLibraryOperationEditorFormModel.Product))
                {
                    Syrofen.Domain.LibraryObjects.EngineeringLibraryService.CreateAndRegisterEngineeringLibrary(filePath, ExportToLibraryOperationEditorFormModel.EngineeringLibraryTypeName[0], ExportToLibraryOperationEditorFormModel.Product);
                    // The choices are re-measured and the control refreshed so the new library
                    // shows up in the combo box.
                    UpdateComboboxWidth();
                    fieldDefinitionControlEngineeringLibraries.RefreshControls();
                }

                retValue = true;
            }
            else
            {
                // The file was missing or unreadable, so a new library is created and registered
                // at the path, and the combo box is refreshed the same way.
                Syrofen.Domain.LibraryObjects.EngineeringLibraryService.CreateAndRegisterEngineeringLibrary(filePath, ExportToLibraryOperationEditorFormModel.EngineeringLibraryTypeName[0], ExportToLibraryOperationEditorFormModel.Product);
                UpdateComboboxWidth();
                fieldDefinitionControlEngineeringLibraries.RefreshControls();
                retValue = false;
            }

            return retValue;
        }
	}
}
