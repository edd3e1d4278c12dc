/*
 * Extends the drawing layer's undoable reconnect and reverse actions for water networks. The water
 * reconnect start, reconnect stop and reverse actions first let the base class act on the link's
 * end nodes. They then refresh the geometry reference node of each isolation valve and tap
 * attached to the link and announce a change of the distance-from-end-point field for those
 * elements. The lateral reconnect actions instead run each base step and then also change one
 * customer meter's Demand_AssociatedElement field, skipping all meter work while the meter id is
 * 0.
 */
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Drawing
{
    /// <summary>
    /// Reconnect-start action that also refreshes the isolation valves and taps attached to the
    /// link after the base reconnection.
    /// </summary>
    public class UndoableWaterDomainElementReconnectStartAction : UndoableDomainElementReconnectStartAction
    {
        /// <summary>
        /// Ids of the attached pressure isolation valves and, on the next field, of the attached
        /// taps. Both are read without a null check, so callers must pass a collection, empty when
        /// there are none.
        /// </summary>
        private HmIDCollection m_AttachedIsolationValves;
        private HmIDCollection m_AttachedTaps;

        /// <summary>
        /// Passes the reconnect data to the base and stores the two attached-element collections as
        /// the references given.
        /// </summary>
        public UndoableWaterDomainElementReconnectStartAction(int linkId, IDomainElementManager linkManager, string linkStartTopologyFieldName, int newStartNodeId, IDomainElementManager newStartNodeManager, int oldStartNodeId, IDomainElementManager oldStartNodeManager, DomainElementEventChannel achannel, IDomainProject project, HmIDCollection attachedIsolationValves, HmIDCollection attachedTaps):
                                                        base(linkId, linkManager, linkStartTopologyFieldName, newStartNodeId, newStartNodeManager, oldStartNodeId, oldStartNodeManager, achannel, project)
        {
            m_AttachedIsolationValves = attachedIsolationValves;
            m_AttachedTaps = attachedTaps;
        }

        /// <summary>
        /// Calls the base reconnection before any refresh, so each reference node is refreshed
        /// against the link as the base step left it.
        /// </summary>
        protected override void ReconnectToNode(IDomainElementManager nodeManager, int nodeId, GeometryPoint? point)
        {
            //...the reference nodes must not have been selected elements for
            //...the link being reconnected but they are attached to the pipe
            base.ReconnectToNode(nodeManager, nodeId, point);
            // Each block is skipped when its collection is empty, so no manager is looked up and
            // no event is sent for that element type.
            if (this.m_AttachedIsolationValves.Count > 0)
            {
                // The valve manager is found through the data set of the node manager passed in,
                // and its HMIGeometry field is cast to IGeometryReferenceNodeField to reach
                // RefreshReferenceNode.
                IDomainElementManager assetInfoManager = nodeManager.DomainDataSet.DomainElementManager((int)DomainElementType.PressureIsolationValveElementManager);
                IGeometryReferenceNodeField referenceNodeField = (IGeometryReferenceNodeField)assetInfoManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

                for(int i =0; i < m_AttachedIsolationValves.Count; i++)
                {
                    referenceNodeField.RefreshReferenceNode(m_AttachedIsolationValves[i]);
                }

                // Only the HMIGeometryReferenceNodeDistanceFromEndPoint field id is reported as
                // modified, for all attached valves in one notification.
                HmIDCollection modifiedFields = new HmIDCollection();
                modifiedFields.Add(assetInfoManager.DomainElementField("HMIGeometryReferenceNodeDistanceFromEndPoint", "HmiDataSetGeometry").Id);

                base.DomainElementEventChannel.NotifyElementsModified((int)DomainElementType.PressureIsolationValveElementManager, m_AttachedIsolationValves, modifiedFields, base.Project);
            }

            // The tap block repeats the valve steps with the tap manager, so valves are refreshed
            // and reported first, then taps, each kind in its own notification.
            if (this.m_AttachedTaps.Count > 0)
            {
                IDomainElementManager tapManager = nodeManager.DomainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager);
                IGeometryReferenceNodeField referenceNodeField = (IGeometryReferenceNodeField)tapManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

                for(int i =0; i < m_AttachedTaps.Count; i++)
                {
                    referenceNodeField.RefreshReferenceNode(m_AttachedTaps[i]);
                }

                HmIDCollection modifiedFields = new HmIDCollection();
                modifiedFields.Add(tapManager.DomainElementField("HMIGeometryReferenceNodeDistanceFromEndPoint", "HmiDataSetGeometry").Id);

                base.DomainElementEventChannel.NotifyElementsModified((int)DomainElementType.TapNodeElementManager, m_AttachedTaps, modifiedFields, base.Project);
            }

        }
    }

    /// <summary>
    /// Reconnect-stop counterpart of the start action above, with the same attached-element refresh
    /// and notifications after the base reconnection of the link's stop end.
    /// </summary>
    public class UndoableWaterDomainElementReconnectStopAction : UndoableDomainElementReconnectStopAction
    {
        private HmIDCollection m_AttachedIsolationValves;
        private HmIDCollection m_AttachedTaps;
        /// <summary>
        /// Stores the attached valves and taps as given; as in the start action, neither may be
        /// null.
        /// </summary>
        public UndoableWaterDomainElementReconnectStopAction(int linkId, IDomainElementManager linkManager, string linkStopTopologyFieldName, int newStopNodeId, IDomainElementManager newStopNodeManager, int oldStopNodeId, IDomainElementManager oldStopNodeManager, DomainElementEventChannel achannel, IDomainProject project,HmIDCollection attachedIsolationValves, HmIDCollection attachedTaps):
                                                        base(linkId, linkManager, linkStopTopologyFieldName, newStopNodeId, newStopNodeManager, oldStopNodeId, oldStopNodeManager, achannel, project)
        {
            m_AttachedIsolationValves = attachedIsolationValves;
            m_AttachedTaps = attachedTaps;
        }

        /// <summary>
        /// Same order as the start action: the base reconnection, then the valve and tap refreshes,
        /// each kind followed by one notification for the distance field.
        /// </summary>
        protected override void ReconnectToNode(IDomainElementManager nodeManager, int nodeId, GeometryPoint? point)
        {
            //...the reference nodes must not have been selected elements for
            //...the link being reconnected but they are attached to the pipe
            base.ReconnectToNode(nodeManager, nodeId, point);
            // An empty valve list skips the lookup and the event; the tap block below works the
            // same way.
            if (this.m_AttachedIsolationValves.Count > 0)
            {
                IDomainElementManager assetInfoManager = nodeManager.DomainDataSet.DomainElementManager((int)DomainElementType.PressureIsolationValveElementManager);
                IGeometryReferenceNodeField referenceNodeField = (IGeometryReferenceNodeField)assetInfoManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

                for(int i =0; i < m_AttachedIsolationValves.Count; i++)
                {
                    referenceNodeField.RefreshReferenceNode(m_AttachedIsolationValves[i]);
                }

                // With valves 11 and 12 attached and no taps, one notification reports ids 11 and
                // 12 with the single distance field, and the tap block does nothing.
                HmIDCollection modifiedFields = new HmIDCollection();
                modifiedFields.Add(assetInfoManager.DomainElementField("HMIGeometryReferenceNodeDistanceFromEndPoint", "HmiDataSetGeometry").Id);

                base.DomainElementEventChannel.NotifyElementsModified((int)DomainElementType.PressureIsolationValveElementManager, m_AttachedIsolationValves, modifiedFields, base.Project);
            }

            if (this.m_AttachedTaps.Count > 0)
            {
                IDomainElementManager tapManager = nodeManager.DomainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager);
                IGeometryReferenceNodeField referenceNodeField = (IGeometryReferenceNodeField)tapManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

                for(int i =0; i < m_AttachedTaps.Count; i++)
                {
                    referenceNodeField.RefreshReferenceNode(m_AttachedTaps[i]);
                }

                HmIDCollection modifiedFields = new HmIDCollection();
                modifiedFields.Add(tapManager.DomainElementField("HMIGeometryReferenceNodeDistanceFromEndPoint", "HmiDataSetGeometry").Id);

                base.DomainElementEventChannel.NotifyElementsModified((int)DomainElementType.TapNodeElementManager, m_AttachedTaps, modifiedFields, base.Project);
            }

        }
    }

    /// <summary>
    /// Reconnect-start action for a lateral that may also change which element a customer meter is
    /// associated with; a meter id of 0 means no meter change at all.
    /// </summary>
    public class UndoableLateralReconnectStartAction : UndoableDomainElementReconnectStartAction
    {
        /// <summary>
        /// The Demand_AssociatedElement field, filled lazily by AssociatedElementField below.
        /// </summary>
        private IEditField m_associatedElementField;
        private int m_customerMeterId;
        /// <summary>
        /// Filled when the action is first done, not at construction.
        /// </summary>
        private object m_oldAssociatedElementId;
        private object m_newAssociatedElementId;

        /// <summary>
        /// Takes only the meter id and the target associated element; DoActionBasic reads the old
        /// value later.
        /// </summary>
        public UndoableLateralReconnectStartAction(int linkId, IDomainElementManager linkManager, string linkStartTopologyFieldName, int newStartNodeId, IDomainElementManager newStartNodeManager, int oldStartNodeId, IDomainElementManager oldStartNodeManager, DomainElementEventChannel achannel, IDomainProject project, int customerMeterId, object newAssociatedElementId) 
            : base(linkId, linkManager, linkStartTopologyFieldName, newStartNodeId, newStartNodeManager, oldStartNodeId, oldStartNodeManager, achannel, project)
        {
            m_customerMeterId = customerMeterId;
            m_newAssociatedElementId = newAssociatedElementId;
        }   

        /// <summary>
        /// Runs the base reconnect first, then does the meter work in a fixed order: read the old
        /// value, compare it with the new one, then write.
        /// </summary>
        protected override void DoActionBasic()
        {
            base.DoActionBasic();

            if (this.CustomerMeterId == 0)
            {
                return;
            }

            this.OldAssociatedElementId = this.AssociatedElementField.GetValue(m_customerMeterId);

            // object.Equals treats null with null as equal and compares boxed values by value.
            // When nothing would change, the meter id is set to 0 so that undo, redo and
            // DoSucceeded skip the meter. For meter 42 already associated with element 17 and a
            // new value of 17, the id becomes 0 and only the base step is undone later. With a new
            // value of 23, 23 is written and undo writes 17 back.
            if (Equals(this.OldAssociatedElementId, this.NewAssociatedElementId))
            {
                this.CustomerMeterId = 0;
                return;
            }

            this.AssociatedElementField.SetValue(m_customerMeterId, m_newAssociatedElementId);

        }

        /// <summary>
        /// Undoes the base step first, then writes back the value captured by DoActionBasic.
        /// </summary>
        protected override void UndoActionBasic()
        {
            
            base.UndoActionBasic();

            if(this.CustomerMeterId == 0)
            {
                return;
            }

            this.AssociatedElementField.SetValue(this.CustomerMeterId, this.OldAssociatedElementId);
        }

        /// <summary>
        /// Writes the stored new value without reading the field again, so undo keeps restoring the
        /// old value captured by the first do.
        /// </summary>
        protected override void RedoActionBasic()
        {
            base.RedoActionBasic();

            if (this.CustomerMeterId == 0)
            {
                return;
            }

            this.AssociatedElementField.SetValue(this.CustomerMeterId, this.NewAssociatedElementId);
        }

        /// <summary>
        /// After the base step, reports the meter and its Demand_AssociatedElement field as
        /// modified under the customer node element manager type; nothing is reported for a meter
        /// id of 0.
        /// </summary>
        protected override void DoSucceeded()
        {
            base.DoSucceeded();

            if (this.CustomerMeterId == 0)
            {
                return;
            }

            int demandClassId = (int)DomainElementType.CustomerNodeElementManager;
            // The manager comes from the data set of the base's link element manager, the same
            // source AssociatedElementField uses.
            IDomainElementManager demandManager = this.LinkElementManager.DomainDataSet.DomainElementManager(demandClassId);

            HmIDCollection fields = new HmIDCollection(1);
            fields.Add(demandManager.DomainElementField("Demand_AssociatedElement", "Demand").Id);

            HmIDCollection customerMeters = new HmIDCollection(1);
            customerMeters.Add(this.CustomerMeterId);

            base.DomainElementEventChannel.NotifyElementsModified(demandClassId, customerMeters, fields, base.Project);
        }

        /// <summary>
        /// Has a setter so that DoActionBasic can switch off the meter part by storing 0.
        /// </summary>
        private int CustomerMeterId
        {
            get
            {
                return m_customerMeterId;
            }
            set
            {
                m_customerMeterId = value;
            }
        }

        private object NewAssociatedElementId
        {
            get
            {
                return m_newAssociatedElementId;
            }
        }

        private object OldAssociatedElementId
        {
            get
            {
                return m_oldAssociatedElementId;
            }
            set
            {
                m_oldAssociatedElementId = value;
            }
        }

        /// <summary>
        /// Looked up on first use from the customer node manager, reached through the link
        /// manager's data set, and cached for later do, undo and redo calls.
        /// </summary>
        private IEditField AssociatedElementField
        {
            get
            {
                if (m_associatedElementField == null)
                {
                    IDomainElementManager demandManager = this.LinkElementManager.DomainDataSet.DomainElementManager((int)DomainElementType.CustomerNodeElementManager);
                    m_associatedElementField = (IEditField)demandManager.DomainElementField("Demand_AssociatedElement", "Demand");
                }
                return m_associatedElementField;
            }
        }
    }

    /// <summary>
    /// Reconnect-stop counterpart of the lateral start action, with the same meter handling around
    /// the base steps for the stop end.
    /// </summary>
    public class UndoableLateralReconnectStopAction : UndoableDomainElementReconnectStopAction
    {
        private IEditField m_associatedElementField;
        private int m_customerMeterId;
        private object m_oldAssociatedElementId;
        private object m_newAssociatedElementId;

        public UndoableLateralReconnectStopAction(int linkId, IDomainElementManager linkManager, string linkStartTopologyFieldName, int newStopNodeId, IDomainElementManager newStopNodeManager, int oldStopNodeId, IDomainElementManager oldStopNodeManager, DomainElementEventChannel achannel, IDomainProject project, int customerMeterId, object newAssociatedElementId) 
            : base(linkId, linkManager, linkStartTopologyFieldName, newStopNodeId, newStopNodeManager, oldStopNodeId, oldStopNodeManager, achannel, project)
        {
            m_customerMeterId = customerMeterId;
            m_newAssociatedElementId = newAssociatedElementId;
        }  

        /// <summary>
        /// Same sequence as the start action: base step, skip for meter 0, read the old value,
        /// compare, then write.
        /// </summary>
        protected override void DoActionBasic()
        {
            base.DoActionBasic();

            if (this.CustomerMeterId == 0)
            {
                return;
            }

            this.OldAssociatedElementId = this.AssociatedElementField.GetValue(m_customerMeterId);

            // When the old and new values are equal, the meter id is cleared to 0, which turns
            // later undo, redo and DoSucceeded into base-only steps.
            if (Equals(this.OldAssociatedElementId, this.NewAssociatedElementId))
            {
                this.CustomerMeterId = 0;
                return;
            }

            this.AssociatedElementField.SetValue(m_customerMeterId, m_newAssociatedElementId);

        }

        /// <summary>
        /// Base undo first, then the captured old value is restored unless the meter part is off.
        /// </summary>
        protected override void UndoActionBasic()
        {
            
            base.UndoActionBasic();

            if(this.CustomerMeterId == 0)
            {
                return;
            }

            this.AssociatedElementField.SetValue(this.CustomerMeterId, this.OldAssociatedElementId);
        }

        /// <summary>
        /// Rewrites the stored new value; the old value is not read again.
        /// </summary>
        protected override void RedoActionBasic()
        {
            base.RedoActionBasic();

            if (this.CustomerMeterId == 0)
            {
                return;
            }

            this.AssociatedElementField.SetValue(this.CustomerMeterId, this.NewAssociatedElementId);
        }

        /// <summary>
        /// Sends the meter notification after the base step, and only when a meter change was made.
        /// </summary>
        protected override void DoSucceeded()
        {
            base.DoSucceeded();

            if (this.CustomerMeterId == 0)
            {
                return;
            }

            int demandClassId = (int)DomainElementType.CustomerNodeElementManager;
            IDomainElementManager demandManager = this.LinkElementManager.DomainDataSet.DomainElementManager(demandClassId);

            HmIDCollection fields = new HmIDCollection(1);
            fields.Add(demandManager.DomainElementField("Demand_AssociatedElement", "Demand").Id);

            HmIDCollection customerMeters = new HmIDCollection(1);
            customerMeters.Add(this.CustomerMeterId);

            base.DomainElementEventChannel.NotifyElementsModified(demandClassId, customerMeters, fields, base.Project);
        }

        private int CustomerMeterId
        {
            get
            {
                return m_customerMeterId;
            }
            set
            {
                m_customerMeterId = value;
            }
        }

        private object NewAssociatedElementId
        {
            get
            {
                return m_newAssociatedElementId;
            }
        }

        private object OldAssociatedElementId
        {
            get
            {
                return m_oldAssociatedElementId;
            }
            set
            {
                m_oldAssociatedElementId = value;
            }
        }

        /// <summary>
        /// Cached after the first lookup through the link manager's data set.
        /// </summary>
        private IEditField AssociatedElementField
        {
            get
            {
                if (m_associatedElementField == null)
                {
                    IDomainElementManager demandManager = this.LinkElementManager.DomainDataSet.DomainElementManager((int)DomainElementType.CustomerNodeElementManager);
                    m_associatedElementField = (IEditField)demandManager.DomainElementField("Demand_AssociatedElement", "Demand");
                }
                return m_associatedElementField;
            }
        }
    }

    /// <summary>
    /// Reverse action that runs the base ReverseNodes step and then refreshes the reference nodes
    /// of the attached valves and taps and reports their distance field.
    /// </summary>
    public class UndoableWaterDomainElementReverseAction : UndoableDomainElementReverseAction
    {
        private HmIDCollection m_AttachedIsolationValves;
        private HmIDCollection m_AttachedTaps;

        /// <summary>
        /// Forwards the node data to the base and keeps the attached collections; both must be
        /// non-null.
        /// </summary>
        public UndoableWaterDomainElementReverseAction(int linkId, IDomainElementManager linkManager, string linkStartTopologyFieldName, int newStartNodeId, IDomainElementManager newStartNodeManager, int oldStartNodeId, IDomainElementManager oldStartNodeManager, DomainElementEventChannel achannel, IDomainProject project, HmIDCollection attachedIsolationValves, HmIDCollection attachedTaps)
            : base(linkId, linkManager, linkStartTopologyFieldName, newStartNodeId, newStartNodeManager, oldStartNodeId, oldStartNodeManager, achannel, project)
        {
            m_AttachedIsolationValves = attachedIsolationValves;
            m_AttachedTaps = attachedTaps;
        }

        /// <summary>
        /// Runs the base reversal before the refreshes; the managers are reached through the start
        /// node manager's data set.
        /// </summary>
        protected override void ReverseNodes(int aintStartNodeID, IDomainElementManager aStartNodeManager, int aintStopNodeID, IDomainElementManager aStopNodeManager)
        {
            //...the reference nodes must not have been selected elements for
            //...the link being reversed but they are attached to the pipe.
            base.ReverseNodes(aintStartNodeID, aStartNodeManager, aintStopNodeID, aStopNodeManager);
            // Empty valve or tap lists skip their block; with taps 5 and 6 attached and no valves,
            // only one tap notification is sent.
            if (this.m_AttachedIsolationValves.Count > 0)
            {
                IDomainElementManager assetInfoManager = aStartNodeManager.DomainDataSet.DomainElementManager((int)DomainElementType.PressureIsolationValveElementManager);
                IGeometryReferenceNodeField referenceNodeField = (IGeometryReferenceNodeField)assetInfoManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
                
                for(int i =0; i < m_AttachedIsolationValves.Count; i++)
                {
                    referenceNodeField.RefreshReferenceNode(m_AttachedIsolationValves[i]);
                }

                HmIDCollection modifiedFields = new HmIDCollection();
                modifiedFields.Add(assetInfoManager.DomainElementField("HMIGeometryReferenceNodeDistanceFromEndPoint", "HmiDataSetGeometry").Id);

                base.DomainElementEventChannel.NotifyElementsModified((int)DomainElementType.PressureIsolationValveElementManager, m_AttachedIsolationValves, modifiedFields, base.Project);
            }

            if (this.m_AttachedTaps.Count > 0)
            {
                IDomainElementManager tapManager = aStartNodeManager.DomainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager);
                IGeometryReferenceNodeField referenceNodeField = (IGeometryReferenceNodeField)tapManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

                for(int i =0; i < m_AttachedTaps.Count; i++)
                {
                    referenceNodeField.RefreshReferenceNode(m_AttachedTaps[i]);
                }

                HmIDCollection modifiedFields = new HmIDCollection();
                modifiedFields.Add(tapManager.DomainElementField("HMIGeometryReferenceNodeDistanceFromEndPoint", "HmiDataSetGeometry").Id);

                base.DomainElementEventChannel.NotifyElementsModified((int)DomainElementType.TapNodeElementManager, m_AttachedTaps, modifiedFields, base.Project);
            }

        }
    }
}
