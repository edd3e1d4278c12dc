/*
 * Supplies the $(...) placeholder tokens used in conduit shape label formats, in three groups. The
 * localized tokens wrap TextManager.Current lookups. Their values are computed once, when the
 * struct's static fields are first initialized, so the language in effect at that moment stays
 * fixed for the rest of the run. The invariant tokens are literal and spelled exactly as written,
 * for example $(Diameterunit) with a lower-case u, while $(TriangleHeight) keeps its capital H.
 * The _Old tokens use spaced, multi-word names. The branch tokens exist only in invariant form.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public struct ConduitShapeLabelFormatParameterNames
    {
        #region Localized
        /// <summary>
        /// Each localized token is "$(" + resource text + ")". If a resource returned "Rise", the
        /// token would be "$(Rise)", the same as the invariant Rise token.
        /// </summary>
        public static string Rise_Localized = "$(" + TextManager.Current["conduitShapeLabelFormatParameterNames.rise"] + ")";
        public static string Diameter_Localized = "$(" + TextManager.Current["conduitShapeLabelFormatParameterNames.diameter"] + ")";
        public static string Span_Localized = "$(" + TextManager.Current["conduitShapeLabelFormatParameterNames.span"] + ")";
        public static string DiameterUnit_Localized = "$(" + TextManager.Current["conduitShapeLabelFormatParameterNames.diameterunit"] + ")";
        public static string SideSlopeUnit_Localized = "$(" + TextManager.Current["conduitShapeLabelFormatParameterNames.sideslopeunit"] + ")";
        public static string Shape_Localized = "$(" + TextManager.Current["conduitShapeLabelFormatParameterNames.shape"] + ")";
        public static string LeftSideSlope_Localized = "$(" + TextManager.Current["conduitShapeLabelFormatParameterNames.leftsideslope"] + ")";
        public static string RightSideSlope_Localized = "$(" + TextManager.Current["conduitShapeLabelFormatParameterNames.rightsideslope"] + ")";
        public static string BaseWidth_Localized = "$(" + TextManager.Current["conduitShapeLabelFormatParameterNames.basewidth"] + ")";
        public static string LengthUnit_Localized = "$(" + TextManager.Current["conduitShapeLabelFormatParameterNames.lengthunit"] + ")";
        public static string ElevationUnit_Localized = "$(" + TextManager.Current["conduitShapeLabelFormatParameterNames.elevationunit"] + ")";
        public static string CatalogElementLabel_Localized = "$(" + TextManager.Current["conduitShapeLabelFormatParameterNames.catalogelementlabel"] + ")";
        public static string IrrMaxDepth_Localized = "$(" + TextManager.Current["conduitShapeLabelFormatParameterNames.irrmaxdepth"] + ")";
        public static string IrrMaxWidth_Localized = "$(" + TextManager.Current["conduitShapeLabelFormatParameterNames.irrmaxwidth"] + ")";
        public static string BottomWidth_Localized = "$(" + TextManager.Current["conduitShapeLabelFormatParameterNames.bottomwidth"] + ")";
        public static string BottomRadius_Localized = "$(" + TextManager.Current["conduitShapeLabelFormatParameterNames.bottomradius"] + ")";
        public static string TriangleHeight_Localized = "$(" + TextManager.Current["conduitShapeLabelFormatParameterNames.triangleheight"] + ")";
        public static string Exponent_Localized = "$(" + TextManager.Current["conduitShapeLabelFormatParameterNames.exponent"] + ")";
        /// <summary>
        /// The last localized token; the branch tokens further down have no localized counterpart.
        /// </summary>
        public static string StationUnit_Localized = "$(" + TextManager.Current["conduitShapeLabelFormatParameterNames.stationunit"] + ")";
        #endregion
        /// <summary>
        /// Invariant tokens do not depend on TextManager, so their text is the same under every
        /// language.
        /// </summary>
        public static string Rise = "$(Rise)";
        public static string Diameter = "$(Diameter)";
        public static string Span = "$(Span)";
        /// <summary>
        /// Differs from DiameterUnit_Old only in spacing and case: "$(Diameterunit)" against
        /// "$(Diameter Unit)".
        /// </summary>
        public static string DiameterUnit = "$(Diameterunit)";
        public static string SideSlopeUnit = "$(Sideslopeunit)";
        public static string Shape = "$(Shape)";
        public static string LeftSideSlope = "$(Leftsideslope)";
        public static string RightSideSlope = "$(Rightsideslope)";
        public static string BaseWidth = "$(Basewidth)";
        public static string LengthUnit = "$(Lengthunit)";
        public static string ElevationUnit = "$(Elevationunit)";
        public static string CatalogElementLabel = "$(Catalogelementlabel)";
        public static string IrrMaxDepth = "$(Irrmaxdepth)";
        public static string IrrMaxWidth = "$(Irrmaxwidth)";
        public static string BottomWidth = "$(Bottomwidth)";
        public static string BottomRadius = "$(Bottomradius)";
        /// <summary>
        /// The one multi-word invariant token that keeps an inner capital letter.
        /// </summary>
        public static string TriangleHeight = "$(TriangleHeight)";
        public static string Exponent = "$(Exponent)";
        public static string StationUnit = "$(Stationunit)";
        // This has to stay to allow migration from hfm<= 9.5 to hfm >= 9.5.2 reports to look right.
        public static string DiameterUnit_Old = "$(Diameter Unit)";
        /// <summary>
        /// Every _Old token pairs with an invariant token whose words are joined, as "$(Side Slope
        /// Unit)" pairs with "$(Sideslopeunit)".
        /// </summary>
        public static string SideSlopeUnit_Old = "$(Side Slope Unit)";
        public static string CatalogElementLabel_Old = "$(Catalog Element Label)";
        public static string IrrMaxDepth_Old = "$(Irregular Maximum Depth)";
        public static string IrrMaxWidth_Old = "$(Irregular Maximum Width)";
        public static string ElevationUnit_Old = "$(Elevation Unit)";
        public static string BottomWidth_Old = "$(Bottom Width)";
        public static string LengthUnit_Old = "$(Length Unit)";
        public static string LeftSideSlope_Old = "$(Left Side Slope)";
        public static string RightSideSlope_Old = "$(Right Side Slope)";
        /// <summary>
        /// The branch tokens have neither a localized nor an _Old form.
        /// </summary>
        public static string BranchID = "$(BranchID)";
        public static string BranchElementID = "$(BranchElementID)";
    }
}
