/*
 * Reports whether a fence exists and fetches element identifiers through an out array, with an int
 * result.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Mapping.Support
{
    public interface IFenceSupport
    {
        bool HasFence { get; }

        int GetElementIdentifiersFromFence(IDomainProject project, out ElementIdentifier[] elementIdentifiers); 
    }
}
