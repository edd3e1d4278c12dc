namespace Syrofen.Framework.Windows.Forms.Application
{
	/// <summary>
	/// The model behind a wizard page's control, with the title and description the page shows.
	/// </summary>
	public abstract class WizardPageControlModel : IWizardPageControlModel
	{
		public virtual string Title
		{
			get { return string.Empty; }
		}

		public virtual string Description
		{
			get { return string.Empty; }
		}

		public virtual void Dispose()
		{
		}
	}
}
