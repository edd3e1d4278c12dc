using System;

namespace Syrofen.Framework.Windows.Forms.Application
{
	/// <summary>
	/// The model of a wizard page: its texts, whether the wizard visits it and may finish on it, and
	/// the model of its control.
	/// </summary>
	public interface IWizardPageModel : IDisposable
	{
		string Title { get; }

		string Description { get; }

		bool ShouldBeVisited { get; }

		bool IsFinishEnabled { get; }

		bool IsDynamic { get; }

		IWizardPageControlModel WizardPageControlModel { get; }
	}

	/// <summary>
	/// The model behind a wizard page's control.
	/// </summary>
	public interface IWizardPageControlModel : IDisposable
	{
		string Title { get; }

		string Description { get; }
	}
}
