namespace Syrofen.Water.Forms.Support
{
	/// <summary>
	/// The help topics the water forms open on F1, by the dialog that opens them: the logical
	/// controls editor opens the help's table of
	/// contents, which takes no topic number, so the member carries none of its own.
	/// </summary>
	public enum HtmlHelpKeys
	{
		DialogLogicalControlsEditor
	}
}
