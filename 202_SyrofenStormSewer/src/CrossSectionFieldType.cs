/*
 * Names one dimension field of a cross-section shape, keyed as shape then dimension. Values 12 and
 * 13 are the station and elevation columns inside the collection named by 11.
 */
namespace Syrofen.StormSewer
{
    public enum CrossSectionFieldType
    {
        Rectangular_Rise = 0,
        Rectangular_Span = 1,
        Trapezoidal_Rise = 2,
        Trapezoidal_BottomWidth = 3,
        Trapezoidal_LeftSideSlope = 4,
        Trapezoidal_RightSideSlope = 5,
        Parabolic_Rise = 6,
        Parabolic_Span = 7,
        Circular_Diameter = 8,
        Irregular_LeftBankStation = 9,
        Irregular_RightBankStation = 10,
        Irregular_StationElevationCollection = 11,
        Irregular_StationElevationCollection_Station = 12,
        Irregular_StationElevationCollection_Elevation = 13,
    }
}
