/*
 * Reconnect action for a link's stop node. It adds nothing to
 * UndoableDomainElementReconnectActionBase and only forwards the link, its stop topology field
 * name, the new and old stop nodes with their managers, and optional new and old points.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
{
    public class UndoableDomainElementReconnectStopAction : UndoableDomainElementReconnectActionBase
    {
        /// <summary>
        /// This overload passes null for both the new point and the old point.
        /// </summary>
        public UndoableDomainElementReconnectStopAction(int linkId, IDomainElementManager linkManager, string linkStopTopologyFieldName, int newStopNodeId, IDomainElementManager newStopNodeManager,
            int oldStopNodeId, IDomainElementManager oldStopNodeManager, DomainElementEventChannel achannel, IDomainProject project)
            : this(linkId, linkManager, linkStopTopologyFieldName, newStopNodeId, newStopNodeManager, oldStopNodeId, oldStopNodeManager, achannel, project, null, null)
        { }

        /// <summary>
        /// Both points are nullable and are passed to the base unchanged, together with every other
        /// argument in the same order.
        /// </summary>
        public UndoableDomainElementReconnectStopAction(int linkId, IDomainElementManager linkManager, string linkStopTopologyFieldName, int newStopNodeId, IDomainElementManager newStopNodeManager,
            int oldStopNodeId, IDomainElementManager oldStopNodeManager, DomainElementEventChannel achannel, IDomainProject project, GeometryPoint? newPoint, GeometryPoint? oldPoint)
            : base(linkId, linkManager, linkStopTopologyFieldName, newStopNodeId, newStopNodeManager, oldStopNodeId, oldStopNodeManager, achannel, project, newPoint, oldPoint)
        { }
    }
}
