using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.LoadBuilder.Forms.Components;
using Syrofen.LoadBuilder.Library;
using Syrofen.Support.Library;
using System;

namespace Syrofen.LoadBuilder.Forms
{
    public class LoadBuilderMethodsWizardPage : LoadBuilderWizardPageBase
    {
        public LoadBuilderMethodsWizardPage(Syrofen.Framework.Windows.Forms.Application.WizardPageModel amodel) : base(amodel) { }

        /// <summary>
        /// Disposes the page model before base.Dispose so the model is released even if the base
        /// only handles the control.
        /// </summary>
        public override void Dispose()
        {
            TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "Dispose");
            if (WizardPageModel != null)
            {
                WizardPageModel.Dispose();
            }
            base.Dispose();
        }

        /// <summary>
        /// Create new wizard page  user interface
        /// </summary>
        /// <returns>Return user control for wizard page.</returns>
        protected override Syrofen.Framework.Windows.Forms.Components.IWizardPageControl NewWizardPageControl()
        {
            // Builds the method choice control on the page model's control model; the base class
            // decides when this is called.
            var loadBuilderMethodPage = new LoadBuilderMethodsPageControl();   // create LB Method wizard page.
            loadBuilderMethodPage.LoadWizardPageControl(WizardPageModel.WizardPageControlModel);

            return loadBuilderMethodPage;
        }
    }
}
