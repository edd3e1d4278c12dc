using System.Collections;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;

namespace Syrofen.Framework.Windows.Forms.Forms
{
    /// <summary>
    /// An interface for a wizard form. It is used in your application in the
    /// following way:
    /// <ol>
    /// <li>Add pages to a WizardForm by calling AddPages immediately after construction.</li>
    /// <li>Call ShowDialog to run the wizard.</li>
    /// </ol>
    /// </summary>
    public interface IWizardForm
    {

        /// <summary>
        /// Raised when a dynamic page is needed. The handler returns the page to insert at the
        /// requested index.
        /// </summary>
        event GetDynamicWizardPageDelegate DynamicWizardPage;
        /// <summary>
        /// Raised before the active page changes. Handlers receive the new page and the direction
        /// of the move.
        /// </summary>
        event WizardPageChangingDelegate WizardPageChanging;

        /// <summary>
        /// Initializes the WizardForm to use its parameters.
        /// </summary>
        /// <param name="aparameters">A parameter bag</param>
        void Initialize(params object[] aparameters);

        /// <summary>
        /// Adds a page to the end of the wizard form.
        /// </summary>
        /// <param name="apage"></param>
        /// <returns></returns>
        int AddPage(IWizardPage apage);

        /// <summary>
        /// Adds multipe pages to the end of the wizard form.
        /// </summary>
        /// <param name="apages"></param>
        void AddPages(IWizardPage[] apages);

        /// <summary>
        /// Get and sets the currently active wizard page.
        /// </summary>
        IWizardPage ActivePage { get; set; }

        /// <summary>
        /// Gets and sets the index of the currently active
        /// wizard page.
        /// </summary>
        int ActivePageIndex { get; set; }


        /// <summary>
        /// Sets the current wizard image.
        /// </summary>
        Image WizardImage { set; }

        /// <summary>
        /// Gets the list of wizard pages.
        /// </summary>
        IList Pages { get; }


    }
}
