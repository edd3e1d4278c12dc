// The dialog the time-depth storm event control (DepthStormEventUserControl) shows before it builds
// depth storm events from the IDF data of a storm event group in the library. With its form model
// (BuildRNFFromIDFElementEditorFormModel) it shows the fields of the form model's editor model
// (minimum Td, number of steps, duration and the storm event group, picked through the field's Edit
// command), and OK checks them (the form model's Validate) before the dialog closes with OK.
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Forms.StormEvents
{
    public class BuildRNFFromIDFElementEditorForm : SyrofenForm
    {
        private readonly FlowLayoutPanel m_fieldPanel;
        private readonly Button m_buttonOK;
        private readonly Button m_buttonCancel;

        public BuildRNFFromIDFElementEditorForm(BuildRNFFromIDFElementEditorFormModel formModel)
            : base(formModel)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 170);

            m_fieldPanel = new FlowLayoutPanel();
            m_fieldPanel.FlowDirection = FlowDirection.TopDown;
            m_fieldPanel.WrapContents = false;
            m_fieldPanel.SetBounds(12, 12, 336, 116);
            m_fieldPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            m_buttonOK = new Button();
            m_buttonOK.Text = TextManager.Current["OK"];
            m_buttonOK.SetBounds(192, 138, 75, 23);
            m_buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_buttonOK.Click += buttonOK_Click;

            m_buttonCancel = new Button();
            m_buttonCancel.Text = TextManager.Current["Cancel"];
            m_buttonCancel.SetBounds(273, 138, 75, 23);
            m_buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_buttonCancel.Click += buttonCancel_Click;

            AcceptButton = m_buttonOK;
            CancelButton = m_buttonCancel;
            Controls.Add(m_fieldPanel);
            Controls.Add(m_buttonOK);
            Controls.Add(m_buttonCancel);
        }

        /// <summary>One control for each field of the editor model.</summary>
        protected override void InitializeBindings()
        {
            base.InitializeBindings();
            foreach (IFieldDefinition fieldDefinition in BuildFormModel.EditorModel.FieldDefinitions)
            {
                FieldDefinitionControl control = new FieldDefinitionControl();
                control.Width = m_fieldPanel.Width - 6;
                control.FieldDefinition = (IBindingFieldDefinition)fieldDefinition;
                m_fieldPanel.Controls.Add(control);
            }
        }

        protected override void InitializeEvents()
        {
            BuildFormModel.EditorModel.ItemsChanged += EditorModel_ItemsChanged;
        }

        protected override void DisposeEvents()
        {
            BuildFormModel.EditorModel.ItemsChanged -= EditorModel_ItemsChanged;
        }

        protected override void InitializeText()
        {
            Text = TextManager.Current[FormModel.Name];
        }

        private BuildRNFFromIDFElementEditorFormModel BuildFormModel
        {
            get { return (BuildRNFFromIDFElementEditorFormModel)FormModel; }
        }

        /// <summary>A storm event group picked through the Edit command is shown at once.</summary>
        private void EditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            foreach (Control control in m_fieldPanel.Controls)
            {
                ((FieldDefinitionControl)control).RefreshControls();
            }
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

        /// <summary>
        /// OK with settings the form model finds wrong keeps the dialog open with the message.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                BuildFormModel.EditorModel.Commit();
                string error = BuildFormModel.Validate();
                if (!string.IsNullOrEmpty(error))
                {
                    e.Cancel = true;
                    MessageBoxLibrary.ShowWarning(this, error, FormModel.ApplicationDescription.Label);
                }
            }
            base.SyrofenForm_Closing(sender, e);
        }
    }
}
