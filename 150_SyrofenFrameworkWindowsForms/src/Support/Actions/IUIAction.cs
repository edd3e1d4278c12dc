namespace Syrofen.Framework.Windows.Forms.Support.Actions
{
	/// <summary>
	/// An action that a menu or button shows: it can be enabled and visible.
	/// </summary>
	public interface IUIAction<TExecuteReturnType>
	{
		bool Enabled { get; set; }

		bool Visible { get; set; }
	}
}
