namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// The button of a CheckBoxMessageBox that ticking its check box disables; None disables none.
	/// </summary>
	public enum ButtonOption
	{
		None,
		Button1,
		Button2,
		Button3
	}
}
