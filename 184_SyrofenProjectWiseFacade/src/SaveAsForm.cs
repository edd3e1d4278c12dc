/*
 * Shows a fixed modal dialog where the user picks a file format from a drop-down whose entries
 * read "description(*.extension)". The constructor stores two parallel lists (extensions and
 * descriptions, matched by index) and an active extension. The Load handler fills the combo box
 * from those lists and preselects the active extension. Clicking OK maps the chosen index back to
 * the extension list and exposes it through SelectedExtension.
 */
namespace Syrofen.ProjectWiseFacade
{
    using System;
    using System.Collections;
    using System.Windows.Forms;

    public class SaveAsForm : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxFormats;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Extensions as shown after "*." in the display text; entry i pairs with entry i of the
        /// description list.
        /// </summary>
        private System.Collections.ArrayList m_FileExtensionList;
        private System.Collections.ArrayList m_FileExtensionListDescription;
        /// <summary>
        /// Null until OK is clicked; then the chosen extension, or the active one when nothing is
        /// selected.
        /// </summary>
        private string m_pstringSelectedExtension;
        private string m_activeExtension;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public SaveAsForm(System.Collections.ArrayList fileExtensionList, System.Collections.ArrayList fileExtensionListDescription, string activeExtension)
        {
            Initialize(fileExtensionList, fileExtensionListDescription, activeExtension);
            InitializeComponent();
        }

        public string SelectedExtension
        {
            get
            {
                return m_pstringSelectedExtension;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose (disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveAsForm));
            label1 = new System.Windows.Forms.Label();
            comboBoxFormats = new System.Windows.Forms.ComboBox();
            buttonOk = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            resources.ApplyResources(comboBoxFormats, "comboBoxFormats");
            comboBoxFormats.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxFormats.Name = "comboBoxFormats";
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.Name = "buttonOk";
            buttonOk.Click += new System.EventHandler(buttonOk_Click);
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Click += new System.EventHandler(buttonCancel_Click);
            AcceptButton = buttonOk;
            resources.ApplyResources(this, "$this");
            CancelButton = buttonCancel;
            Controls.Add(buttonCancel);
            Controls.Add(buttonOk);
            Controls.Add(comboBoxFormats);
            Controls.Add(label1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SaveAsForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += new System.EventHandler(SaveAsForm_Load);
            ResumeLayout(false);
        }
        #endregion

        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            // The selection is read first, so SelectedExtension is set before the OK result is
            // reported and the form closes.
            SetSelectedExtension();	
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs when the form first loads. With an empty extension list no items are added and
        /// nothing is selected, so OK then falls back to the active extension.
        /// </summary>
        private void SaveAsForm_Load(object sender, System.EventArgs e)
        {
            int	index;
            int	numberOfSupportedFileFormats;
            String fileDescription;
            ArrayList fileFormatAndDescriptionList = null;

            Cursor.Current = Cursors.WaitCursor;

		    numberOfSupportedFileFormats	= m_FileExtensionList.Count;
            fileFormatAndDescriptionList	= GetFileFormatPlusDescriptionList();

		    if(numberOfSupportedFileFormats > 0)
		    {
                comboBoxFormats.BeginUpdate();
		        for(index=0;index<numberOfSupportedFileFormats;++index)
		        {
                    if (fileFormatAndDescriptionList != null)
                        comboBoxFormats.Items.Add(fileFormatAndDescriptionList[index].ToString());
		        }
                // Selection is by text, so the item is chosen only if it equals the string built
                // by GetActiveExtension character for character. An active extension missing from
                // the list yields an empty string, which matches no item.
                if (m_activeExtension != null)
                {
                    fileDescription = GetActiveExtension(m_activeExtension);
                    comboBoxFormats.SelectedItem = fileDescription;
                }
                else
                    comboBoxFormats.SelectedIndex = 0;

                comboBoxFormats.EndUpdate();
            }
            Cursor.Current = Cursors.Default;
        }

        private void Initialize(ArrayList fileExtensionList, ArrayList fileExtensionListDescription, string activeExtension)
        {
            m_FileExtensionList = fileExtensionList;
            m_FileExtensionListDescription = fileExtensionListDescription;
            m_activeExtension = activeExtension;
            // The dialog reports Cancel unless OK sets DialogResult to OK.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// The parameter shadows the field of the same name, and the loop compares against the
        /// parameter. String.Compare here is case-sensitive, so "TXT" does not match "txt". For
        /// example, extensions ["txt","csv"], descriptions ["Text","Comma"] and active "csv" stop
        /// at index 1 and give "Comma(*.csv)".
        /// </summary>
        private string GetActiveExtension(string m_activeExtension)
        {
            int index;
            string description = null;

            for (index = 0;index < m_FileExtensionList.Count; index++)
            {
                if (String.Compare(m_FileExtensionList[index].ToString(), m_activeExtension) == 0)
                {
                    description = m_FileExtensionListDescription[index].ToString() + "(*." + m_FileExtensionList[index].ToString() + ")";
                    break;
                }
            }

            // The loop leaves index equal to Count only when it ran to the end without a match.
            if (index == m_FileExtensionList.Count)
                description = String.Empty;

            return description;
        }

        /// <summary>
        /// Builds one display string per extension in list order, with no space before the bracket:
        /// "Text" and "txt" give "Text(*.txt)". The description list must be at least as long as
        /// the extension list, or the indexer throws.
        /// </summary>
        private ArrayList GetFileFormatPlusDescriptionList()
        {
            int index;
            ArrayList codeFormatPlusDescription = null;

            int	numberOfExtensions = m_FileExtensionList.Count;
            codeFormatPlusDescription = new ArrayList();

            for (index = 0;index < numberOfExtensions; index++)
            {
                codeFormatPlusDescription.Add (m_FileExtensionListDescription[index].ToString() + "(*." + m_FileExtensionList[index].ToString() + ")");
            }

            return codeFormatPlusDescription;
        }

        private void SetSelectedExtension()
        {
            int selectedIndex = comboBoxFormats.SelectedIndex;
            // Items were added in list order, so the combo box index is also the index into the
            // extension list. With nothing selected, the active extension is kept.
            if (selectedIndex >= 0)
                m_pstringSelectedExtension = m_FileExtensionList[selectedIndex].ToString();
            else
                m_pstringSelectedExtension = m_activeExtension;
        }
    }
}
