namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// The global options page as the options dialogs show it, which hides the options that do
	/// not apply while a CAD host observes the model (LoadGlobalUserOptionsUserControl).
	/// </summary>
	public class AutoCADGlobalUserOptionsUserControl : GlobalUserOptionsUserControl
	{
	}
}
