/*
 * Describes the CivilStorm variant of the storm and sewer application to the framework. The
 * constructor hands the base a product code, a name string and the CivilStorm extension list from
 * ProductizationLibrary, then sets ProductId. Every other member is a fixed answer the base and
 * framework read back: localized labels, the extra seed extensions accepted, feature flags, and
 * the folder, icon and RSS names. Among its siblings it alone enables complex downstream paths and
 * extended-period simulation while leaving presentation import and water docking windows off.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations;
using Syrofen.Domain;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support;
using Syrofen.Framework.Application;
using Syrofen.LicensingFacade;
using Syrofen.StormSewerProduct.Library;

namespace Syrofen.StormSewerProduct.Application
{
    /// <summary>
    /// Class CivilStormApplicationDescription
    /// </summary>
    public class CivilStormApplicationDescription 
        : StormSewerProductApplicationDescriptionBase
    {

        #region Constructors

        /// <summary>
        /// The base constructor runs first: it stores the platform type and replaces the static
        /// SupportedExtensions map with the CivilStorm list. ProductId is assigned only after that.
        /// </summary>
        public CivilStormApplicationDescription(Version version,
            LicensePlatformType platformType,
            string platformVersion
           )
            : base(HmiProductBeta.Garvivik,
            "garvivik",
            version,
            platformType,
            platformVersion,
            ProductizationLibrary.GetCivilStormSupportedExtensions())
        {
            ProductId = ProductId.Bentley_CivilStorm;
        }
        #endregion //Constructors

        #region ApplicationDescriptionBase Overrides

        public override string LabelTrademarked
        {
            get
            {
                // Looked up by key in TextManager on every read, so the label follows whatever
                // text resources are current at that moment.
                return TextManager.Current["CivilStorm_LabelTrademarked"];
            }
        }

        public override string LabelShort
        {
            get
            {
                return TextManager.Current["CivilStorm_LabelShort"];
            }
        }

        /// <summary>
        /// Returns a list of other product seed file extensions that are valid with the CivilStormApplicationDescription type.
        /// </summary>
        protected override List<string> SupportedSeedFileExtensions
        {
            get
            {
                // Starts from the base list, then appends the CSD_SS2 (.cds) and STMC__SS2 (.sts)
                // constants. CivilStorm therefore accepts those two seed extensions on top of what
                // the base returns.
                List<string> extensions = base.SupportedSeedFileExtensions;
                string SEWERG__SS2_SEED_FILE_EXTENSION;

                string SEWER_SEED_FILE_EXTENSION;

                string CSD_SS2_SEED_FILE_EXTENSION;

                string STMC__SS2_SEED_FILE_EXTENSION;

                SEWERG__SS2_SEED_FILE_EXTENSION = StormSewerProductApplicationDescriptionBase.SEWERG__SS2_SEED_FILE_EXTENSION;

                SEWER_SEED_FILE_EXTENSION = StormSewerProductApplicationDescriptionBase.SEWER_SEED_FILE_EXTENSION;

                CSD_SS2_SEED_FILE_EXTENSION = StormSewerProductApplicationDescriptionBase.CSD_SS2_SEED_FILE_EXTENSION;

                STMC__SS2_SEED_FILE_EXTENSION = StormSewerProductApplicationDescriptionBase.STMC__SS2_SEED_FILE_EXTENSION;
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
                // Presentation file import is off here, while SewerCAD, StormCAD and SUDA turn it
                // on.
                return false;
            }
        }

        public override bool AppCanHaveComplexDownstreamPaths
        {
            get
            {
                // Complex downstream paths and extended-period simulation are both on, the same as
                // SewerGEMS.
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
                // Water docking windows stay off, unlike SewerCAD and SewerGEMS.
                return false;
            }
        }

        public override string BuddiNameRss
        {
            get
            {
                return "CivilStorm.RSS";
            }
        }
        #endregion //StormSewerProductApplicationDescriptionBase Overrides

        #region Stormwater Override

        protected override string ApplicationDirectoryName
        {
            get { return "CivilStorm"; }
        }

        protected override string IconKey
        {
            get { return "garvivikicon"; }
        }
        #endregion
    }
}
