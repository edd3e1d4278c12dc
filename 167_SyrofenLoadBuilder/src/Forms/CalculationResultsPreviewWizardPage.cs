/*
 * Serves the calculation results preview step of the load builder wizard. The page keeps the model
 * it was built with and reads it through a private property cast to the results-preview page
 * model. The user control is built the first time WizardPageControl is read, loaded from that
 * model's control model, and cached in m_control. Dispose disposes the page model and drops the
 * cached control, so a later read builds a fresh control from the disposed model.
 */
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.LoadBuilder.Forms.Components;

namespace Syrofen.LoadBuilder.Forms
{
    public class CalculationResultsPreviewWizardPage : LoadBuilderWizardPageBase
    {
        /// <summary>
        /// Holds the built control. It is null until the first read of WizardPageControl and again
        /// after Dispose.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.IWizardPageControl m_control;

        #region Constructors and Destructors
        public CalculationResultsPreviewWizardPage(Syrofen.Framework.Windows.Forms.Application.WizardPageModel amodel) : base(amodel) { }
        #endregion

        #region Public Method

        public override Syrofen.Framework.Windows.Forms.Components.IWizardPageControl WizardPageControl
        {
            get
            {
                // Only the first read after construction or Dispose builds a control; every later
                // read returns the same instance.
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
            var calculationResultsPreviewWizardPageControl = new CalculationResultsPreviewWizardPageControl();
            calculationResultsPreviewWizardPageControl.LoadWizardPageControl(CalculationResultsPreviewPageModel.WizardPageControlModel);
            return calculationResultsPreviewWizardPageControl;
        }

        public override void Dispose()
        {
            // The model is disposed before the cache is cleared, so the control already handed out
            // keeps its own reference to the loaded control model.
            CalculationResultsPreviewPageModel.Dispose();
            m_control = null;
        }
        #endregion

        private Syrofen.LoadBuilder.Application.CalculationResultsPreviewPageModel CalculationResultsPreviewPageModel
        {
            // The cast throws InvalidCastException if the page was constructed with any other
            // WizardPageModel type.
            get { return (Syrofen.LoadBuilder.Application.CalculationResultsPreviewPageModel)WizardPageModel; }
        }

    }
}
