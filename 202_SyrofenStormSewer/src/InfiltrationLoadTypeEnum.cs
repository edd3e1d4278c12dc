/*
 * Infiltration load choices, declared out of order: InfNoneType is 0 and the others run from 1 to
 * 6.
 */
namespace Syrofen.StormSewer
{
    public enum InfiltrationLoadTypeEnum
    {
        ConduitRiseLengthType = 2,
        ConduitSurfaceAreaType = 3,
        InfCountBasedType = 4,
        InfHydrographType = 5,
        InfNoneType = 0,
        InfPatternLoadType = 6,
        LinkLengthType = 1,
    }
}
