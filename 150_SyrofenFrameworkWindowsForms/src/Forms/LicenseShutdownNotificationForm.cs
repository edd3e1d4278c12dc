namespace Syrofen.Framework.Windows.Forms.Forms
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using Syrofen.Framework.Application;

    /// <summary>
    /// Tells the user that the licensed product must shut down. It shows the model's message and a
    /// "more" link; closing the window stops the licensed application.
    /// </summary>
    public class LicenseShutdownNotificationForm : SyrofenForm
    {
        private readonly Label m_labelMessage;
        private readonly LinkLabel m_linkMore;
        private readonly Button m_buttonOK;

        public LicenseShutdownNotificationForm() : this(null)
        {
        }

        public LicenseShutdownNotificationForm(LicenseShutdownNotificationFormModel formModel)
        {
            Text = "License";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 150);
            m_labelMessage = new Label { Location = new Point(12, 12), Size = new Size(396, 70) };
            m_linkMore = new LinkLabel { Location = new Point(12, 86), AutoSize = true, Text = "More..." };
            m_buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(328, 114), Size = new Size(80, 24) };
            Controls.Add(m_labelMessage);
            Controls.Add(m_linkMore);
            Controls.Add(m_buttonOK);
            AcceptButton = m_buttonOK;
            m_linkMore.LinkClicked += HandleMoreLinkClicked;
            if (formModel != null)
            {
                SetFormModel(formModel);
            }
        }

        protected LicenseShutdownNotificationFormModel ShutdownFormModel
        {
            get { return FormModel as LicenseShutdownNotificationFormModel; }
        }

        protected override void InitializeText()
        {
            base.InitializeText();
            if (ShutdownFormModel != null)
            {
                m_labelMessage.Text = ShutdownFormModel.ShutdownMessage;
            }
        }

        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            LicenseShutdownNotificationFormModel model = ShutdownFormModel;
            base.SyrofenForm_Closed(sender, e);
            if (model != null)
            {
                model.StopLicensedApplication();
            }
        }

        private void HandleMoreLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (ShutdownFormModel == null)
            {
                return;
            }
            try
            {
                Process.Start(ShutdownFormModel.GetMoreMessageLink());
            }
            catch (Exception)
            {
            }
        }
    }
}
