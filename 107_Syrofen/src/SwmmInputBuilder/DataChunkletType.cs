/*
 * Distinguishes bulk from individual data chunklets, valued 0 and 1.
 */
namespace Syrofen.SwmmInputBuilder
{
    public enum DataChunkletType
    {
        Bulk = 0,
        Individual = 1
    }
}
