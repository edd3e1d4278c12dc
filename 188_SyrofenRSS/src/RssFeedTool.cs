/*
 * Interprets the category strings of RSS items. It parses version, category, old-style category
 * and region tokens out of each string, decides from the version tokens whether an item should
 * show on the running system, and turns category codes into localized display strings. Five static
 * lookup tables are built either lazily by their properties or all at once by Initialize;
 * GetCategoryDisplayString reads the fields directly and so depends on Initialize. Version checks
 * compare a version parsed from the feed against SystemVersion, which is read from a native call
 * while it is all zero and can be overridden through its setter. Results come back through ref
 * strings and caller-owned lists, and regions and categories are added only when not already
 * present.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Syrofen.RSS.Support;

namespace Syrofen.RSS
{
	/// <summary>
	/// Results of CompareVersionNumber. The same names also appear as string prefixes on feed
	/// version tokens, which IsDisplayVersion and CompareWithMarker read.
	/// </summary>
	public enum VersionCompareMarker
	{
		VL,
		VLE,
		VN,
		VE,
		VG,
		VGE,
		VA
	};
	/// <summary>
	/// Members C0 to C4 have ordinals 0 to 4, so GetCategoryCode's digit parsing maps "C3" straight
	/// to C3. Higher digits land on later members by position, so "C6" gives RP.
	/// </summary>
	public enum CategoryCode
	{
		C0,
		C1,
		C2,
		C3,
		C4,
		GE,
		RP,
		NE,
		ED,
		CR,
		VR,
		Invalid
	};

    /// <summary>
    /// Ordinals 0 to 9 match the digits GetRegionCode parses, so "R4" or "4" becomes R4.
    /// </summary>
    public enum RegionCode
    {
		R0,
		R1,
		R2,
		R3,
		R4,
		R5,
		R6,
		R7,
		R8,
		R9,
		Invalid
    }

	public class RssFeedTool
	{
		// Using a dictionary to parse information from the RSS feed is more flexible than a switch statement
		// It will be easier to add new issues and their associated categories.
		private static Dictionary<string, string> s_categoriesMap;
        /// <summary>
        /// Maps a code name to its localized display string; it is the reverse of s_categoriesMap.
        /// </summary>
        private static Dictionary<string, string> s_categoryCodeMap;
		/// <summary>
		/// Stays all zero until the SystemVersion getter fills it from the native call or a caller
		/// sets it.
		/// </summary>
		private static VersionNumber s_systemVersion;
        private static Dictionary<string, RegionCode> s_regionMap;
        private static Dictionary<RegionCode, string> s_regionCodeMap;
        /// <summary>
        /// Maps the old code names C0 to C4 to the newer names GE, RP, NE, ED and CR.
        /// </summary>
        private static Dictionary<string, string> s_old2NewCategoryMap;
        /// <summary>
        /// Only Initialize sets this. The lazy properties build their own table without touching
        /// it, so Initialize still rebuilds every table once.
        /// </summary>
        private static bool s_isInitialized;

        public static Dictionary<string, string> Old2NewCategoryMap
        {
            get
            {
                if (null == s_old2NewCategoryMap)
                    InitializeOld2NewCategoryMap();
                return s_old2NewCategoryMap;
            }
        }

        public static Dictionary<string, RegionCode> RegionMap
        {
            get
            {
                if (null == s_regionMap)
                    InitializeRegionMap();
                return s_regionMap;
            }
        }

        public static Dictionary<RegionCode, string> RegionCodeMap
        {
            get
            {
                if (null == s_regionCodeMap)
                    InitializeRegionCodeMap();
                return s_regionCodeMap;
            }
        }
        
        /// <summary>
        /// An all-zero value counts as not yet loaded, so the native call repeats on each get for
        /// as long as it keeps yielding zeros. The development number it returns is discarded.
        /// </summary>
        public static VersionNumber SystemVersion
		{
			get
			{
				// First use: Check all fields are zero: can't really be that version
				if(0 == s_systemVersion.release && 0 == s_systemVersion.major && 0 == s_systemVersion.minor && 0 == s_systemVersion.subMinor)
				{
					Int32 development = -1;
					mdlVersion_getVersionNumbers( ref s_systemVersion, ref development);
				}
				return s_systemVersion;
			}
			set
			{
				s_systemVersion = value;
			}
		}

		public static Dictionary<string, string> CategoryMap
		{
			get
			{
				if(null == s_categoriesMap)
					InitializeCategoryMap();
				return s_categoriesMap;
			}
		}

        public static Dictionary<string, string> CategoryCodeMap
        {
            get 
            {
                if (null == s_categoryCodeMap)
                    InitializeCategoryCodeMap();
                return s_categoryCodeMap; 
            }
        }

        /// <summary>
        /// Builds all five tables in one pass and replaces any table a property already built
        /// lazily; later calls do nothing.
        /// </summary>
        public static void Initialize()
        {
            if (false == s_isInitialized)
            {
                InitializeOld2NewCategoryMap();
                InitializeCategoryMap();
                InitializeCategoryCodeMap();
                InitializeRegionMap();
                InitializeRegionCodeMap();
                s_isInitialized = true;
            }
        }

        /// <summary>
        /// Keys are localized strings, so two resources with the same text make Dictionary.Add
        /// throw ArgumentException. The same holds for the category map.
        /// </summary>
        private static void InitializeRegionMap()
        {
            s_regionMap = new Dictionary<string, RegionCode>();

            s_regionMap.Add(BentleyRSSResourceManager.GetLocalizedString("RegionCode_R0"), RegionCode.R0);
            s_regionMap.Add(BentleyRSSResourceManager.GetLocalizedString("RegionCode_R1"), RegionCode.R1);
            s_regionMap.Add(BentleyRSSResourceManager.GetLocalizedString("RegionCode_R2"), RegionCode.R2);
            s_regionMap.Add(BentleyRSSResourceManager.GetLocalizedString("RegionCode_R3"), RegionCode.R3);
            s_regionMap.Add(BentleyRSSResourceManager.GetLocalizedString("RegionCode_R4"), RegionCode.R4);
            s_regionMap.Add(BentleyRSSResourceManager.GetLocalizedString("RegionCode_R5"), RegionCode.R5);
            s_regionMap.Add(BentleyRSSResourceManager.GetLocalizedString("RegionCode_R6"), RegionCode.R6);
            s_regionMap.Add(BentleyRSSResourceManager.GetLocalizedString("RegionCode_R7"), RegionCode.R7);
            s_regionMap.Add(BentleyRSSResourceManager.GetLocalizedString("RegionCode_R8"), RegionCode.R8);
            s_regionMap.Add(BentleyRSSResourceManager.GetLocalizedString("RegionCode_R9"), RegionCode.R9);

        }

        /// <summary>
        /// Reverse of the region map, keyed by enum so its keys cannot collide.
        /// </summary>
        private static void InitializeRegionCodeMap()
        {
            s_regionCodeMap = new Dictionary<RegionCode, string>();

            s_regionCodeMap.Add(RegionCode.R0, BentleyRSSResourceManager.GetLocalizedString("RegionCode_R0"));
            s_regionCodeMap.Add(RegionCode.R1, BentleyRSSResourceManager.GetLocalizedString("RegionCode_R1"));
            s_regionCodeMap.Add(RegionCode.R2, BentleyRSSResourceManager.GetLocalizedString("RegionCode_R2"));
            s_regionCodeMap.Add(RegionCode.R3, BentleyRSSResourceManager.GetLocalizedString("RegionCode_R3"));
            s_regionCodeMap.Add(RegionCode.R4, BentleyRSSResourceManager.GetLocalizedString("RegionCode_R4"));
            s_regionCodeMap.Add(RegionCode.R5, BentleyRSSResourceManager.GetLocalizedString("RegionCode_R5"));
            s_regionCodeMap.Add(RegionCode.R6, BentleyRSSResourceManager.GetLocalizedString("RegionCode_R6"));
            s_regionCodeMap.Add(RegionCode.R7, BentleyRSSResourceManager.GetLocalizedString("RegionCode_R7"));
            s_regionCodeMap.Add(RegionCode.R8, BentleyRSSResourceManager.GetLocalizedString("RegionCode_R8"));
            s_regionCodeMap.Add(RegionCode.R9, BentleyRSSResourceManager.GetLocalizedString("RegionCode_R9"));
        }

        private static void InitializeOld2NewCategoryMap()
        {
            s_old2NewCategoryMap = new Dictionary<string, string>();

            s_old2NewCategoryMap.Add(CategoryCode.C0.ToString(), CategoryCode.GE.ToString());
            s_old2NewCategoryMap.Add(CategoryCode.C1.ToString(), CategoryCode.RP.ToString());
            s_old2NewCategoryMap.Add(CategoryCode.C2.ToString(), CategoryCode.NE.ToString());
            s_old2NewCategoryMap.Add(CategoryCode.C3.ToString(), CategoryCode.ED.ToString());
            s_old2NewCategoryMap.Add(CategoryCode.C4.ToString(), CategoryCode.CR.ToString());
        }

		/// <summary>
		/// Maps a localized category name to its code name, covering every CategoryCode member
		/// except Invalid.
		/// </summary>
		private static void InitializeCategoryMap()
		{
			s_categoriesMap = new Dictionary<string, string>();

            s_categoriesMap.Add(BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C0"), CategoryCode.C0.ToString());
            s_categoriesMap.Add(BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C1"), CategoryCode.C1.ToString());
            s_categoriesMap.Add(BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C2"), CategoryCode.C2.ToString());
            s_categoriesMap.Add(BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C3"), CategoryCode.C3.ToString());
            s_categoriesMap.Add(BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C4"), CategoryCode.C4.ToString());
            s_categoriesMap.Add(BentleyRSSResourceManager.GetLocalizedString("CategoryCode_GE"), CategoryCode.GE.ToString());
            s_categoriesMap.Add(BentleyRSSResourceManager.GetLocalizedString("CategoryCode_CR"), CategoryCode.CR.ToString());
            s_categoriesMap.Add(BentleyRSSResourceManager.GetLocalizedString("CategoryCode_VR"), CategoryCode.VR.ToString());
            s_categoriesMap.Add(BentleyRSSResourceManager.GetLocalizedString("CategoryCode_NE"), CategoryCode.NE.ToString());
            s_categoriesMap.Add(BentleyRSSResourceManager.GetLocalizedString("CategoryCode_ED"), CategoryCode.ED.ToString());
            s_categoriesMap.Add(BentleyRSSResourceManager.GetLocalizedString("CategoryCode_RP"), CategoryCode.RP.ToString());
		}

        /// <summary>
        /// GetCategoryDisplayString and ParseOldCategory read their display text from this table.
        /// </summary>
        private static void InitializeCategoryCodeMap()
        {
            s_categoryCodeMap = new Dictionary<string, string>();

            s_categoryCodeMap.Add(CategoryCode.C0.ToString(), BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C0"));
            s_categoryCodeMap.Add(CategoryCode.C1.ToString(), BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C1"));
            s_categoryCodeMap.Add(CategoryCode.C2.ToString(), BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C2"));
            s_categoryCodeMap.Add(CategoryCode.C3.ToString(), BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C3"));
            s_categoryCodeMap.Add(CategoryCode.C4.ToString(), BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C4"));
            s_categoryCodeMap.Add(CategoryCode.GE.ToString(), BentleyRSSResourceManager.GetLocalizedString("CategoryCode_GE"));
            s_categoryCodeMap.Add(CategoryCode.CR.ToString(), BentleyRSSResourceManager.GetLocalizedString("CategoryCode_CR"));
            s_categoryCodeMap.Add(CategoryCode.VR.ToString(), BentleyRSSResourceManager.GetLocalizedString("CategoryCode_VR"));
            s_categoryCodeMap.Add(CategoryCode.NE.ToString(), BentleyRSSResourceManager.GetLocalizedString("CategoryCode_NE"));
            s_categoryCodeMap.Add(CategoryCode.ED.ToString(), BentleyRSSResourceManager.GetLocalizedString("CategoryCode_ED"));
            s_categoryCodeMap.Add(CategoryCode.RP.ToString(), BentleyRSSResourceManager.GetLocalizedString("CategoryCode_RP"));
        }

        /// <summary>
        /// An old code is first translated through the old-to-new table: "C1" becomes "RP" and
        /// yields the localized RP string. A code found in neither table throws
        /// KeyNotFoundException. The method reads the fields directly, hence the Initialize guard.
        /// </summary>
        public static string GetCategoryDisplayString(string codeStr)
        {
            if (false == s_isInitialized)
                Initialize();

            string strCategory = codeStr;
            if (RssFeedTool.s_old2NewCategoryMap.ContainsKey(codeStr))
                strCategory = RssFeedTool.s_old2NewCategoryMap[codeStr];
            return RssFeedTool.s_categoryCodeMap[strCategory];
        }

        /// <summary>
        /// Fills a VersionNumber through a native export that uses the C calling convention; only
        /// the SystemVersion getter calls it.
        /// </summary>
        [DllImport("ustation.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
		internal static extern void mdlVersion_getVersionNumbers(ref VersionNumber versionNumber ,ref Int32 development);
		/// <summary>
		/// Explicit offsets place four 16-bit parts in order within eight bytes, so the memory
		/// layout is fixed for passing by reference to the native call. CompareVersionNumber orders
		/// the parts from release down to subMinor.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		public struct VersionNumber
		{
			[FieldOffset(0)] public UInt16	release;
			[FieldOffset(2)] public UInt16	major;
			[FieldOffset(4)] public UInt16	minor;
			[FieldOffset(6)] public UInt16	subMinor;
		};

        /// <summary>
        /// This overload does no version or region tracking. Tokens are split on ':' and ','. When
        /// two or more '$' or '%' characters occur, the first index differs from the last and the
        /// string is read by position; otherwise each token is classified by its first character.
        /// Example: "C1,$2" has a single '$', so it is read token by token and gives category "C1"
        /// and old category "$2".
        /// </summary>
        public static void ParseCategoryItem(ref string r_strCategory, ref string r_strOldCategory, string strCategoryFromFeed)
        {
            string[] delimitSeperators = { ":", "," };
            string[] categoryArray = strCategoryFromFeed.Split(delimitSeperators, StringSplitOptions.None);
            // For C%n1$n2, there are two hit, can't use the IndexOf...
            if (strCategoryFromFeed.IndexOfAny("$%".ToCharArray()) != strCategoryFromFeed.LastIndexOfAny("$%".ToCharArray()))
            {
                // With a separator present the first piece is the category, so "C%1:$2" gives
                // "C%1".
                if (1 < categoryArray.Length)
                {
                    r_strCategory = categoryArray[0].Trim();
                }
                else //non "C:n1..","Cn1..", "C,n1,..", "C.V8.n1.n2"
                {
                    // There is no ':' or ',', so a split on '$' supplies the category: "C%1$2"
                    // gives "C%1".
                    categoryArray = strCategoryFromFeed.Split("$".ToCharArray());
                    r_strCategory = categoryArray[0].Trim();
                }
            }
            else
            {
                // Tokens are not trimmed in this overload, so a space after a separator stops a
                // token from matching. A later matching token overwrites an earlier one, and a
                // string with no match leaves the ref values unchanged.
                foreach (string element in categoryArray)
                {
                    string strElement = element.ToUpper();
                    if (strElement.StartsWith("C"))
                    {
                        r_strCategory = strElement;
                    }
                    // For C%n1$n2, only one hit
                    else if (strElement.StartsWith("$") || strElement.StartsWith("%"))
                    {
                        r_strOldCategory = strElement;
                    }
                }
            }
        }

        /// <summary>
        /// Parses the same way as the other overload, but also captures a version token and adds
        /// regions to regionList, skipping ones already present. The version defaults to "VA",
        /// which IsDisplayVersion always accepts.
        /// </summary>
        public static void ParseCategoryItem(List<string> regionList,
			                                 ref string r_strVersion, ref string r_strCategory, ref string r_strOldCategory,
											 string strCategoryFromFeed)
		{
			r_strVersion = "VA";
			string[] delimitSeperators = { ":", "," };
			string[] categoryArray = strCategoryFromFeed.Split(delimitSeperators, StringSplitOptions.None);
            // For C%n1$n2, there are two hit, can't use the IndexOf...
            if (strCategoryFromFeed.IndexOfAny("$%".ToCharArray()) != strCategoryFromFeed.LastIndexOfAny("$%".ToCharArray()))
			{
				if (1 < categoryArray.Length)
				{
					r_strCategory = categoryArray[0].Trim();
					// The second piece becomes the region once '$' and '%' are stripped: "C%1:$2"
					// adds "R2".
					string strRegion = string.Format("R{0}", categoryArray[1].Trim().Trim("$%".ToCharArray()));
					if (false == regionList.Contains(strRegion))
						regionList.Add(strRegion);
				}
				else //non "C:n1..","Cn1..", "C,n1,..", "C.V8.n1.n2"
				{
					categoryArray = strCategoryFromFeed.Split("$".ToCharArray());
					r_strCategory = categoryArray[0].Trim();
					// "C%1$2" splits into "C%1" and "2", which adds region "R2"; with no second
					// piece no region is added.
					if (1 < categoryArray.Length)
					{
						string strRegion = string.Format("R{0}", categoryArray[1].Trim());
						if (false == regionList.Contains(strRegion))
							regionList.Add(strRegion);
					}
				}
			}
			else
			{
				// Checks run in the order V, C, R, then '$' or '%', so the first letter alone
				// decides a token's role. "VGE8.11,C1,R3" yields version "VGE8.11", category "C1"
				// and region "R3".
				foreach (string element in categoryArray)
				{
					string strElement = element.Trim().ToUpper();
					if (strElement.StartsWith("V"))
					{
						r_strVersion = strElement;
					}
					else if (strElement.StartsWith("C"))
					{
						r_strCategory = strElement;
					}
						//"C:n1..","Cn1..", "C,n1,..", "C.V8.n1.n2"
					else if (strElement.StartsWith("R"))
					{
						if (false == regionList.Contains(strElement))
							regionList.Add(strElement);
					}
						// For C%n1$n2, only one hit
					else if (strElement.StartsWith("$") || strElement.StartsWith("%"))
					{
						r_strOldCategory = strElement;
					}
				}
			}
		}

        /// <summary>
        /// Accepts a lone digit, or a two-character token that starts with R (any case), '$' or
        /// '%'. It returns the enum member at that ordinal, so "R4", "$4" and "4" all give R4.
        /// Longer input or a non-numeric digit gives Invalid. Empty input, or a two-character token
        /// with another first character, leaves code at -1, which is returned cast to RegionCode.
        /// </summary>
        internal static RegionCode GetRegionCode(string regionStr)
        {
            if (2 < regionStr.Length)
                return RegionCode.Invalid;
            int code = -1;
            if (1 == regionStr.Length)
            {
                if (false == int.TryParse(regionStr, out code))
                    code = (int)RegionCode.Invalid;
            }
            else if (regionStr.StartsWith("R", StringComparison.InvariantCultureIgnoreCase) ||
                      regionStr.StartsWith("$") || regionStr.StartsWith("%"))
            {
                if (false == int.TryParse(regionStr.Substring(1), out code))
                    code = (int)RegionCode.Invalid;
            }
            return (RegionCode)code;
        }

        /// <summary>
        /// Parses the digit after C (any case), '$' or '%', or a lone digit, into the enum member
        /// with that ordinal: "C2", "$2" and "2" all give C2. A bare "C", a non-numeric tail or
        /// anything over two characters gives Invalid. Empty input, or two characters with another
        /// first letter such as "GE", leaves code at -1.
        /// </summary>
        internal static CategoryCode GetCategoryCode(string categoryStr)
		{
			if(2 < categoryStr.Length)
				return CategoryCode.Invalid;
			int code = -1;
            if (categoryStr.StartsWith("C", StringComparison.InvariantCultureIgnoreCase) || categoryStr.StartsWith("$") || categoryStr.StartsWith("%"))
			{
				if (false == int.TryParse(categoryStr.Substring(1),out code))
					code = (int)CategoryCode.Invalid;
			}
			else
			{
				if(1 == categoryStr.Length)
				{
					if (false == int.TryParse(categoryStr, out code))
						code = (int)CategoryCode.Invalid;
				}
			}
			return (CategoryCode)code;
		}

        /// <summary>
        /// True only when the item has exactly one category string and that string contains ':',
        /// ',' or '$'. A '%' on its own does not count.
        /// </summary>
        public static bool IsOldCategory(RSSItem item)
        {
            return 1 == item.Categories.Count && -1 < item.Categories[0].IndexOfAny(":,$".ToCharArray());
        }

        /// <summary>
        /// Joins the category and old category with a comma and trims commas from the ends, so an
        /// empty part drops its separator. "C1" with no old category gives "C1", and "$2" alone
        /// gives "$2".
        /// </summary>
        public static string GetOldCategory(string categoryStr)
        {
            string strCat = "";
            string strOldCat = "";
            RssFeedTool.ParseCategoryItem(ref strCat, ref strOldCat, categoryStr);

            return string.Format("{0},{1}", strCat, strOldCat).Trim(",".ToCharArray());
        }

        /// <summary>
        /// When the version token passes IsDisplayVersion, the raw category and old-category tokens
        /// are added, not localized text. A failing version clears both lists completely, including
        /// the regions the parse just added and anything left from earlier calls.
        /// </summary>
        public static void GetDisplayRegionAndCategory(string categoryStr, List<string> categoryList, List<string> regionList)
        {
            string strVer = "";
            string strCatFromFeed = "";
            string strOldCat = "";
            RssFeedTool.ParseCategoryItem(regionList, ref strVer, ref strCatFromFeed, ref strOldCat, categoryStr);
            if (RssFeedTool.IsDisplayVersion(strVer))
            {
                if (string.Empty != strCatFromFeed && false == categoryList.Contains(strCatFromFeed))
                    categoryList.Add(strCatFromFeed);
                if (string.Empty != strOldCat && false == categoryList.Contains(strOldCat))
                    categoryList.Add(strOldCat);
            }
            else
            {
                categoryList.Clear();
                regionList.Clear();
            }
        }

        /// <summary>
        /// The parse adds regions whatever the version says; only categories depend on the version.
        /// They are stored as localized display strings through ParseOldCategory.
        /// </summary>
        private static void AppendCategoryAndRegion(string categoryStr, List<string> categoryList, List<string> regionList)
        {
            string strVer = "";
            string strCat = "";
            string strOldCat = "";
            RssFeedTool.ParseCategoryItem(regionList, ref strVer, ref strCat, ref strOldCat, categoryStr);
            if (RssFeedTool.IsDisplayVersion(strVer))
            {
                ParseOldCategory(strCat, categoryList);
                ParseOldCategory(strOldCat, categoryList);
            }
        }

        /// <summary>
        /// Works like AppendCategoryAndRegion, but the regions go into a local list that is thrown
        /// away.
        /// </summary>
        private static void AppendOldCategory(string categoryStr, List<string> categoryList)
        {
            string strNewVer = "";
            string strNewCat = "";
            string strOldCat = "";
            List<string> regionList = new List<string>();
            RssFeedTool.ParseCategoryItem(regionList, ref strNewVer, ref strNewCat, ref strOldCat, categoryStr);
            if (RssFeedTool.IsDisplayVersion(strNewVer))
            {
                ParseOldCategory(strNewCat, categoryList);
                ParseOldCategory(strOldCat, categoryList);
            }
        }
        
        /// <summary>
        /// Scans the categories for the first string whose text after the last '.' is an integer,
        /// and lets that string decide. If the text before the first '.' is also an integer, the
        /// whole string is a plain version such as "8.11.5". A "version" or "eb" prefix is stripped
        /// along with its dots, so "Version.8.11.5" checks "8.11.5". A "v" prefix goes to the
        /// marker check. Strings that match none of these are skipped, and if no string decides,
        /// the item is shown.
        /// </summary>
        internal static bool IsDislayItem(RSSItem item)
        {
            string[] vcodeArray = { "version", "eb" };
            foreach (string categoryStr in item.Categories)
            {
                // vcode is reused: first as a '.' index, then overwritten by the parsed number,
                // then as another index.
                int vcode = categoryStr.LastIndexOf('.');
                //General product: *.*.*; and VE/VI/XM RSS: Version.*.*
                if (0 < vcode && vcode < categoryStr.Length && int.TryParse(categoryStr.Substring(vcode + 1), out vcode))
                {
                    vcode = categoryStr.IndexOf('.');
                    //General product: *.*.*
                    if (0 < vcode && int.TryParse(categoryStr.Substring(0, vcode), out vcode))
                        return RssFeedTool.CompareNewCategoryVersion(categoryStr);
                    else //VE/VI/XM RSS: Version.*.*
                    {
                        foreach (string code in vcodeArray)
                        {
                            if (categoryStr.StartsWith(code, StringComparison.InvariantCultureIgnoreCase))
                            {
                                return RssFeedTool.CompareNewCategoryVersion(categoryStr.Substring(code.Length).TrimStart('.'));
                            }
                        }
                        if (categoryStr.StartsWith("v", StringComparison.InvariantCultureIgnoreCase))
                        {
                            return RssFeedTool.IsDisplayVersion(categoryStr);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Empty versions and "VA" versions always show. Every other version is tested against each
        /// marker, and a test passes when the string does not start with that marker, so only the
        /// matching marker decides. Where a shorter marker is a prefix of a longer one, as "VG"
        /// inside "VGE8.11", the remainder "E8.11" fails to parse and that test passes too. A token
        /// that starts with V but matches no marker shows.
        /// </summary>
        private static bool IsDisplayVersion(string strVersion)
		{
			if (string.IsNullOrEmpty(strVersion) || strVersion.StartsWith("VA"))
				return true;

			bool displayVer = RssFeedTool.CompareOldCategoryVersion(strVersion, "VGE") && RssFeedTool.CompareOldCategoryVersion(strVersion, "VLE") &&
							  RssFeedTool.CompareOldCategoryVersion(strVersion, "VE") &&
							  RssFeedTool.CompareOldCategoryVersion(strVersion, "VG") && RssFeedTool.CompareOldCategoryVersion(strVersion, "VL");
			return displayVer;
		}

        private static VersionCompareMarker CompareVersionNumber(VersionNumber left, VersionNumber right)
        {
            if (left.release == right.release && left.major == right.major && left.minor == right.minor && left.subMinor == right.subMinor) return VersionCompareMarker.VE;
            if (left.release < right.release || (left.release == right.release && left.major < right.major ||
                (left.release == right.release && left.major == right.major && left.minor < right.minor) ||
                (left.release == right.release && left.major == right.major && left.minor == right.minor && left.subMinor < right.subMinor)))
                return VersionCompareMarker.VL;
            if (left.release > right.release || (left.release == right.release && left.major > right.major ||
                (left.release == right.release && left.major == right.major && left.minor > right.minor) ||
                (left.release == right.release && left.major == right.major && left.minor == right.minor && left.subMinor > right.subMinor)))
                return VersionCompareMarker.VG;
            return VersionCompareMarker.VN;
        }

		/// <summary>
		/// Passes only when the running system's version is lower than the given one, or when the
		/// string is empty or fails to parse.
		/// </summary>
		private static bool CompareNewCategoryVersion(string strVersion)
		{
			return CompareWithMarker(strVersion, "VL");
		}

		/// <summary>
		/// Strips the marker and compares the rest; a string with a different prefix passes.
		/// "VG8.00.00" compares 8.0.0 against the system using the greater-than rule.
		/// </summary>
		private static bool CompareOldCategoryVersion(string strVersion, string compareMarker)
		{
			// VGn1.n2.n3    VG8.00.00
			if (false == strVersion.StartsWith(compareMarker))
                return true;
			string verStr = strVersion.Substring(compareMarker.Length);
			return CompareWithMarker(verStr, compareMarker);
		}

		/// <summary>
		/// Parses up to four dot-separated 16-bit numbers into a VersionNumber, leaving missing
		/// parts at zero and ignoring any after the fourth, so "8.11" becomes 8.11.0.0. Empty
		/// input, non-numeric parts or values above 65535 make the check pass. The result states
		/// how SystemVersion stands against the parsed version.
		/// </summary>
		private static bool CompareWithMarker(string vers, string compareMarker)
		{
			if (1 > vers.Length) return true;
            
			VersionNumber regionVer = new VersionNumber();
			try
			{
				string[] arrVers = vers.Split(".".ToCharArray());
				switch (arrVers.Length)
				{
					case 0:
						return true;
					case 1:
						regionVer.release = UInt16.Parse(arrVers[0]);
						break;
					case 2:
						regionVer.release = UInt16.Parse(arrVers[0]);
						regionVer.major = UInt16.Parse(arrVers[1]);
						break;
					case 3:
						regionVer.release = UInt16.Parse(arrVers[0]);
						regionVer.major = UInt16.Parse(arrVers[1]);
						regionVer.minor = UInt16.Parse(arrVers[2]);
						break;
					default:
						regionVer.release = UInt16.Parse(arrVers[0]);
						regionVer.major = UInt16.Parse(arrVers[1]);
						regionVer.minor = UInt16.Parse(arrVers[2]);
						regionVer.subMinor = UInt16.Parse(arrVers[3]);
						break;
				}
			}
			catch(Exception)
			{
					return true;
			}
			// The suffix tests run in this order so that "GE" and "LE" are not caught by the bare
			// "E" test. A marker without G, L or E, such as "VA", passes.
			if (compareMarker.EndsWith("G"))
				return RssFeedTool.CompareVersionNumber(RssFeedTool.SystemVersion, regionVer) == VersionCompareMarker.VG;
			else if (compareMarker.EndsWith("L"))
				return VersionCompareMarker.VL == RssFeedTool.CompareVersionNumber(RssFeedTool.SystemVersion, regionVer);
			else if (compareMarker.EndsWith("GE"))
				return VersionCompareMarker.VG == RssFeedTool.CompareVersionNumber(RssFeedTool.SystemVersion, regionVer) ||
					VersionCompareMarker.VE == RssFeedTool.CompareVersionNumber(RssFeedTool.SystemVersion, regionVer);
			else if (compareMarker.EndsWith("LE"))
				return VersionCompareMarker.VL == RssFeedTool.CompareVersionNumber(RssFeedTool.SystemVersion, regionVer) ||
					VersionCompareMarker.VE == RssFeedTool.CompareVersionNumber(RssFeedTool.SystemVersion, regionVer);
			else if (compareMarker.EndsWith("E"))
				return VersionCompareMarker.VE == RssFeedTool.CompareVersionNumber(RssFeedTool.SystemVersion, regionVer);
			else //ignore the marker
				return true;
		}

        /// <summary>
        /// Each comma-separated piece goes through GetCategoryCode, and if its code name is in the
        /// display table, its localized text is appended; "$2" adds the C2 text. An out-of-range
        /// code such as -1 renders as "-1", is not a key, and is skipped.
        /// </summary>
        private static void ParseOldCategory(string strCategory, List<string> categoryList)
		{
			string[] delimitSeperators = {","};
			string[] categoryArray = strCategory.Split(delimitSeperators, StringSplitOptions.None);
			foreach (string element in categoryArray)
			{
				CategoryCode code = RssFeedTool.GetCategoryCode(element);
                if (CategoryCode.Invalid != code && RssFeedTool.CategoryCodeMap.ContainsKey(code.ToString()))
                {
                    string strCategoryDisplayStr = RssFeedTool.CategoryCodeMap[code.ToString()];
                    AppendCategory(strCategoryDisplayStr, categoryList);
                }
			}
		}

        /// <summary>
        /// Keeps empty strings and duplicates out of the list.
        /// </summary>
        private static void AppendCategory(string strCategory, List<string> categoryList)
		{
			if ("" != strCategory && false == categoryList.Contains(strCategory))
				categoryList.Add(strCategory);
		}
	};
}
