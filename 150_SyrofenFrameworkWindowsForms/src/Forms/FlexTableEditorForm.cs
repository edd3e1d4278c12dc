namespace Syrofen.Framework.Windows.Forms.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.EditorModel;
    using Syrofen.Framework.Windows.Forms.Components;

    /// <summary>
    /// Dialog that edits the columns of a FlexTable with a <see cref="FlexTableColumnPickerControl"/>.
    /// OK commits the picker model, Cancel drops its changes.
    /// </summary>
    public class FlexTableEditorForm : SyrofenForm
    {
        private readonly FlexTableColumnPickerControl m_picker;
        private readonly Button m_buttonOK;
        private readonly Button m_buttonCancel;
        private readonly Button m_buttonHelp;
        private readonly string m_helpId;

        public FlexTableEditorForm() : this(null, null, false, null)
        {
        }

        public FlexTableEditorForm(SyrofenFormModel formModel, bool isTableAdded, string helpId)
            : this(formModel, null, isTableAdded, helpId)
        {
        }

        public FlexTableEditorForm(SyrofenFormModel formModel, FlexTableEditorModel tableEditorModel, bool isTableAdded, string helpId)
        {
            m_helpId = helpId;
            Text = "FlexTable";
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(760, 520);

            m_picker = new FlexTableColumnPickerControl();
            m_picker.Dock = DockStyle.Fill;
            m_picker.AddingFlexTable = isTableAdded;
            m_picker.TableEditorModel = tableEditorModel;

            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            m_buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right, Size = new Size(80, 24) };
            m_buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right, Size = new Size(80, 24) };
            m_buttonHelp = new Button { Text = "Help", Anchor = AnchorStyles.Top | AnchorStyles.Right, Size = new Size(80, 24) };
            m_buttonOK.Location = new Point(ClientSize.Width - 270, 8);
            m_buttonCancel.Location = new Point(ClientSize.Width - 180, 8);
            m_buttonHelp.Location = new Point(ClientSize.Width - 90, 8);
            buttons.Controls.Add(m_buttonOK);
            buttons.Controls.Add(m_buttonCancel);
            buttons.Controls.Add(m_buttonHelp);
            Controls.Add(m_picker);
            Controls.Add(buttons);
            AcceptButton = m_buttonOK;
            CancelButton = m_buttonCancel;

            m_buttonOK.Click += HandleOKClick;
            m_buttonCancel.Click += HandleCancelClick;
            m_buttonHelp.Click += HandleHelpButtonClick;

            if (formModel != null)
            {
                SetFormModel(formModel);
            }
        }

        /// <summary>Model of the hosted column picker; set it after the other options.</summary>
        public FlexTableColumnPickerControlModel ControlModel
        {
            get { return m_picker.ControlModel; }
            set
            {
                m_picker.ControlModel = value;
                if (value != null)
                {
                    m_picker.Reload();
                }
            }
        }

        /// <summary>Shows the quick attribute selector; set before <see cref="ControlModel"/>.</summary>
        public bool SupportsQuickAttributeSelection
        {
            get { return m_picker.SupportsQuickAttributeSelection; }
            set { m_picker.SupportsQuickAttributeSelection = value; }
        }

        public void ShowTableType(bool show) { m_picker.ShowTableType(show); }

        protected override void InitializeVisually()
        {
            base.InitializeVisually();
            if (!string.IsNullOrEmpty(m_helpId))
            {
                InitializeHelpEx(this, m_helpId);
            }
        }

        private void HandleOKClick(object sender, EventArgs e)
        {
            if (ControlModel != null)
            {
                ControlModel.Commit();
            }
        }

        private void HandleCancelClick(object sender, EventArgs e)
        {
        }
    }
}
