/*
 * An indexed collection of search hits, filled by Add from an ID and labels, counted by Count, and
 * emptied by Clear.
 */
using System;

namespace Syrofen.Framework.Support
{
    public interface IDomainElementSearchResults
    {
        void Add(Int32 id, string label, string domainElementTypeLabel);
        void Clear();
        IDomainElementSearchResult this[Int32 index] { get;}
        Int32 Count { get;}
    }
}
