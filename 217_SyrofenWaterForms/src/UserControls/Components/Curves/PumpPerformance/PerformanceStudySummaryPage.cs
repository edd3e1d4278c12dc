/*
 * Wraps a pump performance study summary control as a wizard page: the base page obtains its
 * control through NewWizardPageControl, which builds it and loads it from the page model's control
 * model, and Dispose tears that control down before disposing the page itself.
 */
using System.ComponentModel;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Water.Forms.UserControls.Components.Curves.PumpPerformance;

namespace Syrofen.Water.Forms.UserControls.Components.Curves.PumpPerformance
{
    public class PerformanceStudySummaryPage : WizardPage
    {
        #region Constructors
        
        public PerformanceStudySummaryPage(WizardPageModel apagemodel)
            : base(apagemodel)
        {
        }

        #endregion
        #region Non-interface public methods

        public override void Dispose()
        {
            // When no control exists, only the base page is disposed.
            if (this.WizardPageControl != null)
            {
                ((WizardPageControlBase)this.WizardPageControl).Dispose();
                ((WizardPageControlBase)this.WizardPageControl).UnloadWizardPageControl();
            }
            base.Dispose();
        }

        #endregion
        #region Abstract method overrides

        protected override IWizardPageControl NewWizardPageControl()
        {
            PerformanceStudySummaryPageControl psumm = new PerformanceStudySummaryPageControl();
            // The control is loaded before it is returned, so the caller gets a control already
            // bound to this page's control model.
            psumm.LoadWizardPageControl(this.WizardPageModel.WizardPageControlModel);
            return psumm;
        }

        #endregion

    }
}
