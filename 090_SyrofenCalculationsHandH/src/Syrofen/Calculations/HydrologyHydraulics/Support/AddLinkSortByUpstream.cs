/*
 * Orders AddLink entries by ascending OwnerID alone, so links with equal owners compare as equal.
 */
using System.Collections.Generic;

using Syrofen.Calculations.HHSolver.Domain.Network.Links;

namespace Syrofen.Calculations.HydrologyHydraulics.Support
{
    public class AddLinkSortByUpstream : IComparer<AddLink>
    {
        public AddLinkSortByUpstream()
        {
        }

        #region IComparer implementation

        public int Compare(AddLink x, AddLink y)
        {
            return x.OwnerID.CompareTo(y.OwnerID);
        }

        #endregion
    }
}
