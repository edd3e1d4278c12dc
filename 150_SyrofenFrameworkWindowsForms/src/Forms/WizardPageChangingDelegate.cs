using System;

namespace Syrofen.Framework.Windows.Forms.Forms
{
    /// <summary>
    /// Delegate used to notify wizard form clients of impending wizard page change.
    /// </summary>
    /// <param name="awizardPageNew">Wizard page client has moved to.</param>
    /// <param name="atypeDirection">Direction type in which user has moved.</param>
    public delegate void WizardPageChangingDelegate(IWizardPage awizardPageNew, DirectionType atypeDirection);
    
}
