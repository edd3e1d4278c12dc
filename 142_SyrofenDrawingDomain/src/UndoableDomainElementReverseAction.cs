/*
 * Reverses a link's direction by assigning one node as start and the other as stop and reversing
 * the order of the link's polyline points. Do and Redo make NewNodeID the start and OldNodeID the
 * stop, and Undo swaps the two back. Because reversing the points a second time restores their
 * order, the same ReverseNodes call serves both directions. Success is reported for the link's
 * geometry, start and stop fields.
 */
using System;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Domain
{
    public class UndoableDomainElementReverseAction : UndoableDomainElementReconnectActionBase
    {
        /// <summary>
        /// Null is passed for both points because only node ids and point order change here.
        /// </summary>
        public UndoableDomainElementReverseAction(int linkId, IDomainElementManager linkManager, string linkStartTopologyFieldName, int newStartNodeId, IDomainElementManager newStartNodeManager,
            int oldStartNodeId, IDomainElementManager oldStartNodeManager, DomainElementEventChannel achannel, IDomainProject project) :
            base(linkId, linkManager, linkStartTopologyFieldName, newStartNodeId, newStartNodeManager, oldStartNodeId, oldStartNodeManager, achannel, project, null, null)
        { }

        public override string Label
        {
            // The label is built from the link id and the value of the link's Label field, cast to
            // string.
            get { return TextManager.Current["hdd.UndoableDomainElementReverseActionLabel", LinkId.ToString(CultureInfo.InvariantCulture), (string)(LinkLabelField.GetValue(LinkId))]; }
        }

        protected override void DoActionBasic()
        {
            ReverseNodes(NewNodeID, NewDomainElementManager, OldNodeID, OldDomainElementManager);
        }

        protected override void RedoActionBasic()
        {
            ReverseNodes(NewNodeID, NewDomainElementManager, OldNodeID, OldDomainElementManager);
        }

        protected override void UndoActionBasic()
        {
            ReverseNodes(OldNodeID, OldDomainElementManager, NewNodeID, NewDomainElementManager);
        }

        protected override void DoSucceeded()
        {
            // One element and three fields are reported: the link's geometry and both topology
            // node fields, under the element type id taken from the link manager.
            HmIDCollection elementIdHashset = new HmIDCollection();
            elementIdHashset.Add(LinkId);
            HmIDCollection fieldIdHashset = new HmIDCollection();
            fieldIdHashset.Add(LinkGeometryField.Id);
            fieldIdHashset.Add(LinkStartField.Id);
            fieldIdHashset.Add(LinkStopField.Id);
            IDomainElementType linkType = LinkElementManager.DomainElementType();
            DomainElementEventChannel.NotifyElementsModified(linkType.Id, elementIdHashset, fieldIdHashset, Project);
        }

        protected virtual void ReverseNodes(int aintStartNodeID, IDomainElementManager aStartNodeManager, int aintStopNodeID, IDomainElementManager aStopNodeManager)
        {
            IEditField linkStartNodeField = LinkStartField;
            IEditField linkStopNodeField = LinkStopField;
            IGeometryPolylineField linkGeometryField = LinkGeometryField;

            // Both topology node fields are set first; then the point array is read, reversed in
            // place with Array.Reverse and written back, so points A, B, C become C, B, A.
            linkStartNodeField.SetValue(LinkId, aintStartNodeID);
            linkStopNodeField.SetValue(LinkId, aintStopNodeID);
            GeometryPoint[] linkPoints = linkGeometryField.GetPoints(LinkId);
            Array.Reverse(linkPoints);
            linkGeometryField.SetPoints(LinkId, linkPoints);
        }

        IGeometryPointField GetNodeGeometryField(IDomainElementManager anodemanager)
        {
            return ((IGeometryPointField)(anodemanager.DomainElementField("HMIGeometry", "HmiDataSetGeometry")));
        }

        IEditField LinkStartField
        { get { return ((IEditField)LinkElementManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology")); } }

        IEditField LinkStopField
        { get { return ((IEditField)LinkElementManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology")); } }

        IGeometryPolylineField LinkGeometryField
        { get { return ((IGeometryPolylineField)LinkElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry")); } }

        IField LinkLabelField
        { get { return LinkElementManager.ModelingElementField("Label"); } }
    }
}
