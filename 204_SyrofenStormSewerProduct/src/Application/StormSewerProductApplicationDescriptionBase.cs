/*
 * Common base for the storm and sewer product descriptions. The constructor records the platform
 * type and the product's extension list, and stores that list both as a static lookup map and as
 * an instance array. The array later drives the project file-dialog filter, and the open-file
 * filter adds database and .dgn entries after it. Derived classes supply the labels, the feature
 * flags declared here, and the IconKey and ApplicationDirectoryName overrides. Shared values, such
 * as the project limit and the lead and seed extensions, are fixed here.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.LicensingFacade;
using Syrofen.StormSewerProduct.Library;

namespace Syrofen.StormSewerProduct.Application
{
    /// <summary>
    /// Class StormSewerProductApplicationDescriptionBase
    /// </summary>
    public abstract class StormSewerProductApplicationDescriptionBase
        : ApplicationDescriptionBase
    {
        /// <summary>
        /// Cached filter fragment built from ProductExtensions on the first read of Extensions. It
        /// stays null until then.
        /// </summary>
        private string m_stringExtensions;

        /// <summary>
        /// Seed extension constants. Unlike SeedFileExtension and LeadFileExtension, each value
        /// includes the leading dot.
        /// </summary>
        public static readonly string STORMSEWER_SEED_FILE_EXTENSION = ".sews";
        public static readonly string SEWER_SEED_FILE_EXTENSION = ".sws";
        public static readonly string SEWERG__SS2_SEED_FILE_EXTENSION = ".sgs";
        public static readonly string STMC__SS2_SEED_FILE_EXTENSION = ".sts";
        public static readonly string CSD_SS2_SEED_FILE_EXTENSION = ".cds";

        #region abstract interface

        /// <summary>
        /// Feature flags that each product description must answer with a fixed value.
        /// </summary>
        public abstract bool SupportsPresentationFileImport { get; }
        public abstract bool AppCanHaveComplexDownstreamPaths { get; }
        public abstract bool SupportExtendedPeriodSimulation { get; }
        public abstract bool SupportsWaterDockingWindows { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// Null is passed for the base's last argument. The product's extension list is handled
        /// here instead.
        /// </summary>
        public StormSewerProductApplicationDescriptionBase(
            HmiProductBeta ahmiproduct,
            string asName,
            Version aversion,
            Syrofen.LicensingFacade.LicensePlatformType platformType,
            string sPlatformVersion,
            string[] supportedExtensions)
            : base(ahmiproduct, asName, aversion, sPlatformVersion, null)
        {
            ProjectProperties.DefaultAppFilesDir = AppFilesDirectory;
            LicensePlatformType = platformType;
            // SupportedExtensions is static, so every description built replaces the map for all
            // instances. ToExtensionMap throws on a duplicate entry in the array.
            SupportedExtensions = ToExtensionMap(supportedExtensions);
            ProductExtensions = supportedExtensions;
        }

        #endregion //Constructors

        #region ApplicationDescriptionBase Overrides

        public override string ProjectFileFilter
        {
            get
            {
                // The localized "ProjectFileFilter" text is formatted with the derived class's
                // LabelShort, then the cached Extensions fragment is appended. That fragment
                // supplies the pattern list and the pipe-separated wildcard part of the dialog
                // filter.
                return TextManager.Current["ProjectFileFilter", LabelShort] + Extensions;
            }
        }

        public override string MultiExtensionOpenFileFilter
        {
            get
            {
                // Starts from the project filter, adds one database entry, and always ends with a
                // MicroStation *.dgn entry. Each entry is a display text followed by a pattern,
                // separated by "|".
                string filter = ProjectFileFilter;
                if (DomainApplicationModel.GetDataSourceConnectionType() == ConnectionType.Odbc)
                {
                    // An ODBC connection has a single current database extension, so it yields one
                    // entry. For example, an extension "db" gives "|<label> (*.db)|*.db".
                    string fileExtension = DomainApplicationModel.GetCurrentDatabaseFileExtension();
                    filter += string.Format(
                        "|{0} (*.{1})|*.{1}",
                        TextManager.Current["DatabaseFileFilter", ApplicationName],
                        fileExtension);
                }
                else
                {
                    // comma delimited list for display in the file dialog
                    StringBuilder extensionTypesList = new StringBuilder();
                    // semi-colon delimited list for file filtering.  (format *.st1;*.st2; etc)
                    StringBuilder wildcardTextFilter = new StringBuilder();
                    // build comma and semi-colon delimited lists of extensions 
                    foreach (string extension in DomainApplicationModel.GetDatabaseFileExtensions())
                    {
                        extensionTypesList.Append("*.");
                        extensionTypesList.Append(extension);
                        extensionTypesList.Append(", ");

                        wildcardTextFilter.Append("*.");
                        wildcardTextFilter.Append(extension);
                        wildcardTextFilter.Append(';');
                    }
                    // Removes the final ", " so the display list ends at the last pattern. This
                    // needs at least one database extension.
                    extensionTypesList.Remove(extensionTypesList.Length - 2, 2);

                    filter += String.Format(
                        "|{0} ({1})|{2}",
                        TextManager.Current["DatabaseFileFilter", ApplicationName],
                        extensionTypesList.ToString(),
                        wildcardTextFilter.ToString());
                }

                filter = string.Concat(filter, "|", TextManager.Current["MicroStationFilter"], "|*.dgn");
                return filter;
            }
        }

        public override int MaxProjects
        {
            get
            {
                return 5;
            }
        }

        public override string LeadFileExtension
        {
            get
            {
                return "stsw";
            }
        }

        public override string SeedFileExtension
        {
            get
            {
                return "sews";
            }
        }

        /// <summary>
        /// Maps each supported extension to itself, so a lookup by extension key tells whether it
        /// is supported.
        /// </summary>
        public static IDictionary<string, string> SupportedExtensions
        {
            get;
            set;
        }

        public string[] ProductExtensions
        {
            get;
            set;
        }

        public override string Acknowledgements
        {
            get
            {
                return TextManager.Current["StormSewer_Acknowledgements"];
            }
        }

        public override string Patents
        {
            get
            {
                return TextManager.Current["StormSewer_Patents"];
            }
        }

        public string DefaultIconResourceName
        {
            get
            {
                return IconKey;
            }
        }
        #endregion //ApplicationDescriptionBase Overrides

        #region private Methods
        /// <summary>
        /// Capacity is set to the array length. Dictionary.Add throws ArgumentException if the same
        /// extension appears twice.
        /// </summary>
        private IDictionary<string, string> ToExtensionMap(string[] supportedExtensions)
        {
            IDictionary<string, string> filter = new Dictionary<string, string>(supportedExtensions.Length);
            for (int i = 0; i < supportedExtensions.Length; i++)
            {
                filter.Add(supportedExtensions[i], supportedExtensions[i]);
            }
            return filter;
        }
        private string Extensions
        {
            get
            {
                // Built once and then reused, so changing ProductExtensions after the first read
                // does not change the filter.
                if (m_stringExtensions == null)
                {
                    StringBuilder rval = new StringBuilder();
                    rval.Append(" (");
                    // The first loop writes all but the last extension as display patterns. The
                    // final one is written separately, without a trailing comma. For {".x",".y"}
                    // this yields " (*.x,  *.y)|*.x;*.y". The array needs at least one entry.
                    for (int i = 0; i < ProductExtensions.Length - 1; i++)
                    {
                        rval.Append("*" + ProductExtensions[i] + ", ");
                    }
                    rval.Append(" *" + ProductExtensions[ProductExtensions.Length - 1] + ")");
                    rval.Append("|");
                    // Second half of the fragment: the same extensions joined with ';' as the
                    // wildcard pattern used for filtering.
                    for (int i = 0; i < ProductExtensions.Length - 1; i++)
                    {
                        rval.Append("*" + ProductExtensions[i] + ";");
                    }
                    rval.Append("*" + ProductExtensions[ProductExtensions.Length - 1]);

                    m_stringExtensions = rval.ToString();
                }

                return m_stringExtensions;
            }
        }
        #endregion //private Methods
    }
}
