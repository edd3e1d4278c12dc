/*
 * Describes the StormCAD variant to the framework. The first constructor passes the base a product
 * code, a name string and the StormCAD extension list from ProductizationLibrary. The second
 * constructor forwards caller-supplied values unchanged, so a derived class can pick its own
 * product code, name and extensions while keeping the StormCAD overrides. Both constructors set
 * ProductId to Bentley_StormCAD. The remaining members are fixed labels, one extra seed extension,
 * feature flags and names.
 */
using System;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.LicensingFacade;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.StormSewerProduct.Library;
using System.Collections.Generic;

namespace Syrofen.StormSewerProduct.Application
{
    /// <summary>
    /// Class StormCADApplicationDescription
    /// </summary>
    public class StormCADApplicationDescription 
        : StormSewerProductApplicationDescriptionBase
    {

        #region Constructors

        /// <summary>
        /// Used to build StormCAD itself. The extension list comes from ProductizationLibrary and
        /// replaces the base's static SupportedExtensions map.
        /// </summary>
        public StormCADApplicationDescription(Version version,
            LicensePlatformType platformType,
            string platformVersion
           )
            : base(HmiProductBeta.Melrevik,
            "Melrevik",
            version,
            platformType,
            platformVersion,
            ProductizationLibrary.GetStormCADSupportedExtensions())
        {
            // Both constructors set the same ProductId, so subclasses built through the second
            // constructor report Bentley_StormCAD unless they set it again.
            ProductId = ProductId.Bentley_StormCAD;
        }

        /// <summary>
        /// Takes every base argument from the caller, including supportedExtensions. That array
        /// feeds the static extension map and ProductExtensions, so the caller's list, not the
        /// StormCAD one, drives the file filters.
        /// </summary>
        public StormCADApplicationDescription(
            HmiProductBeta ahmiproduct,
            string asName,
            Version aversion,
            LicensePlatformType platformType,
            string sPlatformVersion,
            string[] supportedExtensions)
            : base(ahmiproduct, asName, aversion, platformType, sPlatformVersion, supportedExtensions)
        {
            ProductId = ProductId.Bentley_StormCAD;
        }
        #endregion //Constructors

        #region ApplicationDescriptionBase Overrides

        public override string LabelTrademarked
        {
            get
            {
                // Resolved through TextManager by key each time it is read.
                return TextManager.Current["StormCAD_LabelTrademarked"];
            }
        }

        public override string LabelShort
        {
            get
            {
                return TextManager.Current["StormCAD_LabelShort"];
            }
        }

        /// <summary>
        /// Returns a list of other product seed file extensions that are valid with the StormCADApplicationDescription type.
        /// </summary>
        protected override List<string> SupportedSeedFileExtensions
        {
            get
            {
                // Appends only STMC__SS2_SEED_FILE_EXTENSION (.sts) to the base list, so StormCAD
                // accepts just that one extra seed extension.
                List<string> extensions = base.SupportedSeedFileExtensions;

                string STMC__SS2_SEED_FILE_EXTENSION;

                STMC__SS2_SEED_FILE_EXTENSION = StormSewerProductApplicationDescriptionBase.STMC__SS2_SEED_FILE_EXTENSION;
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
                // Presentation import is on. Complex downstream paths, extended-period simulation
                // and water docking windows are off, the same flags as SUDA.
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
                return false;
            }
        }

        public override bool SupportsWaterDockingWindows
        {
            get
            {
                return false;
            }
        }

        public override string BuddiNameRss
        {
            get
            {
                // Product-specific name returned to the base's RSS lookup.
                return "StormCAD.RSS";
            }
        }
        #endregion //StormSewerProductApplicationDescriptionBase Overrides

        #region Stormwater Override

        protected override string ApplicationDirectoryName
        {
            get { return "StormCAD"; }
        }

        protected override string IconKey
        {
            // Icon key exposed publicly through the base's DefaultIconResourceName.
            get { return "MelrevikIcon"; }
        }
        #endregion
    }
}
