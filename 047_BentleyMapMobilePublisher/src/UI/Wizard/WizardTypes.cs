// The wizard contract that WizardForm, WizardPage and GenericWizard use (the page interface, the
// ready-state event and the way a page is left).
using System;

namespace Bentley.Map.Mobile.Publisher
    {
    /// <summary>How the current page is being left.</summary>
    internal enum DeactivationType
        {
        BACK,
        FORWARD,
        }

    internal class WizardEventArgs : EventArgs
        {
        public WizardEventArgs(bool ready)
            {
            Ready = ready;
            }

        public bool Ready { get; private set; }
        }

    internal delegate void WizardEventHandler(object sender, WizardEventArgs e);

    /// <summary>A step of the wizard, as GenericWizard walks them.</summary>
    internal interface IWizardPage
        {
        event WizardEventHandler ReadyStateChanged;
        bool Ready { get; }
        void SetActive();
        bool SetInactive(DeactivationType deactivationType);
        bool HasMorePages { get; }
        bool SkipOnBack { get; }
        IWizardPage NextPage { get; }
        string StepDescription { get; }
        }
    }
