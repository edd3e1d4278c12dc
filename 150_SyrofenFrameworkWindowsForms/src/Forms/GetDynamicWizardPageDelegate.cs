using System;

namespace Syrofen.Framework.Windows.Forms.Forms
{
    /// <summary>
    /// Delegate called when dynamic wizard pages are called for.
    /// </summary>
    /// <param name="aintPageIndex">Index of wizard page to be returned.</param>
    /// <returns>A new wizard page to be inserted at index position aintPageIndex.</returns>
    public delegate IWizardPage GetDynamicWizardPageDelegate(int aintPageIndex);

}
