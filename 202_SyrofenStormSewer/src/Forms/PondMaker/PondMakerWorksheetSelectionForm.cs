// The dialog PondMakerLibrary.DetermineInitialPondMakerId shows when a pond already has pond maker
// worksheets: it lists the worksheets associated with the design pond by label, below an
// entry for a new worksheet, and on OK records the picked worksheet's id in the form model (0 for
// a new worksheet).
using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.StormSewer.Application.PondMaker;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Forms.PondMaker
{
    public class PondMakerWorksheetSelectionForm : Form
    {
        private readonly PondMakerWorksheetSelectionFormModel m_FormModel;
        private readonly ListBox m_WorksheetList;
        private readonly Button m_OKButton;
        private readonly Button m_CancelButton;

        public PondMakerWorksheetSelectionForm(PondMakerWorksheetSelectionFormModel formModel)
        {
            m_FormModel = formModel;

            Text = TextManager.Current["PondMakerWorksheetSelection"];
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(320, 240);

            m_WorksheetList = new ListBox();
            m_WorksheetList.SetBounds(12, 12, 296, 180);
            m_WorksheetList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_WorksheetList.Items.Add(TextManager.Current["NewPondMakerWorksheet"]);
            IList labels = m_FormModel.GetAssociatedPondMakerLabels();
            for (int i = 0; i < labels.Count; i++)
            {
                m_WorksheetList.Items.Add(labels[i]);
            }
            // The first associated worksheet is selected when there is one, else the new worksheet entry.
            m_WorksheetList.SelectedIndex = labels.Count > 0 ? 1 : 0;
            m_WorksheetList.DoubleClick += delegate { if (m_WorksheetList.SelectedIndex >= 0) { m_OKButton.PerformClick(); } };

            m_OKButton = new Button();
            m_OKButton.Text = TextManager.Current["OK"];
            m_OKButton.SetBounds(152, 204, 75, 23);
            m_OKButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_OKButton.DialogResult = DialogResult.OK;
            m_OKButton.Click += OnOKClick;

            m_CancelButton = new Button();
            m_CancelButton.Text = TextManager.Current["Cancel"];
            m_CancelButton.SetBounds(233, 204, 75, 23);
            m_CancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_CancelButton.DialogResult = DialogResult.Cancel;

            AcceptButton = m_OKButton;
            CancelButton = m_CancelButton;
            Controls.Add(m_WorksheetList);
            Controls.Add(m_OKButton);
            Controls.Add(m_CancelButton);
        }

        /// <summary>The list of the dialog: the new worksheet entry, then the associated worksheets.</summary>
        public ListBox WorksheetList
        {
            get { return m_WorksheetList; }
        }

        private void OnOKClick(object sender, EventArgs e)
        {
            int index = m_WorksheetList.SelectedIndex;
            m_FormModel.SelectedPondMakerWorksheetId = index <= 0 ? 0 : m_FormModel.AssociatedPondMakerIds[index - 1];
        }
    }
}
