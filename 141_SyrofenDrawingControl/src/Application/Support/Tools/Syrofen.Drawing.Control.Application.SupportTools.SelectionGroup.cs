namespace Syrofen.Drawing.Control.Application.Support.Tools
{
	#region enum
	/// <summary>
	/// Determines the group that the selection tool should select (almost always the 'currently selected' group)
	/// </summary>
	public enum SelectionGroup
	{
		All,					// All selectable objects
		/// <summary>
		/// Applies the tool to the group that is already selected.
		/// </summary>
		CurrentSelection,
		SelectionSet,			// Select a named selection set
		// Names for all selectable objects, which 217's batch morph tool uses; point at All.
		AllFeatures = All,
		WholeModel = All,
	}
	#endregion
}
