/*
 * Describes the SewerGEMS variant to the framework. The constructor passes the base a product
 * code, a name string and the SewerGEMS extension list from ProductizationLibrary; SUDA reuses
 * that same list. ProductId is then set to Bentley_SewerGEMS. The rest are fixed answers:
 * localized labels, the widest set of accepted seed extensions among the siblings, feature flags,
 * and the RSS, folder and icon names.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.LicensingFacade;
using Syrofen.StormSewerProduct.Library;

namespace Syrofen.StormSewerProduct.Application
{
    /// <summary>
    /// Class SewerGEMSApplicationDescription
    /// </summary>
    public class SewerGEMSApplicationDescription : StormSewerProductApplicationDescriptionBase
    {

        #region Constructors

        /// <summary>
        /// The base constructor stores the platform type and replaces the static
        /// SupportedExtensions map with the SewerGEMS list before ProductId is set here.
        /// </summary>
        public SewerGEMSApplicationDescription(Version version,
            LicensePlatformType platformType,
            string platformVersion
            )
            : base(
            HmiProductBeta.Ixsalio,
            "ixsalio",
            version,
            platformType,
            platformVersion,
            ProductizationLibrary.GetSewerGEMSSupportedExtensions())
        {
            ProductId = ProductId.Bentley_SewerGEMS;
        }

        #endregion //Constructors

        #region ApplicationDescriptionBase Overrides

        public override string LabelTrademarked
        {
            get
            {
                // Looked up by key in TextManager on every read rather than cached.
                return TextManager.Current["SewerGEMS_LabelTrademarked"];
            }
        }

        public override string LabelShort
        {
            get
            {
                return TextManager.Current["SewerGEMS_LabelShort"];
            }
        }

        /// <summary>
        /// Returns a list of other product seed file extensions that are valid with the SewerGEMSApplicationDescription type.
        /// </summary>
        protected override List<string> SupportedSeedFileExtensions
        {
            get
            {
                // Appends all four product seed constants to the base list: .sgs, .sws, .cds and
                // .sts. SewerGEMS is the only variant that accepts seed files of every one of
                // these kinds.
                List<string> extensions = base.SupportedSeedFileExtensions;

                string SEWERG__SS2_SEED_FILE_EXTENSION;

                string SEWER_SEED_FILE_EXTENSION;

                string CSD_SS2_SEED_FILE_EXTENSION;

                string STMC__SS2_SEED_FILE_EXTENSION;

                SEWERG__SS2_SEED_FILE_EXTENSION = StormSewerProductApplicationDescriptionBase.SEWERG__SS2_SEED_FILE_EXTENSION;

                SEWER_SEED_FILE_EXTENSION = StormSewerProductApplicationDescriptionBase.SEWER_SEED_FILE_EXTENSION;

                CSD_SS2_SEED_FILE_EXTENSION = StormSewerProductApplicationDescriptionBase.CSD_SS2_SEED_FILE_EXTENSION;

                STMC__SS2_SEED_FILE_EXTENSION = StormSewerProductApplicationDescriptionBase.STMC__SS2_SEED_FILE_EXTENSION;
                extensions.Add(SEWERG__SS2_SEED_FILE_EXTENSION);
                extensions.Add(SEWER_SEED_FILE_EXTENSION);
                extensions.Add(CSD_SS2_SEED_FILE_EXTENSION);
                extensions.Add(STMC__SS2_SEED_FILE_EXTENSION);
                return extensions;
            }
        }

        #endregion //ApplicationDescriptionBase Overrides

        #region StormSewerProductApplicationDescriptionBase Overrides

        public override bool SupportsPresentationFileImport
        {
            get
            {
                // Presentation import is the one flag SewerGEMS turns off. Complex downstream
                // paths, extended-period simulation and water docking windows are all on.
                return false;
            }
        }

        public override bool AppCanHaveComplexDownstreamPaths
        {
            get
            {
                return true;
            }
        }

        public override bool SupportExtendedPeriodSimulation
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsWaterDockingWindows
        {
            get
            {
                return true;
            }
        }

        public override string BuddiNameRss
        {
            get
            {
                // Product-specific name returned to the base's RSS lookup.
                return "SewerGEMS.RSS";
            }
        }
        #endregion //StormSewerProductApplicationDescriptionBase Overrides

        #region Stormwater Override

        protected override string ApplicationDirectoryName
        {
            // Folder name the base uses for this product's application directory.
            get { return "SewerGEMS"; }
        }

        protected override string IconKey
        {
            // Differs in letter case from the "ixsalioIcon" key SUDA uses.
            get { return "ixsalioicon"; }
        }
        #endregion
    }
}
