/*
 * Exposes the per-alternative unit-demand base-flow recompute to callers.
 */
namespace Syrofen.Domain.DataObjects.Water
{
    public interface IIdahoDataConnection
    {
        void BulkReComputeUnitDemandBaseFlow(int demandAlternativeID);
    }
}
