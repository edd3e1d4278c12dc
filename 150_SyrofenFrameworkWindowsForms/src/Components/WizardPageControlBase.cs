using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// The control of a wizard page: a user control loaded on its page control model, which
	/// SyrofenWizardForm shows, activates and asks before it leaves the page.
	/// </summary>
	public class WizardPageControlBase : SyrofenUserControl, IWizardPageControl
	{
		private IWizardPageControlModel m_modelWizardPageControl;

		/// <summary>
		/// Attaches the control to its model and runs the Initialize steps on it.
		/// </summary>
		public virtual bool LoadWizardPageControl(IWizardPageControlModel amodel)
		{
			m_modelWizardPageControl = amodel;
			InitializeUserControl();
			return true;
		}

		/// <summary>
		/// Detaches the control from its model. A control that was never loaded does nothing.
		/// </summary>
		public virtual void UnloadWizardPageControl()
		{
			if (m_modelWizardPageControl == null)
			{
				return;
			}
			DisposeEvents();
			m_modelWizardPageControl = null;
		}

		public IWizardPageControlModel WizardPageControlModel
		{
			get { return m_modelWizardPageControl; }
		}

		public virtual string HelpKeyword
		{
			get { return string.Empty; }
		}

		public virtual void OnPreActivate(bool aboolforward) { }

		public virtual void OnPostActivate(bool aboolforward) { }

		public virtual void OnPreDeactivate() { }

		public virtual bool QueryDeactivate()
		{
			return true;
		}

		public virtual bool QueryBackButtonEnable()
		{
			return true;
		}
	}
}
