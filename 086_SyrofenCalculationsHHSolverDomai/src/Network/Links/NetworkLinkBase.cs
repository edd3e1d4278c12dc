/*
 * Shared base for network links: stores the link kind, fixed at construction, and the upstream and
 * downstream node headers. HHNetworkConfiguration.Link finds a link by matching OwnerID to the
 * upstream node id and ID to the downstream node id.
 */
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.Calculations.HHSolver.Domain.Network.Links
{
    public abstract class NetworkLinkBase : NetworkElementBase, INetworkLink
    {
        #region Constructors 

        public NetworkLinkBase(DataType fType, int ownerId, int id, LinkType linkType)
            : base(fType, ownerId, id)
        {
            LinkType = linkType;
        }

        #endregion //Constructors

        #region Properties

        public LinkType LinkType { get; private set; }

        /// <summary>
        /// *UpNode,DwNode have the same OwnerID as the Link
        /// </summary>
        public IDataHeader UpstreamNode { get; set; }

        public IDataHeader DownstreamNode { get; set; }

        #endregion //Properties
    }
}
