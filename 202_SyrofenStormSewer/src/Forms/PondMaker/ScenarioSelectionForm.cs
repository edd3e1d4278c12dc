// The dialog the pond maker's scenario setup control shows to pick a design scenario for a new
// worksheet row: it lists the data set's scenarios by label and, on OK, gives the picked scenario's id.
using System;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Forms.PondMaker
{
    public class ScenarioSelectionForm : Form
    {
        private readonly ListBox m_ScenarioList;
        private readonly Button m_OKButton;
        private readonly Button m_CancelButton;
        /// <summary>
        /// Scenario ids in the same order as the list items, so a list index maps straight to an
        /// id.
        /// </summary>
        private readonly HmIDCollection m_ScenarioIds;
        /// <summary>
        /// Stays 0 until OK is clicked, so after Cancel ScenarioID reads 0.
        /// </summary>
        private int m_ScenarioID;

        /// <summary>
        /// Reads the scenario ids and the label field once from the data set's scenario manager,
        /// and the list is not refreshed afterwards.
        /// </summary>
        public ScenarioSelectionForm(IDomainDataSet domainDataSet)
        {
            Text = TextManager.Current["ScenarioSelection"];
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(320, 240);

            IScenarioManager scenarioManager = domainDataSet.ScenarioManager;
            m_ScenarioIds = scenarioManager.ElementIDs();
            IField labelField = scenarioManager.ModelingElementField("Label");

            m_ScenarioList = new ListBox();
            m_ScenarioList.SetBounds(12, 12, 296, 180);
            m_ScenarioList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            for (int i = 0; i < m_ScenarioIds.Count; i++)
            {
                // Item i is the label of m_ScenarioIds[i], which keeps list indexes and ids
                // aligned.
                m_ScenarioList.Items.Add(labelField.GetValue(m_ScenarioIds[i]));
            }
            // The active scenario is selected first.
            m_ScenarioList.SelectedIndex = m_ScenarioIds.IndexOf(scenarioManager.ActiveScenarioID);
            // The handler reads m_OKButton only when it fires, after the constructor has assigned
            // it. Clicking OK this way records the id and, through the button's DialogResult,
            // closes the dialog.
            m_ScenarioList.DoubleClick += delegate { if (m_ScenarioList.SelectedIndex >= 0) { m_OKButton.PerformClick(); } };

            m_OKButton = new Button();
            m_OKButton.Text = TextManager.Current["OK"];
            m_OKButton.SetBounds(152, 204, 75, 23);
            m_OKButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_OKButton.DialogResult = DialogResult.OK;
            // OnOKClick runs before the dialog closes on the OK DialogResult, so ScenarioID is
            // already set when the caller reads it.
            m_OKButton.Click += OnOKClick;

            m_CancelButton = new Button();
            m_CancelButton.Text = TextManager.Current["Cancel"];
            m_CancelButton.SetBounds(233, 204, 75, 23);
            m_CancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_CancelButton.DialogResult = DialogResult.Cancel;

            AcceptButton = m_OKButton;
            CancelButton = m_CancelButton;
            Controls.Add(m_ScenarioList);
            Controls.Add(m_OKButton);
            Controls.Add(m_CancelButton);
        }

        /// <summary>The id of the scenario picked on OK (0 until then).</summary>
        public int ScenarioID
        {
            get { return m_ScenarioID; }
        }

        private void OnOKClick(object sender, EventArgs e)
        {
            int index = m_ScenarioList.SelectedIndex;
            // A negative index, meaning nothing is selected, yields 0. Otherwise index 2, for
            // example, gives the third id in m_ScenarioIds.
            m_ScenarioID = index < 0 ? 0 : m_ScenarioIds[index];
        }
    }
}
