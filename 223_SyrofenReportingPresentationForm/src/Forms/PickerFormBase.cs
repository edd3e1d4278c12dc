/*
 * Places the picker control, 300 by 300, at the top left, with OK and Cancel below it. Anchors
 * make the picker grow with the window while the buttons stay at the bottom right. Subclasses pass
 * the picker in and implement Accept. OK calls Accept, and Cancel closes through its preset
 * DialogResult; Enter and Escape act as the two buttons.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Reporting.Presentation.Forms.Forms
{
    /// <summary>
    /// The custom report editor's pickers: a tree or list filling the window above OK and Cancel.
    /// OK hands the choice to the form model; a window with nothing fit chosen stays open.
    /// </summary>
    public abstract class PickerFormBase : SyrofenForm
    {
        protected PickerFormBase(SyrofenFormModel formModel, Control picker, string titleKey)
            : base(formModel)
        {
            m_titleKey = titleKey;
            InitializeComponent(picker);
        }

        /// <summary>
        /// Takes the current choice; false when there is none to take.
        /// </summary>
        protected abstract bool Accept();

        protected override void InitializeText()
        {
            Text = TextManager.Current[m_titleKey];
            m_buttonOK.Text = TextManager.Current["OK"];
            m_buttonCancel.Text = TextManager.Current["Cancel"];
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult.None keeps a modal window from closing, so a refused choice
            // leaves the picker open.
            DialogResult = Accept() ? DialogResult.OK : DialogResult.None;
        }

        private void InitializeComponent(Control picker)
        {
            m_buttonOK = new Button();
            m_buttonCancel = new Button();
            SuspendLayout();
            picker.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            picker.Location = new System.Drawing.Point(8, 8);
            picker.Size = new System.Drawing.Size(300, 300);
            picker.TabIndex = 0;
            m_buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_buttonOK.Location = new System.Drawing.Point(152, 316);
            m_buttonOK.Size = new System.Drawing.Size(75, 23);
            m_buttonOK.TabIndex = 1;
            m_buttonOK.Click += ButtonOK_Click;
            m_buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_buttonCancel.DialogResult = DialogResult.Cancel;
            m_buttonCancel.Location = new System.Drawing.Point(233, 316);
            m_buttonCancel.Size = new System.Drawing.Size(75, 23);
            m_buttonCancel.TabIndex = 2;
            AcceptButton = m_buttonOK;
            CancelButton = m_buttonCancel;
            ClientSize = new System.Drawing.Size(316, 347);
            Controls.Add(picker);
            Controls.Add(m_buttonOK);
            Controls.Add(m_buttonCancel);
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }

        private Button m_buttonOK;
        private Button m_buttonCancel;
        private string m_titleKey;
    }
}
