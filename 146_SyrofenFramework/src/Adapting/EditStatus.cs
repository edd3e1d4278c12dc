namespace Syrofen.Framework.Adapting
{
	public enum EditStatus 
	{
		/// <summary>
		/// Starts at 1, so an uninitialised value of 0 is neither state.
		/// </summary>
		Modified = 1,
		Unchanged = 2,
		// Another name the drawing control (141) uses: an edit not committed yet.
		Uncommitted = Modified
	}
}
