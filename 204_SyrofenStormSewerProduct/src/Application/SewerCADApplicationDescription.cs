/*
 * Describes the SewerCAD variant to the framework. The constructor passes the base a product code,
 * a name string and the SewerCAD extension list from ProductizationLibrary, then sets ProductId to
 * Bentley_SewerCAD. The other members are fixed answers read by the base and framework: localized
 * labels, one extra accepted seed extension, feature flags, and the RSS, folder and icon names.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.LicensingFacade;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Library;

namespace Syrofen.StormSewerProduct.Application
{
    /// <summary>
    /// Class SewerCADApplicationDescription
    /// </summary>
    public class SewerCADApplicationDescription : StormSewerProductApplicationDescriptionBase
    {

        #region Constructors

        /// <summary>
        /// The base constructor stores the platform type and rebuilds the static
        /// SupportedExtensions map from the SewerCAD list. ProductId is set only after that.
        /// </summary>
        public SewerCADApplicationDescription(Version version,
            LicensePlatformType platformType,
            string platformVersion
            )
            : base(
            HmiProductBeta.Zendadex,
            "Zendadex",
            version,
            platformType,
            platformVersion,
            ProductizationLibrary.GetSewerCADSupportedExtensions())
        {
            ProductId = ProductId.Bentley_SewerCAD;
        }

        #endregion //Constructors

        #region ApplicationDescriptionBase Overrides

        public override string LabelTrademarked
        {
            get
            {
                // The text comes from TextManager by key on every read, so a missing resource key
                // shows up only when a label is requested.
                return TextManager.Current["SewerCAD_LabelTrademarked"];
            }
        }

        public override string LabelShort
        {
            get
            {
                return TextManager.Current["SewerCAD_LabelShort"];
            }
        }

        /// <summary>
        /// Returns a list of other product seed file extensions that are valid with the SewerCADApplicationDescription type.
        /// </summary>
        protected override List<string> SupportedSeedFileExtensions
        {
            get
            {
                // Appends only SEWER_SEED_FILE_EXTENSION (.sws) to the base list. Of the four
                // product seed constants, .sws is therefore the only one SewerCAD accepts beyond
                // what the base returns.
                List<string> extensions = base.SupportedSeedFileExtensions;

                string SEWERG__SS2_SEED_FILE_EXTENSION;

                string SEWER_SEED_FILE_EXTENSION;

                string CSD_SS2_SEED_FILE_EXTENSION;

                string STMC__SS2_SEED_FILE_EXTENSION;

                SEWERG__SS2_SEED_FILE_EXTENSION = StormSewerProductApplicationDescriptionBase.SEWERG__SS2_SEED_FILE_EXTENSION;

                SEWER_SEED_FILE_EXTENSION = StormSewerProductApplicationDescriptionBase.SEWER_SEED_FILE_EXTENSION;

                CSD_SS2_SEED_FILE_EXTENSION = StormSewerProductApplicationDescriptionBase.CSD_SS2_SEED_FILE_EXTENSION;

                STMC__SS2_SEED_FILE_EXTENSION = StormSewerProductApplicationDescriptionBase.STMC__SS2_SEED_FILE_EXTENSION;
                extensions.Add(SEWER_SEED_FILE_EXTENSION);
                return extensions;
            }
        }

        #endregion //ApplicationDescriptionBase Overrides

        #region StormSewerProductApplicationDescriptionBase Overrides

        public override bool SupportsPresentationFileImport
        {
            get
            {
                // Presentation import, extended-period simulation and water docking windows are
                // on. Complex downstream paths are off.
                return true;
            }
        }

        public override bool AppCanHaveComplexDownstreamPaths
        {
            get
            {
                return false;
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
                return "SewerCAD.RSS";
            }
        }
        #endregion //StormSewerProductApplicationDescriptionBase Overrides

        #region Stormwater Override

        protected override string ApplicationDirectoryName
        {
            get { return "SewerCAD"; }
        }

        protected override string IconKey
        {
            // Icon key for this product. The base exposes it publicly through
            // DefaultIconResourceName.
            get { return "ZendadexIcon"; }
        }
        #endregion
    }
}
