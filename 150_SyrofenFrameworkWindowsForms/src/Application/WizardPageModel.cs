/*
 * Base for wizard pages that create their control model through the abstract factory on first read
 * and cache it until ResetControlModel is set. After a reset, the next read of
 * WizardPageControlModel builds a fresh model. Dispose disposes any existing control model and
 * sets the reset flag, so a later read recreates it.
 */
namespace Syrofen.Framework.Windows.Forms.Application
{
	using Syrofen.Domain; 
	using Syrofen.Framework.Application; 
	using Syrofen.Framework.Windows.Forms.Support; 

	/// <summary>
	/// Defines basic functionality for a wizard page model.
	/// </summary>
	public abstract class WizardPageModel : IWizardPageModel
	{
        public WizardPageModel()
		{
		}

		public virtual void Dispose()
		{
			if (m_modelWizardPageControl != null)
			{
				m_modelWizardPageControl.Dispose();
			}
			
			// Forces the control to be recreated
			ResetControlModel = true;
		}

		public abstract string Title { get; }

		public abstract string Description { get; }

		public abstract bool ShouldBeVisited { get; }

		public abstract bool IsFinishEnabled { get; }

		public abstract bool IsDynamic { get; }

		public virtual IWizardPageControlModel WizardPageControlModel
		{
			get
			{   
				
				// The reset flag forces a new model even when one exists; the flag is cleared
				// afterwards so that later reads reuse the new instance.
				if (m_modelWizardPageControl == null || ResetControlModel)
				{
					m_modelWizardPageControl = NewWizardPageControlModel();
					ResetControlModel = false;
				}

				return m_modelWizardPageControl;
			}
		}

		protected bool ResetControlModel
		{
			get { return m_boolResetControlModel; }
			set { m_boolResetControlModel = value; }
		}

		protected abstract IWizardPageControlModel NewWizardPageControlModel( params object[] aparameters );

		private bool m_boolResetControlModel;
		private IWizardPageControlModel m_modelWizardPageControl;
	}
}
