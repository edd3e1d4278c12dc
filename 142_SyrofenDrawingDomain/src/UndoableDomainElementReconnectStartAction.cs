/*
 * Reconnect action for a link's start node. It adds nothing to
 * UndoableDomainElementReconnectActionBase and only forwards the link, its start topology field
 * name, the new and old start nodes with their managers, and optional new and old points.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
{
    public class UndoableDomainElementReconnectStartAction : UndoableDomainElementReconnectActionBase
    {
        /// <summary>
        /// This overload passes null for both the new point and the old point.
        /// </summary>
        public UndoableDomainElementReconnectStartAction(int linkId, IDomainElementManager linkManager, string linkStartTopologyFieldName, int newStartNodeId, IDomainElementManager newStartNodeManager,
            int oldStartNodeId, IDomainElementManager oldStartNodeManager, DomainElementEventChannel achannel, IDomainProject project)

            : this(linkId, linkManager, linkStartTopologyFieldName, newStartNodeId, newStartNodeManager, oldStartNodeId, oldStartNodeManager, achannel, project, null, null)
        { }

        /// <summary>
        /// Both points are nullable and are passed to the base unchanged, together with every other
        /// argument in the same order.
        /// </summary>
        public UndoableDomainElementReconnectStartAction(int linkId, IDomainElementManager linkManager, string linkStartTopologyFieldName, int newStartNodeId, IDomainElementManager newStartNodeManager,
            int oldStartNodeId, IDomainElementManager oldStartNodeManager, DomainElementEventChannel achannel, IDomainProject project, GeometryPoint? newPoint, GeometryPoint? oldPoint)
            : base(linkId, linkManager, linkStartTopologyFieldName, newStartNodeId, newStartNodeManager, oldStartNodeId, oldStartNodeManager, achannel, project, newPoint, oldPoint)
        { }
    }
}
