/*
 * Describes the SUDA variant. It reuses the SewerGEMS extension list from ProductizationLibrary,
 * sets ProductId to Suda and swaps in a SUDA key for the prompt shown before compacting a
 * database. Unlike its siblings it overrides neither the seed extension list nor the RSS name.
 * Callers can change ProductId after construction through SetEffectiveProductId, which accepts
 * only a fixed set of product ids.
 */
using System; 
using Syrofen.Support.Support; 
using Syrofen.Domain;
using Syrofen.LicensingFacade;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Library;

namespace Syrofen.StormSewerProduct.Application
{
    /// <summary>
    /// Class SUDAApplicationDescription
    /// </summary>
    public class SUDAApplicationDescription : StormSewerProductApplicationDescriptionBase
    {

        #region Constructors

        public SUDAApplicationDescription(Version version,
            LicensePlatformType platformType,
            string platformVersion
            )
            : base(
            HmiProductBeta.Washington,
            "Washington",
            version,
            platformType,
            platformVersion,
            ProductizationLibrary.GetSewerGEMSSupportedExtensions())
        {
            ProductId = ProductId.Suda;
            // Replaces the text key of the prompt shown before a database compact with the
            // SUDA-specific key, so that prompt uses SUDA wording.
            DomainDatabaseFile.Compact_Message_Key = "userPromptBeforeCompactingDatabaseSuda";
        }

        #endregion //Constructors

        #region ApplicationDescriptionBase Overrides

        public override string LabelTrademarked
        {
            get
            {
                return TextManager.Current["SUDA_LabelTrademarked"];
            }
        }

        public override string LabelShort
        {
            get
            {
                return TextManager.Current["SUDA_LabelShort"];
            }
        }

        /// <summary>
        /// Edge case for some weird demo versions
        /// </summary>
        public void SetEffectiveProductId(ProductId productId)
        {
            // Only the ids named in the two case groups are accepted. Both groups just break, so
            // they behave the same way. Any other id throws ArgumentException before the
            // assignment below runs, which leaves the previous ProductId in place.
            switch (productId)
            {
                case ProductId.Bentley_CivilStorm:
                case ProductId.CivilStormEvoke:
                    break;
                case ProductId.Suda:
                case ProductId.SewerGemsAdvanced:
                case ProductId.Bentley_SewerGEMS:
                case ProductId.Bentley_SewerCAD:
                case ProductId.SewerCadStandalone:
                case ProductId.Bentley_StormCAD:
                    break;
                default:
                    throw new ArgumentException("Attempted to set product to an invalid value");
            }
            ProductId = productId;
        }
        #endregion //ApplicationDescriptionBase Overrides

        #region StormSewerProductApplicationDescriptionBase Overrides

        public override bool SupportsPresentationFileImport
        {
            get
            {
                // SUDA turns presentation import on but leaves complex downstream paths,
                // extended-period simulation and water docking windows off. This is the same set
                // of flags StormCAD returns.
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

        #endregion //StormSewerProductApplicationDescriptionBase Overrides

        #region Stormwater Override

        protected override string ApplicationDirectoryName
        {
            get { return "SUDA"; }
        }

        protected override string IconKey
        {
            // Uses the Ixsalio icon with a capital I, which differs from SewerGEMS's
            // "ixsalioicon" key.
            get { return "ixsalioIcon"; }
        }
        #endregion
    }
}
