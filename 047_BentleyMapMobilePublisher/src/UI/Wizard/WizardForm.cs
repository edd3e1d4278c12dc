using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Bentley.Map.Mobile.Publisher.UI.Wizard
{
    /// <summary>
    /// This class encapsulates the probably most complex windows behaviour: a wizard form.
    /// </summary>
    internal partial class WizardForm : Form
    {
        /// <summary>
        /// Limit in pixels for either side of the finish button image; larger images are scaled
        /// down to fit while keeping their aspect ratio.
        /// </summary>
        private const int MAX_BUTTON_IMAGE_DIMENSION_SIZE = 16;
        private bool m_userCancelled = false;
        private bool m_userFinished = false;
        private GenericWizard<WizardPage> m_importWizard;

        private bool m_cancelButtonClickedFlag = false;
        private WizardPage m_currentPage;

        // A string to display to the user as a question asking them whether they're
        // sure they want to cancel out of the wizard.
        private string m_cancellationQuestion = Res.Wizard_Cancel_Question;

        // A string to display to the user as a header when they ask to cancel out of
        // the wizard.
        private string m_cancellationHeader = Res.Wizard_Cancelling_Operation;

        /// <summary>
        /// Constructor.
        /// </summary>
        public WizardForm() : this(true, true)
        {
            // Default to showing progress and headers
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="showProgress">Determines whether the progress step pane is shown on the wizard.</param>
        /// <param name="showHeader">Determines whether the header panel is shown on the wizard.</param>
        public WizardForm(bool showProgress, bool showHeader)
        {
            // Designs UI components
            this.InitializeComponent();

            // Update UI with resources
            this.UpdateUI();

            if (showProgress)
            {
                ShowProgressPane(true);
            }
            else
            {
                ShowProgressPane(false);
            }

            if (showHeader)
            {
                ShowHeader(true);
            }
            else
            {
                ShowHeader(false);
            }
        }

        /// <summary>
        /// Determines whether the left panel on the wizard displaying progress steps and text is shown.
        /// </summary>
        /// <param name="show">True to show, false to hide.</param>
        private void ShowProgressPane(bool show)
        {
            this.m_stepsPanel.Visible = show;
        }

        /// <summary>
        /// Determines whether the header panel on the wizard is shown.
        /// </summary>
        /// <param name="show">True to show, false to hide.</param>
        private void ShowHeader(bool show)
        {
            this.m_headerPanel.Visible = show;
        }

        /// <summary>
        /// Updates UI components on form with appropriate resources.
        /// </summary>
        private void UpdateUI()
        {
            this.m_backButton.Text = Res.Wizard_Back_Button;
            this.m_nextButton.Text = Res.Wizard_Next_Button;
            this.m_finishButton.Text = Res.Finish;
            this.m_cancelButton.Text = Res.Cancel;
            this.Text = "~Wizard title goes here";
            this.m_wizardHeader.HeaderTitle = "~Header title goes here";
            this.m_wizardHeader.HeaderDescription = "~Header description goes here";
        }

        /// <summary>
        /// Initializes the import wizard.
        /// </summary>
        /// <param name="pages">The collection of pages which should be part of the wizard.</param>
        protected void Init(IEnumerable<WizardPage> pages)
        {
            this.m_importWizard = new GenericWizard<WizardPage>(pages);
            // GetNextPage is called once here to move onto the first page. A null result means
            // there are no pages, so Finish is shown and enabled right away.
            this.m_currentPage = this.m_importWizard.GetNextPage();

            if (this.m_currentPage == null)
            {
                this.SetFinishButtonState(true, true);
            }
            else
            {
                this.SetCurrentActivePage(this.m_currentPage);
            }

            // The cancel and finish flags are reset after the pages are set up, so a form that is
            // re-initialised starts clean.
            this.m_progressPane.SetPageDescriptions(this.m_importWizard.StepDescriptions);
            this.m_userCancelled = false;
            this.m_userFinished = false;
        }

        /// <summary>
        /// Closes the form and sets the status code accordingly.
        /// </summary>
        protected void ForceClose()
        {
            // Marks the wizard as cancelled so that the closing handler lets it close without
            // showing the confirmation box.
            this.m_userCancelled = true;
            this.Close();
        }

        /// <summary>
        /// Handles the case when a new page has been set as the current page.
        /// </summary>
        /// <param name="currentPage">The new current page.</param>
        private void SetCurrentActivePage(WizardPage currentPage)
        {
            // Subscribed on every activation. DeactivateCurrentPage unsubscribes only when the
            // page agrees to deactivate, so each page holds at most one live subscription.
            currentPage.ReadyStateChanged += this.CurrentPageReadyStateChanged;
            this.m_contentPanel.SuspendLayout();
            // Only the current page is kept in the content panel. Clear removes the previous page
            // but does not dispose it.
            this.m_contentPanel.Controls.Clear();
            this.m_contentPanel.Controls.Add(currentPage);
            currentPage.Dock = DockStyle.Fill;
            this.m_contentPanel.ResumeLayout();

            this.m_buttonLayoutPanel.SuspendLayout();

            if (this.m_importWizard.IsFirstPage)
            {
                this.SetBackButtonState(false);
            }
            else
            {
                this.SetBackButtonState(true);
            }

            // A new page always starts with Next or Finish disabled. The page enables it later by
            // raising ReadyStateChanged.
            if (this.m_importWizard.IsLastPage)
            {
                this.SetFinishButtonState(true, false);
            }
            else
            {
                this.SetNextButtonState(true, false);
            }

            this.m_buttonLayoutPanel.ResumeLayout();

            // The page is activated after the buttons are set, so a ready event raised inside
            // SetActive is not overwritten by the disabled state set above.
            currentPage.SetActive();
            this.m_userCancelled = false;
        }

        /// <summary>
        /// Callback for whenever the current page has changed its ready state.
        /// </summary>
        /// <param name="sender">The sender (wizard page).</param>
        /// <param name="e">Event args.</param>
        private void CurrentPageReadyStateChanged(object sender, WizardEventArgs e)
        {
            if (this.m_importWizard.IsLastPage)
            {
                this.SetFinishButtonState(true, e.Ready);
            }
            else
            {
                this.SetNextButtonState(true, e.Ready);
            }
        }

        /// <summary>
        /// Sets the finish button's state.
        /// </summary>
        /// <param name="show">Whether the finish button should be visible.</param>
        /// <param name="enabled">Whether the finish button should be enabled.</param>
        private void SetFinishButtonState(bool show, bool enabled)
        {
            // Next and Finish are kept mutually exclusive. Whichever one is visible becomes the
            // AcceptButton, so Enter triggers it. This method always leaves Next disabled.
            this.m_finishButton.Visible = show;
            if (show)
            {
                this.m_finishButton.Enabled = enabled;
                this.m_nextButton.Visible = false;
                this.AcceptButton = this.m_finishButton;
            }
            else
            {
                this.m_finishButton.Enabled = false;
                this.m_nextButton.Visible = true;
                this.AcceptButton = this.m_nextButton;
            }

            this.m_nextButton.Enabled = false;
        }

        /// <summary>
        /// Sets the next button's state.
        /// </summary>
        /// <param name="show">Whether the next button is visible.</param>
        /// <param name="enabled">Whether the next button is enabled.</param>
        private void SetNextButtonState(bool show, bool enabled)
        {
            this.m_nextButton.Visible = show;

            if (show)
            {
                this.m_nextButton.Enabled = enabled;
                this.m_finishButton.Visible = false;
                this.AcceptButton = this.m_nextButton;
            }
            else
            {
                this.m_nextButton.Enabled = false;
                this.m_finishButton.Visible = true;
                this.AcceptButton = this.m_finishButton;
            }

            // The mirror of SetFinishButtonState: this method always leaves Finish disabled.
            this.m_finishButton.Enabled = false;
        }

        /// <summary>
        /// Sets the states of the back button.
        /// </summary>
        /// <param name="enabled">Whether the back button should be enabled.</param>
        private void SetBackButtonState(bool enabled)
        {
            this.m_backButton.Enabled = enabled;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the wizard title.
        /// </summary>
        public string WizardTitle
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>
        /// Gets or sets the header title.
        /// </summary>
        public string HeaderTitle
        {
            get { return this.m_wizardHeader.HeaderTitle; }
            set { this.m_wizardHeader.HeaderTitle = value; }
        }

        /// <summary>
        /// Gets or sets the header description.
        /// </summary>
        public string HeaderDescription
        {
            get { return this.m_wizardHeader.HeaderDescription; }
            set { this.m_wizardHeader.HeaderDescription = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the user has decided to cancel
        /// out of the wizard.
        /// </summary>
        public bool UserCancelled
        {
            get { return this.m_userCancelled; }
        }

        /// <summary>
        /// Gets or sets a string for the cancel confirmation message box header.
        /// </summary>
        public string CancellationHeader
        {
            get { return this.m_cancellationHeader; }
            set { this.m_cancellationHeader = value; }
        }

        /// <summary>
        /// Gets or sets a string for the cancel confirmation message box.
        /// This string should be phrased as a question. For example, "Are you
        /// sure you want to cancel?"
        /// </summary>
        public string CancellationQuestion
        {
            get { return this.m_cancellationQuestion; }
            set { this.m_cancellationQuestion = value; }
        }

        /// <summary>
        /// Gets or sets the text for the finish button.
        /// </summary>
        public string FinishButtonText
        {
            get { return this.m_finishButton.Text; }
            set { this.m_finishButton.Text = value; }
        }

        /// <summary>
        /// Gets or sets the image for the finish button.
        /// </summary>
        public System.Drawing.Image FinishButtonImage
        {
            get
            {
                return this.m_finishButton.Image;
            }
            set
            {
                System.Drawing.Image image = value;
                // Only shrinks, never enlarges. The longer side sets the scale. For a 32x24 image
                // the factor is 32/16 = 2, so the result is 16x12. A null value throws here,
                // because Size is read before any check.
                if (image.Size.Height > MAX_BUTTON_IMAGE_DIMENSION_SIZE || image.Size.Width > MAX_BUTTON_IMAGE_DIMENSION_SIZE)
                {
                    float rescale = 1;
                    if (image.Size.Width > image.Size.Height)
                    {
                        rescale = image.Size.Width / (float)MAX_BUTTON_IMAGE_DIMENSION_SIZE;
                    }
                    else
                    {
                        rescale = image.Size.Height / (float)MAX_BUTTON_IMAGE_DIMENSION_SIZE;
                    }
                    // The int casts truncate, so for a 40x25 image the factor is 2.5 and the
                    // result is 16x10.
                    System.Drawing.Size size = new System.Drawing.Size((int)(image.Size.Width / rescale), (int)(image.Size.Height / rescale));
                    // The scaled copy is a new Bitmap. The image passed in is left as it was and
                    // is not disposed here.
                    image = new System.Drawing.Bitmap(image, size);
                }

                this.m_finishButton.Image = image;
            }
        }

        #endregion Properties

        #region Handlers

        /// <summary>
        /// Deactivates the current page.
        /// </summary>
        /// <param name="deactivationType">The type of the deactivation (BACK, FORWARD).</param>
        /// <returns>True if page successfully deactivated, false otherwise.</returns>
        private bool DeactivateCurrentPage(DeactivationType deactivationType)
        {
            // The page may refuse to deactivate, for example when validation fails. In that case
            // navigation and closing do not happen, and the page keeps its ready-state
            // subscription.
            bool success = m_currentPage.SetInactive(deactivationType);

            if (success)
            {
                this.m_currentPage.ReadyStateChanged -= this.CurrentPageReadyStateChanged;
            }

            return success;
        }

        /// <summary>
        /// Callback for the back button being clicked.
        /// </summary>
        /// <param name="sender">The sender (the button).</param>
        /// <param name="e">Event args.</param>
        private void BackButtonClick(object sender, EventArgs e)
        {
            using (new WaitCursorHandler())
            {
                bool success = this.DeactivateCurrentPage(DeactivationType.BACK);
                if (success)
                {
                    this.m_currentPage = this.m_importWizard.GetPreviousPage();
                    // At the first page there is no previous page and the result is null. The view
                    // stays unchanged, but the current page is already deactivated and
                    // unsubscribed.
                    if (this.m_currentPage != null)
                    {
                        this.SetCurrentActivePage(this.m_currentPage);
                        this.m_progressPane.SelectPage(this.m_importWizard.CurrentStepIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Callback for the next button being clicked.
        /// </summary>
        /// <param name="sender">The sender (the button).</param>
        /// <param name="e">Event args.</param>
        private void NextButtonClick(object sender, EventArgs e)
        {
            using (new WaitCursorHandler())
            {
                bool success = this.DeactivateCurrentPage(DeactivationType.FORWARD);
                if (success)
                {
                    this.m_currentPage = this.m_importWizard.GetNextPage();
                    if (this.m_currentPage != null)
                    {
                        this.SetCurrentActivePage(this.m_currentPage);
                        this.SetBackButtonState(true);
                        this.m_progressPane.SelectPage(this.m_importWizard.CurrentStepIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Callback for the finish button being clicked.
        /// </summary>
        /// <param name="sender">The sender (the button).</param>
        /// <param name="e">Event args.</param>
        private void FinishButtonClick(object sender, EventArgs e)
        {
            bool finishedOK = false;
            using (new WaitCursorHandler())
            {
                finishedOK = this.m_currentPage == null || this.DeactivateCurrentPage(DeactivationType.FORWARD);
                if (finishedOK)
                {
                    this.m_userFinished = true;
                }
            }

            // DialogResult and Close are set outside the wait-cursor scope, so the cursor is
            // restored before the form closes. m_userFinished stops the closing handler from
            // asking for confirmation.
            if (finishedOK)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Asks the user for confirmation and cancels the wizard if they agree.
        /// </summary>
        /// <returns>True if the wizard is cancelled, false otherwise.</returns>
        private bool CancelWizard()
        {
            return DialogResult.Yes == MessageBox.Show(m_cancellationQuestion, m_cancellationHeader, 
                System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Callback for when the cancel button has been clicked.
        /// </summary>
        /// <param name="sender">The sender (the button).</param>
        /// <param name="e">Event args.</param>
        private void CancelButtonClick(object sender, EventArgs e)
        {
            // A Yes sets the cancelled flag before Close, so the closing handler lets the form
            // close without asking again.
            if (CancelWizard())
            {
                this.m_userCancelled = true;
                this.Close();
            }
            else
            {
                this.m_userCancelled = false;
                // Consumed by the closing handler that follows, which then blocks the close
                // started by the button's DialogResult.
                this.m_cancelButtonClickedFlag = true;
            }
        }

        /// <summary>
        /// Callback for when the user presses the X button to close.
        /// </summary>
        /// <param name="sender">The sender (the window).</param>
        /// <param name="e">Event args.</param>
        private void WizardFormFormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing after a confirmed cancel, after Finish, or through ForceClose skips the
            // confirmation. Otherwise the close is treated as a request to cancel.
            if (!this.m_userCancelled && !this.m_userFinished)
            {
                // The cancel button has DialogResult.Cancel, so clicking it starts a close even
                // after the user answered No. This flag stops that close once, without asking the
                // user a second time.
                if (this.m_cancelButtonClickedFlag)
                {
                    e.Cancel = true;
                    this.m_cancelButtonClickedFlag = false;
                }
                else
                {
                    if (!CancelWizard())
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        this.m_userCancelled = true;
                    }
                }
            }
        }

        #endregion Handlers
	}
}
