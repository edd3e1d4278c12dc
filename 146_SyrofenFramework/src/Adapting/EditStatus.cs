namespace Syrofen.Framework.Adapting
{
	public enum EditStatus 
	{
		/// <summary>
		/// Starts at 1, so an uninitialised value of 0 is neither state.
		/// </summary>
		Modified = 1,
		Unchanged = 2,
		// A value the program's own user interface set, not the user (217's logical-control editors).
		FieldValueChangedBySyrofenUi = 259,
		// A field that cannot be edited (217's customer demand collection field definition reports it).
		ReadOnly = 260
	}
}
