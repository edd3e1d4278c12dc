/*
 * Consensus schemas with flex-table files; NotSupported makes extraction throw.
 */
namespace Syrofen.Domain.DataExchange.DesignSync.Support
{
    public enum ConsensusSchemas
    {
        StormSewer_01_00,
        Water_01_00,
        NotSupported
    }
}
