using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Globalization;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Application
{
    /// <summary>
    ///     This class is used to describe how the application will look
    /// in the Bentley HMI Framework.
    /// </summary>
    public class ApplicationDescriptionBase : IApplicationDescription, IApplicationHelpInformation, INamable, ILabeled
    {
        #region Constructors

        /// <summary>
        ///     Simple constructor
        /// </summary>
        /// <param name="ahmiproduct"></param>
        /// <param name="asName"></param>
        /// <param name="aversion"></param>
        /// <param name="sPlatformVersion"></param>
        /// <param name="asCopyrightYears"></param>
        public ApplicationDescriptionBase(HmiProductBeta ahmiproduct, string asName, Version aversion, string sPlatformVersion, string asCopyrightYears)
        {
            // The product enum is stored as its integer code, which is what HmiProduct hands out
            // and what StorageWriteContext writes.
            m_intHmiProduct = (int)ahmiproduct;
            m_stringName = asName;
            m_stringPlatformVersion = sPlatformVersion;
            m_stringCopyrightYears = asCopyrightYears;
            // Called from the constructor, so an override runs before any field set by a derived
            // constructor exists.
            m_CompanyInformation = this.NewCompanyInformation();

            // The version and date reported by the library win; the passed version and the
            // executing assembly's write time are only a fallback when that lookup fails.
            if (!ApplicationLibrary.GetSyrofenVersionDllVersionAndDate(out m_version, out m_dllDate))
            {
                m_version = aversion;
                m_dllDate = File.GetLastWriteTime(Assembly.GetExecutingAssembly().Location);
            }
        }

        private int m_intHmiProduct;
        private ProductId m_productId;
        private LicensePlatformType m_platformType;
        private string m_stringCopyrightYears;
        private ICompanyInformation m_CompanyInformation;
        private DateTime m_dllDate;

        #endregion Constructors

        #region IApp Members

        /// <summary>
        ///     Description of build.
        /// </summary>
        public string BuildDescription
        {
            get
            {
                // Built once and cached, so a later change to DisplayVersion or to the current
                // text culture is not reflected until the setter replaces it.
                if (m_stringBuildDescription == null)
                {
                    m_stringBuildDescription = String.Format("{0}  {1}  {2}",
                        m_dllDate.ToShortDateString(), DisplayVersion, TextManager.Current[ProcessLibrary.IsRunningAs64Bit ? "64BitLabel" : "32BitLabel"]);
                }

                return m_stringBuildDescription;
            }
            set
            {
                m_stringBuildDescription = value;
            }
        }

        private string m_stringPlatformVersion = string.Empty;

        /// <summary>
        ///     Copyright notice for the company
        /// </summary>
        public virtual string Copyright
        {
            get
            {
                return TextManager.Current["hfa.BentleyCopyright", CopyrightYears];
            }
        }

        /// <summary>
        ///     Information about the company
        /// </summary>
        public virtual ICompanyInformation CompanyInformation
        {
            get { return m_CompanyInformation; }
        }
        #region Product Related

        /// <summary>
        ///     Product code used to differentiate applications (used in ProjectWise)
        /// </summary>
        public int HmiProduct
        {
            get { return m_intHmiProduct; }
        }
        /// <summary>
        ///     Friendly label for this application (localized)
        /// </summary>
        public virtual string Label
        {
            get { return TextManager.Current[m_stringName]; }
        }

        /// <summary>
        ///     Friendly label for this application (localized)
        /// </summary>
        public virtual string LabelTrademarked
        {
            get { return Label; }
        }

        /// <summary>
        ///     Friendly label for this application (localized)
        /// </summary>
        public virtual string LabelShort
        {
            get { return Label; }
        }

        string m_stringName;

        /// <summary>
        ///     A programmatic name for this application.
        /// </summary>
        public string Name
        {
            get { return m_stringName; }
        }

        /// <summary>
        ///     Icon used on the About Screen
        /// </summary>
        public object ProductIcon
        {
            get
            {
                // The resource is looked up twice; when the product key is missing, the generic
                // icon is used instead.
                if (GraphicResourceManager.Current[IconKey] != null)
                {
                    return GraphicResourceManager.Current[IconKey];
                }
                else
                {
                    return GraphicResourceManager.Current["hmiGenericIcon"];
                }

            }
        }
        /// <summary>
        ///     Icon used on the top level form (Not as handsome as the logo art)
        /// </summary>
        public object ProductIcon21
        {
            get
            {
                // The "21" suffix selects a second variant of the product icon; without it, the
                // plain product icon is used.
                if (GraphicResourceManager.Current[IconKey + "21"] != null)
                {
                    return GraphicResourceManager.Current[IconKey + "21"];
                }
                else
                {
                    return ProductIcon;
                }
            }
        }
        /// <summary>
        ///     Icon used on the top level form (Not as handsome as the logo art)
        /// </summary>
        public object LargeProductIcon
        {
            get
            {
                // LargeIconKey is IconKey plus "32"; without that resource, the plain product icon
                // is used.
                if (GraphicResourceManager.Current[LargeIconKey] != null)
                {
                    return GraphicResourceManager.Current[LargeIconKey];
                }
                else
                {
                    return ProductIcon;
                }
            }
        }
        string m_stringShippingVersion;

        /// <summary>
        ///     Display version
        ///     In this world this is meant to be the same as
        ///     what would appear on the outside of a cd that you buy
        /// </summary>
        /// <value></value>
        public string ShippingVersion
        {
            get
            {
                // Cached on first read; a null assignment through the setter makes the next read
                // rebuild it from Version.
                if (m_stringShippingVersion == null)
                {
                    m_stringShippingVersion = Version.ToString(2);
                }

                return m_stringShippingVersion;
            }
            set
            {
                m_stringShippingVersion = value;
            }
        }

        /// <summary>
        ///     Version information. This is used to set minumum versions for plugins.
        /// </summary>
        public virtual Version LicensingVersion
        {
            get { return Version; }
        }
        Version m_version;

        /// <summary>
        ///     Version information. This is used to set minumum versions for plugins.
        ///     This version information is considered rich; it contains a major,
        ///     minor, build number, and revision.
        /// </summary>
        public Version Version
        {
            get { return m_version; }
        }
        #endregion Product Related

        #region ProjectWise Related

        /// <summary>
        ///     Maximum number of projects that can be open at once.
        /// </summary>
        public virtual int MaxProjects
        {
            // 255 open projects unless a derived class overrides it.
            get { return byte.MaxValue; }
        }

        /// <summary>
        ///     ProjectWise Application Name to connect (used when connecting to this application)
        /// </summary>
        public virtual string ProjectWiseApplicationName
        {
            get { return TextManager.Current["hfa.ApplicationDescriptionProjectWiseApplicationName", Label]; }
        }

        /// <summary>
        ///     File filter used for open project window
        /// </summary>
        public virtual string ProjectFileFilter
        {
            // The label is localized, but the pattern is always *.txt in this base class.
            get { return TextManager.Current["hfa.ApplicationDescriptionProjectFileFilter"] + " (*.txt)|*.txt"; }
        }

        #endregion ProjectWise Related

        private string m_stringDisplayVersion;

        /// <summary>
        ///     Gets the user friendly version as a string.
        /// </summary>
        /// <value></value>
        /// <remarks>
        ///     This version number is the one shown to the users of the product.
        ///     It should parallel the version number used by the offical shipping department.
        ///     Use the Version property for more precise version comparisons for Service Packs, updaters, etc.
        /// </remarks>
        public virtual string DisplayVersion
        {
            get
            {
                // We use int.ToString overload having a format provider with the invariant culture
                // because we do want to print out the invariant numeral symbols. FxCop does not understand this.
                if (m_stringDisplayVersion == null)
                {
                    m_stringDisplayVersion = Version.Major.ToString("00", CultureInfo.InvariantCulture) +
                    "." + Version.Minor.ToString("00", CultureInfo.InvariantCulture) +
                    "." + Version.Build.ToString("00", CultureInfo.InvariantCulture) +
                    "." + Version.Revision.ToString("00", CultureInfo.InvariantCulture);
                }

                return m_stringDisplayVersion;
            }
        }

        /// <summary>
        ///     Gets the proper name of the application.
        /// </summary>
        /// <value></value>
        public virtual string ApplicationName
        {
            // Falls back to the directory name, which is the capitalized programmatic Name.
            get { return ApplicationDirectoryName; }
        }


        /// <summary>
        ///     The file extension used for the native project file type.
        /// </summary>
        /// <value></value>
        public virtual string LeadFileExtension
        {
            get { return string.Empty; }
        }
        
        /// <summary>
        ///     The file extension used to make empty project files.
        /// </summary>
        /// <value></value>
        public virtual string SeedFileExtension
        {
            get { return string.Empty; }
        }

        /// <summary>
        ///     Text about the patent for the entire application.
        /// </summary>
        public virtual string Patents
        {
            get { return string.Empty; }
        }

        /// <summary>
        ///     Text that acknowledges libraries used in this application.
        /// </summary>
        public virtual string Acknowledgements
        {
            get { return string.Empty; }
        }

        /// <summary>
        ///     Text that gives a trade mark acknowledgment for the entire
        ///     application.
        /// </summary>
        public virtual string TrademarkNotice
        {
            get { return string.Empty; }
        }
        #endregion

        #region methods

        /// <summary>
        /// Returns the default build description.  This is of the form
        /// "dd/mm/yy Version"
        /// </summary>
        string m_stringBuildDescription;

        /// <summary>
        /// Returns the product id of the product.
        /// </summary>
        public virtual ProductId ProductId
        {
            get { return m_productId; }
            set { m_productId = value; }
        }

        /// <summary>
        /// Returns the platform type of the product
        /// </summary>
        public LicensePlatformType LicensePlatformType
        {
            get { return m_platformType; }
            set { m_platformType = value; }
        }

        /// <summary>
        /// Returns the platform version of the product
        /// </summary>
        public string PlatformVersion
        {
            get { return m_stringPlatformVersion; }
        }

        private string m_stringRegion = String.Empty;

        /// <summary>
        /// Returns the region of the product
        /// </summary>
        public virtual string Region
        {
            get { return m_stringRegion; }
        }

        /// <summary>
        /// Return a Filter used by open file dialog boxes that allows opening
        /// multiple database file extensions at once.
        /// </summary>
        public virtual string MultiExtensionOpenFileFilter
        {
            get
            {
                // Start with the project file filters.
                string filter = ProjectFileFilter;
                // Add the database file extensions to the end as a new
                // Category.
                filter += String.Format("|{0} ({1})|{1}",
                    TextManager.Current["DatabaseFileFilter", this.ApplicationName],
                    DomainApplicationModel.GetDatabaseFileExtensionsFilter());

                // Voila.
                return filter;
            }
        }


        /// <summary>
        ///     Filter used for new from seed file dialog. This will have one more set of file patterns more than 
        ///     MultiExtensionOpenFileFilter as MultiExtensionOpenFileFilter will not open a seed file while NewFromSeedFileDialog 
        ///     needs the ability to do so.
        /// </summary>
        public string MultiExtensionNewFromSeedFilter
        {
            get
            {
                // Build up a list of seed file extensions delimited by semicolons.
                var sdExtensionList = new System.Text.StringBuilder();
                // Produces "*.ext1;*.ext2" with no leading separator on the first entry.
                foreach (var seedFileExtension in SupportedSeedFileExtensions)
                {
                    sdExtensionList.Append(sdExtensionList.Length == 0 ? "*" : ";*");
                    sdExtensionList.Append(seedFileExtension);
                }
                string extensions = sdExtensionList.ToString();

                // Make a readable version of the extension list for the label.
                string prettyExtensions = extensions.Replace(";*", ", *");

                // With an empty extension list both the label's brackets and the pattern part are
                // empty.
                string filter = String.Format("{0} ({1})|{2}", TextManager.Current["SeedFileFilter"], prettyExtensions, extensions);

                return filter;
            }
        }

        /// <summary>
        ///     Returns extensions that this application should know how to open. By default, this will just use the SeedFileExtension
        ///     with a dot appended to the front of the string.
        /// </summary>
        protected virtual List<string> SupportedSeedFileExtensions
        {
            get
            {
                List<string> knownExtensions = new List<string>();
                
                // With the default empty SeedFileExtension the single entry is just ".", giving
                // the pattern "*.".
                knownExtensions.Add("." + SeedFileExtension);
                
                return knownExtensions;
            }
        }

        /// <summary>
        ///     The crash handler script located in the application files directory.
        /// </summary>
        public virtual string CrashHandlerScriptFile
        {
            get
            {
                string strFile = Path.Combine(AppFilesDirectory, "manageExceptionLogs.hta");
                return strFile;
            }
        }



        /// <summary>
        ///     Name of the RSS feed used for announcements.
        /// </summary>
        public virtual string BuddiNameRss
        {
            get { return String.Empty; }
        }

        /// <summary>
        ///     The location of the exe/dll/pla of the product.
        ///     This is used:
        ///     1) relatively to determine the location of resource dlls
        ///     2) To build the other directories -- the last write time is derived from this file
        ///     Recommended Uses:
        ///         1) GetExecutingAssembly().Location
        /// </summary>
        /// 
        public virtual string AppFilesDirectory
        {
            // Uses the overridable GetExecutingAssembly, so a derived class can point this at its
            // own assembly instead of this library.
            get { return Path.GetDirectoryName(GetExecutingAssembly().Location); }
        }

        /// <summary>
        ///     The directory where the schema files (i.e. xsd files) are located.
        /// </summary>
        public virtual string SchemaFilesDirectory
        {
            get
            {
                // The default is the executable directory.
                return AppFilesDirectory;
            }
        }

        /// <summary>
        ///     The common settings directory for this application.
        /// </summary>
        /// <value></value>
        public string CommonApplicationSettingsDirectory
        {
            get
            {
                // The folder is named by application directory name and major version, so "8.2"
                // and "8.5" share a folder but 9.x gets a new one.
                return ApplicationLibrary.GetCommonApplicationDataPath(
                  Path.Combine(ApplicationDirectoryName, MajorShippingVersion), true,
                  CompanyDirectoryName);
            }
        }

        /// <summary>
        ///     The common settings directory for this company on this system.
        /// </summary>
        /// <value></value>
        public string CommonSettingsDirectory
        {
            get
            {
                return ApplicationLibrary.GetCommonApplicationDataPath(null, true);
            }
        }

        /// <summary>
        ///     Current user's local settings directory.
        /// </summary>
        /// <value></value>
        public string LocalUserSettingsDirectory
        {
            get
            {
                return ApplicationLibrary.GetLocalApplicationDataPath(
                  Path.Combine(ApplicationDirectoryName, MajorShippingVersion),
                  true,
                  CompanyDirectoryName);
            }
        }


        /// <summary>
        /// Current user's temporary settings directory.
        /// </summary>
        /// <value></value>
        public string LocalUserTemporaryDirectory
        {
            get
            {
                // Under the system temp folder, company folder first, then application folder.
                string path = Path.Combine(Path.GetTempPath(), CompanyDirectoryName);
        
                path = Path.Combine(path, ApplicationDirectoryName);

                

                // Any failure to create the folder falls back to the bare temp path instead of
                // throwing.
                try
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                }
                catch
                {
                    path = Path.GetTempPath();
                }
                return path;
            }
        }

        /// <summary>
        ///     Current user's documents directory for this company.
        /// </summary>
        public string UserDocumentsDirectory
        {
            get
            {
                return ApplicationLibrary.GetUserDocumentsDataPath(
                  ApplicationDirectoryName, true,
                  CompanyDirectoryName);
            }
        }

        /// <summary>
        ///     Current user's settings directory that roams with the current user.
        /// </summary>
        /// <value></value>
        public string RoamingUserSettingsDirectory
        {
            get
            {
                return ApplicationLibrary.GetApplicationDataPath(
                    Path.Combine(ApplicationDirectoryName, MajorShippingVersion),
                    true,
                    CompanyDirectoryName);
            }
        }

        #endregion

        #region Protected Helper Methods
        protected virtual ICompanyInformation NewCompanyInformation()
        {
            return new SyrofenCompanyInformation();
        }
        protected virtual Assembly GetExecutingAssembly()
        {
            return Assembly.GetExecutingAssembly();
        }

        protected virtual string ApplicationDirectoryName
        {
            // Capitalized form of Name; also used as ApplicationName by default, which names the
            // help, lesson and log files.
            get { return StringLibrary.Capitalize(Name); }
        }

        protected virtual string CompanyDirectoryName
        {
            get { return "Bentley"; }
        }

        /// <summary>
        ///     Label for About Screen
        /// </summary>       
        protected string CopyrightYears
        {
            get
            {
                if (m_stringCopyrightYears == null)
                {
                    m_stringCopyrightYears = File.GetLastWriteTime(GetExecutingAssembly().Location).Year.ToString();
                }
                return m_stringCopyrightYears;
            }
        }
        /// <summary>
        ///     Resource Key for icon to use in the about form and desktop icon and file icon
        ///     See The GraphicResourceManager
        /// </summary>       
        protected virtual string IconKey
        {
            get
            {
                // For example, a Name of "Foo" gives the key "FooIconKey".
                return Name + "IconKey";
            }
        }

        /// <summary>
        ///     Resource Key for icon to use in the about form and desktop icon and file icon
        ///     See The GraphicResourceManager
        /// </summary>       
        protected virtual string LargeIconKey
        {
            get { return IconKey + "32"; }
        }

        /// <summary>
        ///     Major part of the shipping version (i.e. the part before the first decimal point).
        ///     This is generally used to name folders (e.g. application data directories).
        /// </summary>
        /// <value></value>
        protected string MajorShippingVersion
        {
            get
            {
                // Keep only the part before the first decimal place (e.g. 8.2 --> 8).
                string shippingVersion = this.ShippingVersion;
                int dotIndex = shippingVersion.IndexOf('.');
                return dotIndex < 0 ? shippingVersion : shippingVersion.Substring(0, dotIndex);
            }
        }
        #endregion
        #region Help Files

        /// <summary>
        /// The help file that contains relevant information.  This defaults to
        /// the application name + ".chm" located in the application
        /// files directory.  You can use this property to change the location
        /// or destination of the help file if needed.
        /// If the value is string.Empty, double-clicking on the help
        /// file will display an Access Denied MessageBox from Windows
        /// </summary>
        public virtual string HelpFile
        {
            get
            {
                // Combines with ApplicationName, so overriding that name also moves the help file.
                return Path.Combine(AppFilesDirectory, ApplicationName + ".chm");
            }
        }

        public virtual HelpWindowType HelpWindowType
        {
            get
            {
                return HelpWindowType.TopicOnly;
            }
        }

        /// <summary>
        /// The quick start lesson file located in the application files directory.
        /// </summary>
        public virtual string LessonFile
        {
            get
            {
                return Path.Combine(AppFilesDirectory, this.ApplicationName + " QuickStart.pdf");
            }
        }

        #endregion
    }
}
