namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// The items of the program's help that the Help menu and the options dialog open.
	/// </summary>
	public enum HelpParameter
	{
		TableOfContent,
		OnlineForums,
		BentleyDotCom,
		Tutorials,
		CheckForUpdates,
		ReleaseNotes,
		ViewingPreferences
	}
}
