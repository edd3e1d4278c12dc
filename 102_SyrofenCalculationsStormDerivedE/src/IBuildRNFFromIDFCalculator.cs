/*
 * Contract for turning an IDF storm element and a storm event group ID into a collection field
 * list.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.StormDerivedEngine
{
    public interface IBuildRNFFromIDFCalculator
    {
        ICollectionFieldListManager Calculate( Support.StormEvents.BuildRNFFromIDFElement element ,
            int stormEventGroupID );
    }
}
