using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// A wizard step made of a page control and its title and description. It is always visited,
	/// and the form enables Finish on it only when it is the last page.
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

		public bool IsDynamic
		{
			get { return false; }
		}

		public IWizardPageControl WizardPageControl
		{
			get { return m_control; }
		}

		public string Title
		{
			get { return m_title; }
		}

		public string Description
		{
			get { return m_description; }
		}

		public bool ShouldBeVisited
		{
			get { return true; }
		}

		public bool IsFinishEnabled
		{
			get { return false; }
		}
	}
}
