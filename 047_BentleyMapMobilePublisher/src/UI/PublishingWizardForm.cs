using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Bentley.Map.Mobile.Publisher.PublishAPI;
using Bentley.Map.Mobile.Publisher.UI.Wizard;
using Bentley.Map.Mobile.Shared;

using Bentley.MicroStation.WinForms.Controls;
using Bentley.Map.Mobile.NativeApiWrapper;

namespace Bentley.Map.Mobile.Publisher.UI
{
    /// <summary>
    /// This class encapsulates call flow for the Publishing wizard UI.
    /// </summary>
    internal partial class PublishingWizardForm : WizardForm
    {
        private PublishingInfo m_wizardData;

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="wizardData">standard data structure</param>
        public PublishingWizardForm(PublishingInfo wizardData)
            : base(false, false)    // Turn off the progress and header panels
        {
            // This runs after the base constructor, so it can add the checkbox to m_buttonsPanel,
            // which the base designer code has already created.
            this.InitializeComponent();
            this.InitializeUI();
            // Must follow InitializeComponent, because it sets the checkbox's Checked state. That
            // raises CheckedChanged, which writes the same value back into m_wizardData.
            this.InitializeWizardData(wizardData);

            // The pages are created after m_wizardData is assigned, because every page is
            // initialised with it.
            this.Init(this.CreatePages());
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Updates the UI with the appropriate resources.
        /// </summary>
        private void InitializeUI()
        {
            this.WizardTitle = Res.Map_Mobile_Publisher;
            this.FinishButtonText = Res.Publish;
            this.FinishButtonImage = MSWinFormUtilities.GetMSIconFromNameAsBitmap("PublishProtectedFile", new System.Drawing.Size(16, 16));
            this.Icon = Res.bentley;

            // The checkbox can only be changed while a user session is active. Its checked state
            // still comes from the data, even when it is disabled.
            this.m_publishToPersonalShareCheck.Enabled = ConnectPublishingHelper.IsUserSessionActive();
        }

        /// <summary>
        /// Sets the current wizard data with the one passed in, if specified, otherwise
        /// creates a blank one.
        /// </summary>
        /// <param name="wizardData"></param>
        private void InitializeWizardData(PublishingInfo wizardData)
        {
            if ((object)wizardData != null)
            {
                m_wizardData = wizardData;
            }
            else
            {
               m_wizardData = XftFactory.BuildPublishingInfo();
            }

            this.m_publishToPersonalShareCheck.Checked = m_wizardData.PublishToConnect;
        }

        /// <summary>
        /// Gets the publishing information related to this wizard. Be sure to check
        /// the UserCancelled flag from the Wizard Form base class before using/accessing
        /// the publishing information, to make sure the user didn't cancel out.
        /// </summary>
        public PublishingInfo PublishingInfo
        {
            get { return this.m_wizardData; }
        }

        #endregion Methods

        #region Progress Pane

        /// <summary>
        /// Creates the collection of pages to display for this wizard.
        /// </summary>
        /// <returns>Collection of wizard pages.</returns>
        private IEnumerable<WizardPage> CreatePages() 
        {
            List<PublishingWizardPage> pages = new List<PublishingWizardPage>();
            pages.Add(new FeatureSelectionPage());

            foreach (PublishingWizardPage page in pages)
            {
                // Pass the info to every page
                page.Init(m_wizardData);
                // The iterator is lazy. Pages are built and initialised only when Init enumerates
                // them, which happens after the wizard data has been set.
                yield return page;
            }
        }

        #endregion Progress Pane

        private void m_publishToPersonalShareCheck_CheckedChanged(object sender, EventArgs e)
        {
            this.m_wizardData.PublishToConnect = this.m_publishToPersonalShareCheck.Checked;
        }
    }
}
