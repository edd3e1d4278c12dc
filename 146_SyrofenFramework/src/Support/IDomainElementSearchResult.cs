/*
 * One search hit: the element ID, its label and the label of its type.
 */
using System;

namespace Syrofen.Framework.Support
{
    public interface IDomainElementSearchResult
    {
        Int32 Id { get; }
        string Label { get; }
        string DomainElementTypeLabel { get; }
    }
}
