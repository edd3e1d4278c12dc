namespace Syrofen.Framework.Windows.Forms.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Syrofen.Framework.Application;
    using Syrofen.Support.Support;
    using Syrofen.Support.User;

    /// <summary>
    /// Lists the prompts whose answer the user asked to remember, each with its stored answer and
    /// a check box. OK forgets the answers whose box was cleared.
    /// </summary>
    public class StoredResponseViewerForm : SyrofenForm
    {
        private readonly ListView m_listView;
        private readonly Button m_buttonOK;
        private readonly Button m_buttonCancel;

        public StoredResponseViewerForm(StoredResponseViewerFormModel formModel)
        {
            Text = "Stored Prompt Responses";
            ClientSize = new Size(460, 300);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            m_listView = new ListView
            {
                View = View.Details, CheckBoxes = true, FullRowSelect = true,
                Location = new Point(8, 8), Size = new Size(444, 250),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            };
            m_listView.Columns.Add("Prompt", 290);
            m_listView.Columns.Add("Response", 130);
            m_buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(296, 266), Size = new Size(75, 24), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            m_buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(377, 266), Size = new Size(75, 24), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Controls.Add(m_listView);
            Controls.Add(m_buttonOK);
            Controls.Add(m_buttonCancel);
            AcceptButton = m_buttonOK;
            CancelButton = m_buttonCancel;
            m_listView.ItemChecked += (s, e) =>
            {
                if (StoredResponseFormModel != null)
                {
                    StoredResponseFormModel.SetCheck(e.Item.Index, e.Item.Checked);
                }
            };
            m_buttonOK.Click += (s, e) =>
            {
                if (StoredResponseFormModel != null)
                {
                    StoredResponseFormModel.CommitChanges();
                }
            };
            if (formModel != null)
            {
                SetFormModel(formModel);
            }
        }

        protected StoredResponseViewerFormModel StoredResponseFormModel
        {
            get { return FormModel as StoredResponseViewerFormModel; }
        }

        protected override void InitializeBindings()
        {
            base.InitializeBindings();
            m_listView.Items.Clear();
            if (StoredResponseFormModel == null)
            {
                return;
            }
            for (int i = 0; i < StoredResponseFormModel.Count; i++)
            {
                PromptKey key;
                MessageHandlerResult result;
                StoredResponseFormModel.GetStoredResponse(i, out key, out result);
                ListViewItem item = new ListViewItem(new[] { TextManager.Current[key.ToString()], result.ToString() });
                item.Checked = true;
                m_listView.Items.Add(item);
            }
        }
    }
}
