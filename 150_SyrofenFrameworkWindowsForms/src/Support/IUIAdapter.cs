namespace Syrofen.Framework.Windows.Forms.Support
{
	/// <summary>
	/// A part of the user interface that actions can ask for through IQueryUIApplicationState.
	/// </summary>
	public interface IUIAdapter
	{
	}
}
