/*
 * A static catalog for the storm sewer products: the file extensions each product supports, and
 * factories for application descriptions. Each extension getter returns a new array on every call,
 * so changes one caller makes do not reach other callers. Each factory passes the version, license
 * platform type and platform version unchanged to the matching description class.
 */
using Syrofen.StormSewerProduct.Application;
using Syrofen.LicensingFacade;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.Library
{
    public static class ProductizationLibrary
    {
        #region Supported Extensions

        /// <summary>
        /// This is the widest list: it contains every extension in the other three lists, and .swg
        /// appears only here.
        /// </summary>
        public static string[] GetSewerGEMSSupportedExtensions()
        {
            return new string[] { ".stsw", ".swg", ".csd", ".swc", ".swr", ".stc", ".stm", ".inp" };
        }

        public static string[] GetSewerCADSupportedExtensions()
        {
            // .stsw appears in all four extension lists.
            return new string[] { ".stsw", ".swc", ".swr" };
        }

        public static string[] GetCivilStormSupportedExtensions()
        {
            return new string[] { ".stsw", ".csd", ".stc", ".stm", ".inp"};
        }

		public static string[] GetStormCADSupportedExtensions()
		{
			return new string[] { ".stsw", ".stc", ".stm" };
		}
        #endregion

        /// <summary>
        /// Returns a new description object on every call; nothing is cached.
        /// </summary>
        public static IApplicationDescription NewSewerCADApplicationDescription(System.Version version, LicensePlatformType platformType, string platformVersion)
        {
            return new SewerCADApplicationDescription(version, platformType, platformVersion);
        }

        public static IApplicationDescription NewCivilStormApplicationDescription(System.Version version, LicensePlatformType platformType, string platformVersion)
        {
            return new CivilStormApplicationDescription(version, platformType, platformVersion);
        }

        public static IApplicationDescription NewSewerGEMSApplicationDescription(System.Version version, LicensePlatformType platformType, string platformVersion)
        {
            return new SewerGEMSApplicationDescription(version, platformType, platformVersion);
        }

        public static IApplicationDescription NewStormCADApplicationDescription(System.Version version, LicensePlatformType platformType, string platformVersion)
        {
            return new StormCADApplicationDescription(version, platformType, platformVersion);
        }

		public static IApplicationDescription NewSUDAApplicationDescription(System.Version version, LicensePlatformType platformType, string platformVersion)
		{
			return new SUDAApplicationDescription(version, platformType, platformVersion);
		}
    }
}
