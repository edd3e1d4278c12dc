namespace Syrofen.Framework.Windows.Forms.Support
{
	/// <summary>
	/// Where CursorWaitCursor shows the wait cursor: over the whole application, over one form, or
	/// only as the current cursor.
	/// </summary>
	public enum WaitCursorStyle
	{
		ApplicationWaitCursor,
		FormWaitCursor,
		HourglassWaitCursor
	}
}
