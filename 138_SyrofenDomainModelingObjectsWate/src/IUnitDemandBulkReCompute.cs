/*
 * Contract to recompute all unit demands, optionally across every demand alternative.
 */
namespace Syrofen.Domain.ModelingObjects.Water
{
    public interface IUnitDemandBulkReCompute
    {
        void ReComputeAll();
        void ReComputeAll(bool updateAllDemandAlternatives);
    }
}
