namespace Syrofen.StormSewer.Application
{
	/// <summary>
	/// The help topics of the storm-sewer windows, handed to InitializeHelpEx as their number
	/// (StormSewerParentFormUIModelBase's profiles window). The topic numbers of the help file are
	/// not known here, so the members carry no number of their own.
	/// </summary>
	public enum HelpFileContext
	{
		ProfilesWindow
	}
}
