/*
 * Wizard form that loads its saved settings before running the base Load handler and saves them
 * before running the base Closed handler. Help requests are passed on to the base only while
 * HmOleDBExternalDatabaseType.Ace64Error is false.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support.Wizard;

namespace Syrofen.ModelBuilder.Forms
{
	public class ModelBuilderWizardForm : SyrofenWizardForm
	{
        public ModelBuilderWizardForm(SyrofenWizardFormModel aformmodel, int aintInitialPageCount)
            : base(aformmodel, aintInitialPageCount)
        {
        
        }

		protected override void HmWizardForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			// Skip the help request when the ACE 64-bit driver could not be found.
			if (!HmOleDBExternalDatabaseType.Ace64Error)
			{
				base.HmWizardForm_HelpRequested(sender, hlpevent);
			}			
		}

        /// <summary>
        /// Settings are loaded before the base handler runs. SaveFormSettings in SyrofenForm_Closed
        /// is the matching step that stores them.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {            
            LoadFormSettings();
            base.SyrofenForm_Load(sender, e);
        }

        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {            
            SaveFormSettings();
            base.SyrofenForm_Closed(sender, e);
        }
    }
}
