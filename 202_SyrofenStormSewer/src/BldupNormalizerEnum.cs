/*
 * Choices for normalizing buildup: by area or by curb.
 */
namespace Syrofen.StormSewer
{
    public enum BldupNormalizerEnum
    {
        AreaNormalizerType = 0,
        CurbNormalizerType = 1,
    }
}
