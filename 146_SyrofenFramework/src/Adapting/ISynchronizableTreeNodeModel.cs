/*
 * Adds an integer element ID and a synchronizability flag to a tree node model.
 */
using Syrofen.Domain;

namespace Syrofen.Framework.Adapting
{
    public interface ISynchronizableTreeNodeModel : ITreeNodeModel
    {
        int ElementID { get; }
        bool IsSynchronizable { get; }
    }
}
