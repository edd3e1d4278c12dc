/*
 * Compares and hashes strings after ToLowerInvariant, so strings differing only in letter case
 * count as equal and share a hash code.
 */
using System.Collections.Generic;

namespace Syrofen.Support.OOP.Support
{
    class CaseInsensitiveStringEqualityComparer : IEqualityComparer<string>
    {
        public CaseInsensitiveStringEqualityComparer()
        {
        }

        public bool Equals(string x, string y)
        {
            return x.ToLowerInvariant().Equals(y.ToLowerInvariant());
        }

        public int GetHashCode(string obj)
        {
            return obj.ToLowerInvariant().GetHashCode();
        }
    }
}
