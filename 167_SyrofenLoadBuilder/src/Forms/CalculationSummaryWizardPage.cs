/*
 * Serves the calculation summary step of the wizard with a lazily built, cached user control. On
 * the first read of WizardPageControl a CalculationSummaryWizardPageControl is created and loaded
 * from the control model of the page's summary page model, which is reached by casting the stored
 * model. Dispose disposes that model and clears the cache, so the next read rebuilds the control.
 */
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.LoadBuilder.Forms.Components;

namespace Syrofen.LoadBuilder.Forms
{
    /// <summary>
    /// Calculation summary wizard page
    /// </summary>
    public class CalculationSummaryWizardPage : LoadBuilderWizardPageBase
    {
        /// <summary>
        /// Cached control for this page; null before the first request and after Dispose.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.IWizardPageControl m_control;

        #region Constructors and Destructors
        public CalculationSummaryWizardPage(Syrofen.Framework.Windows.Forms.Application.WizardPageModel amodel) : base(amodel) { }
        #endregion

        #region Public Method

        public override Syrofen.Framework.Windows.Forms.Components.IWizardPageControl WizardPageControl
        {
            get
            {
                // The null check makes construction lazy: until the wizard reads
                // WizardPageControl, no control exists.
                if (m_control == null)
                {
                    m_control = NewWizardPageControl();
                }
                return m_control;
            }
        }

        /// <summary>
        /// Create new wizard page  user interface
        /// </summary>
        /// <returns>Return user control for wizard page.</returns>
        protected override Syrofen.Framework.Windows.Forms.Components.IWizardPageControl NewWizardPageControl()
        {
            var calculationSummaryWizardPageControl = new CalculationSummaryWizardPageControl();
            // The control is loaded from the page model's control model immediately after
            // creation, so callers never receive an unloaded control.
            calculationSummaryWizardPageControl.LoadWizardPageControl(CalculationSummaryPageModel.WizardPageControlModel);
            return calculationSummaryWizardPageControl;
        }

        public override void Dispose()
        {
            // After this call the cached control is dropped; the page stays usable because the
            // getter rebuilds whenever m_control is null.
            CalculationSummaryPageModel.Dispose();
            m_control = null;
        }
        #endregion

        private Syrofen.LoadBuilder.Application.CalculationSummaryPageModel CalculationSummaryPageModel
        {
            // Any model of another type makes this cast throw InvalidCastException on first use.
            get { return (Syrofen.LoadBuilder.Application.CalculationSummaryPageModel)WizardPageModel; }
        }

    }
}
