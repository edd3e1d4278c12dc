/*
 * Declares a callback returning a label string for a domain element type ID.
 */
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Framework.Application
{
    public delegate string GetDomainElementTypeLabelDelegate(int domainElementTypeId);
}
