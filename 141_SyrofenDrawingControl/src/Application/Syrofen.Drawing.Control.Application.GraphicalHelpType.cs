namespace Syrofen.Drawing.Control.Application
{
	/// <summary>
	/// Defines which help exists in 'View' -> 'Help' menu
	/// </summary>
	public enum GraphicalHelpType
	{
		/// <summary>
		/// Each value maps to one entry in the help menu; members without a trailing comment have
		/// no menu text given here.
		/// </summary>
		MainHelp,					// -> Site Network Designer Help
		QuickStartLessons,			// -> Quick Start Lesson Plans
		CheckForUpdates,			// -> Check for Product Updates
		BentleyInstituteTraining,	// -> Training
		BentleyProfessionalServices,	// -> Professional Services
		OnlineSupport,				// -> Submit Online Support Ticket (creates a link)
		DiscussionGroups,			// -> Discussion Group
		BentleyCom,					// -> Company home page
		ReferenceTables,			// -> Reference Tables
		IntroToProduct,				// -> Introduction to Site Network Designer
		PrintPreparationHelp,		// -> Print Preparation Help
		Syrofen,					// -> Former company home page
		ProjectWise,
		ServiceTicket,
		CompanyInformation,
		LicenseManagement
	}
}
