using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Framework.Windows.Forms.Forms
{
    /// <summary>
    /// A single wizard step. The form reads these flags to decide whether to visit the page and
    /// whether Finish is enabled.
    /// </summary>
    public interface IWizardPage
    {
        /// <summary>
        /// Indicates whether page is dynamic. 
        /// </summary>
        bool IsDynamic { get; }

        /// <summary>
        /// Indicates the ui control to be displayed on this LNXP page.
        /// </summary>
        IWizardPageControl WizardPageControl { get; }

        /// <summary>
        /// Title of this LNXP wizard page.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Description of this LNXP wizard page.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Indicates whether page should be visited.
        /// </summary>
        bool ShouldBeVisited { get; }

        /// <summary>
        /// Indicates whether user can click finish button.
        /// </summary>
        bool IsFinishEnabled { get; }

    }
}
