using System;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.LicensingFacade;

namespace Syrofen.Framework.Application
{
	/// <summary>
	/// Represents the descripion of an application.
	/// </summary>
	public interface IApplicationDescription : IApplicationHelpInformation, INamable,
        ILabeled
	{
        /// <summary>
        /// Gets the directory where application files are stored.
        /// </summary>
        /// <value>The directory where application files are stored.</value>
		string AppFilesDirectory { get; }

		/// <summary>
		/// Gets the directory where application Xml schema files reside.
		/// </summary>
        /// <value>The directory where application Xml schema files reside.</value>
		string SchemaFilesDirectory { get; }

		/// <summary>
		/// Gets the directory where common user application settings are stored.
		/// </summary>
        /// <value>The directory where common user application settings are stored.</value>
        string CommonApplicationSettingsDirectory { get; }

        /// <summary>
        /// Common settings directory, kept apart from CommonApplicationSettingsDirectory.
        /// </summary>
        string CommonSettingsDirectory { get; }

		/// <summary>
		/// Gets the directory where local user application settings are stored.
		/// </summary>
        /// <value>The directory where local user application settings are stored.</value>
        string LocalUserSettingsDirectory { get; }

		/// <summary>
		/// Gets the directory where local user temporary files are stored.
		/// </summary>
        /// <value>The directory where local user temporary files are stored.</value>
        string LocalUserTemporaryDirectory { get; }

        /// <summary>
        /// Gets the directory where documents are stored.
        /// </summary>
        /// <value>The directory where documents are stored.</value>
        string UserDocumentsDirectory { get; }

		/// <summary>
		/// Gets the directory where roaming user application settings are stored.
		/// </summary>
        /// <value>The directory where roaming user application settings are stored.</value>
        string RoamingUserSettingsDirectory { get; }

		/// <summary>
		/// Gets the description of the build.
		/// </summary>
        /// <value>The description of the build.</value>
        string BuildDescription { get; }

		/// <summary>
		/// Gets the display version of the application.  This is to be presented to the user.
		/// </summary>
		string DisplayVersion { get; }

        /// <summary>
        /// Version used for licensing, which can differ from Version and DisplayVersion.
        /// </summary>
        System.Version LicensingVersion { get; }

        string ProjectWiseApplicationName { get; }

        string ApplicationName { get; }

        string ShippingVersion { get; }

		/// <summary>
		/// Gets the version of the build.
		/// </summary>
		System.Version Version { get; }

		/// <summary>
		/// Gets the build's WaterProductBase enumeration value.  WaterProducts is a Scenario based (PS Independent) bit field
		/// that designates the Syrofen product that the build represents.  <seealso cref="Syrofen.Support.Support.HmiProductBeta"/>
		/// </summary>
        /// <value>The build's WaterProductBase enumeration value.</value>
        int HmiProduct { get; }

        /// <summary>
        /// The product id and the licence platform can be set after construction, unlike most
        /// members here.
        /// </summary>
        ProductId ProductId
        {
            get;
            set;
        }

        LicensePlatformType LicensePlatformType
        {
            get;
            set;
        }

        string PlatformVersion { get; }

		/// <summary>
		/// Gets the region of the build.
		/// </summary>
        /// <value>The region of the build.</value>
        string Region { get; }

		/// <summary>
		/// Gets the icon of the application.
		/// </summary>
        /// <value>The icon of the application.</value>
		object ProductIcon { get; }

		/// <summary>
		/// Gets the copyright message of the application.
		/// </summary>
        /// <value>The copyright message of the application.</value>
        string Copyright { get; }

		/// <summary>
		/// Gets the file filter to be use when browsing to project files.
		/// </summary>
		string ProjectFileFilter { get; }

		/// <summary>
		/// Gets the file filter that encompasses the ability to open any project file.
		/// </summary>
		string MultiExtensionOpenFileFilter { get; }

		/// <summary>
		/// Filter used when a new project is created from a seed file.
		/// </summary>
		string MultiExtensionNewFromSeedFilter { get; }

		/// <summary>
		/// Gets the application label that includes the trademark symbol.
		/// </summary>
        /// <value>The application label that includes the trademark symbol.</value>
        string LabelTrademarked { get; }

		/// <summary>
		/// Gets the name of the application stripped of all special symbology.
		/// </summary>
        /// <value>The name of the application stripped of all special symbology.</value>
        string LabelShort { get; }

		/// <summary>
		/// Gets information about patents related to the application.
		/// </summary>
        /// <value>Information about patents related to the application.</value>
        string Patents { get; }

		/// <summary>
		/// Gets the list of industry-standard technology acknowledgements for the application.
		/// </summary>
        /// <value>The list of industry-standard technology acknowledgements for the application.</value>
        string Acknowledgements { get; }

		/// <summary>
		/// Gets information about registered trademarks and the owners of those trademarks.
		/// </summary>
        /// <value>Information about registered trademarks and the owners of those trademarks.</value>
        string TrademarkNotice { get; }

		/// <summary>
		/// Gets the file extension of the project's lead file.
		/// </summary>
        /// <value>The file extension of the project's lead file.</value>
        string LeadFileExtension { get; }

		/// <summary>
		/// Gets the file extension of the project's seed file.
		/// </summary>
        /// <value>The file extension of the project's seed file.</value>
        string SeedFileExtension { get; }

        /// <summary>
        /// Script run by the crash handler.
        /// </summary>
        string CrashHandlerScriptFile { get; }

        string BuddiNameRss { get; }

        /// <summary>
        /// Gets Syrofen's company information.
        /// </summary>
        ICompanyInformation CompanyInformation { get; }

        /// <summary>
        /// Gets the maximum number of projects allowed using the current license.
        /// </summary>
        int MaxProjects { get; }
    }
}
