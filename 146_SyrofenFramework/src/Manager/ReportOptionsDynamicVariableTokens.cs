/*
 * Defines the %(...) tokens that can be placed in report headers and footers. It also builds, on
 * first request, one token list for headers and one for footers, and caches each list per boolean
 * key. Both list methods add the same tokens in the same order, so index i refers to the same
 * token in either list. The footer list leaves out Image. The same list instance is returned on
 * every later call, so a caller that changes it changes it for all later callers.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;



namespace Syrofen.Framework.Manager
{
	/// <summary>
	/// Used as an enumeration of the tokens available for dynamic output of
	/// hydraflow options.
	/// </summary>
	public class ReportOptionsDynamicVariableTokens
	{
		/// <summary>
		/// Tokens are "%(" + name + ")" with invariant names; unlike the conduit shape tokens, none
		/// of them goes through TextManager.
		/// </summary>
		public static string Company = "%(" + "Company" + ")";
		public static string DateTime = "%(" + "DateTime" + ")";
		public static string BentleyInfo = "%(" + "BentleyInfo" + ")";
        public static string BentleyName = "%(" + "BentleyName" + ")";
        public static string ProjDirectory = "%(" + "ProjDirectory" + ")";
		public static string ProjEngineer = "%(" + "ProjEngineer" + ")";
		public static string ProjFileName = "%(" + "ProjFileName" + ")";
		public static string ProjStoreFileName = "%(" + "ProjStoreFileName" + ")";
		public static string ProjTitle ="%(" + "ProjTitle" + ")";
		public static string ReportTitle = "%(" + "ReportTitle" + ")";
		/// <summary>
		/// The only token with text after the closing parenthesis: "%(Image)...".
		/// </summary>
		public static string Image = "%(" + "Image" + ")...";
		public static string Pagination = "%(" + "Pagination" + ")";
        public static string ProductInfo = "%(" + "ProductInfo" + ")";
        public static string RootPath = "%(" + "RootPath" + ")";
        public static string AcademicLicense = "%(" + "AcademicLicense" + ")";
        public static string HomeUseLicense = "%(" + "HomeUseLicense" + ")";
        /// <summary>
        /// The token text is "%(ActiveScenarioLabel)", not the field name.
        /// </summary>
        public static string ScenarioLabel = "%(" + "ActiveScenarioLabel" + ")";

        /// <summary>
        /// Formats the localized ImageFilePath resource with filePath and wraps the result, so the
        /// resource text decides where the path appears inside "%(...)".
        /// </summary>
        public static string ImageFromPath(string filePath)
        {
            return String.Format("%({0})", TextManager.Current["ReportOptionsDynamicVariableTokens.ImageFilePath" , filePath]);
        }

        private static IDictionary TokenMap {get{ return m_tokenMap; }}
        private static IDictionary TokenValueMap {get{ return m_tokenValueMap; }}
        private static IDictionary TokenMapLocalized {get{ return m_tokenMapLocalized; }}
        private static IDictionary TokenValueMapLocalized {get{ return m_tokenValueMapLocalized; }}

        /// <summary>
        /// Key true gives the footer list with 15 tokens; key false gives the header list with 16,
        /// including Image. RootPath appears in neither list.
        /// </summary>
        static public IList TokenLocalizedList(bool isFooter)
        {
            // The boxed bool is the Hashtable key, so each of the two lists is built at most once
            // per process.
            if (!TokenMapLocalized.Contains(isFooter))
            {
                IList tempList = new ArrayList(11);

                tempList.Add(Company);
                tempList.Add(DateTime);
                tempList.Add(BentleyInfo);
                tempList.Add(BentleyName);
                tempList.Add(Pagination);
                tempList.Add(ProductInfo);
                tempList.Add(ProjDirectory);
                tempList.Add(ProjEngineer);
                tempList.Add(ProjFileName);
                tempList.Add(ProjStoreFileName);
                tempList.Add(ProjTitle);
                tempList.Add(ReportTitle);

                // Image is placed after ReportTitle and before ScenarioLabel, so header and footer
                // lists differ in position from that point on.
                if (!isFooter)
                {
                    tempList.Add(Image);
                }
                tempList.Add(ScenarioLabel);
                tempList.Add(AcademicLicense);
                tempList.Add(HomeUseLicense);             

                TokenMapLocalized[isFooter] = tempList;
            }
            return (IList)TokenMapLocalized[isFooter];
        }
        static public IList TokenValueList(bool isFooter)
        {
            if (!TokenValueMap.Contains(isFooter))
            {
                // The initial capacity of 11 is below the 15 or 16 items added; ArrayList grows as
                // needed.
                IList tempList = new ArrayList(11);

                tempList.Add(Company);
                tempList.Add(DateTime);
                tempList.Add(BentleyInfo);
                tempList.Add(BentleyName);
                tempList.Add(Pagination);
                tempList.Add(ProductInfo);
                tempList.Add(ProjDirectory);
                tempList.Add(ProjEngineer);
                tempList.Add(ProjFileName);
                tempList.Add(ProjStoreFileName);
                tempList.Add(ProjTitle);
                tempList.Add(ReportTitle);

                if (!isFooter)
                {
                    tempList.Add(Image);
                }
                tempList.Add(ScenarioLabel);
                
                tempList.Add(AcademicLicense);
                tempList.Add(HomeUseLicense);             

                // Cached in its own Hashtable, separate from the one used by TokenLocalizedList,
                // so the two methods never return the same list instance.
                TokenValueMap[isFooter] = tempList;
            }
            return (IList)TokenValueMap[isFooter];
        }
        #region data

        /// <summary>
        /// Static Hashtables created when the type is initialized and keyed by the isFooter flag.
        /// </summary>
        static IDictionary m_tokenMap = new Hashtable();
        static IDictionary m_tokenValueMap = new Hashtable();
        static IDictionary m_tokenMapLocalized = new Hashtable();
        static IDictionary m_tokenValueMapLocalized = new Hashtable();
        #endregion
	}
}
