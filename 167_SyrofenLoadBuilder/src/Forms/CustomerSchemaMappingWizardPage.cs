/*
 * Serves the customer schema mapping step of the wizard. On the first read of WizardPageControl it
 * builds a CustomerSchemaMappingWizardPageControl, loads it from the control model of the page's
 * schema-mapping page model, and caches it. Nothing in this class clears the cache, so the same
 * control is returned for the life of the page.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.LoadBuilder.Forms.Components;
using Syrofen.LoadBuilder.Library;
using Syrofen.Support.Library;

namespace Syrofen.LoadBuilder.Forms
{
    public class CustomerSchemaMappingWizardPage : LoadBuilderWizardPageBase
    {
        /// <summary>
        /// Set once by the getter and never reset in this class.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.IWizardPageControl m_control;
        public CustomerSchemaMappingWizardPage(Syrofen.Framework.Windows.Forms.Application.WizardPageModel amodel) : base(amodel) { }
        public override Syrofen.Framework.Windows.Forms.Components.IWizardPageControl WizardPageControl
        {
            get
            {
                if (m_control == null)
                {
                    m_control = NewWizardPageControl();
                }
                return m_control;
            }
        }
        protected override Syrofen.Framework.Windows.Forms.Components.IWizardPageControl NewWizardPageControl()
        {
            var customerSchemaMappingWizardPageControl = new CustomerSchemaMappingWizardPageControl();
            // The page model is obtained by casting the stored WizardPageModel; a model of any
            // other type throws InvalidCastException here.
            customerSchemaMappingWizardPageControl.LoadWizardPageControl(CustomerSchemaMappingPageModel.WizardPageControlModel);
            return customerSchemaMappingWizardPageControl;
        }

        private Syrofen.LoadBuilder.Application.CustomerSchemaMappingPageModel CustomerSchemaMappingPageModel
        {
            get { return (Syrofen.LoadBuilder.Application.CustomerSchemaMappingPageModel)WizardPageModel; }
        }

    }
}
