/*
 * Link of kind ADD with data type FRMLINKCOMBINE; it adds no fields beyond the shared link base.
 */
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.Calculations.HHSolver.Domain.Network.Links
{
    public class AddLink : NetworkLinkBase
    {
        #region Constructors 

        public AddLink(int ownerId, int id)
            : base(DataType.FRMLINKCOMBINE, ownerId, id, LinkType.ADD)
        {
        }

        #endregion //Constructors
    }
}
