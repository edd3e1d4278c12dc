using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.ModelBuilder.Forms
{
	/// <summary>
	/// A model builder wizard page: one of the HmExternalDatabasePage controls with its title and
	/// description. Every page is visited, and the wizard may be finished from any of them.
	/// </summary>
	public class GenericWizardPage : IWizardPage
	{
		private readonly IWizardPageControl m_control;
		private readonly string m_title;
		private readonly string m_description;

		public GenericWizardPage(IWizardPageControl control, string title, string description)
		{
			m_control = control;
			m_title = title;
			m_description = description;
		}

		public bool IsDynamic { get { return false; } }

		public IWizardPageControl WizardPageControl { get { return m_control; } }

		public string Title { get { return m_title; } }

		public string Description { get { return m_description; } }

		public bool ShouldBeVisited { get { return true; } }

		public bool IsFinishEnabled { get { return true; } }
	}
}
