namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// The control of a wizard page: SyrofenWizardForm shows and hides it, and asks it whether the
	/// user may leave or go back.
	/// </summary>
	public interface IWizardPageControl
	{
		bool Visible { get; set; }

		string HelpKeyword { get; }

		void BringToFront();

		bool Focus();

		/// <summary>
		/// Before the page shows; aboolforward is true when the user came with Next.
		/// </summary>
		void OnPreActivate(bool aboolforward);

		void OnPostActivate(bool aboolforward);

		void OnPreDeactivate();

		/// <summary>
		/// False keeps the wizard on this page.
		/// </summary>
		bool QueryDeactivate();

		bool QueryBackButtonEnable();

		Syrofen.Framework.Windows.Forms.Application.IWizardPageControlModel WizardPageControlModel { get; }
	}
}
