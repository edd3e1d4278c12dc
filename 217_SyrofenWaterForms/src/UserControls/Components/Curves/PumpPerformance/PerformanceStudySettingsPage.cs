/*
 * Provides a wizard page whose control is a PerformanceStudySettingsPageControl, loaded from the
 * control model held by the page's WizardPageModel. On dispose, the page disposes and unloads its
 * control, if one exists, before the base page is disposed.
 */
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.UserControls.Components.Curves.PumpPerformance;

namespace Syrofen.Water.Forms.UserControls.Components.Curves.PumpPerformance
{
    public class PerformanceStudySettingsPage : WizardPage
    {
        public PerformanceStudySettingsPage(WizardPageModel apagemodel)
            : base(apagemodel)
        { }
        /// <summary>
        /// Clean up any resources that are being used.
        /// </summary>
        public override void Dispose()
        {
            // Unload the wizard page control.
            if (this.WizardPageControl != null)
            {
                ((WizardPageControlBase)this.WizardPageControl).Dispose();
                ((WizardPageControlBase)this.WizardPageControl).UnloadWizardPageControl();
            }

            // Dispose of the this wizard page.
            base.Dispose();
        }

        #region Protected Methods

        protected override IWizardPageControl NewWizardPageControl()
        {
            PerformanceStudySettingsPageControl newWizardPageControl = new PerformanceStudySettingsPageControl();
            // The new control is loaded with the page model's control model before it is returned,
            // so the caller receives a control that already has its model.
            newWizardPageControl.LoadWizardPageControl(this.WizardPageModel.WizardPageControlModel);
            return newWizardPageControl;
        }
        #endregion
    }
}
