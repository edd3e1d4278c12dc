/*
 * Field positions for SEC conduit rows, numbered from 1 rather than 0 and running through 65.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.FenleLix.Domain.SEC
{
    /// <summary>
    /// This enumeration gives the position of each field in a .sec file row.
    /// </summary>
    public enum SECRowField : int
    {
        ConduitNumber = 1,
        Symbol = 2,
        Width = 3,
        Height = 4,
        ConnectionHeight = 5,
        SideAngle = 6,
        CornderSplay = 7,
        /// <summary>
        /// Area and perimeter alternate in pairs from 8 to 19, one pair for each suffix 10, 30, 50,
        /// 70, 90 and 100.
        /// </summary>
        Area_10 = 8,
        Perim_10 = 9,
        Area_30 = 10,
        Perim_30 = 11,
        Area_50 = 12,
        Perim_50 = 13,
        Area_70 = 14,
        Perim_70 = 15,
        Area_90 = 16,
        Perim_90 = 17,
        Area_100 = 18,
        Perim_100 = 19,
        /// <summary>
        /// Base point n, for n from 1 to 11, has its X at 18 + 2n and its Y at 19 + 2n, so point 11
        /// ends at 41.
        /// </summary>
        BaseX_1 = 20,
        BaseY_1 = 21,
        BaseX_2 = 22,
        BaseY_2 = 23,
        BaseX_3 = 24,
        BaseY_3 = 25,
        BaseX_4 = 26,
        BaseY_4 = 27,
        BaseX_5 = 28,
        BaseY_5 = 29,
        BaseX_6 = 30,
        BaseY_6 = 31,
        BaseX_7 = 32,
        BaseY_7 = 33,
        BaseX_8 = 34,
        BaseY_8 = 35,
        BaseX_9 = 36,
        BaseY_9 = 37,
        BaseX_10 = 38,
        BaseY_10 = 39,
        BaseX_11 = 40,
        BaseY_11 = 41,
        /// <summary>
        /// Cover point n follows the same pattern shifted by 22: X at 40 + 2n and Y at 41 + 2n.
        /// </summary>
        CoverX_1 = 42,
        CoverY_1 = 43,
        CoverX_2 = 44,
        CoverY_2 = 45,
        CoverX_3 = 46,
        CoverY_3 = 47,
        CoverX_4 = 48,
        CoverY_4 = 49,
        CoverX_5 = 50,
        CoverY_5 = 51,
        CoverX_6 = 52,
        CoverY_6 = 53,
        CoverX_7 = 54,
        CoverY_7 = 55,
        CoverX_8 = 56,
        CoverY_8 = 57,
        CoverX_9 = 58,
        CoverY_9 = 59,
        CoverX_10 = 60,
        CoverY_10 = 61,
        CoverX_11 = 62,
        CoverY_11 = 63,
        UserProgramDef = 64,
        OpenSectionFlag = 65
    }
}
