/*
 * Looks up a SWMM name string by integer ID.
 */
using Syrofen.Domain;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public interface ISwmmNameManager
    {
        string this[int id] { get; }
    }
}
